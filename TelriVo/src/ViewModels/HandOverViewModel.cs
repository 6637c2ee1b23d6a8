/*
 * Backs the shift handover window. The constructor reads six stored print options, builds the
 * current handover record and its flow list, renders a receipt preview and loads the user's past
 * handovers. Every preview goes through GetJKDPrintInfo or historySelectionChangedCommand into
 * JKDPrintItems, and ShowFormatHandOver draws it line by line into one of the window's panels.
 * Option checkboxes rebuild the preview and write their flag back at once. The OK path checks
 * pending orders and the entered amount, asks for confirmation, prints, saves, stores the print
 * settings, uploads when online, and ends in the exit dialog.
 */
using ComBusinessLayer.BaseBusiness;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using Models.Commands;
using TelriVo.CommControls;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using Lierda.WPFHelper;
using Models.DBModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    public class HandOverViewModel : BaseViewModel
    {
        /// <summary>
        /// Handover record for the shift being closed; it is created in the constructor and is what
        /// OK saves.
        /// </summary>
        private t_sale_jkd_Model m_JKDInfo;
        public t_sale_jkd_Model JKDInfo
        {
            get { return m_JKDInfo; }
            set
            {
                m_JKDInfo = value;
                RaisePropertyChanged("JKDInfo");
            }
        }
        /// <summary>
        /// Flow lines of the current handover; this same collection object is filled through
        /// SetJKDData and then read by every preview rebuild and by the save.
        /// </summary>
        private ObservableCollection<t_sale_jkd_detail_Model> m_JKDFlowList = new ObservableCollection<t_sale_jkd_detail_Model>();
        public ObservableCollection<t_sale_jkd_detail_Model> JKDFlowList
        {
            get { return m_JKDFlowList; }
            set
            {
                m_JKDFlowList = value;
                RaisePropertyChanged("JKDFlowList");
            }
        }

        private ObservableCollection<t_sale_jkd_detail_Model> m_JKDFlowSummaryList =
            new ObservableCollection<t_sale_jkd_detail_Model>();
        public ObservableCollection<t_sale_jkd_detail_Model> JKDFlowSummaryList
        {
            get { return m_JKDFlowSummaryList; }
            set
            {
                m_JKDFlowSummaryList = value;
                RaisePropertyChanged("JKDFlowSummaryList");
            }
        }

        /// <summary>
        /// Preview text of the current handover, made by joining JKDPrintItems; it is still set
        /// when the money-entry layout shows printstring2 instead.
        /// </summary>
        private string m_printstring;
        public string printstring
        {
            get { return m_printstring; }
            set
            {
                m_printstring = value;
                RaisePropertyChanged("printstring");
            }
        }
        /// <summary>
        /// Alternate preview used only when TurnWorkMoney is "1"; it is drawn into the input panel
        /// rather than the plain preview panel.
        /// </summary>
        private string m_printstring2;
        public string printstring2
        {
            get { return m_printstring2; }
            set
            {
                m_printstring2 = value;
                RaisePropertyChanged("printstring2");
            }
        }
        /// <summary>
        /// Preview text of the selected history record, drawn into the history panel.
        /// </summary>
        private string m_hisprintstring;
        public string hisprintstring
        {
            get { return m_hisprintstring; }
            set
            {
                m_hisprintstring = value;
                RaisePropertyChanged("hisprintstring");
            }
        }
        private bool m_TypePrintFlag;
        public bool TypePrintFlag
        {
            get { return m_TypePrintFlag; }
            set
            {
                m_TypePrintFlag = value;
                RaisePropertyChanged("TypePrintFlag");
            }
        }

        private bool m_SaleAmtPrintFlag;
        public bool SaleAmtPrintFlag
        {
            get { return m_SaleAmtPrintFlag; }
            set
            {
                m_SaleAmtPrintFlag = value;
                RaisePropertyChanged("SaleAmtPrintFlag");
            }
        }

        private bool m_CardNumPrintFlag;
        public bool CardNumPrintFlag
        {
            get { return m_CardNumPrintFlag; }
            set
            {
                m_CardNumPrintFlag = value;
                RaisePropertyChanged("CardNumPrintFlag");
            }
        }

        /// <summary>
        /// Receipt lines from the most recent build, either for the current shift or for a history
        /// record, whichever ran last; the OK print and reprint both send this list as it stands.
        /// </summary>
        private List<string> m_JKDPrintItems;
        public List<string> JKDPrintItems
        {
            get { return m_JKDPrintItems; }
            set
            {
                m_JKDPrintItems = value;
                RaisePropertyChanged("JKDPrintItems");
            }
        }

        private ObservableCollection<t_sale_jkd_Model> m_JKDHistorys;
        public ObservableCollection<t_sale_jkd_Model> JKDHistorys
        {
            get { return m_JKDHistorys; }
            set
            {
                m_JKDHistorys = value;
                RaisePropertyChanged("JKDHistorys");
            }
        }

        private t_sale_jkd_Model m_HisSelectedItem;
        public t_sale_jkd_Model HisSelectedItem
        {
            get { return m_HisSelectedItem; }
            set
            {
                m_HisSelectedItem = value;
                RaisePropertyChanged("HisSelectedItem");
            }
        }


        /// <summary>
        /// Whether OK prints the handover receipt; it is stored back only after a successful save.
        /// </summary>
        private bool m_PrintFlag = true;
        public bool PrintFlag
        {
            get { return m_PrintFlag; }
            set
            {
                m_PrintFlag = value;
                RaisePropertyChanged("PrintFlag");
            }
        }

        /// <summary>
        /// Number of copies OK prints; a value of 0 or less prints nothing because the print loop
        /// does not run.
        /// </summary>
        private int m_PrintNums = 1;
        public int PrintNums
        {
            get { return m_PrintNums; }
            set
            {
                m_PrintNums = value;
                RaisePropertyChanged("PrintNums");
            }
        }

        /// <summary>
        /// Flipped by SelectCountTypeCommandEvent to open or close the print options area.
        /// </summary>
        private bool m_PrnParamOpen = false;
        public bool PrnParamOpen
        {
            get { return m_PrnParamOpen; }
            set
            {
                m_PrnParamOpen = value;
                RaisePropertyChanged("PrnParamOpen");
            }
        }

        private bool m_SalesSummaryPrintFlag = false;
        public bool SalesSummaryPrintFlag
        {
            get { return m_SalesSummaryPrintFlag; }
            set
            {
                m_SalesSummaryPrintFlag = value;
                RaisePropertyChanged("SalesSummaryPrintFlag");
            }
        }

        #region 命令 OKCommand CloseCommand

        /// <summary>
        /// Owning window, needed because previews are drawn straight into its PanelView,
        /// PanelInputView and PanelHistoryView.
        /// </summary>
        private UI.HandOver ThisWindow;
        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand BtCloseCommand { get; set; }

        public DelegateCommand TabChangeCommand { get; set; }

        public DelegateCommand SelectCountTypeCommand { get; set; }

        public DelegateCommand ReprintCommand { get; set; }

        public DelegateCommand TypePrintChecked { get; set; }
        public DelegateCommand HistorySelectionChangedCommand { get; set; }

        public DelegateCommand PrintStockCommand { get; set; }
        public DelegateCommand RePrintStockCommand { get; set; }

        public DelegateCommand CardNumPrintChecked { get; set; }

        public DelegateCommand SaleAmtPrintChecked { get; set; }

        public DelegateCommand SalesSummaryPrintChecked { get; set; }

        /// <summary>
        /// Parameter records loaded in the constructor are kept so each change writes the same
        /// record back with UpdateParameter instead of creating a new one.
        /// </summary>
        Models.DBModels.t_bi_parameter_Model handOverTypePrintFlagParam, handOverPrintFlagParam, handOverPrintNumsParam;
        Models.DBModels.t_bi_parameter_Model handOverCardNumPrintFlagParam, handOverSalesSummaryPrintFlagParam, handOverSaleAmtPrintFlagParam;
        public HandOverViewModel(UI.HandOver winThis)
        {
            ThisWindow = winThis;
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(Closecommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            TabChangeCommand = new DelegateCommand(tabChangeCommand);
            ReprintCommand = new DelegateCommand(reprintCommand);
            TypePrintChecked = new DelegateCommand(typePrintChecked);
            HistorySelectionChangedCommand = new DelegateCommand(historySelectionChangedCommand);
            PrintStockCommand = new DelegateCommand(PrintStockcommand);
            RePrintStockCommand = new DelegateCommand(RePrintStockcommand);
            CardNumPrintChecked = new DelegateCommand(cardNumPrintChecked);
            SaleAmtPrintChecked = new DelegateCommand(SaleAmtPrintCheckedEvent);
            SelectCountTypeCommand = new DelegateCommand(SelectCountTypeCommandEvent);
            SalesSummaryPrintChecked = new DelegateCommand(salesSummaryPrintChecked);

            // Each option reads its parameter with a default ("0" for the optional sections, "1"
            // for printing and copy count), and only the exact text "1" counts as true.
            handOverTypePrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.HandOverTypePrintFlag, "0");
            TypePrintFlag = handOverTypePrintFlagParam.value == "1" ? true : false;
            handOverPrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.HandOverPrintFlag, "1");
            PrintFlag =  handOverPrintFlagParam.value == "1" ? true : false;
            handOverPrintNumsParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.HandOverPrintNums, "1");
            // int.Parse throws if the stored copy count is not an integer, which would stop the
            // view model from being built.
            PrintNums = int.Parse(handOverPrintNumsParam.value);
            handOverCardNumPrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.HandOverCardNumPrintFlag, "0");
            CardNumPrintFlag = handOverCardNumPrintFlagParam.value == "1" ? true : false;
            handOverSaleAmtPrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.HandOverSaleAmtPrintFlag, "0");
            SaleAmtPrintFlag = handOverSaleAmtPrintFlagParam.value == "1" ? true : false;
            handOverSalesSummaryPrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.HandOverSalesSummaryPrintFlag, "0");
            SalesSummaryPrintFlag = handOverSalesSummaryPrintFlagParam.value == "1" ? true : false;
            // Order matters here: the record must exist before its summary and flow data are read,
            // and SetJKDData receives the flow collection itself, so anything it changes there is
            // what GetJKDPrintInfo previews next.
            JKDInfo = HandOverBusiness.InitJKD();
            JKDFlowSummaryList = HandOverBusiness
                .GetJKDFlowSummaryData(JKDInfo).ToObservableCollection();
            HandOverBusiness.SetJKDData(JKDInfo, JKDFlowList);
            GetJKDPrintInfo(JKDInfo, JKDFlowList.ToList());
            // History is limited to the logged-in user; the newest-first order is assumed from
            // picking index 0 as the default selection.
            JKDHistorys = HandOverBusiness.QueryJKDListByUser(CommBusiness.systemParam.SysUserModel.userid).ToObservableCollection();
            if (JKDHistorys.Count > 0)
            {
                HisSelectedItem = JKDHistorys[0];
            }
        }

        /// <summary>
        /// Runs the checks in a fixed order, and any failed check or declined prompt returns before
        /// anything is printed or saved.
        /// </summary>
        public void oKCommand(object obj)
        {
            // With QuantityHandOver on, any pending (挂单) order held by the logged-in user blocks
            // the handover; for example, a count of 2 shows the message with [2] and returns.
            if (Program.systemParam.QuantityHandOver == "1")
            {
                int directCount = masterDB.GetLoginUserGDCount();
                if (directCount > 0)
                {
                    CMessageBox.Show("当前有[" + directCount.ToString() + "]条挂单未处理" + "\r\n不允许交班！");
                    return;
                }
            }
            if (Program.systemParam.TurnWorkMoney == "1")
            {
                decimal payAmt;
                // TryParse leaves 0 when the text is not a number, so "abc" is treated like an
                // empty amount and goes to the zero-amount prompt, while "12.5" gives 12.5 and
                // continues.
                decimal.TryParse(JKDInfo.payamttext.Trim(), out payAmt);
                JKDInfo.payamt = payAmt;
                if (JKDInfo.payamt == 0)
                {
                    if (CMessageBox.Show(Constants.HandOverAmtZeroWarning,
                        "交班", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                    {
                        return;
                    }
                }
                else if (JKDInfo.payamt > Constants.MaxPriceNumber)
                {
                    CMessageBox.Show("交班金额不能超过" + Constants.MaxPriceNumber);
                    return;
                }
            }
            // Rebuilds the receipt after payamt is set so the printed lines include the amount
            // just entered.
            GetJKDPrintInfo(JKDInfo, JKDFlowList.ToList());
            if (CMessageBox.Show(Constants.HanvOverWarning,
                        "提示", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            // The receipt prints before the save, so if SaveJKDInfo then fails the copies have
            // already gone to the printer; the 200 ms pause separates consecutive copies.
            if (PrintFlag)
            {
                PrnSendModel prnSendInfo = new PrnSendModel();
                prnSendInfo.PrnTicketNums = 1;
                prnSendInfo.TicketRePrint = false;
                for (var i = 0; i < PrintNums; i++)
                {
                    PrnModelBusiness.PrnHandOverInfo(JKDPrintItems, Program.sysPrnParam, prnSendInfo);
                    Thread.Sleep(200);
                }
            }
            // The timestamp is taken just before saving so the record carries the time of the
            // confirmed handover.
            JKDInfo.createtime = CommBusiness.GetDateTimeNow();
            BusunessResult busunessResult = HandOverBusiness.SaveJKDInfo(JKDInfo, JKDFlowList);
            if (!busunessResult.Success)
            {
                CMessageBox.Show(busunessResult.Message);
                return;
            }
            // Print on/off and copy count are stored only after a successful save; a failed save
            // keeps the old stored values.
            handOverPrintFlagParam.value = PrintFlag ? "1" : "0";
            DBBusiness.ParamBusiness.UpdateParameter(handOverPrintFlagParam);
            handOverPrintNumsParam.value = PrintNums.ToString();
            DBBusiness.ParamBusiness.UpdateParameter(handOverPrintNumsParam);
            if (Program.systemParam.IsOnline)
            {
                ClientSynBusiness.UploadHandOver();
            }
            // Runs after the save and the optional upload, then the exit dialog ends the program
            // or, through its 参数设置 (OK result), opens the settings.
            cashBoxBusiness.PushCashBoxHandle();
            ClientSynBusiness.SynSysLog("PC交班", "操作员 " + Program.systemParam.SysUserModel.name + " 在 " + Program.sysPrnParam.PMHMachineNo + " 机号上 交班");
            ProgramExit exitWin = new ProgramExit(EnumProgramExitType.ByHandOver);
            if (exitWin.ShowDialog() == true)
                Program.zmmainVeiwModel.SetCommand.Execute(null);
        }

        private void Closecommand(object obj)
        {

        }

        /// <summary>
        /// Routes the on-screen keypad by button name: keyClose does nothing, keyOk runs the same
        /// OK flow with a null argument, and any other name or a non-Button argument is ignored.
        /// </summary>
        private void BtClosecommand(object obj)
        {
            Button button = obj as Button;
            if (button != null)
            {
                if (button.Name == "keyClose")
                {
                    return;
                }
                if (button.Name == "keyOk")
                {
                    oKCommand(null);
                }
            }
        }

        /// <summary>
        /// The argument is the selected tab index; tabs 0 and 1 rebuild the current preview and tab
        /// 2 rebuilds the selected history record, while any other index does nothing.
        /// </summary>
        private void tabChangeCommand(object obj)
        {
            if (obj == null)
            {
                return;
            }
            switch (Convert.ToInt16(obj))
            {
                case 0:
                case 1:
                    GetJKDPrintInfo(JKDInfo, JKDFlowList.ToList());
                    break;
                case 2:
                    historySelectionChangedCommand(null);
                    break;
            }
        }
        /// <summary>
        /// Reprints whatever JKDPrintItems holds, so after viewing a history record it reprints
        /// that record, and after a current-shift rebuild it reprints the current receipt; a null
        /// or empty list prints nothing.
        /// </summary>
        public void reprintCommand(object obj)
        {
            if (JKDPrintItems == null || JKDPrintItems.Count <= 0)
            {
                return;
            }
            PrnSendModel prnSendInfo = new PrnSendModel();
            prnSendInfo.PrnTicketNums = 1;
            prnSendInfo.TicketRePrint = true;
            PrnModelBusiness.PrnHandOverInfo(JKDPrintItems, Program.sysPrnParam, prnSendInfo);
        }

        #endregion

        public void SelectCountTypeCommandEvent(object obj)
        {
            PrnParamOpen = !PrnParamOpen;
        }
        /// <summary>
        /// Rebuilds the preview first so it reflects the new TypePrintFlag value, then stores the
        /// flag as "1" or "0".
        /// </summary>
        private void typePrintChecked(object obj)
        {
            GetJKDPrintInfo(JKDInfo, JKDFlowList.ToList());
            handOverTypePrintFlagParam.value = TypePrintFlag ? "1" : "0";
            DBBusiness.ParamBusiness.UpdateParameter(handOverTypePrintFlagParam);
        }

        /// <summary>
        /// Same pattern as typePrintChecked, for the card number section.
        /// </summary>
        private void cardNumPrintChecked(object obj)
        {
            GetJKDPrintInfo(JKDInfo, JKDFlowList.ToList());
            handOverCardNumPrintFlagParam.value = CardNumPrintFlag ? "1" : "0";
            DBBusiness.ParamBusiness.UpdateParameter(handOverCardNumPrintFlagParam);
        }

        /// <summary>
        /// Same pattern as typePrintChecked, for the sales amount section.
        /// </summary>
        private void SaleAmtPrintCheckedEvent(object obj)
        {
            GetJKDPrintInfo(JKDInfo, JKDFlowList.ToList());
            handOverSaleAmtPrintFlagParam.value = SaleAmtPrintFlag ? "1" : "0";
            DBBusiness.ParamBusiness.UpdateParameter(handOverSaleAmtPrintFlagParam);
        }

        /// <summary>
        /// 获取交班小票打印信息
        /// </summary>
        /// <param name="JKDInfo"></param>
        /// <param name="JKDFlowList"></param>
        private void GetJKDPrintInfo(t_sale_jkd_Model JKDInfo, List<t_sale_jkd_detail_Model> JKDFlowList)
        {
            // Each optional section stays null unless its flag is on, and GetPrintInfo gets the
            // null for that section.
            List<t_sale_detail_Model> JKDTypeList = null;
            List<t_vip_cardnum_detail_Model> JKDCardNumList = null;
            List<string> JKDSaleAmtList = null;
            if (TypePrintFlag)
            { 
                JKDTypeList = DBBusiness.DetailBusiness.GetJKDPrintTypeData(JKDInfo);
            }
            if (CardNumPrintFlag)
            {
                JKDCardNumList = DBBusiness.memberBusiness.GetJKDCardNumData(JKDInfo);
            }
            if (SaleAmtPrintFlag)
            {
                JKDSaleAmtList = HandOverBusiness.GetJKDSaleAmtData(JKDInfo);
            }
            JKDPrintItems = HandOverBusiness.GetPrintInfo(JKDInfo, JKDFlowList, JKDTypeList, JKDCardNumList, JKDSaleAmtList, SalesSummaryPrintFlag);
            // Items are joined with no separator, so line breaks must come from the items
            // themselves; ShowFormatHandOver later splits on '\n'.
            printstring = string.Join("", JKDPrintItems);
            // With TurnWorkMoney on, the input panel shows the GetHandOver2ShowInfo text and the
            // plain preview panel is not redrawn here.
            if (Program.systemParam.TurnWorkMoney == "1")
            {
                printstring2 = HandOverBusiness.GetHandOver2ShowInfo(JKDInfo);
                ShowFormatHandOver(printstring2, ThisWindow.PanelInputView);
            }
            else
            {
                ShowFormatHandOver(printstring, ThisWindow.PanelView);
            }
        }


        /// <summary>
        /// 交班历史事件
        /// </summary>
        /// <param name="obj"></param>
        private void historySelectionChangedCommand(object obj)
        {
            // No selection, as with an empty history list, leaves the current history preview and
            // JKDPrintItems as they were.
            if (HisSelectedItem == null)
            {
                return;
            }
            // Detail lines come from the stored flowid, but which optional sections appear depends
            // on the current checkbox flags, not on the settings at the time of that handover.
            List<Models.DBModels.t_sale_jkd_detail_Model> JKDFlowList = HandOverBusiness.QueryJKDDetailList(HisSelectedItem.flowid);
            List<t_sale_detail_Model> JKDTypeList = null;
            List<t_vip_cardnum_detail_Model> JKDCardNumList = null;
            List<string> JKDSaleAmtList = null;
            if (TypePrintFlag)
            {
                JKDTypeList = DBBusiness.DetailBusiness.GetJKDPrintTypeData(HisSelectedItem);
            }
            if (CardNumPrintFlag)
            {
                JKDCardNumList = DBBusiness.memberBusiness.GetJKDCardNumData(HisSelectedItem);
            }
            if (SaleAmtPrintFlag)
            {
                JKDSaleAmtList = HandOverBusiness.GetJKDSaleAmtData(HisSelectedItem);
            }
            // This overwrites JKDPrintItems, which decides what a later reprint sends.
            JKDPrintItems = HandOverBusiness.GetPrintInfo(HisSelectedItem, JKDFlowList, JKDTypeList, JKDCardNumList, JKDSaleAmtList, SalesSummaryPrintFlag);
            hisprintstring = string.Join("", JKDPrintItems);
            ShowFormatHandOver(hisprintstring, ThisWindow.PanelHistoryView);
        }

        /// <summary>
        /// Replaces the panel's contents with one TextBlock per line of the text, so repeated calls
        /// do not pile up old lines.
        /// </summary>
        private void ShowFormatHandOver(string printstr, WrapPanel panel)
        {
            // Splitting "A\r\nB\r\n" gives "A\r", "B\r" and a final "", and the empty tail becomes
            // an empty TextBlock.
            List<string> printString = new List<string>(printstr.Split('\n'));
            panel.Children.Clear();
            foreach (var item in printString)
            {
                PrnTicketInfo prnInfo = new PrnTicketInfo();
                // When a line contains '\r' its last character is dropped, which turns "A\r" into
                // "A"; this assumes the '\r' is at the end.
                if (item.Contains("\r"))
                {
                    prnInfo.sPrnLineStr = item.Substring(0, item.Length - 1);
                }
                else
                {
                    prnInfo.sPrnLineStr = item;
                }
                // Of these PrnTicketInfo fields, only the line text and font size 12 are used for
                // the on-screen TextBlock.
                prnInfo.iUnderLine = 0;
                prnInfo.iPrnFontNo = 12;
                prnInfo.iSolid = 0;
                prnInfo.iHeigtTimes = 0;
                TextBlock textBlock = new TextBlock();
                textBlock.FontFamily = new System.Windows.Media.FontFamily("宋体");
                textBlock.FontSize = (double)prnInfo.iPrnFontNo;
                textBlock.Text = prnInfo.sPrnLineStr;
                textBlock.Margin = new Thickness(5, 2, 0, 0);
                panel.Children.Add(textBlock);
            }
        }

        /// <summary>
        /// Opens the inventory dialog for the current shift, from its login time to its logout
        /// time.
        /// </summary>
        public void PrintStockcommand(object obj)
        {
            InventoryCheck inventoryCheck = new InventoryCheck(JKDInfo.logintime, JKDInfo.logouttime);
            inventoryCheck.ShowDialog();
        }

        /// <summary>
        /// Opens the same dialog for the selected history record's time window, and does nothing
        /// when no record is selected.
        /// </summary>
        public void RePrintStockcommand(object obj)
        {
            if (HisSelectedItem == null)
            {
                return;
            }
            InventoryCheck inventoryCheck = new InventoryCheck(HisSelectedItem.logintime, HisSelectedItem.logouttime);
            inventoryCheck.ShowDialog();
        }

        private void PrintStock(DateTime startTime, DateTime endTime)
        {

        }

        /// <summary>
        /// Same pattern as typePrintChecked; the summary flag goes straight into GetPrintInfo and
        /// needs no extra query.
        /// </summary>
        private void salesSummaryPrintChecked(object obj)
        {
            GetJKDPrintInfo(JKDInfo, JKDFlowList.ToList());
            handOverSalesSummaryPrintFlagParam.value = SalesSummaryPrintFlag ? "1" : "0";
            DBBusiness.ParamBusiness.UpdateParameter(handOverSalesSummaryPrintFlagParam);
        }
    }
}
