/*
 * View-model state for a WPF cashier main screen: the sale master and detail lists, scale
 * readings, payment amounts, member info, layout visibilities and sizes, Win32 keyboard-hook
 * declarations, and background workers. Nearly every property stores into its backing field and
 * then calls RaisePropertyChanged with its own name, so bound controls refresh on each assignment.
 * A few properties work differently. Some heights and widths are recomputed in their getters from
 * a visibility or from Program.sysCashBoxScreenParam. Setting ReceivablesAmt or GiveChangeAmt
 * recalculates MustPayAmt. CurrentDetail, LMselectModel and ReturnBtVisisber change selection or
 * color state as a side effect. Several field initializers parse app.config settings, so creating
 * the view model throws if those keys are missing or malformed.
 */
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using Models.DeviceModels;
using Newtonsoft.Json;
using NPOI.HSSF.Record;
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Models.MainModels;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.IO.Ports;
using Lierda.WPFHelper;

namespace TelriVo.ViewModels
{
    public partial class ZMmainVeiwModel : BaseViewModel
    {
        #region 键盘钩子
        #region 定义和声明

        /// <summary>
        /// Managed callback signature matching the Win32 hook procedure. What wParam and lParam
        /// mean depends on the hook type passed to SetWindowsHookEx, and a negative nCode means the
        /// call must go straight on to CallNextHookEx without processing.
        /// </summary>
        delegate int HookProc(int nCode, int wParam, IntPtr lParam);

