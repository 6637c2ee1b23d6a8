/*
 * Drives a two-tab dialog that creates a store replenishment request, made of one apply master
 * plus its detail lines. On tab 0 the business layer generates detail lines from stock upper or
 * lower limits, filtered by product type and supplier, and they are saved at once. On tab 1,
 * GetRepleBySaleCommand first loads sale-based suggestions into repleBySaleList and ShowPage shows
 * them six at a time. OK then saves only the rows marked IsSelected. Both save paths build their
 * header with NewApplyMaster and report results through CMessageBox. OKCommand calls BaseOkClose
 * only when the active tab's save does not return -1; CloseCommand closes without saving.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// View model for the replenishment dialog; the two callbacks passed to the constructor are
    /// kept in the inherited _closeAction and _OkcloseAction fields used when closing.
    /// </summary>
    public class BillShopApplyReplenishViewModel : BaseViewModel
    {
        #region Property

        /// <summary>
        /// Active tab; oKCommand treats 0 as the limit-based path and 1 as the sale-based path, and
        /// any other value saves nothing but still closes.
        /// </summary>
        private int m_TabSelectedIndex = 0;
        public int TabSelectedIndex
        {
            get { return m_TabSelectedIndex; }
            set
            {
                m_TabSelectedIndex = value;
                this.RaisePropertyChanged("TabSelectedIndex");
            }
        }
        /// <summary>
        /// Product type filter sent to GenApplyByMaxMinStock; the empty default equals the id of
        /// the blank entry appended to ShowTypeList.
        /// </summary>
        private string m_RepleTypeID = "";
        public string RepleTypeID
        {
            get { return m_RepleTypeID; }
            set
            {
                m_RepleTypeID = value;
                this.RaisePropertyChanged("RepleTypeID");
            }
        }
        /// <summary>
        /// Supplier filter sent to GenApplyByMaxMinStock; the empty default equals the id of the
        /// blank entry appended to ShowSupplierList.
        /// </summary>
        private string m_RepleSupplierID = "";
        public string RepleSupplierID
        {
            get { return m_RepleSupplierID; }
            set
            {
                m_RepleSupplierID = value;
                this.RaisePropertyChanged("RepleSupplierID");
            }
        }
        /// <summary>
        /// Takes the ids 1 or 2 from ShowUpperLowerList and is sent as a string to
        /// GenApplyByMaxMinStock.
        /// </summary>
        private int m_RepleUpperLowerFlag = 1;
        public int RepleUpperLowerFlag
        {
            get { return m_RepleUpperLowerFlag; }
            set
            {
                m_RepleUpperLowerFlag = value;
                this.RaisePropertyChanged("RepleUpperLowerFlag");
            }
        }
        /// <summary>
        /// Holds the supplier models followed by one anonymous blank entry, so the items are of
        /// mixed types and the collection is typed as object.
        /// </summary>
        private ObservableCollection<object> m_ShowSupplierList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowSupplierList
        {
            get { return m_ShowSupplierList; }
            set
            {
                m_ShowSupplierList = value;
                this.RaisePropertyChanged("ShowSupplierList");
            }
        }
        private ObservableCollection<object> m_ShowTypeList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowTypeList
        {
            get { return m_ShowTypeList; }
            set
            {
                m_ShowTypeList = value;
                this.RaisePropertyChanged("ShowTypeList");
            }
        }
        private ObservableCollection<object> m_ShowUpperLowerList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowUpperLowerList
        {
            get { return m_ShowUpperLowerList; }
            set
            {
                m_ShowUpperLowerList = value;
                this.RaisePropertyChanged("ShowUpperLowerList");
            }
        }
        /// <summary>
        /// Top-N count sent to GetSaleRepleProduct; getRepleBySaleCommand rejects zero or negative
        /// values before querying.
        /// </summary>
        private int m_RepleBySaleTop = 5;
        public int RepleBySaleTop
        {
            get { return m_RepleBySaleTop; }
            set
            {
                m_RepleBySaleTop = value;
                this.RaisePropertyChanged("RepleBySaleTop");
            }
        }
        /// <summary>
        /// Day count sent as a string to GetSaleRepleProduct; getRepleBySaleCommand refuses to
        /// query unless it is above zero.
        /// </summary>
        private int m_RepleByStockIn = 30;
        public int RepleByStockIn
        {
            get { return m_RepleByStockIn; }
            set
            {
                m_RepleByStockIn = value;
                this.RaisePropertyChanged("RepleByStockIn");
            }
        }
        /// <summary>
        /// The default DateTime value means "not set"; the constructor replaces it with today, and
        /// getRepleBySaleCommand refuses to query while either date still holds it.
        /// </summary>
        private DateTime m_TransStartDate = new DateTime();
        public DateTime TransStartDate
        {
            get { return m_TransStartDate; }
            set
            {
                m_TransStartDate = value;
                this.RaisePropertyChanged("TransStartDate");
            }
        }
        private DateTime m_TransEndDate = new DateTime();
        public DateTime TransEndDate
        {
            get { return m_TransEndDate; }
            set
            {
                m_TransEndDate = value;
                this.RaisePropertyChanged("TransEndDate");
            }
        }
        /// <summary>
        /// Id 1 to 4 from ShowCalcTypeList, sent as a string to GetSaleRepleProduct.
        /// </summary>
        private int m_RepleCalcType = 1;
        public int RepleCalcType
        {
            get { return m_RepleCalcType; }
            set
            {
                m_RepleCalcType = value;
                this.RaisePropertyChanged("RepleCalcType");
            }
        }
        private ObservableCollection<object> m_ShowCalcTypeList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowCalcTypeList
        {
            get { return m_ShowCalcTypeList; }
            set
            {
                m_ShowCalcTypeList = value;
                this.RaisePropertyChanged("ShowCalcTypeList");
            }
        }
        /// <summary>
        /// Full, unpaged result of the last sale query; RepleBySale scans this whole list, not just
        /// the visible page, for rows marked IsSelected.
        /// </summary>
        public List<RepleBySaleModel> repleBySaleList = new List<RepleBySaleModel>();
        private List<RepleBySaleModel> m_ShowRepleBySaleList;

        /// <summary>
        /// Current page slice of repleBySaleList, at most TransNum rows; ShowPage replaces it with
        /// a new list on every page change.
        /// </summary>
        public List<RepleBySaleModel> ShowRepleBySaleList
        {
            get
            {
                return m_ShowRepleBySaleList;
            }
            set
            {
                m_ShowRepleBySaleList = value;
                RaisePropertyChanged("ShowRepleBySaleList");
            }
        }
        private int m_repleTotalCount;

        /// <summary>
        /// Number of rows in repleBySaleList, refreshed by ShowPage.
        /// </summary>
        public int repleTotalCount
        {
            get
            {
                return m_repleTotalCount;
            }
            set
            {
                m_repleTotalCount = value;
                RaisePropertyChanged("repleTotalCount");
            }
        }
        private int m_repleCurrentPage;

        /// <summary>
        /// One-based number of the page shown; it stays 0 until the first successful query reaches
        /// ShowPage.
        /// </summary>
        public int repleCurrentPage
        {
            get
            {
                return m_repleCurrentPage;
            }
            set
            {
                m_repleCurrentPage = value;
                RaisePropertyChanged("repleCurrentPage");
            }
        }
        private int m_repleTotalPage;

        /// <summary>
        /// Page count derived by ShowPage from repleBySaleList.Count and TransNum.
        /// </summary>
        public int repleTotalPage
        {
            get
            {
                return m_repleTotalPage;
            }
            set
            {
                m_repleTotalPage = value;
                RaisePropertyChanged("repleTotalPage");
            }
        }
        
        /// <summary>
        /// Loaded once in the constructor from productBusiness and used to build the supplier and
        /// type picker sources.
        /// </summary>
        private List<t_supplier_info_Model> supplierList;
        private List<t_bi_type_Model> typeList;
        #endregion
        #region Command
        #region OKCommand
        public DelegateCommand OKCommand { get; set; }
        #endregion
        #region CloseCommand
        public DelegateCommand CloseCommand { get; set; }
        #endregion
        /// <summary>
        /// Loads sale-based suggestions for tab 1 and shows their first page; OK later saves
        /// whichever of them are selected.
        /// </summary>
        public DelegateCommand GetRepleBySaleCommand { get; set; }
        public DelegateCommand RepleUpPageCommand { get; set; }
        public DelegateCommand RepleDownPageCommand { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Wires the commands, keeps the close callbacks and fills the picker sources; product
        /// types and suppliers are queried through productBusiness, so construction calls the
        /// business layer before the dialog is shown.
        /// </summary>
        public BillShopApplyReplenishViewModel(Action closeAction, Action OkcloseAction)
        {
            #region command
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            GetRepleBySaleCommand = new DelegateCommand(getRepleBySaleCommand);
            RepleUpPageCommand = new DelegateCommand(repleUpPageCommand);
            RepleDownPageCommand = new DelegateCommand(repleDownPageCommand);
            #endregion


            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            //类别列表
            typeList = productBusiness.QueryProductTypeAll();
            // Adds a blank entry whose typeid is empty, so the picker has an item matching the
            // default RepleTypeID.
            ShowTypeList = BaseHelper.ToObservableCollection<object>(typeList);
            ShowTypeList.Add(new
            {
                typeid = "",
                name = ""
            });
            //供应商列表
            supplierList = productBusiness.GetvendorList();
            // Adds a blank entry whose supid is empty, so the picker has an item matching the
            // default RepleSupplierID.
            ShowSupplierList = BaseHelper.ToObservableCollection<object>(supplierList);
            ShowSupplierList.Add(new
            {
                supid = "",
                name = ""
            });
            // These ids 1 and 2 are the values RepleUpperLowerFlag can take; its default of 1
            // selects the first entry.
            ShowUpperLowerList = new ObservableCollection<object>
            {
               new {id=1,name="根据商品上限"},
               new {id=2,name="根据商品下限"},
            };

            // Both dates start at today's midnight, so the same-day range passes every date check
            // in getRepleBySaleCommand.
            TransStartDate = DateTime.Today;
            TransEndDate = DateTime.Today;

            // Four calculation formulas keyed 1 to 4; the chosen id reaches the server as
            // RepleCalcType.
            ShowCalcTypeList = new ObservableCollection<object>
            {
               new {id=1,name="采购周期 * 日均销量"},
               new {id=2,name="采购周期 * 日均销量 - 现库存"},
               new {id=3,name="采购周期 * 日均销量 - 现库存 + 下限"},
               new {id=4,name="采购周期 * 日均销量 - 现库存 + 上限"},
            };

        }
        #endregion

        #region method
        /// <summary>
        /// Rows per page of the sale list; ShowPage uses it for both the page count and the slice.
        /// </summary>
        private int TransNum = 6;//分页数量限制
        private void closeCommand(object obj)
        {
            BaseClose();
        }
        /// <summary>
        /// Runs the save for the active tab and returns with the dialog still open when that save
        /// gives -1, so the user can adjust input after the message.
        /// </summary>
        private void oKCommand(object obj)
        {
            switch (TabSelectedIndex)
            {
                case 0:
                    if (RepleByMaxMinStock() < 0)
                    {
                        return;
                    }
                    break;
                case 1:
                    if (RepleBySale() < 0)
                    {
                        return;
                    }
                    break;
            }
            BaseOkClose();
        }

        /// <summary>
        /// 按销售补货
        /// </summary>
        /// <param name="obj"></param>
        private void getRepleBySaleCommand(object obj)
        {
            // Checks run in order: online, days above zero, top count above zero, both dates set,
            // end not before start; the first failure shows its message and stops before any
            // query.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }

            if (RepleByStockIn <= 0)
            {
                CMessageBox.Show(Constants.RepleStockInDaysWarning, 0, "");
                return;
            }

            if (RepleBySaleTop <= 0)
            {
                CMessageBox.Show(Constants.RepleBySaleTopWarning, 0, "");
                return;
            }

            // new DateTime() is the "not set" value the date fields start with.
            if (TransStartDate == new DateTime())
            {
                CMessageBox.Show(Constants.StartTimeWarning, 0, "");
                return;
            }
            if (TransEndDate == new DateTime())
            {
                CMessageBox.Show(Constants.EndTimeWarning, 0, "");
                return;
            }


            // Equal dates pass, so a start and end both at today's midnight are accepted.
            if (TransEndDate < TransStartDate)
            {
                CMessageBox.Show(Constants.EndTimeLessThanStartTimeWarning, 0, "");
                return;
            }
            // The current store id is sent as a string, together with the date range, the day
            // count, the formula id and the top count.
            string sid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSID().ToString();
            BusunessResult returnModel = shopBillBusiness.GetSaleRepleProduct(sid, TransStartDate, TransEndDate, RepleByStockIn.ToString(), RepleCalcType.ToString(), RepleBySaleTop);
            if (!returnModel.Success)
            {
                CMessageBox.Show(returnModel.Message, 0, "");
                return;
            }
            // A successful result with null Data leaves the previous list and page untouched;
            // otherwise it replaces repleBySaleList and paging restarts at page 1.
            if (returnModel.Data != null)
            {

                repleBySaleList = (List<RepleBySaleModel>)returnModel.Data;
                ShowPage(1);
                
              
            }
        }

        /// <summary>
        /// 按上下限生成要货申请单
        /// </summary>
        /// <returns></returns>
        private int RepleByMaxMinStock()
        {
            // Returns 1 after a saved request and -1 on every stop; oKCommand reads -1 as "keep
            // the dialog open".
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return -1;
            }


            // The server generates the detail lines for the current store from the type and
            // supplier ids, which may be empty, and the upper/lower flag.
            BusunessResult returnModel = shopBillBusiness.GenApplyByMaxMinStock(ComBusinessLayer.BaseBusiness.CommBusiness.GetSID().ToString(), RepleTypeID, RepleSupplierID, RepleUpperLowerFlag.ToString());
            if (!returnModel.Success)
            {
                CMessageBox.Show(returnModel.Message, 0, "");
                return -1;
            }
            List<t_shop_apply_detail_Model> detailList = (List<t_shop_apply_detail_Model>)returnModel.Data;
            // An empty generated list shows the nothing-to-replenish message and saves nothing.
            if (detailList.Count <= 0)
            {
                CMessageBox.Show(Constants.NoProductNeedReple, 0, "");
                return -1;
            }

            // The header and the generated lines go to SaveApply together in a single call.
            t_shop_apply_master_Model master = NewApplyMaster();
            //插入数据库

            returnModel = shopBillBusiness.SaveApply(master, detailList);
            if (!returnModel.Success)
            {
                CMessageBox.Show(returnModel.Message, 0, "");
                return -1;
            }
            CMessageBox.ShowOK(Constants.SaveSuccessfully);
            return 1;
        }

        /// <summary>
        /// 按销售补货
        /// </summary>
        /// <returns></returns>
        private int RepleBySale()
        {
            // At least one row of repleBySaleList must be selected; before any query the list is
            // empty, so this stops with the select-first message.
            var select = repleBySaleList.FirstOrDefault(c => c.IsSelected);
            if (select == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst, 0, "");
                return -1;
            }
            // Built before the lines so that each line can copy master.billid into its mbillid.
            t_shop_apply_master_Model master = NewApplyMaster();
            //获取商品列表
            List<t_shop_apply_detail_Model> detailList = new List<t_shop_apply_detail_Model>();
            foreach (RepleBySaleModel model in repleBySaleList)
            {
                if (model.IsSelected)
                {
                    // Each selected suggestion becomes one line tagged with the current SID and
                    // SPID; amt is price times qty rounded to two decimals, e.g. 1.25 × 3 gives
                    // 3.75.
                    t_shop_apply_detail_Model detail = new t_shop_apply_detail_Model()
                    {
                        mbillid = master.billid,
                        sid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(),
                        spid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSPID(),
                        productid = model.productid,
                        productcode = model.productcode,
                        productname = model.productname,
                        productsize = model.productsize,
                        productunit = model.productunit,
                        price = model.price,
                        qty = model.qty,
                        amt = Math.Round(model.price * model.qty, 2)
                    };
                    detailList.Add(detail);
                }
            }
            // Same save call and messages as the limit-based path.
            BusunessResult returnModel = shopBillBusiness.SaveApply(master, detailList);
            if (!returnModel.Success)
            {
                CMessageBox.Show(returnModel.Message, 0, "");
                return -1;
            }
            CMessageBox.ShowOK(Constants.SaveSuccessfully);
            return 1;
        }

        /// <summary>
        /// New request header. The applying store is the current SID, the sending store is the
        /// SPID, and creator and time come from the logged-in user and CommBusiness.GetDateTimeNow().
        /// </summary>
        private t_shop_apply_master_Model NewApplyMaster()
        {
            // Reads SysUserModel fields directly, so a logged-in user must be set before either
            // save path runs.
            t_shop_apply_master_Model master = new t_shop_apply_master_Model()
            {
                createid = Program.systemParam.SysUserModel.userid,
                createname = Program.systemParam.SysUserModel.name,
                createtime = ComBusinessLayer.BaseBusiness.CommBusiness.GetDateTimeNow(),
                applysid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(),
                sendsid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSPID()
            };

            return master;
        }
        /// <summary>
        /// Goes back one page; it does nothing on page 1 or before any query, when the page is
        /// still 0.
        /// </summary>
        private void repleUpPageCommand(object obj)
        {
            if (repleCurrentPage > 1)
            {
                ShowPage(repleCurrentPage - 1);
            }
        }
        /// <summary>
        /// Goes forward while the current page is below the total; e.g. 13 rows give 3 pages, so
        /// from page 3 it does nothing.
        /// </summary>
        private void repleDownPageCommand(object obj)
        {
            if (repleCurrentPage < repleTotalPage)
            {
                ShowPage(repleCurrentPage + 1);
            }
        }
        /// <summary>
        /// Slices page n as Take(TransNum·n) then Skip(TransNum·(n−1)); e.g. 13 rows and page 3
        /// give Take(18), which yields all 13, then Skip(12), which leaves only the 13th row.
        /// </summary>
        private void ShowPage(int currentSize)
        {

            // Ceiling division: exact multiples give Count/TransNum pages and anything else one
            // more, e.g. 12 rows give 2 pages and 13 rows give 3.
            var size = (repleBySaleList.Count % this.TransNum == 0) ?
           ((repleBySaleList.Count) / this.TransNum) :
           ((repleBySaleList.Count) / this.TransNum + 1);
            ShowRepleBySaleList = repleBySaleList.Take(TransNum * currentSize).Skip(TransNum * (currentSize - 1)).ToList();
            repleTotalPage = size;
            repleCurrentPage = currentSize;
            repleTotalCount = repleBySaleList.Count;

        }
        #endregion
    }
}
