using NordeTro.CommControls.CMessageBox;
using NordeTro.UI;
using ComBusinessLayer.BaseBusiness;
using Models.Commands;
using Models.DBModels;
using System;
using System.Reflection;

namespace NordeTro.ViewModels
{
    /// <summary>
    /// 设置: the operator's maintenance menu (printer and bag dispenser, data exchange, re-binding the
    /// account, operator and authorisation codes, version update)
    /// </summary>
    public class SettingViewModel : BaseViewModel
    {
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand PrinterSetCommand { get; set; }
        public DelegateCommand DataExchangeCommand { get; set; }
        public DelegateCommand DataExchangeAllCommand { get; set; }
        public DelegateCommand BindAccountCommand { get; set; }
        public DelegateCommand OperCodeCommand { get; set; }
        public DelegateCommand AuthorCodeCommand { get; set; }
        public DelegateCommand UpdateVersionCommand { get; set; }

        public SettingViewModel(Action closeAction, Action OkcloseAction)
        {
            CloseCommand = new DelegateCommand(obj => BaseClose());
            PrinterSetCommand = new DelegateCommand(obj => new PrinterSet().ShowDialog());
            DataExchangeCommand = new DelegateCommand(obj => new LogLoading(false, 1).ShowDialog());
            DataExchangeAllCommand = new DelegateCommand(obj => new LogLoading(false, 0).ShowDialog());
            BindAccountCommand = new DelegateCommand(obj => new BindAccount().ShowDialog());
            OperCodeCommand = new DelegateCommand(obj => new InputOperCode(EnumInputType.OperCode).ShowDialog());
            AuthorCodeCommand = new DelegateCommand(obj => new InputOperCode(EnumInputType.SetAuthorCode).ShowDialog());
            UpdateVersionCommand = new DelegateCommand(updateVersionCommand);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
        }

        /// <summary>
        /// 版本更新: the version code is the version without its last part and dots
        /// </summary>
        private void updateVersionCommand(object obj)
        {
            string VerStr = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string vcode = VerStr.Substring(0, VerStr.LastIndexOf(".")).Replace(".", "");
            versioninfo newVersion = ClientSynBusiness.CheckVersion(vcode);
            if (newVersion == null)
            {
                CMessageBox.ShowOK("已是最新版本", "");
                return;
            }
            Program.version = newVersion;
            new UpdateMessage(newVersion.vname, newVersion.updateinfo ?? "", newVersion).ShowDialog();
        }
    }
}
