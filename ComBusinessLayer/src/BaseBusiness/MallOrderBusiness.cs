/*
 * Keeps an in-memory list of online mall orders pushed to this till, and turns those orders into
 * local sale and return bills. Pushed JSON arrives through Update, UpdateCancel and ReturnBill.
 * Update checks each order against OrderList, the local t_sale_master table and the server's own
 * copy before putting it at the head of the list. It may then auto-accept the order through
 * AutoGenOrder, which saves the local bill, posts the new status and prints a receipt. Syn
 * replaces the whole list from the server, and the other methods wrap single HTTP calls under
 * Constants.SERVER_URL that report back through a BusunessResult.
 */
using ComBusinessLayer.IBaseBusiness;
using Microsoft.Win32;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;

namespace ComBusinessLayer.BaseBusiness
{
    public class MallOrderBusiness : IMallOrderBusiness
    {
        private bool isReturnning = false;

        /// <summary>
        /// Guards the lookups, inserts, clearing and replacement of OrderList done by the push
        /// handlers, Syn, GetStatusNums and UpdateIsPrint. Fields of orders already in the list,
        /// such as orderstatus in UpdateCancel and isprint in UpdateIsPrint, are changed after the
        /// lock is released.
        /// </summary>
        private object Locker = new object();

        /// <summary>
        /// Orders from pushes are inserted at index 0, so the list reads newest first until Syn
        /// swaps in the server's list in whatever order the server returns.
        /// </summary>
        private List<t_mall_order_master_Model> OrderList = new List<t_mall_order_master_Model>();

        #region 推送线上微商城订单
        /// <summary>
        /// 推送线上微商城订单
        /// </summary>
        /// <param name="obj"></param>
        public void Update(JObject obj)
        {
            if (obj != null)
                SeviceLayer.Log4NetService.NotesToFile("收到商城订单数据:" + obj.ToString());
            string retmsg = "";
            // The order comes under the "data" key and its ToString text is what gets
            // deserialized. A missing or blank value ends the call before the sound plays or
            // anything is logged as an order.
            if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                retmsg = obj["data"].ToString();
            }

            if (string.IsNullOrWhiteSpace(retmsg))
            {
                return;
            }
            // The sound plays for every non-blank payload, before parsing and before the duplicate
            // checks, so a repeated push of the same billid still plays it.
            PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.NewOrder);

            t_mall_order_master_Model order = JsonConvert.DeserializeObject<t_mall_order_master_Model>(retmsg, ClientSynBusiness.JsonSeriSetting);
            // An order with a blank billid skips all of the list bookkeeping below but still
            // reaches the auto-accept check after this block.
            if (order != null && !string.IsNullOrWhiteSpace(order.billid))
            {
                // 数据源是否已推送过
                t_mall_order_master_Model item;
                lock (Locker)
                {
                    // Duplicates are found by billid only. The lock is released between this
                    // lookup and the insert below, and the database and server checks run in
                    // between.
                    item = OrderList.FirstOrDefault(c => c.billid == order.billid);
                }
                if (item == null)
                {
                    // A status outside 1..8 is only logged. The order still goes through the
                    // remaining checks and can still be added to the list.
                    if (order.orderstatus < 1 || order.orderstatus > 8)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("商城订单[" + order.flownoFormat + "]，状态异常orderstatus=" + order.orderstatus);
                    }

                    // A count above zero means a live sale bill (billflag 0) already carries this
                    // billno as its mallbill. The push then returns here, so the order is neither
                    // listed nor auto-accepted.
                    if (getLocalBillCount(order.billno) > 0)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("商城订单[" + order.flownoFormat + "]\r\n已生成本地订单,本次接收不处理");
                        return;
                    }

