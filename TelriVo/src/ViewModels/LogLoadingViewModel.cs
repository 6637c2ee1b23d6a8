/*
 * Drives the data-sync screen: a BackgroundWorker runs UpdateServiceData, which pulls server
 * tables page by page into the local database, while RefreshTips moves a progress value and
 * percentage text that the view binds to. When logLoading is true (sync at login), it first checks
 * server delete flags that can wipe sales or VIP data and force a full download. Otherwise it
 * first calls the upload steps of ClientSynBusiness and payBusiness before downloading. The
 * increment field chooses between an incremental merge and a full table replace, and UpdateData
 * reads it again for each table. When the worker ends, the completed handler either opens the main
 * window or reloads promotions and closes; a separate command uploads logs through a modal wait
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models.Commands;
using System.ComponentModel;
using ComBusinessLayer.BaseBusiness;
using SeviceLayer;
using Models.DBModels;
using TelriVo.UI;
using System.Windows;
using TelriVo.CommControls.CMessageBox;
using System.Threading;
using Newtonsoft.Json;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 数据加载界面ViewModel类
    /// </summary>
    public class LogLoadingViewModel : BaseViewModel
    {
        #region  字段属性
        /// <summary>
        /// Progress counter: RefreshTips and one direct increment move it up, it is clamped to
        /// MaxValue, and it is set equal to MaxValue when the sync finishes.
        /// </summary>
        private double m_NowValue;
        /// <summary>
        /// The starting value only lasts until UpdateServiceData resets it to 27 plus the optional
        /// and per-page additions.
        /// </summary>
        private double m_MaxValue = 99;
        private string m_Tips = string.Empty;
        private int m_CloudVersion;
        /// <summary>
        /// One worker serves both LoadedCommand and OKCommand; IsBusy checks stop a second run from
        /// starting, and cancellation works only through CancellationPending, which
        /// UpdateServiceData polls between steps.
        /// </summary>
        private BackgroundWorker BWLoading;
        /// <summary>
        /// 值
        /// </summary>
        public virtual double NowValue
        {
            get { return m_NowValue; }
            set
            {
                this.m_NowValue = value;
                RaisePropertyChanged("NowValue");
            }
        }
        /// <summary>
        /// 最大值
        /// </summary>
        public virtual double MaxValue
        {
            get { return m_MaxValue; }
            set
            {
                this.m_MaxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }
        /// <summary>
        /// 操作中的提示
        /// </summary>
        public virtual string Tips
        {
            get { return m_Tips; }
            set
            {
                this.m_Tips = value;
                RaisePropertyChanged("Tips");
            }
        }

        /// <summary>
        /// 1 means incremental download; any other value means full download. At login
        /// UpdateServiceData may set it to 0, and that value then holds for the rest of the run and
        /// for any later run of this instance.
        /// </summary>
        private int m_increment = 1;
        /// <summary>
        /// 是否增量更新数据
        /// </summary>
        public int increment
        {
            get { return m_increment; }
            set
            {
                this.m_increment = value;
                RaisePropertyChanged("increment");
            }
        }

        /// <summary>
        /// Read once in the constructor from CommBusiness.GetCloudVersion and exposed with change
        /// notification.
        /// </summary>
        public int CloudVersion
        {
            get { return m_CloudVersion; }
            set { this.m_CloudVersion = value; RaisePropertyChanged("CloudVersion"); }
        }
        /// <summary>
        /// 加载命令
        /// </summary>
        public DelegateCommand LoadedCommand { get; set; }

        /// <summary>
        /// Starts the same sync as LoadedCommand, but first logs whether it is an incremental or a
        /// full exchange.
        /// </summary>
        public DelegateCommand OKCommand { get; set; }
        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 日志上传
        /// </summary>  
        public DelegateCommand UpLoadLogCommand { get; set; }

        /// <summary>
        /// 是否数据更新
        /// </summary>
        private bool incrementUpdate = true;
        /// <summary>
        /// 是否登录时日志加载
        /// </summary>
        private bool logLoading = true;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary> 
        /// <param name="logloading">是否登录时日志加载</param>
        /// <param name="increment">是否增量更新数据</param>
        public LogLoadingViewModel(System.Action closeAction, bool logloading = true, int increment = 1)
        {
            LoadedCommand = new DelegateCommand(Loaded);
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            UpLoadLogCommand = new DelegateCommand(upLoadLogCommand);
            this._closeAction = closeAction;
            this.logLoading = logloading;
            this.increment = increment;
            // The worker is created once and reused; its handlers are attached only here, so each
            // RunWorkerAsync runs the whole sync again with the same handlers.
            BWLoading = new BackgroundWorker();
            // Without this flag CancelAsync throws InvalidOperationException, and closeCommand
            // relies on CancelAsync.
            BWLoading.WorkerSupportsCancellation = true;
            BWLoading.DoWork += BWLoading_DoWork;
            BWLoading.RunWorkerCompleted += BWLoading_RunWorkerCompleted;
            CloudVersion = CommBusiness.GetCloudVersion();
        }
        #endregion

        #region 操作执行后对应后台操作

        /// <summary>
        /// Runs after DoWork ends, whether the sync finished, threw, or returned early on
        /// cancellation. An exception from the sync is logged and shown, but the closing step below
        /// still runs. At login the main window is opened through Close; otherwise promotions are
        /// reloaded and then the screen closes.
        /// </summary>
        void BWLoading_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Log4NetService.NotesToFile("同步数据异常：" + e.Error.Message);
                CMessageBox.Show("同步数据异常：" + e.Error.Message, 0);
            }
            if (logLoading)
                Close();
            else
            {
                PromotionService.LoadPromotion();
                BaseClose();
            }
        }

        /// <summary>
        /// Runs off the UI thread. Cancel is set only when a cancel request is pending after
        /// UpdateServiceData returns, so RunWorkerCompleted then sees the run as cancelled.
        /// </summary>
        void BWLoading_DoWork(object sender, DoWorkEventArgs e)
        {
            UpdateServiceData();
            if (BWLoading.CancellationPending)
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// 加载命令处理函数
        /// </summary>
        private void Loaded(object obj)
        {
            // RunWorkerAsync throws InvalidOperationException while the worker is already running,
            // so a second Loaded event is ignored.
            if (!BWLoading.IsBusy)
            {
                BWLoading.RunWorkerAsync();
            }
        }
        private void oKCommand(object obj)
        {
            if (!BWLoading.IsBusy)
            {
                // The log text depends only on increment; any value other than 1 is logged as a
                // full exchange.
                if (increment == 1)
                    Log4NetService.NotesToFile("开始 最新数据交换");
                else
                    Log4NetService.NotesToFile("开始 全部数据交换");
                BWLoading.RunWorkerAsync();
            }

        }

        /// <summary>
        /// 关闭按钮处理函数
        /// </summary>
        /// <param name="obj">参数</param>
        private void closeCommand(object obj)
        {
            // Cancellation is only requested: the step in progress runs to its end and the worker
            // stops at the next CancellationPending check, while the screen closes at once.
            if (BWLoading.IsBusy)
            {
                Log4NetService.NotesToFile("取消 数据交换");
                BWLoading.CancelAsync();
            }
            BaseClose();
        }
        #endregion

        #region class实现方法
        /// <summary>
        /// 更新服务器数据
        /// </summary>
        void UpdateServiceData()

        {
            // first records whether the last page fetched was full, and that keeps the paging
            // loops below going.
            bool first = false;
            NowValue = 0;
            // MaxValue is the denominator of the progress bar: 27 to start, plus 4 when not at
            // login, 2 for the memo tables and 7 for the colour and size tables. Example: not at
            // login with both flags set gives 27+4+2+7 = 40, and every product or VIP page adds 1
            // more inside the loops.
            MaxValue = 27;
            if (!logLoading)
                MaxValue += 4;
            if (CommBusiness.GetMemoFlag() == "1")
            {
                MaxValue += 2;
            }
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                MaxValue += 7;
            }
            int page = 0;
            // incrementUpdate mirrors increment here so the product and VIP loops use it;
            // UpdateData sets it again for each table.
            if (increment == 1)
            {
                incrementUpdate = true;
            }
            else
            {
                incrementUpdate = false;
            }
            if (logLoading)
            {
                // A full rebuild is requested when the stored flag reads "1" or when the in-memory
                // RabbitDelALLDataFlag is 1.
                bool updateALL = updateDataBusiness.GetRabbitDelALLDataUpdateFlag() == "1";
                if (!updateALL)
                    updateALL = CommBusiness.RabbitDelALLDataFlag == 1;
                // Sales data is deleted on a full rebuild or when its own in-memory or stored flag
                // is set, and DeleteSalesData is passed updateALL.
                if (updateALL || CommBusiness.RabbitDelSaleDataFlag == 1 || updateDataBusiness.GetRabbitDelSaleDataUpdateFlag() == "1")
                {
                    DBBusiness.DeleteSalesData(updateALL);
                    CommBusiness.RabbitDelSaleDataFlag = 0;
                }
                if (updateALL || CommBusiness.RabbitDelVIPDataFlag == 1 || updateDataBusiness.GetRabbitDelVIPDataUpdateFlag() == "1")
                {
                    DBBusiness.DeleteVipData(updateALL);
                    CommBusiness.RabbitDelVIPDataFlag = 0;
                }

                // A full rebuild switches this run to full download: increment becomes 0, so every
                // later UpdateData call fetches whole tables. Both the in-memory and the stored
                // rebuild flags are then cleared.
                if (updateALL)
                {
                    incrementUpdate = false;
                    increment = 0;
                    CommBusiness.RabbitDelALLDataFlag = 0;
                    updateDataBusiness.ResetRabbiDelALLDataUpdateFlag();
                }
                // A data-delete flag forces the same full download as a rebuild, but without
                // deleting sales or VIP data first.
                if (CommBusiness.RabbitDelDataFlag == 1 || updateDataBusiness.GetRabbitDelDataUpdateFlag() == "1")
                {
                    incrementUpdate = false;
                    increment = 0;
                    CommBusiness.RabbitDelDataFlag = 0;
                    updateDataBusiness.ResetRabbiDelDataUpdateFlag();
                }


            }
            else
            {
                //中途提款传出
                RefreshTips("上传中途提款");
                // Away from login the upload steps run before any download, and each one moves the
                // bar by one through RefreshTips.
                ClientSynBusiness.UpLoadHalfDraw();

                RefreshTips("上传交班");
                ClientSynBusiness.UploadHandOver();

                RefreshTips("上传本地添加商品");
                ClientSynBusiness.UploadProductInfo();

                RefreshTips("上传单据");
                this.payBusiness.UploadSaleBill(true);

                RefreshTips("上传监控单据");
                ClientSynBusiness.UploadMonitor();
            }

            // Cancellation is checked only between steps, so a step already under way finishes
            // first.
            if (BWLoading.CancellationPending)
                return;
            //所有下载需要加标准默认更新
            RefreshTips("商品分类");
            UpdateData<t_bi_type_Model>("t_bi_type");

            if (BWLoading.CancellationPending)
                return;
            //检查OEM信息
            ComBusinessLayer.BaseBusiness.ClientSynBusiness.CheckOEM();

            page = 0;
            // productAllList collects every downloaded product in both modes: full mode writes it
            // in one batch, and both modes pass it to the image downloads below.
            List<t_bi_product_Model> productAllList = new List<t_bi_product_Model>();
            List<t_bi_product_Model> productList = new List<t_bi_product_Model>();
            // NewElecDownProcutLit is rebuilt on each run and collects the products whose
            // pricetype is 2 or 3.
            CommBusiness.NewElecDownProcutLit = new List<t_bi_product_Model>();
                CommBusiness.NewElecDownProcutLit.Clear();
            bool hasUpdate = false;
            // Pages are fetched from 1 upward, and a page of 5000 or more rows means another page
            // may follow. Example: 12000 products arrive as 5000, 5000 and 2000, so the loop runs
            // three times and stops after the short third page.
            do
            {
                if (BWLoading.CancellationPending)
                    return;

                page++;
                RefreshTips("商品档案");
                productList = ClientSynBusiness.CheckProduct(incrementUpdate, page);
                // A null page ends paging and clears hasUpdate, so in full mode the table replace
                // after the loop is skipped.
                if (productList == null)
                {
                    first = false;
                    hasUpdate = false;
                }
                else
                {
                    first = productList.Count >= 5000;
                    if (!incrementUpdate)
                    {
                        hasUpdate = true;
                        // Full mode collects every page and replaces the table once, after the
                        // loop. If the run is cancelled mid-loop, nothing is written. If any
                        // page is null, the local table is left as it was.
                        productAllList.AddRange(productList);
                        CommBusiness.NewElecDownProcutLit.AddRange(productList.Where(c => c.pricetype == 2 || c.pricetype == 3));
                    
                    }
                    else
                    {
                        // Incremental mode merges each page into the product table as soon as it
                        // arrives, so a cancel in the middle of the loop keeps the pages already
                        // merged.
                        comparmSynBusiness.UpdateProduct(productList);
                        productAllList.AddRange(productList);
                        CommBusiness.NewElecDownProcutLit.AddRange(productList.Where(c => c.pricetype == 2 || c.pricetype == 3));
                    }
                }
                // Each page adds one to the bar's length, matching the RefreshTips call at the top
                // of the loop.
                MaxValue += 1;
            }
            while (first);

            if (!incrementUpdate)
            {
                if (hasUpdate)
                    comparmSynBusiness.UpdateALL<t_bi_product_Model>("t_bi_product", productAllList);
            }

            //下载商品图片(根据商品和图片一对一更新) 

            if (!incrementUpdate && hasUpdate != false)
            {
                // Reached only after a full product download that received data; other cases log
                // the count in the else branch.
                if (productAllList != null)
                    Log4NetService.NotesToFile("本次数据交换，共获取商品档案" + productAllList.Count().ToString() + "条");
                #region 商品图片
                if (productAllList != null && productAllList.Count > 0 && Program.systemParam.ShowProductMode == "0")
                {
                    //下载商品图片
                    try
                    {
                        // The download runs on its own background STA thread. The try covers only
                        // creating and starting the thread, so this method does not wait for the
                        // images, and errors inside the download are not caught here.
                        Thread imgThread = new Thread(() => imgBusiness.DownProductImage(productAllList));
                        imgThread.SetApartmentState(ApartmentState.STA);
                        imgThread.IsBackground = true;
                        imgThread.Start();
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("下载商品图片异常：" + ex.Message);
                    }
                }
                int deputyScreenDpi;
                // Deputy-screen images need DeputyScreenDPI to parse as a positive integer and
                // ShowGoodsImg to be "1"; a value that does not parse skips them.
                if (productAllList != null && productAllList.Count > 0 && int.TryParse(Program.sysCashBoxScreenParam.DeputyScreenDPI, out deputyScreenDpi) && deputyScreenDpi > 0 && Program.sysCashBoxScreenParam.ShowGoodsImg == "1")
                {
                    //下载副屏商品图片
                    try
                    {
                        Thread imgThread = new Thread(() => imgBusiness.DownDeputyProductImage(productAllList));
                        imgThread.SetApartmentState(ApartmentState.STA);
                        imgThread.IsBackground = true;
                        imgThread.Start();
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("下载副屏商品图片异常：" + ex.Message);
                    }
                }
            }
            else
            {
                // In incremental mode, or when a full download received nothing, the count is
                // still logged and the main product images may be fetched, but this branch starts
                // no deputy-screen download from productAllList.
                if (productAllList != null)
                    Log4NetService.NotesToFile("本次数据交换，共获取商品档案" + productAllList.Count().ToString() + "条");
                if (productAllList != null && productAllList.Count > 0 && Program.systemParam.ShowProductMode == "0")
                {
                    //下载商品图片
                    try
                    {
                        Thread imgThread = new Thread(() => imgBusiness.DownProductImage(productAllList));
                        imgThread.SetApartmentState(ApartmentState.STA);
                        imgThread.IsBackground = true;
                        imgThread.Start();
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("下载商品图片异常：" + ex.Message);
                    }
                }
            }
            // productList here is the last page returned by the loop above, not the collected
            // list.
            if (productList != null && productList.Count > 0)
            {
                //下载副屏商品图片
                try
                {
                    Thread imgThread = new Thread(() => imgBusiness.DownDeputyProductImage(productList));
                    imgThread.SetApartmentState(ApartmentState.STA);
                    imgThread.IsBackground = true;
                    imgThread.Start();
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("下载副屏商品图片异常：" + ex.Message);
                }
            }

            // Existing advert images are deleted before the advert table is fetched, and the new
            // images are then downloaded on a background thread.
            imgBusiness.DeleteAllAdvertImage();
            List<t_bi_advert_material_Model> advertList = null;
            advertList = ClientSynBusiness.DownAdvertSignTable(true);
            if (advertList.Count > 0)
            {
                try
                {
                    Thread imgThread = new Thread(() => imgBusiness.DownAdvertImage(advertList));
                    imgThread.SetApartmentState(ApartmentState.STA);
                    imgThread.IsBackground = true;
                    imgThread.Start();
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("下载副屏广告方案图片：" + ex.Message);
                }
            }
            #endregion

            if (BWLoading.CancellationPending)
                return;
            // This step has no tip of its own; it moves the bar by one on top of the RefreshTips
            // call that follows.
            NowValue += 1;
            RefreshTips("会员分类");
            UpdateData<t_vip_type_Model>("t_vip_type");
            page = 0;
            hasUpdate = false;
            // The VIP loop uses the same paging rule as the product loop: incremental pages go to
            // UpdateVip as they arrive, and full-mode pages are collected in vipAllList.
            List<t_vip_info_Model> vipAllList = new List<t_vip_info_Model>();
            do
            {
                if (BWLoading.CancellationPending)
                    return;

                page++;
                RefreshTips("会员资料");
                List<t_vip_info_Model> vipList = ClientSynBusiness.CheckTableDown<t_vip_info_Model>(incrementUpdate, "t_vip_info", page);
                if (vipList == null)
                {
                    first = false;
                    hasUpdate = false;
                }
                else
                {
                    first = vipList.Count >= 5000;
                    if (!incrementUpdate)
                    {
                        hasUpdate = true;
                        vipAllList.AddRange(vipList);
                    }
                    else
                    {
                        comparmSynBusiness.UpdateVip(vipList);
                    }
                }
                MaxValue += 1;
            }
            while (first);

            if (BWLoading.CancellationPending)
                return;

            // Full mode replaces the VIP table in one call only after every page has arrived; a
            // null page or a cancel inside the loop skips the replace.
            if (!incrementUpdate)
            {
                if (hasUpdate)
                    comparmSynBusiness.UpdateALL<t_vip_info_Model>("t_vip_info", vipAllList);
            }

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("支付币种");
            UpdateData<t_payway_info_Model>("t_bi_payway");

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("单位");
            UpdateData<t_bi_unit_Model>("t_bi_unit");

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("品牌");
            UpdateData<t_bi_brand_Model>("t_bi_brand");

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("货商");
            UpdateData<t_supplier_info_Model>("t_supplier_info");

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("组合信息表");
            UpdateData<t_bi_product_size_Model>("t_bi_product_size");

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("一品多码表");
            UpdateData<t_bi_product_barcode_Model>("t_bi_product_barcode");

            // The two memo steps here match the +2 added to MaxValue at the start.
            if (CommBusiness.GetMemoFlag() == "1")
            {
                if (BWLoading.CancellationPending)
                    return;
                RefreshTips("口味做法表");
                UpdateData<t_bi_memodata_Model>("t_bi_memodata");

                if (BWLoading.CancellationPending)
                    return;
                RefreshTips("商品关联做法表");
                UpdateData<t_bi_product_memodata_Model>("t_bi_product_memodata");
            }

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("次卡套餐");
            UpdateData<t_vip_cardnum_combo_Model>("t_vip_cardnum_combo");

            if (BWLoading.CancellationPending)
                return;

            RefreshTips("次卡套餐明细");
            UpdateData<t_vip_cardnum_set_Model>("t_vip_cardnum_set");
            if (BWLoading.CancellationPending)
                return;
            RefreshTips("促销计划");
            // These promotion tables pass onlyUpdateAll, so they are always downloaded whole,
            // whatever increment holds.
            UpdateData<t_mp_pt_master_Model>("t_mp_pt_master", true);

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("促销计划明细");
            UpdateData<t_mp_pt_detail_Model>("t_mp_pt_detail", true);

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("促销门店");
            UpdateData<t_mp_store_Model>("t_mp_store", true);

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("促销赠送明细");
            UpdateData<t_mp_pt_free_Model>("t_mp_pt_free", true);

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("促销计划不参与商品");
            UpdateData<t_mp_pt_item_Model>("t_mp_pt_item");

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("用户");
            UpdateData<sys_user_Model>("sys_user");

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("门店");
            UpdateData<sys_store_Model>("sys_store");
            // Store prices are downloaded only when GetSID and GetSPID return the same value.
            if (CommBusiness.GetSID() == CommBusiness.GetSPID())
            {
                if (BWLoading.CancellationPending)
                    return;
                RefreshTips("门店价格");
                UpdateData<t_bi_product_store_Model>("t_bi_product_store");
            }
            if (BWLoading.CancellationPending)
                return;
            RefreshTips("充值赠送设置");
            UpdateData<t_vip_recharge_scope_Model>("t_vip_recharge_scope");

            // These seven steps match the +7 added to MaxValue at the start.
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                if (BWLoading.CancellationPending)
                    return;
                RefreshTips("颜色");
                UpdateData<t_bi_color_Model>("t_bi_color");

                if (BWLoading.CancellationPending)
                    return;
                RefreshTips("尺码");
                UpdateData<t_bi_size_Model>("t_bi_size");


                if (BWLoading.CancellationPending)
                    return;
                RefreshTips("商品颜色尺码");
                UpdateData<t_bi_product_colorsize_list_Model>("t_bi_product_colorsize_list");


                if (BWLoading.CancellationPending)
                    return;
                RefreshTips("颜色尺码组");
                UpdateData<t_bi_colorsize_group_Model>("t_bi_colorsize_group");



                if (BWLoading.CancellationPending)
                    return;
                RefreshTips("颜色组配置");
                UpdateData<t_bi_color_group_config_Model>("t_bi_color_group_config");

                if (BWLoading.CancellationPending)
                    return;
                RefreshTips("尺码组配置");
                UpdateData<t_bi_size_group_config_Model>("t_bi_size_group_config");

                if (BWLoading.CancellationPending)
                    return;
                RefreshTips("服装里料配置");
                UpdateData<t_bi_otherdata_nocode_Model>("t_bi_otherdata_nocode");
            }


            if (BWLoading.CancellationPending)
                return;
            RefreshTips("热销商品设置");
            UpdateData<t_bi_product_hotsale_Model>("t_bi_product_hotsale");


            if (BWLoading.CancellationPending)
                return;
            RefreshTips("同步标签信息");
            UpdateData<t_label_print_flow_Model>("t_label_print_flow");

            #region 更新 线上商城订单
            // The mall order sync starts on a background thread and is not awaited, so the
            // remaining tables download alongside it.
            if (CommBusiness.GetMachGetMallOrderFlag() == "1")
            {
                try
                {
                    Thread mallThread = new Thread(() => { CommBusiness.mallOrderBusuness.Syn();});
                    mallThread.SetApartmentState(ApartmentState.STA);
                    mallThread.IsBackground = true;
                    mallThread.Start();
                }
                catch(Exception ex)
                {
                    Log4NetService.NotesToFile("同步商城订单异常："+ex.Message);
                }
            }
            #endregion

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("客户");
            UpdateData<t_customer_info_Model>("t_customer_info");

            if (BWLoading.CancellationPending)
                return;
            RefreshTips("送货人");
            UpdateData<t_bi_otherdata_Model>("t_bi_otherdata");


            if (BWLoading.CancellationPending)
                return;
            RefreshTips("收款账户");
            UpdateData<t_bi_bank_Model>("t_bi_bank");



            if (BWLoading.CancellationPending)
                return;
            RefreshTips("会员更多资料设置");
            UpdateData<t_vip_info_more_set_Model>("t_vip_info_more_set");

            // UpdateRegistByInfo runs with no cancel check before it; the last tip is shown after
            // it.
            ClientSynBusiness.UpdateRegistByInfo();
            RefreshTips("商品信息，请耐心等待...");

            // At login DeleteSaleBySaveTime(false) is the final step before the bar is filled.
            if (logLoading)
            {
                updateDataBusiness.DeleteSaleBySaveTime(false);
            }


            // Forces the bar to 100% however many steps were counted.
            NowValue = MaxValue;
        }

        /// <summary>
        /// 更新单表通用
        /// </summary>
        void UpdateData<T>(string tablename, bool onlyUpdateAll = false)
        {
            // onlyUpdateAll forces a full download for this table; otherwise the mode follows
            // increment. The result is written to the shared incrementUpdate field and stays there
            // after the call returns.
            if (onlyUpdateAll)
                incrementUpdate = false;
            else
            {
                if (increment == 1)
                {
                    incrementUpdate = true;
                }
                else
                {
                    incrementUpdate = false;
                }
            }
            int page = 0;
            // first starts true but is reassigned after the first page, so the loop stops as soon
            // as a page is null or holds fewer than 5000 rows.
            bool first = true;
            bool hasUpdate = false;
            List<T> AllList = new List<T>();
            do
            {
                page++;
                List<T> delist = ClientSynBusiness.CheckTableDown<T>(incrementUpdate, tablename, page);

                // When GetAndroidAppLabelPrn returns "1" and the label table returned rows, the
                // billid of the first row is passed to UpdateLabelPrnFlagBillID on a background
                // thread; a blank billid is skipped.
                if (CommBusiness.GetAndroidAppLabelPrn() == "1")
                {
                    //如果是标签 数据标识 Flag =1
                    try
                    {
                        if (tablename == "t_label_print_flow" && delist != null && delist.Count > 0)
                        {
                            var td = delist[0];
                            // T is generic, so the row is cast through object; the tablename check
                            // limits this to t_label_print_flow rows, and a failed cast is caught
                            // and logged below.
                            string sTmpBillid = ((t_label_print_flow_Model)(object)td).billid;
                            if (!string.IsNullOrWhiteSpace(sTmpBillid))
                            {
                                Thread imgThread = new Thread(() => ClientSynBusiness.UpdateLabelPrnFlagBillID(sTmpBillid));
                                imgThread.SetApartmentState(ApartmentState.STA);
                                imgThread.IsBackground = true;
                                imgThread.Start();
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        Log4NetService.NotesToFile("同步标签数据标识异常：" + ex.Message);
                    }
                }
                if (delist == null)
                {
                    first = false;
                    hasUpdate = false;
                }
                else
                {
                    first = delist.Count >= 5000;
                    if (!incrementUpdate)
                    {
                        hasUpdate = true;
                        AllList.AddRange(delist);
                    }
                    else
                    {
                        // Incremental pages are written as they arrive, through ReplaceData with
                        // an empty second argument.
                        DBBusiness.UpdateDataBusiness.ReplaceData<T>(tablename, "", delist);
                    }
                }
            }
            while (first);
            // A full download replaces the table once, with all pages together. When any page
            // came back null, the table is left untouched.
            if (!incrementUpdate)
            {
                if (hasUpdate)
                    comparmSynBusiness.UpdateALL<T>(tablename, AllList);
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        void Close()
        {
            // The main window has to be created on the UI thread, so it is queued with
            // BeginInvoke, and BaseClose runs without waiting for it.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Program.main = new ZMmain();
                Program.main.Show();
            }));
            BaseClose();
        }

        /// <summary>
        /// 刷新提示信息
        /// </summary>
        /// <param name="msg"></param>
        void RefreshTips(string msg)
        {

            // Each call moves the bar by one, clamps it to MaxValue and shows the step name with a
            // percentage. Example: NowValue 1 of MaxValue 3 gives 0.333 after rounding to three
            // places, 33.3 after scaling, and 33% after flooring.
            NowValue += 1;
            if (NowValue > MaxValue)
                NowValue = MaxValue;
            Tips = "同步 " + msg + " " + Math.Floor(Math.Round(NowValue / MaxValue, 3) * 100) + "%";
        }
        #endregion

        #region DataUpload日志上传

        /// <summary>
        /// Written by the upload worker and read once the wait dialog closes; a value above zero is
        /// reported as success.
        /// </summary>
        int uploadResult;
        void upLoadLogCommand(object obj)
        {
            // When offline, the upload is refused with a warning and the screen stays open.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // The upload runs on the LoadingWait worker; ShowDialog blocks this command until the
            // dialog is closed, and uploadResult is read only after that.
            var bw = new CommControls.LoadingWait("日志上传中......");
            bw.BWAsyn.DoWork += upLoading_BWAsyn_DoWork;
            bw.RunBWAsyn(null);
            bw.ShowDialog();
            if (uploadResult > 0)
                CMessageBox.ShowOK("上传成功");
            else
                CMessageBox.Show("上传失败");
            BaseClose();
        }

        /// <summary>
        /// sender is the LoadingWait worker, and the return value of UpLoadDBLogALL is stored for
        /// upLoadLogCommand to report.
        /// </summary>
        private void upLoading_BWAsyn_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var bw = sender as BackgroundWorker;

            if (bw.CancellationPending)
            {
                e.Cancel = true;
            }
            uploadResult = upLogBusiness.UpLoadDBLogALL();
        }
        #endregion
    }
}
