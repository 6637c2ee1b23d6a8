/*
 * Drives the price-adjustment bill screen: it queries bills by date range, operator and review
 * status, and shows the selected bill's detail rows. It also opens dialogs to create or edit
 * bills, deletes bills, prints them, and sends the products of reviewed bills to electronic
 * scales. The constructor wires the commands, loads the operator list and then calls MPInit to set
 * the filter defaults. MPQuerycommand replaces the bill list, picks the first bill and calls
 * MPMasterSelectionChangedcomand to rebuild the detail rows. The create, edit and delete commands
 * re-run that query after they succeed, and the print and scale commands work on SelectedMPMaster
 * and MPDetailList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Models.Commands;
using TelriVo.UI;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;
using TelriVo.CommControls.CMessageBox;
using Models.PrintModels;
using Models.DeviceModels;
using System.Windows;

namespace TelriVo.ViewModels
{
    public class BillMPViewModel : BaseViewModel
    {
        #region 字段

        /// <summary>
        /// Bill list bound to the grid; each query swaps in a whole new collection through the
        /// property setter instead of editing this one.
        /// </summary>
        ObservableCollection<t_mp_master_Model> m_MPMasterList = new ObservableCollection<t_mp_master_Model>();
        /// <summary>
        /// Detail rows of the selected bill, rebuilt by MPMasterSelectionChangedcomand and also
        /// read by the print and scale commands.
        /// </summary>
        ObservableCollection<t_mp_detail_Model> m_MPDetailList = new ObservableCollection<t_mp_detail_Model>();

        /// <summary>
        /// Both dates start at DateTime.MinValue until MPInit sets them.
        /// </summary>
        DateTime m_MPStartTime = new DateTime();
        DateTime m_MPEndTime = new DateTime();
        string m_MPCreateID = "";
        ObservableCollection<object> m_ShowUserList = new ObservableCollection<object>();
        ObservableCollection<object> m_ShowSignStatusList = new ObservableCollection<object>();
        #endregion

        #region 属性
        /// <summary>
        /// 调价单列表
        /// </summary>
        public ObservableCollection<t_mp_master_Model> MPMasterList
        {
            get { return m_MPMasterList; }
            set
            {
                m_MPMasterList = value;
                this.RaisePropertyChanged("MPMasterList");
            }
        }
        /// <summary>
        /// 调价单商品列表
        /// </summary>
        public ObservableCollection<t_mp_detail_Model> MPDetailList
        {
            get { return m_MPDetailList; }
            set
            {
                m_MPDetailList = value;
                this.RaisePropertyChanged("MPDetailList");
            }
        }
        /// <summary>
        /// Set either by UI binding or by MPQuerycommand; every bill command reads it as the bill
        /// to act on.
        /// </summary>
        t_mp_master_Model m_SelectedMPMaster;
        /// <summary>
        /// 选择的调价单
        /// </summary>
        public t_mp_master_Model SelectedMPMaster
        {
            get { return m_SelectedMPMaster; }
            set
            {
                m_SelectedMPMaster = value;
                this.RaisePropertyChanged("SelectedMPMaster");
            }
        }

      

        ObservableCollection<t_bi_product_Model> m_CurrProdDownList;

        /// <summary>
        /// Raises no change notification; ElecDownCommandEvent fills it and then hands the same
        /// collection to the main view model.
        /// </summary>
        public ObservableCollection<t_bi_product_Model> CurrProdDownList
        {
            get { return m_CurrProdDownList; }
            set { m_CurrProdDownList = value; }
        }

      
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime MPStartTime
        {
            get
            {
                // The getter corrects itself: when the start is after the end, the start is reset
                // to yesterday's midnight without raising a change notification. For example, with
                // end = today 23:59:59 and start = tomorrow, reading gives yesterday 00:00.
                // Because MPQuerycommand's own range check reads through this getter, its warning
                // only appears when the end is earlier than yesterday's midnight.
                if (m_MPStartTime > m_MPEndTime)
                {
                    m_MPStartTime = DateTime.Today.AddDays(-1);
                }

                return m_MPStartTime;
            }
            set
            {
                m_MPStartTime = value;
                this.RaisePropertyChanged("MPStartTime");
            }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime MPEndTime
        {
            get { return m_MPEndTime; }
            set
            {
                m_MPEndTime = value;
                this.RaisePropertyChanged("MPEndTime");
            }
        }

        /// <summary>
        /// 操作人
        /// </summary>
        public string MPCreateID
        {
            get { return m_MPCreateID; }
            set
            {
                m_MPCreateID = value;
                this.RaisePropertyChanged("MPCreateID");
            }
        }

        /// <summary>
        /// Review-status filter; -1, 0 and 1 match the ids of the entries MPInit puts in
        /// ShowSignStatusList.
        /// </summary>
        int m_MPStatus = 0;
        /// <summary>
        /// 审核状态
        /// </summary>
        public int MPStatus
        {
            get { return m_MPStatus; }
            set
            {
                m_MPStatus = value;
                this.RaisePropertyChanged("MPStatus");
            }
        }

        /// <summary>
        /// 操作人下拉选择列表
        /// </summary>
        public ObservableCollection<object> ShowUserList
        {
            get
            {
                return m_ShowUserList;
            }
            set
            {
                m_ShowUserList = value;
                this.RaisePropertyChanged("ShowUserList");
            }
        }

        /// <summary>
        /// 审核状态下拉选择列表
        /// </summary>
        public ObservableCollection<object> ShowSignStatusList
        {
            get
            {
                return m_ShowSignStatusList;
            }
            set
            {
                m_ShowSignStatusList = value;
                this.RaisePropertyChanged("ShowSignStatusList");
            }
        }

        bool m_ElecDownBool = false;
        public virtual bool ElecDownBool
        {
            get { return m_ElecDownBool; }
            set
            {
                m_ElecDownBool = value;
                this.RaisePropertyChanged("ElecDownBool");
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 查询命令
        /// </summary>
        public DelegateCommand MPQueryCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 调价单选择改变事件
        /// </summary>
        public DelegateCommand MPMasterSelectionChangedComand
        {
            get;
            set;
        }
        /// <summary>
        /// 按调价单下传到电子秤
        /// </summary>
        public DelegateCommand ElecDownCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 打印命令
        /// </summary>
        public DelegateCommand MPPrintCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 新单命令
        /// </summary>
        public DelegateCommand NewBillCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 编辑单命令
        /// </summary>
        public DelegateCommand EditBillCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 作废单命令
        /// </summary>
        public DelegateCommand DeleteBillCommand
        {
            get;
            set;
        }
     
        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get;
            set;
        }
        #endregion

        #region 构造函数
        public BillMPViewModel()
        {
            this.MPQueryCommand = new DelegateCommand(MPQuerycommand);
            this.MPMasterSelectionChangedComand = new DelegateCommand(MPMasterSelectionChangedcomand);
            this.NewBillCommand = new DelegateCommand(NewBillcommand);
            this.EditBillCommand = new DelegateCommand(EditBillcommand);
            this.ElecDownCommand = new DelegateCommand(ElecDownCommandEvent);
            this.DeleteBillCommand = new DelegateCommand(DeleteBillcommand);
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.MPPrintCommand = new DelegateCommand(MPPrintCommandEvent);
            // The scale-download flag is the inverse of the DigitalDownPromotePrice setting: "1"
            // turns it off, and any other value, including empty, turns it on.
            if (CommBusiness.sysElecParam.DigitalDownPromotePrice == "1")
            {
                ElecDownBool = false;
            }
            else
            {
                ElecDownBool = true;
            }
            // UserList must be loaded before MPInit, because MPInit copies it into ShowUserList.
            UserList = sysUserBusiness.GetUserListWithAll().ToList();
            MPInit();
        }
        #endregion

        #region 方法

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            // Closes the window first, then leaves the current business context through the shared
            // CommViewModel.
            BaseClose();
            CommViewModel.ExitBusiness();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        void MPInit()
        {
            // The end is the last second of today, for example today 23:59:59. It is set before
            // the start so that any read of MPStartTime after its change notification compares
            // against a real end. Otherwise it would compare against DateTime.MinValue and trip
            // the getter's reset to yesterday.
            MPEndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            MPStartTime = DateTime.Today;

            //获取收银员
            ShowUserList = UserList.ToObservableCollection<object>();
            MPCreateID = "0";

            // Clearing first keeps repeated calls from stacking duplicate entries; the entries are
            // anonymous objects exposing id and name.
            ShowSignStatusList.Clear();
            ShowSignStatusList.Add(new { id = -1, name = "全部" });
            ShowSignStatusList.Add(new { id = 0, name = "未审核" });
            ShowSignStatusList.Add(new { id = 1, name = "已审核" });
            // -1 selects the first entry as the initial status filter.
            MPStatus = -1;

        }

        List<sys_user_Model> UserList;
        /// <summary>
        /// 按时间查询调价单
        /// </summary>
        /// <param name="obj"></param>
        private void MPQuerycommand(object obj)
        {
            // Querying needs the online connection; offline it only shows a warning.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (MPStartTime > MPEndTime)
            {
                CMessageBox.Show(Constants.EndTimeLessThanStartTimeWarning);
                return;
            }
            // The operator and status filters are passed exactly as bound; the business call
            // returns a result carrying Success, Message and Data.
            var list = shopBillBusiness.GetMPList(MPStartTime, MPEndTime, MPCreateID, MPStatus);
            if (!list.Success)
            {
                CMessageBox.Show(list.Message);
                return;
            }
            // Data is cast to a concrete list, so a result of any other type would throw here.
            MPMasterList = ((List<t_mp_master_Model>)list.Data).ToObservableCollection();
            // The first bill is selected and its details are refreshed explicitly here. On an
            // empty result the selection is cleared and the detail rows are emptied.
            if (MPMasterList.Count > 0)
            {
                SelectedMPMaster = MPMasterList[0];
                MPMasterSelectionChangedcomand(null);
            }
            else
            {
                SelectedMPMaster = null;
                MPMasterSelectionChangedcomand(null);
            }
        }
        /// <summary>
        /// 调价单改变事件
        /// </summary>
        /// <param name="obj"></param>
        private void MPMasterSelectionChangedcomand(object obj)
        {
            // The old rows are cleared first so that when nothing is selected, or the bill has no
            // DetailList, the grid ends up empty. Otherwise a new collection sorted by isort
            // replaces it.
            MPDetailList.Clear();
            if (SelectedMPMaster != null && SelectedMPMaster.DetailList != null)
            {
                MPDetailList = SelectedMPMaster.DetailList.OrderBy(c => c.isort).ToObservableCollection();

            }
        }
        /// <summary>
        /// 新建单
        /// </summary>
        /// <param name="obj"></param>
        private void NewBillcommand(object obj)
        {
            // Creating a bill needs the online connection and the OTHER_SALE permission.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            var permission = CommViewModel.CheckPermission(EnumPermission.OTHER_SALE, null, true);
            if (!permission.permission)
            {
                return;
            }

            // A null bill opens the editor in new-bill mode; only a true dialog result triggers a
            // re-query, while false or null leave the list as it is.
            BillMPMain ctl = new UI.BillMPMain(null);
            var r = ctl.ShowDialog();
            if (r ?? false)
            {
                MPQuerycommand(null);
            }

        }
        /// <summary>
        /// 编辑单
        /// </summary>
        /// <param name="obj"></param>
        private void EditBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Editing needs the OTHER_EDIT permission, and a bill with singflag 1 (reviewed) is
            // rejected before the editor opens.
            var permission = CommViewModel.CheckPermission(EnumPermission.OTHER_EDIT, null, true);
            if (!permission.permission)
            {
                return;
            }
            if (SelectedMPMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }
            if (SelectedMPMaster.singflag == 1)
            {
                CMessageBox.Show(Constants.BillIsSigned);
                return;
            }
            BillMPMain ctl = new UI.BillMPMain(SelectedMPMaster);
            var r = ctl.ShowDialog();
            if (r ?? false)
            {
                MPQuerycommand(null);
            }

        }
        /// <summary>
        /// 删除单
        /// </summary>
        /// <param name="obj"></param>
        private void DeleteBillcommand(object obj)
        {
            // The checks run in this order: online, a bill is selected, the bill is not reviewed,
            // the user confirms, and only then the OTHER_DELETE permission check.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (SelectedMPMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }
            if (SelectedMPMaster.singflag == 1)
            {
                CMessageBox.Show(Constants.BillIsSignedNotDelete);
                return;
            }
            if (CMessageBox.Show("是否删除调价单？", "调价单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            var permission = CommViewModel.CheckPermission(EnumPermission.OTHER_DELETE, null, true);
            if (!permission.permission)
            {
                return;
            }
            // The bill is deleted by billid; on failure the business message is shown and the list
            // is not refreshed.
            var result = shopBillBusiness.DeleteMP(SelectedMPMaster.billid);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            CMessageBox.ShowOK(Constants.OperSuccessfully);
            // The log entry reads billno from the still-selected bill, so it has to run before
            // MPQuerycommand replaces the selection.
            ClientSynBusiness.SynSysLog("PC调价单", "删除调价单 单据号:[" + SelectedMPMaster.billno + "]");
            MPQuerycommand(null);
        }

        /// <summary>
        /// 打印调价单
        /// </summary>
        /// <param name="obj"></param>
        private void MPPrintCommandEvent(object obj)
        {
            List<PrnTicketInfo> prntnkList = new List<PrnTicketInfo>();
            // Ticket data is built from the selected bill and the rows currently shown in
            // MPDetailList, so the printout follows the isort order; a null or empty result prints
            // nothing.
            prntnkList = shopBillBusiness.GetBillMPPrnInfo(SelectedMPMaster, MPDetailList.ToList());
            if (prntnkList == null || prntnkList.Count <= 0)
            {
                return;
            }
            PrnSendModel psm = new PrnSendModel();
            // Prints a single copy using the program-wide printer settings.
            psm.PrnTicketNums = 1;
            PrnModelBusiness.PrnBillBusinessInfo(prntnkList, Program.sysPrnParam, psm);
        }
        /// <summary>
        /// 按调价单下传到电子秤
        /// </summary>
        private void ElecDownCommandEvent(object obj)
        {
            if (SelectedMPMaster == null)
            {
                CMessageBox.ShowOK("您还未选择调价单！");
                return;
            }
            // Only reviewed bills (singflag 1) can be sent to scales, and they also need the
            // ElecDictProduct permission.
            if (SelectedMPMaster.singflag == 1)
            {
                var permission = CommViewModel.CheckPermission(EnumPermission.ElecDictProduct, null, true);
                if (!permission.permission)
                {
                    return;
                }
                CurrProdDownList = new ObservableCollection<t_bi_product_Model>();
                CurrProdDownList.Clear();
                // The main view model receives the current scale parameters before the product
                // list is built.
                Program.zmmainVeiwModel.CurrElecDownParam = CommBusiness.sysElecParam;
                foreach (var item in MPDetailList)
                {
                    // Each detail row reloads its product. Rows whose product is not found, or
                    // whose pricetype is neither 2 nor 3, are skipped. The reloaded product has
                    // its sellprice replaced by the row's newsellprice and is marked selected.
                    var dbTemp = productBusiness.QueryProduct(item.productid);
                    if (dbTemp == null)
                    {
                        continue;
                    }
                    if (dbTemp.pricetype != 2 && dbTemp.pricetype != 3)
                    {
                        continue;
                    }
                    dbTemp.sellprice = item.newsellprice;
                    dbTemp.IsSelected = true;
                    CurrProdDownList.Add(dbTemp);
                }

                // The current scale name is saved here and written back after the selection dialog
                // closes.
                var scaleName = "";
                scaleName = CommBusiness.sysElecParam.DigitalScaleName;
                // Every product added above is marked selected, so this check only fails when no
                // row qualified.
                if (CurrProdDownList.ToList().FindAll(c => c.IsSelected).Count <= 0)
                {
                    CMessageBox.ShowOK("调价单中无符合下传条件的商品！");
                    return;
                }
                ///将当前调价单商品信息发送到ZMMainViewModel
                Program.zmmainVeiwModel.CurrProdDownList = CurrProdDownList;

                ObservableCollection<ElecDevItem> elecDevList = new ObservableCollection<ElecDevItem>();
                // If loading the device list fails, the error is shown and the dialog still opens
                // with an empty device list.
                try
                {
                    elecDevList = electronicBusiness.GetElecDevList<ElecDevItem>().ToObservableCollection();
                }
                catch (Exception ex)
                {
                    CMessageBox.ShowOK(Constants.GetElecDownListError + ": " + ex.Message);
                }
                foreach (var item in elecDevList)
                {
                    // A device with a blank log path gets output.txt in the application's base
                    // directory.
                    if (string.IsNullOrWhiteSpace(item.logpath))
                    {
                        item.logpath = AppDomain.CurrentDomain.BaseDirectory + "output.txt";
                    }
                }
                ElecDownSelect ctl = new ElecDownSelect(elecDevList);
                bool? d_result = ctl.ShowDialog();
                // The saved scale name is restored whatever the dialog returned.
                CommBusiness.sysElecParam.DigitalScaleName = scaleName;



            }
            else
            {
                // Unreviewed bills only get a message; nothing is sent.
                CMessageBox.ShowOK("未审核调价单不允许下传到条码秤");
            }
        }
        #endregion
    }
}