                    // This is a blocking call to getOrderInfo.do. A result of -1 means the pushed
                    // copy still says new order while the server's copy has moved on, and the push
                    // is dropped.
                    if (CheckOrderStatusOnLine(order) < 0)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("商城订单[" + order.flownoFormat + "]\r\n线上状态检查异常,本次接收不处理");
                        return;
                    }

                    lock (Locker)
                    {
                        OrderList.Insert(0, order);
                    }
                }
                else
                {
                    // This branch logs without returning, so a repeated push that still reads as a
                    // new order goes on to the auto-accept check. There, AutoGenOrder's own
                    // local-bill count stops a second bill once the first one is saved.
                    SeviceLayer.Log4NetService.NotesToFile("商城订单[" + order.flownoFormat + "], billid=" + order.billid + "，已推送到本地，本次接收不处理");
                }
            }


            // Auto-accept runs only when the setting reads "1" and the pushed status equals
            // NewOrder. Any exception thrown out of AutoGenOrder is caught and logged here, so the
            // push handler itself returns normally.
            if ((CommBusiness.GetMallOrderAutoFlag() == "1") &&  // 开启商城订单自动接单 
                (order.orderstatus == (int)CommBusiness.MallOrderStatus.NewOrder))   // 只有新订单才自动接单
            {
                try
                {
                    SeviceLayer.Log4NetService.NotesToFile("商城订单[" + order.flownoFormat + "]， 自动接单 开始");
                    AutoGenOrder(order);
                    SeviceLayer.Log4NetService.NotesToFile("商城订单[" + order.flownoFormat + "]， 自动接单 结束");
                }
                catch (Exception e)
                {
                    SeviceLayer.Log4NetService.NotesToFile("商城订单[" + order.flownoFormat + "]，自动接单 异常\r\n" + e.ToString());
                }
            }
        }

        /// <summary>
        /// 取商城订单列表
        /// </summary>
        /// <returns></returns>
        public List<t_mall_order_master_Model> GetOrderList()
        {
            // Returns the live list instance rather than a copy. After Syn the field points to a
            // new list, so a reference taken earlier keeps the old contents.
            return OrderList;
        }

        /// <summary>
        /// 取一状态订单数
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public int GetStatusNums(int status)
        {
            lock (Locker)
            {
                // For example, with listed orders at statuses 1, 1 and 3, GetStatusNums(1) returns
                // 2.
                return OrderList.Where(c => c.orderstatus == status).Count();
            }
        }
        #endregion

        #region 生成线下销售单
        /// <summary>
        /// Builds a local sale master from the mall order, one detail row per mall line plus an
        /// optional delivery-fee row, and a payment list. All three are saved in a single
        /// SavePayInfo call. Returns 1 when that call reports success and -1 otherwise. CODPayModel
        /// is only read when payoption is 2.
        /// </summary>
        public int SaveBill(t_mall_order_master_Model orderMaster, PaywayinfoModel CODPayModel = null)
        {
            SeviceLayer.Log4NetService.NotesToFile("商城订单[" + orderMaster.billno + "]生成销售单据 开始 " + JsonConvert.SerializeObject(orderMaster));

            IMasterDBBusiness masterBll = new MasterDBBusiness();
            IDetailBusiness detailBll = new DetailBusiness();
            IPayBusiness payBll = new PayBusiness();

            // NewMaster supplies the saleid, and every detail and payment row below is keyed by
            // item.saleid, so the master has to be built first.
            t_sale_master_Model item = masterBll.NewMaster(orderMaster);
            List<t_sale_detail_Model> detailList = new List<t_sale_detail_Model>();
            if (orderMaster.detailList != null && orderMaster.detailList.Count > 0)
            {
                foreach (t_mall_order_detail_Model order in orderMaster.detailList)
                {
                    t_sale_detail_Model detailItem = detailBll.NewDetail(order);
                    detailItem.saleid = item.saleid;
                    detailList.Add(detailItem);
                }

                // 配送费作为一项特殊的商品 录到明细商品中
                if (orderMaster.deliveryfee > 0)
                {
                    // The delivery fee becomes an extra detail row with quantity 1 and the fee as
                    // price and amount; a fee of 5 gives sellprice 5 and rramt 5. This row is only
                    // added when the order has at least one product line, because it sits inside
                    // the detail-list branch.
                    t_sale_detail_Model detailItem = new t_sale_detail_Model()
                    {
                        saleid = item.saleid,
                        productid = Constants.DeliveryProduct,
                        productno = Constants.DeliveryProduct,
                        productcode = Constants.DeliveryProduct,
                        productname = "微商城配送费",
                        qty = 1,
                        sellprice = orderMaster.deliveryfee,
                        rrprice = orderMaster.deliveryfee,
                        rramt = orderMaster.deliveryfee,
                        spid = CommBusiness.GetSPID(),
                        sid = CommBusiness.GetSID(),
                        createtime = CommBusiness.GetDateTimeNow()
                    };
                    detailList.Add(detailItem);
                }
            }
            else
            {
                // With no product lines the bill is still saved, with an empty detail list and no
                // delivery-fee row.
                SeviceLayer.Log4NetService.NotesToFile("商城订单" + orderMaster.billno + " 没有商品明细");
            }

            ObservableCollection<t_sale_payway_Model> payList = new ObservableCollection<t_sale_payway_Model>();
            // In the cash-on-delivery branch, one payment row is built from CODPayModel, which
            // defaults to null, and the order's online payList is ignored. AutoGenOrder never
            // calls SaveBill for this branch.
            if (orderMaster.payoption == 2)
            {
                // 货到付款
                payList = payBll.InsertSalePaywayList(payList, CODPayModel, item.saleid, 0, 0);
            }
            else
            {
                if (orderMaster.payList != null && orderMaster.payList.Count > 0)
                {
                    foreach (wx_pay_recode_Model payment in orderMaster.payList)
                    {
                        // MallPayToLocalPayList takes the running collection and returns it. Each
                        // online payment record is therefore appended in turn, and the returned
                        // collection replaces payList.
                        payList = payBll.MallPayToLocalPayList(item.saleid, payment, payList);
                    }
                }
            }

            // 保存主单，明细单，付款单
            bool result = payBll.SavePayInfo(item, BaseSevice.ToObservableCollection(detailList), BaseSevice.ToObservableCollection(payList));
            if (result)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
        #endregion

        #region 商城订单查询
        /// <summary>
        /// 从服务器上同步订单
        /// </summary>
        public void Syn()
        {
            // A network error, an unparsable reply or a failure reply is logged and leaves
            // OrderList as it was. The list is only touched once a successful reply with a data
            // object has been parsed.
            try
            {
                Dictionary<string, string> dicParam = new Dictionary<string, string>();
                // The request carries an empty data parameter, and the unfinished orders are read
                // back from data.list.
                dicParam.Add("data", "");
                string url = Constants.SERVER_URL + "/mall/queryUnFinishOrder.do";
                SeviceLayer.Log4NetService.NotesToFile("同步商城未完成订单 开始");
                string responseStr = ClientSynBusiness.ZMHttpRequest(url, dicParam);
                SeviceLayer.Log4NetService.NotesToFile("同步商城未完成订单 结束");
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject retObj = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                        JObject dataObj = (JObject)retObj["data"];
                        if (dataObj != null)
                        {
                            lock (Locker)
                            {
                                // Clearing and replacing happen under one lock, so readers that
                                // take Locker see either the old orders or the new ones. If
                                // data.list is missing or blank, the list stays cleared and empty;
                                // otherwise the field is pointed at the freshly deserialized list.
                                OrderList.Clear();
                                if (dataObj["list"] != null && !string.IsNullOrWhiteSpace(dataObj["list"].ToString()))
                                {
                                    OrderList = JsonConvert.DeserializeObject<List<t_mall_order_master_Model>>(dataObj["list"].ToString(), ClientSynBusiness.JsonSeriSetting);
                                }
                            }
                        }
                    }
                    else
                    {
                        // On a failure reply the list is left untouched and only retmsg is logged.
                        SeviceLayer.Log4NetService.NotesToFile("同步商城订单Syn错误:" + retObj["retmsg"].ToString());
                    }
                }
            }
            catch (Exception e)
            {
                SeviceLayer.Log4NetService.NotesToFile("同步商城订单Syn异常:" + e.ToString());
            }
        }

        /// <summary>
        /// Posts the requested status, together with the order's current orderstatus, to
        /// updateStatus.do. The BusunessResult carries success, the server message and an order. On
        /// success with data, that order is a new object parsed from the reply; in every other case
        /// it is the master that was passed in.
        /// </summary>
        public BusunessResult UpdateStatus(t_mall_order_master_Model master, int status, Dictionary<string, object> param = null)
        {
            bool success = false;
            string message = "";
            try
            {
                object expressid = null;
                object expressno = null;
                if (param != null)
                {
                    // The express fields are read only when param is given. A missing key leaves
                    // them null, and null is sent as an empty string below.
                    param.TryGetValue("expressid", out expressid);
                    param.TryGetValue("expressno", out expressno);
                }

                Dictionary<string, string> dicParam = new Dictionary<string, string>();
                dicParam.Add("billid", master.billid);
                dicParam.Add("billno", master.billno);
                dicParam.Add("orderstatus", master.orderstatus.ToString());
                dicParam.Add("status", status.ToString());
                // Only status 3 sends the express id and number. For any other status, the values
                // read from param are not sent.
                if (status == 3)
                {
                    dicParam.Add("expressid", expressid != null ? expressid.ToString() : "");
                    dicParam.Add("expressno", expressno != null ? expressno.ToString() : "");
                }
                dicParam.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());

                string url = Constants.SERVER_URL + "/mall/updateStatus.do";
                string responseStr = ClientSynBusiness.ZMHttpRequest(url, dicParam);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject retObj = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                        success = true;
                        if (retObj["data"] != null && !string.IsNullOrWhiteSpace(retObj["data"].ToString()))
                        {
                            // The replacement object comes from the server's JSON, so the
                            // selection flag is copied over by hand. The caller's own object is
                            // not changed, so callers must take the updated order from
                            // result.Data, as AutoGenOrder does for orderstatus.
                            bool IsSelected = master.IsSelected;
                            master = JsonConvert.DeserializeObject<t_mall_order_master_Model>(retObj["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            master.IsSelected = IsSelected;
                            SeviceLayer.Log4NetService.NotesToFile("商城订单" + master.billno + ", 更新状态成功，更新后状态为【" + master.orderstatus + master.orderstatusText + "】");
                        }
                    }
                    else
                    {
                        // A failure reply leaves success false and passes retmsg back as the
                        // message.
                        message = retObj["retmsg"].ToString();
                        SeviceLayer.Log4NetService.NotesToFile("商城订单" + master.billno + ", 更新状态失败：" + message);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception gives success false, with the exception message and the unchanged
                // master.
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("商城订单" + master.billno + ", 更新状态异常：" + e.ToString());
            }

            return new BusunessResult(success, message, master);
        }

        /// <summary>
        /// 本地是否存在单据
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public int getLocalBillCount(string billno)
        {
            // Counts sale masters for this store's sid with saletype 2, mallbill equal to billno,
            // and billflag 0. Single quotes in billno are doubled so the value stays inside its
            // quoted literal, and a null billno becomes an empty string. A null scalar counts as
            // 0.
            string sql = string.Format("select Count(*) from t_sale_master where sid={0} and saletype = 2 and mallbill = '{1}' and billflag = 0 ", CommBusiness.GetSID(), (billno ?? "").Replace("'", "''"));
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            if (obj != null)
            {
                return Convert.ToInt32(obj);
            }
            return 0;
        }

        public void UpdateCancel(JObject obj)
        {
            if (obj != null)
                SeviceLayer.Log4NetService.NotesToFile("收到商城确认取消订单数据:" + obj.ToString());
            string retmsg = "";
            // Uses the same data unwrapping as Update, but plays no sound and makes no database or
            // server checks.
            if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                retmsg = obj["data"].ToString();
            }

            if (string.IsNullOrWhiteSpace(retmsg))
            {
                return;
            }

            t_mall_order_master_Model order = JsonConvert.DeserializeObject<t_mall_order_master_Model>(retmsg, ClientSynBusiness.JsonSeriSetting);
            if (order != null && !string.IsNullOrWhiteSpace(order.billid))
            {
                // 数据源是否已推送过
                t_mall_order_master_Model item;
                lock (Locker)
                {
                    item = OrderList.FirstOrDefault(c => c.billid == order.billid);
                }
                if (item != null)
                {
                    // Only orderstatus is copied from the push; every other field of the listed
                    // order keeps its old value.
                    item.orderstatus = order.orderstatus;   // 待确认取消
                }
                else
                {
                    // When the order is not in the list, a full Syn runs on a background STA
                    // thread, so the push handler returns without waiting for the HTTP call. Syn
                    // is called on CommBusiness.mallOrderBusuness rather than on this instance.
                    SeviceLayer.Log4NetService.NotesToFile("本地未找到待确认取消单据[" + order.billno + "], 取货码[" + order.takecode + "]");
                    try
                    {
                        // 重新同步，让本地和线上保持一致
                        Thread syncOrder = new Thread(() =>
                        {
                            CommBusiness.mallOrderBusuness.Syn();
                        });
                        syncOrder.SetApartmentState(ApartmentState.STA);
                        // As a background thread, it does not keep the process alive if the app
                        // exits during the sync.
                        syncOrder.IsBackground = true;
                        syncOrder.Start();
                    }
                    catch (Exception e)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("同步商城订单异常：" + e.Message);
                    }
                }
            }
        }
        #endregion

        #region 已完成订单查询

        /// <summary>
        /// Fetches one page of finished orders along with the total count. When the count or list
        /// key is missing, count stays 0 and the list stays empty.
        /// </summary>
        public BusunessResult QueryFinishOrder(DateTime startDate, DateTime endDate, int currentPage, int pageSize, string code)
        {
            bool success = false;
            string message = "";
            int count = 0;
            List<t_mall_order_master_Model> list = new List<t_mall_order_master_Model>();
            try
            {
                Dictionary<string, string> dicParam = new Dictionary<string, string>();
                dicParam.Add("page", currentPage.ToString());
                dicParam.Add("pagesize", pageSize.ToString());
                // The start date is sent at 00:00:00 and the end date at 23:59:59 of its day, so
                // passing the same day for both covers that whole day.
                dicParam.Add("startdate", startDate.ToString("yyyy-MM-dd 00:00:00"));
                dicParam.Add("enddate", endDate.ToString("yyyy-MM-dd 23:59:59"));
                dicParam.Add("code", code);

                string url = Constants.SERVER_URL + "/mall/queryFinishOrder.do";
                SeviceLayer.Log4NetService.NotesToFile("查找商城已完成订单 开始");
                string responseStr = ClientSynBusiness.ZMHttpRequest(url, dicParam);
                SeviceLayer.Log4NetService.NotesToFile("查找商城已完成订单 结束");
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject retObj = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                        JObject data = (JObject)retObj["data"];
                        if (data != null)
                        {
                            // success is set only when data is a JSON object. A successful reply
                            // with a null data value leaves success false and the message empty.
                            success = true;
                            if (data["list"] != null && !string.IsNullOrWhiteSpace(data["list"].ToString()))
                            {
                                list = JsonConvert.DeserializeObject<List<t_mall_order_master_Model>>(data["list"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            }
                            if (data["count"] != null && !string.IsNullOrWhiteSpace(data["count"].ToString()))
                            {
                                // The count token is converted through its string form;
                                // non-numeric text throws and ends up in the catch as a failure.
                                count = Convert.ToInt32(data["count"].ToString());
                            }
                        }
                    }
                    else
                    {
                        message = retObj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
            }

            return new BusunessResult(success, message, count, list);
        }

        #endregion

        #region 更改已打印状态

        /// <summary>
        /// Tells the server the order has been printed. On success, the listed order with the same
        /// billid has isprint set to 1. The master passed in is changed only if it is that same
        /// listed object.
        /// </summary>
        public BusunessResult UpdateIsPrint(t_mall_order_master_Model master)
        {
            bool success = false;
            string message = "";
            try
            {
                Dictionary<string, string> dicParam = new Dictionary<string, string>();
                dicParam.Add("billid", master.billid);
                dicParam.Add("billno", master.billno);

                string url = Constants.SERVER_URL + "/mall/updateIsPrint.do";
                string responseStr = ClientSynBusiness.ZMHttpRequest(url, dicParam);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject retObj = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                        success = true;
                        t_mall_order_master_Model item;
                        lock (Locker)
                        {
                            item = OrderList.FirstOrDefault(c => c.billid == master.billid);
                        }
                        if (item != null && item.isprint != 1)
                        {
                            item.isprint = 1;
                        }
                    }
                    else
                    {
                        message = retObj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("商城订单" + master.billno + ", 更新已打印异常：" + e.ToString());
            }

            return new BusunessResult(success, message);
        }
        #endregion

        #region 退单
        /// <summary>
        /// 本地是否存在退单
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public int getReturnBillCount(string billno)
        {
            // Uses the same query as getLocalBillCount except billflag 1, so it counts return
            // bills already made for this mall billno.
            string sql = string.Format("select Count(*) from t_sale_master where sid={0} and saletype = 2 and mallbill = '{1}' and billflag = 1 ", CommBusiness.GetSID(), (billno ?? "").Replace("'", "''"));
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            if (obj != null)
            {
                return Convert.ToInt32(obj);
            }
            return 0;
        }

        /// <summary>
        /// Builds the negative mirror of SaveBill's output: billflag 1, and the master's retail
        /// amount, amount, payment, change and rounding flipped in sign, so amt 30 becomes -30.
        /// Details and payments follow the same pattern. Returns 1 when SavePayInfo succeeds and -1
        /// otherwise.
        /// </summary>
        public int SaveReturnBill(t_mall_order_master_Model orderMaster)
        {
            SeviceLayer.Log4NetService.NotesToFile("商城订单[" + orderMaster.billno + "]生成退货单据 开始 " + JsonConvert.SerializeObject(orderMaster));

            IMasterDBBusiness masterBll = new MasterDBBusiness();
            IDetailBusiness detailBll = new DetailBusiness();
            IPayBusiness payBll = new PayBusiness();

            t_sale_master_Model item = masterBll.NewMaster(orderMaster);
            item.billflag = 1;
            item.retailamt = item.retailamt * -1;
            item.amt = item.amt * -1;
            item.payment = item.payment * -1;
            item.change = item.change * -1;
            item.RemoveZero = item.RemoveZero * -1;
            List<t_sale_detail_Model> detailList = new List<t_sale_detail_Model>();
            if (orderMaster.detailList != null && orderMaster.detailList.Count > 0)
            {
                foreach (t_mall_order_detail_Model order in orderMaster.detailList)
                {
                    t_sale_detail_Model detailItem = detailBll.NewDetail(order);
                    detailItem.saleid = item.saleid;
                    // Only the quantity is negated; the price fields from NewDetail keep their
                    // sign. Each return line also gets presentflag 2 and a fresh createtime.
                    detailItem.qty = detailItem.qty * -1;
                    detailItem.createtime = CommBusiness.GetDateTimeNow();
                    detailItem.presentflag = 2;
                    detailList.Add(detailItem);
                }

                // 配送费作为一项特殊的商品 录到明细商品中
                if (orderMaster.deliveryfee > 0)
                {
                    // The return's delivery row has quantity -1 and a negative amount but positive
                    // prices; a fee of 5 gives qty -1, sellprice 5 and rramt -5.
                    t_sale_detail_Model detailItem = new t_sale_detail_Model()
                    {
                        saleid = item.saleid,
                        productid = Constants.DeliveryProduct,
                        productno = Constants.DeliveryProduct,
                        productcode = Constants.DeliveryProduct,
                        productname = "微商城配送费",
                        qty = -1,
                        sellprice = orderMaster.deliveryfee,
                        rrprice = orderMaster.deliveryfee,
                        rramt = orderMaster.deliveryfee * -1,
                        spid = CommBusiness.GetSPID(),
                        sid = CommBusiness.GetSID(),
                        createtime = CommBusiness.GetDateTimeNow()
                    };
                    detailList.Add(detailItem);
                }
            }
            else
            {
                SeviceLayer.Log4NetService.NotesToFile("商城订单" + orderMaster.billno + " 没有商品明细");
            }

            ObservableCollection<t_sale_payway_Model> payList = new ObservableCollection<t_sale_payway_Model>();
            if (orderMaster.payList != null && orderMaster.payList.Count > 0)
            {
                foreach (wx_pay_recode_Model payment in orderMaster.payList)
                {
                    // payamt is negated on the order's own payment objects, so the caller's
                    // orderMaster is changed by this call. Unlike SaveBill, there is no
                    // cash-on-delivery branch, and payments always come from payList.
                    payment.payamt = payment.payamt * -1;
                    payList = payBll.MallPayToLocalPayList(item.saleid, payment, payList);
                }
            }

            // 保存主单，明细单，付款单
            bool result = payBll.SavePayInfo(item, BaseSevice.ToObservableCollection(detailList), BaseSevice.ToObservableCollection(payList));
            if (result)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        public void ReturnBill(JObject obj)
        {
            if (obj != null)
                SeviceLayer.Log4NetService.NotesToFile("收到商城退款成功数据:" + obj.ToString());
            string retmsg = "";
            // Uses the same data unwrapping as Update; a blank payload ends the call silently.
            if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                retmsg = obj["data"].ToString();
            }

            if (string.IsNullOrWhiteSpace(retmsg))
            {
                return;
            }

            t_mall_order_master_Model orderMaster = JsonConvert.DeserializeObject<t_mall_order_master_Model>(retmsg, ClientSynBusiness.JsonSeriSetting);
            if (orderMaster == null)
            {
                SeviceLayer.Log4NetService.NotesToFile("商城退单:" + retmsg + ",解析json对象为null");
                return;
            }

            // The existing-return check runs first, so a repeated refund push is ignored even
            // though the sale bill exists. After it, a return is only built when a live sale bill
            // for this billno is found.
            if (getReturnBillCount(orderMaster.billno) > 0)
            {
                SeviceLayer.Log4NetService.NotesToFile("商城退单:" + orderMaster.billno + ",已生成过本地退单，不再处理");
                return;
            }

            if (getLocalBillCount(orderMaster.billno) <= 0)
            {
                SeviceLayer.Log4NetService.NotesToFile("商城退单:" + orderMaster.billno + ",未在本地生成销售订单，不需要生成退单");
                return;
            }

            if (SaveReturnBill(orderMaster) > 0)
            {
                SeviceLayer.Log4NetService.NotesToFile("商城退单:" + orderMaster.billno + ",生成本地退单成功");
                IPayBusiness payBll = new PayBusiness();
                // The upload runs only after a successful save; a failed save is logged and
                // nothing is uploaded.
                payBll.UploadSaleBill(true);	// 上传数据
            }
            else
            {
                SeviceLayer.Log4NetService.NotesToFile("商城退单:" + orderMaster.billno + ",生成本地退单失败");
            }
        }

        #endregion

        #region 自动接单
        /// <summary>
        /// Returns -1 when the bill already exists locally, when there are no detail lines, or when
        /// a non-COD order has no payments. Past those checks it returns 1 even if SaveBill fails;
        /// in that case flag stays false, and no status update or print happens.
        /// </summary>
        public int AutoGenOrder(t_mall_order_master_Model orderMaster)
        {
            if (getLocalBillCount(orderMaster.billno) > 0)
            {
                SeviceLayer.Log4NetService.NotesToFile("订单[" + orderMaster.billno + "]\r\n已生成本地订单,接单失败");
                return -1;
            }

            if (orderMaster.detailList == null || orderMaster.detailList.Count <= 0)
            {
                SeviceLayer.Log4NetService.NotesToFile("订单[" + orderMaster.billno + "]\r\n明细商品无效,接单失败");
                return -1;
            }

            bool flag = false;
            // For payoption 2, no local bill is saved here. flag is set directly, so the status
            // update and the receipt still go ahead.
            if (orderMaster.payoption == 2)
            {
                flag = true;

            }else
            {
                // A non-COD order needs at least one online payment record before a bill is saved.
                if (orderMaster.payList == null || orderMaster.payList.Count <= 0)
                {
                    SeviceLayer.Log4NetService.NotesToFile("订单[" + orderMaster.billno + "]\r\n无付款记录,接单失败");
                    return -1;
                }

                if (SaveBill(orderMaster) > 0)
                {
                    flag = true;
                }
            }

            if (flag)
            {
                // CommBusiness.UploadMallOrder is raised before the status call, and only when
                // flag is true.
                CommBusiness.UploadMallOrder = true;

                // 只有成功生成订单才更改线上状态为已接单
                BusunessResult result = UpdateStatus(orderMaster, 1);
                // Only orderstatus is taken from the reply. If the update fails, the order keeps
                // its old status and is still printed.
                if (result.Success)
                {
                    t_mall_order_master_Model newOrder = (t_mall_order_master_Model)result.Data;
                    orderMaster.orderstatus = newOrder.orderstatus;
                }

                // The printer gets a deep clone, so the print code works on its own copy and not
                // on the caller's order.
                PrintOrder(orderMaster.DeepClone());
            }

            return 1;

        }
        #endregion

        #region 商城小票打印
        /// <summary>
        /// 打印订单
        /// </summary>
        /// <param name="orderMaster"></param>
        public void PrintOrder(t_mall_order_master_Model orderMaster)
        {
            try
            {
                // 如果存在会员信息的话，需要打印出会员信息
                t_vip_info_Model vipInfo = null;
                // Member details are built only when vipid is non-blank. The local lookup result
                // is used, or a new empty model if the lookup returns null, and the order's own
                // member fields then overwrite it. The printed member values therefore always come
                // from the order.
                if (!string.IsNullOrWhiteSpace(orderMaster.vipid))
                {
                    vipInfo = DBBusiness.memberBusiness.QueryVIP<MemberInfoModel>(orderMaster.vipid);
                    if (vipInfo == null)
                    {
                        vipInfo = new t_vip_info_Model();
                    }
                    vipInfo.vipid = orderMaster.vipid;
                    vipInfo.vipno = orderMaster.vipno;
                    vipInfo.vipname = orderMaster.vipname;
                    vipInfo.nowpoint = orderMaster.nowpoint;
                    vipInfo.nowmoney = orderMaster.nowmoney;
                    vipInfo.allsalemoney = orderMaster.allsalemoney;
                }

                PrnModelBusiness.PrnMallOrderInfo(orderMaster, vipInfo);

            }
            catch (Exception e)
            {
                // Print errors are logged with their message only and are not rethrown, so callers
                // such as AutoGenOrder carry on.
                SeviceLayer.Log4NetService.NotesToFile("商城订单 打印异常:\r\n" + e.Message);
            }
        }
        #endregion


        #region 查询订单详情
        /// <summary>
        /// Fetches a single order by billid. A successful reply without data gives success true
        /// with a null order.
        /// </summary>
        public BusunessResult GetOrderInfo(string billid)
        {
            bool success = false;
            string message = "";
            t_mall_order_master_Model item = null;
            try
            {
                Dictionary<string, string> dicParam = new Dictionary<string, string>();
                dicParam.Add("billid", billid);
                string url = Constants.SERVER_URL + "/mall/getOrderInfo.do";
                string responseStr = ClientSynBusiness.ZMHttpRequest(url, dicParam);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject retObj = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                        success = true;
                        if (retObj["data"] != null && !string.IsNullOrWhiteSpace(retObj["data"].ToString()))
                        {
                            item = JsonConvert.DeserializeObject<t_mall_order_master_Model>(retObj["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                        }
                    }
                    else
                    {
                        message = retObj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("查询商城订单GetOrderInfo异常：" + e.ToString());
            }

            return new BusunessResult(success, message, item);
        }

        // 线上线下状态不同是常见异常， 所以不在弹框里提示，在接口内处理好
        private int CheckOrderStatusOnLine(t_mall_order_master_Model order)
        {
            // Returns -1 only when the lookup succeeds and returns an order, the pushed order is
            // at NewOrder, and the server's status is neither 0 nor NewOrder. A failed lookup
            // returns 1, so a network error does not block the push. For example, a push at
            // NewOrder with the server at any other nonzero status gives -1, while a server status
            // of 0 gives 1.
            BusunessResult result = GetOrderInfo(order.billid);
            if (result.Success)      // 暂定 如果线上已取消返回-1
            {
                t_mall_order_master_Model item = (t_mall_order_master_Model)result.Data;
                // 新接本地状态
                if (item != null && order.orderstatus == (int)CommBusiness.MallOrderStatus.NewOrder)
                {
                    // 不是新订单，or 已取消 状态 则记录下来
                    if (item.orderstatus != 0 && item.orderstatus != (int)CommBusiness.MallOrderStatus.NewOrder)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("商城订单[" + order.flownoFormat + "],本地状态[" + order.orderstatusText + "]与线上状态[" + item.orderstatusText + "(" + item.orderstatus + ")]不同");
                        return -1;
                    }
                }
            }
            return 1;
        }
        #endregion

        #region 查询快递信息
        /// <summary>
        /// Returns the express companies as anonymous objects with id taken from code and name
        /// taken from name. Entries with a blank code or name are skipped. success is set before
        /// the array cast, so a data value that is not an array ends in the catch with success
        /// still true and the exception message.
        /// </summary>
        public BusunessResult GetExpressInfo()
        {
            bool success = false;
            string message = "";
            List<object> list = new List<object>();
            try
            {
                Dictionary<string, string> dicParam = new Dictionary<string, string>();
                string url = Constants.SERVER_URL + "/mall/getExpressInfos.do";
                string responseStr = ClientSynBusiness.ZMHttpRequest(url, dicParam);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject retObj = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                        success = true;
                        if (retObj["data"] != null && !string.IsNullOrWhiteSpace(retObj["data"].ToString()))
                        {
                            JArray array = (JArray)retObj["data"];
                            foreach (JToken item in array)
                            {
                                string code = "";
                                string name = "";
                                JObject obj = (JObject)item;
                                if (obj["code"] != null && !string.IsNullOrWhiteSpace(obj["code"].ToString())) {
                                    code = obj["code"].ToString();
                                }
                                if (obj["name"] != null && !string.IsNullOrWhiteSpace(obj["name"].ToString()))
                                {
                                    name = obj["name"].ToString();
                                }
                                if (!string.IsNullOrWhiteSpace(code) && !string.IsNullOrWhiteSpace(name))
                                {
                                    list.Add(new
                                    {
                                        id = code,
                                        name = name
                                    });
                                }
                            }
                        }
                    }
                    else
                    {
                        message = retObj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("查询商城订单GetOrderInfo异常：" + e.ToString());
            }

            return new BusunessResult(success, message, list);
        }
        #endregion

        #region 切换微商城营业状态
        /// <summary>
        /// Reads the mall's business status. The data value is itself JSON text and is parsed a
        /// second time. status stays 0 when the reply, data or WXMALL_STATUS is missing.
        /// </summary>
        public BusunessResult GetMallStatus()
        {
            bool success = false;
            string message = "";
            int status = 0;
            try
            {
                Dictionary<string, string> dicParam = new Dictionary<string, string>();
                string url = Constants.SERVER_URL + "/mall/getMallParam.do";
                string responseStr = ClientSynBusiness.ZMHttpRequest(url, dicParam);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject retObj = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                        success = true;
                        if (retObj["data"] != null && !string.IsNullOrWhiteSpace(retObj["data"].ToString()))
                        {
                            JObject data = (JObject)JsonConvert.DeserializeObject(retObj["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            if (data != null && data["WXMALL_STATUS"] != null && !string.IsNullOrWhiteSpace(data["WXMALL_STATUS"].ToString()))
                            {
                                // Convert.ToInt16 goes through the token's conversion, so
                                // non-numeric text throws into the catch, while success has
                                // already been set to true.
                                status = Convert.ToInt16(data["WXMALL_STATUS"]);  //0暂缺 1营业 -1停业
                            }
                        }

                    }
                    else
                    {
                        message = retObj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("获取商城营业状态GetMallStatus异常：" + e.ToString());
            }

            return new BusunessResult(success, message, status);
        }

        /// <summary>
        /// Sends the status value to updateMallStatus.do as given, with no range check. The result
        /// carries only success and the server message.
        /// </summary>
        public BusunessResult UpdateMallStatus(int status)
        {
            bool success = false;
            string message = "";

            try
            {
                Dictionary<string, string> dicParam = new Dictionary<string, string>();
                dicParam.Add("status", status.ToString());
                string url = Constants.SERVER_URL + "/mall/updateMallStatus.do";
                string responseStr = ClientSynBusiness.ZMHttpRequest(url, dicParam);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject retObj = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                        success = true;
                    }
                    else
                    {
                        message = retObj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("更改商城营业状态UpdateMallStatus异常：" + e.ToString());
            }

            return new BusunessResult(success, message);

        }
        #endregion
    }
}
