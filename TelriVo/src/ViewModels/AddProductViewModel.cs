/*
 * Builds a new product record from a scanned barcode for a quick-add dialog. The constructor seeds
 * the product with the barcode, loads category and unit lists, and restores the last remembered
 * category. When online, it starts a background lookup that fills in name, unit, size, origin and
 * prices from a remote goods service. On confirm, the form runs a chain of field checks, then
 * sends the product to the server. On success, it writes the returned record into the local
 * product table and closes with the OK result.
 */
using TelriVo.CommControls.CMessageBox;
using SeviceLayer;
using System;
using System.Linq;
using System.Collections.Generic;
using Models.DBModels;
using SeviceLayer.InterfaceService;
using Newtonsoft.Json;
using ComBusinessLayer.BaseBusiness;
using System.Xml;
using Models.Commands;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace TelriVo.ViewModels
{
    public class AddProductViewModel : BaseViewModel
    {
        /// <summary>
        /// Bound product being edited; its setter raises change notification, so replacing the
        /// whole object after a save refreshes every bound field.
        /// </summary>
        public Models.DBModels.t_bi_product_Model Product
        {
            get
            {
                return m_Product;
            }
            set
            {
                m_Product = value;
                RaisePropertyChanged("Product");
            }
        }


        /// <summary>
        /// Category choices exposed as objects for binding; filled once in the constructor from
        /// productTypeList.
        /// </summary>
        public ObservableCollection<object> ProductTypeList
        {
            get
            {
                return m_ProductTypeList;
            }
            set
            {
                m_ProductTypeList = value;
                RaisePropertyChanged("ProductTypeList");
            }
        }

        public ObservableCollection<object> ProductUnitList
        {
            get
            {
                return m_ProductUnitList;
            }
            set
            {
                m_ProductUnitList = value;
                RaisePropertyChanged("ProductUnitList");
            }
        }


        /// <summary>
        /// Colour/size mode read from CommBusiness in the constructor; starts as "0" until then.
        /// </summary>
        public string ColorSizeFlag
        {
            get { return m_ColorSizeFlag; }
            set
            {
                m_ColorSizeFlag = value;
                RaisePropertyChanged("ColorSizeFlag");
            }
        }


        private Models.DBModels.t_bi_product_Model m_Product;

        /// <summary>
        /// Typed copy of the category list, kept so oKCommand can look up a category name by
        /// typeid.
        /// </summary>
        private List<t_bi_type_Model> productTypeList;
        private List<t_bi_unit_Model> UnitList;
        private ObservableCollection<object> m_ProductTypeList = new ObservableCollection<object>();
        private ObservableCollection<object> m_ProductUnitList = new ObservableCollection<object>();

        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public string memorytypeid { get; set; }
        private string m_ColorSizeFlag = "0";

        /// <summary>
        /// Callback supplied by the view, run after a successful background lookup so input focus
        /// can move on once the name is filled.
        /// </summary>
        public System.Action actSetTxtInputFocusExe;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="close"></param>
        /// <param name="okclose"></param>
        /// <param name="barcode"></param>
        public AddProductViewModel(Action close, Action okclose,String barcode, System.Action actSetTxtInputFocus)
        {
            // Commands are bound before any data loads, so the buttons exist even if a later
            // constructor step throws.
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(oKCommand);

            _closeAction = close;
            _OkcloseAction = okclose;
            this.ColorSizeFlag = CommBusiness.GetColorSizeFlag();
            // The product must exist and carry the barcode before the background lookup starts,
            // because AutoGetGoodsName reads Product.barcode.
            this.Product = new t_bi_product_Model();
            this.Product.barcode = barcode;
            actSetTxtInputFocusExe = actSetTxtInputFocus;

            if (Program.systemParam.IsOnline)
            {
                // BeginInvoke runs AutoGetGoodsName on a thread-pool thread while the constructor
                // goes on loading lists; completion is handled in AutoGetGoodsNameCallBack.
                DelegaetGetGoodsName delAutoGet = new DelegaetGetGoodsName(AutoGetGoodsName);
                delAutoGet.BeginInvoke(new AsyncCallback(AutoGetGoodsNameCallBack), null);
            }

            productTypeList = productBusiness.QueryProductSubTypeAll();
            ProductTypeList = productTypeList.ToObservableCollection<object>();

            UnitList = productBusiness.QueryUnitAll();
            ProductUnitList = UnitList.ToObservableCollection<object>();
            //获取记忆的商品分类参数
            this.memorytypeid = DBBusiness.GetmemoryERAtypeidParameter();
            Product.typeid = String.IsNullOrWhiteSpace(memorytypeid) ? Product.typeid : memorytypeid;
        }

        private delegate void DelegaetGetGoodsName();

        /// <summary>
        /// Completes the asynchronous lookup started in the constructor, running on the worker
        /// thread when the lookup ends.
        /// </summary>
        private void AutoGetGoodsNameCallBack(IAsyncResult result)
        {
            // The IAsyncResult from a delegate BeginInvoke is a remoting AsyncResult, which gives
            // back the delegate instance needed to call EndInvoke.
            DelegaetGetGoodsName delAutoGet = (DelegaetGetGoodsName)((System.Runtime.Remoting.Messaging.AsyncResult)result).AsyncDelegate;
            try
            {
                // EndInvoke rethrows any exception from AutoGetGoodsName, such as a failed decimal
                // conversion of a price, so it is logged here and focus is left alone.
                delAutoGet.EndInvoke(result);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("快速建档自动获取商品档案异常:" + ex.ToString());
                return;
            }
            // Focus moves only when the lookup produced a non-blank name.
            if (Product != null && !string.IsNullOrWhiteSpace(Product.name))
            {
                //设置焦点
                actSetTxtInputFocusExe();
            }
        }



        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(Object obj)
        {
            Log4NetService.NotesToFile("取消 扫码快速建档");
            this.BaseClose();
        }
        /// <summary>
        ///  确定
        /// </summary>
        /// <param name="obj"></param>
        private void oKCommand(Object obj)
        {
            //验证数据有效性，例如：商品条码为空 提示【红色的】
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            if (String.IsNullOrWhiteSpace(Product.barcode))
            {
                CMessageBox.Show(Constants.ProductBarcodeEmptyWarning);
                return;
            }
            // The barcode is trimmed before the length test, so surrounding spaces neither count
            // toward the 20-character limit nor get saved.
            Product.barcode = Product.barcode.Trim();
            if (Product.barcode.Length > 20)
            {
                CMessageBox.Show("商品条码长度不能超过20");
                return;
            }

            if (String.IsNullOrWhiteSpace(Product.name))
            {
                CMessageBox.Show(Constants.ProductNameEmptyWarning);
                return;
            }
            if (Product.name.Length > 20)
            {
                CMessageBox.Show("商品名称不能超过20个汉字");
                return;
            }

            if (String.IsNullOrWhiteSpace(Product.typeid))
            {
                CMessageBox.Show(Constants.ProductTypeEmptyWarning);
                return;
            }
            // Resolves typename from the loaded category list; if typeid matches no entry,
            // typename keeps whatever value it already had.
            var type = productTypeList.FirstOrDefault(c => c.typeid==Product.typeid);
            if (type != null)
            {
                Product.typename = type.name;
            }
            // Sell price must be above zero; a price of 0 is rejected just like a negative one.
            if (Product.sellprice <= 0)
            {
                CMessageBox.Show(Constants.AddGoodsMissSellPrice);
                return;
            }
            if (Product.sellprice > Constants.MaxPriceNumber)
            {
                CMessageBox.Show("零售价不能超过" + Constants.MaxPriceNumber);
                return;
            }
            if (Product.inprice != null && Product.inprice > Constants.MaxPriceNumber)
            {
                CMessageBox.Show("进价不能超过" + Constants.MaxPriceNumber);
                return;
            }
            if (Product.mprice1 != null && Product.mprice1 > Constants.MaxPriceNumber && Product.mprice1!=null)
            {
                CMessageBox.Show("会员价不能超过" + Constants.MaxPriceNumber);
                return;
            }
            // A sell price below the purchase price is allowed only if the user answers Yes; any
            // other answer cancels the save.
            if (Product.sellprice < Product.inprice && Product.inprice!=null)
            {
                if (CMessageBox.Show(Constants.SellPriceLowerInPrice, CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
            }

            if (!string.IsNullOrWhiteSpace(Product.unit) && Product.unit.Length > 4)
            {
                CMessageBox.Show("商品单位不能超过4个汉字");
                return;
            }

            if (!string.IsNullOrWhiteSpace(Product.size) && Product.size.Length > 8)
            {
                CMessageBox.Show("商品规格长度不能超过8个字符");
                return;
            }

            if (!string.IsNullOrWhiteSpace(Product.home) && Product.home.Length > 20)
            {
                CMessageBox.Show("商品产地长度不能超过20个汉字");
                return;
            }

            // Opening stock is checked by absolute value, so a negative quantity is held to the
            // same limit as a positive one.
            if (Product.initstorage != 0 && Math.Abs(Product.initstorage) > Constants.MaxPriceNumber)
            {
                CMessageBox.Show("其初库存不能超过" + Constants.MaxPriceNumber);
                return;
            }
            //默认自采
            Product.vendorid = "00000000000000000000";
            Product.vendorname = "店内自采";
            //生成助记信息
            Product.helpcode = CommBusiness.GetChineseSpell(Product.name);

            // A negative result means AddProduct has already shown and logged the failure, so the
            // dialog stays open for correction.
            if (AddProduct() < 0)
            {
                return;
            }

            this.BaseOkClose();
        }


        /// <summary>
        /// Stamps server-side fields onto Product, sends it through FastAddProduct, and mirrors the
        /// returned record locally. Returns 1 on success and -1 on any failure or exception.
        /// </summary>
        private int AddProduct()
        {
            try
            {
                // A fresh primary id is generated on every call, so each retry after a failure
                // submits under a new id.
                this.Product.productid = CommBusiness.GetVarcharPrimaryID();
                this.Product.spid = CommBusiness.GetSPID();

                Product.vendorid = "00000000000000000000";
                Product.vendorname = "店内自采";

                this.Product.createtime = CommBusiness.GetDateTimeNow();
                this.Product.updatetime = CommBusiness.GetDateTimeNow();
                this.Product.operid = Program.systemParam.SysUserModel.userid;
                this.Product.opername = Program.systemParam.SysUserModel.name;
                this.Product.itemstatus = 0;
                this.Product.dscflag = 1;
                this.Product.changepriceflag = 1;
                this.Product.presentflag = 1;
                this.Product.pointtype = 1;

                BusunessResult bResult = productBusiness.FastAddProduct(Product);
                if (!bResult.Success)
                {
                    CMessageBox.Show(bResult.Message);
                    Log4NetService.NotesToFile("扫码快速建档失败，" + bResult.Message);
                    return -1;
                }
                // The server's returned model replaces the edited one, so the local copy and the
                // later log line use the server's values.
                Product = (t_bi_product_Model)bResult.Data;

                var products = new List<t_bi_product_Model>();
                products.Add(Product);
                ComBusinessLayer.IBaseBusiness.IUpdateDataBusiness dbDal = new ComBusinessLayer.BaseBusiness.UpdateDataBusiness();
                // The saved product is written into the local t_bi_product table through
                // ReplaceDataAuto, so the new item is available locally without a separate sync.
                dbDal.ReplaceDataAuto< t_bi_product_Model>("t_bi_product",null, products);

                Log4NetService.NotesToFile("扫码快速建档成功 商品id【" + Product.productid + "】 商品条码【" + Product.barcode + "】 商品名称【" + Product.name + "】");
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("扫码快速建档AddProduct异常：" + ex.ToString());
                CMessageBox.Show(ex.Message);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Queries the remote goods service by barcode and copies any found fields onto Product.
        /// Network or parse failures are logged and leave Product as it was.
        /// </summary>
        private void AutoGetGoodsName()
        {
            string spid = CommBusiness.GetSPID().ToString();
            //regnum,标识就可以了,固定值为1
            string sRegnum = "1";
            //商品条码
            string sItemCode = Product.barcode;
            //条码类型默认传yzm就可以了
            string sBarcodeType = "yzm";
            string sBB = "";
            //创建时间
            DateTime dt1970 = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            DateTime dt2 = System.DateTime.Now;
            // Milliseconds since the epoch, measured from local midnight of 1970-01-01. For a
            // 13-digit count, Substring(0, 10) keeps the first ten digits, which equal the whole
            // seconds.
            long s = (long)Math.Round((dt2 - dt1970).TotalMilliseconds, MidpointRounding.AwayFromZero);
            string sut = s.ToString();
            sut = sut.Substring(0, 10);
            //sparm1
            string sparm1 = EncryptionUtils.Md5(spid);
            //sparm2
            string sparm2 = EncryptionUtils.Md5(sItemCode + sut);
            //sparm4,空
            string sparm4 = sBB;

            string url = Constants.GoodsInfoURI;

            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("sdogid", spid);
            dic.Add("regnum", sRegnum);
            dic.Add("barcode", sItemCode);
            dic.Add("sparm1", sparm1);
            dic.Add("sparm2", sparm2);
            dic.Add("sparm3", sut);
            dic.Add("sparm4", sparm4);
            dic.Add("barcodetype", sBarcodeType);

            string result = string.Empty;

            XmlDocument resultDoc = null;
            try
            {
                // A transport failure is only logged; resultDoc stays null and the method ends
                // without touching Product.
                resultDoc = HttpUtils.QueryGetWebService(url, dic);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("快速建档自动获取商品档案异常:"+ex.ToString());
            }
        
            if (resultDoc != null)
            {
                // The service returns JSON as the text content of the XML reply, so InnerText is
                // what gets parsed below.
                result = resultDoc.InnerText.Trim();
            }

            if (!string.IsNullOrEmpty(result))
            {
                Log4NetService.NotesToFile("快速建档条码[" + sItemCode + "], 自动获取商品信息：" + result);

                JObject jo = null;
                try
                {
                    // Malformed JSON leaves jo null, which skips the field copy below.
                    jo = (JObject)JsonConvert.DeserializeObject(result);
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("快速建档自动获取商品档案josn转换异常:" + ex.ToString());
                }
              
                // Only retcode "1" fills fields. The name is taken when present. Every other field is
                // taken only when it is present and not blank.
                if (jo != null && jo["retcode"] != null && jo["retcode"].ToString() == "1")
                {
                    // When item_name is present, it overwrites any name the user may already have
                    // typed, even if the value is blank.
                    Product.name = jo["item_name"] != null ? jo["item_name"].ToString() : Product.name;
                    if (jo["unit_no"] != null && !string.IsNullOrWhiteSpace(jo["unit_no"].ToString()))
                    {
                        Product.unit = jo["unit_no"].ToString();
                    }
                    if (jo["item_size"] != null && !string.IsNullOrWhiteSpace(jo["item_size"].ToString()))
                    {
                        Product.size = jo["item_size"].ToString();
                    }
                    if (jo["item_area"] != null && !string.IsNullOrWhiteSpace(jo["item_area"].ToString()))
                    {
                        Product.home = jo["item_area"].ToString();
                    }

                    if (jo["inprice"] != null && !string.IsNullOrWhiteSpace(jo["inprice"].ToString()))
                    {
                        // Convert.ToDecimal throws on non-numeric text; the exception reaches
                        // EndInvoke in the callback, and any fields set before it stay set.
                        Product.inprice = Convert.ToDecimal(jo["inprice"].ToString());
                    }

                    if (jo["sellprice"] != null && !string.IsNullOrWhiteSpace(jo["sellprice"].ToString()))
                    {
                        Product.sellprice = Convert.ToDecimal(jo["sellprice"].ToString());
                    }
                }
            }

            return;
        }

    }
}