        /// <summary>
        /// Delegate and event that hand one string to subscribers. The event field is null while no
        /// handler is attached, so raising it needs a null check.
        /// </summary>
        public delegate void BardCodeDeletegate(string barCode);
        public event BardCodeDeletegate BarCodeEvent;
        #region 钩子定义
        /// <summary>
        /// Installs a hook and returns its handle, or 0 on failure. The handle must be kept so the
        /// hook can be removed later. hInstance is the module handle from GetModuleHandle, and
        /// threadId 0 hooks every thread on the desktop.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int SetWindowsHookEx(
                        int idHook, HookProc lpfn, IntPtr hInstance, int threadId);
        /// <summary>
        /// Removes a hook using the handle SetWindowsHookEx returned. Until it is called, Windows
        /// keeps calling into this process's delegate.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern bool UnhookWindowsHookEx(int idHook);
        /// <summary>
        /// Passes the event on to the next hook in the chain. Without this call, later hooks in the
        /// chain never see the key.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int CallNextHookEx(
                        int idHook, int nCode, int wParam, IntPtr lParam);
        [DllImport("user32")]
        private static extern int GetKeyNameText(int IParam, StringBuilder lpBuffer, int nSize); //把注入的键名转换为本地的语言指针
        [DllImport("user32")]
        private static extern int GetKeyboardState(byte[] pbKeyState);  //获取256个虚拟键设置键盘缓冲区中的信息
        [DllImport("user32")]
        private static extern bool ToAscii(int VirtualKey,  //将指定的虚拟键和状态表中的键盘缓冲区翻译到指定的字符缓冲区中去
                                    int ScanCode,
                                    byte[] lpKeySate,
                                    ref uint lpChar,
                                    int uFlags);
        [DllImport("kernel32.dll")]
        public static extern IntPtr GetModuleHandle(string name);  //获取指定模块句柄
        #endregion

        #region 键盘钩子部分代码
        /// <summary>
        /// Static reference to the callback given to SetWindowsHookEx. Native code holds only a
        /// function pointer, so without this managed reference the garbage collector could reclaim
        /// the delegate while the hook is still installed. Because the field is static, all
        /// instances share it.
        /// </summary>
        private static HookProc hookproc;
        /// <summary>
        /// Handle returned by SetWindowsHookEx. A value of 0 means no hook is installed; otherwise
        /// this is the value UnhookWindowsHookEx and CallNextHookEx must receive.
        /// </summary>
        private Int32 hKeyboardHook = 0; //键盘钩子句柄
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Like the other notifying properties here, the setter raises the change even when the new
        /// value equals the old one, so bindings refresh on every assignment.
        /// </summary>
        public int NGBar
        {
            get { return m_NGBar; }
            set
            {
                m_NGBar = value;
                RaisePropertyChanged("NGBar");
            }

        }

        private int m_WeighHeigh;
        public int WeighHeigh
        {
            get { return m_WeighHeigh; }
            set
            {
                m_WeighHeigh = value;
                RaisePropertyChanged("WeighHeigh");
            }

        }


        private WindowState m_Windowstate;
        public WindowState Windowstate
        {
            get { return m_Windowstate; }
            set
            {
                m_Windowstate = value;
                RaisePropertyChanged("Windowstate");
            }

        }

        //商品购物车信息
        public t_sale_master_Model Master
        {
            // Replacing the master raises only Master. The detail collections and totals are
            // separate properties and are not refreshed from it here.
            get { return m_Master; }
            set
            {
                m_Master = value;
                RaisePropertyChanged("Master");
            }
        }

        /// <summary>
        /// Plain public field rather than a property, so changes raise no notification and bindings
        /// don't see updates. Starts at zero.
        /// </summary>
        public decimal AccuWeight = 0;


        public string ShoppingCartImg
        {
            get { return m_ShoppingCartImg; }
            set
            {
                m_ShoppingCartImg = value;
                RaisePropertyChanged("ShoppingCartImg");
            }
        }

        /// <summary>
        /// Setting the URL also derives CurrProdImgHeight before notifying. The height is "0" when
        /// the URL is the empty string, when ShowGoodsImg is not "1", or when DeputyScreenHeight is
        /// blank. Otherwise it is the deputy screen height minus 125, so "768" gives "643". A null
        /// URL is not equal to "", so it takes the image branch. A non-numeric DeputyScreenHeight
        /// makes Int32.Parse throw FormatException inside this setter.
        /// </summary>
        public string CurrProdImgUrl
        {
            get { return m_CurrProdImgUrl; }
            set
            {
                m_CurrProdImgUrl = value;
                if (m_CurrProdImgUrl == "")
                    CurrProdImgHeight = "0";
                else
                {
                    if (Program.sysCashBoxScreenParam.ShowGoodsImg != "1")
                        CurrProdImgHeight = "0";
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(Program.sysCashBoxScreenParam.DeputyScreenHeight))//副屏高度
                            CurrProdImgHeight = (Int32.Parse(Program.sysCashBoxScreenParam.DeputyScreenHeight) - 125).ToString();
                        else
                            CurrProdImgHeight = "0";
                    }
                        
                }
                // Raised after CurrProdImgHeight's own notification, so the height is already
                // current when listeners see the URL change.
                RaisePropertyChanged("CurrProdImgUrl");
            }
        }

        /// <summary>
        /// Kept as a string because CurrProdImgUrl's setter produces it with ToString. It can also
        /// be assigned directly, and the next URL assignment overwrites it.
        /// </summary>
        public string CurrProdImgHeight
        {
            get { return m_CurrProdImgHeight; }
            set
            {
                m_CurrProdImgHeight = value;
                RaisePropertyChanged("CurrProdImgHeight");
            }
        }



        //门店信息
        public sys_store_Model StoreInfo
        {
            get { return m_StoreInfo; }
            set
            {
                m_StoreInfo = value;
                RaisePropertyChanged("StoreInfo");
            }

        }


        #region 属性方法

        /// <summary>
        /// 皮重置零后归零功能
        ///0：还原自动置零皮重，
        ///1：自动置零皮重后，归零无皮重状态
        /// </summary>
        public string TareZeroReWeightEnabled
        {
            get { return m_TareZeroReWeightEnabled; }
            set
            {
                m_TareZeroReWeightEnabled = value;
                RaisePropertyChanged("TareZeroReWeightEnabled");
            }

        }


        private decimal m_TotalDetailCount;
        public decimal TotalDetailCount
        {
            get { return m_TotalDetailCount; }
            set
            {
                m_TotalDetailCount = value;
                RaisePropertyChanged("TotalDetailCount");
            }

        }

        private decimal m_TotalItemCount;
        public decimal TotalItemCount
        {
            get { return m_TotalItemCount; }
            set
            {
                m_TotalItemCount = value;
                RaisePropertyChanged("TotalItemCount");
            }

        }

        public WeightData CurrWeightData
        {
            get { return m_CurrWeightData; }
            set
            {
                m_CurrWeightData = value;
                RaisePropertyChanged("CurrWeightData");
            }

        }


        public string CurrElecWeight
        {
            get { return m_CurrElecWeight; }
            set
            {
                m_CurrElecWeight = value;
                RaisePropertyChanged("CurrElecWeight");
            }
        }

        private decimal m_CurrElecSellPrice;
        public decimal CurrElecSellPrice
        {
            get { return m_CurrElecSellPrice; }
            set
            {
                m_CurrElecSellPrice = value;
                RaisePropertyChanged("CurrElecSellPrice");
            }
        }

        private decimal m_CurrElecSellAmt;
        public decimal CurrElecSellAmt
        {
            get { return m_CurrElecSellAmt; }
            set
            {
                m_CurrElecSellAmt = value;
                RaisePropertyChanged("CurrElecSellAmt");
            }
        }

        private bool m_WeightSuccessImg;
        /// <summary>
        /// WeightSuccessImg and WeightFailImg are independent flags; nothing in these setters keeps
        /// them mutually exclusive.
        /// </summary>
        public bool WeightSuccessImg
        {
            get { return m_WeightSuccessImg; }
            set
            {
                m_WeightSuccessImg = value;
                RaisePropertyChanged("WeightSuccessImg");
            }

        }

        private bool m_WeightFailImg;
        public bool WeightFailImg
        {
            get { return m_WeightFailImg; }
            set
            {
                m_WeightFailImg = value;
                RaisePropertyChanged("WeightFailImg");
            }

        }

        private Boolean m_ISSKeyBtMoreSelect;



        /// <summary>
        /// The Visibility properties from here on are independent flags, with four exceptions.
        /// IsAMweightVisibility and IsDeputyweightVisibility re-raise derived heights,
        /// ReturnBtVisisber re-raises ReturnBtColor, and MemberInfo's setter drives
        /// VipInfoVisibility.
        /// </summary>
        public Visibility ParamSetBackVisibility
        {
            get { return m_ParamSetBackVisibility; }
            set
            {
                m_ParamSetBackVisibility = value;
                RaisePropertyChanged("ParamSetBackVisibility");
            }

        }

        private Visibility m_BtnExitVisibility;
        public Visibility BtnExitVisibility
        {
            get { return m_BtnExitVisibility; }
            set
            {
                m_BtnExitVisibility = value;
                RaisePropertyChanged("BtnExitVisibility");
            }

        }
        private Visibility m_ZMMainBackVisibility;
        public Visibility ZMMainBackVisibility
        {
            get { return m_ZMMainBackVisibility; }
            set
            {
                m_ZMMainBackVisibility = value;
                RaisePropertyChanged("ZMMainBackVisibility");
            }
        }


        public Visibility AccuWeightSetVisibility
        {
            get { return m_AccuWeightSetVisibility; }
            set
            {
                m_AccuWeightSetVisibility = value;
                RaisePropertyChanged("AccuWeightSetVisibility");
            }

        }

        public Visibility DecTareWeightSetVisibility
        {
            get { return m_DecTareWeightSetVisibility; }
            set
            {
                m_DecTareWeightSetVisibility = value;
                RaisePropertyChanged("DecTareWeightSetVisibility");
            }

        }

        /// <summary>
        /// The setter runs only when the whole collection is replaced. Adding or removing items
        /// notifies bindings through ObservableCollection itself.
        /// </summary>
        public ObservableCollection<t_sale_detail_Model> detailList
        {
            get { return m_detailList; }
            set
            {
                m_detailList = value;
                RaisePropertyChanged("detailList");
            }
        }

        /// <summary>
        /// A collection separate from detailList; nothing here copies items between the two.
        /// </summary>
        public ObservableCollection<t_sale_detail_Model> DeputyPaydetailList
        {
            get { return m_DeputyPaydetailList; }
            set
            {
                m_DeputyPaydetailList = value;
                RaisePropertyChanged("DeputyPaydetailList");
            }
        }

        //是否显示支付弹框
        public string isShowPayForm
        {
            get { return m_isShowPayForm; }
            set
            {
                m_isShowPayForm = value;
                RaisePropertyChanged("isShowPayForm");
            }
        }

        /// <summary>
        /// 超付信息展示
        /// </summary>
        public Visibility OverPayInfoVisibility
        {
            get { return m_OverPayInfoVisibility; }
            set
            {
                m_OverPayInfoVisibility = value;
                RaisePropertyChanged("OverPayInfoVisibility");
            }
        }


        public string PayWXTextFlag//外部支付分类 1为微信、2为支付宝、其它不传
        {
            get { return m_PayWXTextFlag; }
            set
            {
                m_PayWXTextFlag = value;
                RaisePropertyChanged("PayWXTextFlag");
            }
        }

        /// <summary>
        /// 快捷标签
        /// </summary>
        public Visibility ReadLabelVisibility
        {
            get { return m_ReadLabelVisibility; }
            set
            {
                m_ReadLabelVisibility = value;
                RaisePropertyChanged("ReadLabelVisibility");
            }
        }

        private int m_ReadLabelWidth;
        public int ReadLabelWidth
        {
            get { return m_ReadLabelWidth; }
            set
            {
                m_ReadLabelWidth = value;
                RaisePropertyChanged("ReadLabelWidth");
            }
        }

        /// <summary>
        /// 电子秤下发的参数
        /// </summary>
        public ElectronicParam CurrElecDownParam
        {
            get { return m_CurrElecDownParam; }
            set
            {
                m_CurrElecDownParam = value;
                RaisePropertyChanged("CurrElecDownParam");
            }
        }

        /// <summary>
        /// photo.is=1，当前选择的商品图片
        /// </summary>
        public ObservableCollection<t_bi_product_Model> CurrProdSelDownList
        {
            get { return m_CurrProdSelDownList; }
            set
            {
                m_CurrProdSelDownList = value;
                RaisePropertyChanged("CurrProdSelDownList");
            }
        }

        /// <summary>
        /// photo.is=2，当前服务器下发的图片
        /// </summary>
        private ObservableCollection<t_bi_product_Model> m_CurrProdDownList;
        /// <summary>
        /// This setter stores the collection without raising PropertyChanged, so a replaced
        /// collection reaches bindings only when something else refreshes them. Item changes still
        /// notify through ObservableCollection.
        /// </summary>
        public ObservableCollection<t_bi_product_Model> CurrProdDownList
        {
            get { return m_CurrProdDownList; }
            set
            {
                m_CurrProdDownList = value;
            }
        }


        /// <summary>
        ///整单折扣
        /// </summary>
        public Visibility WholeDiscountsVisibility
        {
            get { return m_WholeDiscountsVisibility; }
            set
            {
                m_WholeDiscountsVisibility = value;
                RaisePropertyChanged("WholeDiscountsVisibility");
            }
        }


        /// <summary>
        ///系统参数
        /// </summary>
        public SystemParam CurrMainSystemParam
        {
            get { return m_CurrMainSystemParam; }
            set
            {
                m_CurrMainSystemParam = value;
                RaisePropertyChanged("CurrMainSystemParam");
            }
        }

        public bool NGBarMallSelected
        {
            get { return m_NGBarMallSelected; }
            set
            {
                m_NGBarMallSelected = value;
                RaisePropertyChanged("NGBarMallSelected");
            }

        }

        public Visibility ServerLoginVisibility
        {
            get { return m_ServerLoginVisibility; }
            set
            {
                m_ServerLoginVisibility = value;
                RaisePropertyChanged("ServerLoginVisibility");
            }

        }

        public Visibility VipInfoVisibility
        {
            get { return m_VipInfoVisibility; }
            set
            {
                m_VipInfoVisibility = value;
                RaisePropertyChanged("VipInfoVisibility");
            }

        }

        public Visibility NGBarMallVisibility
        {
            get { return m_NGBarMallVisibility; }
            set
            {
                m_NGBarMallVisibility = value;
                RaisePropertyChanged("NGBarMallVisibility");
            }

        }

        public Visibility MallOrdervisibility
        {
            get { return m_MallOrdervisibility; }
            set
            {
                m_MallOrdervisibility = value;
                RaisePropertyChanged("MallOrdervisibility");
            }

        }

        public bool MallOrderFlash
        {
            get { return m_MallOrderFlash; }
            set
            {
                m_MallOrderFlash = value;
                RaisePropertyChanged("MallOrderFlash");
            }

        }

        public string ScrollShowInfo
        {
            get { return m_ScrollShowInfo; }
            set
            {
                m_ScrollShowInfo = value;
                RaisePropertyChanged("ScrollShowInfo");
            }

        }

        public string ServicePhoneInfo
        {
            get { return m_ServicePhoneInfo; }
            set
            {
                m_ServicePhoneInfo = value;
                RaisePropertyChanged("ServicePhoneInfo");
            }

        }

        /// <summary>
        /// 扫二维码评价
        /// </summary>
        public Visibility DeputyQrcodeEvaluateVisibility
        {
            get { return m_DeputyQrcodeEvaluateVisibility; }
            set
            {
                m_DeputyQrcodeEvaluateVisibility = value;
                RaisePropertyChanged("DeputyQrcodeEvaluateVisibility");
            }

        }

        /// <summary>
        /// A store model separate from StoreInfo; nothing here keeps the two in sync.
        /// </summary>
        public sys_store_Model DeputyEvaluateStoreInfo
        {
            get { return m_DeputyEvaluateStoreInfo; }
            set
            {
                m_DeputyEvaluateStoreInfo = value;
                RaisePropertyChanged("DeputyEvaluateStoreInfo");
            }

        }


        private decimal m_ReceivablesAmt;
        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal ReceivablesAmt
        {
            get { return m_ReceivablesAmt; }
            set
            {
                m_ReceivablesAmt = value;
                // The recalculation runs after the field is stored, so MustPayAmt uses the new
                // receivable. MustPayAmt's notification therefore fires before ReceivablesAmt's.
                this.calcMustPayAmt();
                RaisePropertyChanged("ReceivablesAmt");
            }
        }
        private decimal m_MustPayAmt;
        /// <summary>
        /// 实付
        /// </summary>
        public decimal MustPayAmt
        {
            get { return m_MustPayAmt; }
            set
            {
                m_MustPayAmt = value;
                RaisePropertyChanged("MustPayAmt");
            }
        }
        /// <summary>
        /// 计算实付
        /// </summary>
        private void calcMustPayAmt()
        {
            // For example, a receivable of 100.00 and change of 20.00 give 80.00. There is no
            // clamp, so change larger than the receivable gives a negative MustPayAmt. A value
            // written to MustPayAmt directly is overwritten the next time either input is set.
            MustPayAmt = m_ReceivablesAmt - m_GiveChangeAmt;
        }

        private decimal m_GiveChangeAmt;
        /// <summary>
        /// 应找金额
        /// </summary>
        public decimal GiveChangeAmt
        {
            get { return m_GiveChangeAmt; }
            set
            {
                m_GiveChangeAmt = value;
                // Same ordering as ReceivablesAmt: the new change amount is stored before
                // MustPayAmt is recomputed from it.
                this.calcMustPayAmt();
                RaisePropertyChanged("GiveChangeAmt");
            }
        }

        public Visibility visibleVipCardBalance
        {
            get { return m_visibleVipCardBalance; }
            set
            {
                m_visibleVipCardBalance = value;
                RaisePropertyChanged("visibleVipCardBalance");
            }
        }


        private decimal m_VipCardBalance;
        /// <summary>
        /// 储值余额
        /// </summary>
        public decimal VipCardBalance
        {
            get { return m_VipCardBalance; }
            set
            {
                m_VipCardBalance = value;
                RaisePropertyChanged("VipCardBalance");
            }
        }

        private int m_NeedUpCount;
        public virtual int NeedUpCount
        {
            get { return m_NeedUpCount; }
            set
            {
                m_NeedUpCount = value;
                RaisePropertyChanged("NeedUpCount");
            }
        }

        /// <summary>
        /// 商城订单数
        /// </summary>
        public virtual string MallNewNums
        {
            get { return m_MallNewNums; }
            set
            {
                m_MallNewNums = value;
                RaisePropertyChanged("MallNewNums");
            }
        }

        /// <summary>
        /// 电子秤是否显示
        /// </summary>
        public Visibility Elecvisibility
        {
            get { return m_Elecvisibility; }
            set
            {
                m_Elecvisibility = value;
                RaisePropertyChanged("Elecvisibility");
            }
        }

        private t_sale_detail_Model m_CurrentDetail;
        public t_sale_detail_Model CurrentDetail
        {
            get { return m_CurrentDetail; }
            set
            {
                m_CurrentDetail = value;
                // Only in list mode (IsListMode "1") does choosing a detail drive the IsSelected
                // flags: LmSelectAllfalse runs first, then the new detail is flagged. Assigning
                // null leaves the flags untouched, and in other modes IsSelected is not changed.
                // Program.systemParam must be non-null here; unlike the m_IsFuzzyQuery
                // initializer, this line does not check it.
                if (Program.systemParam.IsListMode == "1")
                {
                    if (CurrentDetail != null)
                    {
                        LmSelectAllfalse();
                        CurrentDetail.IsSelected = true;
                    }
                }
                RaisePropertyChanged("CurrentDetail");
            }
        }

        public ObservableCollection<NGBarbtModels> NGBarbtList
        {
            get { return m_NGBarbtList; }
            set
            {
                m_NGBarbtList = value;
                RaisePropertyChanged("NGBarbtList");
            }
        }

        public Visibility ReturnBtVisisber
        {
            get
            {
                // Reading the visibility also syncs ReturnBtColor's backing field. Collapsed maps
                // to "0" and Visible to "1", Hidden changes nothing, and a color already set to
                // "2" is left alone. The field is written without notification, so the color
                // follows the visibility only when this getter runs.
                if (m_ReturnBtColor != "2")
                {
                    if (m_ReturnBtVisisber == Visibility.Collapsed)
                        m_ReturnBtColor = "0";
                    else if (m_ReturnBtVisisber == Visibility.Visible)
                        m_ReturnBtColor = "1";
                }
                return m_ReturnBtVisisber;
            }
            set
            {
                m_ReturnBtVisisber = value;
                RaisePropertyChanged("ReturnBtVisisber");
                // ReturnBtColor is raised after ReturnBtVisisber so that listeners re-read the
                // color this property's getter derives.
                RaisePropertyChanged("ReturnBtColor");
            }
        }

        /// <summary>
        /// Assigning "2" pins the color: the ReturnBtVisisber getter stops overwriting it until a
        /// different value is assigned.
        /// </summary>
        public string ReturnBtColor
        {
            get { return m_ReturnBtColor; }
            set
            {
                m_ReturnBtColor = value;
                RaisePropertyChanged("ReturnBtColor");
            }
        }

        public string PayButtonStyle
        {
            get { return m_PayButtonStyle; }
            set
            {
                m_PayButtonStyle = value;
                RaisePropertyChanged("PayButtonStyle");
            }
        }

        //金额栏是否显示
        public Visibility IsAMweightVisibility
        {
            get { return m_IsAMweightVisibility; }
            set
            {
                m_IsAMweightVisibility = value;
                RaisePropertyChanged("IsAMweightVisibility");
                // TopWeighHeigh has no input of its own and its getter derives the height from
                // this visibility, so it is re-raised here.
                RaisePropertyChanged("TopWeighHeigh");
            }
        }

        //副屏金额栏是否显示
        public Visibility IsDeputyweightVisibility
        {
            get { return m_IsDeputyweightVisibility; }
            set
            {
                m_IsDeputyweightVisibility = value;
                RaisePropertyChanged("IsDeputyweightVisibility");
                RaisePropertyChanged("TopDeputyWeighHeigh");
            }
        }

        public int TopWeighJXHeigh
        {
            get
            {
                // Recomputed from IsAMweightVisibility on every read: 0 when Collapsed, 4
                // otherwise (Visible or Hidden). A value given to the setter lasts only until the
                // next read.
                if (m_IsAMweightVisibility == Visibility.Collapsed)
                    m_TopWeighJXHeigh = 0;
                else
                    m_TopWeighJXHeigh = 4;
                return m_TopWeighJXHeigh;
            }
            set
            {
                m_TopWeighJXHeigh = value;
                RaisePropertyChanged("TopWeighJXHeigh");
            }
        }

        //金额栏高度
        public int TopWeighHeigh
        {
            get
            {
                // 56 when the amount bar is Collapsed and 107 otherwise, including Hidden. As with
                // TopWeighJXHeigh, a value assigned through the setter is replaced on the next
                // read.
                if (m_IsAMweightVisibility == Visibility.Collapsed)
                    m_TopWeighHeigh = 56;
                else
                    m_TopWeighHeigh = 107;
                return m_TopWeighHeigh;
            }
            set
            {
                m_TopWeighHeigh = value;
                RaisePropertyChanged("TopWeighHeigh");
            }
        }

        public int TopDeputyWeighWidth
        {
            get
            {
                // The width comes from DeputyProductWidth only when ShowGoodsListFlag is "1", and
                // is 0 otherwise. Int32.Parse throws on a blank or non-numeric width. The setter
                // stores a value without notifying, and the getter discards it on the next read.
                if (Program.sysCashBoxScreenParam.ShowGoodsListFlag == "1")
                    m_TopDeputyWeighWidth = Int32.Parse(Program.sysCashBoxScreenParam.DeputyProductWidth);
                else
                    m_TopDeputyWeighWidth = 0;
                return m_TopDeputyWeighWidth;
            }
            set
            {
                m_TopDeputyWeighWidth = value;
            }
        }

        //副屏金额栏高度
        public int TopDeputyWeighHeigh
        {
            get
            {
                // 0 when the deputy amount bar is Collapsed and 40 otherwise.
                // IsDeputyweightVisibility's setter re-raises this property so bindings read the
                // new height.
                if (m_IsDeputyweightVisibility == Visibility.Collapsed)
                    m_TopDeputyWeighHeigh = 0;
                else
                    m_TopDeputyWeighHeigh = 40;
                return m_TopDeputyWeighHeigh;
            }
            set
            {
                m_TopDeputyWeighHeigh = value;
                RaisePropertyChanged("TopDeputyWeighHeigh");
            }
        }

        private string m_DateTimeShorttimeText;
        public string DateTimeShorttimeText
        {
            get { return m_DateTimeShorttimeText; }
            set
            {
                m_DateTimeShorttimeText = value;
                RaisePropertyChanged("DateTimeShorttimeText");
            }
        }

        private string m_DateTimeShortDateText;
        public string DateTimeShortDateText
        {
            get { return m_DateTimeShortDateText; }
            set
            {
                m_DateTimeShortDateText = value;
                RaisePropertyChanged("DateTimeShortDateText");
            }
        }

        private string m_DateTimeWeekText;
        public string DateTimeWeekText
        {
            get { return m_DateTimeWeekText; }
            set
            {
                m_DateTimeWeekText = value;
                RaisePropertyChanged("DateTimeWeekText");
            }
        }

        private MemberInfoModel m_MemberInfo;
        public MemberInfoModel MemberInfo
        {
            get { return m_MemberInfo; }
            set
            {
                m_MemberInfo = value;
                RaisePropertyChanged("MemberInfo");
                // VipInfoVisibility follows MemberInfo: Visible when a member is set and Collapsed
                // for null. MemberInfo is announced before the visibility changes, and the early
                // return keeps the Collapsed assignment from running after Visible.
                if (m_MemberInfo != null)
                {
                    VipInfoVisibility = Visibility.Visible;
                    return;
                }
                VipInfoVisibility = Visibility.Collapsed;
            }
        }

        public DataTable DTlist
        {
            get { return m_DTlist; }
            set
            {
                m_DTlist = value;
                RaisePropertyChanged("DTlist");
            }
        }

        //挂单
        public Visibility SelectGridVisibility
        {
            get { return m_SelectGridVisibility; }
            set
            {
                m_SelectGridVisibility = value;
                RaisePropertyChanged("SelectGridVisibility");
            }
        }

        //排队
        public Visibility LMGridVisibility
        {
            get { return m_LMGridVisibility; }
            set
            {
                m_LMGridVisibility = value;
                RaisePropertyChanged("LMGridVisibility");
            }
        }

        public t_sale_detail_Model LMselectModel
        {
            get
            {
                // Here the getter, not the setter, updates selection. Every read calls
                // LmSelectAllfalse and flags the stored model as selected, so each binding refresh
                // reapplies the flag. A null model leaves the flags unchanged.
                if (m_LMselectModel != null)
                {
                    LmSelectAllfalse();
                    m_LMselectModel.IsSelected = true;
                }
                return m_LMselectModel;
            }
            set
            {
                m_LMselectModel = value;
                RaisePropertyChanged("LMselectModel");
            }
        }

        public Visibility GDbtVisibility
        {
            get { return m_GDbtVisibility; }
            set
            {
                m_GDbtVisibility = value;
                RaisePropertyChanged("GDbtVisibility");
            }
        }

        public Visibility QDbtVisibility
        {
            get { return m_QDbtVisibility; }
            set
            {
                m_QDbtVisibility = value;
                RaisePropertyChanged("QDbtVisibility");
            }
        }

        public Visibility ReturnbtVisibility
        {
            get { return m_ReturnbtVisibility; }
            set
            {
                m_ReturnbtVisibility = value;
                RaisePropertyChanged("ReturnbtVisibility");
            }
        }

        public Visibility GetBillbtVisibility
        {
            get { return m_GetBillbtVisibility; }
            set
            {
                m_GetBillbtVisibility = value;
                RaisePropertyChanged("GetBillbtVisibility");
            }
        }

        public int GDCount
        {
            get { return m_GDCount; }
            set
            {
                m_GDCount = value;
                RaisePropertyChanged("GDCount");
            }
        }

        public sys_user_Model WholeSalesClerk
        {
            get { return m_WholeSalesClerk; }
            set
            {
                m_WholeSalesClerk = value;
                RaisePropertyChanged("WholeSalesClerk");
            }
        }

        public virtual string storename
        {
            get { return m_storename; }
            set
            {
                m_storename = value;
                RaisePropertyChanged("storename");
            }
        }

        private t_sale_detail_Model CurrentSelProduct;

        /// <summary>
        /// Public field rather than a notifying property, so bindings are not told when it changes.
        /// </summary>
        public tradetype EnumTradeType;

        private int BWUpdateDataCount;

        private bool m_lmShowKbPopup;

        private Boolean m_NGBarMorePopOpen = false;

        private Boolean m_ShowKbPopup = false;

        private Double m_MorePopHeight = 225;

        private Double m_MorePopWidth = 698;

        private Visibility m_NGBarMoreBtVisibility = Visibility.Collapsed;


        //手工选货，左侧商品，显示键盘：关键字检索-

        private Boolean m_IsFuzzyQuery = Program.systemParam == null ? false : Program.systemParam.FuzzyQueryParaNew == "1";


        private Boolean m_IsWholeSalesClerk;

        private Boolean m_IsSalesClerk;

        private Visibility m_ZLvisible;

        private Visibility m_payButtonVisibility;//完成结算按钮

        public Boolean IsAfterSetRefreshUI = false;

        private Boolean m_NGBarMallSelected = false;

        private Boolean m_MallOrderFlash = false;

        private sys_store_Model m_DeputyEvaluateStoreInfo; 

        public Boolean operTakeBill = false;//取单操作


        /// <summary>
        /// Starts null; no port exists until one is assigned, so any use must check for null first.
        /// </summary>
        private SerialPort ICDishserialPort = null;
        private DataTable m_DTlist;
        private Boolean boolCtrlComData = true;
        private Boolean ib_OpenPort = false;  // 已打开端口
        private Boolean ib_ClosePort = true;  // 未打开端口
        public int iWriteSuccNums = 0;  //写号码成功次数
        private t_sale_detail_Model m_LMselectModel;
        private Boolean keyboardIsCliked = false;

        private Visibility m_ReturnbtVisibility;

        private int m_GDCount;

        private sys_user_Model m_WholeSalesClerk;

        private TelriVo.UI.ElecWeightPrn TmpElecWeightPrn;
        private String m_storename;

        private String m_WholeDiscountstext;

        private Boolean CurrSelectFirst = false;

        /// <summary>
        /// 是否获取到稳定重量 false:不稳定,获取无效时用上次的保存值得标志  true:稳定值
        /// </summary>
        private Boolean bGetStableWeight = false;

        /// <summary>
        /// 是否加载配置了获取稳定值 false:不稳定,获取无效时用上次的保存值得标志  true:稳定值
        /// </summary>
        private Boolean bAddGetStableWeight = false;

        /// <summary>
        /// Parsed from app.config while the object is being constructed. A missing key passes null
        /// to Boolean.Parse, which throws ArgumentNullException. Text other than true or false
        /// (case-insensitive, surrounding whitespace allowed) throws FormatException. Either way
        /// the view model cannot be created.
        /// </summary>
        private Boolean bOpenWeightCountDown = Boolean.Parse(ConfigurationManager.AppSettings["bOpenWeightCountDown"]);
        private string m_machno;
        private string m_Operatorname;

        /// <summary>
        /// These workers are null until created and wired. A BackgroundWorker runs DoWork on a
        /// thread-pool thread and raises RunWorkerCompleted through the synchronization context of
        /// the thread that started it.
        /// </summary>
        private BackgroundWorker UpLoadBWorker;
        private BackgroundWorker UpLogWorker;
        private BackgroundWorker PrnAppLabelBWorker;
        private BackgroundWorker VDMWorker;

        /// <summary>
        /// Set once at construction to the time from CommBusiness.GetDateTimeNow, formatted as
        /// yyyy-MM-dd HH:mm:ss with a 24-hour clock. The fixed-width text sorts chronologically
        /// when compared ordinally.
        /// </summary>
        private string m_LastRabbitReceiveDate = CommBusiness.GetDateTimeNow().ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// Read during construction. A missing key makes AppSettings return null, so the ToString
        /// call throws NullReferenceException, and non-integer text makes Int32.Parse throw
        /// FormatException.
        /// </summary>
        public int RRDatetime = Int32.Parse(ConfigurationManager.AppSettings["RRDatetime"].ToString());

        private int m_IsOnlineByHand;

        int CloudVersion = 1;

        #endregion

        #region

        private Boolean isPaying = false;

        private Boolean weighting = false;//正在称重

        private t_pf_sell_master_Model PFSellMaster;

        private t_shop_allot_master_Model ShopAllotMaster;

        public PermissionResult ReturnPermission;

        public bool CancelTopMost = false;  //取消置顶状态

        public TelriVo.UI.Set winSet;

        private int OldNGBarCode;

        private BusunessResult overStockBusunessResult;

        #endregion

        #region   委托

        /// <summary>
        /// 委托成功结果
        /// </summary>
        public Action _ActionDo = null;

        /// <summary>
        /// 委托方法
        /// </summary>
        public Action _ActionPagecontrolInit = null;


        #endregion
    }
}
