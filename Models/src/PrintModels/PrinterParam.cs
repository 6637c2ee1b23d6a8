using System;

namespace Models.PrintModels
{
    /// <summary>
    /// Receipt-printer settings, stored as rows of t_bi_parameter (type "PrnParam") under the property names; all values are text ("0"/"1" flags, numbers as text). The defaults print a 58mm (32 characters) ticket.
    /// </summary>
    [Serializable]
    public class PrinterParam : NotificationObject
    {
        private string m_PrnBaud = "9600";
        public virtual string PrnBaud
        {
            get { return m_PrnBaud; }
            set
            {
                m_PrnBaud = value;
                RaisePropertyChanged("PrnBaud");
            }
        }
        private string m_PrnBillNoBarCode = "0";
        public virtual string PrnBillNoBarCode
        {
            get { return m_PrnBillNoBarCode; }
            set
            {
                m_PrnBillNoBarCode = value;
                RaisePropertyChanged("PrnBillNoBarCode");
            }
        }
        private string m_PrnDrvByUSB = "0";
        public virtual string PrnDrvByUSB
        {
            get { return m_PrnDrvByUSB; }
            set
            {
                m_PrnDrvByUSB = value;
                RaisePropertyChanged("PrnDrvByUSB");
            }
        }
        private string m_PrnHeadEndSolid = "0";
        public virtual string PrnHeadEndSolid
        {
            get { return m_PrnHeadEndSolid; }
            set
            {
                m_PrnHeadEndSolid = value;
                RaisePropertyChanged("PrnHeadEndSolid");
            }
        }
        private string m_PrnIPAddress = "";
        public virtual string PrnIPAddress
        {
            get { return m_PrnIPAddress; }
            set
            {
                m_PrnIPAddress = value;
                RaisePropertyChanged("PrnIPAddress");
            }
        }
        private string m_PrnName = "";
        public virtual string PrnName
        {
            get { return m_PrnName; }
            set
            {
                m_PrnName = value;
                RaisePropertyChanged("PrnName");
            }
        }
        private string m_PrnNums = "1";
        public virtual string PrnNums
        {
            get { return m_PrnNums; }
            set
            {
                m_PrnNums = value;
                RaisePropertyChanged("PrnNums");
            }
        }
        private string m_PrnPageType = "58mm";
        public virtual string PrnPageType
        {
            get { return m_PrnPageType; }
            set
            {
                m_PrnPageType = value;
                RaisePropertyChanged("PrnPageType");
            }
        }
        private string m_PrnPageWidthType = "0";
        public virtual string PrnPageWidthType
        {
            get { return m_PrnPageWidthType; }
            set
            {
                m_PrnPageWidthType = value;
                RaisePropertyChanged("PrnPageWidthType");
            }
        }
        private string m_PrnPort = "";
        public virtual string PrnPort
        {
            get { return m_PrnPort; }
            set
            {
                m_PrnPort = value;
                RaisePropertyChanged("PrnPort");
            }
        }
        private string m_PrnPortType = "";
        public virtual string PrnPortType
        {
            get { return m_PrnPortType; }
            set
            {
                m_PrnPortType = value;
                RaisePropertyChanged("PrnPortType");
            }
        }
        private string m_PrnProductDisCount = "0";
        public virtual string PrnProductDisCount
        {
            get { return m_PrnProductDisCount; }
            set
            {
                m_PrnProductDisCount = value;
                RaisePropertyChanged("PrnProductDisCount");
            }
        }
        private string m_PrnTabModelName = "";
        public virtual string PrnTabModelName
        {
            get { return m_PrnTabModelName; }
            set
            {
                m_PrnTabModelName = value;
                RaisePropertyChanged("PrnTabModelName");
            }
        }
        private string m_PrnWordWidth = "32";
        public virtual string PrnWordWidth
        {
            get { return m_PrnWordWidth; }
            set
            {
                m_PrnWordWidth = value;
                RaisePropertyChanged("PrnWordWidth");
            }
        }
        private string m_PrnWordWrap = "0";
        public virtual string PrnWordWrap
        {
            get { return m_PrnWordWrap; }
            set
            {
                m_PrnWordWrap = value;
                RaisePropertyChanged("PrnWordWrap");
            }
        }
        private string m_AddAlignItemLine = "0";
        public virtual string AddAlignItemLine
        {
            get { return m_AddAlignItemLine; }
            set
            {
                m_AddAlignItemLine = value;
                RaisePropertyChanged("AddAlignItemLine");
            }
        }
        private string m_AddAlignItemSortNo = "0";
        public virtual string AddAlignItemSortNo
        {
            get { return m_AddAlignItemSortNo; }
            set
            {
                m_AddAlignItemSortNo = value;
                RaisePropertyChanged("AddAlignItemSortNo");
            }
        }
        private string m_AddAlignItemWidth = "0";
        public virtual string AddAlignItemWidth
        {
            get { return m_AddAlignItemWidth; }
            set
            {
                m_AddAlignItemWidth = value;
                RaisePropertyChanged("AddAlignItemWidth");
            }
        }
        private string m_BarCodeSolid = "0";
        public virtual string BarCodeSolid
        {
            get { return m_BarCodeSolid; }
            set
            {
                m_BarCodeSolid = value;
                RaisePropertyChanged("BarCodeSolid");
            }
        }
        private string m_ElecPrnActSalePrice = "0";
        public virtual string ElecPrnActSalePrice
        {
            get { return m_ElecPrnActSalePrice; }
            set
            {
                m_ElecPrnActSalePrice = value;
                RaisePropertyChanged("ElecPrnActSalePrice");
            }
        }
        private string m_ElecPrnMemo = "0";
        public virtual string ElecPrnMemo
        {
            get { return m_ElecPrnMemo; }
            set
            {
                m_ElecPrnMemo = value;
                RaisePropertyChanged("ElecPrnMemo");
            }
        }
        private string m_EndLine1Solid = "0";
        public virtual string EndLine1Solid
        {
            get { return m_EndLine1Solid; }
            set
            {
                m_EndLine1Solid = value;
                RaisePropertyChanged("EndLine1Solid");
            }
        }
        private string m_EndLine2Solid = "0";
        public virtual string EndLine2Solid
        {
            get { return m_EndLine2Solid; }
            set
            {
                m_EndLine2Solid = value;
                RaisePropertyChanged("EndLine2Solid");
            }
        }
        private string m_EndLine3Solid = "0";
        public virtual string EndLine3Solid
        {
            get { return m_EndLine3Solid; }
            set
            {
                m_EndLine3Solid = value;
                RaisePropertyChanged("EndLine3Solid");
            }
        }
        private string m_EndLogoUrl = "";
        public virtual string EndLogoUrl
        {
            get { return m_EndLogoUrl; }
            set
            {
                m_EndLogoUrl = value;
                RaisePropertyChanged("EndLogoUrl");
            }
        }
        private string m_FeedingEndLines = "0";
        public virtual string FeedingEndLines
        {
            get { return m_FeedingEndLines; }
            set
            {
                m_FeedingEndLines = value;
                RaisePropertyChanged("FeedingEndLines");
            }
        }
        private string m_FeedingHeadLines = "0";
        public virtual string FeedingHeadLines
        {
            get { return m_FeedingHeadLines; }
            set
            {
                m_FeedingHeadLines = value;
                RaisePropertyChanged("FeedingHeadLines");
            }
        }
        private string m_HeadLine1Solid = "0";
        public virtual string HeadLine1Solid
        {
            get { return m_HeadLine1Solid; }
            set
            {
                m_HeadLine1Solid = value;
                RaisePropertyChanged("HeadLine1Solid");
            }
        }
        private string m_HeadLine2Solid = "0";
        public virtual string HeadLine2Solid
        {
            get { return m_HeadLine2Solid; }
            set
            {
                m_HeadLine2Solid = value;
                RaisePropertyChanged("HeadLine2Solid");
            }
        }
        private string m_HeadLine3Solid = "0";
        public virtual string HeadLine3Solid
        {
            get { return m_HeadLine3Solid; }
            set
            {
                m_HeadLine3Solid = value;
                RaisePropertyChanged("HeadLine3Solid");
            }
        }
        private string m_HeadLogoUrl = "";
        public virtual string HeadLogoUrl
        {
            get { return m_HeadLogoUrl; }
            set
            {
                m_HeadLogoUrl = value;
                RaisePropertyChanged("HeadLogoUrl");
            }
        }
        private string m_HeadTitleSolid = "0";
        public virtual string HeadTitleSolid
        {
            get { return m_HeadTitleSolid; }
            set
            {
                m_HeadTitleSolid = value;
                RaisePropertyChanged("HeadTitleSolid");
            }
        }
        private string m_JudgeCutPage = "0";
        public virtual string JudgeCutPage
        {
            get { return m_JudgeCutPage; }
            set
            {
                m_JudgeCutPage = value;
                RaisePropertyChanged("JudgeCutPage");
            }
        }
        private string m_JustPrintSaleReport = "0";
        public virtual string JustPrintSaleReport
        {
            get { return m_JustPrintSaleReport; }
            set
            {
                m_JustPrintSaleReport = value;
                RaisePropertyChanged("JustPrintSaleReport");
            }
        }
        private string m_NameSolid = "0";
        public virtual string NameSolid
        {
            get { return m_NameSolid; }
            set
            {
                m_NameSolid = value;
                RaisePropertyChanged("NameSolid");
            }
        }
        private string m_NoPrnNumPrice = "0";
        public virtual string NoPrnNumPrice
        {
            get { return m_NoPrnNumPrice; }
            set
            {
                m_NoPrnNumPrice = value;
                RaisePropertyChanged("NoPrnNumPrice");
            }
        }
        private string m_NoPrnTradeAssistant = "0";
        public virtual string NoPrnTradeAssistant
        {
            get { return m_NoPrnTradeAssistant; }
            set
            {
                m_NoPrnTradeAssistant = value;
                RaisePropertyChanged("NoPrnTradeAssistant");
            }
        }
        private string m_NumsSolid = "0";
        public virtual string NumsSolid
        {
            get { return m_NumsSolid; }
            set
            {
                m_NumsSolid = value;
                RaisePropertyChanged("NumsSolid");
            }
        }
        private string m_PMEProductOrgAmount = "0";
        public virtual string PMEProductOrgAmount
        {
            get { return m_PMEProductOrgAmount; }
            set
            {
                m_PMEProductOrgAmount = value;
                RaisePropertyChanged("PMEProductOrgAmount");
            }
        }
        private string m_PMETicketEndNote1 = "";
        public virtual string PMETicketEndNote1
        {
            get { return m_PMETicketEndNote1; }
            set
            {
                m_PMETicketEndNote1 = value;
                RaisePropertyChanged("PMETicketEndNote1");
            }
        }
        private string m_PMETicketEndNote2 = "";
        public virtual string PMETicketEndNote2
        {
            get { return m_PMETicketEndNote2; }
            set
            {
                m_PMETicketEndNote2 = value;
                RaisePropertyChanged("PMETicketEndNote2");
            }
        }
        private string m_PMETicketEndNote3 = "";
        public virtual string PMETicketEndNote3
        {
            get { return m_PMETicketEndNote3; }
            set
            {
                m_PMETicketEndNote3 = value;
                RaisePropertyChanged("PMETicketEndNote3");
            }
        }
        private string m_PMETotalYh = "0";
        public virtual string PMETotalYh
        {
            get { return m_PMETotalYh; }
            set
            {
                m_PMETotalYh = value;
                RaisePropertyChanged("PMETotalYh");
            }
        }
        private string m_PMHMachineNo = "";
        public virtual string PMHMachineNo
        {
            get { return m_PMHMachineNo; }
            set
            {
                m_PMHMachineNo = value;
                RaisePropertyChanged("PMHMachineNo");
            }
        }
        private string m_PMHStoreName = "";
        public virtual string PMHStoreName
        {
            get { return m_PMHStoreName; }
            set
            {
                m_PMHStoreName = value;
                RaisePropertyChanged("PMHStoreName");
            }
        }
        private string m_PMHTabHeadTitle = "";
        public virtual string PMHTabHeadTitle
        {
            get { return m_PMHTabHeadTitle; }
            set
            {
                m_PMHTabHeadTitle = value;
                RaisePropertyChanged("PMHTabHeadTitle");
            }
        }
        private string m_PMHTicketHeadNote1 = "";
        public virtual string PMHTicketHeadNote1
        {
            get { return m_PMHTicketHeadNote1; }
            set
            {
                m_PMHTicketHeadNote1 = value;
                RaisePropertyChanged("PMHTicketHeadNote1");
            }
        }
        private string m_PMHTicketHeadNote2 = "";
        public virtual string PMHTicketHeadNote2
        {
            get { return m_PMHTicketHeadNote2; }
            set
            {
                m_PMHTicketHeadNote2 = value;
                RaisePropertyChanged("PMHTicketHeadNote2");
            }
        }
        private string m_PMHTicketHeadNote3 = "";
        public virtual string PMHTicketHeadNote3
        {
            get { return m_PMHTicketHeadNote3; }
            set
            {
                m_PMHTicketHeadNote3 = value;
                RaisePropertyChanged("PMHTicketHeadNote3");
            }
        }
        private string m_PMHTicketTitle = "";
        public virtual string PMHTicketTitle
        {
            get { return m_PMHTicketTitle; }
            set
            {
                m_PMHTicketTitle = value;
                RaisePropertyChanged("PMHTicketTitle");
            }
        }
        private string m_PMMAddAlignItem = "0";
        public virtual string PMMAddAlignItem
        {
            get { return m_PMMAddAlignItem; }
            set
            {
                m_PMMAddAlignItem = value;
                RaisePropertyChanged("PMMAddAlignItem");
            }
        }
        private string m_PMMProductAmount = "0";
        public virtual string PMMProductAmount
        {
            get { return m_PMMProductAmount; }
            set
            {
                m_PMMProductAmount = value;
                RaisePropertyChanged("PMMProductAmount");
            }
        }
        private string m_PMMProductBarCode = "0";
        public virtual string PMMProductBarCode
        {
            get { return m_PMMProductBarCode; }
            set
            {
                m_PMMProductBarCode = value;
                RaisePropertyChanged("PMMProductBarCode");
            }
        }
        private string m_PMMProductName = "0";
        public virtual string PMMProductName
        {
            get { return m_PMMProductName; }
            set
            {
                m_PMMProductName = value;
                RaisePropertyChanged("PMMProductName");
            }
        }
        private string m_PMMProductNums = "0";
        public virtual string PMMProductNums
        {
            get { return m_PMMProductNums; }
            set
            {
                m_PMMProductNums = value;
                RaisePropertyChanged("PMMProductNums");
            }
        }
        private string m_PMMProductOrgPrice = "0";
        public virtual string PMMProductOrgPrice
        {
            get { return m_PMMProductOrgPrice; }
            set
            {
                m_PMMProductOrgPrice = value;
                RaisePropertyChanged("PMMProductOrgPrice");
            }
        }
        private string m_PMMProductPrice = "0";
        public virtual string PMMProductPrice
        {
            get { return m_PMMProductPrice; }
            set
            {
                m_PMMProductPrice = value;
                RaisePropertyChanged("PMMProductPrice");
            }
        }
        private string m_PMMProductSpecFlag = "0";
        public virtual string PMMProductSpecFlag
        {
            get { return m_PMMProductSpecFlag; }
            set
            {
                m_PMMProductSpecFlag = value;
                RaisePropertyChanged("PMMProductSpecFlag");
            }
        }
        private string m_PMMXuHao = "0";
        public virtual string PMMXuHao
        {
            get { return m_PMMXuHao; }
            set
            {
                m_PMMXuHao = value;
                RaisePropertyChanged("PMMXuHao");
            }
        }
        private string m_PriceSolid = "0";
        public virtual string PriceSolid
        {
            get { return m_PriceSolid; }
            set
            {
                m_PriceSolid = value;
                RaisePropertyChanged("PriceSolid");
            }
        }
        private string m_ProductAmountLine = "0";
        public virtual string ProductAmountLine
        {
            get { return m_ProductAmountLine; }
            set
            {
                m_ProductAmountLine = value;
                RaisePropertyChanged("ProductAmountLine");
            }
        }
        private string m_ProductAmountSortNo = "0";
        public virtual string ProductAmountSortNo
        {
            get { return m_ProductAmountSortNo; }
            set
            {
                m_ProductAmountSortNo = value;
                RaisePropertyChanged("ProductAmountSortNo");
            }
        }
        private string m_ProductAmountWidth = "0";
        public virtual string ProductAmountWidth
        {
            get { return m_ProductAmountWidth; }
            set
            {
                m_ProductAmountWidth = value;
                RaisePropertyChanged("ProductAmountWidth");
            }
        }
        private string m_ProductBarCodeLine = "0";
        public virtual string ProductBarCodeLine
        {
            get { return m_ProductBarCodeLine; }
            set
            {
                m_ProductBarCodeLine = value;
                RaisePropertyChanged("ProductBarCodeLine");
            }
        }
        private string m_ProductBarCodeSortNo = "0";
        public virtual string ProductBarCodeSortNo
        {
            get { return m_ProductBarCodeSortNo; }
            set
            {
                m_ProductBarCodeSortNo = value;
                RaisePropertyChanged("ProductBarCodeSortNo");
            }
        }
        private string m_ProductBarCodeWidth = "0";
        public virtual string ProductBarCodeWidth
        {
            get { return m_ProductBarCodeWidth; }
            set
            {
                m_ProductBarCodeWidth = value;
                RaisePropertyChanged("ProductBarCodeWidth");
            }
        }
        private string m_ProductNameLine = "0";
        public virtual string ProductNameLine
        {
            get { return m_ProductNameLine; }
            set
            {
                m_ProductNameLine = value;
                RaisePropertyChanged("ProductNameLine");
            }
        }
        private string m_ProductNameSortNo = "0";
        public virtual string ProductNameSortNo
        {
            get { return m_ProductNameSortNo; }
            set
            {
                m_ProductNameSortNo = value;
                RaisePropertyChanged("ProductNameSortNo");
            }
        }
        private string m_ProductNameWidth = "0";
        public virtual string ProductNameWidth
        {
            get { return m_ProductNameWidth; }
            set
            {
                m_ProductNameWidth = value;
                RaisePropertyChanged("ProductNameWidth");
            }
        }
        private string m_ProductNumsLine = "0";
        public virtual string ProductNumsLine
        {
            get { return m_ProductNumsLine; }
            set
            {
                m_ProductNumsLine = value;
                RaisePropertyChanged("ProductNumsLine");
            }
        }
        private string m_ProductNumsSortNo = "0";
        public virtual string ProductNumsSortNo
        {
            get { return m_ProductNumsSortNo; }
            set
            {
                m_ProductNumsSortNo = value;
                RaisePropertyChanged("ProductNumsSortNo");
            }
        }
        private string m_ProductNumsWidth = "0";
        public virtual string ProductNumsWidth
        {
            get { return m_ProductNumsWidth; }
            set
            {
                m_ProductNumsWidth = value;
                RaisePropertyChanged("ProductNumsWidth");
            }
        }
        private string m_ProductOrgPriceLine = "0";
        public virtual string ProductOrgPriceLine
        {
            get { return m_ProductOrgPriceLine; }
            set
            {
                m_ProductOrgPriceLine = value;
                RaisePropertyChanged("ProductOrgPriceLine");
            }
        }
        private string m_ProductOrgPriceSolid = "0";
        public virtual string ProductOrgPriceSolid
        {
            get { return m_ProductOrgPriceSolid; }
            set
            {
                m_ProductOrgPriceSolid = value;
                RaisePropertyChanged("ProductOrgPriceSolid");
            }
        }
        private string m_ProductOrgPriceSortNo = "0";
        public virtual string ProductOrgPriceSortNo
        {
            get { return m_ProductOrgPriceSortNo; }
            set
            {
                m_ProductOrgPriceSortNo = value;
                RaisePropertyChanged("ProductOrgPriceSortNo");
            }
        }
        private string m_ProductOrgPriceWidth = "0";
        public virtual string ProductOrgPriceWidth
        {
            get { return m_ProductOrgPriceWidth; }
            set
            {
                m_ProductOrgPriceWidth = value;
                RaisePropertyChanged("ProductOrgPriceWidth");
            }
        }
        private string m_ProductPriceLine = "0";
        public virtual string ProductPriceLine
        {
            get { return m_ProductPriceLine; }
            set
            {
                m_ProductPriceLine = value;
                RaisePropertyChanged("ProductPriceLine");
            }
        }
        private string m_ProductPriceSortNo = "0";
        public virtual string ProductPriceSortNo
        {
            get { return m_ProductPriceSortNo; }
            set
            {
                m_ProductPriceSortNo = value;
                RaisePropertyChanged("ProductPriceSortNo");
            }
        }
        private string m_ProductPriceWidth = "0";
        public virtual string ProductPriceWidth
        {
            get { return m_ProductPriceWidth; }
            set
            {
                m_ProductPriceWidth = value;
                RaisePropertyChanged("ProductPriceWidth");
            }
        }
        private string m_ProductUnitLine = "0";
        public virtual string ProductUnitLine
        {
            get { return m_ProductUnitLine; }
            set
            {
                m_ProductUnitLine = value;
                RaisePropertyChanged("ProductUnitLine");
            }
        }
        private string m_ProductUnitSortNo = "0";
        public virtual string ProductUnitSortNo
        {
            get { return m_ProductUnitSortNo; }
            set
            {
                m_ProductUnitSortNo = value;
                RaisePropertyChanged("ProductUnitSortNo");
            }
        }
        private string m_StoreNameFontNo = "9";
        public virtual string StoreNameFontNo
        {
            get { return m_StoreNameFontNo; }
            set
            {
                m_StoreNameFontNo = value;
                RaisePropertyChanged("StoreNameFontNo");
            }
        }
        private string m_StoreNameSolid = "0";
        public virtual string StoreNameSolid
        {
            get { return m_StoreNameSolid; }
            set
            {
                m_StoreNameSolid = value;
                RaisePropertyChanged("StoreNameSolid");
            }
        }
        private string m_TabHeadTitleFontNo = "9";
        public virtual string TabHeadTitleFontNo
        {
            get { return m_TabHeadTitleFontNo; }
            set
            {
                m_TabHeadTitleFontNo = value;
                RaisePropertyChanged("TabHeadTitleFontNo");
            }
        }
        private string m_TicketEndNote1FontNo = "9";
        public virtual string TicketEndNote1FontNo
        {
            get { return m_TicketEndNote1FontNo; }
            set
            {
                m_TicketEndNote1FontNo = value;
                RaisePropertyChanged("TicketEndNote1FontNo");
            }
        }
        private string m_TicketEndNote2FontNo = "9";
        public virtual string TicketEndNote2FontNo
        {
            get { return m_TicketEndNote2FontNo; }
            set
            {
                m_TicketEndNote2FontNo = value;
                RaisePropertyChanged("TicketEndNote2FontNo");
            }
        }
        private string m_TicketEndNote3FontNo = "9";
        public virtual string TicketEndNote3FontNo
        {
            get { return m_TicketEndNote3FontNo; }
            set
            {
                m_TicketEndNote3FontNo = value;
                RaisePropertyChanged("TicketEndNote3FontNo");
            }
        }
        private string m_TicketHeadNote1FontNo = "9";
        public virtual string TicketHeadNote1FontNo
        {
            get { return m_TicketHeadNote1FontNo; }
            set
            {
                m_TicketHeadNote1FontNo = value;
                RaisePropertyChanged("TicketHeadNote1FontNo");
            }
        }
        private string m_TicketHeadNote2FontNo = "9";
        public virtual string TicketHeadNote2FontNo
        {
            get { return m_TicketHeadNote2FontNo; }
            set
            {
                m_TicketHeadNote2FontNo = value;
                RaisePropertyChanged("TicketHeadNote2FontNo");
            }
        }
        private string m_TicketHeadNote3FontNo = "9";
        public virtual string TicketHeadNote3FontNo
        {
            get { return m_TicketHeadNote3FontNo; }
            set
            {
                m_TicketHeadNote3FontNo = value;
                RaisePropertyChanged("TicketHeadNote3FontNo");
            }
        }
        private string m_TicketTitleFontNo = "9";
        public virtual string TicketTitleFontNo
        {
            get { return m_TicketTitleFontNo; }
            set
            {
                m_TicketTitleFontNo = value;
                RaisePropertyChanged("TicketTitleFontNo");
            }
        }
        private string m_TotalSolid = "0";
        public virtual string TotalSolid
        {
            get { return m_TotalSolid; }
            set
            {
                m_TotalSolid = value;
                RaisePropertyChanged("TotalSolid");
            }
        }
        private string m_XuHaoSortNo = "0";
        public virtual string XuHaoSortNo
        {
            get { return m_XuHaoSortNo; }
            set
            {
                m_XuHaoSortNo = value;
                RaisePropertyChanged("XuHaoSortNo");
            }
        }
        // Receipt items switched on ("1") or off; the receipt layout finds them by name.
        private string m_PMHBillNo = "0";
        public virtual string PMHBillNo
        {
            get { return m_PMHBillNo; }
            set
            {
                m_PMHBillNo = value;
                RaisePropertyChanged("PMHBillNo");
            }
        }
        private string m_PMHCashierNo = "0";
        public virtual string PMHCashierNo
        {
            get { return m_PMHCashierNo; }
            set
            {
                m_PMHCashierNo = value;
                RaisePropertyChanged("PMHCashierNo");
            }
        }
        private string m_PMHHeadLine = "0";
        public virtual string PMHHeadLine
        {
            get { return m_PMHHeadLine; }
            set
            {
                m_PMHHeadLine = value;
                RaisePropertyChanged("PMHHeadLine");
            }
        }
        private string m_PMMProductUnit = "0";
        public virtual string PMMProductUnit
        {
            get { return m_PMMProductUnit; }
            set
            {
                m_PMMProductUnit = value;
                RaisePropertyChanged("PMMProductUnit");
            }
        }
        private string m_PMEEndLine = "0";
        public virtual string PMEEndLine
        {
            get { return m_PMEEndLine; }
            set
            {
                m_PMEEndLine = value;
                RaisePropertyChanged("PMEEndLine");
            }
        }
        private string m_PMETotalNums = "0";
        public virtual string PMETotalNums
        {
            get { return m_PMETotalNums; }
            set
            {
                m_PMETotalNums = value;
                RaisePropertyChanged("PMETotalNums");
            }
        }
        private string m_PMETotalPackageNums = "0";
        public virtual string PMETotalPackageNums
        {
            get { return m_PMETotalPackageNums; }
            set
            {
                m_PMETotalPackageNums = value;
                RaisePropertyChanged("PMETotalPackageNums");
            }
        }
        private string m_PMETotalAmount = "0";
        public virtual string PMETotalAmount
        {
            get { return m_PMETotalAmount; }
            set
            {
                m_PMETotalAmount = value;
                RaisePropertyChanged("PMETotalAmount");
            }
        }
        private string m_PMEMustPay = "0";
        public virtual string PMEMustPay
        {
            get { return m_PMEMustPay; }
            set
            {
                m_PMEMustPay = value;
                RaisePropertyChanged("PMEMustPay");
            }
        }
        private string m_PMEPayTypeInfo = "0";
        public virtual string PMEPayTypeInfo
        {
            get { return m_PMEPayTypeInfo; }
            set
            {
                m_PMEPayTypeInfo = value;
                RaisePropertyChanged("PMEPayTypeInfo");
            }
        }
        private string m_PMEVipPayInfo = "0";
        public virtual string PMEVipPayInfo
        {
            get { return m_PMEVipPayInfo; }
            set
            {
                m_PMEVipPayInfo = value;
                RaisePropertyChanged("PMEVipPayInfo");
            }
        }
        private string m_PMERetPay = "0";
        public virtual string PMERetPay
        {
            get { return m_PMERetPay; }
            set
            {
                m_PMERetPay = value;
                RaisePropertyChanged("PMERetPay");
            }
        }
        private string m_PMEWxTrade = "0";
        public virtual string PMEWxTrade
        {
            get { return m_PMEWxTrade; }
            set
            {
                m_PMEWxTrade = value;
                RaisePropertyChanged("PMEWxTrade");
            }
        }
        private string m_PMESettleTime = "0";
        public virtual string PMESettleTime
        {
            get { return m_PMESettleTime; }
            set
            {
                m_PMESettleTime = value;
                RaisePropertyChanged("PMESettleTime");
            }
        }
        private string m_PMEBillMemo = "0";
        public virtual string PMEBillMemo
        {
            get { return m_PMEBillMemo; }
            set
            {
                m_PMEBillMemo = value;
                RaisePropertyChanged("PMEBillMemo");
            }
        }
        private string m_PMETradeAssistant = "0";
        public virtual string PMETradeAssistant
        {
            get { return m_PMETradeAssistant; }
            set
            {
                m_PMETradeAssistant = value;
                RaisePropertyChanged("PMETradeAssistant");
            }
        }
        private string m_PMEVipCardNo = "0";
        public virtual string PMEVipCardNo
        {
            get { return m_PMEVipCardNo; }
            set
            {
                m_PMEVipCardNo = value;
                RaisePropertyChanged("PMEVipCardNo");
            }
        }
        private string m_PMEVipName = "0";
        public virtual string PMEVipName
        {
            get { return m_PMEVipName; }
            set
            {
                m_PMEVipName = value;
                RaisePropertyChanged("PMEVipName");
            }
        }
        private string m_PMEVipTel = "0";
        public virtual string PMEVipTel
        {
            get { return m_PMEVipTel; }
            set
            {
                m_PMEVipTel = value;
                RaisePropertyChanged("PMEVipTel");
            }
        }
        private string m_PMEVipAddress = "0";
        public virtual string PMEVipAddress
        {
            get { return m_PMEVipAddress; }
            set
            {
                m_PMEVipAddress = value;
                RaisePropertyChanged("PMEVipAddress");
            }
        }
        private string m_PMEVipCardYe = "0";
        public virtual string PMEVipCardYe
        {
            get { return m_PMEVipCardYe; }
            set
            {
                m_PMEVipCardYe = value;
                RaisePropertyChanged("PMEVipCardYe");
            }
        }
        private string m_PMEVipBCJiFen = "0";
        public virtual string PMEVipBCJiFen
        {
            get { return m_PMEVipBCJiFen; }
            set
            {
                m_PMEVipBCJiFen = value;
                RaisePropertyChanged("PMEVipBCJiFen");
            }
        }
        private string m_PMEVipLJJiFen = "0";
        public virtual string PMEVipLJJiFen
        {
            get { return m_PMEVipLJJiFen; }
            set
            {
                m_PMEVipLJJiFen = value;
                RaisePropertyChanged("PMEVipLJJiFen");
            }
        }
        private string m_PMEVipSaleTotal = "0";
        public virtual string PMEVipSaleTotal
        {
            get { return m_PMEVipSaleTotal; }
            set
            {
                m_PMEVipSaleTotal = value;
                RaisePropertyChanged("PMEVipSaleTotal");
            }
        }
        private string m_PMEVipChange = "0";
        public virtual string PMEVipChange
        {
            get { return m_PMEVipChange; }
            set
            {
                m_PMEVipChange = value;
                RaisePropertyChanged("PMEVipChange");
            }
        }
        private string m_PMEVipItemTimes = "0";
        public virtual string PMEVipItemTimes
        {
            get { return m_PMEVipItemTimes; }
            set
            {
                m_PMEVipItemTimes = value;
                RaisePropertyChanged("PMEVipItemTimes");
            }
        }
    }
}
