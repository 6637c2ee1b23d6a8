/*
 * Deletes every sale in a date range that contains one chosen product, first on the server and
 * then in the local database. A query resolves the product and counts the matching sales; OK runs
 * checks and confirmation, deletes the server data behind a wait dialog, and only on success
 * starts a background worker for the local work. The worker backs up the local data, then removes
 * the whole sale when it holds one product, or strips the product and trims the payments when it
 * holds several. Current counts processed sales against totalCount so the view can show progress
 * and a repeated OK can tell the run has finished.
 */
using Models.Commands;
using TelriVo.CommControls;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
namespace TelriVo.ViewModels
{
    /// <summary>
    /// 删除订单里含有指定商品的ViewModel
    /// </summary>
    public class DeleteSaleByProductViewModel : BaseViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="closeAction">关闭句柄</param>
        /// <param name="OkcloseAction">关闭句柄</param>
        public DeleteSaleByProductViewModel(Action closeAction, Action OkcloseAction)
        {
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            QueryCommand = new DelegateCommand(queryCommand);
            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            // EndTime must be set first: the StartTime setter compares against m_EndTime, which
            // would otherwise still be DateTime.MinValue, pushing today's start back to yesterday.
            EndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            StartTime = DateTime.Today;
            BWDelete = new System.ComponentModel.BackgroundWorker();
            BWDelete.WorkerSupportsCancellation = true;
            BWDelete.DoWork += BWDelete_DoWork;
            BWDelete.RunWorkerCompleted += BWDelete_RunWorkerCompleted;
        }

        #region 属性绑定

