/*
 * Handles the sale-screen buttons of a checkout view. Each handler forwards to the shared main
 * view model held in Program.zmmainVeiwModel, which owns the bill master, the detail list and the
 * totals. The toolbar handlers each run one cart action, then call LongShowKeyboard. The per-row
 * plus and minus buttons check a permission, take the clicked row's t_sale_detail_Model from the
 * button's DataContext, and pass it to Addqty or subtractqty. Those two methods change qty by one,
 * log the change, post lines to MVDMloglist, recalculate the line and the master total, and
 * refresh the row display.
 */
namespace TelriVo.ViewModels
{
    using TelriVo.CommControls.CMessageBox;
    using TelriVo.ViewModels;
    using ComBusinessLayer.BaseBusiness;
    using Models.DBModels;
    using SeviceLayer;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public partial class DicEventService
    {
        //储值
        public void Button_Click(object sender, RoutedEventArgs e)
        {
            // The cart action runs first and LongShowKeyboard runs after it. The handlers below
            // follow the same order.
            var handle = Program.zmmainVeiwModel;
            handle.ShopCartGive();
            handle.LongShowKeyboard();
        }

        //调价
        public void Button_Click_1(object sender, RoutedEventArgs e)
        {
            var handle = Program.zmmainVeiwModel;
            handle.ShopCartPriceChange();
            handle.LongShowKeyboard();
        }

        //数量
        public void Button_Click_2(object sender, RoutedEventArgs e)
        {
            var handle = Program.zmmainVeiwModel;
            handle.ShopCartChangeCount();
            handle.LongShowKeyboard();
        }

        //删除
        public void Button_Click_3(object sender, RoutedEventArgs e)
        {
            var handle = Program.zmmainVeiwModel;
            handle.ShopCartDelDetail();
            handle.LongShowKeyboard();
        }

        //数量降序
        private void Button_Click_NumDec(object sender, RoutedEventArgs e)
        {

            //检查权限
            var permission =CommViewModel.CheckPermission(EnumPermission.SaleDetailSubQty);
            // A denied permission leaves the row untouched. The PermissionResult is passed down so
            // that an authorizing user can be stamped on the line.
            if (!permission.permission)
            {
                return;
            }
            Button button = (Button)sender;
            if (button != null)
            {
                // The row's button is bound to its sale detail, so the DataContext is the line to
                // change.
                t_sale_detail_Model detail = (t_sale_detail_Model)button.DataContext;
                if (detail != null)
                {
                    subtractqty(detail, permission);
                }
            }
        }
        //数量升序
        private void Button_Click_NumAdd(object sender, RoutedEventArgs e)
        {
            //检查权限
            var permission = CommViewModel.CheckPermission(EnumPermission.SaleDetailAddQty);
            if (!permission.permission)
            {
                return;
            }
            Button button = (Button)sender;
            if (button != null)
            {
                t_sale_detail_Model detail = (t_sale_detail_Model)button.DataContext;
                if (detail != null)
                {
                    Addqty(detail, permission);
                }
            }
        }

        //数量加1
        public void Addqty(t_sale_detail_Model detail, PermissionResult permission)
        {

            if (detail == null)
            {
                return;
            }
            // In quantity-sale mode, or for a line with presentflag 2, only negative quantities
            // may be raised, and never to zero or above. For example, qty -3 becomes -2, while qty
            // -1 (which would reach 0) or qty 2 is rejected.
            if (Program.zmmainVeiwModel.EnumTradeType == tradetype.saleforquantity || detail.presentflag == 2)//按数量
            {
                if (detail.qty + 1 >= 0)//成交付款单原单退货
                {
                    return;
                }
            }

            // A negative result from CheckChangeCount vetoes the change before qty is touched.
            if (Program.zmmainVeiwModel.CheckChangeCount(detail) < 0)
            {
                return;
            }

            detail.qty = detail.qty + 1;

            if (permission != null)
            {
                // The operator fields are overwritten only when another user authorized the action
                // and that user is present. Otherwise the existing operator stays on the line.
                if (permission.IsUserAuth && permission.AuthUser != null)
                {
                    detail.operid = permission.AuthUser.userid;
                    detail.opername = permission.AuthUser.name;
                }
            }


            // The same message text is logged with a start marker before recalculation and with an
            // end marker after it, so the two log entries bracket the update.
            string  msg = "PC修改数量,收银单号:" + Program.zmmainVeiwModel.Master.billno + " 商品:" + detail.productcode + " 序号:" + detail.batchno + " " + detail.productname + " 数量变更为 " + detail.qty.ToString();
            Log4NetService.NotesToFile("<开始>" + msg, 0);
            //加入盯屏列表
            Program.zmmainVeiwModel.MVDMloglist.Add("收银单号:  " + Program.zmmainVeiwModel.Master.billno.SubStringByCharRight(20, " ") + "  修改数量");
            Program.zmmainVeiwModel.MVDMloglist.Add("商品货号:  " + detail.productcode.SubStringByCharRight(20, " "));
            Program.zmmainVeiwModel.MVDMloglist.Add("商品名称:  " + detail.productname.SubStringByCharRight(20, " ") + "  数量加1");
            // SendVDMInfo runs after the three lines are queued in MVDMloglist, so they go out
            // together.
            Program.zmmainVeiwModel.SendVDMInfo();

            // The line is recalculated from its new qty before the master total is summed, then
            // ChangeNumsBySpecPrice3 runs on the recalculated line.
            detail = Program.zmmainVeiwModel.detailBusiness.DetailCalc(detail);
            Program.zmmainVeiwModel.CalulateMasterTotal();

            Program.zmmainVeiwModel.ChangeNumsBySpecPrice3(detail);
            Log4NetService.NotesToFile("<结束>" + Program.zmmainVeiwModel.Master.billno + " 商品:" + detail.productcode + " 序号:" + detail.batchno + " " + detail.productname + " 数量变更成功" + " 数量变更为 " + detail.qty.ToString(), 0);
            // The row is looked up again by id, and the display is refreshed only if the line is
            // still in detailList.
            if (Program.zmmainVeiwModel.detailList.Where(a => a.id == detail.id).FirstOrDefault() != null)
            {
                Program.zmmainVeiwModel.DisplaySaleDetail(Program.zmmainVeiwModel.detailList.Where(a => a.id == detail.id).FirstOrDefault());
            }
        }

        //数量减1
        public void subtractqty(t_sale_detail_Model detail, PermissionResult permission)
        {

            if (detail == null)
            {
                return;
            }

            if (Program.zmmainVeiwModel.CheckChangeCount(detail) < 0)
            {
                return;
            }

            bool deleteflag = false;
            // Reaching one unit turns a decrement into a delete, unless ReturnBtColor is "2".
            // Outside quantity-sale mode, for lines with presentflag other than 2, any qty below 1
            // (e.g. 0.5) also turns the decrement into a delete.
            if (detail.qty == 1 && Program.zmmainVeiwModel.ReturnBtColor != "2")
            {
                deleteflag = true;
            }
            if (Program.zmmainVeiwModel.EnumTradeType != tradetype.saleforquantity && detail.presentflag != 2 && detail.qty < 1)
            {
                deleteflag = true;
            }
            if (deleteflag)
            {
                //检查权限
                PermissionResult permissionch = null;
                // A take-bill operation under this specific GetSPID value checks a different
                // delete permission. All other cases use SaleDetailDel.
                if (Program.zmmainVeiwModel.operTakeBill && CommBusiness.GetSPID() == 13356)
                {
                    permissionch = CommViewModel.CheckPermission(EnumPermission.SaleTakeBillDelDetail);
                }
                else
                {
                    permissionch = CommViewModel.CheckPermission(EnumPermission.SaleDetailDel);
                }

                if (!permissionch.permission)
                {
                    return;
                }
                // Deleting needs both the permission and an explicit Yes. Any other answer leaves
                // the line unchanged.
                if (CMessageBox.Show("商品[" + detail.productname + "]\r\n是否删除？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
                // After deldetail the method returns, so the decrement, the logging and the
                // recalculation below are skipped for a deleted line.
                Program.zmmainVeiwModel.deldetail(detail);
                return;
            }

            detail.qty = detail.qty - 1;

            if (permission != null)
            {
                if (permission.IsUserAuth && permission.AuthUser != null)
                {
                    detail.operid = permission.AuthUser.userid;
                    detail.opername = permission.AuthUser.name;
                }
            }


            string  msg = "PC修改数量,收银单号:" + Program.zmmainVeiwModel.Master.billno + " 商品:" + detail.productcode + " 序号:" + detail.batchno + " " + detail.productname + " 数量变更为 " + detail.qty.ToString();
            Log4NetService.NotesToFile("<开始>" + msg, 0);
            //加入盯屏列表
            Program.zmmainVeiwModel.MVDMloglist.Add("收银单号:  " + Program.zmmainVeiwModel.Master.billno.SubStringByCharRight(20, " ") + "  修改数量");
            Program.zmmainVeiwModel.MVDMloglist.Add("商品货号:  " + detail.productcode.SubStringByCharRight(20, " "));
            Program.zmmainVeiwModel.MVDMloglist.Add("商品名称:  " + detail.productname.SubStringByCharRight(20, " ") + "  数量减1");
            Program.zmmainVeiwModel.SendVDMInfo();

            detail = Program.zmmainVeiwModel.detailBusiness.DetailCalc(detail);
            Program.zmmainVeiwModel.CalulateMasterTotal();

            Program.zmmainVeiwModel.ChangeNumsBySpecPrice3(detail);
            Log4NetService.NotesToFile("<结束>" + Program.zmmainVeiwModel.Master.billno + " 商品:" + detail.productcode + " 序号:" + detail.batchno + " " + detail.productname + " 数量变更成功" + " 数量变更为 " + detail.qty.ToString(), 0);
            if (Program.zmmainVeiwModel.detailList.Where(a => a.id == detail.id).FirstOrDefault() != null)
            {
                Program.zmmainVeiwModel.DisplaySaleDetail(Program.zmmainVeiwModel.detailList.Where(a => a.id == detail.id).FirstOrDefault());
            }
        }

        public void TextBlock_MouseLeftButtonDown_Num(object sender, RoutedEventArgs e)
        {
        }


        public void Mall_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The mall-order confirm and reject buttons delegate directly to the UCMallOrder
            // control on the main window.
            Program.main.UCMallOrder.ConfirmBill();
        }

        public void Mall_No_Click(object sender, RoutedEventArgs e)
        {
            Program.main.UCMallOrder.DetectBill();
        }

        //会员
        public void Button_Click_4(object sender, RoutedEventArgs e)
        {
            var handle = Program.zmmainVeiwModel;
            // Member selection follows the toolbar pattern: MemoSelect first, then
            // LongShowKeyboard.
            handle.MemoSelect();
            handle.LongShowKeyboard();
        }

    }
}
