/*
 * Whole-order discount dialog in which the user enters either a discount rate zl (percent, 100
 * meaning no discount) or the amount taken off zr. The other value is then worked out against the
 * order total je. TagTextType, set by the focus commands and the quick-discount buttons, picks
 * which field drives the calculation. TagTextChanged does the conversion, and TchangeLock makes
 * the change events raised by its own writes return at once. Confirming runs CheckDiscount, which
 * may require an authorization dialog, before BaseOkClose. The quick-discount presets come from
 * parameters and can be edited, saved locally and pushed to the server on a background thread.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BaseBusiness = ComBusinessLayer.BaseBusiness;

namespace TelriVo.ViewModels
{
    public class WholeDiscountsViewModel : BaseViewModel
    {
        public List<t_sale_detail_Model> detailList = new List<t_sale_detail_Model>();//通过调用的地方传值过来
        private decimal m_je;//输入的支付金额
        /// <summary>
        /// Worked out as je − je·zl/100, this is the amount taken off the total. For example, je
        /// 200 at rate 90 gives 20.
        /// </summary>
        private string m_zr;//折合人民币
        private string m_zl;//折扣率

        /// <summary>
        /// 折合的金额
        /// </summary>
        public decimal je
        {
            get { return m_je; }
            set { m_je = value; RaisePropertyChanged("je"); }
        }

        public string zr
        {
            get { return m_zr; }
            set { m_zr = value; RaisePropertyChanged("zr"); }
        }

        public string zl
        {
            get { return m_zl; }
            set { m_zl = value; RaisePropertyChanged("zl"); }
        }
        /// <summary>
        /// 保存上次输入的
        /// </summary>
        public string oldzr { get; set; }
        /// <summary>
        /// Last accepted rate, restored when a rate above 100 is typed.
        /// </summary>
        public string oldzl { get; set; }
        /// <summary>
        /// 优化折扣设置按钮
        /// </summary>
        private int m_editDiscountFlag;
        /// <summary>
        /// 折扣设置 0=不可编辑  1=可编辑
        /// </summary>
        public int editDiscountFlag
        {
            get { return m_editDiscountFlag; }
            set { m_editDiscountFlag = value; RaisePropertyChanged("editDiscountFlag"); }
        }
        /// <summary>
        /// 折扣设置集
        /// </summary>
        private ObservableCollection<t_bi_parameter_Model> m_ParaDiscountList;
        public ObservableCollection<t_bi_parameter_Model> ParaDiscountList
        {
            get { return m_ParaDiscountList; }
            set { m_ParaDiscountList = value; RaisePropertyChanged("ParaDiscountList"); }
        }
        /// <summary>
        /// 编辑内容
        /// </summary>
        private string m_editDiscountText = "自定义";
        public string editDiscountText
        {
            get { return m_editDiscountText; }
            set { m_editDiscountText = value; RaisePropertyChanged("editDiscountText"); }
        }
        /// <summary>
        /// 记录授权人
        /// </summary>
        public sys_user_Model minDiscountAuthUser;
        /// <summary>
        /// 记录当前是在修改折后还是让率时走的
        /// </summary>
        public int TagTextType { get; set; }
        /// <summary>
        /// 窗体管理逻辑所需参数
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }//调用数字键盘输入
        public DelegateCommand GotFocus1Command { get; set; }//调用数字键盘输入
        public DelegateCommand GotFocus2Command { get; set; }//调用数字键盘输入
        public DelegateCommand FasterZLCommand { get; set; }//快捷折扣
        public DelegateCommand EditDiscountCommand { get; set; }//编辑折扣操作

        /// <summary>
        /// True means TagTextChanged may run. It is cleared while the handler writes zl, zr and the
        /// old values, so the text changes those writes cause do not recurse.
        /// </summary>
        public bool TchangeLock;
        /// <summary>
        /// Focus callbacks supplied by the view for the rate box and the amount box.
        /// </summary>
        private Action zltGotFocus;
        private Action zrtGotFocus;




        /// <summary>
        /// 在进来之前处理合计的问题
        /// </summary>
        public WholeDiscountsViewModel(decimal _je,Action closeAction, Action OkcloseAction,Action _zltGotFocus,Action _zrtGotFocus)
        {
            CloseCommand = new DelegateCommand(this.Closecommand);
            BtCloseCommand = new DelegateCommand(this.BtClosecommand);
            GotFocus1Command = new DelegateCommand(this.GotFocus1command);
            GotFocus2Command = new DelegateCommand(this.GotFocus2command);
            FasterZLCommand = new DelegateCommand(this.FasterZLcommand);
            EditDiscountCommand = new DelegateCommand(this.editDiscountCommand);

            je = _je;
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            this.zl = "100";//折扣率
            this.zr = "0";//折合人民币
            oldzr = "0";
            oldzl = "100";
            // Starts unlocked so the first user edit is processed.
            TchangeLock = true;
            zltGotFocus = _zltGotFocus;
            zrtGotFocus = _zrtGotFocus;
            // Presets for the quick-discount buttons, loaded once when the dialog opens.
            ParaDiscountList = BaseHelper.ToObservableCollection(BaseBusiness.DBBusiness.ParamBusiness.GetDiscountParameterList(true));
        }

        /// <summary>
        /// 快捷折扣  调用转换
        /// </summary>
        private void FasterZLcommand(object obj)
        {
            // The preset value arrives as the command parameter. The type is set before zl
            // changes, so the text change that follows is handled as a rate edit and zr is
            // recomputed.
            TagTextType = 1;
            this.zl = obj.ToString();//折算的落实瞬间  折扣不落实
            ZltGotFocus();
        }
        /// <summary>
        /// 折扣率
        /// </summary>
        public void ZltGotFocus()
        {
            // The focus call is queued on the dispatcher instead of run at once, so it happens
            // after the current change event and binding update have finished.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                zltGotFocus();
            }));
        }
        /// <summary>
        /// 折后
        /// </summary>
        public void ZrtGotFocus()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                zrtGotFocus();
            }));
        }
        private void Closecommand(object obj)
        {
            BaseClose();
        }
        private void GotFocus2command(object obj)
        {
            TagTextType = 2;
        }
        private void GotFocus1command(object obj)
        {
            TagTextType = 1;
        }


        

        //zl 自动 减成zr TagTextType = 1              zr 自动 减成zl TagTextType = 2
        private void BtClosecommand(object obj)
        {
            // Only buttons named keyClose and keyOk do anything; other parameters are ignored.
            if (obj is Button)
            {
                Button currKey = (Button)obj;
                if (currKey.Name == "keyClose")
                {
                    BaseClose();
                }
                else if (currKey.Name == "keyOk")
                {
                    // CheckDiscount returns −1 only when authorization is refused, and then the
                    // dialog stays open with its values.
                    if (CheckDiscount() < 0)
                    {
                        return;
                    }
                    BaseOkClose();
                }
            }
        }




        /// <summary>
        /// 输入改变事件
        /// </summary>
        public void TagTextChanged(object sender, RoutedEventArgs e)
        {           
            // A re-entrant call while locked falls straight through, so the handler's own writes
            // to zl and zr are not processed again.
            if (TchangeLock)
            {
                TchangeLock = false;             
                switch (TagTextType)
                {
                    case 1:
                        // A blank rate skips the range check and is converted as 0, which makes zr
                        // equal to the whole total.
                        if (!string.IsNullOrWhiteSpace(zl))
                        {
                            decimal tmpzl = BaseHelper.ToDecimalOrZero(string.IsNullOrWhiteSpace(zl) ? "0" : zl);//
                            if (tmpzl > 100)//超过100 就是输入错误的
                            {
                                // Out-of-range input is undone and focus is put back. The break
                                // leaves the switch, so nothing is recomputed.
                                zl = oldzl;
                                e.Handled = true;
                                ZltGotFocus();
                                break;
                            }
                        }
                        // "0" is handled apart from the rest because trimming leading zeros would
                        // turn it into an empty string. The result is the same: the whole total
                        // comes off.
                        if (zl == "0")
                        {
                            zr = je.ToString();
                            oldzl = zl;
                        }
                        else
                        {
                            decimal tmpzls = BaseHelper.ToDecimalOrZero(string.IsNullOrWhiteSpace(zl) ? "0" : zl) / 100;//
                            // Example: je 150 and zl "80" give 150 − 120 = 30; the text "080" is
                            // then trimmed to "80".
                            zr = (je - je * tmpzls).ToString();
                            zl = zl.TrimStart(new char[] { '0' });
                            oldzl = zl;
                        }
                        ZltGotFocus();
                        break;
                    case 2:
                        if (!string.IsNullOrWhiteSpace(zr))
                        {
                            decimal tmpzr = BaseHelper.ToDecimalOrZero(string.IsNullOrWhiteSpace(zr) ? "0" : zr);//
                            // The amount taken off cannot exceed the total. A larger value is
                            // replaced by the last accepted one.
                            if (tmpzr > je)//超过总金额 就是输入错误的
                            {
                                zr = oldzr;
                                e.Handled = true;
                                ZrtGotFocus();
                                break;
                            }
                        }
                        // Clearing the amount, or entering 0, resets to no discount: rate 100 and
                        // amount 0.
                        if (string.IsNullOrWhiteSpace(zr) || zr == "0")//为0时 默认清空为100
                        {
                            zl = "100";
                            //zl换为100  现有的处理金额，根据这个算法，应该需要把折扣下的金额整为0的
                            zr = "0";
                            oldzr = "0";
                            oldzl = "100";
                            oldzr = zr;
                        }
                        else
                        {
                            decimal tmpzrTol = je - BaseHelper.ToDecimalOrZero(string.IsNullOrWhiteSpace(zr) ? "0" : zr);//转换之后的差异
                            // Reverse conversion. For example, je 200 and zr "20" give (200 − 20)
                            // / 200 × 100 = 90.
                            zl = (tmpzrTol / je * 100).ToString();
                            zr = zr.TrimStart(new char[] { '0' });
                            oldzr = zr;
                        }
                        ZrtGotFocus();
                        break;
                    default:
                        break;
                }
                TchangeLock = true;//必须在布局更新之后进行解锁
            }
        }

        /// <summary>
        /// 检查折扣是否合法
        /// </summary>
        /// <returns> -1 不合法 1 合法</returns>
        private int CheckDiscount()
        {
            // Only the rate is checked. An edit to the amount has already rewritten zl, so it is
            // covered too. A blank rate passes with no check.
            if (!string.IsNullOrWhiteSpace(zl))
            {
                if (Program.systemParam.SysUserModel.code != "1001")//超级管理员免授权
                {
                    decimal userMinDiscount = (decimal)Program.systemParam.SysUserModel.dsc;//用户最低折扣
                    decimal ChangeDiscount = Convert.ToDecimal(zl);//输入的折扣
                    // Authorization is needed when the rate is below the user's minimum or when
                    // that minimum is 0. For example, with a minimum of 80, a rate of 75 asks for
                    // authorization and 85 passes.
                    if (Convert.ToDecimal(zl)  < userMinDiscount|| userMinDiscount== 0)//折扣比用户最低折扣小则无效
                    {
                        CMessageBox.Show("用户最低折扣[" + userMinDiscount.ToString() + "]折，请授权", (int)CMessageBoxImage.None);
                        UI.UserAuth userAuth = new UI.UserAuth(EnumUserAuthType.MinDiscount, ChangeDiscount);
                        var dialogRes = userAuth.ShowDialog();
                        // ShowDialog returns a nullable bool. Only an explicit false refuses; true
                        // or null go on.
                        if (dialogRes == false)
                        {
                            return -1;
                        }
                        else
                        {
                            UserAuthViewModel userAuthViewModel = (UserAuthViewModel)userAuth.DataContext;
                            // If the dialog was accepted but no AuthUser is set, the check still
                            // passes and no authorizer is recorded.
                            if (userAuthViewModel.AuthUser != null)
                            {
                                minDiscountAuthUser = userAuthViewModel.AuthUser;
                                Log4NetService.NotesToFile("整单打折 最低折扣授权成功 授权人：" + userAuthViewModel.AuthUser.code + "(" + userAuthViewModel.AuthUser.name + ")");
                            }
                        }
                    }
                }
            }
            return 1;
        }

        #region 优化折扣设置
        /// <summary>
        /// 折扣设置  调用转换
        /// </summary>
        private void editDiscountCommand(object obj)
        {
            // This one command toggles between edit mode and save. Saving fills blanks, writes the
            // presets locally, starts the server upload and locks editing again.
            if (editDiscountFlag == 1)//可编辑时进行保存为不可编辑
            {
                int tmpI = 0;
                foreach (t_bi_parameter_Model item in ParaDiscountList)
                {
                    if (string.IsNullOrWhiteSpace(item.value))
                    {
                        // A blank preset gets a default from its position in the list. For
                        // example, the first item gets 90 and the third gets 70.
                        item.value = (90 - (tmpI * 10)).ToString();
                    }
                    tmpI++;
                }
                BaseBusiness.DBBusiness.ParamBusiness.UpdateParameter(ParaDiscountList.ToList());
                // The same collection is assigned again so PropertyChanged fires and the bound
                // buttons refresh.
                ParaDiscountList = ParaDiscountList;
                #region 启动线程进行同步
                try
                {
                    // The catch covers only creating and starting the thread; the upload itself
                    // runs later on that thread.
                    System.Threading.ThreadStart ts = new System.Threading.ThreadStart(delegate ()
                    {
                        BaseBusiness.ClientSynBusiness.UpdateServerParam(ParaDiscountList.ToList());
                    });
                    System.Threading.Thread getcateListFromServer = new System.Threading.Thread(ts);
                    getcateListFromServer.SetApartmentState(System.Threading.ApartmentState.STA);
                    // As a background thread, it does not keep the application alive if the upload
                    // is still running at exit.
                    getcateListFromServer.IsBackground = true;
                    getcateListFromServer.Start();
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("上传服务器折扣率参数异常：" + ex.Message);
                }
                #endregion
                // Edit mode ends right away, without waiting for the upload to finish.
                editDiscountFlag = 0;
                editDiscountText = "自定义";
            }
            else//不可编辑时进行保存可编辑
            {
                editDiscountFlag = 1;
                editDiscountText = "保存";
            }
        }
        #endregion


    }
}
