/*
 * Backs a window for picking up sales bills: it lists sale masters fetched by status 2, shows the
 * detail lines of the selected one, and either takes a bill over or voids it. Selecting a bill,
 * whether by click, KeyUp or KeyDown, goes through the selectMasterBill setter, which reloads
 * detaillist and detailTotalAmt. Voiding needs a permission check, deletes the bill through
 * masterDB, records it, and updates the list and totals in place. Taking a bill registers it
 * through masterDB.RegisterQD, fills product data into each detail line and then closes through
 * BaseOkClose.
 */
using ComBusinessLayer.BaseBusiness;
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace TelriVo.ViewModels
{
    public class TakeBillViewModel : BaseViewModel
    {
        private ObservableCollection<t_sale_master_Model> m_MasterBilllist = new ObservableCollection<t_sale_master_Model>();

        public ObservableCollection<t_sale_master_Model> MasterBilllist
        {
            get { return m_MasterBilllist; }
            set
            {
                m_MasterBilllist = value;
                RaisePropertyChanged("MasterBilllist");
            }
        }

        private ObservableCollection<t_sale_detail_Model> m_detaillist = new ObservableCollection<t_sale_detail_Model>();

        public ObservableCollection<t_sale_detail_Model> detaillist
        {
            get { return m_detaillist; }
            set
            {
                m_detaillist = value;
                RaisePropertyChanged("detaillist");
            }
        }


        private t_sale_master_Model m_selectMasterBill;

        public t_sale_master_Model selectMasterBill
        {
            get { return m_selectMasterBill; }
            set
            {
                // SelectedCellsChangedcommand runs before the change is raised, so detaillist and
                // detailTotalAmt already match the new bill when listeners are notified.
                m_selectMasterBill = value;
                SelectedCellsChangedcommand(m_selectMasterBill);
                RaisePropertyChanged("selectMasterBill");
            }
        }
        private decimal m_billTotalAmt;

        public decimal billTotalAmt
        {
            get { return m_billTotalAmt; }
            set
            {
                m_billTotalAmt = value;
                RaisePropertyChanged("billTotalAmt");
            }
        }

        private decimal m_detailTotalAmt;

        public decimal detailTotalAmt
        {
            get { return m_detailTotalAmt; }
            set
            {
                m_detailTotalAmt = value;
                RaisePropertyChanged("detailTotalAmt");
            }
        }



        /// <summary>
        /// 列表关闭事件
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand DelCommand { get; set; }
        public DelegateCommand KeyUpCommand { get; set; }
        public DelegateCommand KeyDownCommand { get; set; }

        public int Index;
        /// <summary>
        /// The three callbacks are only stored here, in inherited fields.
        /// </summary>
        public TakeBillViewModel(Action closeAction, Action OkcloseAction, Action AtcionDo)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(OKcommand);
            DelCommand = new DelegateCommand(Delcommand);
            // Loaded once here. Voiding takes a bill out of this list and recomputes billTotalAmt.
            MasterBilllist = masterDB.GetMasterlistByStatus(2).ToObservableCollection<t_sale_master_Model>();
            KeyUpCommand = new DelegateCommand(KeyUpcommand);
            KeyDownCommand = new DelegateCommand(KeyDowncommand);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            _ActionDo = AtcionDo;
            if (MasterBilllist != null)
            {
                // Sum of amt over every listed bill; an empty list gives 0.
                billTotalAmt = MasterBilllist.Sum(c => c.amt);
            }
            
        }

        private void KeyUpcommand(object obj)
        {
            if (MasterBilllist != null && MasterBilllist.Count() > 0 && selectMasterBill != null)
            {
                // At the first row the selection stays where it is; otherwise it moves one row up,
                // which reloads the details.
                if (MasterBilllist.IndexOf(selectMasterBill) != 0)
                {
                    selectMasterBill = MasterBilllist[MasterBilllist.IndexOf(selectMasterBill) - 1];
                }
            }
        }

        private void KeyDowncommand(object obj)
        {
            if (MasterBilllist != null)
            {
                if (selectMasterBill != null)
                {
                    // The last row is recognised by id; with no selection, KeyDown starts at the
                    // first bill, or null if the list is empty. Example: with three bills and the
                    // second selected, the third becomes selected.
                    if (MasterBilllist.Count() > 0 && selectMasterBill.id != MasterBilllist.LastOrDefault().id)
                    {
                        selectMasterBill = MasterBilllist[MasterBilllist.IndexOf(selectMasterBill) + 1];
                    }
                }
                else
                {
                    selectMasterBill = MasterBilllist.FirstOrDefault();
                }
            }
        }
        /// <summary>
        /// 作废
        /// </summary>
        /// <param name="obj"></param>
        public void Delcommand(object obj)
        {
            PermissionResult per = CommViewModel.CheckPermission(EnumPermission.t_sale_master_del, null, true);
            // Without the delete permission the method returns before touching the selection or
            // the database.
            if (!per.permission)
            {
                return;
            }
            if (selectMasterBill == null)
            {
                CMessageBox.Show("请选择单号");
                return;
            }
            // Nothing else happens unless the delete succeeds. The monitor record and the log line
            // are written first because they read selectMasterBill and detaillist, which the
            // following steps remove and clear; SaveMonitor gets a separate list from ToList.
            if (masterDB.delMaster(selectMasterBill.id))
            {
                payBusiness.SaveMonitor(EnumMonitroType.作废, selectMasterBill, detaillist.ToList());
                ComBusinessLayer.BaseBusiness.ClientSynBusiness.SynSysLog("PC取单",  "操作员 " + Program.systemParam.SysUserModel.name + " 在 " + Program.sysPrnParam.PMHMachineNo + " 机号上 删除挂单号:" + selectMasterBill.billno);
                // Index keeps the position the voided bill had, taken before Remove shifts the
                // rows below it up by one.
                Index = MasterBilllist.IndexOf(selectMasterBill);
                MasterBilllist.Remove(selectMasterBill);
                billTotalAmt = MasterBilllist.Sum(c => c.amt);
                detaillist.Clear();
                BaseDo();
            }
        }
        /// <summary>
        /// 列表单击加载清单数据
        /// </summary>
        /// <param name="selectMasterBill"></param>
        public void SelectedCellsChangedcommand(t_sale_master_Model selectMasterBill)
        {
            // The amount is reset first, so a null selection leaves detailTotalAmt at 0 while
            // detaillist keeps its previous lines.
            detailTotalAmt = 0;
            if (selectMasterBill != null)
            {
                detaillist = detailBusiness.GetdetaillistBysaleid<t_sale_detail_Model>(selectMasterBill.saleid).ToObservableCollection<t_sale_detail_Model>();
                if (detaillist != null)
                {
                        // detailTotalAmt sums rramt on the lines, while billTotalAmt sums amt on
                        // the masters.
                        detailTotalAmt = detaillist.Sum(c => c.rramt);
                }
            }
        }
        /// <summary>
        /// 调单
        /// </summary>
        /// <param name="obj"></param>
        public void OKcommand(object obj)
        {
            Ok();
        }

        private void Ok()
        {      
            if (selectMasterBill == null)
            {
                CMessageBox.Show("请选择单号");
                return;
            }
            // The details are only enriched and the window closed when RegisterQD succeeds; on
            // failure a message is shown and the window stays open.
            if (masterDB.RegisterQD(selectMasterBill.id))
            {
                foreach (var item in detaillist)
                {
                    // Each detail line gets its product looked up by productid, so every line
                    // carries product data before BaseOkClose runs.
                    item.ProductInfo = ComBusinessLayer.BaseBusiness.DBBusiness.ProductBusiness.QueryProduct(item.productid);
                    //有些商品是特殊的,并不是真实的
                    if (item.ProductInfo == null)
                        item.ProductInfo = new t_bi_product_Model();
                }
                
                BaseOkClose();
            }
            else
            {
                CMessageBox.Show("单号状态更改失败");
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            BaseClose();
        }

    }
}
