/*
 * Drives a single-input dialog whose behaviour is fixed by the EnumInputType given to the
 * constructor. The constructor wires both commands and calls initType, which sets the title, the
 * watermark and whether the password field is used for that mode. On OK, okCommand dispatches to
 * one validator per mode; each returns -1 to keep the dialog open or 1 to let BaseOkClose run.
 * Validators read InputCode, or InputPswCode in the two authorisation-code modes, and some leave a
 * result in retObject for the caller.
 */
using Commands = Models.Commands;
using NordeTro.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using System;

namespace NordeTro.ViewModels
{
    public class InputOperCodeViewModel : BaseViewModel
    {
        private string m_InputCode = "";

        public virtual string InputCode
        {
            get { return m_InputCode; }
            set
            {
                m_InputCode = value;
                RaisePropertyChanged("InputCode");
            }
        }

        private string m_InputPswCode = "";

        public virtual string InputPswCode
        {
            get { return m_InputPswCode; }
            set
            {
                m_InputPswCode = value;
                RaisePropertyChanged("InputPswCode");
            }
        }

        private bool m_IsPasswordMode = false;

        /// <summary>
        /// Set true only by initType for AuthorCode and SetAuthorCode, the two modes whose
        /// validators read InputPswCode rather than InputCode.
        /// </summary>
        public virtual bool IsPasswordMode
        {
            get { return m_IsPasswordMode; }
            set
            {
                m_IsPasswordMode = value;
                RaisePropertyChanged("IsPasswordMode");
            }
        }

        private string m_winTitle = "";

        public virtual string winTitle
        {
            get { return m_winTitle; }
            set
            {
                m_winTitle = value;
                RaisePropertyChanged("winTitle");
            }
        }

        private string m_waterText = "";

        public virtual string waterText
        {
            get { return m_waterText; }
            set
            {
                m_waterText = value;
                RaisePropertyChanged("waterText");
            }
        }


        public Commands.DelegateCommand CloseCommand { get; set; }

        public Commands.DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// Result handed back to the caller. It holds the sale master model in RePrintReceipt mode.
        /// In ProductCode mode it is null when the code matches a user record and a new object
        /// otherwise. Other modes leave it null.
        /// </summary>
        public object retObject = null;

        EnumInputType enumInputType;
        /// <summary>
        /// The mode is stored here and never changed afterwards; initType runs last so the title,
        /// watermark and any prefill reflect it.
        /// </summary>
        public InputOperCodeViewModel(Action closeAction, Action OkcloseAction, EnumInputType type)
        {
            CloseCommand = new Commands.DelegateCommand(new Action<object>(closeCommand));
            OKCommand = new Commands.DelegateCommand(new Action<object>(okCommand));

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            enumInputType = type;

            initType();
        }

        /// <summary>
        /// Sets display state only; no validation happens here. RePrintReceipt is the one mode that
        /// also prefills InputCode, with the latest sale bill number. An enum value not listed
        /// leaves title, watermark and flag at their empty defaults.
        /// </summary>
        private void initType()
        {
            switch (enumInputType)
            {
                case EnumInputType.OperCode:
                    {
                        winTitle = "设置操作码";
                        waterText = "操作员操作码";
                        IsPasswordMode = false;
                    }
                    break;
                case EnumInputType.AuthorCode:
                    {
                        winTitle = "输入授权码";
                        waterText = "授权码";
                        IsPasswordMode = true;
                    }
                    break;
                case EnumInputType.ProductCode:
                    {
                        winTitle = "输入商品条码";
                        waterText = "商品条码";
                        IsPasswordMode = false;
                    }
                    break;
                case EnumInputType.RePrintReceipt:
                    {
                        winTitle = "补打小票";
                        waterText = "单据号码";
                        IsPasswordMode = false;
                        InitReceiptNo();
                    }
                    break;
                case EnumInputType.CheckOperCode:
                    {
                        winTitle = "验证操作码";
                        waterText = "操作码";
                        IsPasswordMode = false;
                    }
                    break;
                case EnumInputType.ChangeQty:
                    {
                        winTitle = "修改数量";
                        waterText = "数量";
                        IsPasswordMode = false;
                    }
                    break;
                case EnumInputType.SetAuthorCode:
                    {
                        winTitle = "设置授权码";
                        waterText = "授权码";
                        IsPasswordMode = true;
                    }
                    break;

            }
        }

        /// <summary>
        /// A validator returning a negative value returns before BaseOkClose, so the dialog stays
        /// open with whatever message it showed. Unlisted modes go straight to BaseOkClose.
        /// </summary>
        private void okCommand(object obj)
        {
            switch (enumInputType)
            {
                case EnumInputType.OperCode:
                    {
                        if (SaveOperCode() < 0)
                        {
                            return;
                        }
                    }
                    break;
                case EnumInputType.AuthorCode:
                    {
                        if (CheckAuthorCode() < 0)
                        {
                            return;
                        }
                    }
                    break;
                case EnumInputType.ProductCode:
                    {
                        if (CheckProductCode() < 0)
                        {
                            return;
                        }
                    }
                    break;
                case EnumInputType.RePrintReceipt:
                    {
                        if (CheckReprint() < 0)
                        {
                            return;
                        }
                    }
                    break;
                case EnumInputType.CheckOperCode:
                    {
                        if (CheckOperCode() < 0)
                        {
                            return;
                        }
                    }
                    break;
                case EnumInputType.ChangeQty:
                    {
                        if (CheckQty() < 0)
                        {
                            return;
                        }
                    }
                    break;
                case EnumInputType.SetAuthorCode:
                    {
                        if (CheckSetAuthorCode() < 0)
                        {
                            return;
                        }
                    }
                    break;
                default:
                    break;
            }

            BaseOkClose();
        }