        /// <summary>
        /// 开始时间
        /// </summary>
        private DateTime m_StartTime = new DateTime();
        public DateTime StartTime
        {
            get
            {
                return m_StartTime;
            }
            set
            {
                m_StartTime = value;
                // A start later than the end is replaced with yesterday's midnight, not with the
                // end date; changing EndTime later does not recheck this.
                if (m_StartTime > m_EndTime)
                {
                    m_StartTime = DateTime.Today.AddDays(-1);
                }
                RaisePropertyChanged("StartTime");
            }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        private DateTime m_EndTime = new DateTime();
        public DateTime EndTime
        {
            get
            {
                return m_EndTime;
            }
            set
            {
                m_EndTime = value;
                // Moves the chosen end to 23:59:59 of the same day, so the range includes that
                // whole day.
                m_EndTime = Convert.ToDateTime(m_EndTime.ToString("yyyy-MM-dd 23:59:59"));
                RaisePropertyChanged("EndTime");
            }
        }

        private string m_ProductCode;

        public string ProductCode
        {
            get { return m_ProductCode; }
            set { m_ProductCode = value; RaisePropertyChanged("ProductCode"); }
        }

        private t_bi_product_Model m_SelectedProduct;

        public t_bi_product_Model SelectedProduct
        {
            get { return m_SelectedProduct; }
            set { m_SelectedProduct = value; RaisePropertyChanged("SelectedProduct"); }
        }

        private bool m_BQShowNumKeyboard;

        public bool BQShowNumKeyboard
        {
            get { return m_BQShowNumKeyboard; }
            set { m_BQShowNumKeyboard = value; RaisePropertyChanged("BQShowNumKeyboard"); }
        }

        private int m_Current;

        public int Current
        {
            get { return m_Current; }
            set
            {
                m_Current = value;
                RaisePropertyChanged("Current");
            }
        }

        private int m_totalCount;

        public int totalCount
        {
            get { return m_totalCount; }
            set
            {
                m_totalCount = value;
                RaisePropertyChanged("totalCount");
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 确定操作命令
        /// </summary>
        public DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// 取消操作命令
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 查找命令
        /// </summary>
        public DelegateCommand QueryCommand { get; set; }

        /// <summary>
        /// 选择数字键盘命令
        /// </summary>
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }

        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="obj"></param>
        private void closeCommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// 确定操作
        /// </summary>
        /// <param name="obj"></param>
        private void oKCommand(object obj)
        {
            // Commands are ignored while the local deletion runs, so StartTime, EndTime and
            // SelectedProduct stay fixed for the worker.
            if (BWDelete.IsBusy)
                return;
            // Current reaching totalCount means the last run handled as many sales as were
            // counted, so a second OK only reports completion; a fresh query resets both to 0.
            if (Current > 0 && Current == totalCount)
            {
                CMessageBox.Show("本次删除已完成", CMessageBoxButton.OK);
                return;
            }
            if (SelectedProduct == null)
            {
                CMessageBox.Show("请先查找商品", CMessageBoxButton.OK);
                return;
            }
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxButton.OK);
                return;
            }
            if (CMessageBox.Show("删除含此商品的订单数据？\r\n商品条码[" + SelectedProduct.barcode.Trim() + "]\r\n商品名称[" + SelectedProduct.name + "]", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                return;
            BusunessResult result = null;
            // The server call runs in the wait dialog's worker; result is read only after
            // ShowDialog returns.
            LoadingWait wait = new LoadingWait("删除服务器单据中，请稍等......");
            wait.BWAsyn.DoWork += (s, e) =>
            {
                result = masterDB.DeleteServerSaleByProductData(StartTime, EndTime, SelectedProduct.productid);
            };
            wait.RunBWAsyn();
            wait.ShowDialog();
            // A missing result and a failed one are handled the same way, falling back to a fixed
            // message when the server gives none, and the local data is then left untouched.
            if (result == null || !result.Success)
            {
                string message = result == null ? null : result.Message;
                if (string.IsNullOrWhiteSpace(message))
                    message = "服务器单据删除失败";
                CMessageBox.Show(message);
                return;
            }
            // The counters are reset only after the server deletion succeeds, just before the
            // local pass starts.
            ErrorCount = 0;
            Current = 0;
            if (!BWDelete.IsBusy)
                BWDelete.RunWorkerAsync();
        }

        /// <summary>
        /// 根据查询条件执行查询操作
        /// </summary>
        /// <param name="obj"></param>
        private void queryCommand(object obj)
        {
            if (BWDelete.IsBusy)
                return;
            if (string.IsNullOrWhiteSpace(ProductCode))
                return;
            // Cleared before the lookup so a failed search leaves no product from an earlier query
            // selected.
            SelectedProduct = null;
            t_bi_product_Model p = Program.zmmainVeiwModel.SearchProductByALL(ProductCode, false);
            if (p != null)
                SelectedProduct = p.DeepClone();
            // Counts are reset even when the search fails, so a completion state from an earlier
            // product cannot carry over.
            Current = 0;
            totalCount = 0;
            if (SelectedProduct != null)
            {
                totalCount = masterDB.GetDeleteSaleByProductCount(StartTime, EndTime, SelectedProduct.productid);
                // The code box is cleared only when a product is found, so an unmatched code stays
                // for correction.
                ProductCode = "";
            }
        }

        /// <summary>
        /// 选择数字键盘命令
        /// </summary>
        /// <param name="obj"></param>
        private void chooseNumKeyboardCommand(object obj)
        {
            BQShowNumKeyboard = !BQShowNumKeyboard;
        }

        #endregion

        #region 删除商品数据
        System.ComponentModel.BackgroundWorker BWDelete;
        System.Data.DataTable DeleteSales;
        /// <summary>
        /// Counts sales whose master update failed; it is reset by OK before each run and read by
        /// the completion handler.
        /// </summary>
        int ErrorCount = 0;
        private void BWDelete_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // e.Error carries any exception thrown in DoWork, which ends the pass early and is
            // shown instead of the summary.
            if (e.Error != null)
            {
                CMessageBox.Show(e.Error.Message);
                return;
            }
            // With failures the view stays open after the count is shown; only an error-free pass
            // shows success and closes.
            if (ErrorCount > 0)
            {
                CMessageBox.Show("删除结束\r\n有 " + ErrorCount.ToString() + " 条订单删除失败");
                return;
            }
            CMessageBox.ShowOK(Constants.DeleteSuccessfully, "");
            BaseClose();
        }

        private void BWDelete_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            upLogBusiness.BackupDB();
            DeleteSales = masterDB.GetDeleteSaleByProductData(StartTime, EndTime, SelectedProduct.productid);
            // Rows are re-read at run time rather than taken from the count made by the query, so
            // totalCount and the rows processed can differ.
            for (int i = 0; i < DeleteSales.Rows.Count; i++)
            {
                t_sale_master_Model saleMaster = productBusiness.DataRowToModel<t_sale_master_Model>(DeleteSales.Rows[i]);
                // A sale with more than one detail keeps its other items; one with a single detail
                // is removed outright.
                if (saleMaster.deailcount > 1)  //含有多个商品
                {
                    decimal roundamt = saleMaster.roundamt;
                    bool result = masterDB.UpdateMasterByDeleteSaleByProduct(saleMaster.saleid, roundamt);
                    // When the master update fails, the sale's payments and details are left alone
                    // and Current is not advanced, so the pass can end with Current below
                    // totalCount and OK remains usable.
                    if (!result)
                    {
                        ErrorCount++;
                        continue;
                    }
                    List<t_sale_payway_Model> salepayway = payBusiness.GetsalePaywaylistBysaleid<t_sale_payway_Model>(saleMaster.saleid);
                    foreach (var item in salepayway)
                    {
                        // roundamt is spread over the payments in list order: with 30 and payments
                        // of 20 and 50, the 20 is deleted, leaving 10, and the 50 is updated with
                        // 10, leaving -40, which ends the loop.
                        if ((item.payamt > roundamt))
                        {
                            payBusiness.UpdatePaywayByDeleteSaleByProduct(item.id, roundamt);
                        }
                        else
                        {
                            payBusiness.DeleteSalePayway(item.id);
                        }
                        roundamt -= item.payamt;
                        if (roundamt <= 0)
                            break;
                    }
                    // Detail rows are removed only after the master and payments have been
                    // handled.
                    detailBusiness.DeleteDetailsByProduct(saleMaster.saleid, SelectedProduct.productid);
                }
                else    //只含有一个商品，删除订单
                {
                    masterDB.DeleteSale(saleMaster.saleid);
                }
                // Runs on the worker thread, so the change notification for Current is raised from
                // that thread.
                Current++;
            }

        }
        #endregion
    }
}
