/*
 * Presents the operator menu as a dialog whose buttons bind to the window's own commands. Each
 * action first confirms and closes the menu through okCommand and then carries on: it opens
 * settings or the product registration window, or it runs a reprint. The reprint asks for a
 * receipt code, reloads that sale's detail, payment and member records, and sends them to the
 * receipt printer with settings derived from the configured paper width. Shutdown and exit first
 * delete the detail rows of the sale number passed in, when one was given, before powering off or
 * ending the program.
 */
using Commands = Models.Commands;
using NordeTro.ViewModels;
using ComBusinessLayer.BaseBusiness;
using log4net;
using Models.DBModels;
using Models.PrintModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Windows;

namespace NordeTro.UI
{
    /// <summary>
    /// OperMenu.xaml 的交互逻辑
    /// </summary>
    public partial class OperMenu : BaseWindow
    {
        /// <summary>
        /// 关闭按钮
        /// </summary>
        public Commands.DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 确认按钮
        /// </summary>
        public Commands.DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// 系统设置按钮
        /// </summary>
        public Commands.DelegateCommand SettingCommand { get; set; }

        /// <summary>
        /// 重打小票按钮
        /// </summary>
        public Commands.DelegateCommand RePrintCommand { get; set; }

        /// <summary>
        /// 关机按钮
        /// </summary>
        public Commands.DelegateCommand ShutdownCommand { get; set; }

        /// <summary>
        /// 退出系统
        /// </summary>
        public Commands.DelegateCommand ExitCommand { get; set; }

        /// <summary>
        /// 产品登录
        /// </summary>
        public Commands.DelegateCommand ProductRegisterCommand { get; set; }

        /// <summary>
        /// 单据号
        /// </summary>
        private string saleID = "";


        /// <summary>
        /// These business objects are created per menu window; the reprint, shutdown and exit
        /// actions use them.
        /// </summary>
        private ComBusinessLayer.IBaseBusiness.IDetailBusiness detailBusiness = new ComBusinessLayer.BaseBusiness.DetailBusiness();
        private ComBusinessLayer.IBaseBusiness.IPayBusiness payBusiness = new ComBusinessLayer.BaseBusiness.PayBusiness();
        private ComBusinessLayer.IBaseBusiness.IMemberBusiness memberBusiness = new ComBusinessLayer.BaseBusiness.MemberBusiness();
        public int type = 0;

