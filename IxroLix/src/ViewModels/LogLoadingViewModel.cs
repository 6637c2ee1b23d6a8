/*
 * Downloads reference data from the server into the local database on a BackgroundWorker and
 * reports progress through the bound NowValue, MaxValue and Tips. The Loaded or OK command starts
 * the worker. It walks a fixed list of tables in UpdateServiceData: product and label-queue pages
 * are handled there, and every other table goes through UpdateData. The increment setting chooses
 * between writing each page as it arrives and collecting all pages to replace the table at the
 * end. The close command cancels a running worker, which stops at the next CancellationPending
 * check between tables.
 */
using Models.Commands;
using IxroLix.UI;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace IxroLix.ViewModels
{
    public class LogLoadingViewModel : BaseViewModel
    {
        private double m_NowValue;
        public virtual double NowValue { get { return m_NowValue; } set { m_NowValue = value; RaisePropertyChanged("NowValue"); } }
        /// <summary>
        /// Overwritten with 40 at the start of each sync, so 99 only applies before the worker
        /// first runs.
        /// </summary>
        private double m_MaxValue = 99;
        public virtual double MaxValue { get { return m_MaxValue; } set { m_MaxValue = value; RaisePropertyChanged("MaxValue"); } }
        private string m_Tips = string.Empty;
        public virtual string Tips { get { return m_Tips; } set { m_Tips = value; RaisePropertyChanged("Tips"); } }
        private int m_increment = 1;
        /// <summary>
        /// 1 selects incremental paging; any other value selects a full download that replaces
        /// whole tables.
        /// </summary>
        public int increment { get { return m_increment; } set { m_increment = value; RaisePropertyChanged("increment"); } }
        private BackgroundWorker BWLoading;
        private int uploadResult = 0;
        /// <summary>
        /// Shared by UpdateServiceData and UpdateData. Both reassign it from increment, and
        /// UpdateData forces it false for promotion tables, so each user sets it again before
        /// reading it.
        /// </summary>
        private bool incrementUpdate = true;
        private int m_CloudVersion;
        public int CloudVersion
        {
            get { return m_CloudVersion; }
            set { m_CloudVersion = value; RaisePropertyChanged("CloudVersion"); }
        }

        /// <summary>
        /// When true, completion opens the main window and DeleteSaleBySaveTime runs at the end of
        /// the sync.
        /// </summary>
        private bool logLoading = true;

        public DelegateCommand LoadedCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }

        public LogLoadingViewModel(Action closeAction, bool logloading = true, int increment = 1)
        {
            LoadedCommand = new DelegateCommand(Loaded);
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            this._closeAction = closeAction;
            this.logLoading = logloading;
            this.increment = increment;
            // No progress reporting is enabled; DoWork sets the bound progress properties directly
            // from the worker thread.
            BWLoading = new BackgroundWorker();
            BWLoading.WorkerSupportsCancellation = true;
            BWLoading.DoWork += new DoWorkEventHandler(BWLoading_DoWork);
            BWLoading.RunWorkerCompleted += BWLoading_RunWorkerCompleted;
            // Runs synchronously while the view model is built.
            CloudVersion = CommBusiness.GetCloudVersion();
        }

        /// <summary>
        /// This runs after a normal finish, a cancel or an exception in DoWork alike, and an exception
        /// is shown first. In login mode every path opens the main window; otherwise promotions are
        /// reloaded before closing.
        /// </summary>
        private void BWLoading_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Log4NetService.NotesToFile("同步数据异常：" + e.Error.Message);
                IxroLix.CommControls.CMessageBox.CMessageBox.Show("同步数据异常：" + e.Error.Message, 0);
            }
            if (logLoading)
            {
                Close();
            }
            else
            {
                PromotionService.LoadPromotion();
                BaseClose();
            }
        }

        private void BWLoading_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked only after UpdateServiceData returns, which itself returns
            // early at the next table boundary once cancel is requested.
            UpdateServiceData();
            if (BWLoading.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void Loaded(object obj)
        {
            // RunWorkerAsync throws InvalidOperationException while the worker is busy, so a
            // second start is ignored.
            if (!BWLoading.IsBusy)
            {
                BWLoading.RunWorkerAsync();
            }
        }

        private void oKCommand(object obj)
        {
            if (!BWLoading.IsBusy)
            {
                if (increment == 1)
                {
                    Log4NetService.NotesToFile("开始 最新数据交换");
                }
                else
                {
                    Log4NetService.NotesToFile("开始 全部数据交换");
                }
                BWLoading.RunWorkerAsync();
            }
        }

        private void closeCommand(object obj)
        {
            // CancelAsync only raises the flag, so the current table finishes first and
            // RunWorkerCompleted still runs later, after this view has already closed.
            if (BWLoading.IsBusy)
            {
                Log4NetService.NotesToFile("取消 数据交换");
                BWLoading.CancelAsync();
            }

            BaseClose();
        }
        private static Action al = null;
        private void UpdateServiceData()
        {
            // True only when the full-mode product loop ended without a null page.
            bool isProductLoop = false;
            this.NowValue = 0;
            // Progress scale: 3 for types, 1 per product page and 1 per later table, then forced
            // to 39 and 40; RefreshTips clamps any overshoot.
            this.MaxValue = 40;
            int i = 0;
            // The t_bi_type call below resets incrementUpdate from increment again, so the product
            // loop sees the mode that increment selects.
            if (this.increment == 1)
            {
                this.incrementUpdate = true;
            }
            else
            {
                this.incrementUpdate = false;
            }
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("商品分类");
            this.UpdateData<Models.DBModels.t_bi_type_Model>("t_bi_type", false);
            this.NowValue += 3;
            if (BWLoading.CancellationPending)
            {
                return;
            }

            ClientSynBusiness.CheckOEM();

            i = 0;

            // Label ids are the largest id already queued plus a counter that runs across all pages,
            // so no earlier row is replaced. For example, with maxId 1000 the first three labels get
            // 1001, 1002 and 1003.
            long tmpid = 1;           

            // Read once before paging, so ids come only from maxId and tmpid.
            long maxId = this.labelDBBusiness.GetMaxLabelQueueID();
            List<t_bi_product_Model> list = new List<t_bi_product_Model>();
            List<t_bi_product_Model> list2 = new List<t_bi_product_Model>();

            List<t_label_queue_info_Model> list3 = new List<t_label_queue_info_Model>();
            List<t_label_queue_info_Model> list4 = new List<t_label_queue_info_Model>();


            bool isOk = false;
            // Pages are numbered from 1, and a page of 5000 or more rows means another may follow.
            // For example, 12000 products arrive as 5000, 5000 and 2000, so the loop runs three
            // times.
            do
            {
                if (BWLoading.CancellationPending)
                {
                    return;
                }
                i++;
                this.RefreshTips("商品档案");
                list2 = ClientSynBusiness.CheckProduct(this.incrementUpdate, i);
                // Label page i is fetched with the same index, but whether the loop continues
                // depends only on the product page size.
                list3 = ClientSynBusiness.CheckLabelInfo(this.incrementUpdate, i);
                foreach (t_label_queue_info_Model item in list3)
                {
                    item.id = maxId + tmpid;
                    item.sid = CommBusiness.systemParam.sid;
                    item.spid = CommBusiness.systemParam.spid;
                    item.storename = CommBusiness.systemParam.StoreInfo.name;

                    // Millisecond timestamp string, so labels in one page can share a value.
                    item.ssendflagid = DateTime.Now.ToString("yyyyMMddHHmmssfff");

                    item.updaterecinfo = $"最新零售价为：{item.sellprice},最新促销价为：{item.promotionprice}";

                    item.operatetime = DateTime.Now;

                    tmpid++;
                }


                // A null page ends the loop; in incremental mode the earlier pages have already
                // been written.
                if (list2 == null)
                {
                    isOk = false;
                    isProductLoop = false;
                }
                else
                {
                    isOk = list2.Count >= 5000;
                    if (!incrementUpdate)
                    {
                        isProductLoop = true;
                        list.AddRange(list2);
                        list4.AddRange(list3);
                    }
                    else
                    {
                        // Incremental mode writes each page right away instead of collecting it.
                        this.comparmSynBusiness.UpdateProduct(list2);
                        this.comparmSynBusiness.UpdateLabelQueueInfo(list3);
                    }
                }

                this.NowValue += 1;

            } while (isOk);

            // isProductLoop is false when any page was null. In that case the table is not
            // replaced with an empty or partial list.
            if (!incrementUpdate)
            {
                if (isProductLoop)
                {
                    this.comparmSynBusiness.UpdateALL<t_bi_product_Model>("t_bi_product", list);
                    this.comparmSynBusiness.UpdateALLNotDelete<Models.DBModels.t_label_queue_info_Model>("t_label_queue_info", list4);
                }
            }

            // Full mode logs the total collected; otherwise only the last page's count is logged,
            // so pages of 5000 and 300 log 300.
            if (!incrementUpdate && isProductLoop != false)
            {
                if (list != null)
                {
                    Log4NetService.NotesToFile("本次数据交换，共获取商品档案" + list.Count().ToString() + "条");
                }
            }
            else if (list2 != null)
            {
                Log4NetService.NotesToFile("本次数据交换，共获取商品档案" + list2.Count().ToString() + "条");
            }

            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("单位");
            this.UpdateData<Models.DBModels.t_bi_unit_Model>("t_bi_unit", false);
            this.NowValue += 1;
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("品牌");
            this.UpdateData<Models.DBModels.t_bi_brand_Model>("t_bi_brand", false);
            this.NowValue += 1;
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("货商");
            this.UpdateData<Models.DBModels.t_supplier_info_Model>("t_supplier_info", false);
            this.NowValue += 1;
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("促销计划");
            this.UpdateData<Models.DBModels.t_mp_pt_master_Model>("t_mp_pt_master", true);
            this.NowValue += 1;
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("促销计划明细");
            this.UpdateData<Models.DBModels.t_mp_pt_detail_Model>("t_mp_pt_detail", true);
            this.NowValue += 1;
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("促销门店");
            this.UpdateData<Models.DBModels.t_mp_store_Model>("t_mp_store", true);
            this.NowValue += 1;
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("促销赠送明细");
            this.UpdateData<Models.DBModels.t_mp_pt_free_Model>("t_mp_pt_free", true);
            this.NowValue += 1;
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("促销计划不参与商品");
            this.UpdateData<Models.DBModels.t_mp_pt_item_Model>("t_mp_pt_item", false);
            this.NowValue += 1;
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("用户");
            this.UpdateData<Models.DBModels.sys_user_Model>("sys_user", false);
            this.NowValue += 1;
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("门店");
            this.UpdateData<Models.DBModels.sys_store_Model>("sys_store", false);
            this.NowValue += 1;
            // Store prices are fetched only when the two ids are equal.
            if (CommBusiness.GetSID() == CommBusiness.GetSPID())
            {
                if (BWLoading.CancellationPending)
                {
                    return;
                }
                this.RefreshTips("门店价格");
                this.UpdateData<Models.DBModels.t_bi_product_store_Model>("t_bi_product_store", false);
                this.NowValue += 1;
            }

            // The seven colour and size tables are synced only when this flag is "1".
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                if (BWLoading.CancellationPending)
                {
                    return;
                }
                this.RefreshTips("颜色");
                this.UpdateData<Models.DBModels.t_bi_color_Model>("t_bi_color", false);
                this.NowValue += 1;
                if (BWLoading.CancellationPending)
                {
                    return;
                }
                this.RefreshTips("尺码");
                this.UpdateData<Models.DBModels.t_bi_size_Model>("t_bi_size", false);
                this.NowValue += 1;
                if (BWLoading.CancellationPending)
                {
                    return;
                }
                this.RefreshTips("商品颜色尺码");
                this.UpdateData<Models.DBModels.t_bi_product_colorsize_list_Model>("t_bi_product_colorsize_list", false);
                this.NowValue += 1;
                if (BWLoading.CancellationPending)
                {
                    return;
                }
                this.RefreshTips("颜色尺码组");
                this.UpdateData<Models.DBModels.t_bi_colorsize_group_Model>("t_bi_colorsize_group", false);
                this.NowValue += 1;
                if (BWLoading.CancellationPending)
                {
                    return;
                }
                this.RefreshTips("颜色组配置");
                this.UpdateData<Models.DBModels.t_bi_color_group_config_Model>("t_bi_color_group_config", false);
                this.NowValue += 1;
                if (BWLoading.CancellationPending)
                {
                    return;
                }
                this.RefreshTips("尺码组配置");
                this.UpdateData<Models.DBModels.t_bi_size_group_config_Model>("t_bi_size_group_config", false);
                this.NowValue += 1;
                if (BWLoading.CancellationPending)
                {
                    return;
                }
                this.RefreshTips("服装里料配置");
                this.UpdateData<Models.DBModels.t_bi_otherdata_nocode_Model>("t_bi_otherdata_nocode", false);
                this.NowValue += 1;
            }
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("热销商品设置");
            this.UpdateData<Models.DBModels.t_bi_product_hotsale_Model>("t_bi_product_hotsale", false);
            this.NowValue += 1;
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("客户");
            this.UpdateData<Models.DBModels.t_customer_info_Model>("t_customer_info", false);
            this.NowValue += 1;
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("送货人");
            this.UpdateData<Models.DBModels.t_bi_otherdata_Model>("t_bi_otherdata", false);
            this.NowValue += 1;
            if (BWLoading.CancellationPending)
            {
                return;
            }
            this.RefreshTips("会员更多资料设置");
            this.UpdateData<Models.DBModels.t_vip_info_more_set_Model>("t_vip_info_more_set", false);
            // Set outright rather than incremented, so the bar lands at 39 however many steps ran.
            this.NowValue = 39;

            if (logLoading)
            {
                // Runs only in login mode and is the last step before completion.
                this.updateDataBusiness.DeleteSaleBySaveTime(false);
            }
            this.NowValue = MaxValue;
            this.RefreshTips("完成");
        }


        /// <summary>
        /// Pages one table down in batches of 5000. onlyUpdateAll forces a full download and
        /// replace whatever increment says. The mode it picks stays in incrementUpdate until the
        /// next call resets it.
        /// </summary>
        private void UpdateData<T>(string tablename, bool onlyUpdateAll = false)
        {
            if (onlyUpdateAll)
            {
                this.incrementUpdate = false;
            }
            else if (this.increment == 1)
            {
                this.incrementUpdate = true;
            }
            else
            {
                this.incrementUpdate = false;
            }
            int i = 0;
            //同步5000一次
            bool isok = true;

            bool isProductLoop = false;

            List<T> list = new List<T>();

            do
            {
                i++;

                List<T> li = ClientSynBusiness.CheckTableDown<T>(this.incrementUpdate, tablename, i);
                if (li == null)
                {
                    isok = false;
                    isProductLoop = false;
                }
                else
                {
                    isok = li.Count >= 5000;

                    if (!incrementUpdate)
                    {
                        isProductLoop = true;
                        list.AddRange(li);
                    }
                    else
                    {
                        // Incremental pages are written one by one as they arrive.
                        DBBusiness.UpdateDataBusiness.ReplaceData<T>(tablename, "", li);
                    }
                }
            } while (isok);

            if (!incrementUpdate)
            {
                // In full mode the table is replaced only if no page came back null, so a failed
                // page never leaves a partial table.
                if (isProductLoop)
                {
                    this.comparmSynBusiness.UpdateALL<T>(tablename, list);
                }

            }
        }

        private void Close()
        {
            // BeginInvoke queues the new main window on the UI thread, so it is shown only after
            // this handler and BaseClose have returned.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Program.main = new PosMain();
                Program.main.Show();
            }));
            base.BaseClose();
        }

        private void RefreshTips(string msg)
        {
            // Clamping keeps the percentage at or below 100 when extra product pages push NowValue
            // past MaxValue.
            if (NowValue > MaxValue)
            {
                NowValue = MaxValue;
            }

            // The ratio is rounded to three places before scaling and flooring. For example, 7 of
            // 40 gives 0.175, then 17.5, then "17%".
            Tips = "同步 " + msg + " " + Math.Floor(Math.Round(NowValue / MaxValue, 3) * 100) + "%";
        }
    }
}
