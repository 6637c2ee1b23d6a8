/*
 * Lets the user pick a production batch for a product, or type one in, before confirming. The
 * batch list either comes ready-made from the caller or from a stock query run asynchronously
 * through a delegate's BeginInvoke, with the result assigned to StockList in the callback. Typing
 * in the input box reruns that query filtered by InputCode and clears the current selection.
 * Selecting a row sets CurrentBatchTotalModel, which the OK command checks for expiry before
 * closing.
 */
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.Commands;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    public class BatchNoSelectViewModel : BaseViewModel
    {
        private bool m_ShowNumKeyboard;

        private ObservableCollection<t_kc_batch_total_Model> m_StockList;
        private string m_InputCode;
        /// <summary>
        /// Chosen batch: null until a row is selected and cleared whenever the input text changes.
        /// If the user confirms a typed batch, it is replaced by a new model whose batchno is the
        /// typed text.
        /// </summary>
        public t_kc_batch_total_Model CurrentBatchTotalModel;

        public bool ShowNumKeyboard
        {
            get { return m_ShowNumKeyboard; }
            set
            {
                m_ShowNumKeyboard = value;
                RaisePropertyChanged("ShowNumKeyboard");
            }
        }

        public ObservableCollection<t_kc_batch_total_Model> StockList
        {
            get { return m_StockList; }
            set
            {
                m_StockList = value;
                RaisePropertyChanged("StockList");
            }
        }

        public string InputCode
        {
            get { return m_InputCode; }
            set
            {
                m_InputCode = value;
                RaisePropertyChanged("InputCode");
            }
        }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }
        public DelegateCommand TagTextChangedCommand { get; set; }

        public DelegateCommand BtCloseCommand { get; set; }

        public DelegateCommand SelectionChangedCommand { get; set; }

        /// <summary>
        /// Product whose batches are queried; an empty value makes every query return nothing.
        /// </summary>
        private string batchProductID = "";

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="closeAction"></param>
        /// <param name="OkcloseAction"></param>
        /// <param name="batchList"></param>
        public BatchNoSelectViewModel(Action closeAction, Action OkcloseAction,string productid, List<t_kc_batch_total_Model> batchList)
        {          
            this.CloseCommand = new DelegateCommand(closeCommand);
            this.OKCommand = new DelegateCommand(oKCommand);
            this.ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);
            this.TagTextChangedCommand = new DelegateCommand(tagTextChangedCommand);
            this.BtCloseCommand = new DelegateCommand(BtClosecommand);
            this.SelectionChangedCommand = new DelegateCommand(selectionChangedCommand);
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
            batchProductID = productid;
            // A caller-supplied list is shown as is and no query runs, even when that list is
            // empty.
            if (batchList != null)
            {
                this.StockList = BaseHelper.ToObservableCollection(batchList);
                return;
            }

            // Runs searchBatch on a thread-pool thread; the callback calls EndInvoke and publishes
            // the result.
            SearchBatchHandler updcoll = new SearchBatchHandler(searchBatch);
            updcoll.BeginInvoke(new AsyncCallback(searchBatchAsyncCallBack), null);
        }

        private delegate List<t_kc_batch_total_Model> SearchBatchHandler();

        private List<t_kc_batch_total_Model> searchBatch()
        {
            if (string.IsNullOrWhiteSpace(batchProductID))
                return null;
            // InputCode narrows the query; at construction it has not been assigned yet.
            BusunessResult result = stockBusiness.QueryProductBatchStockList(batchProductID, InputCode);
            if (result.Success == false)
                return null;
            // Also yields null when Data is not a list of this model type.
            return result.Data as List<t_kc_batch_total_Model>;
        }

        private void searchBatchAsyncCallBack(IAsyncResult result)
        {
            // Recovers the delegate from the async result so EndInvoke can be called; an exception
            // thrown inside searchBatch is rethrown by EndInvoke.
            SearchBatchHandler d = ((System.Runtime.Remoting.Messaging.AsyncResult)result).AsyncDelegate as SearchBatchHandler;
            var list = d.EndInvoke(result);
            if (list == null)
            {
                // A failed query or a missing product empties the list instead of leaving stale
                // rows.
                this.StockList = null;
                return;
            }
            this.StockList = BaseHelper.ToObservableCollection(list);
        }

        private void closeCommand(object obj)
        {
            this.BaseClose();
        }

        private void oKCommand(object obj)
        {
            // With nothing selected, typed text can still be accepted after a Yes answer; with
            // neither a selection nor text, the user is told to choose first and the dialog stays
            // open.
            if(CurrentBatchTotalModel == null)
            {
                if (!string.IsNullOrWhiteSpace(InputCode))
                {
                    if (CMessageBox.Show("是否使用当前批次[" + InputCode + "]？", "生产批号", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                        return;
                    CurrentBatchTotalModel = new t_kc_batch_total_Model();
                    CurrentBatchTotalModel.batchno = InputCode;
                }
                else
                {
                    CommControls.CMessageBox.CMessageBox.Show(Constants.SelectBatchNoFirst);
                    return;
                }
            }
                // A missing date or the default DateTime value skips the expiry check entirely.
                if(CurrentBatchTotalModel.validdate != null  && CurrentBatchTotalModel.validdate != new DateTime())
                {
                    // Compared against today's date at midnight, so a batch valid until today
                    // passes, while one valid only until yesterday is refused and the dialog stays
                    // open.
                    if(CurrentBatchTotalModel.validdate < DateTime.Now.Date)
                    {
                        CMessageBox.Show("批次[" + CurrentBatchTotalModel.batchno 
                            + "]\r\n有效期至[" + CurrentBatchTotalModel.validdate.Value.ToString("yyyy-MM-dd") 
                            + "]\r\n该批次已过期");
                       return;
                    }
                }
            this.BaseOkClose();
        }

        private void chooseNumKeyboardCommand(object obj)
        {
            // Toggles the on-screen number keypad.
            this.ShowNumKeyboard = !this.ShowNumKeyboard;
        }

        /// <summary>
        /// 获取批次库存信息
        /// </summary>
        private void GetStockList()
        {
            // Synchronous form of the same query; unlike the async callback, a failed query here
            // leaves the current list in place.
            if (string.IsNullOrWhiteSpace(batchProductID))
                return;
            BusunessResult result = stockBusiness.QueryProductBatchStockList(batchProductID, InputCode);
            if (result.Success == false)
                return;
            this.StockList = BaseHelper.ToObservableCollection(result.Data as List<t_kc_batch_total_Model>);
        }

        private void tagTextChangedCommand(object obj)
        {
            // Each text change starts a separate query, and each callback assigns StockList when
            // its own query finishes.
            SearchBatchHandler updcoll = new SearchBatchHandler(searchBatch);
            updcoll.BeginInvoke(new AsyncCallback(searchBatchAsyncCallBack), null);
            // Clearing the selection keeps a row chosen under the old filter text from being
            // confirmed under the new one.
            this.CurrentBatchTotalModel = null;
        }

        private void BtClosecommand(object obj)
        {
            Button mybtn = obj as Button;
            if (mybtn != null)
            {
                // Both keypad buttons only hide the keypad; other buttons and non-button
                // parameters are ignored.
                if (mybtn.Name == "keyClose")
                {
                    this.ShowNumKeyboard = false;
                    return;
                }
                else if (mybtn.Name == "keyOk")
                {
                    this.ShowNumKeyboard = false;
                    return;
                }
            }
        }

        /// <summary>
        /// 列表项选择改变
        /// </summary>
        /// <param name="obj"></param>
        private void selectionChangedCommand(object obj)
        {
            // A null parameter, as when the selection is cleared, keeps the previous choice; a
            // non-batch object would fail the cast.
            if (obj != null)
            {
                this.CurrentBatchTotalModel = (t_kc_batch_total_Model)obj;
            }
        }

    }
}
