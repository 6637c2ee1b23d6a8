/*
 * Shows a progress dialog while master data is pulled from the server into the local database on a
 * BackgroundWorker. In login mode the sync starts from the constructor and the dialog closes
 * itself when done. Otherwise the panel is made visible, and the sync runs when OK is pressed,
 * uploads sale bills first and ends through BaseOkClose. UpdateServiceData walks a fixed sequence
 * of tables, each paged until a page has fewer than 5000 rows, merging pages incrementally or
 * collecting them for one batch write. NowValue and Tips report progress against MaxValue.
 */
using Commands = Models.Commands;
using NordeTro.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using SeviceLayer;
using Models.DBModels;
using System;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NordeTro.ViewModels
{
    public class LogLoadingViewModel : BaseViewModel
    {
        private double m_NowValue = 0;

        public virtual double NowValue
        {
            get { return m_NowValue; }
            set
            {
                m_NowValue = value;
                RaisePropertyChanged("NowValue");
            }
        }

        public virtual double MaxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }
        private double m_MaxValue = 99;

        public virtual string Tips
        {
            get { return m_Tips; }
            set
            {
                m_Tips = value;
                RaisePropertyChanged("Tips");
            }
        }

        private string m_Tips = string.Empty;


        /// <summary>
        /// 1 requests an incremental sync and any other value a full one. UpdateServiceData can
        /// force it to 0 when delete flags are set; during login, 0 blocks closing and sets
        /// Program.bindUpdateALL at the end.
        /// </summary>
        public int increment
        {
            get { return m_increment; }
            set
            {
                m_increment = value;
                RaisePropertyChanged("increment");
            }
        }

        private int m_increment = 1;

        /// <summary>
        /// Working mode recomputed from increment at the start of UpdateServiceData and in each
        /// UpdateData call; UpdateData may force it false for tables that are always fully
        /// refreshed.
        /// </summary>
        private bool incrementUpdate = true;

        System.ComponentModel.BackgroundWorker BWLoading;

        /// <summary>
        /// True for the login sync. Decides whether delete flags are processed, whether sale bills
        /// are uploaded first, whether old sales are pruned at the end and how completion closes
        /// the dialog.
        /// </summary>
        bool logLoading = true;

        private Visibility m_LoadVisibility = Visibility.Collapsed;

        public Visibility LoadVisibility
        {
            get { return m_LoadVisibility; }
            set
            {
                m_LoadVisibility = value;
                RaisePropertyChanged("LoadVisibility");
            }
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public Commands.DelegateCommand CloseCommand { get; set; }

        public Commands.DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// Worker handlers are attached before anything can start it, since with logloading true
        /// oKCommand runs right here. The incrementUpdate parameter only seeds the increment
        /// property.
        /// </summary>
        public LogLoadingViewModel(Action closeAction, Action OkcloseAction, bool logloading = true, int incrementUpdate = 1)
        {
            CloseCommand = new Commands.DelegateCommand(new Action<object>(closeCommand));
            OKCommand = new Commands.DelegateCommand(new Action<object>(oKCommand));

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            logLoading = logloading;
            increment = incrementUpdate;

            BWLoading = new System.ComponentModel.BackgroundWorker();
            BWLoading.WorkerSupportsCancellation = true;//支持异步取消

            BWLoading.DoWork += new System.ComponentModel.DoWorkEventHandler(BWLoading_DoWork);
            BWLoading.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWLoading_RunWorkerCompleted);

            if (logloading)
            {
                oKCommand(null);
            }
            else
            {
                LoadVisibility = System.Windows.Visibility.Visible;
            }
        }


        /// <summary>
        /// An exception from the sync is logged, shown and ends the dialog through Close, even in
        /// manual mode; a clean manual run ends through BaseOkClose instead.
        /// </summary>
        private void BWLoading_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Log4NetService.NotesToFile("同步数据异常：" + e.Error.Message);
                CMessageBox.Show("同步数据异常：" + e.Error.Message, 0);
                Close();
                return;
            }
            if (logLoading)
            {
                Close();
            }
            else
            {
                BaseOkClose();
            }
        }

        /// <summary>
        /// Runs on the worker thread, so an exception from UpdateServiceData reaches
        /// RunWorkerCompleted as e.Error.
        /// </summary>
        private void BWLoading_DoWork(object sender, DoWorkEventArgs e)
        {
            UpdateServiceData();
        }

        /// <summary>
        /// The IsBusy check makes repeated OK presses during a running sync do nothing.
        /// </summary>
        private void oKCommand(object obj)
        {
            if (!BWLoading.IsBusy)
            {
                BWLoading.RunWorkerAsync();
            }

        }

        /// <summary>
        /// Refuses to close only during a login sync whose increment is 0, which includes syncs
        /// switched to full mode by the delete flags.
        /// </summary>
        private void closeCommand(object obj)
        {
            if (logLoading && increment == 0)
            {
                CMessageBox.Show("正在交换全部数据，不能关闭", 0);
                return;
            }
            BaseClose();
        }

        private void UpdateServiceData()
        {
            bool bflag = false;

            NowValue = 0;

            // 40 is the scale for the fixed increments below; the product and VIP loops add per
            // page, so many pages can push NowValue past it, which RefreshTips clamps.
            MaxValue = 40;

            int page = 0;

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
                // Delete-all comes from either the stored update flag or the in-memory
                // CommBusiness flag. When set, sales and VIP data are deleted with true even if
                // their own flags are clear.
                bool delalldata = updateDataBusiness.GetRabbitDelALLDataUpdateFlag() == "1";
                if (!delalldata)
                {
                    delalldata = CommBusiness.RabbitDelALLDataFlag == 1;
                }
                if (delalldata || CommBusiness.RabbitDelSaleDataFlag == 1 || updateDataBusiness.GetRabbitDelSaleDataUpdateFlag() == "1")
                {
                    DBBusiness.DeleteSalesData(delalldata);
                    CommBusiness.RabbitDelSaleDataFlag = 0;
                }

                if (delalldata || CommBusiness.RabbitDelVIPDataFlag == 1 || updateDataBusiness.GetRabbitDelVIPDataUpdateFlag() == "1")
                {
                    DBBusiness.DeleteVipData(delalldata);
                    CommBusiness.RabbitDelVIPDataFlag = 0;
                }

                // Delete-all also switches the rest of this run to full sync and resets both
                // delete-all flags.
                if (delalldata)
                {
                    incrementUpdate = false;
                    increment = 0;
                    CommBusiness.RabbitDelALLDataFlag = 0;
                    updateDataBusiness.ResetRabbiDelALLDataUpdateFlag();
                }

                // This flag only forces a full sync; no local rows are deleted for it, and its
                // flags are reset before the download runs.
                if (CommBusiness.RabbitDelDataFlag == 1 || updateDataBusiness.GetRabbitDelDataUpdateFlag() == "1")
                {
                    incrementUpdate = false;
                    increment = 0;
                    //全量更新
                    CommBusiness.RabbitDelDataFlag = 0;
                    updateDataBusiness.ResetRabbiDelDataUpdateFlag();
                }
            }

            if (!logLoading)
            {
                //上传单据
                NowValue += 5;
                RefreshTips("上传单据");
                payBusiness.UploadSaleBill(true);

            }

            //商品分类
            UpdateData<t_bi_type_Model>("t_bi_type");
            NowValue += 5;
            RefreshTips("商品分类");

            ClientSynBusiness.CheckOEM();
            //商品档案
            page = 0;
            List<t_bi_product_Model> productAllList = new List<t_bi_product_Model>();

            //商品档案
            List<t_bi_product_Model> productList = new List<t_bi_product_Model>();
            bool isallFlag = false;

            // Products use CheckProduct and UpdateProduct rather than UpdateData. Example: pages
            // of 5000, 5000 and 1200 rows take three requests; the loop stops after the third
            // because 1200 is below 5000.
            do
            {
                page++;
                productList = ClientSynBusiness.CheckProduct(incrementUpdate, page);
                if (productList == null)
                {
                    bflag = false;
                    isallFlag = false;
                }
                else
                {
                    bflag = productList.Count >= 5000;
                    if (incrementUpdate)
                    {
                        comparmSynBusiness.UpdateProduct(productList);
                    }
                    else
                    {
                        //全量更新将数据分页下载到本地后再批量插入，以减少I/O次数，提升插入速度
                        isallFlag = true;
                        // Full mode collects every page and writes once after the loop. If any
                        // page is null, isallFlag is false and the existing table is left
                        // untouched.
                        productAllList.AddRange(productList);
                    }
                }

                NowValue += 3;
                RefreshTips("商品档案");
            } while (bflag);

            if (!incrementUpdate)
            {
                if (isallFlag)
                {
                    comparmSynBusiness.UpdateALL<t_bi_product_Model>("t_bi_product", productAllList);
                }
            }

            //异步，批量下载商品图片
            if ((!incrementUpdate && isallFlag))
            {
                // In a full sync with data, images for every downloaded product are fetched on a
                // background STA thread, so the sync continues without waiting.
                if (productAllList != null && productAllList.Count > 0)
                {
                    // The catch covers only creating and starting the thread; exceptions inside
                    // DownProductImage occur on that thread and are not caught here.
                    try
                    {
                        Thread myThread = new Thread(delegate ()
                        {
                            imgBusiness.DownProductImage(productAllList);
                        });
                        myThread.SetApartmentState(ApartmentState.STA);
                        myThread.IsBackground = true;
                        myThread.Start();
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("下载商品图片异常：" + ex.Message);
                    }
                }

            }
            else
            {
                // productList holds only the last page the loop fetched, so in incremental mode
                // only that page's images are requested; it is null when the last request returned
                // null, which skips the download.
                if ((productList != null && productList.Count > 0))
                {
                    try
                    {
                        Thread myThread = new Thread(delegate ()
                        {
                            imgBusiness.DownProductImage(productList);
                        });
                        myThread.SetApartmentState(ApartmentState.STA);
                        myThread.IsBackground = true;
                        myThread.Start();
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("下载商品图片异常：" + ex.Message);
                    }
                }
            }

            //会员分类
            UpdateData<t_vip_type_Model>("t_vip_type");
            NowValue += 3;
            RefreshTips("会员分类");

            //会员档案
            page = 0;
            isallFlag = false;
            List<t_vip_info_Model> vipallList = new List<t_vip_info_Model>();
            // Same paging as products, using CheckTableDown with UpdateVip for incremental pages
            // and UpdateALL for a full refresh.
            do
            {
                page++;
                var vipList = ClientSynBusiness.CheckTableDown<t_vip_info_Model>(incrementUpdate, "t_vip_info", page);
                if (vipList == null)
                {
                    bflag = false;
                    isallFlag = false;
                }
                else
                {
                    bflag = vipList.Count >= 5000;
                    if (incrementUpdate)
                    {
                        comparmSynBusiness.UpdateVip(vipList);
                    }
                    else
                    {
                        isallFlag = true;
                        vipallList.AddRange(vipList);
                    }
                }

                NowValue += 1;
                RefreshTips("会员资料");
            } while (bflag);

            if (!incrementUpdate)
            {
                if (isallFlag)
                {
                    comparmSynBusiness.UpdateALL<t_vip_info_Model>("t_vip_info", vipallList);
                }
            }

            //支付方式
            UpdateData<t_payway_info_Model>("t_bi_payway");
            NowValue += 1;
            RefreshTips("支付币种");

            //一品多码表
            UpdateData<t_bi_product_barcode_Model>("t_bi_product_barcode");
            NowValue += 1;
            RefreshTips("一品多码表");
            //促销方案
            UpdateData<t_mp_pt_master_Model>("t_mp_pt_master", true);

            NowValue += 1;
            RefreshTips("促销计划");

            //促销商品
            UpdateData<t_mp_pt_detail_Model>("t_mp_pt_detail", true);
            NowValue += 1;
            RefreshTips("促销计划明细");

            // Like the promotion master and detail tables, the store and free-gift tables pass
            // onlyUpdateAll, so they are always fully downloaded and replaced whatever increment
            // says.
            UpdateData<t_mp_store_Model>("t_mp_store", true);
            NowValue += 1;
            RefreshTips("促销门店");

            UpdateData<t_mp_pt_free_Model>("t_mp_pt_free", true);
            NowValue += 1;
            RefreshTips("促销赠送明细");

            // This table omits the flag, so UpdateData recomputes incrementUpdate from increment
            // again.
            UpdateData<t_mp_pt_item_Model>("t_mp_pt_item");
            NowValue += 1;
            RefreshTips("促销计划不参与商品");

            UpdateData<sys_user_Model>("sys_user");
            NowValue += 1;
            RefreshTips("用户");

            UpdateData<sys_store_Model>("sys_store");
            NowValue += 1;
            RefreshTips("门店");

            //参数
            CheckParameterDown();
            NowValue += 3;
            RefreshTips("参数");

            UpdateData<t_bi_product_image_Model>("t_bi_product_image");
            NowValue += 1;
            RefreshTips("商品图片");

            NowValue += 1;
            RefreshTips("商品信息，请耐心等待...");

            // Old sales are pruned only during a login sync.
            if (logLoading)
            {
                updateDataBusiness.DeleteSaleBySaveTime(false);
            }

            // Snaps the bar to full regardless of how many increments ran.
            NowValue = MaxValue;

            RefreshTips("完成");

            // Set when this login sync ran in full mode, including when a delete flag forced it.
            if (logLoading && increment == 0)
            {
                NordeTro.Program.bindUpdateALL = true;
            }
        }

        /// <summary>
        /// 初始化下载数据
        /// </summary>
        private void UpdateData<T>(string tablename, bool onlyUpdateAll = false)
        {
            // Forced full when onlyUpdateAll is set, otherwise recomputed from increment, so a
            // forced table does not carry full mode over to the next call.
            if (onlyUpdateAll)
            {
                incrementUpdate = false;
            }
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
            bool bflag = true;

            //全量更新将数据分页下载到本地后再批量插入，以减少I/O次数，提升插入速度
            bool isallFlag = false;
            List<T> proList = new List<T>();
            // Requests pages from 1 until a page has fewer than 5000 rows or the request returns
            // null. A null page clears isallFlag, so a full refresh stopped that way writes
            // nothing, while incremental pages already replaced stay written.
            do
            {
                page++;
                var prolist = ClientSynBusiness.CheckTableDown<T>(incrementUpdate, tablename, page);
                if (prolist == null)
                {
                    bflag = false;
                    isallFlag = false;
                }
                else
                {
                    bflag = prolist.Count >= 5000;
                    if (incrementUpdate)
                    {
                        DBBusiness.UpdateDataBusiness.ReplaceData<T>(tablename, "", prolist);
                    }
                    else
                    {
                        isallFlag = true;
                        proList.AddRange(prolist);
                    }
                }
            } while (bflag);

            if (!incrementUpdate)
            {
                if (isallFlag)
                {
                    comparmSynBusiness.UpdateALL<T>(tablename, proList);
                }
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void Close()
        {
            base.BaseClose();
        }

        /// <summary>
        /// 刷新提示
        /// </summary>
        /// <param name="msg"></param>
        private void RefreshTips(string msg)
        {
            // Clamping first keeps the text at or below 100%. Example: NowValue 13 of 40 gives
            // 0.325, times 100 is 32.5, floored to 32, shown as "32%".
            if (NowValue > MaxValue)
            {
                NowValue = MaxValue;
            }
            Tips = "同步 " + msg + " " +
                Math.Floor(Math.Round(NowValue / MaxValue, 3) * 100) + "%";
        }

        /// <summary>
        /// Fetches the parameter table with one request for page 1, page size 5000 and a fixed
        /// update time, so it ignores increment and never pages further. Every row is tagged
        /// SysParam before ReplaceData writes it. Any exception is logged and swallowed, so the
        /// remaining sync steps still run.
        /// </summary>
        private void CheckParameterDown()
        {
            try
            {
                var paramDict = new Dictionary<string, string>();
                paramDict.Add("tablename", "t_bi_parameter");
                paramDict.Add("pagesize", "5000");
                paramDict.Add("page", "1");
                paramDict.Add("updatetime", "2019-01-01 00:00:00");
                string url = ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/update/tabledown.do";
                Log4NetService.NotesToFile("请求" + url + ", tablename=t_bi_parameter");
                string res = ClientSynBusiness.ZMHttpRequest(url, paramDict, Constants.UpdateDataTimeOut);
                Log4NetService.NotesToFile("返回" + url + ", tablename=t_bi_parameter");
                if (!string.IsNullOrWhiteSpace(res))
                {
                    // The cast requires the response to be a JSON object; anything else throws and
                    // is caught below.
                    var resBody = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resBody))
                    {
                        // A missing data field becomes an empty string, which skips the write and
                        // leaves local parameters unchanged.
                        var dataCode = (resBody["data"]) == null ? "" : (resBody["data"]).ToString();
                        if (!string.IsNullOrWhiteSpace(dataCode))
                        {
                            var paramList = JsonConvert.DeserializeObject<List<t_bi_parameter_Model>>(dataCode).ToList();

                            foreach (var p in paramList)
                            {
                                p.type = "SysParam";
                            }

                            ComBusinessLayer.BaseBusiness.DBBusiness.UpdateDataBusiness.ReplaceData("t_bi_parameter", "", paramList);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("t_bi_parameter请求接口TableDown异常:" + ex.Message);
            }
        }
    }
}
