/*
 * Backs the dialog that changes the price of one sale line. The unit price, discount percent and
 * line amount are kept in step, so editing one of them recalculates the other two from sellprice
 * and qty. Focus commands and the quick-discount buttons set TagTextType, and TextChangedcommand
 * uses it to choose which field drives the recalculation. On confirm, KeyOk checks the price
 * against a range, the product's minimum selling price and, optionally, its purchase price, then
 * runs the user's minimum-discount check with an authorisation dialog. When IsChangesellprice is
 * on, it also pushes the price as the retail price to the server, the local database and the main
 * sale list. The quick-discount buttons come from stored parameters and can be edited and saved
 * back.
 */
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 后台头部商品区域视图模型（单品改价、打折）
    /// 单品改价：改单价、改折扣、改金额，三者取其一，其他两个以它为基础重新计算。授权用户最低打折率，不能低于这个值。更改零售价。
    /// </summary>
    public class DiscountsVeiwModel : BaseViewModel
    {
        /// <summary>
        /// 记录 真实点击单价原价相关文本框=1,真实点击折扣相关的文本框=2，真实点击金额相关的文本框=3
        /// </summary>
        public int TagTextType { get; set; }

        #region Model
        /// <summary>
        /// The three linked boxes keep raw text; the recalculation methods parse it with
        /// decimal.TryParse, so text that is not a number counts as 0 there.
        /// </summary>
        private string m_djTagTextBoxText;
        /// <summary>
        /// 单价（单价，+1，-1设置）
        /// </summary>
        public string djTagTextBoxText
        {
            get { return m_djTagTextBoxText; }
            set
            {
                m_djTagTextBoxText = value;//原价
                RaisePropertyChanged("djTagTextBoxText");
            }
        }

        private string m_zlTagTextBoxText;
        /// <summary>
        /// 折扣
        /// </summary>
        public string zlTagTextBoxText
        {
            get { return m_zlTagTextBoxText; }
            set
            {
                m_zlTagTextBoxText = value;//单品打印折扣
                RaisePropertyChanged("zlTagTextBoxText");
            }
        }

        private string m_jeTagTextBoxText;
        /// <summary>
        /// 金额
        /// </summary>
        public string jeTagTextBoxText
        {
            get { return m_jeTagTextBoxText; }
            set
            {
                m_jeTagTextBoxText = value;
                RaisePropertyChanged("jeTagTextBoxText");
            }
        }

        private string m_productname;
        /// <summary>
        /// 商品名
        /// </summary>
        public string productname
        {
            get { return m_productname; }
            set
            {
                m_productname = value;
                RaisePropertyChanged("productname");
            }
        }

        /// <summary>
        /// When this is true at confirm time, KeyOk also writes the unit price as the product's
        /// retail price instead of only closing.
        /// </summary>
        private bool m_IsChangesellprice;
        /// <summary>
        /// 当前可否改价
        /// </summary>
        public bool IsChangesellprice
        {
            get { return m_IsChangesellprice; }
            set
            {
                m_IsChangesellprice = value;
                RaisePropertyChanged("IsChangesellprice");
            }
        }

        /// <summary>
        /// 价格是否输入焦点
        /// </summary>
        private bool m_djTFocus;
        /// <summary>
        /// Tabcommand moves these three focus flags and always leaves exactly one of them true.
        /// </summary>
        public bool djTFocus
        {
            get { return m_djTFocus; }
            set
            {
                m_djTFocus = value;
                RaisePropertyChanged("djTFocus");
            }
        }

        /// <summary>
        /// 折扣是否输入焦点
        /// </summary>
        private bool m_zlTFocus;
        public bool zlTFocus
        {
            get { return m_zlTFocus; }
            set
            {
                m_zlTFocus = value;
                RaisePropertyChanged("zlTFocus");
            }
        }

        /// <summary>
        /// 金额是否输入焦点
        /// </summary>
        private bool m_jeTFocus;
        public bool jeTFocus
        {
            get { return m_jeTFocus; }
            set
            {
                m_jeTFocus = value;
                RaisePropertyChanged("jeTFocus");
            }
        }

        /// <summary>
        /// 编辑按扭  1 编辑  0 不能编辑
        /// </summary>
        private int m_editDiscountFlag;
        /// <summary>
        /// Switches the quick-discount buttons between display (0) and edit (1);
        /// editDiscountCommand flips it together with editDiscountText.
        /// </summary>
        public int editDiscountFlag
        {
            get { return m_editDiscountFlag; }
            set
            {
                m_editDiscountFlag = value;
                RaisePropertyChanged("editDiscountFlag");
            }
        }

        /// <summary>
        /// 生成快捷折扣按扭
        /// </summary>
		private ObservableCollection<t_bi_parameter_Model> m_ParaDiscountList;
        /// <summary>
        /// After a save, editDiscountCommand assigns this list to itself so that bound views
        /// re-read the values filled in there.
        /// </summary>
        public ObservableCollection<t_bi_parameter_Model> ParaDiscountList
        {
            get { return m_ParaDiscountList; }
            set
            {
                m_ParaDiscountList = value;
                RaisePropertyChanged("ParaDiscountList");
            }
        }

        /// <summary>
        /// 编辑折扣按扭文字
        /// </summary>
        private string m_editDiscountText = "自定义";
        public string editDiscountText
        {
            get { return m_editDiscountText; }
            set
            {
                m_editDiscountText = value;
                RaisePropertyChanged("editDiscountText");
            }
        }
        #endregion

        #region  命令
        /// <summary>
        /// 关闭
        /// </summary>
        public Models.Commands.DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// Enter事件
        /// </summary>
        public Models.Commands.DelegateCommand EnterCommand { get; set; }
        /// <summary>
        /// 按扭 关闭
        /// </summary>
        public Models.Commands.DelegateCommand BtCloseCommand { get; set; }

        /// <summary>
        /// 数值改变
        /// </summary>
        public Models.Commands.DelegateCommand TextChangedCommand { get; set; }
        /// <summary>
        /// 获取焦点(单价文本)
        /// </summary>
        public Models.Commands.DelegateCommand GotFocus1Command { get; set; }
        /// <summary>
        /// 获取焦点(折扣文本)
        /// </summary>
        public Models.Commands.DelegateCommand GotFocus2Command { get; set; }
        /// <summary>
        /// 获取焦点(金额文本)
        /// </summary>
        public Models.Commands.DelegateCommand GotFocus3Command { get; set; }

        /// <summary>
        /// 点击快捷折扣按扭事件
        /// </summary>
        public Models.Commands.DelegateCommand FasterZLCommand { get; set; }

        /// <summary>
        /// 同步到零售价
        /// </summary>
        public Models.Commands.DelegateCommand ChangesellpriceCommand { get; set; }

        /// <summary>
        /// 设置Tab顺序
        /// </summary>
        public Models.Commands.DelegateCommand TabCommand { get; set; }

        /// <summary>
        /// 编辑 改变折扣按扭状态
        /// </summary>
        public Models.Commands.DelegateCommand EditDiscountCommand { get; set; }
        #endregion

        /// <summary>
        /// 当前选中的交易记录
        /// </summary>
        public t_sale_detail_Model Currentmodel = new t_sale_detail_Model();
        /// <summary>
        /// Copied from Currentmodel in the constructor; it is the key for the retail-price update
        /// and for finding matching lines in the main sale list.
        /// </summary>
        public string productid { get; set; }

        /// <summary>
        /// Base for the discount percent: discount = unit price / sellprice × 100. Changedj and
        /// Changje do nothing while it is 0, because they divide by it.
        /// </summary>
        public decimal sellprice { get; set; }//原价
        /// <summary>
        /// Amount = unit price × qty; Changje stops when this is 0, because it divides the amount
        /// by qty.
        /// </summary>
        public decimal qty { get; set; }//数量

        /// <summary>
        /// 原单价文本
        /// </summary>
        public string olddjTagTextBoxText { get; set; }
        /// <summary>
        /// 原折扣文本
        /// </summary>
        public string oldzlTagTextBoxText { get; set; }
        /// <summary>
        /// 原金额文本
        /// </summary>
        public string oldjeTagTextBoxText { get; set; }

        /// <summary>
        /// 是否可以改变文本
        /// </summary>
        public bool CanChangeTxt = true;

        /// <summary>
        /// 初始化构造
        /// </summary>
        /// <param name="model"></param>
        /// <param name="closeAction"></param>
        /// <param name="OkcloseAction"></param>
        public DiscountsVeiwModel(t_sale_detail_Model model, Action closeAction, Action OkcloseAction)
        {
            // ProductInfo, loaded below when it is missing, is written onto this same
            // Currentmodel.
            Currentmodel = model;
            productid = Currentmodel.productid;
            productname = Currentmodel.productname;

            CloseCommand = new Models.Commands.DelegateCommand(Closecommand);
            EnterCommand = new Models.Commands.DelegateCommand(Entercommand);
            BtCloseCommand = new Models.Commands.DelegateCommand(BtClosecommand);

            TextChangedCommand = new Models.Commands.DelegateCommand(TextChangedcommand);
            GotFocus1Command = new Models.Commands.DelegateCommand(GotFocus1command);
            GotFocus2Command = new Models.Commands.DelegateCommand(GotFocus2command);
            GotFocus3Command = new Models.Commands.DelegateCommand(GotFocus3command);

            FasterZLCommand = new Models.Commands.DelegateCommand(FasterZLcommand);
            ChangesellpriceCommand = new Models.Commands.DelegateCommand(Changesellpricecommand);
            EditDiscountCommand = new Models.Commands.DelegateCommand(editDiscountCommand);
            TabCommand = new Models.Commands.DelegateCommand(Tabcommand);

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;

            // The product is queried only when the sale line has no ProductInfo. An empty model is
            // the fallback, so KeyOk's reads of minsellprice and inprice never meet a null
            // ProductInfo.
            if (Currentmodel.ProductInfo == null)
            {
                Currentmodel.ProductInfo = DBBusiness.ProductBusiness.QueryProduct(Currentmodel.productid);
                if (Currentmodel.ProductInfo == null)
                {
                    Currentmodel.ProductInfo = new t_bi_product_Model();
                }
            }
            // The quick-discount buttons are built from the stored discount parameters;
            // editDiscountCommand writes the list back after editing.
            ParaDiscountList = BaseHelper.ToObservableCollection<t_bi_parameter_Model>(DBBusiness.ParamBusiness.GetDiscountParameterList(false));
        }

        /// <summary>
        /// 设置Tab顺序
        /// </summary>
        /// <param name="obj"></param>
        public void Tabcommand(object obj)
        {
            // Cycles focus from unit price to discount to amount and back to unit price. Each
            // branch clears the other two flags, and with no box focused it starts at the unit
            // price.
            if (djTFocus)
            {
                zlTFocus = true;
                djTFocus = false;
                jeTFocus = false;
                return;
            }
            if (zlTFocus)
            {
                jeTFocus = true;
                djTFocus = false;
                zlTFocus = false;
                return;
            }
            if (jeTFocus)
            {
                djTFocus = true;
                zlTFocus = false;
                jeTFocus = false;
                return;
            }

            djTFocus = true;
            zlTFocus = false;
            jeTFocus = false;
        }

        /// <summary>
        /// 更改零售价
        /// </summary>
        /// <param name="obj"></param>
        private void Changesellpricecommand(object obj)
        {
            PermissionResult result = CommViewModel.CheckPermission(EnumPermission.StartChangeSellPrice, null, true);
            if (!result.permission)
            {
                IsChangesellprice = !IsChangesellprice;
            }
        }

        /// <summary>
        /// Enter键确认
        /// </summary>
        /// <param name="obj"></param>
        private void Entercommand(object obj)
        {
            // Enter and the OK button both go through KeyOk, so both run the same checks.
            KeyOk();
        }

        /// <summary>
        /// 快捷折扣按扭事件
        /// </summary>
        /// <param name="obj"></param>
        private void FasterZLcommand(object obj)
        {
            // TagTextType is set before the text, so when the discount box's change reaches
            // TextChangedcommand it is handled as a discount edit and Changzl recomputes the price
            // and amount. obj must not be null, since ToString is called on it.
            TagTextType = 2;
            zlTagTextBoxText = obj.ToString();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// 获取焦点事件(金额)
        /// </summary>
        /// <param name="obj"></param>
        private void GotFocus3command(object obj)
        {
            TagTextType = 3;
        }

        /// <summary>
        /// 获取焦点事件(折扣)
        /// </summary>
        /// <param name="obj"></param>
        private void GotFocus2command(object obj)
        {
            TagTextType = 2;
        }

        /// <summary>
        /// 获取焦点事件(单价)
        /// </summary>
        /// <param name="obj"></param>
        private void GotFocus1command(object obj)
        {
            TagTextType = 1;
        }

        /// <summary>
        /// 确认(两个按扭的事件)
        /// </summary>
        /// <param name="obj"></param>
        private void BtClosecommand(object obj)
        {
            // Both dialog buttons share this command and are told apart by Name: keyClose closes
            // without saving and keyOk confirms. A sender with any other name, or one that is not
            // a Button, is ignored.
            Button btn = obj as Button;
            if (btn != null)
            {
                if (btn.Name == "keyClose")
                {
                    BaseClose();
                }
                else if (btn.Name == "keyOk")
                {
                    KeyOk();
                }
            }
        }

        /// <summary>
        /// 确认保存
        /// </summary>
        private void KeyOk()
        {
            #region 数值有效性判断
            // A blank price stops here with a prompt. TryParse leaves temp at 0 for text that is
            // not a number, so the range test rejects that too; accepted prices lie in (0,
            // 999999999].
            if (String.IsNullOrWhiteSpace(djTagTextBoxText))
            {
                CMessageBox.Show(Constants.InputPriceFirst, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return;
            }
            decimal temp = 0;
            decimal.TryParse(djTagTextBoxText, out temp);
            if (temp <= 0 || temp > 999999999)
            {
                CMessageBox.Show(Constants.InputErrorNumWarning, 0, "");
                return;
            }
            #endregion

            #region 原价不能低于最低售价
            // Text that reaches this point has already parsed to a positive number, so
            // Convert.ToDecimal gets valid input. For example, with minsellprice 10 a typed 8 is
            // refused, the message shows (10), and the three boxes go back to their old texts.
            if (Convert.ToDecimal(String.IsNullOrWhiteSpace(djTagTextBoxText) ? "0" : djTagTextBoxText) < Currentmodel.ProductInfo.minsellprice)
            {
                CMessageBox.Show(Constants.InputPriceErr + "(" + Currentmodel.ProductInfo.minsellprice + ")", "", CMessageBoxButton.OK, CMessageBoxImage.None);
                // CanChangeTxt is false while the old texts are restored, so TextChangedcommand
                // returns early and the restored values are not recalculated from one another. It
                // is switched back on before returning.
                CanChangeTxt = false;
                djTagTextBoxText = olddjTagTextBoxText;
                zlTagTextBoxText = oldzlTagTextBoxText;
                jeTagTextBoxText = oldjeTagTextBoxText;
                CanChangeTxt = true;
                return;
            }
            #endregion
            #region 编辑单价不低于当前商品的进货价
            // The purchase-price floor applies only when the system parameter
            // ProductExceedingInPrice is "1"; a price below inprice restores the boxes in the same
            // way.
            if (Program.systemParam.ProductExceedingInPrice == "1")
            {
                if (Convert.ToDecimal(String.IsNullOrWhiteSpace(djTagTextBoxText) ? "0" : djTagTextBoxText) < Currentmodel.ProductInfo.inprice)
                {
                    CMessageBox.Show(Constants.PorductLessInPriceWarning, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                    CanChangeTxt = false;
                    djTagTextBoxText = olddjTagTextBoxText;
                    zlTagTextBoxText = oldzlTagTextBoxText;
                    jeTagTextBoxText = oldjeTagTextBoxText;
                    CanChangeTxt = true;
                    return;
                }
            }
            #endregion

            //折扣权限检测
            if (CheckDiscount() < 0)
                return;

            #region 检测售价是否低于商品的最低售价
            if (Convert.ToDecimal(String.IsNullOrWhiteSpace(djTagTextBoxText) ? "0" : djTagTextBoxText) < Currentmodel.ProductInfo.minsellprice)
            {
                CMessageBox.Show("单价不能低于商品最低售价", 0, "");
                return;
            }
            #endregion



            // Without IsChangesellprice the dialog closes at once through BaseOkClose. With it,
            // the price is first sent to the server, and the dialog closes only when the reply
            // passes isSuccess; otherwise the reply's retmsg is shown and the dialog stays open.
            if (IsChangesellprice==true)
            {
                String product = productBusiness.Changesellprice(productid, djTagTextBoxText);
                JObject obj = (JObject)(Newtonsoft.Json.JsonConvert.DeserializeObject(product));
                if (ClientSynBusiness.isSuccess(obj))
                {
                    // The local product record changes only after the server accepts. If this
                    // local update returns false, the main list is left untouched, but the dialog
                    // still closes.
                    if(productBusiness.ChangeDBsellprice(productid,djTagTextBoxText))
                    { 
                        // Only the first line of the main sale list with this productid gets the
                        // new sellprice; CalulateMasterTotal then recomputes the sale totals.
                        if (Program.zmmainVeiwModel.detailList.Where(a => a.productid == productid).Count() > 0)
                        {
                            Program.zmmainVeiwModel.detailList.Where(a => a.productid == productid).FirstOrDefault().sellprice = Convert.ToDecimal(djTagTextBoxText);
                            Program.zmmainVeiwModel.CalulateMasterTotal();
                        }
                    }
                    BaseOkClose();
                }else
                {
                    CMessageBox.Show(obj["retmsg"].ToString(), "", CMessageBoxButton.OK, CMessageBoxImage.None);
                }
                
            }else
            {
                BaseOkClose();
            }
        }

        /// <summary>
        /// 数值改变事件
        /// </summary>
        /// <param name="obj"></param>
        private void TextChangedcommand(object obj)
        {
            if (!CanChangeTxt)
                return;
            // Focus, not typing, decides which field drives the calculation. If the two boxes
            // written by a calculation echo their text changes back here, TagTextType is
            // unchanged, so the same method runs again on the same input and produces the same
            // values.
            switch (TagTextType)
            {
                case 1://原价相关改变
                    Changedj();
                    break;
                case 2://打折相关改变
                    Changzl();
                    break;
                case 3://总金额相关改变
                    Changje();
                    break;
            }
        }

        /// <summary>
        /// 变动单价相关 发生了改变
        /// </summary>
        private void Changedj()
        {
            decimal tempValueDj = 0;

            // Example: with sellprice 20 and qty 3, a unit price of 15 gives amount 15 × 3 = 45
            // and discount 15 / 20 × 100 = 75, each rounded to 4 decimal places.
            if (sellprice == 0)
                return;

            decimal.TryParse(djTagTextBoxText, out tempValueDj);

            //改变金额相关
            jeTagTextBoxText = Math.Round(tempValueDj * qty, 4).ToString();

            //改变折扣相关
            zlTagTextBoxText = Math.Round(tempValueDj / sellprice * 100, 4).ToString();
        }

        /// <summary>
        /// 变动折扣相关 发生了改变
        /// </summary>
        private void Changzl()
        {
            decimal tempValueZL = 0;

            // Example: with sellprice 20, a discount of 85 gives unit price 20 × 85 / 100 = 17,
            // and with qty 2 the amount is 34. Discount text that does not parse counts as 0,
            // which zeroes both the unit price and the amount.
            decimal.TryParse(zlTagTextBoxText, out tempValueZL);


            //获取当前单价文本框内的数值
            decimal dangqian = 0;
            decimal.TryParse(djTagTextBoxText, out dangqian);

            //改变原价相关
            djTagTextBoxText = Math.Round(sellprice * tempValueZL / 100, 4).ToString();
            // The amount is computed from the rounded unit price text, parsed again, so the amount
            // matches the price the user sees.
            decimal.TryParse(djTagTextBoxText, out dangqian);

            //改变金额相关最后算
            jeTagTextBoxText = Math.Round(dangqian * qty, 4).ToString();
        }

        /// <summary>
        /// 变动价格相关 发生了改变
        /// </summary>
        private void Changje()
        {
            decimal tempValueJe = 0;

            // Example: amount 45 with qty 3 and sellprice 20 gives unit price 15, then discount
            // 75. The method stops while sellprice or qty is 0, since both are divisors.
            decimal.TryParse(jeTagTextBoxText, out tempValueJe);

            //改变单价相关
            if (sellprice == 0)
                return;
            if (qty == 0)
                return;

            //获取当前单价文本框内的数值
            decimal dangqian = 0;
            decimal.TryParse(djTagTextBoxText, out dangqian);

            //改变原价相关
            djTagTextBoxText = Math.Round(tempValueJe / qty, 4).ToString();
            decimal.TryParse(djTagTextBoxText, out dangqian);

            //改变折扣相关
            zlTagTextBoxText = Math.Round(dangqian / sellprice * 100, 4).ToString();
        }
        /// <summary>
        /// 检测折扣权限
        /// </summary>
        /// <returns>1 有效，-1 无效</returns>
        private int CheckDiscount()
        {
            // A blank discount skips the check entirely, and user code "1001" always passes.
            // Otherwise the user's dsc is the lowest allowed discount: with dsc 80, a discount of
            // 75 needs authorisation and 85 does not. A dsc of 0 always asks for authorisation.
            if (!String.IsNullOrWhiteSpace(zlTagTextBoxText))
            {
                if (Program.systemParam.SysUserModel.code == "1001")
                    return 1;
                decimal minzl = (decimal)Program.systemParam.SysUserModel.dsc;
                decimal curzl = Convert.ToDecimal(zlTagTextBoxText);
                if (curzl < minzl || minzl == 0)
                {
                    CMessageBox.Show("用户最低折扣[" + minzl.ToString() + "]折，请授权", 0, "");

                    //授权验证
                    var auth = new TelriVo.UI.UserAuth(EnumUserAuthType.MinDiscount, curzl);
                    // Only an explicit false from ShowDialog blocks the save. A null result is not
                    // equal to false, so it passes, and so does a dialog that returns with no
                    // AuthUser.
                    if (auth.ShowDialog() == false)
                        return -1;
                    var authViewModel = (UserAuthViewModel)auth.DataContext;
                    if (authViewModel.AuthUser != null)
                    {
                        // The authorising user is kept in minDiscountAuthUser and logged with code
                        // and name.
                        minDiscountAuthUser = authViewModel.AuthUser;
                        Log4NetService.NotesToFile("单品改价打折 最低折扣授权成功 授权人：" + authViewModel.AuthUser.code + "(" + authViewModel.AuthUser.name + ")");
                    }
                }
            }
            return 1;
        }
        /// <summary>
        /// Within this class it is set only after a successful minimum-discount authorisation in
        /// CheckDiscount; otherwise it stays null.
        /// </summary>
        public sys_user_Model minDiscountAuthUser;

        /// <summary>
        /// 编辑折扣按扭
        /// </summary>
        /// <param name="obj"></param>
        private void editDiscountCommand(object obj)
        {
            // In edit mode (1) a click saves. Empty values are filled by position as 90 − 10 ×
            // index, so the first three buttons default to 90, 80 and 70 and a tenth to 0. The
            // whole list is then written to the local parameter store.
            if (editDiscountFlag == 1)
            {
                //改变为不可编辑
                int i = 0;
                foreach (t_bi_parameter_Model model in ParaDiscountList)
                {
                    if (String.IsNullOrWhiteSpace(model.value))
                    {
                        model.value = (90 - i * 10).ToString();
                    }
                    i += 1;
                }
                DBBusiness.ParamBusiness.UpdateParameter(ParaDiscountList.ToList());

                //刷新
                ParaDiscountList = ParaDiscountList;

                //更新服务器
                try
                {
                    // The server upload runs on a background STA thread, so saving does not wait
                    // for it, and IsBackground lets the application exit without waiting for the
                    // thread.
                    var threadA = new Thread(() => ClientSynBusiness.UpdateServerParam(ParaDiscountList.ToList()));
                    threadA.SetApartmentState(ApartmentState.STA);
                    threadA.IsBackground = true;
                    threadA.Start();
                }
                catch (Exception exc)
                {
                    Log4NetService.NotesToFile("上传服务器折扣率参数异常：" + exc.Message);
                }
                // Returns to display mode and restores the button text; the else branch enters
                // edit mode and relabels the button as save.
                editDiscountFlag = 0;
                editDiscountText = "自定义";
            }
            else
            {
                //改变为可编辑
                editDiscountFlag = 1;
                editDiscountText = "保存";
            }
        }
    }
}
