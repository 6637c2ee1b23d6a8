/*
 * Holds a large set of configuration values as one object that views can bind to and that can be
 * serialized. Each public property wraps a private m_ field that sets its default. Every setter
 * stores the new value and then calls the inherited RaisePropertyChanged with the property's own
 * name. Many on/off options are kept as text such as "0" or "1", while counts, levels and sizes
 * use int, double, decimal or bool. The only link between properties is in IsOnlinePayway, whose
 * setter also rewrites SystemAutoScanPayCode. Nothing here validates or converts a value: whatever
 * a caller or deserializer assigns is stored as given.
 */
#region using
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
#endregion

namespace Models.DBModels
{
    /// <summary>
    /// 【前台收银系统开关参数】
    /// </summary>
    [Serializable]    //此標記要保留
    public class SystemParam : NotificationObject
    {

        #region 屬性
        /// <summary>
        /// Every property follows the same shape. The getter returns its m_ field, and the setter
        /// assigns first and notifies second, so a handler that reads the property during the
        /// notification already sees the new value. The setter notifies even when the new value
        /// equals the old one. The name passed is a string literal with no compile-time link to the
        /// property, so renaming a property means editing this literal too.
        /// </summary>
        public string SystemStyle
        {
            get { return m_SystemStyle; }
            set { m_SystemStyle = value; RaisePropertyChanged("SystemStyle"); }
        }
        /// <summary>
        /// Members marked virtual can be overridden by a derived class, which can replace this
        /// store-then-notify behaviour. Non-virtual members such as SystemStyle cannot be
        /// overridden, so they always behave as written here.
        /// </summary>
        public virtual string ShowProductAllType
        {
            get { return m_ShowProductAllType; }
            set { m_ShowProductAllType = value; RaisePropertyChanged("ShowProductAllType"); }
        }
        /// <summary>
        /// Starts at 0 through m_ProductRowCount. The setter does no range check, so zero or
        /// negative counts are stored and announced as given, and readers of this value and
        /// ProductColumnCount get them unchanged.
        /// </summary>
        public virtual int ProductRowCount
        {
            get
            {
                return m_ProductRowCount;
            }
            set { m_ProductRowCount = value; RaisePropertyChanged("ProductRowCount"); }
        }
        /// <summary>
        /// Same contract as ProductRowCount: an int starting at 0, with no lower or upper bound
        /// enforced here.
        /// </summary>
        public virtual int ProductColumnCount
        {
            get
            {
                return m_ProductColumnCount;
            }
            set { m_ProductColumnCount = value; RaisePropertyChanged("ProductColumnCount"); }
        }
        /// <summary>
        /// A text flag starting at "1". Flags like this are compared as strings by whoever reads
        /// them, so "1", " 1" and "01" are different values.
        /// </summary>
        public virtual string OverStockPerSale
        {
            get { return m_OverStockPerSale; }
            set { m_OverStockPerSale = value; RaisePropertyChanged("OverStockPerSale"); }
        }
        /// <summary>
        /// spid and sid are plain ints that start at 0. They are not virtual, so a subclass cannot
        /// intercept their notifications.
        /// </summary>
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; RaisePropertyChanged("spid"); }
        }
        public int sid
        {
            get { return m_sid; }
            set { m_sid = value; RaisePropertyChanged("sid"); }
        }
        /// <summary>
        /// Starts as a fresh sys_user_Model from its field initializer, so a newly constructed
        /// SystemParam returns an object here until someone assigns null. Replacing the whole
        /// object raises SysUserModel. Changing a member inside the held object does not go through
        /// this setter and raises nothing at this level.
        /// </summary>
        public sys_user_Model SysUserModel
        {
            get { return m_SysUserModel; }
            set { m_SysUserModel = value; RaisePropertyChanged("SysUserModel"); }
        }
        /// <summary>
        /// Same arrangement as SysUserModel: created eagerly per instance and only announced when
        /// the reference itself is replaced.
        /// </summary>
        public sys_store_Model StoreInfo
        {
            get { return m_StoreInfo; }
            set { m_StoreInfo = value; RaisePropertyChanged("StoreInfo"); }
        }
        /// <summary>
        /// A text flag starting at "1". Like the other string switches, the setter accepts any
        /// text, including null.
        /// </summary>
        public string SystemAutoAccumCount
        {
            get { return m_SystemAutoAccumCount; }
            set { m_SystemAutoAccumCount = value; RaisePropertyChanged("SystemAutoAccumCount"); }
        }
        /// <summary>
        /// Besides storing and announcing its own value, this setter derives SystemAutoScanPayCode
        /// as the opposite flag. Assigning "1" leaves IsOnlinePayway at "1" and sets
        /// SystemAutoScanPayCode to "0", raising IsOnlinePayway first and SystemAutoScanPayCode
        /// second. The derivation runs on every assignment, even when the value does not change.
        /// </summary>
        public string IsOnlinePayway
        {
            get { return m_IsOnlinePayway; }
            set
            {
                m_IsOnlinePayway = value;
                RaisePropertyChanged("IsOnlinePayway");
                // Plain string equality, so only the exact text "0" takes this branch. "00", " 0",
                // an empty string and null all go to the else branch, and null does not throw
                // here.
                if (m_IsOnlinePayway == "0")
                {
                    // Assigning through the property rather than the field makes
                    // SystemAutoScanPayCode raise its own notification, so views bound to either
                    // value refresh.
                    SystemAutoScanPayCode = "1";
                }
                else
                {
                    // Any value other than "0" turns automatic pay-code scanning off. For example,
                    // "1" gives "0" and null also gives "0".
                    SystemAutoScanPayCode = "0";
                }
            }
        }
        /// <summary>
        /// Port and baud rate are both kept as strings. No parsing to numbers happens here, so
        /// non-numeric text is stored without error and must be handled by whoever opens the
        /// reader.
        /// </summary>
        public string CardReaderPort
        {
            get { return m_CardReaderPort; }
            set { m_CardReaderPort = value; RaisePropertyChanged("CardReaderPort"); }
        }
        public string CardReaderBaudRate
        {
            get { return m_CardReaderBaudRate; }
            set { m_CardReaderBaudRate = value; RaisePropertyChanged("CardReaderBaudRate"); }
        }
        /// <summary>
        /// AmountHandleType starts at "1" and AmountHandle at "0". Both are free text, so the
        /// pairing between them is not checked by this class.
        /// </summary>
        public string AmountHandleType
        {
            get { return m_AmountHandleType; }
            set { m_AmountHandleType = value; RaisePropertyChanged("AmountHandleType"); }
        }
        public virtual string AmountHandle
        {
            get { return m_AmountHandle; }
            set { m_AmountHandle = value; RaisePropertyChanged("AmountHandle"); }
        }
        public virtual string MemberDisByDiscount
        {
            get { return m_MemberDisByDiscount; }
            set { m_MemberDisByDiscount = value; RaisePropertyChanged("MemberDisByDiscount"); }
        }
        public virtual string TurnWorkMoney
        {
            get { return m_TurnWorkMoney; }
            set { m_TurnWorkMoney = value; RaisePropertyChanged("TurnWorkMoney"); }
        }
        public virtual string RetLessHundred
        {
            get { return m_RetLessHundred; }
            set { m_RetLessHundred = value; RaisePropertyChanged("RetLessHundred"); }
        }
        /// <summary>
        /// PayAllMoney starts at "0" while CardPayAllMoney starts at "1". Each is independent, and
        /// setting one never touches the other.
        /// </summary>
        public virtual string PayAllMoney
        {
            get { return m_PayAllMoney; }
            set { m_PayAllMoney = value; RaisePropertyChanged("PayAllMoney"); }
        }
        public virtual string CardPayAllMoney
        {
            get { return m_CardPayAllMoney; }
            set { m_CardPayAllMoney = value; RaisePropertyChanged("CardPayAllMoney"); }
        }
        public virtual string MustInputSalerName
        {
            get { return m_MustInputSalerName; }
            set { m_MustInputSalerName = value; RaisePropertyChanged("MustInputSalerName"); }
        }
        public virtual string VipPrivateProtect
        {
            get { return m_VipPrivateProtect; }
            set { m_VipPrivateProtect = value; RaisePropertyChanged("VipPrivateProtect"); }
        }
        public virtual string ForbitMinForm
        {
            get { return m_ForbitMinForm; }
            set { m_ForbitMinForm = value; RaisePropertyChanged("ForbitMinForm"); }
        }
        public virtual string MemberChangeSaveValue
        {
            get { return m_MemberChangeSaveValue; }
            set { m_MemberChangeSaveValue = value; RaisePropertyChanged("MemberChangeSaveValue"); }
        }
        public virtual string ShowProductMode
        {
            get { return m_ShowProductMode; }
            set { m_ShowProductMode = value; RaisePropertyChanged("ShowProductMode"); }
        }
        /// <summary>
        /// The font size is text starting at "12", not a number. Code that applies it has to
        /// convert it, and a value that is not numeric is accepted here.
        /// </summary>
        public virtual string ShowProductFontSize
        {
            get { return m_ShowProductFontSize; }
            set { m_ShowProductFontSize = value; RaisePropertyChanged("ShowProductFontSize"); }
        }
        /// <summary>
        /// Backed by m_discountamt rather than a field with a matching name. The notification still
        /// uses the property name WholeDiscounts, which is the name bindings listen for. Because
        /// the field has no initializer, it starts at decimal zero.
        /// </summary>
        public decimal WholeDiscounts
        {
            get { return m_discountamt; }
            set { m_discountamt = value; RaisePropertyChanged("WholeDiscounts"); }
        }
        /// <summary>
        /// The only bool in the class. It starts true through m_IsOnline, unlike the text switches
        /// that start as "0" or "1".
        /// </summary>
        public virtual bool IsOnline
        {
            get { return m_IsOnline; }
            set { m_IsOnline = value; RaisePropertyChanged("IsOnline"); }
        }
        public virtual string IsListMode
        {
            get { return m_IsListMode; }
            set { m_IsListMode = value; RaisePropertyChanged("IsListMode"); }
        }
        public virtual string vipdaytype
        {
            get { return m_vipdaytype; }
            set { m_vipdaytype = value; RaisePropertyChanged("vipdaytype"); }
        }
        /// <summary>
        /// Kept as one string that starts as a run of '0' characters. This class checks neither its
        /// length nor its characters, so code that indexes into it depends on whatever text was
        /// last assigned.
        /// </summary>
        public virtual string vipdayset
        {
            get { return m_vipdayset; }
            set { m_vipdayset = value; RaisePropertyChanged("vipdayset"); }
        }
        public virtual string SpecialProPoint
        {
            get { return m_SpecialProPoint; }
            set { m_SpecialProPoint = value; RaisePropertyChanged("SpecialProPoint"); }
        }
        public virtual string IntegralPoint
        {
            get { return m_IntegralPoint; }
            set { m_IntegralPoint = value; RaisePropertyChanged("IntegralPoint"); }
        }
        public virtual string CashBill
        {
            get { return m_CashBill; }
            set { m_CashBill = value; RaisePropertyChanged("CashBill"); }
        }
        /// <summary>
        /// An int flag starting at 0, unlike the text flags around it, so comparisons against it
        /// must use numbers rather than "0" or "1".
        /// </summary>
        public virtual int IsOpenDeputyScreen
        {
            get { return m_IsOpenDeputyScreen; }
            set { m_IsOpenDeputyScreen = value; RaisePropertyChanged("IsOpenDeputyScreen"); }
        }
        /// <summary>
        /// Starts at 45 through m_CashFlowSaveTime. Like the other ints here, it accepts any value,
        /// including zero or negative.
        /// </summary>
        public virtual int CashFlowSaveTime
        {
            get { return m_CashFlowSaveTime; }
            set { m_CashFlowSaveTime = value; RaisePropertyChanged("CashFlowSaveTime"); }
        }
        public virtual int MemberFace
        {
            get { return m_MemberFace; }
            set { m_MemberFace = value; RaisePropertyChanged("MemberFace"); }
        }
        /// <summary>
        /// A double starting at 0. No minimum is enforced, so a layout that uses it directly can
        /// receive zero.
        /// </summary>
        public virtual double ZMmainheight
        {
            get { return m_ZMmainheight; }
            set { m_ZMmainheight = value; RaisePropertyChanged("ZMmainheight"); }
        }
        /// <summary>
        /// MemberPriceLevel and PFPriceLevel are separate ints, both starting at 0. They are
        /// unrelated to each other inside this class.
        /// </summary>
        public virtual int MemberPriceLevel
        {
            get { return m_MemberPriceLevel; }
            set { m_MemberPriceLevel = value; RaisePropertyChanged("MemberPriceLevel"); }
        }
        public virtual int PFPriceLevel
        {
            get { return m_PFPriceLevel; }
            set { m_PFPriceLevel = value; RaisePropertyChanged("PFPriceLevel"); }
        }
        public virtual int MustInputSupFlag
        {
            get { return m_MustInputSupFlag; }
            set { m_MustInputSupFlag = value; RaisePropertyChanged("MustInputSupFlag"); }
        }
        public virtual int ChangeProductPriceFlag
        {
            get { return m_ChangeProductPriceFlag; }
            set { m_ChangeProductPriceFlag = value; RaisePropertyChanged("ChangeProductPriceFlag"); }
        }
        public virtual int promotionitemset
        {
            get { return m_promotionitemset; }
            set { m_promotionitemset = value; RaisePropertyChanged("promotionitemset"); }
        }
        public virtual string LeShuaServerType
        {
            get { return m_LeShuaServerType; }
            set { m_LeShuaServerType = value; RaisePropertyChanged("LeShuaServerType"); }
        }
        /// <summary>
        /// Also written by the IsOnlinePayway setter, so a direct assignment here lasts only until
        /// IsOnlinePayway is next set. When both are loaded, whichever is assigned last decides the
        /// value. Its field starts at "1", which matches what the default IsOnlinePayway of "0"
        /// would derive, but the field initializers do not run that setter.
        /// </summary>
        public virtual string SystemAutoScanPayCode
        {
            get { return m_SystemAutoScanPayCode; }
            set { m_SystemAutoScanPayCode = value; RaisePropertyChanged("SystemAutoScanPayCode"); }
        }
        public virtual string EnableRapidArchiving
        {
            get { return m_EnableRapidArchiving; }
            set { m_EnableRapidArchiving = value; RaisePropertyChanged("EnableRapidArchiving"); }
        }
        public virtual string MemberChangePayValue
        {
            get { return m_MemberChangePayValue; }
            set { m_MemberChangePayValue = value; RaisePropertyChanged("MemberChangePayValue"); }
        }
        /// <summary>
        /// Starts at 1, unlike ProductRowCount and SelfProductRowCount, which start at 0. The
        /// setter does not range-check.
        /// </summary>
        public virtual int ProductSubTypeRowCount
        {
            get { return m_ProductSubTypeRowCount; }
            set { m_ProductSubTypeRowCount = value; RaisePropertyChanged("ProductSubTypeRowCount"); }
        }
        public virtual string HandOverReLogin
        {
            get { return m_HandOverReLogin; }
            set { m_HandOverReLogin = value; RaisePropertyChanged("HandOverReLogin"); }
        }
        public virtual string OpenDutyFunc
        {
            get { return m_OpenDutyFunc; }
            set { m_OpenDutyFunc = value; RaisePropertyChanged("OpenDutyFunc"); }
        }
        public virtual string VipNotInputNo
        {
            get { return m_VipNotInputNo; }
            set { m_VipNotInputNo = value; RaisePropertyChanged("VipNotInputNo"); }
        }
        public virtual string ShowBarColContent
        {
            get { return m_ShowBarColContent; }
            set { m_ShowBarColContent = value; RaisePropertyChanged("ShowBarColContent"); }
        }
        /// <summary>
        /// The face-pay switch and the values after it are independent strings. None of them is
        /// checked or parsed here, so turning the switch on does not ensure the other fields are
        /// filled in.
        /// </summary>
        public virtual string StartWXFacePay
        {
            get { return m_StartWXFacePay; }
            set { m_StartWXFacePay = value; RaisePropertyChanged("StartWXFacePay"); }
        }
        public virtual string WXFaceMchid
        {
            get { return m_WXFaceMchid; }
            set { m_WXFaceMchid = value; RaisePropertyChanged("WXFaceMchid"); }
        }
        public virtual string WXFaceAppid
        {
            get { return m_WXFaceAppid; }
            set { m_WXFaceAppid = value; RaisePropertyChanged("WXFaceAppid"); }
        }
        public virtual string WXFacePayDevType
        {
            get { return m_WXFacePayDevType; }
            set { m_WXFacePayDevType = value; RaisePropertyChanged("WXFacePayDevType"); }
        }
        public virtual string WXFacePayDevIP
        {
            get { return m_WXFacePayDevIP; }
            set { m_WXFacePayDevIP = value; RaisePropertyChanged("WXFacePayDevIP"); }
        }
        public virtual string CloudPayDevNo
        {
            get { return m_CloudPayDevNo; }
            set { m_CloudPayDevNo = value; RaisePropertyChanged("CloudPayDevNo"); }
        }
        public virtual string UseHotSaleProduct
        {
            get { return m_UseHotSaleProduct; }
            set { m_UseHotSaleProduct = value; RaisePropertyChanged("UseHotSaleProduct"); }
        }
        public virtual string BatchSalesManagement
        {
            get { return m_BatchSalesManagement; }
            set { m_BatchSalesManagement = value; RaisePropertyChanged("BatchSalesManagement"); }
        }
        /// <summary>
        /// MemberFaceVerify and LongShowKeyboard are int flags starting at 0, kept as numbers like
        /// IsOpenDeputyScreen.
        /// </summary>
        public virtual int MemberFaceVerify
        {
            get { return m_MemberFaceVerify; }
            set { m_MemberFaceVerify = value; RaisePropertyChanged("MemberFaceVerify"); }
        }
        public virtual int LongShowKeyboard
        {
            get { return m_LongShowKeyboard; }
            set { m_LongShowKeyboard = value; RaisePropertyChanged("LongShowKeyboard"); }
        }
        #region DigitalScale
        /// <summary>
        /// All the scale-related values in this region are strings, including the precision
        /// settings. A reader that needs a number must parse the text, and this class does not
        /// bound it.
        /// </summary>
        public virtual string Smallbag
        {
            get { return m_Smallbag; }
            set { m_Smallbag = value; RaisePropertyChanged("Smallbag"); }
        }
        public virtual string Mediumbag
        {
            get { return m_Mediumbag; }
            set { m_Mediumbag = value; RaisePropertyChanged("Mediumbag"); }
        }
        public virtual string Largebag
        {
            get { return m_Largebag; }
            set { m_Largebag = value; RaisePropertyChanged("Largebag"); }
        }
        /// <summary>
        /// DigitalScaleBarSelType and DigitalScaleBarCodeId are not virtual, unlike the bag and
        /// precision members around them.
        /// </summary>
        public string DigitalScaleBarSelType
        {
            get { return m_DigitalScaleBarSelType; }
            set { m_DigitalScaleBarSelType = value; RaisePropertyChanged("DigitalScaleBarSelType"); }
        }
        public string DigitalScaleBarCodeId
        {
            get { return m_DigitalScaleBarCodeId; }
            set { m_DigitalScaleBarCodeId = value; RaisePropertyChanged("DigitalScaleBarCodeId"); }
        }
        /// <summary>
        /// The amount, quantity and weight precisions are separate strings, each announced on its
        /// own. Setting one does not update the others.
        /// </summary>
        public virtual string DigitalScaleAmountPrecision
        {
            get { return m_DigitalScaleAmountPrecision; }
            set { m_DigitalScaleAmountPrecision = value; RaisePropertyChanged("DigitalScaleAmountPrecision"); }
        }
        public virtual string DigitalScaleNumsPrecision
        {
            get { return m_DigitalScaleNumsPrecision; }
            set { m_DigitalScaleNumsPrecision = value; RaisePropertyChanged("DigitalScaleNumsPrecision"); }
        }
        public virtual string DigitalScaleWeightPrecision
        {
            get { return m_DigitalScaleWeightPrecision; }
            set { m_DigitalScaleWeightPrecision = value; RaisePropertyChanged("DigitalScaleWeightPrecision"); }
        }
        public string DigitalDownPromotePrice
        {
            get { return m_DigitalDownPromotePrice; }
            set { m_DigitalDownPromotePrice = value; RaisePropertyChanged("DigitalDownPromotePrice"); }
        }
        #endregion
        /// <summary>
        /// syprint, sytypeid and sytypename are non-virtual strings with no link to each other in
        /// this class. Setting the id does not update the name.
        /// </summary>
        public string syprint
        {
            get { return m_syprint; }
            set { m_syprint = value; RaisePropertyChanged("syprint"); }
        }
        public string sytypeid
        {
            get { return m_sytypeid; }
            set { m_sytypeid = value; RaisePropertyChanged("sytypeid"); }
        }
        public string sytypename
        {
            get { return m_sytypename; }
            set { m_sytypename = value; RaisePropertyChanged("sytypename"); }
        }
        /// <summary>
        /// Four numbered image slots, each a separate property with its own notification. There is
        /// no collection, so adding another slot means a new field, a new property and a new
        /// notification name.
        /// </summary>
        public virtual string SelfMainImg1
        {
            get { return m_SelfMainImg1; }
            set { m_SelfMainImg1 = value; RaisePropertyChanged("SelfMainImg1"); }
        }
        public virtual string SelfMainImg2
        {
            get { return m_SelfMainImg2; }
            set { m_SelfMainImg2 = value; RaisePropertyChanged("SelfMainImg2"); }
        }
        public virtual string SelfMainImg3
        {
            get { return m_SelfMainImg3; }
            set { m_SelfMainImg3 = value; RaisePropertyChanged("SelfMainImg3"); }
        }
        public virtual string SelfMainImg4
        {
            get { return m_SelfMainImg4; }
            set { m_SelfMainImg4 = value; RaisePropertyChanged("SelfMainImg4"); }
        }
        /// <summary>
        /// A second set of four slots, separate from SelfMainImg1–4. Assigning a slot in one set
        /// does not affect the matching slot in the other.
        /// </summary>
        public virtual string SelfPosMainImg1
        {
            get { return m_SelfPosMainImg1; }
            set { m_SelfPosMainImg1 = value; RaisePropertyChanged("SelfPosMainImg1"); }
        }
        public virtual string SelfPosMainImg2
        {
            get { return m_SelfPosMainImg2; }
            set { m_SelfPosMainImg2 = value; RaisePropertyChanged("SelfPosMainImg2"); }
        }
        public virtual string SelfPosMainImg3
        {
            get { return m_SelfPosMainImg3; }
            set { m_SelfPosMainImg3 = value; RaisePropertyChanged("SelfPosMainImg3"); }
        }
        public virtual string SelfPosMainImg4
        {
            get { return m_SelfPosMainImg4; }
            set { m_SelfPosMainImg4 = value; RaisePropertyChanged("SelfPosMainImg4"); }
        }
        public virtual string WXMemberCodeAutoPay
        {
            get { return m_WXMemberCodeAutoPay; }
            set { m_WXMemberCodeAutoPay = value; RaisePropertyChanged("WXMemberCodeAutoPay"); }
        }
        public virtual string AllocationOrderNeedReceivSignFlag
        {
            get { return m_AllocationOrderNeedReceivSignFlag; }
            set { m_AllocationOrderNeedReceivSignFlag = value; RaisePropertyChanged("AllocationOrderNeedReceivSignFlag"); }
        }
        public virtual string PresentItemInDuct
        {
            get { return m_PresentItemInDuct; }
            set { m_PresentItemInDuct = value; RaisePropertyChanged("PresentItemInDuct"); }
        }
        /// <summary>
        /// Starts at 0 and is independent of ProductRowCount. The same lack of a range check
        /// applies to SelfProductColumnCount below.
        /// </summary>
        public virtual int SelfProductRowCount
        {
            get
            {
                return m_SelfProductRowCount;
            }
            set { m_SelfProductRowCount = value; RaisePropertyChanged("SelfProductRowCount"); }
        }
        public virtual int SelfProductColumnCount
        {
            get
            {
                return m_SelfProductColumnCount;
            }
            set { m_SelfProductColumnCount = value; RaisePropertyChanged("SelfProductColumnCount"); }
        }

        public virtual string ColorSizeScreen
        {
            get { return m_ColorSizeScreen; }
            set { m_ColorSizeScreen = value; RaisePropertyChanged("ColorSizeScreen"); }
        }
        public virtual string SalePriceLessInpriceFlag
        {
            get { return m_SalePriceLessInpriceFlag; }
            set { m_SalePriceLessInpriceFlag = value; RaisePropertyChanged("SalePriceLessInpriceFlag"); }
        }
        public virtual string vipEqualPhone
        {
            get { return m_vipEqualPhone; }
            set { m_vipEqualPhone = value; RaisePropertyChanged("vipEqualPhone"); }
        }
        public virtual string ccsaccount
        {
            get { return m_ccsaccount; }
            set { m_ccsaccount = value; RaisePropertyChanged("ccsaccount"); }
        }
        public virtual string ccscode
        {
            get { return m_ccscode; }
            set { m_ccscode = value; RaisePropertyChanged("ccscode"); }
        }
        public virtual string ccskey
        {
            get { return m_ccskey; }
            set { m_ccskey = value; RaisePropertyChanged("ccskey"); }
        }
        public virtual string MakeTableNoMode
        {
            get { return m_MakeTableNoMode; }
            set { m_MakeTableNoMode = value; RaisePropertyChanged("MakeTableNoMode"); }
        }
        /// <summary>
        /// Range bounds are held as text, starting at "1" and "1000". Nothing here checks that they
        /// parse as numbers or that the start does not exceed the end. Compared as strings, "1000"
        /// sorts before "200", so a reader must convert them before comparing.
        /// </summary>
        public virtual string TableNoStart
        {
            get { return m_TableNoStart; }
            set { m_TableNoStart = value; RaisePropertyChanged("TableNoStart"); }
        }
        public virtual string TableNoEnd
        {
            get { return m_TableNoEnd; }
            set { m_TableNoEnd = value; RaisePropertyChanged("TableNoEnd"); }
        }
        /// <summary>
        /// Free text that is stored without checks and has no effect on TableNoStart or TableNoEnd.
        /// </summary>
        public virtual string TableNoFilterString
        {
            get { return m_TableNoFilterString; }
            set { m_TableNoFilterString = value; RaisePropertyChanged("TableNoFilterString"); }
        }
        public virtual string PackagedGoodsFlag
        {
            get { return m_PackagedGoodsFlag; }
            set { m_PackagedGoodsFlag = value; RaisePropertyChanged("PackagedGoodsFlag"); }
        }
        public virtual string PosSaleJustByScanner
        {
            get { return m_PosSaleJustByScanner; }
            set { m_PosSaleJustByScanner = value; RaisePropertyChanged("PosSaleJustByScanner"); }
        }
        public virtual string billNterUse
        {
            get { return m_billNterUse; }
            set { m_billNterUse = value; RaisePropertyChanged("billNterUse"); }
        }
        /// <summary>
        /// Despite its name, this is a text switch starting at "1", handled like the other flags.
        /// </summary>
        public virtual string VipPassword
        {
            get { return m_VipPassword; }
            set { m_VipPassword = value; RaisePropertyChanged("VipPassword"); }
        }
        public virtual string InventoryStockflag
        {
            get { return m_InventoryStockflag; }
            set { m_InventoryStockflag = value; RaisePropertyChanged("InventoryStockflag"); }
        }
        public virtual string datedatemeanwhile
        {
            get { return m_datedatemeanwhile; }
            set { m_datedatemeanwhile = value; RaisePropertyChanged("datedatemeanwhile"); }
        }
        public virtual string QuantityHandOver
        {
            get { return m_QuantityHandOver; }
            set { m_QuantityHandOver = value; RaisePropertyChanged("QuantityHandOver"); }
        }
        public virtual string RegisterBillRemark
        {
            get { return m_RegisterBillRemark; }
            set { m_RegisterBillRemark = value; RaisePropertyChanged("RegisterBillRemark"); }
        }
        public virtual string OnlinePayNotRemoveZero
        {
            get { return m_OnlinePayNotRemoveZero; }
            set { m_OnlinePayNotRemoveZero = value; RaisePropertyChanged("OnlinePayNotRemoveZero"); }
        }
        public virtual string UseHotSaleProductByMach
        {
            get { return m_UseHotSaleProductByMach; }
            set { m_UseHotSaleProductByMach = value; RaisePropertyChanged("UseHotSaleProductByMach"); }
        }
        public virtual string ShowProductFontBlod
        {
            get { return m_ShowProductFontBlod; }
            set { m_ShowProductFontBlod = value; RaisePropertyChanged("ShowProductFontBlod"); }
        }
        public virtual string AutoInitStartYZM
        {
            get { return m_AutoInitStartYZM; }
            set { m_AutoInitStartYZM = value; RaisePropertyChanged("AutoInitStartYZM"); }
        }
        public virtual string OptimizeAddGoodsSpeed
        {
            get { return m_OptimizeAddGoodsSpeed; }
            set { m_OptimizeAddGoodsSpeed = value; RaisePropertyChanged("OptimizeAddGoodsSpeed"); }
        }
        public virtual string AliPayPlayVoice
        {
            get { return m_AliPayPlayVoice; }
            set { m_AliPayPlayVoice = value; RaisePropertyChanged("AliPayPlayVoice"); }
        }
        public virtual string DisableWPFTabletSupport
        {
            get { return m_DisableWPFTabletSupport; }
            set { m_DisableWPFTabletSupport = value; RaisePropertyChanged("DisableWPFTabletSupport"); }
        }
        public virtual string ProductExceedingInPrice
        {
            get { return m_ProductExceedingInPrice; }
            set { m_ProductExceedingInPrice = value; RaisePropertyChanged("ProductExceedingInPrice"); }
        }
        public virtual string FuzzyQueryParaNew
        {
            get { return m_FuzzyQueryParaNew; }
            set { m_FuzzyQueryParaNew = value; RaisePropertyChanged("FuzzyQueryParaNew"); }
        }
        public virtual string ZMMainProductSort
        {
            get { return m_ZMMainProductSort; }
            set { m_ZMMainProductSort = value; RaisePropertyChanged("ZMMainProductSort"); }
        }
        public virtual string FavPayOneTimesOfBill
        {
            get { return m_FavPayOneTimesOfBill; }
            set { m_FavPayOneTimesOfBill = value; RaisePropertyChanged("FavPayOneTimesOfBill"); }
        }
        /// <summary>
        /// BillnoRule starts at "1" and, like the members after it up to invoicememo3, is not
        /// virtual.
        /// </summary>
        public string BillnoRule
        {
            get { return m_BillnoRule; }
            set { m_BillnoRule = value; RaisePropertyChanged("BillnoRule"); }
        }
        public string ManualDiscountNotPoint
        {
            get { return m_ManualDiscountNotPoint; }
            set { m_ManualDiscountNotPoint = value; RaisePropertyChanged("ManualDiscountNotPoint"); }
        }
        public string OptimizeHWUniqueID
        {
            get { return m_OptimizeHWUniqueID; }
            set { m_OptimizeHWUniqueID = value; RaisePropertyChanged("OptimizeHWUniqueID"); }
        }
        public string NotPopUpMemberPay
        {
            get { return m_NotPopUpMemberPay; }
            set { m_NotPopUpMemberPay = value; RaisePropertyChanged("NotPopUpMemberPay"); }
        }
        public string PrnLabelOrderNoMode
        {
            get { return m_PrnLabelOrderNoMode; }
            set { m_PrnLabelOrderNoMode = value; RaisePropertyChanged("PrnLabelOrderNoMode"); }
        }
        public string PrnLabelSignMode
        {
            get { return m_PrnLabelSignMode; }
            set { m_PrnLabelSignMode = value; RaisePropertyChanged("PrnLabelSignMode"); }
        }
        public string LabelPrinterSignID
        {
            get { return m_LabelPrinterSignID; }
            set { m_LabelPrinterSignID = value; RaisePropertyChanged("LabelPrinterSignID"); }
        }
        /// <summary>
        /// invoice and its three memo lines are four separate strings. Each one announces itself,
        /// and none is combined or trimmed here.
        /// </summary>
        public string invoice
        {
            get { return m_invoice; }
            set { m_invoice = value; RaisePropertyChanged("invoice"); }
        }
        public string invoicememo1
        {
            get { return m_invoicememo1; }
            set { m_invoicememo1 = value; RaisePropertyChanged("invoicememo1"); }
        }
        public string invoicememo2
        {
            get { return m_invoicememo2; }
            set { m_invoicememo2 = value; RaisePropertyChanged("invoicememo2"); }
        }
        public string invoicememo3
        {
            get { return m_invoicememo3; }
            set { m_invoicememo3 = value; RaisePropertyChanged("invoicememo3"); }
        }
        public virtual string storename
        {
            get { return m_storename; }
            set { m_storename = value; RaisePropertyChanged("storename"); }
        }
        /// <summary>
        /// Three numbered memo slots with the same one-property-per-slot layout as the invoice
        /// memos above.
        /// </summary>
        public virtual string ticketmemo1
        {
            get { return m_ticketmemo1; }
            set { m_ticketmemo1 = value; RaisePropertyChanged("ticketmemo1"); }
        }
        public virtual string ticketmemo2
        {
            get { return m_ticketmemo2; }
            set { m_ticketmemo2 = value; RaisePropertyChanged("ticketmemo2"); }
        }
        public virtual string ticketmemo3
        {
            get { return m_ticketmemo3; }
            set { m_ticketmemo3 = value; RaisePropertyChanged("ticketmemo3"); }
        }
        public virtual string OrderSignOpenCustormSetWindowFlag
        {
            get { return m_OrderSignOpenCustormSetWindowFlag; }
            set { m_OrderSignOpenCustormSetWindowFlag = value; RaisePropertyChanged("OrderSignOpenCustormSetWindowFlag"); }
        }
        public virtual string ShowProductAllTypeOnlyShow
        {
            get { return m_ShowProductAllTypeOnlyShow; }
            set { m_ShowProductAllTypeOnlyShow = value; RaisePropertyChanged("ShowProductAllTypeOnlyShow"); }
        }
        /// <summary>
        /// Starts as the uppercase text "NONE". Comparisons are case-sensitive by default, so
        /// "none" would count as a different value.
        /// </summary>
        public string ElecLabelType
        {
            get { return m_ElecLabelType; }
            set { m_ElecLabelType = value; RaisePropertyChanged("ElecLabelType"); }
        }
        public string ElecLabelStoreCode
        {
            get { return m_ElecLabelStoreCode; }
            set { m_ElecLabelStoreCode = value; RaisePropertyChanged("ElecLabelStoreCode"); }
        }
        public string ElecLabelAccount
        {
            get { return m_ElecLabelAccount; }
            set { m_ElecLabelAccount = value; RaisePropertyChanged("ElecLabelAccount"); }
        }
        /// <summary>
        /// Kept as text. This class does not parse the date or relate it to SelfDishLastToken, so
        /// keeping the two consistent is up to whoever writes them.
        /// </summary>
        public virtual string SelfDishTokenDate
        {
            get { return m_SelfDishTokenDate; }
            set { m_SelfDishTokenDate = value; RaisePropertyChanged("SelfDishTokenDate"); }
        }
        public virtual string SelfDishLastToken
        {
            get { return m_SelfDishLastToken; }
            set { m_SelfDishLastToken = value; RaisePropertyChanged("SelfDishLastToken"); }
        }
        /// <summary>
        /// The last three members are plain strings that are stored and announced like every other
        /// property, with no processing in this class.
        /// </summary>
        public virtual string SelfDishAPPID
        {
            get { return m_SelfDishAPPID; }
            set { m_SelfDishAPPID = value; RaisePropertyChanged("SelfDishAPPID"); }
        }
        public virtual string SelfDishAPIKey
        {
            get { return m_SelfDishAPIKey; }
            set { m_SelfDishAPIKey = value; RaisePropertyChanged("SelfDishAPIKey"); }
        }
        public virtual string SelfDishSecKey
        {
            get { return m_SelfDishSecKey; }
            set { m_SelfDishSecKey = value; RaisePropertyChanged("SelfDishSecKey"); }
        }
        #endregion

        #region 字段
        /// <summary>
        /// These initializers set the defaults for an object created with new. XmlSerializer calls
        /// the parameterless constructor first, so elements missing from the XML keep these values.
        /// BinaryFormatter restores fields without running constructors or initializers, so it
        /// keeps only what the stream holds. That formatter also matches fields by name, which
        /// means renaming or retyping an m_ field affects previously saved binary data.
        /// </summary>
        private string m_SystemStyle = "1";
        private string m_ShowProductAllType = "1";
        private int m_ProductRowCount = 0;
        private int m_ProductColumnCount = 0;
        private string m_OverStockPerSale = "1";
        private int m_spid = 0;
        private int m_sid = 0;
        /// <summary>
        /// No initializer, so it starts at 0m. It backs WholeDiscounts despite the name mismatch.
        /// </summary>
        private decimal m_discountamt;
        /// <summary>
        /// Allocated eagerly, giving every SystemParam its own user and store objects from the
        /// start. This is why SysUserModel and StoreInfo start non-null.
        /// </summary>
        private sys_user_Model m_SysUserModel = new sys_user_Model();
        private sys_store_Model m_StoreInfo = new sys_store_Model();
        private string m_SystemAutoAccumCount = "1";
        /// <summary>
        /// This default "0" and the "1" in m_SystemAutoScanPayCode agree with the rule in the
        /// IsOnlinePayway setter. Because that setter never runs for initializers, changing one
        /// default without the other leaves a new instance with values the setter would not
        /// produce.
        /// </summary>
        private string m_IsOnlinePayway = "0";
        private string m_CardReaderPort = "0";
        private string m_CardReaderBaudRate = "";
        private string m_AmountHandleType = "1";
        private string m_AmountHandle = "0";
        private string m_MemberDisByDiscount = "0";
        private string m_TurnWorkMoney = "0";
        private string m_RetLessHundred = "0";
        private string m_PayAllMoney = "0";
        private string m_CardPayAllMoney = "1";
        private string m_MustInputSalerName = "0";
        private string m_VipPrivateProtect = "0";
        private string m_ForbitMinForm = "0";
        private string m_MemberChangeSaveValue = "1";
        private string m_ShowProductMode = "0";
        private string m_ShowProductFontSize = "12";
        private bool m_IsOnline = true;
        private string m_IsListMode = "0";
        private string m_vipdaytype = "0";
        /// <summary>
        /// A run of '0' characters. Its length is not enforced anywhere in this class.
        /// </summary>
        private string m_vipdayset = "0000000000000000000000000000000";
        private string m_SpecialProPoint = "0";
        private string m_IntegralPoint = "0";
        /// <summary>
        /// Text "10", not a number. Code that computes with it has to parse it.
        /// </summary>
        private string m_CashBill = "10";
        private int m_IsOpenDeputyScreen = 0;
        private int m_CashFlowSaveTime = 45;
        private int m_MemberFace = 0;
        private double m_ZMmainheight = 0;
        private int m_MemberPriceLevel=0;
        private int m_PFPriceLevel=0;
        private int m_MustInputSupFlag=0;
        private int m_ChangeProductPriceFlag = 0;
        private int m_promotionitemset = 0;
        private string m_LeShuaServerType = "1";
        /// <summary>
        /// Paired with m_IsOnlinePayway above. The setter rule ("0" gives "1") is mirrored here
        /// only by choosing this starting value.
        /// </summary>
        private string m_SystemAutoScanPayCode = "1";
        private string m_EnableRapidArchiving = "1";
        private string m_MemberChangePayValue = "1";
        /// <summary>
        /// The only row count that starts at 1. The other row and column counts start at 0.
        /// </summary>
        private int m_ProductSubTypeRowCount = 1;
        private string m_HandOverReLogin = "0";
        private string m_OpenDutyFunc = "0";
        private string m_VipNotInputNo = "0";
        private string m_ShowBarColContent = "条码";
        private string m_StartWXFacePay = "0";
        private string m_WXFaceMchid = "";
        private string m_WXFaceAppid = "";
        private string m_WXFacePayDevType = "Windows微信刷脸设备";
        private string m_WXFacePayDevIP = "127.0.0.1";
        private string m_CloudPayDevNo = "";
        private string m_UseHotSaleProduct = "1";
        private string m_BatchSalesManagement = "1";
        private int m_MemberFaceVerify = 0;
        private int m_LongShowKeyboard = 0;
        private string m_Smallbag = "";
        private string m_Mediumbag = "";
        private string m_Largebag = "";
        private string m_DigitalScaleBarSelType = "";
        private string m_DigitalScaleBarCodeId = "";
        private string m_DigitalScaleAmountPrecision = "";
        private string m_DigitalScaleNumsPrecision = "";
        private string m_DigitalScaleWeightPrecision = "";
        private string m_DigitalDownPromotePrice = "";
        private string m_syprint = "";
        private string m_sytypeid = "";
        private string m_sytypename = "";
        private string m_SelfMainImg1 = "";
        private string m_SelfMainImg2 = "";
        private string m_SelfMainImg3 = "";
        private string m_SelfMainImg4 = "";
        private string m_SelfPosMainImg1 = "";
        private string m_SelfPosMainImg2 = "";
        private string m_SelfPosMainImg3 = "";
        private string m_SelfPosMainImg4 = "";
        private string m_WXMemberCodeAutoPay = "";
        private string m_AllocationOrderNeedReceivSignFlag = "0";
        private string m_PresentItemInDuct = "0";
        private int m_SelfProductRowCount = 0;
        private int m_SelfProductColumnCount = 0;
        private string m_ColorSizeScreen = "0";
        private string m_SalePriceLessInpriceFlag = "0";
        private string m_vipEqualPhone = "1";
        private string m_ccsaccount = "";
        private string m_ccscode = "";
        private string m_ccskey = "";
        private string m_MakeTableNoMode = "无";
        /// <summary>
        /// Range defaults kept as strings. See TableNoStart for why they must be converted before
        /// they are compared.
        /// </summary>
        private string m_TableNoStart = "1";
        private string m_TableNoEnd = "1000";
        private string m_TableNoFilterString = "";
        private string m_PackagedGoodsFlag = "0";
        private string m_PosSaleJustByScanner = "0";
        private string m_billNterUse = "1";
        private string m_VipPassword = "1";
        private string m_InventoryStockflag = "0";
        private string m_datedatemeanwhile = "0";
        private string m_QuantityHandOver = "0";
        private string m_RegisterBillRemark = "0";
        private string m_OnlinePayNotRemoveZero = "0";
        private string m_UseHotSaleProductByMach = "0";
        private string m_ShowProductFontBlod = "0";
        private string m_AutoInitStartYZM = "0";
        private string m_OptimizeAddGoodsSpeed = "0";
        private string m_AliPayPlayVoice = "1";
        private string m_DisableWPFTabletSupport = "0";
        private string m_ProductExceedingInPrice = "0";
        private string m_FuzzyQueryParaNew = "0";
        private string m_ZMMainProductSort = "1";
        private string m_FavPayOneTimesOfBill = "0";
        private string m_BillnoRule = "1";
        private string m_ManualDiscountNotPoint = "0";
        private string m_OptimizeHWUniqueID = "0";
        private string m_NotPopUpMemberPay = "0";
        private string m_PrnLabelOrderNoMode = "0";
        private string m_PrnLabelSignMode = "0";
        private string m_LabelPrinterSignID = "1";
        private string m_invoice = "";
        private string m_invoicememo1 = "";
        private string m_invoicememo2 = "";
        private string m_invoicememo3 = "";
        private string m_storename = "";
        private string m_ticketmemo1 = "";
        private string m_ticketmemo2 = "";
        private string m_ticketmemo3 = "";
        private string m_OrderSignOpenCustormSetWindowFlag = "0";
        private string m_ShowProductAllTypeOnlyShow = "1";
        /// <summary>
        /// An uppercase sentinel text rather than null or empty, so checks against it must use the
        /// same case.
        /// </summary>
        private string m_ElecLabelType = "NONE";
        private string m_ElecLabelStoreCode = "";
        private string m_ElecLabelAccount = "";
        private string m_SelfDishTokenDate = "";
        private string m_SelfDishLastToken = "";
        private string m_SelfDishAPPID = "";
        private string m_SelfDishAPIKey = "";
        private string m_SelfDishSecKey = "";
        #endregion
    }
}