        /// <summary>
        /// 构造函数，菜单页面
        /// </summary>
        /// <param name="saleid">单据</param>
        public OperMenu(string saleid = "")
        {
            this.InitializeComponent();
            CloseCommand = new Commands.DelegateCommand(this.closeCommand);
            OKCommand = new Commands.DelegateCommand(this.okCommand);
            SettingCommand = new Commands.DelegateCommand(this.settingCommand);
            RePrintCommand = new Commands.DelegateCommand(this.rePrintCommand);
            ShutdownCommand = new Commands.DelegateCommand(this.shutdownCommand);
            ExitCommand = new Commands.DelegateCommand(this.exitCommand);
            ProductRegisterCommand = new Commands.DelegateCommand(this.productRegisterCommand);
            this.DataContext = this;
            this.saleID = saleid;

            // The product registration button is made visible only when this setting is exactly
            // "1"; otherwise it keeps the visibility the markup gives it.
            if (CommBusiness.GetSelfProductAutoModel() == "1")
            {
                btnProdRegister.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// 确认事件
        /// </summary>
        private void okCommand(object objpara)
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        private void closeCommand(object obj)
        {
            this.Close();
        }

        /// <summary>
        /// 系统设置事件
        /// </summary>
        private void settingCommand(object obj)
        {
            // The menu is closed with a true result before the settings dialog opens, so the menu
            // is already gone when settings appears.
            okCommand(null);

            Setting setting = new Setting();
            setting.ShowDialog();
        }

        /// <summary>
        /// 重打小票事件
        /// </summary>
        private void rePrintCommand(object obj)
        {
             okCommand(null);

             InputOperCode inputOerCode = new InputOperCode(EnumInputType.RePrintReceipt);
             bool? result = inputOerCode.ShowDialog();
             // The reprint goes ahead if ShowDialog returned true or if the code window set its
             // own winDialogResult flag; either one counts as a confirmed code.
             if ((result != null && result == true) || inputOerCode.winDialogResult)
             {
                 InputOperCodeViewModel vm = (InputOperCodeViewModel)inputOerCode.DataContext;
                 // retObject is cast to the sale master chosen in the code window, and its saleid
                 // keys both the detail and payment lookups below.
                 t_sale_master_Model master = (t_sale_master_Model)vm.retObject;
                 List<t_sale_detail_Model> DetailList = this.detailBusiness.GetdetaillistBysaleid<t_sale_detail_Model>(master.saleid);
                 List<t_sale_payway_Model> paywayList = this.payBusiness.GetsalePaywaylistBysaleid<t_sale_payway_Model>(master.saleid);

                 MemberInfoModel member = null;
                 // A sale without a vipid is printed with member left null.
                 if (master.vipid != null)
                 {
                     member = this.memberBusiness.QueryVIP<MemberInfoModel>(master.vipid);
                 }

                 // These defaults are overwritten by the width checks below.
                 string paperType = "80";
                 string printWidthType = "1";
                 string printwordWidth = "42";

                 Program.sysPrnParam.PrnName = CommBusiness.GetPrinterName();
                 paperType = CommBusiness.GetPaperWidth();
                 // Printer settings follow the paper width text. A value containing "58" gives 32
                 // characters per line and width type 0. A value containing "76" gives 40 and type
                 // 0. Anything else, for example "80", gives 42 and type 1. Because "58" is
                 // checked first, a value containing both takes the 58 branch.
                 if (paperType.Contains("58"))
                 {
                     printwordWidth = "32"; //热敏一行显示英文字符数量
                     printWidthType = "0";
                 }
                 else if (paperType.Contains("76"))
                 {
                     printwordWidth = "40"; //热敏一行显示英文字符数量
                     printWidthType = "0";
                 }
                 else
                 {
                     printwordWidth = "42"; //热敏一行显示英文字符数量
                     printWidthType = "1";
                 }
                 Program.sysPrnParam.PrnWordWidth = printwordWidth; //热敏一行显示英文字符数量
                 Program.sysPrnParam.PrnPageWidthType = printWidthType;
                 Program.sysPrnParam.PrnDrvByUSB = CommBusiness.GetPrnByUSB();
                 Program.sysPrnParam.PrnPortType = "驱动打印";//驱动打印

                 PrnSendModel prnSend = new PrnSendModel();
                 // One copy is printed, and it is flagged as a reprint.
                 prnSend.PrnTicketNums = 1;
                 prnSend.TicketRePrint = true;
                 PrnModelBusiness.PrnTickInfo(master, DetailList, paywayList, member, Program.sysPrnParam, prnSend);
             }
        }

        /// <summary>
        /// 关机
        /// </summary>
        private void shutdownCommand(object obj)
        {
            // Detail rows of the open sale are removed only when a non-blank sale number was
            // passed to the constructor.
            if (!string.IsNullOrWhiteSpace(this.saleID))
            {
                this.detailBusiness.deltdetails(this.saleID);//先删除明细
            }

            okCommand(null);

            Log4NetService.NotesToFile("关机");
            SeviceLayer.InterfaceService.MyComputer.ShutDown();//关闭系统 
        }

        /// <summary>
        /// 系统退出
        /// </summary>
        /// <param name="obj">参数</param>
        private void exitCommand(object obj)
        {
            if (!string.IsNullOrWhiteSpace(this.saleID))
            {
                this.detailBusiness.deltdetails(this.saleID);//先删除明细
            }

            okCommand(null);

            // Unlike shutdown, exit leaves the machine running and only ends this program.
            Program.Exit();
        }

        /// <summary>
        /// 自助秤产品登录
        /// </summary>
        private void productRegisterCommand(object obj)
        {
            okCommand(null);

            ProdShow showProd = new ProdShow();
            showProd.ShowDialog();
        }

    }
}