        /// <summary>
        /// In SetAuthorCode mode cancel is ignored, so that dialog can only be left through a
        /// successful OK.
        /// </summary>
        private void closeCommand(object obj)
        {
            if (enumInputType == EnumInputType.SetAuthorCode)
                return;
            BaseClose();
        }

        /// <summary>
        /// With no last sale bill, InputCode keeps its empty default and the user types the number.
        /// </summary>
        private void InitReceiptNo()
        {
            var model = masterDB.GetLastedSaleBill();
            if (model == null)
            {
                return;
            }
            this.InputCode = model.billno;
        }

        /// <summary>
        /// Compares InputCode untrimmed and with ordinal string equality against the stored
        /// operator code. An empty entry is rejected without a message. Example: stored "123" with
        /// input "123 " fails because of the trailing space.
        /// </summary>
        private int CheckOperCode()
        {
            if (string.IsNullOrWhiteSpace(InputCode))
            {
                return -1;
            }
            string selfOperCode = CommBusiness.GetSelfOperCode();

            if (!selfOperCode.Equals(InputCode))
            {
                CMessageBox.Show("操作码不正确", 0);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Persists the trimmed code as a parameter row keyed by Constants.SelfOperCode for the
        /// current SID and SPID, then updates CommBusiness.SelfOperCode. The update's outcome is
        /// not checked, so any non-empty entry ends in the success message.
        /// </summary>
        private int SaveOperCode()
        {
            if (string.IsNullOrWhiteSpace(InputCode))
            {
                CMessageBox.Show("操作码应不为空", 0);
                return -1;
            }
            var paramMode = new Models.DBModels.t_bi_parameter_Model()
            {
                sid = CommBusiness.GetSID(),
                spid = CommBusiness.GetSPID(),
                code = Constants.SelfOperCode,
                value = InputCode.Trim(),
                type = "",
            };

            DBBusiness.ParamBusiness.UpdateParameter(paramMode);
            CommBusiness.SelfOperCode = InputCode;
            CMessageBox.ShowOK("操作码设置成功", "");
            return 1;
        }



        /// <summary>
        /// Only checks that something was entered; the text is not parsed here, so "abc" passes.
        /// </summary>
        private int CheckQty()
        {
            if (string.IsNullOrWhiteSpace(InputCode))
            {
                CMessageBox.Show(Constants.InputErrorNumWarning, 0);
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Both outcomes return 1 and close the dialog. They differ only in retObject, which the
        /// caller can test to tell a user match from no match.
        /// </summary>
        private int CheckProductCode()
        {
            string code = InputCode;
            if (string.IsNullOrWhiteSpace(code))
            {
                CMessageBox.Show(Constants.ProductBarcodeEmptyWarning, 0);
                return -1;
            }

            var qtyName = sysUserBusiness.GetSysUserModelByRFID(code);

            if (qtyName != null)
            {
                retObject = null;
                return 1;
            }

            retObject = new object();
            return 1;
        }

        /// <summary>
        /// Resolves the bill number to a sale master record and returns it through retObject. An
        /// unknown number clears the field and keeps the dialog open for another try.
        /// </summary>
        private int CheckReprint()
        {

            string code = InputCode;
            if (string.IsNullOrWhiteSpace(code))
            {
                CMessageBox.Show(Constants.ProductBarcodeEmptyWarning, 0);
                return -1;
            }
            var masterModel = masterDB.GetSaleMasterByBillNo(code);
            if (masterModel == null)
            {
                CMessageBox.Show("单号无效，请重新输入", 0);
                InputCode = "";
                return -1;
            }

            retObject = masterModel;

            return 1;
        }

        /// <summary>
        /// Accepts the password-field value when GetSysUserModelByRFID finds a user for it. Nothing
        /// is stored or returned; on success the dialog just closes.
        /// </summary>
        private int CheckAuthorCode()
        {
            string code = InputPswCode;
            if (string.IsNullOrWhiteSpace(code))
            {
                CMessageBox.Show("请输入授权码", 0);
                return -1;
            }

            var model = sysUserBusiness.GetSysUserModelByRFID(code);
            if (model == null)
            {
                CMessageBox.Show("授权码无效，请重新输入", 0);
                InputCode = "";
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Assigns the entered code through UpdateRFID to the logged-in user from
        /// CommBusiness.systemParam.SysUserModel. A failed result shows the returned message and
        /// keeps the dialog open, the only way out besides success since cancel is ignored in this
        /// mode.
        /// </summary>
        private int CheckSetAuthorCode()
        {
            string code = InputPswCode;
            if (string.IsNullOrWhiteSpace(code))
            {
                CMessageBox.Show("请输入授权码", 0);
                return -1;
            }

            var res = sysUserBusiness.UpdateRFID(CommBusiness.systemParam.SysUserModel.userid, code);
            if (!res.Success)
            {
                CMessageBox.Show(res.Message, 0);
                return -1;
            }
            CMessageBox.ShowOK("操作成功", "");


            SeviceLayer.Log4NetService.NotesToFile("授权码变更成功");

            return 1;
        }
    }
}
