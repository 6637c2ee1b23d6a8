/*
 * Backs a dialog that searches saved replenishment requests and lets the user pick one. The query
 * sends the bill number, time range, receiving store id and status to the business layer. It then
 * replaces the master list, selects the first row and shows page 1 of that row's detail lines.
 * Changing the selected master clears the details and shows the new master's first page. Detail
 * lines are paged six at a time by ShowPage, which stores page numbers as strings. OK closes
 * through BaseOkClose only when a master row is selected, leaving SelectedShopApplyMaster set.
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
    /// 要货申请查询ViewModel
    /// </summary>
    public class BillShopApplySelectViewModel : BaseViewModel
    {
        #region 属性
        private ObservableCollection<t_shop_apply_master_Model> m_ShopApplyMasterList = new ObservableCollection<t_shop_apply_master_Model>();
        public ObservableCollection<t_shop_apply_master_Model> ShopApplyMasterList
        {
            get { return m_ShopApplyMasterList; }
            set
            {
                m_ShopApplyMasterList = value;
                this.RaisePropertyChanged("ShopApplyMasterList");
            }
        }
        private ObservableCollection<t_shop_apply_detail_Model> m_ShopApplyDetailList = new ObservableCollection<t_shop_apply_detail_Model>();
        public ObservableCollection<t_shop_apply_detail_Model> ShopApplyDetailList
        {
            get { return m_ShopApplyDetailList; }
            set
            {
                m_ShopApplyDetailList = value;
                this.RaisePropertyChanged("ShopApplyDetailList");
            }
        }
        /// <summary>
        /// Master row bound to the grid selection; ShowPage pages its DetailList, and OK requires
        /// it to be non-null.
        /// </summary>
        private t_shop_apply_master_Model m_SelectedShopApplyMaster;
        public t_shop_apply_master_Model SelectedShopApplyMaster
        {
            get { return m_SelectedShopApplyMaster; }
            set
            {
                m_SelectedShopApplyMaster = value;
                this.RaisePropertyChanged("SelectedShopApplyMaster");
            }
        }

        private DateTime m_StartTime = new DateTime();
        public DateTime StartTime
        {
            get { return m_StartTime; }
            set
            {
                m_StartTime = value;
                this.RaisePropertyChanged("StartTime");
            }
        }
        private DateTime m_EndTime = new DateTime();
        public DateTime EndTime
        {
            get { return m_EndTime; }
            set
            {
                m_EndTime = value;
                this.RaisePropertyChanged("EndTime");
            }
        }
        /// <summary>
        /// Defaults to 0, the id of the all-stores entry appended to StoreList, and is passed as-is
        /// to the query.
        /// </summary>
        private int m_inStoreID;//添加店铺ID 是receiveStore
        public int inStoreID
        {
            get { return m_inStoreID; }
            set
            {
                m_inStoreID = value;
                this.RaisePropertyChanged("inStoreID");
            }
        }

        private ObservableCollection<object> m_ShowStoreList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowStoreList
        {
            get { return m_ShowStoreList; }
            set
            {
                m_ShowStoreList = value;
                this.RaisePropertyChanged("ShowStoreList");
            }
        }
        private ObservableCollection<object> m_ShowStatusList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowStatusList
        {
            get { return m_ShowStatusList; }
            set
            {
                m_ShowStatusList = value;
                this.RaisePropertyChanged("ShowStatusList");
            }
        }
        /// <summary>
        /// Status filter taking the ids 0, 1 or 2 from ShowStatusList; it defaults to 0.
        /// </summary>
        private int m_Status;
        public int Status
        {
            get { return m_Status; }
            set
            {
                m_Status = value;
                this.RaisePropertyChanged("Status");
            }
        }
        /// <summary>
        /// Page numbers are kept as strings for binding and parsed with int.Parse by the page
        /// commands; "0" means no page has been shown yet.
        /// </summary>
        private string m_currentPage = "0";
        public virtual string currentPage
        {
            get
            {
                return m_currentPage;
            }
            set
            {
                m_currentPage = value;
                this.RaisePropertyChanged("currentPage");
            }
        }
        private string m_totalPage = "0";
        public virtual string totalPage
        {
            get
            {
                return m_totalPage;
            }
            set
            {
                m_totalPage = value;
                this.RaisePropertyChanged("totalPage");
            }
        }


        private string m_BillNo;
        /// <summary>
        /// 单号
        /// </summary>
        public virtual string BillNo
        {
            get
            {
                return m_BillNo;
            }
            set
            {
                m_BillNo = value;
                this.RaisePropertyChanged("BillNo");
            }
        }
        #endregion

        #region Command
        #region OKCommand
        public DelegateCommand OKCommand { get; set; }
        #endregion
        #region CloseCommand
        public DelegateCommand CloseCommand { get; set; }
        #endregion
        /// <summary>
        /// 查询要货申请单
        /// </summary>
        public DelegateCommand ShopApplyQueryCommand { get; set; }
        public DelegateCommand PageUpCommand { get; set; }
        public DelegateCommand PageDownCommand { get; set; }
        /// <summary>
        /// 要货申请单更改事件
        /// </summary>
        public DelegateCommand ShopApplyMasterSelectionChangedComand { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Stores returned by storeBusiness, plus one id-0 entry appended in the constructor.
        /// </summary>
        List<sys_store_Model> StoreList;
        public BillShopApplySelectViewModel(Action closeAction, Action OkcloseAction)
        {
            #region command
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            ShopApplyQueryCommand = new DelegateCommand(shopApplyQueryCommand);
            PageUpCommand = new DelegateCommand(PageUpcommand);
            PageDownCommand = new DelegateCommand(PageDowncommand);
            ShopApplyMasterSelectionChangedComand = new DelegateCommand(shopApplyMasterSelectionChangedComand);
            #endregion


            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;

            //查询所有门店
            StoreList = storeBusiness.QueryStoreList<sys_store_Model>();
            StoreList.Add(new sys_store_Model { id = 0, name = "全部门店" });//增加查全部门店
            // End is set to the last second of today and start to today's midnight, so the default
            // range covers exactly today.
            EndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            StartTime = DateTime.Today;
            ShowStoreList = BaseHelper.ToObservableCollection<object>(StoreList);
            ShowStatusList.Clear();
            ShowStatusList.Add(new
            {
                id = 0,
                name = "全部"
            });
            ShowStatusList.Add(new
            {
                id = 1,
                name = "未收货"
            });
            ShowStatusList.Add(new
            {
                id = 2,
                name = "部分收货"
            });

            // These defaults match the id-0 entries added to the store and status pickers.
            this.inStoreID = 0;
            this.Status = 0;
        }
        #endregion

        #region 
        /// <summary>
        /// Detail lines shown per page.
        /// </summary>
        public int Num = 6;//分页数量限制

        private void closeCommand(object obj)
        {
            BaseClose();
        }
        private void oKCommand(object obj)
        {

            // Without a selected master, OK shows a message and keeps the dialog open.
            if (this.SelectedShopApplyMaster == null)
            {
                CMessageBox.Show("请选择要货申请单", 0, "");
                return;
            }
            BaseOkClose();
        }

        /// <summary>
        /// 查询按钮（要货申请单查询）
        /// </summary>
        /// <param name="obj"></param>
        private void shopApplyQueryCommand(object obj)
        {
            // Runs with the current filters on each click; on failure the message is shown and the
            // previous lists stay as they were.
            BusunessResult ReturnModel = shopBillBusiness.GetAllotDetailByApply(this.BillNo, this.StartTime, this.EndTime, this.inStoreID, this.Status);
            if (!ReturnModel.Success)
            {
                CMessageBox.Show(ReturnModel.Message, 0, "");
                return;
            }

            // When rows come back, the first becomes the selection and its details are shown from
            // page 1.
            ShopApplyMasterList = BaseHelper.ToObservableCollection<t_shop_apply_master_Model>((List<t_shop_apply_master_Model>)ReturnModel.Data);
            //如果有数据 第一行时选中
            if (ShopApplyMasterList.Count > 0)
            {
                this.SelectedShopApplyMaster = ShopApplyMasterList[0];
                ShowPage(1);
            }
        }

        private void PageUpcommand(object obj)
        {
            // The stored page string is parsed here; before any page is shown it is "0", which
            // fails the check against 1.
            int i = int.Parse(this.currentPage);
            if (i > 1)
            {
                ShowPage(i - 1);
            }
        }

        private void PageDowncommand(object obj)
        {
            int i = int.Parse(this.currentPage);
            // Moves forward only while the parsed current page is below the parsed total.
            if (i < int.Parse(this.totalPage))
            {
                ShowPage(i + 1);
            }
        }
        /// <summary>
        /// Pages the selected master's DetailList with ceiling division and a Take/Skip slice, e.g.
        /// 7 lines give 2 pages and page 2 holds only the 7th line; with no selection nothing
        /// changes.
        /// </summary>
        private void ShowPage(int currentSize)
        {
            if (SelectedShopApplyMaster != null)
            {
                int count = SelectedShopApplyMaster.DetailList.Count;
                int pageCount = 0;
                if (count % this.Num == 0)
                {
                    pageCount = count / this.Num;
                }
                else
                {
                    pageCount = count / this.Num + 1;
                }
                this.ShopApplyDetailList = BaseHelper.ToObservableCollection(SelectedShopApplyMaster.DetailList.Take(this.Num * currentSize).Skip(this.Num * (currentSize - 1)));
                this.totalPage = pageCount.ToString();
                this.currentPage = currentSize.ToString();
            }
        }

        /// <summary>
        /// 要货申请单表格选中项改变事件
        /// </summary>
        /// <param name="obj"></param>
        private void shopApplyMasterSelectionChangedComand(object obj)
        {
            //清理ShopApplyDetailList下层绑定列表
            this.ShopApplyDetailList.Clear();
            //如果主表选中项不为空且有明细则显示第一页
            if (this.SelectedShopApplyMaster != null && SelectedShopApplyMaster.DetailList != null)
            {
                // The old lines are cleared before this check, so a master with no DetailList
                // shows an empty grid while totalPage and currentPage keep their previous values.
                ShowPage(1);
            }
        }
        #endregion
    }
}
