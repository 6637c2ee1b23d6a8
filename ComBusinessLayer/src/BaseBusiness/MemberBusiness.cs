/*
 * Runs member operations for a sales client against a server and keeps a local SQLite copy in
 * step. Each server operation posts a string dictionary to a path under Constants.SERVER_URL
 * through ClientSynBusiness and parses the reply into a JObject. ClientSynBusiness.isSuccess
 * decides success; on a refusal, retmsg becomes the message, and the outcome is wrapped in a
 * BusunessResult. Replies that carry a member under data become a MemberInfoModel, and many
 * operations write it into t_vip_info through UpdateVipInfo; money movements also go to
 * t_vip_money_detail_pc through InsertVipMoney. Local queries are built as SQL text, escape quotes
 * with EscapeSql and are limited to the store condition from GetShareVIPSql. Some lookups fall
 * back to local data when CommBusiness.systemParam.IsOnline is false, and the pricing and points
 * helpers only calculate from member-type, product and sale-line settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using System.Data.SQLite;
using SeviceLayer.DbService;
using Newtonsoft.Json;
using Models.ReportCTModels;
using SeviceLayer;
using System.Threading;
using System.Windows;
using Newtonsoft.Json.Linq;
using comg = ComBusinessLayer;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 会员
    /// </summary>
    public class MemberBusiness : IMemberBusiness
    {
        /// <summary>
        /// 查询会员列表
        /// </summary>
        public BusunessResult GetMemberList(string code, string pageno, string pagesize, bool accurately, bool localExists)
        {
            // Every server-backed method here has the same shape: it starts from failure with an
            // empty message, posts fields to a server path, and sets _Success only when
            // ClientSynBusiness.isSuccess accepts the parsed reply. In this method the early
            // returns for accurate mode and for offline mode bypass that shape and return their
            // own results. _Success and _Message therefore matter only on the final paged-query
            // path at the bottom.
            bool _Success = false;
            string _Message = "";

            // The list begins empty and is then overwritten by the local search, so every later
            // return path carries either local rows, server rows or this empty list. It is never
            // null unless a deserializer returns null.
            List<MemberInfoModel> _DataList = new List<MemberInfoModel>();
            //<editor-fold desc="解析会员二维码">
            if (code.IndexOf("&") > 0)
            {
                // Scanned member codes can carry extra fields after an ampersand, and only the
                // text before the first '&' is kept as the search key. Example: "V1001&x" becomes
                // "V1001". The test is > 0, so a code that starts with '&' is left whole. A null
                // code throws here, before any try block, so that exception reaches the caller
                // instead of becoming a message.
                code = code.Substring(0, code.IndexOf("&"));
            }
            //</editor-fold>

            if (accurately)
            {
                // Accurate mode while offline searches only the local t_vip_info table with the
                // exact-match cascade and reports success even when nothing is found. Callers must
                // therefore check the list count, not Success, to tell a miss from a hit.
                if (!CommBusiness.systemParam.IsOnline)
                {
                    _DataList = QueryVIPByCodeAccurately<MemberInfoModel>(code);
                    return new BusunessResult(true, _Message, _DataList);
                }
                // When online, accurate mode skips the local search and asks the server directly.
                // localExists only chooses the searchtype value, 1 or 2, that
                // GetMemberInfoAccurately posts. PubMemberExists always passes false here, so its
                // server checks send 2.
                if (localExists)
                {
                    return GetMemberInfoAccurately(code, 1);
                }
                else
                {
                    return GetMemberInfoAccurately(code, 2);
                }
            }

            //<editor-fold desc="本地获取会员">
            //精准查询本地会员
            _DataList = QueryVIPByCodeAccurately<MemberInfoModel>(code);
            // The exact-match cascade ran first; only when it found nothing does the fuzzy LIKE
            // search over card id, mobile, number and name run. A fuzzy search can return many
            // rows, and the count decides the branch taken below.
            if (_DataList == null || _DataList.Count <= 0)
            {
                //精准查询无数据，模糊查询
                _DataList = QueryVIPByCode<MemberInfoModel>(code);
            }
            // Offline, the local result is final. It is returned as a success whether it holds
            // zero, one or many members, and no paging applies, so pageno and pagesize are ignored
            // on this path.
            if (!CommBusiness.systemParam.IsOnline)
            {
                return new BusunessResult(true, _Message, _DataList);
            }
            // Exactly one local hit means the member is already on this machine, so the server is
            // asked for that member's current data by vipid with searchtype 1. The server's reply,
            // not the local row, is what the caller receives. Zero or several local hits fall
            // through to the paged server search with the original code.
            if (_DataList != null && _DataList.Count() == 1)
            {
                //本地查询到数据(即代表当前数据已下行)，去获取下普通会员的在线数据
                return GetMemberInfoAccurately(_DataList[0].vipid, 1);
            }
            //</editor-fold>

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                // The paged query posts the trimmed code as cond, plus the page number and size as
                // the caller gave them. GetMemberList does not check that these strings are
                // numeric; the server interprets them.
                _DicPostData.Add("cond", code);
                _DicPostData.Add("page", pageno);
                _DicPostData.Add("pagesize", pagesize);
                string _PosMainUrl = Constants.SERVER_URL + "/vip/query.do";
                // A blank reply skips parsing and leaves _Success false with an empty message, so
                // the caller sees a failure with no text. _DataList still holds the local search
                // result at that point and is returned alongside the failure.
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        // A successful reply whose data field is absent or blank leaves _DataList
                        // as the earlier local search result, which is empty or holds several
                        // rows. Success here does not prove that the list came from the server.
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            _DataList = JsonConvert.DeserializeObject<List<MemberInfoModel>>(_PosObject["data"].ToString());
                            // otherdata holds card-count totals. They are attached only to the
                            // first member of the list and are skipped when the field is blank or
                            // the literal empty array "[]". When several members come back, the
                            // later ones never receive a CardNumList.
                            if (_PosObject["otherdata"] != null && !string.IsNullOrWhiteSpace(_PosObject["otherdata"].ToString()) && _PosObject["otherdata"].ToString() != "[]"
                                && _DataList != null && _DataList.Count > 0)
                            {
                                _DataList[0].CardNumList = JsonConvert.DeserializeObject<List<t_vip_cardnum_total_Model>>(_PosObject["otherdata"].ToString()).ToList();
                            }

                            //自动更新会员信息
                            if (_DataList.Count() == 1)
                            {
                                // When the server returns exactly one member, that row is written
                                // into the local table through UpdateVipInfo, so later offline
                                // lookups see its current balances and points. Lists of two or
                                // more members are returned without caching.
                                MemberInfoModel _MemberInfoModel = _DataList[0];
                                UpdateVipInfo(_MemberInfoModel);
                            }

                        }
                    }
                    else
                    {
                        // A refused request carries its text in retmsg. If retmsg is absent, the
                        // indexer yields null and ToString throws; the catch below then turns that
                        // into the exception's own message.
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Network, JSON and cast errors all end here as a message with _Success false.
                // _DataList keeps whatever the local search, or a partly finished server parse,
                // left in it.
                _Message = ex.Message;
            }


            // The returned list can come from three sources: the local search, the server's paged
            // query, or the local search again when the server reply had no data.
            return new BusunessResult(_Success, _Message, _DataList);
        }

        /// <summary>
        /// 获取共享会员查询语句
        /// </summary>
        public string GetShareVIPSql(string prefix = "")
        {
            // Builds the store condition that is appended to local member queries; prefix names
            // the table alias, and an empty prefix yields a bare sid column. Example: prefix "a"
            // with vipflag 1 gives "a.sid = " followed by CommBusiness.GetSPID(); any other
            // vipflag uses CommBusiness.GetSID(). The id is concatenated without quotes, so the
            // column is compared with a bare number.
            string _StrWhere = "sid";
            if (!string.IsNullOrWhiteSpace(prefix))
            {
                _StrWhere = prefix + ".sid";
            }
            if (CommBusiness.systemParam.StoreInfo.vipflag == 1)
            {
                _StrWhere += " = " + CommBusiness.GetSPID();
            }
            else
            {
                _StrWhere += " = " + CommBusiness.GetSID();
            }
            return _StrWhere;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles every single quote so that a value stays inside the quoted SQL literal it is
            // formatted into: a'b becomes a''b. null passes through as null, and string.Format
            // renders it as an empty string. Percent signs and underscores are left alone, so
            // inside LIKE patterns they still act as wildcards.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 查询会员类别
        /// </summary>
        public List<T> QueryVIPTypeList<T>()
        {
            // Reads the active member types for the current spid, limited by the shared-member
            // store condition. spid is inserted without quotes here, and DbHelper.ExecuteList maps
            // each row into T.
            string _Sql = string.Format(@"select * from t_vip_type where status = 1 and spid = {0} and {1}",
                CommBusiness.systemParam.spid.ToString(), GetShareVIPSql());
            return DbHelper.ExecuteList<T>(_Sql);
        }

        /// <summary>
        /// 查询会员信息
        /// </summary>
        public BusunessResult GetMemberInfo(string vipid, int zero = 0)
        {
            bool _Success = false;
            string _Message = "";

            MemberInfoModel model = new MemberInfoModel();
            // Offline, the member is read from the local table by vipid. The call reports success
            // even when QueryVIP finds nothing, so Data may be whatever ExecuteObject returns for
            // no row rather than a filled member.
            if (!CommBusiness.systemParam.IsOnline)
            {
                //离线直接返回本地会员信息
                model = QueryVIP<MemberInfoModel>(vipid);
                _Success = true;
                return new BusunessResult(_Success, _Message, model);
            }

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", vipid);
                // zero is forwarded as text. GetMemberInfo gives it no meaning of its own; the
                // server decides how to use it.
                _DicPostData.Add("zero", zero.ToString());
                string _PosMainUrl = Constants.SERVER_URL + "/vip/queryvipid.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            // The server's member replaces the blank model. Unlike GetMemberList,
                            // this lookup does not write the result back through UpdateVipInfo, so
                            // the local table is unchanged. If data is blank on a successful
                            // reply, the caller receives the new empty MemberInfoModel created
                            // above.
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());

                            if (_PosObject["otherdata"] != null && !string.IsNullOrWhiteSpace(_PosObject["otherdata"].ToString()))
                            {
                                // Card-count totals from otherdata are attached to the member.
                                // There is no check for the literal "[]" here, unlike
                                // GetMemberList; an empty array simply becomes an empty list.
                                model.CardNumList = JsonConvert.DeserializeObject<List<t_vip_cardnum_total_Model>>(_PosObject["otherdata"].ToString()).ToList();

                            }
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 公共会员检查  返回 -1 mothed 失败 ，返回 1  会员已存在 ,返回 -2 会员不存在 只有会员扫码会存在该情况，刷卡会员刷到不存在的并不会返回 
        /// </summary>
        public BusunessResult PubMemberExists(string code, bool newMember = false)
        {
            bool _Success = false;
            string _Message = "";

            // method is the real answer, carried in Data: 1 when the member exists locally or on
            // the server, -1 for a failed lookup or no match, and -2 only when newMember is set
            // and the server message contains Constants.MemberEmptyWarning. _Success alone cannot
            // tell -1 from -2, because both come back with _Success false.
            int method = -1;//-1为失败，1为成功，-2为新增


            //<editor-fold desc="解析会员二维码">
            if (code.IndexOf("&") > 0)
            {
                // The same '&' trimming as in GetMemberList, so both methods search with the same
                // key for the same scanned text. As there, a null code throws before any lookup.
                code = code.Substring(0, code.IndexOf("&"));

            }
            //</editor-fold>


            //<editor-fold desc="会员数据查询">
            //本地找
            List<MemberInfoModel> _DataList = QueryVIPByCodeAccurately<MemberInfoModel>(code);
            // A local exact match answers at once, without contacting the server, even when
            // online. The exact cascade tries the card id only when a card reader port is
            // configured.
            if (_DataList != null && _DataList.Count() > 0)
            {
                _Success = true;
                method = 1;
                return new BusunessResult(_Success, _Message, method);
            }

            //服务端查询
            BusunessResult ret = GetMemberList(code, "1", "50", true, false);
            // The server check goes through GetMemberList in accurate mode with localExists false,
            // so the page arguments are unused and searchtype 2 is posted. Offline, GetMemberList
            // repeats the same local exact search that just failed and returns an empty successful
            // list, which ends in -1 below.
            if (!ret.Success)
            {
                //系统异常情况
                if (newMember && ret.Message.Contains(Constants.MemberEmptyWarning))
                {
                    // Only new-member flows turn the server's empty-member warning into -2, and
                    // the message stays empty on this path. Callers must read the -2 code, not the
                    // text, to offer registration.
                    _Success = false;
                    method = -2;
                    return new BusunessResult(_Success, _Message, method);
                }
                _Success = false;
                method = -1;
                // Any other failure keeps code -1 and forwards the server's or the exception's
                // text, so the caller can show why the lookup failed.
                _Message = ret.Message;
                return new BusunessResult(_Success, _Message, method);
            }
            // The cast expects Data to be a List<MemberInfoModel>, which both
            // GetMemberInfoAccurately and the offline branch of GetMemberList supply.
            List<MemberInfoModel> _memlist = ret.Data as List<MemberInfoModel>;
            // A successful search that found no members also maps to -1, but without a message;
            // the empty message is how it differs from a failed request.
            if (_memlist.Count <= 0)
            {
                //会员找不到
                _Success = false;
                method = -1;
                return new BusunessResult(_Success, _Message, method);
            }
            //</editor-fold>


            _Success = true;
            // At least one member came back from the server. PubMemberExists caches nothing
            // itself, but GetMemberInfoAccurately has already written the member locally when
            // exactly one was returned.
            method = 1;
            return new BusunessResult(_Success, _Message, method);
        }


        /// <summary>
        /// 会员发行
        /// </summary>
        public BusunessResult MemberAdd(MemberInfoModel model, t_payway_info_Model payway, sys_user_Model user, decimal payamt, decimal amt, string billno,string jscardid)
        {
            bool _Success = false;
            string _Message = "";

            // Validation runs in a fixed order and returns on the first problem: null model, then
            // blank vipno, vipname and typeid. Each message is a prompt for the user, and no
            // request is sent in these cases.
            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }
            if (string.IsNullOrWhiteSpace(model.vipno))
            {
                return new BusunessResult(false, "请输入会员编号!", model);
            }
            if (string.IsNullOrWhiteSpace(model.vipname))
            {
                return new BusunessResult(false, "请输入会员名称!", model);
            }
            if (string.IsNullOrWhiteSpace(model.typeid))
            {
                return new BusunessResult(false, "请选择会员分类!", model);
            }


            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                // The whole member is posted as one JSON string under data with Json.NET's default
                // settings, which include null properties.
                _DicPostData.Add("data", JsonConvert.SerializeObject(model));
                // payway and user are optional. A null payway posts empty payid and payname, and a
                // null user posts empty saleid and salename, so issuance can be sent without
                // payment details. billno and jscardid are posted as given.
                _DicPostData.Add("payid", payway == null ? "" : payway.payid);
                _DicPostData.Add("payname", payway == null ? "" : payway.name);
                _DicPostData.Add("payamt", payamt.ToString());
                _DicPostData.Add("amt", amt.ToString());
                _DicPostData.Add("saleid", user == null ? "" : user.userid);
                _DicPostData.Add("salename", user == null ? "" : user.name);
                _DicPostData.Add("billno", billno);
                _DicPostData.Add("jscardid", jscardid);

                // rfcardid is added only when the model has one, so for members without a card the
                // field is absent rather than blank.
                if (!string.IsNullOrWhiteSpace(model.rfcardid))
                {
                    _DicPostData.Add("rfcardid", model.rfcardid);
                }
                
                // Like the other write operations here, the request carries a fresh id from
                // ClientSynBusiness.GetSynQueryResultID and a queryresulttims value. The value is
                // 5 here and 10 in the two payment calls; ClientSynBusiness and the server decide
                // how these fields are used.
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/addvip.do";
                // The loading variant of the request takes a waiting text, here the issuance
                // message. The plain ZMHttpRequest used by the lookups takes none.
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "会员发行中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            // The server's copy of the new member, with its assigned vipid and
                            // balances, replaces the caller's model. It is cached locally before
                            // the money detail is written, so InsertVipMoney records the server's
                            // vipid.
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                            UpdateVipInfo(model);

                            //过账会员储值支付明细
                            if (payway != null)
                            {
                                // Issuance with a payment is logged as money-detail type 2, and
                                // InsertVipMoney skips the row when payamt is zero. A success
                                // reply without data writes nothing locally and returns the
                                // caller's model unchanged.
                                InsertVipMoney(model, payway, 2, payamt);
                            }
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员性别
        /// </summary>
        public List<ComboxItemModel> GetMemberSex()
        {
            // Built fresh on each call. The two entries use the single-argument ComboxItemModel
            // constructor, while the other option lists here also pass a value.
            List<ComboxItemModel> _DataList = new List<ComboxItemModel>();
            _DataList.Add(new ComboxItemModel("男"));
            _DataList.Add(new ComboxItemModel("女"));
            return _DataList;
        }

        /// <summary>
        /// 会员有效期
        /// </summary>
        public List<ComboxItemModel> GetMemberValidType()
        {
            List<ComboxItemModel> _DataList = new List<ComboxItemModel>();
            // Built fresh on each call; the option values are the strings "0" and "1", not
            // numbers, so whatever reads them back compares text.
            _DataList.Add(new ComboxItemModel("长期有效", "0"));
            _DataList.Add(new ComboxItemModel("有效期", "1"));
            return _DataList;
        }

        /// <summary>
        /// 会员储值
        /// </summary>
        public BusunessResult MemberAddMoney(MemberInfoModel model, t_payway_info_Model payway, sys_user_Model user, decimal payamt, decimal giveamt, string remark, string billno, decimal point = 0, string scopeid = "")
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }
            // A recharge requires a payment method with a non-zero id, whereas issuance accepts a
            // null payway. Both checks return before any request is made.
            if (payway == null || payway.id == 0)
            {
                return new BusunessResult(false, "请选择支付币种", model);
            }


            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                _DicPostData.Add("payid", payway.payid);
                _DicPostData.Add("payname", payway.name);
                _DicPostData.Add("payamt", payamt.ToString());
                _DicPostData.Add("giveamt", giveamt.ToString());
                _DicPostData.Add("memo", remark);
                // oldamt is the balance the client currently holds in model.nowmoney, so a stale
                // model sends a stale starting balance. The server's reply carries the new
                // balance.
                _DicPostData.Add("oldamt", model.nowmoney.ToString());
                _DicPostData.Add("saleid", user == null ? "" : user.userid);
                _DicPostData.Add("salename", user == null ? "" : user.name);
                _DicPostData.Add("billno", billno);
                _DicPostData.Add("point", point.ToString());
                // addtype is always "1" for single and batch recharge alike. scopeid is the
                // recharge-rule id returned by QueryAdd, or empty when no rule is passed.
                _DicPostData.Add("addtype", "1");
                _DicPostData.Add("scopeid", scopeid);
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/add.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "会员充值中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            // The returned member replaces the input and is cached, so the local
                            // balance reflects the recharge before the method returns.
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                            UpdateVipInfo(model);

                            //过账会员储值支付明细
                            if (payway != null)
                            {
                                // The money detail is type 1 and records both the paid amount and
                                // the bonus giveamt. payway cannot be null here because of the
                                // check at the top, so this test always passes.
                                InsertVipMoney(model, payway, 1, payamt, giveamt);
                            }
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }
            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员积分冲减
        /// </summary>
        public BusunessResult MemberPoint(MemberInfoModel model, decimal point, string remark)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }
            // Only exactly zero is rejected. Positive and negative values both pass and are posted
            // with their sign, so the number itself carries the direction of the adjustment.
            if (point == 0)
            {
                return new BusunessResult(false, "冲减积分值无效", model);
            }


            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                _DicPostData.Add("point", point.ToString());
                _DicPostData.Add("memo", remark);
                // billno is posted as an empty string for this call, as it is in Point2Amt.
                _DicPostData.Add("billno", "");
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/point.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "积分冲减中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                            UpdateVipInfo(model);

                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员密码修改
        /// </summary>
        public BusunessResult MemberChangePwd(MemberInfoModel model, string pwd, string newpwd)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }


            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                // Both the old and the new password are posted as the caller gave them. There is
                // no local check that they differ or are non-empty; the server decides, and its
                // retmsg becomes the message.
                _DicPostData.Add("pwd", pwd);
                _DicPostData.Add("newpwd", newpwd);
                string _PosMainUrl = Constants.SERVER_URL + "/vip/changepwd.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                            UpdateVipInfo(model);

                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员退卡
        /// </summary>
        public BusunessResult MemberRefund(MemberInfoModel model, t_payway_info_Model payway, decimal payamt)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }


            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                // A null payway posts empty payment fields and also skips the local money detail
                // after success.
                _DicPostData.Add("payid", payway == null ? "" : payway.payid);
                _DicPostData.Add("payname", payway == null ? "" : payway.name);
                _DicPostData.Add("payamt", payamt.ToString());
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/refund.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "会员退卡中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                            UpdateVipInfo(model);

                            //过账会员储值支付明细
                            if (payway != null)
                            {
                                // Refunds are money-detail type 3, which InsertVipMoney stores
                                // with a negated amount: payamt 50 becomes rramt -50.
                                InsertVipMoney(model, payway, 3, payamt);
                            }
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员补卡
        /// </summary>
        public BusunessResult MemberReissue(MemberInfoModel model, string newvipno, string rfcardid)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }


            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                // The current vipno and the replacement newvipno are both posted together with the
                // card id. After success, the cached local row is replaced with the server's copy
                // of the member.
                _DicPostData.Add("newvipno", newvipno);
                _DicPostData.Add("rfcardid", rfcardid);
                string _PosMainUrl = Constants.SERVER_URL + "/vip/reissue.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                            UpdateVipInfo(model);

                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员挂失
        /// </summary>
        public BusunessResult MemberLost(MemberInfoModel model)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }


            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                // A loss report posts only the two identifiers. The change is made on the server
                // and reaches the local table through UpdateVipInfo only when the reply includes
                // the member.
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                string _PosMainUrl = Constants.SERVER_URL + "/vip/lost.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                            UpdateVipInfo(model);

                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员卡作废
        /// </summary>
        public BusunessResult MemberInvalid(MemberInfoModel model)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }


            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                // The same two-identifier request as MemberLost, sent to the invalid path. When
                // the reply has no data, the local row stays as it was.
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                string _PosMainUrl = Constants.SERVER_URL + "/vip/invalid.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                            UpdateVipInfo(model);

                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员解挂失
        /// </summary>
        public BusunessResult MemberUnLost(MemberInfoModel model)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }


            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                // Sends the same request as MemberLost to the unlost path; apart from the URL, the
                // request and the local update are identical.
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                string _PosMainUrl = Constants.SERVER_URL + "/vip/unlost.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                            UpdateVipInfo(model);

                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员积分兑换
        /// </summary>
        public BusunessResult QueryPoint2Amt(string typeid, decimal point)
        {
            bool _Success = false;
            string _Message = "";

            decimal _PointAmt = 0m;
            // A blank typeid fails at once with Data 0, before any request.
            if (string.IsNullOrWhiteSpace(typeid))
            {
                return new BusunessResult(false, "会员类别id无效", _PointAmt);
            }

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("typeid", typeid);
                _DicPostData.Add("point", point.ToString());
                string _PosMainUrl = Constants.SERVER_URL + "/vip/querypoint2amt.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            // data holds a plain number that Convert.ToDecimal parses with the
                            // current culture. _Success was already set, so if parsing throws, the
                            // catch stores the message while the result stays successful with
                            // amount 0.
                            _PointAmt = Convert.ToDecimal(_PosObject["data"].ToString());
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, _PointAmt);
        }

        /// <summary>
        /// 会员积分兑换储值
        /// </summary>
        public BusunessResult Point2Amt(MemberInfoModel model, decimal point, decimal amt, string remark)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                _DicPostData.Add("point", point.ToString());
                _DicPostData.Add("amt", amt.ToString());
                _DicPostData.Add("memo", remark);
                _DicPostData.Add("billno", "");
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/point2amt.do";
                // The waiting text is empty for this call. Both point and amt are posted, and the
                // returned member, with updated points and balance, is cached.
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                            UpdateVipInfo(model);

                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }
            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员储值规则查询
        /// </summary>
        public BusunessResult QueryAdd(string typeid, decimal amt)
        {
            bool _Success = false;
            string _Message = "";

            decimal _GiveAmt = 0;
            decimal _Rechargpoint = 0;
            string _Scopeid = "";
            if (string.IsNullOrWhiteSpace(typeid))
            {
                // A blank typeid fails with only the give amount and recharge points as data
                // values, while the normal return adds the rule id as a third value. Callers that
                // read the third value must allow for its absence.
                return new BusunessResult(false, "会员类别id无效", _GiveAmt, _Rechargpoint);
            }

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("typeid", typeid);
                _DicPostData.Add("amt", amt.ToString());
                string _PosMainUrl = Constants.SERVER_URL + "/vip/queryVipRule.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            // data is parsed a second time as its own JSON object, because the
                            // rule fields sit one level below the reply.
                            JObject _PosData = (JObject)JsonConvert.DeserializeObject(_PosObject["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            if (_PosData["giveamt"] != null && !string.IsNullOrWhiteSpace(_PosData["giveamt"].ToString()))
                            {
                                // giveamt and rechargpoint stay 0 when absent, so a type without a
                                // matching rule yields zeros rather than a failure.
                                _GiveAmt = Convert.ToDecimal(_PosData["giveamt"].ToString());
                            }
                            if (_PosData["rechargpoint"] != null && !string.IsNullOrWhiteSpace(_PosData["rechargpoint"].ToString()))
                            {
                                _Rechargpoint = Convert.ToDecimal(_PosData["rechargpoint"].ToString());
                            }
                            //储值规则id
                            if (_PosData["id"] != null && !string.IsNullOrWhiteSpace(_PosData["id"].ToString()))
                            {
                                // The rule id is returned as the third value. MemberAddMoney and
                                // MemberBatchAddMoney post it as scopeid.
                                _Scopeid = _PosData["id"].ToString();
                            }
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, _GiveAmt, _Rechargpoint, _Scopeid);
        }

        /// <summary>
        /// 查询会员次卡类别列表
        /// </summary>
        public List<T> QueryVIPCardNumComboList<T>()
        {
            // Lists the active count-card packages for the current spid and store scope. It keeps
            // only packages that have at least one row in t_vip_cardnum_set with the same typeid,
            // so packages without items never appear in the result.
            string _Sql = string.Format(@"select * from t_vip_cardnum_combo where status = 1 and spid = '{0}' and {1}
            and exists(select 1 from t_vip_cardnum_set detail where detail.typeid = t_vip_cardnum_combo.typeid)",
                CommBusiness.systemParam.spid.ToString(), GetShareVIPSql());
            return DbHelper.ExecuteList<T>(_Sql);
        }

        /// <summary>
        /// 查询会员次卡类别列表
        /// </summary>
        public List<T> QueryVIPCardNumSetList<T>(string typeid)
        {
            // Returns the items of one package joined to t_bi_product for the product name. The
            // inner join and both status filters drop items whose product is inactive or absent.
            // typeid is escaped, and spid is quoted here.
            string _Sql = string.Format(@"select a.*,b.name as productname from t_vip_cardnum_set a , t_bi_product b where a.productid = b.productid and b.status = 1 and a.status = 1 and a.spid = '{0}' and a.typeid='{1}' and {2}",
                CommBusiness.systemParam.spid.ToString(), EscapeSql(typeid), GetShareVIPSql("a"));
            return DbHelper.ExecuteList<T>(_Sql);
        }

        /// <summary>
        /// 会员充次
        /// </summary>
        public BusunessResult MemberAddNum(MemberInfoModel model, t_payway_info_Model payway, sys_user_Model user, string typeid, decimal payamt, decimal amt, string billno, List<t_vip_cardnum_set_Model> list,string remark)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                _DicPostData.Add("payid", payway == null ? "" : payway.payid);
                _DicPostData.Add("payname", payway == null ? "" : payway.name);
                _DicPostData.Add("amt", amt.ToString());
                _DicPostData.Add("payamt", payamt.ToString());
                // The package id is posted under the name numid and the chosen items as a JSON
                // array under detailList. remark is sent under remark, not under memo as in
                // recharge.
                _DicPostData.Add("numid", typeid);
                _DicPostData.Add("billno", billno);
                _DicPostData.Add("saleid", user == null ? "" : user.userid);
                _DicPostData.Add("salename", user == null ? "" : user.name);
                _DicPostData.Add("detailList", JsonConvert.SerializeObject(list));
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("remark", remark);
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/updateCardnum.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "会员次卡购买中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            // The returned member replaces the input but is not cached through
                            // UpdateVipInfo. Only the money detail, type 4, is recorded locally.
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());

                            //过账会员储值支付明细
                            if (payway != null)
                            {
                                InsertVipMoney(model, payway, 4, payamt);
                            }
                        }

                        // Card-count totals are applied even when data was blank; in that case
                        // they land on the caller's original model.
                        if (_PosObject["otherdata"] != null && !string.IsNullOrWhiteSpace(_PosObject["otherdata"].ToString()))
                        {
                            model.CardNumList = JsonConvert.DeserializeObject<List<t_vip_cardnum_total_Model>>(_PosObject["otherdata"].ToString());
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员退次
        /// </summary>
        public BusunessResult MemberRefundNum(MemberInfoModel model, t_payway_info_Model payway, sys_user_Model user,
            List<Dictionary<string, string>> returnData, decimal payamt, string billno)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }

            try
            {
                //获取服务接口的地址
                string _data = "";
                // A null returnData posts an empty string rather than the JSON text null.
                if (returnData != null)
                {
                    _data = JsonConvert.SerializeObject(returnData);
                }
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("data", _data);
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                _DicPostData.Add("payid", payway == null ? "" : payway.payid);
                _DicPostData.Add("payname", payway == null ? "" : payway.name);
                _DicPostData.Add("payamt", payamt.ToString());
                _DicPostData.Add("saleid", user == null ? "" : user.userid);
                _DicPostData.Add("salename", user == null ? "" : user.name);
                _DicPostData.Add("billno", billno);
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/refundnum.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "会员次卡退货中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            // No local money detail and no member cache are written on this path;
                            // MemberRefundCardNum is the variant that records type 5.
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                        }

                        if (_PosObject["otherdata"] != null && !string.IsNullOrWhiteSpace(_PosObject["otherdata"].ToString()))
                        {
                            model.CardNumList = JsonConvert.DeserializeObject<List<t_vip_cardnum_total_Model>>(_PosObject["otherdata"].ToString());
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员类别查询
        /// </summary>
        public T QueryMemberType<T>(string typeid)
        {
            // Loads one active member type by typeid; GetMemberPrice relies on it for the discount
            // and price rules. ExecuteObject maps the row into T.
            string _Sql = string.Format(@"select * From t_vip_type where status = 1 and spid ={0} and typeid = '{1}' and {2}",
                CommBusiness.systemParam.spid.ToString(),
                EscapeSql(typeid), GetShareVIPSql());
            return DbHelper.ExecuteObject<T>(_Sql);
        }

        /// <summary>
        /// 会员类别查询
        /// </summary>
        public T QueryVipType<T>(string typeid)
        {
            // Runs the same SQL text as QueryMemberType, so both methods return the same row for
            // the same typeid.
            string _Sql = string.Format(@"select * From t_vip_type where status = 1 and spid ={0} and typeid = '{1}' and {2}",
                CommBusiness.systemParam.spid.ToString(),
                EscapeSql(typeid), GetShareVIPSql());
            return DbHelper.ExecuteObject<T>(_Sql);
        }

        /// <summary>
        /// 判断会员是否生日
        /// </summary>
        public bool IsMemberBirthDay(MemberInfoModel member)
        {
            // Only the birthday column is tested; birthdaylan plays no part, so a member with only
            // that value never counts as having a birthday today. A null member throws here.
            if (member.birthday == null)
            {
                return false;
            }
            var _day = DateTime.Now;
            var _birthday = member.birthday.Value;
            // Compares month and day with the local clock and ignores the year. A 29 February
            // birthday therefore matches only in leap years.
            if (_day.Month == _birthday.Month
                && _day.Day == _birthday.Day)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否会员日
        /// </summary>
        public bool IsMemberDay()
        {
            var _num = 0;
            // vipdaytype picks the calendar. "1" numbers the weekday with Monday as 1 and moves
            // Sunday from 0 to 7; "2" uses the day of the month, 1 to 31. Any other value means
            // there is no member day.
            switch (CommBusiness.systemParam.vipdaytype)
            {
                case "1":
                    var _day = System.DateTime.Now;
                    _num = Convert.ToInt16(_day.DayOfWeek);
                    if (_num == 0)
                    {
                        _num = 7;
                    }
                    break;
                case "2":
                    _num = System.DateTime.Now.Day;
                    break;
                default:
                    return false;
            }
            // vipdayset is read as a string of flags, one character per day, at position num-1.
            // Example: vipdayset "0000011" with type "1" marks Saturday (6) and Sunday (7). A
            // string shorter than num returns false instead of failing, for example a 7-character
            // set checked on day 15.
            if (CommBusiness.systemParam.vipdayset.Length >= _num && CommBusiness.systemParam.vipdayset.Substring(_num - 1, 1) == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取会员价
        /// </summary>
        public object[] GetMemberPrice(MemberInfoModel member, t_bi_product_Model product, t_sale_detail_Model detail)
        {
            // The result starts from the line's current discount and price. Discounts are
            // percentages where 100 means full price, as the final *_Discount/100 steps show.
            decimal _Discount = detail.discount;
            decimal _RRPRice = detail.rrprice;

            bool _IsMemberPrice = false;

            // A null return means no member pricing applies and the caller keeps the line as it
            // is. That happens with no member, no active local type, no product, no detail, or a
            // discount-type member buying a product without dscflag 1.
            if (member == null || member.id == 0)
            {
                return null;
            }
            t_vip_type_Model _Type = QueryMemberType<t_vip_type_Model>(member.typeid);
            if (_Type == null || _Type.id == 0)
            {
                return null;
            }
            if (product == null)
            {
                return null;
            }
            // For discount-type members (prefetype 1), only products with dscflag 1 qualify. Other
            // prefetypes continue even for such products; the flag is checked again later for the
            // birthday and member-day discounts.
            if (_Type.prefetype == 1)
            {
                if (product.dscflag != 1 || product.dscflag == null)
                {
                    //该商品不参与优惠
                    return null;
                }
            }
            if (detail == null)
            {
                return null;
            }

            // prefetype selects where the member price comes from: 0 none, 1 the type's discount,
            // 2 to 4 the product's mprice1 to mprice3, and 5 to 7 its pfprice1 to pfprice3. Cases
            // 2 to 7 follow the same steps with a different column.
            switch (_Type.prefetype)
            {
                //<editor-fold desc="会员优惠方式">
                case 0://无
                    break;
                case 1://会员折扣

                    _RRPRice = detail.rrprice;
                    // A type discount of zero or less leaves the line's discount unchanged and
                    // _IsMemberPrice false.
                    if (_Type.discount > 0)
                    {
                        _Discount = _Type.discount;
                        _IsMemberPrice = true;
                    }
                    break;
                case 2://会员价1
                    //空值或0时会员价不生效
                    if (product.mprice1 == null || product.mprice1 == 0 || detail.presentflag == 1)
                    {
                        // An absent or zero price in the chosen column leaves the line price as it
                        // is, and so do lines with presentflag 1.
                        break;
                    }
                    //启用促销价时，不操作
                    if (product.pricetype == 5 || product.pricetype == 6)
                    {
                        // pricetype 5 and 6 keep the line price; the final step reads
                        // detail.sellprice for these types instead of product.sellprice.
                        break;
                    }
                    // A line price that was already changed from sellprice and is lower than the
                    // member price is kept, unless MemberDisByDiscount is "1". Example: sellprice
                    // 10, line price 7, mprice1 8; the case breaks and 7 stays.
                    if (product.sellprice != _RRPRice && _RRPRice < product.mprice1 && CommBusiness.systemParam.MemberDisByDiscount != "1")
                    {
                        break;
                    }

                    // Otherwise the member price replaces the line price, even when it is higher
                    // than a line price that still equals sellprice.
                    _RRPRice = product.mprice1.Value;

                    // With MemberDisByDiscount "1", the line's own discount is kept and marked for
                    // use, so the member price is discounted again at the end. Otherwise the
                    // discount resets to 100 and the member price stands alone, although a
                    // birthday or member-day discount can still apply.
                    if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                    {
                        _Discount = detail.discount;
                        _IsMemberPrice = true;
                    }
                    else
                    {
                        _Discount = 100;
                    }
                    break;
                // Same steps as case 2, reading mprice2.
                case 3://会员价2
                    //空值或0时会员价不生效
                    if (product.mprice2 == null || product.mprice2 == 0 || detail.presentflag == 1)
                    {
                        break;
                    }
                    //启用促销价时，不操作
                    if (product.pricetype == 5 || product.pricetype == 6)
                    {
                        break;
                    }
                    if (product.sellprice != _RRPRice && _RRPRice < product.mprice2 && CommBusiness.systemParam.MemberDisByDiscount != "1")
                    {
                        break;
                    }
                    _RRPRice = product.mprice2.Value;

                    if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                    {
                        _Discount = detail.discount;
                        _IsMemberPrice = true;
                    }
                    else
                    {
                        _Discount = 100;
                    }
                    break;
                // Same steps as case 2, reading mprice3.
                case 4://会员价3
                    //空值或0时会员价不生效
                    if (product.mprice3 == null || product.mprice3 == 0 || detail.presentflag == 1)
                    {
                        break;
                    }
                    //启用促销价时，不操作
                    if (product.pricetype == 5 || product.pricetype == 6)
                    {
                        break;
                    }
                    if (product.sellprice != _RRPRice && _RRPRice < product.mprice3 && CommBusiness.systemParam.MemberDisByDiscount != "1")
                    {
                        break;
                    }
                    _RRPRice = product.mprice3.Value;

                    if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                    {
                        _Discount = detail.discount;
                        _IsMemberPrice = true;
                    }
                    else
                    {
                        _Discount = 100;
                    }
                    break;
                // Same steps as case 2, reading pfprice1.
                case 5://零售价1
                    //空值或0时会员价不生效
                    if (product.pfprice1 == null || product.pfprice1 == 0 || detail.presentflag == 1)
                    {
                        break;
                    }
                    //启用促销价时，不操作
                    if (product.pricetype == 5 || product.pricetype == 6)
                    {
                        break;
                    }
                    if (product.sellprice != _RRPRice && _RRPRice < product.pfprice1 && CommBusiness.systemParam.MemberDisByDiscount != "1")
                    {
                        break;
                    }
                    _RRPRice = product.pfprice1.Value;

                    if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                    {
                        _Discount = detail.discount;
                        _IsMemberPrice = true;
                    }
                    else
                    {
                        _Discount = 100;
                    }
                    break;
                // Same steps as case 2, reading pfprice2.
                case 6://零售价2
                    //空值或0时会员价不生效
                    if (product.pfprice2 == null || product.pfprice2 == 0 || detail.presentflag == 1)
                    {
                        break;
                    }
                    //启用促销价时，不操作
                    if (product.pricetype == 5 || product.pricetype == 6)
                    {
                        break;
                    }
                    if (product.sellprice != _RRPRice && _RRPRice < product.pfprice2 && CommBusiness.systemParam.MemberDisByDiscount != "1")
                    {
                        break;
                    }
                    _RRPRice = product.pfprice2.Value;

                    if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                    {
                        _Discount = detail.discount;
                        _IsMemberPrice = true;
                    }
                    else
                    {
                        _Discount = 100;
                    }
                    break;
                // Same steps as case 2, reading pfprice3.
                case 7://零售价3
                    //空值或0时会员价不生效
                    if (product.pfprice3 == null || product.pfprice3 == 0 || detail.presentflag == 1)
                    {
                        break;
                    }
                    //启用促销价时，不操作
                    if (product.pricetype == 5 || product.pricetype == 6)
                    {
                        break;
                    }
                    if (product.sellprice != _RRPRice && _RRPRice < product.pfprice3 && CommBusiness.systemParam.MemberDisByDiscount != "1")
                    {
                        break;
                    }
                    _RRPRice = product.pfprice3.Value;

                    if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                    {
                        _Discount = detail.discount;
                        _IsMemberPrice = true;
                    }
                    else
                    {
                        _Discount = 100;
                    }
                    break;
                    //</editor-fold>
            }
            //<editor-fold desc="判断以会员类别生特生的会员生日折扣与会员日折扣">
            //1.先判断是否生日，是否配置生日折扣
            //2.先判断当前时间是否是会员日，判断当前时间是否配置会员日折扣
            //以 会员类别生特生的会员生日折扣与会员日折扣优惠中至强优惠力度计算
            if (IsMemberBirthDay(member))
            {
                // A birthday discount applies only when it is set, is stronger than the current
                // discount (a lower number) and the product has dscflag 1. Example: current 95
                // with birthdiscount 90 becomes 90.
                if (_Type.birthdiscount > 0 && _Type.birthdiscount < _Discount)
                {
                    if (product.dscflag == 1)
                    {
                        _Discount = _Type.birthdiscount;
                        _IsMemberPrice = true;
                    }
                }
            }
            if (IsMemberDay())
            {
                // The member-day discount is checked after the birthday one, against the value
                // already lowered, so the lower of the two wins. Example: birthday 90 with member
                // day 85 gives 85; member day 92 leaves 90.
                if (_Type.vipdaydiscount > 0 && _Type.vipdaydiscount < _Discount)
                {
                    if (product.dscflag == 1)
                    {
                        _Discount = _Type.vipdaydiscount;
                        _IsMemberPrice = true;
                    }
                }
            }
            //</editor-fold>

            if (CommBusiness.systemParam.MemberDisByDiscount == "1")
            {
                // In discount-on-price mode, the chosen price is multiplied by the discount and
                // rounded to three places: price 8 at 90 gives 7.2. Without _IsMemberPrice the
                // price is returned unchanged.
                if (_IsMemberPrice)
                {
                    _RRPRice = Math.Round(_RRPRice * _Discount / 100, 3);
                }
            }
            else
            {
                if (_IsMemberPrice)
                {
                    // In the other mode the discount is taken from the list price, which is
                    // product.sellprice or, for promotion types 5 and 6, the line's sellprice. It
                    // is used only if it beats the current price. Example: sellprice 10, member
                    // price 8, birthday 85 gives 8.5, which is not lower, so 8 stays but 85 is
                    // still returned as the discount.
                    decimal _CurrentPrice = product.sellprice;
                    if (product.pricetype == 5 || product.pricetype == 6)
                    {
                        _CurrentPrice = detail.sellprice;
                    }

                    decimal _DisPrice = Math.Round(_CurrentPrice * _Discount / 100, 3);

                    if (_DisPrice < _RRPRice)
                    {
                        _RRPRice = _DisPrice;
                    }
                }
            }

            // Returns two boxed decimals, the price first and the discount second, which callers
            // unpack by position.
            return new object[] { _RRPRice, _Discount };
        }

        /// <summary>
        /// 会员扣款，返回值需要做判断 -1：网络出错;1:成功
        /// </summary>
        public BusunessResult MemberPay(string vipid, string vipno, string payid, string payname, decimal payamt, decimal oldamt, string billno, int seq = 1)
        {
            bool _Success = false;
            string _Message = "";
            // _ExceptionFlag marks an unknown outcome, meaning a blank reply or an exception. A
            // reply in which the server refuses the payment is a known answer and does not set it.
            bool _ExceptionFlag = false;
            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", vipid);
                _DicPostData.Add("vipno", vipno);
                _DicPostData.Add("payid", payid);
                _DicPostData.Add("payname", payname);
                _DicPostData.Add("payamt", payamt.ToString());
                _DicPostData.Add("oldamt", oldamt.ToString());
                _DicPostData.Add("billno", billno);
                // seq is posted as memo. The reversal below posts the same billno and memo, so
                // both requests carry the same identifying values.
                _DicPostData.Add("memo", seq.ToString());
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                // This payment call sends 10 where most other write calls send 5.
                _DicPostData.Add("queryresulttims", "10");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/pay.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "会员扣款中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
                else
                {
                    _ExceptionFlag = true;
                }
            }
            catch (Exception ex)
            {
                _ExceptionFlag = true;
                _Message = ex.Message;
            }
            // After an unknown outcome, the payment is reversed on a background STA thread that
            // calls MemberUnPay with the same arguments. MemberPay returns at once with _Success
            // false; it neither waits for nor reports the reversal, whose result is only logged.
            // Because the thread is a background thread, it ends if the process exits first.
            if (_ExceptionFlag)
            {
                Log4NetService.NotesToFile("会员付款接口返回空或异常，自动取消会员付款");
                ThreadStart _TheadStart = new ThreadStart(() =>
                      {
                          this.MemberUnPay(vipid, vipno, payid, payname, payamt, oldamt, billno, seq);
                      });
                Thread t_thread = new Thread(_TheadStart);
                t_thread.SetApartmentState(System.Threading.ApartmentState.STA);
                t_thread.IsBackground = true;
                t_thread.Start();
            }

            return new BusunessResult(_Success, _Message);
        }

        /// <summary>
        /// 获取会员账单
        /// </summary>
        public string GetMemberBillNo()
        {
            // The bill number is "MR", then the machine number from CommBusiness.GetMachNo, then
            // the local time as yyMMddHHmmssfff (15 digits down to milliseconds). Two calls on one
            // machine within the same millisecond produce the same number.
            return "MR" + CommBusiness.GetMachNo() + (System.DateTime.Now.ToString("yyMMddHHmmssfff"));
        }

        /// <summary>
        /// 会员编辑
        /// </summary>
        public BusunessResult MemberEdit(MemberInfoModel model)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }
            try
            {
                //序列化时保留空项
                var jsonSerializerSettings = new JsonSerializerSettings();
                // Null fields are written explicitly as JSON null, with indented formatting, so
                // the server receives every property of the model. The member in the reply is then
                // cached locally.
                jsonSerializerSettings.NullValueHandling = NullValueHandling.Include;
                string content = JsonConvert.SerializeObject(model, Formatting.Indented, jsonSerializerSettings);

                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("data", content);
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/modify.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());

                            UpdateVipInfo(model);
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }
            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员扣次
        /// </summary>
        public BusunessResult MemberPayNum(MemberInfoModel model, List<Dictionary<string, string>> payList, string billno, string remark)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }

            try
            {
                //获取服务接口的地址
                string _data = JsonConvert.SerializeObject(payList);
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("data", _data);
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                _DicPostData.Add("billno", billno);
                _DicPostData.Add("remark", remark);
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/paynum.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "次卡消费中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        // After success the consumption is recorded locally with opertype 2, even
                        // when the reply has no member data. Each payList entry must hold
                        // productid, productname and qty keys; InsertCardNumDetail logs an absent
                        // key instead of throwing. GetJKDCardNumData later sums these opertype 2
                        // rows.
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            // The returned member replaces the input but is not cached through
                            // UpdateVipInfo.
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                        }

                        if (_PosObject["otherdata"] != null && !string.IsNullOrWhiteSpace(_PosObject["otherdata"].ToString()))
                        {
                            model.CardNumList = JsonConvert.DeserializeObject<List<t_vip_cardnum_total_Model>>(_PosObject["otherdata"].ToString());
                        }
                        //过账次卡消费明细
                        InsertCardNumDetail(model, payList, billno, 2);
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }
            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员查询
        /// </summary>
        public T QueryVIP<T>(string vipid)
        {
            //加载与会员类别的信息
            string _Sql = string.Format(@"select a.*,ifnull(b.name,'') as typename,b.salelimittype,b.salelimitset,b.salelimitamt,b.salelimitmult From t_vip_info a left join t_vip_type b on a.spid = b.spid and a.typeid = b.typeid and b.status = 1 where a.spid ={0} and a.vipid = '{1}' and a.status = 1 and {2}",
                CommBusiness.systemParam.spid.ToString(),
                EscapeSql(vipid), GetShareVIPSql("a"));
            // Reads one active member by vipid together with its type name, which is an empty
            // string when no active type row matches, and the sale-limit columns that
            // GetVIPSaleLimitAmount reads. When no row matches, the caller gets whatever
            // ExecuteObject returns.
            return DbHelper.ExecuteObject<T>(_Sql);
        }

        /// <summary>
        /// 查询会员寄存商品
        /// </summary>
        public BusunessResult GetMemberLeaveItemList(string vipid)
        {
            bool _Success = false;
            string _Message = "";
            List<t_vip_leave_item_Model> _DataList = new List<t_vip_leave_item_Model>();

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                // Lists the member's deposited goods from the server only. There is no offline
                // path and nothing is cached.
                _DicPostData.Add("vipid", vipid);
                string _PosMainUrl = Constants.SERVER_URL + "/vip/queryVipDeposit.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            _DataList = JsonConvert.DeserializeObject<List<t_vip_leave_item_Model>>(_PosObject["data"].ToString());
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }
            return new BusunessResult(_Success, _Message, _DataList);
        }

        /// <summary>
        /// （会员类型 积分设置优先）获取会员获得的积分
        /// </summary>
        public decimal GetMemberPoint(MemberInfoModel memberModel, t_vip_type_Model typeModel, t_bi_product_Model productModel, decimal amount, decimal qty)
        {
            // A null type or null product earns 0 points before any other check.
            if (typeModel == null || productModel == null)
            {
                return 0;
            }
            bool _BProduct = false;
            // The member-type settings are the defaults: pointtype, pointbase and point. The
            // product or its category can replace all three below.
            int _PointType = typeModel.pointtype;
            int _PointBase = typeModel.pointbase;
            decimal _Point = typeModel.point;
            //商品是否开启积分
            if (productModel.pointflag != 1)
            {
                // Both the product's pointflag and the member type's pointflag must be 1;
                // otherwise the result is 0.
                return 0;
            }
            //积分类别是否开启积分
            if (typeModel.pointflag != 1)
            {
                return 0;
            }
            //商品设置了积分时取商品设置
            if (productModel.pointtype != 0
                && productModel.pointbase != null && productModel.pointbase != 0
                && productModel.point != null && productModel.point != 0)
            {
                // A product with a non-zero pointtype and non-zero base and point overrides the
                // member type. All three must be set, or the product is ignored for the rule.
                _BProduct = true;
                _PointType = productModel.pointtype.Value;
                _PointBase = productModel.pointbase.Value;
                _Point = productModel.point.Value;
            }

            if (!_BProduct)
            {
                // Without a product override, the product's category is read through
                // ProductBusiness.QueryTypesMemberPoint. A category with pointflag other than 1
                // blocks points entirely, and a fully set category overrides the type. A null
                // category keeps the type settings.
                t_bi_type_Model _TypesModel = DBBusiness.ProductBusiness.QueryTypesMemberPoint(productModel.typeid);
                if (_TypesModel != null)
                {
                    if (_TypesModel.pointflag != 1)
                    {
                        return 0;
                    }
                    //商品类型设置了积分时取类型设置
                    if (_TypesModel.pointtype != 0
                        && _TypesModel.pointbase != null && _TypesModel.pointbase != 0
                        && _TypesModel.point != null && _TypesModel.point != 0)
                    {
                        _BProduct = true;
                        _PointType = _TypesModel.pointtype.Value;
                        _PointBase = _TypesModel.pointbase.Value;
                        _Point = _TypesModel.point.Value;
                    }
                }
            }

            decimal _Amt = amount;
            //按数量
            if (_PointType == 2)
            {
                // pointtype 2 earns points by quantity; any other value earns by amount.
                _Amt = qty;
            }
            decimal _Point2 = 0;
            if (_PointBase > 0)
            {
                // Points are proportional, not stepped: amount 250, base 100 and point 2 give 250
                // / 100 * 2 = 5. A base of zero or less earns 0.
                _Point2 = _Amt / _PointBase * _Point;
            }
            //会员生日
            if (IsMemberBirthDay(memberModel))
            {
                if (typeModel.birthpointratio > 0)
                {
                    // The birthday and member-day ratios are applied one after the other, so they
                    // can stack: 5 points with birth ratio 2 and day ratio 1.5 give 15. Ratios of
                    // zero or less are ignored.
                    _Point2 *= typeModel.birthpointratio;
                }
            }
            if (IsMemberDay())
            {
                if (typeModel.vipdaypointratio > 0)
                {
                    _Point2 *= typeModel.vipdaypointratio;
                }
            }
            // The final value is rounded to two decimals.
            return Math.Round(_Point2, 2);
        }

        /// <summary>
        /// 更新本地会员信息
        /// </summary>
        public void UpdateVipInfo(t_vip_info_Model model)
        {
            if (model == null)
            {
                return;
            }

            // replace into inserts the row, or deletes and reinserts any row that conflicts with a
            // unique key of t_vip_info. The cached member is therefore overwritten as a whole by
            // the server's copy, and columns outside this list get their defaults. A null model
            // writes nothing.
            string _Sql = @"replace into t_vip_info ( id,spid,sid,typeid,vipno,vipname,mobile,address,password,birthday,birthdaylan,sex,idcardno,rfcardid,jscardid,wxopenid,validflag,validdate,overflag,overmoney,nowpoint,nowmoney,alladdmoney,allsalemoney,pocketmoney,usedate,refunddate,lastsaledate,cardstatus,memo,status,createid,createtime,updatetime,operid,opername,vipid,imageurl,issuesid ) values ( @id,@spid,@sid,@typeid,@vipno,@vipname,@mobile,@address,@password,@birthday,@birthdaylan,@sex,@idcardno,@rfcardid,@jscardid,@wxopenid,@validflag,@validdate,@overflag,@overmoney,@nowpoint,@nowmoney,@alladdmoney,@allsalemoney,@pocketmoney,@usedate,@refunddate,@lastsaledate,@cardstatus,@memo,@status,@createid,@createtime,@updatetime,@operid,@opername,@vipid,@imageurl,@issuesid  )";
            SQLiteParameter[] _Params ={
                                   
                         new SQLiteParameter("@id", model.id),
                         new SQLiteParameter("@spid",model.spid), 
                         new SQLiteParameter("@sid",model.sid), 
                         new SQLiteParameter("@typeid",model.typeid), 
                         new SQLiteParameter("@vipno", model.vipno), 
                         new SQLiteParameter("@vipname", model.vipname), 
                         new SQLiteParameter("@mobile", model.mobile), 
                         new SQLiteParameter("@address", model.address), 
                         new SQLiteParameter("@password", model.password), 
                         new SQLiteParameter("@birthday", model.birthday), 
                         new SQLiteParameter("@birthdaylan", model.birthdaylan), 
                         new SQLiteParameter("@sex", model.sex), 
                         new SQLiteParameter("@idcardno", model.idcardno), 
                         new SQLiteParameter("@rfcardid", model.rfcardid), 
                         new SQLiteParameter("@jscardid", model.jscardid), 
                         new SQLiteParameter("@wxopenid", model.wxopenid), 
                         new SQLiteParameter("@validflag", model.validflag), 
                         new SQLiteParameter("@validdate", model.validdate), 
                         new SQLiteParameter("@overflag", model.overflag), 
                         new SQLiteParameter("@overmoney", model.overmoney),
                         new SQLiteParameter("@nowpoint", model.nowpoint), 
                         new SQLiteParameter("@nowmoney", model.nowmoney), 
                         new SQLiteParameter("@alladdmoney", model.alladdmoney), 
                         new SQLiteParameter("@allsalemoney", model.allsalemoney), 
                         new SQLiteParameter("@pocketmoney", model.pocketmoney), 
                         new SQLiteParameter("@usedate", model.usedate), 
                         new SQLiteParameter("@refunddate", model.refunddate), 
                         new SQLiteParameter("@lastsaledate", model.lastsaledate), 
                         new SQLiteParameter("@cardstatus", model.cardstatus), 
                         new SQLiteParameter("@memo", model.memo), 
                         new SQLiteParameter("@status", model.status), 
                         new SQLiteParameter("@createid", model.createid), 
                         new SQLiteParameter("@createtime", model.createtime), 
                         new SQLiteParameter("@updatetime", model.updatetime), 
                         new SQLiteParameter("@operid", model.operid), 
                         new SQLiteParameter("@opername", model.opername), 
                         new SQLiteParameter("@vipid", model.vipid), 
                         new SQLiteParameter("@imageurl", model.imageurl),
                         new SQLiteParameter("@issuesid", model.issuesid)
                };
            // Values are bound as SQLite parameters rather than formatted into the text, so no
            // escaping is applied here.
            DbHelper.ExecuteSql(_Sql, _Params);

        }

        /// <summary>
        /// 查询会员存货赠送策略
        /// </summary>
        public BusunessResult GetMemberGiftList()
        {
            bool _Success = false;
            string _Message = "";
            List<t_vip_gift_set_Model> _DataList = new List<t_vip_gift_set_Model>();

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                // Posts an empty set of fields to a path under /sale; the gift rules come back
                // under data as a list.
                string _PosMainUrl = Constants.SERVER_URL + "/sale/queryVipPointSet.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            _DataList = JsonConvert.DeserializeObject<List<t_vip_gift_set_Model>>(_PosObject["data"].ToString());
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }
            return new BusunessResult(_Success, _Message, _DataList);
        }

        /// <summary>
        /// 临存
        /// </summary>
        public BusunessResult MemberLeaveAdd(MemberInfoModel model, List<Dictionary<string, string>> list, string billno)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }
            List<t_vip_leave_item_Model> _AddModelList = new List<t_vip_leave_item_Model>();
            try
            {
                //获取服务接口的地址
                string _data = JsonConvert.SerializeObject(list);
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("billno", billno);
                _DicPostData.Add("data", _data);
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");

                string _PosMainUrl = Constants.SERVER_URL + "/vip/leavesave.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "会员存货中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            // On success, Data is the list of deposit rows from the server, not
                            // the member; on failure it is an empty list. The null-model return at
                            // the top is the only case where Data is a member.
                            _AddModelList = JsonConvert.DeserializeObject<List<t_vip_leave_item_Model>>(_PosObject["data"].ToString());
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }
            return new BusunessResult(_Success, _Message, _AddModelList);
        }

        /// <summary>
        /// 取货
        /// </summary>
        public BusunessResult MemberLeaveDec(MemberInfoModel model, List<Dictionary<string, string>> list)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }
            List<t_vip_leave_item_Model> _AddModelList = new List<t_vip_leave_item_Model>();

            try
            {
                //获取服务接口的地址
                string _data = JsonConvert.SerializeObject(list);
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("data", _data);
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/leaveget.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "会员取货中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            // The same reply handling as MemberLeaveAdd, for a withdrawal; no
                            // billno is posted.
                            _AddModelList = JsonConvert.DeserializeObject<List<t_vip_leave_item_Model>>(_PosObject["data"].ToString());
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }
            return new BusunessResult(_Success, _Message, _AddModelList);
        }

        /// <summary>
        /// 会员积分兑换实物
        /// </summary>
        public BusunessResult MemberPoint2Product(MemberInfoModel model, List<t_vip_gift_set_Model> list)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }

            try
            {
                //获取服务接口的地址
                string _data = JsonConvert.SerializeObject(list);
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("data", _data);
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/point2product.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "积分兑换中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        // Only success is reported. Nothing is cached or recorded locally, and
                        // Data is not set.
                        _Success = true;
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message);
        }

        /// <summary>
        /// 过账会员储值支付明细
        /// </summary>
        public void InsertVipMoney(MemberInfoModel member, t_payway_info_Model payway, int type, decimal rramt, decimal giveamt = 0)
        {
            // A zero amount writes no row, which lets callers pass payamt without checking it.
            // Negative amounts are written.
            if (rramt == 0)
            {
                return;
            }
            t_vip_money_detail_pc_Model _Model = new t_vip_money_detail_pc_Model();
            // Store ids and the operator come from the current session (GetSPID, GetSID and
            // SysUserModel), not from the member or the request.
            _Model.spid = CommBusiness.GetSPID();
            _Model.sid = CommBusiness.GetSID();
            _Model.vipid = member.vipid;
            _Model.vipno = member.vipno;
            _Model.vipname = member.vipname;
            _Model.rramt = rramt;
            // itype codes used in this class: 1 recharge, 2 issuance, 3 refund, 4 count-card
            // purchase, 5 count-card refund and 6 one-card recharge.
            _Model.itype = type;//1充值、2发行、3退卡、4购买次卡、5退次卡
            _Model.payid = payway.payid;
            _Model.payname = payway.name;
            _Model.createtime = CommBusiness.GetDateTimeNow();
            _Model.operid = CommBusiness.systemParam.SysUserModel.userid;
            _Model.opername = CommBusiness.systemParam.SysUserModel.name;
            _Model.giveamt = giveamt;
            //退卡，退次卡
            if (type == 3 || type == 5)
            {
                // Refund types 3 and 5 are stored as negatives, so sums over the table net out; a
                // 50 refund is stored as -50. giveamt is not negated.
                _Model.rramt = _Model.rramt * (-1);
            }

            InsertVipMoneyDetailPC(_Model);

        }
        /// <summary>
        /// 过账会员储值支付明细
        /// </summary>
        private void InsertVipMoneyDetailPC(t_vip_money_detail_pc_Model model)
        {
            // Writes one row into the local t_vip_money_detail_pc table with bound parameters; the
            // insert does not list the id column.
            string _Sql = @"insert into t_vip_money_detail_pc (spid,sid,vipid,vipno,vipname,rramt,itype,payid,payname,operid,opername,createtime,giveamt ) values (@spid,@sid,@vipid,@vipno,@vipname,@rramt,@itype,@payid,@payname,@operid,@opername,@createtime,@giveamt )";
            SQLiteParameter[] _Params ={
                                   
                         new SQLiteParameter("@id", model.id),
                         new SQLiteParameter("@spid",model.spid), 
                         new SQLiteParameter("@sid",model.sid), 
                         new SQLiteParameter("@vipid", model.vipid), 
                         new SQLiteParameter("@vipno", model.vipno), 
                         new SQLiteParameter("@vipname", model.vipname), 
                         new SQLiteParameter("@rramt", model.rramt), 
                         new SQLiteParameter("@itype", model.itype), 
                         new SQLiteParameter("@payid", model.payid), 
                         new SQLiteParameter("@payname", model.payname), 
                         new SQLiteParameter("@operid", model.operid),
                         new SQLiteParameter("@opername", model.opername), 
                         new SQLiteParameter("@createtime", model.createtime), 
                         new SQLiteParameter("@giveamt", model.giveamt) 
                };
            DbHelper.ExecuteSql(_Sql, _Params);

        }

        /// <summary>
        /// 会员退次卡
        /// </summary>
        public BusunessResult MemberRefundCardNum(MemberInfoModel model, t_payway_info_Model payway, sys_user_Model user,
            List<Dictionary<string, string>> returnData, decimal payamt, string billno)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }

            try
            {
                //获取服务接口的地址
                string _data = "";
                if (returnData != null)
                {
                    _data = JsonConvert.SerializeObject(returnData);
                }
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("data", _data);
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                _DicPostData.Add("payid", payway == null ? "" : payway.payid);
                _DicPostData.Add("payname", payway == null ? "" : payway.name);
                _DicPostData.Add("payamt", payamt.ToString());
                _DicPostData.Add("saleid", user == null ? "" : user.userid);
                _DicPostData.Add("salename", user == null ? "" : user.name);
                _DicPostData.Add("billno", billno);
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/refundcardnum.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "会员退次卡中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                        }

                        // The money detail, type 5 and therefore negative, is written even when
                        // the reply had no member data; in that case it uses the caller's model.
                        // The returned member is not cached.
                        if (payway != null)
                        {
                            InsertVipMoney(model, payway, 5, payamt);
                        }

                        if (_PosObject["otherdata"] != null && !string.IsNullOrWhiteSpace(_PosObject["otherdata"].ToString()))
                        {
                            model.CardNumList = JsonConvert.DeserializeObject<List<t_vip_cardnum_total_Model>>(_PosObject["otherdata"].ToString());
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员信息查询
        /// </summary>
        public T QueryVIPByVIPNo<T>(string vipno)
        {
            // Exact lookup by vipno within spid and the store scope; unlike QueryVIP, there is no
            // join to the type table.
            string _Sql = string.Format(@"select * From t_vip_info where status = 1 and spid ={0} and vipno = '{1}' and {2}",
                CommBusiness.systemParam.spid.ToString(),
                EscapeSql(vipno), GetShareVIPSql());
            return DbHelper.ExecuteObject<T>(_Sql);
        }

        /// <summary>
        /// 会员扣款挂账
        /// </summary>
        public BusunessResult MemberOverMoney(string vipid, string vipno, string payid, string payname, decimal payamt, decimal oldamt, string billno)
        {
            bool _Success = false;
            string _Message = "";
            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", vipid);
                _DicPostData.Add("vipno", vipno);
                _DicPostData.Add("payid", payid);
                _DicPostData.Add("payname", payname);
                _DicPostData.Add("payamt", payamt.ToString());
                _DicPostData.Add("oldamt", oldamt.ToString());
                _DicPostData.Add("billno", billno);
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                // Posting to the overmoney path has no automatic reversal. Unlike MemberPay, a
                // blank reply or an exception just returns failure.
                string _PosMainUrl = Constants.SERVER_URL + "/vip/overmoney.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "会员挂账中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }

            return new BusunessResult(_Success, _Message);
        }

        /// <summary>
        /// 设置会员零钱
        /// </summary>
        public BusunessResult VipSmallChange(MemberInfoModel Member, string amt, string billno)
        {
            Dictionary<string, string> _PostData = new Dictionary<string, string>();
            _PostData.Add("vipid", Member.vipid);
            _PostData.Add("vipno", Member.vipno);
            _PostData.Add("amt", amt);
            _PostData.Add("billno", billno);
            string _MainUrl = Constants.SERVER_URL + "/vip/smallchange.do";
            // amt is posted as the caller's string, and all reply handling is left to
            // ClientSynBusiness.BRZMHttpRequest, which returns the BusunessResult. There is no try
            // block here, so a null Member throws to the caller.
            return ClientSynBusiness.BRZMHttpRequest(_MainUrl, _PostData);
        }

        /// <summary>
        /// 更新会员头像信息
        /// </summary>
        public void UpdateMemberImageURL(string vipid, string url)
        {
            // Updates by vipid alone, without the spid or store conditions that the queries use.
            string sql = string.Format("update t_vip_info set imageurl= '{0}' where vipid = '{1}'", EscapeSql(url), EscapeSql(vipid));
            DbHelper.ExecuteSql(sql);
        }
        /// <summary>
        /// 会员更新头像
        /// </summary>
        public BusunessResult UpdateImageURl(string vipid, string vipno, string imageurl)
        {
            bool _Success = false;
            string _Message = "";
            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", vipid);
                _DicPostData.Add("vipno", vipno);
                _DicPostData.Add("url", imageurl);
                string _PosMainUrl = Constants.SERVER_URL + "/vip/updateurl.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        // The local row changes only after the server accepts the new URL, so a
                        // failed request leaves it unchanged.
                        _Success = true;                        
                        //本地更新会员头像
                        UpdateMemberImageURL(vipid, imageurl);                        
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message);
        }

        /// <summary>
        /// 查询会员列表
        /// </summary>
        public List<T> QueryVIPByCode<T>(string code)
        {
            // Fuzzy search: the code may appear anywhere in card id, mobile, number or name. An
            // empty code gives '%%' and matches every active member in scope.
            string _Sql = string.Format(@"select a.*,ifnull(b.name,'') as typename,b.salelimittype,b.salelimitset,b.isvipmoney as isvipmoney,b.salelimitamt,b.salelimitmult From t_vip_info a left join t_vip_type b on a.spid = b.spid and a.typeid = b.typeid and b.status = 1 where a.spid ={0} and {1} and (a.rfcardid like '%{2}%' or a.mobile like '%{2}%' or a.vipno like '%{2}%' or a.vipname like '%{2}%') and a.status = 1 ",
                CommBusiness.systemParam.spid.ToString(),
                GetShareVIPSql("a"),
                EscapeSql(code));
            return DbHelper.ExecuteList<T>(_Sql);
        }

        /// <summary>
        /// 获取会员限额
        /// </summary>
        public decimal GetVIPSaleLimitAmount(MemberInfoModel member, decimal billAmt)
        {
            // salelimittype of 0 or less means no limit and returns 0.
            decimal _Limit = 0m;
            if (member.salelimittype > 0)
            {
                //金额大于会员限额使用
                if (billAmt >= member.salelimitamt)
                {
                    // Type 1 is a fixed amount. With salelimitmult 1 it is granted once per full
                    // salelimitamt of the bill: bill 350, step 100 and set 20 give floor(3.5) = 3,
                    // so 60; otherwise the limit is just 20. A step of 0 leaves the multiplier at
                    // 1.
                    if (member.salelimittype == 1)
                    {
                        if (member.salelimitmult == 1)
                        {
                            decimal _Mul = 1;
                            if (member.salelimitamt > 0)
                            {
                                _Mul = Math.Floor((billAmt / member.salelimitamt));
                            }
                            _Limit = _Mul * member.salelimitset;
                        }
                        else
                        {
                            _Limit = member.salelimitset;
                        }
                    }
                    else
                    {
                        // Any other type is a percentage of the bill, rounded to 2 places: 350 at
                        // 5 gives 17.5.
                        _Limit = Math.Round(billAmt * member.salelimitset / 100, 2);
                    }
                }
                else
                {
                    // A bill below salelimitamt returns -99999 as a marker. Callers must test for
                    // it rather than use it as an amount.
                    _Limit = -99999;
                }
            }
            return _Limit;
        }

        /// <summary>
        /// 检查会员能否使用充送限制
        /// </summary>
        public int CheckReChageSendFunc(MemberInfoModel member)
        {
            if (member != null)
            {
                // Counts the recharge rules that apply. A rule must be active with stopflag 1 and
                // usetype not 2 (null counts as 0), and its type must equal the member's or '0'.
                // It also needs a VIPCS store mapping for this store or for sid 0. The method
                // returns 1 when at least one rule exists, and -1 otherwise or for a null member.
                var _Where = string.Format(@"select Count(*) from t_vip_recharge_scope a, t_mp_store b where a.spid ={0} and {1} and a.id=b.sbillid and b.billflag='VIPCS' and (b.sid = {3} or b.sid = 0)  and  (a.typeid = '{2}' or a.typeid = '0') and a.status = 1 and a.stopflag = 1 and ifnull(a.usetype,0) <> 2  ",
                   CommBusiness.GetSPID(),
                   GetShareVIPSql("a"),
                   EscapeSql(member.typeid),
                   CommBusiness.GetSID()
                   );
                Object o = DbHelper.ExecuteScalar(_Where);
                if (o != null && Convert.ToInt16(o) > 0)
                {
                    return 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// 查询会员交易记录
        /// </summary>
        public BusunessResult QueryVipCardTrans(MemberInfoModel member, DateTime starttime, DateTime endtime,
            string inputcode, int transsid = 0)
        {
            bool _Success = false;
            string _Message = "";

            List<VIPCardTransModel> _DataList = new List<VIPCardTransModel>();
            // The SQL is not run locally; it is sent to the server through
            // ClientSynBusiness.Query. The dates cover whole days, from 00:00:00 on starttime to
            // 23:59:59 on endtime. transsid 0 disables the store filter through ({4} = 0 or a.sid
            // = {4}); transsid 3 becomes (3 = 0 or a.sid = 3).
            string _Where = string.Format(@"select ROW_NUMBER() OVER(ORDER BY a.id,b.id) seq,a.sid, a.spid, a.billdate, b.productcode,b.productname,b.unit,b.rrprice,b.qty,b.rramt,a.billno,b.colorname,b.sizename  " +
                                "      from t_sale_master a with(nolock), t_sale_detail b with(nolock)" +
                                "      where a.spid = b.spid and a.sid = b.sid and a.saleid = b.saleid " +
                                "             and a.spid = {3} and ({4} = 0 or a.sid = {4}) " +
                                "             and a.status > 0 and a.vipid = '{0}' " +
                                "             and a.createtime >= '{1}' and a.createtime <= '{2}'",
                                                EscapeSql(member.vipid),
                                                starttime.ToString("yyyy-MM-dd 00:00:00"),
                                                endtime.ToString("yyyy-MM-dd 23:59:59"),
                                                CommBusiness.GetSPID(),
                                                transsid);

            if (!string.IsNullOrWhiteSpace(inputcode))
            {
                // An optional LIKE filter on bill number, product name or product code is appended
                // to the WHERE clause.
                _Where += string.Format(" and (a.billno like '%{0}%' or b.productname like '%{0}%' or b.productcode like '%{0}%')", EscapeSql(inputcode));
            }
            //每页多少条
            int _PageSize = 0;
            //页数
            int _PageNo = 0;
            // Page size and page number are both passed as 0; how Query treats them is up to
            // ClientSynBusiness.
            try
            {
                //获取服务接口的地址
                string _Params = ClientSynBusiness.Query(_Where, _PageSize, _PageNo);
                if (!string.IsNullOrWhiteSpace(_Params))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_Params, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            _DataList = JsonConvert.DeserializeObject<List<VIPCardTransModel>>(_PosObject["data"].ToString());
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, _DataList);
        }

        /// <summary>
        /// 查询会员交易汇总
        /// </summary>
        public BusunessResult QueryVipCardTransSummary(MemberInfoModel member, DateTime starttime,
            DateTime endtime, string inputcode, int transsid = 0)
        {
            bool _Success = false;
            string _Message = "";

            List<VIPCardTransModel> _DataList = new List<VIPCardTransModel>();
            // Uses the same filters as QueryVipCardTrans, but groups rows per store, product,
            // unit, colour and size, taking the highest price and summing quantity and amount.
            string _Where = string.Format(@"select ROW_NUMBER() OVER(ORDER BY a.sid, b.productcode,b.productname,b.unit) seq, a.sid, b.productcode,b.productname,b.unit,max(b.rrprice) as rrprice,sum(b.qty) as qty,sum(b.rramt) as rramt, b.colorname, b.sizename" +
                                "      from t_sale_master a with(nolock), t_sale_detail b with(nolock)" +
                                "      where a.spid = b.spid and a.sid = b.sid and a.saleid = b.saleid " +
                                        "             and a.spid = {3} and ({4} = 0 or a.sid = {4}) " +
                                        "             and a.status > 0 and a.vipid = '{0}'" +
                                        "            and a.createtime >= '{1}' and a.createtime <= '{2}'",
                                                        EscapeSql(member.vipid),
                                                        starttime.ToString("yyyy-MM-dd 00:00:00"),
                                                        endtime.ToString("yyyy-MM-dd 23:59:59"),
                                                        CommBusiness.GetSPID(),
                                                        transsid);

            if (!string.IsNullOrWhiteSpace(inputcode))
            {
                _Where += string.Format(" and (a.billno like '%{0}%' or b.productname like '%{0}%' or b.productcode like '%{0}%')", EscapeSql(inputcode));
            }
            // GROUP BY and ORDER BY are appended after the optional filter so that the filter
            // stays inside the WHERE clause; putting them earlier would break the statement.
            _Where += " group by a.sid, b.productcode,b.productname,b.unit,b.colorname, b.sizename";
            _Where += " order by a.sid, b.productcode,b.productname,b.unit,b.colorname, b.sizename";
            //每页多少条
            int _PageSize = 0;
            //页数
            int _PageNo = 0;
            try
            {
                //获取服务接口的地址
                string _Params = ClientSynBusiness.Query(_Where, _PageSize, _PageNo);
                if (!string.IsNullOrWhiteSpace(_Params))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_Params, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            _DataList = JsonConvert.DeserializeObject<List<VIPCardTransModel>>(_PosObject["data"].ToString());
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, _DataList);
        }

        /// <summary>
        /// 查询会员列表
        /// </summary>
        public List<T> QueryVIPByCode<T>(string typeid, string code)
        {
            string _Sql = string.Format(@"select a.*,ifnull(b.name,'') as typename,b.salelimittype,b.salelimitset,b.salelimitamt,b.salelimitmult From t_vip_info a left join t_vip_type b on a.typeid = b.typeid and b.status = 1 where a.status = 1 and a.spid ={0} and {1} and (a.rfcardid like '%{2}%' or a.mobile like '%{2}%' or a.vipno like '%{2}%' or a.vipname like '%{2}%')",
                CommBusiness.systemParam.spid.ToString(),
                GetShareVIPSql("a"),
                EscapeSql(code));

            // A blank typeid or "-1" means all types; otherwise an exact type condition is added.
            // This overload joins types on typeid alone, not also on spid as the single-argument
            // fuzzy query does.
            if (!string.IsNullOrWhiteSpace(typeid) && typeid != "-1")
            {
                _Sql += string.Format(" and a.typeid = '{0}'", EscapeSql(typeid));
            }

            return DbHelper.ExecuteList<T>(_Sql);
        }

        /// <summary>
        /// 会员批量储值
        /// </summary>
        public BusunessResult MemberBatchAddMoney(List<MemberInfoModel> vipList, t_payway_info_Model payway, sys_user_Model user,
            decimal payamt, decimal giveamt, string remark, string billno, int type, decimal point = 0, string scopeid = "")
        {
            bool _Success = false;
            string _Message = "";
            // An empty list or an absent payment method fails before any request, and Data is not
            // set on these returns.
            if (vipList == null || vipList.Count <= 0)
            {
                return new BusunessResult(false, "会员信息无效");
            }
            if (payway == null || payway.id == 0)
            {
                return new BusunessResult(false, "请选择支付币种");
            }


            try
            {
                //获取服务接口的地址
                string _data = JsonConvert.SerializeObject(vipList);
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                // All members go in one request as a JSON array. type is posted too, and it also
                // decides the local amounts below.
                _DicPostData.Add("data", _data);
                _DicPostData.Add("payid", payway.payid);
                _DicPostData.Add("payname", payway.name);
                _DicPostData.Add("payamt", payamt.ToString());
                _DicPostData.Add("giveamt", giveamt.ToString());
                _DicPostData.Add("memo", remark);
                _DicPostData.Add("saleid", user == null ? "" : user.userid);
                _DicPostData.Add("salename", user == null ? "" : user.name);
                _DicPostData.Add("billno", billno);
                _DicPostData.Add("point", point.ToString());
                _DicPostData.Add("type", type.ToString());
                _DicPostData.Add("addtype", "1");
                _DicPostData.Add("scopeid", scopeid);
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/batchadd.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "批量充值中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (payway != null)
                        {
                            foreach (MemberInfoModel _Temp in vipList)
                            {
                                // type 2 uses each member's own payamt field; any other type uses
                                // the shared payamt. Example: type 2 with members carrying 100 and
                                // 200 records 100 and 200, while type 1 with payamt 50 records 50
                                // for each.
                                decimal _PaySum = payamt;
                                if (type == 2)
                                {
                                    _PaySum = _Temp.payamt;
                                }
                                InsertVipMoney(_Temp, payway, 1, _PaySum, giveamt);
                                // The local balance is raised by the paid sum only. giveamt is
                                // recorded in the money detail but not added to nowmoney, and the
                                // server's new balances are not read back.
                                LocalBatchAddMoney(_Temp.vipid, _PaySum);
                            }
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message);
        }

        /// <summary>
        /// 本地变更会员金额
        /// </summary>
        private void LocalBatchAddMoney(string vipid, decimal addMoney)
        {
            // Adds to the stored balance inside the SQL statement; the decimal is formatted into
            // the text with the current culture.
            string _Sql = string.Format(@"update t_vip_info set nowmoney =  nowmoney + {0} where vipid = '{1}'", addMoney, EscapeSql(vipid));
            DbHelper.ExecuteSql(_Sql);
        }

        /// <summary>
        /// 查询会员列表
        /// </summary>
        public MemberInfoModel QueryVIPByCode(string code)
        {
            // Exact match on mobile or vipno only, returning the first row or null. Unlike
            // QueryVIPByCodeAccurately, it does not search card id or name.
            string _Sql = string.Format(@"select a.*,ifnull(b.name,'') as typename,b.salelimittype,b.salelimitset,b.salelimitamt,b.salelimitmult From t_vip_info a left join t_vip_type b on a.typeid = b.typeid and b.status = 1 where a.status = 1 and a.spid ={0} and {1} and (a.mobile = '{2}' or a.vipno = '{2}' )",
                CommBusiness.systemParam.spid.ToString(),
                GetShareVIPSql("a"),
                EscapeSql(code));
            List<MemberInfoModel> _MemberList = DbHelper.ExecuteList<MemberInfoModel>(_Sql);
            if (_MemberList != null && _MemberList.Count > 0)
            {
                return _MemberList[0];
            }

            return null;
        }

        /// <summary>
        /// 精确查询会员列表
        /// </summary>
        public List<T> QueryVIPByCodeAccurately<T>(string code)
        {
            string _Where = "";
            List<T> _ret = new List<T>();
            // The base query selects active members in spid and the store scope, with the type
            // name and sale-limit columns. Each step below appends one exact condition to this
            // base.
            string _BaseSql = string.Format(@"select a.*,ifnull(b.name,'') as typename,b.salelimittype,b.salelimitset,b.isvipmoney as isvipmoney,b.salelimitamt,b.salelimitmult From t_vip_info a left join t_vip_type b on a.typeid = b.typeid and b.status = 1 where a.status = 1 and a.spid ={0} and {1} ",
                CommBusiness.systemParam.spid.ToString(),
                GetShareVIPSql("a"));
            //如果有读卡器配置
            if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                // The card id is tried only when a card reader port other than NONE is configured
                // (compared case-insensitively). Each later step runs only when the previous one
                // found nothing, in the order vipno, mobile, vipname. Example: a code that is one
                // member's mobile and another's name returns only the mobile match.
                _Where = string.Format(@"{0} and a.rfcardid = '{1}'",
               _BaseSql,
                EscapeSql(code));
                _ret = DbHelper.ExecuteList<T>(_Where);
            }
            if (_ret == null || _ret.Count() <= 0)
            {
                _Where = string.Format(@"{0} and a.vipno = '{1}'",
                _BaseSql,
                 EscapeSql(code));
                _ret = DbHelper.ExecuteList<T>(_Where);
                if (_ret == null || _ret.Count() <= 0)
                {
                    _Where = string.Format(@"{0} and a.mobile = '{1}'",
                    _BaseSql,
                     EscapeSql(code));
                    _ret = DbHelper.ExecuteList<T>(_Where);
                    //扫码时没有查到会员，再查找姓名
                    if (_ret == null || _ret.Count() <= 0)
                    {
                        _Where = string.Format(@"{0} and a.vipname = '{1}'",
                          _BaseSql,
                           EscapeSql(code));
                        _ret = DbHelper.ExecuteList<T>(_Where);
                    }
                }
            }
            return _ret;
        }

        /// <summary>
        /// 查询会员列表
        /// </summary>
        public BusunessResult GetMemberInfoAccurately(string code, int searchType)
        {
            bool _Success = false;
            string _Message = "";
            List<MemberInfoModel> _DataList = new List<MemberInfoModel>();

            try
            {
                // rfcardflag tells the server whether a card reader is configured: 0 when
                // ICReaderPort is NONE, otherwise 1. This mirrors the card-id step of the local
                // cascade.
                int _Flag = 1;
                if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() == "NONE")
                {
                    _Flag = 0;
                }
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("searchtype", searchType.ToString());
                _DicPostData.Add("seachkey", code);
                _DicPostData.Add("rfcardflag", _Flag.ToString());
                string _PosMainUrl = Constants.SERVER_URL + "/vip/getvipinfo.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        // A data value of "{}" counts as no member and leaves an empty list with
                        // _Success true.
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()) && !_PosObject["data"].ToString().Equals("{}"))
                        {
                            _DataList = JsonConvert.DeserializeObject<List<MemberInfoModel>>(_PosObject["data"].ToString());
                            if (_PosObject["otherdata"] != null && !string.IsNullOrWhiteSpace(_PosObject["otherdata"].ToString()) && _PosObject["otherdata"].ToString() != "[]" && _DataList != null && _DataList.Count > 0)
                            {
                                _DataList[0].CardNumList = JsonConvert.DeserializeObject<List<t_vip_cardnum_total_Model>>(_PosObject["otherdata"].ToString()).ToList();
                            }

                            //自动更新会员信息
                            if (_DataList.Count() == 1)
                            {
                                MemberInfoModel _MemberInfoModel = _DataList[0];
                                // A single result is cached locally, as in GetMemberList.
                                UpdateVipInfo(_MemberInfoModel);
                            }

                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }

            return new BusunessResult(_Success, _Message, _DataList);
        }

        /// <summary>
        /// 过账会员次卡消费明细
        /// </summary>
        private void InsertCardNumDetail(MemberInfoModel member, List<Dictionary<string, string>> payList, string billno, int opertype)
        {
            try
            {
                string _Sql = @"insert into t_vip_cardnum_detail (spid,sid,vipid,vipno,vipname,productid,productname,addnum,decnum,validflag,validday,operid,opername,billno,opertype,createtime ) values (@spid,@sid,@vipid,@vipno,@vipname,@productid,@productname,@addnum,@decnum,@validflag,@validday,@operid,@opername,@billno,@opertype,@createtime )";
                // One parameter array is built per entry, and the whole list is run through the
                // DbHelper overload that takes a list, so all rows share one SQL text.
                List<SQLiteParameter[]> _TempParams = new List<SQLiteParameter[]>();
                t_vip_cardnum_detail_Model _TempModel;
                SQLiteParameter[] _Params;
                foreach (var _Temp in payList)
                {
                    _TempModel = new t_vip_cardnum_detail_Model();
                    _TempModel.spid = CommBusiness.GetSPID();
                    _TempModel.sid = CommBusiness.GetSID();
                    _TempModel.vipid = member.vipid;
                    _TempModel.vipno = member.vipno;
                    _TempModel.vipname = member.vipname;
                    _TempModel.productid = _Temp["productid"];
                    _TempModel.productname = _Temp["productname"];
                    // qty is parsed with Convert.ToDecimal under the current culture, and addnum,
                    // validflag and validday keep the model's defaults.
                    _TempModel.decnum = Convert.ToDecimal(_Temp["qty"]);
                    _TempModel.operid = CommBusiness.systemParam.SysUserModel.userid;
                    _TempModel.opername = CommBusiness.systemParam.SysUserModel.name;
                    _TempModel.billno = billno;
                    _TempModel.opertype = opertype;
                    _TempModel.createtime = CommBusiness.GetDateTimeNow();

                    _Params = new SQLiteParameter[]{
                       new SQLiteParameter("@spid", _TempModel.spid),
                       new SQLiteParameter("@sid",_TempModel.sid), 
                       new SQLiteParameter("@vipid", _TempModel.vipid), 
                       new SQLiteParameter("@vipno", _TempModel.vipno), 
                       new SQLiteParameter("@vipname", _TempModel.vipname), 
                       new SQLiteParameter("@productid", _TempModel.productid), 
                       new SQLiteParameter("@productname", _TempModel.productname), 
                       new SQLiteParameter("@addnum", _TempModel.addnum), 
                       new SQLiteParameter("@decnum", _TempModel.decnum), 
                       new SQLiteParameter("@validflag", _TempModel.validflag), 
                       new SQLiteParameter("@validday", _TempModel.validday), 
                       new SQLiteParameter("@operid", _TempModel.operid),
                       new SQLiteParameter("@opername", _TempModel.opername),
                       new SQLiteParameter("@billno", _TempModel.billno), 
                       new SQLiteParameter("@opertype", _TempModel.opertype), 
                       new SQLiteParameter("@createtime", _TempModel.createtime) 
                      };
                    _TempParams.Add(_Params);
                }
                DbHelper.ExecuteSql(_Sql, _TempParams);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failed local record never turns a
                // successful server consumption into a failure for the caller.
                Log4NetService.NotesToFile("InsertCardNumDetail异常：" + ex.ToString());
            }
        }

        /// <summary>
        /// 查询交款单次卡消费汇总
        /// </summary>
        public List<t_vip_cardnum_detail_Model> GetJKDCardNumData(t_sale_jkd_Model info)
        {
            // Sums count-card consumption (opertype 2, written by MemberPayNum) per product for
            // one operator between the login and logout times of the handover record. The sum is
            // cast to double for the model.
            string _Sql = "select a.productname, cast(sum(a.decnum) as double) as decnum from t_vip_cardnum_detail a "
                            + " where a.spid = " + info.spid
                            + " and a.sid = " + info.sid
                            + "       and a.createtime >= '" + info.logintime.ToString("yyyy-MM-dd HH:mm:ss")
                            + "'  and a.createtime <= '" + info.logouttime.ToString("yyyy-MM-dd HH:mm:ss")
                            + "'        and a.operid = '" + EscapeSql(info.operid)
                            + "'        and a.opertype = 2 ";
            _Sql += " group by a.productname ";
            _Sql += " order by a.productname ";
            return DbHelper.ExecuteList<t_vip_cardnum_detail_Model>(_Sql);
        }

        /// <summary>
        /// 查询会员退卡金额
        /// </summary>
        public BusunessResult GetMemberRefundAmount(MemberInfoModel model)
        {
            bool _Success = false;
            string _Message = "";
            decimal _RoundAmt = 0m;
            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                string _PosMainUrl = Constants.SERVER_URL + "/vip/refundAmt.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["otherdata"] != null && !string.IsNullOrWhiteSpace(_PosObject["otherdata"].ToString()))
                        {
                            // The refundable amount comes from otherdata, not from data; a
                            // successful reply without it returns 0.
                            _RoundAmt = Convert.ToDecimal(_PosObject["otherdata"].ToString());
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }
            return new BusunessResult(_Success, _Message, _RoundAmt);
        }

        /// <summary>
        /// 会员冲正
        /// </summary>
        public BusunessResult MemberUnPay(string vipid, string vipno, string payid, string payname, decimal payamt, decimal oldamt, string billno, int seq = 1)
        {
            bool _Success = false;
            string _Message = "";

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", vipid);
                _DicPostData.Add("vipno", vipno);
                _DicPostData.Add("payid", payid);
                _DicPostData.Add("payname", payname);
                _DicPostData.Add("payamt", payamt.ToString());
                _DicPostData.Add("oldamt", oldamt.ToString());
                _DicPostData.Add("billno", billno);
                _DicPostData.Add("memo", seq.ToString());
                string _PosMainUrl = Constants.SERVER_URL + "/vip/unpay.do";
                // Uses the plain request with Constants.UpdateDataTimeOut and no waiting text, and
                // posts no queryresultid. Both outcomes are logged with the bill number and member
                // number.
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData, Constants.UpdateDataTimeOut);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }
            if (_Success)
            {
                Log4NetService.NotesToFile(billno + "会员[" + vipno + "]取消付款 成功 ");
            }
            else
            {
                Log4NetService.NotesToFile(billno + "会员[" + vipno + "]取消付款 失败 " + _Message);
            }
            return new BusunessResult(_Success, _Message);
        }

        /// <summary>
        /// 查询会员生日会员列表
        /// </summary>
        public List<MemberInfoModel> QueryMemberByBirth(DateTime starttime, DateTime endtime, string code)
        {
            // Lists members with active cards whose birthday falls between the two dates, matching
            // code with LIKE on mobile, number and name. sort is the month-day part (substr from
            // position 6) of birthday, or of birthdaylan when birthday is empty, so results are
            // ordered by calendar day.
            string _Sql = string.Format(@"select * from (select a.*,ifnull(b.name,'') as typename,
               substr((case ifnull(birthday,'') when '' then birthdaylan else birthday end),6,5) as sort   From t_vip_info a left join t_vip_type b on a.typeid = b.typeid and b.status = 1 
  where a.spid ={0} and {1} and (a.mobile like '%{2}%' or a.vipno like '%{2}%' or a.vipname like '%{2}%') and a.status = 1 and a.cardstatus = 1 
   and (a.birthday > '1901-01-01' or a.birthdaylan > '1901-01-01') 
   and (    date(birthday, (strftime('%Y', '{3}') - strftime('%Y', birthday)) || ' years') between '{3}' and '{4}'
         or date(birthdaylan, (strftime('%Y', '{4}') - strftime('%Y', birthdaylan)) || ' years') between '{3}' and '{4}'
        ) 
  ) t 
 order by t.sort ",
                CommBusiness.systemParam.spid.ToString(),
                GetShareVIPSql("a"),
                EscapeSql(code), starttime.ToString("yyyy-MM-dd"), endtime.ToString("yyyy-MM-dd"));
            // The date test moves birthday into starttime's year and birthdaylan into endtime's
            // year by adding the year difference, then checks the range. In a range that crosses a
            // year end, birthdays after the turn match only through birthdaylan. Values up to the
            // 1901 cutoff are excluded.
            return DbHelper.ExecuteList<MemberInfoModel>(_Sql);
        }

        /// <summary>
        /// 查询会员 储值赠送设置【兑换商品】
        /// </summary>
        public BusunessResult queryPoint2product(string code)
        {
            bool _Success = false;
            string _Message = "";
            MemberInfoModel _MemberInfoModel = null;
            ObservableCollection<t_vip_gift_set_Model> _DataList = new ObservableCollection<t_vip_gift_set_Model>();
            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("param", code);
                string _PosMainUrl = Constants.SERVER_URL + "/vip/queryPoint2product.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            // data is a nested JSON object: its data field holds the member and
                            // its orderdata field holds the gift list. When either is absent, the
                            // member stays null and the collection stays empty.
                            JObject _PosObject2 = (JObject)JsonConvert.DeserializeObject(_PosObject["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            //查询会员信息
                            if (_PosObject2["data"] != null && !string.IsNullOrWhiteSpace(_PosObject2["data"].ToString()))
                            {
                                _MemberInfoModel = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject2["data"].ToString());
                            }
                            //查询赠送策略
                            if (_PosObject2["orderdata"] != null && !string.IsNullOrWhiteSpace(_PosObject2["orderdata"].ToString()))
                            {
                                _DataList = JsonConvert.DeserializeObject<ObservableCollection<t_vip_gift_set_Model>>(_PosObject2["orderdata"].ToString());
                            }
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }
            return new BusunessResult(_Success, _Message, _MemberInfoModel, _DataList);
        }

        /// <summary>
        /// 校验是否达到会员兑换储值设置
        /// </summary>
        public BusunessResult verifyPoint2product(MemberInfoModel model, List<t_vip_gift_set_Model> list)
        {
            bool _Success = false;
            string _Message = "";

            try
            {
                //获取服务接口的地址
                string _data = JsonConvert.SerializeObject(list);
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("data", _data);
                _DicPostData.Add("vipno", model.vipno);
                // vipid and billno are posted as the literal "a"; only vipno and the list vary. A
                // null model throws inside the try and becomes the message.
                _DicPostData.Add("vipid", "a");
                _DicPostData.Add("billno", "a");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/verifyPoint2product.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;

                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message);
        }

        /// <summary>
        /// 查询是否已经存在该会员手机
        /// </summary>
        public List<T> CheckDupMemberByMobile<T>(string mobile)
        {
            // Returns every active member in scope with exactly this mobile, so any returned row
            // means the number is already taken locally.
            string _Sql = string.Format(@"select * From t_vip_info where spid ={0} and {1} and mobile = '{2}' and status = 1 ",
                CommBusiness.systemParam.spid.ToString(),
               GetShareVIPSql(),
                EscapeSql(mobile));
            return DbHelper.ExecuteList<T>(_Sql);
        }

        /// <summary>
        /// 一卡通会员扣款，返回值需要做判断 -1：网络出错;1:成功
        /// </summary>
        public BusunessResult OneCardMemberPay(string vipid, string vipno, string payid, string payname, decimal payamt, decimal oldamt, string billno, decimal givemoney, decimal qty, int seq = 1)
        {
            bool _Success = false;
            string _Message = "";
            bool _ExceptionFlag = false;
            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", vipid);
                _DicPostData.Add("vipno", vipno);
                _DicPostData.Add("payid", payid);
                _DicPostData.Add("payname", payname);
                _DicPostData.Add("payamt", payamt.ToString());
                _DicPostData.Add("oldamt", oldamt.ToString());
                _DicPostData.Add("billno", billno);
                // The one-card endpoints also post the ccs account, key and store code from the
                // system parameters.
                _DicPostData.Add("account", CommBusiness.systemParam.ccsaccount);
                _DicPostData.Add("ccskey", CommBusiness.systemParam.ccskey);
                _DicPostData.Add("storecode", CommBusiness.systemParam.ccscode);
                _DicPostData.Add("givemoney", givemoney.ToString());
                _DicPostData.Add("qty", qty.ToString());
                _DicPostData.Add("memo", seq.ToString());
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "10");
                string _PosMainUrl = Constants.SERVER_URL + "/onecard/api/pay.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "一卡通会员扣款中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
                else
                {
                    _ExceptionFlag = true;
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
                _ExceptionFlag = true;
            }
            // Follows the same reversal rule as MemberPay, calling OneCardMemberUnPay on a
            // background thread. givemoney and qty are not passed to the reversal.
            if (_ExceptionFlag)
            {
                Log4NetService.NotesToFile("一卡通会员付款接口返回空或异常，自动取消会员付款");
                ThreadStart _TheadStart = new ThreadStart(() =>
                {
                    this.OneCardMemberUnPay(vipid, vipno, payid, payname, payamt, oldamt, billno, seq);
                });
                Thread t_thread = new Thread(_TheadStart);
                t_thread.SetApartmentState(System.Threading.ApartmentState.STA);
                t_thread.IsBackground = true;
                t_thread.Start();
            }

            return new BusunessResult(_Success, _Message);
        }

        /// <summary>
        /// 会员冲正
        /// </summary>
        public BusunessResult OneCardMemberUnPay(string vipid, string vipno, string payid, string payname, decimal payamt, decimal oldamt, string billno, int seq = 1)
        {
            bool _Success = false;
            string _Message = "";

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", vipid);
                _DicPostData.Add("vipno", vipno);
                _DicPostData.Add("payid", payid);
                _DicPostData.Add("payname", payname);
                _DicPostData.Add("payamt", payamt.ToString());
                _DicPostData.Add("oldamt", oldamt.ToString());
                _DicPostData.Add("billno", billno);
                _DicPostData.Add("account", CommBusiness.systemParam.ccsaccount);
                _DicPostData.Add("ccskey", CommBusiness.systemParam.ccskey);
                _DicPostData.Add("storecode", CommBusiness.systemParam.ccscode);
                _DicPostData.Add("memo", seq.ToString());
                string _PosMainUrl = Constants.SERVER_URL + "/onecard/api/unpay.do";
                // Mirrors MemberUnPay on the one-card path, adding the ccs credentials and using
                // the same timeout.
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData, Constants.UpdateDataTimeOut);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }
            if (_Success)
            {
                Log4NetService.NotesToFile(billno + "一卡通会员[" + vipno + "]取消付款 成功 ");
            }
            else
            {
                Log4NetService.NotesToFile(billno + "一卡通会员[" + vipno + "]取消付款 失败 " + _Message);
            }
            return new BusunessResult(_Success, _Message);
        }

        /// <summary>
        /// 查询一卡通会员
        /// </summary>
        public BusunessResult GetOneCardMemberList(string code)
        {
            bool _Success = false;
            string _Message = "";
            List<MemberInfoModel> _DataList = new List<MemberInfoModel>();

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                // Server-only search; one-card members are neither cached nor looked up locally.
                _DicPostData.Add("cond", code);
                _DicPostData.Add("account", CommBusiness.systemParam.ccsaccount);
                _DicPostData.Add("ccskey", CommBusiness.systemParam.ccskey);
                _DicPostData.Add("storecode", CommBusiness.systemParam.ccscode);
                string _PosMainUrl = Constants.SERVER_URL + "/onecard/api/queryOneVip.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            _DataList = JsonConvert.DeserializeObject<List<MemberInfoModel>>(_PosObject["data"].ToString());
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, _DataList);
        }

        /// <summary>
        /// 一卡通会员储值
        /// </summary>
        public BusunessResult OneCardMemberAddMoney(MemberInfoModel model, t_payway_info_Model payway, sys_user_Model user,
            decimal payamt, decimal giveamt, string remark, string billno, decimal point = 0, string scopeid = "")
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }
            if (payway == null || payway.id == 0)
            {
                return new BusunessResult(false, "请选择支付币种", model);
            }

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                _DicPostData.Add("payid", payway.payid);
                _DicPostData.Add("payname", payway.name);
                _DicPostData.Add("payamt", payamt.ToString());
                _DicPostData.Add("giveamt", giveamt.ToString());
                _DicPostData.Add("memo", remark);
                _DicPostData.Add("oldamt", model.nowmoney.ToString());
                _DicPostData.Add("saleid", user == null ? "" : user.userid);
                _DicPostData.Add("salename", user == null ? "" : user.name);
                _DicPostData.Add("billno", billno);
                _DicPostData.Add("point", point.ToString());
                _DicPostData.Add("addtype", "1");
                _DicPostData.Add("account", CommBusiness.systemParam.ccsaccount);
                _DicPostData.Add("ccskey", CommBusiness.systemParam.ccskey);
                _DicPostData.Add("storecode", CommBusiness.systemParam.ccscode);
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/onecard/api/add.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        //保存本地过账
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                            if (payway != null)
                            {
                                // Records money-detail type 6 locally; the member is not cached
                                // through UpdateVipInfo.
                                InsertVipMoney(model, payway, 6, payamt);
                            }
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }
            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员生日类型
        /// </summary>
        public List<ComboxItemModel> GetMemberBirtyType()
        {
            List<ComboxItemModel> _DataList = new List<ComboxItemModel>();
            // Option values are the strings "0" and "1" for the two calendars.
            _DataList.Add(new ComboxItemModel("公历", "0"));
            _DataList.Add(new ComboxItemModel("农历", "1"));
            return _DataList;
        }

        /// <summary>
        /// 会员新增检查
        /// </summary>
        public BusunessResult MemberAddCheck(MemberInfoModel model)
        {
            bool _Success = false;
            string _Message = "";
            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                // Posts the new member for a server-side check only. Nothing is created or cached,
                // and Data is the input model either way.
                _DicPostData.Add("data", JsonConvert.SerializeObject(model));
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/addvipCheck.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 会员次卡延期
        /// </summary>
        public BusunessResult MemberCardNumDelay(MemberInfoModel model, List<Dictionary<string, string>> delayList, string remark)
        {
            bool _Success = false;
            string _Message = "";

            if (model == null)
            {
                return new BusunessResult(false, "会员信息无效", model);
            }

            try
            {
                //获取服务接口的地址
                string _data = JsonConvert.SerializeObject(delayList);
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                // delayList goes as a JSON array under data, with remark posted as memo. The
                // reply's member and card totals are returned but not cached.
                _DicPostData.Add("data", _data);
                _DicPostData.Add("vipid", model.vipid);
                _DicPostData.Add("vipno", model.vipno);
                _DicPostData.Add("memo", remark);
                string _PosMainUrl = Constants.SERVER_URL + "/vip/delaynum.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        if (_PosObject["data"] != null && !string.IsNullOrWhiteSpace(_PosObject["data"].ToString()))
                        {
                            model = JsonConvert.DeserializeObject<MemberInfoModel>(_PosObject["data"].ToString());
                        }

                        if (_PosObject["otherdata"] != null && !string.IsNullOrWhiteSpace(_PosObject["otherdata"].ToString()))
                        {
                            model.CardNumList = JsonConvert.DeserializeObject<List<t_vip_cardnum_total_Model>>(_PosObject["otherdata"].ToString());
                        }
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message, model);
        }

        /// <summary>
        /// 计算会员积分可抵现金额
        /// </summary>
        public BusunessResult GetMemberPointAmt(MemberInfoModel member, t_vip_type_Model memberType, List<t_sale_detail_Model> detailList)
        {
            string _message = "";
            decimal _amt = 0;
            decimal _pointAmt = 0;
            decimal _detailPoint = 0;
            decimal _detailAmt = 0;
            decimal _detailDis = 0;

            // The default conversion comes from the member type: usepointratio is points per unit
            // of money, rounded to 6 places. Example: usepoints 100 with usepointtomoney 1 gives
            // 100. With usepointtomoney 0 the ratio stays 0, and only category settings can enable
            // a line. A null memberType throws here.
            _detailPoint = memberType.usepoints;
            _detailAmt = memberType.usepointtomoney;
            if (_detailAmt != 0)
            {
                _detailDis = Math.Round(_detailPoint / _detailAmt, 6);
            }
            //按member默认比     
            foreach (t_sale_detail_Model _item in detailList)
            {
                decimal _itemDis = _detailDis;
                decimal _itemPoint = _detailPoint;
                decimal _itemAmt = _detailAmt;
                //相应detail会员积分的标记
                _item.usepointratio = 0;

                // Every line's ratio was reset to 0 just above. Gift lines (presentflag 2) and
                // zero-amount lines are skipped, so they stay excluded.
                if (_item.presentflag == 2 || _item.rramt == 0)
                {
                    continue;
                }
                //积分抵扣设置商品类型优先，类型未设置时取会员类别设置
                t_bi_type_Model _TypesModel = DBBusiness.ProductBusiness.QueryTypesMemberPointAmt(_item.typeid);
                // The product category takes priority over the member type. usepointflag 0
                // excludes the line, and a category with both values positive supplies its own
                // ratio. A null category keeps the member-type ratio.
                if (_TypesModel != null)
                {
                    if (_TypesModel.usepointflag == 0)
                    {
                        continue;
                    }
                    //类型设置了积分抵扣时取类型设置
                    if (_TypesModel.usepoints > 0 && _TypesModel.usepointtomoney > 0)
                    {
                        decimal _RelatedDiscount = Math.Round(_TypesModel.usepoints / _TypesModel.usepointtomoney, 6);
                        _itemDis = _RelatedDiscount;
                        _itemPoint = _TypesModel.usepoints;
                        _itemAmt = _TypesModel.usepointtomoney;

                    }
                }

                // The chosen ratio and settings are written onto the sale lines.
                // GetUsePointByMoney later reads them, so it must run after this method on the
                // same list.
                _item.usepointratio = _itemDis;
                _item.usepoints = _itemPoint;
                _item.usepointtomoney = _itemAmt;
            }
            var _DetailPointUse1 = from c in detailList where c.usepointratio > 0 select c;
            // When no line is eligible, the method returns failure with both values 0.
            if (_DetailPointUse1.Count() <= 0)
            {
                //当前参与会员积分抵扣商品数量为0 
                return new BusunessResult(false, "当前订单无参与积分抵现的商品", _pointAmt, _amt);
            }
            //只有member时，计算
            var _DetailPointUse = from c in detailList where c.usepointratio > 0 orderby c.usepointratio select c;
            // Lines are used in ascending ratio order, so the lines that need the fewest points
            // per unit of money are paid first.
            List<t_sale_detail_Model> _DetailPointUseList = _DetailPointUse.ToList();

            // The member's current points are the budget, consumed line by line.
            decimal _TempMember = member.nowpoint;
            foreach (t_sale_detail_Model _dTemp in _DetailPointUseList)
            {
                decimal _Temppoint = 0;
                // The points needed to pay the whole line, rounded to 2 places.
                decimal _TempRRAmt = Math.Round(_dTemp.rramt * _dTemp.usepointratio, 2);
                //商品实收计算所用积分大于MEMBER积分
                if (_TempMember <= _TempRRAmt)
                {
                    // When the budget is equal to or below the line's need, the remaining points
                    // buy only part of the line: money = points / ratio, and the loop stops.
                    // Example: at ratio 100 a line of 30 needs 3000; with 1200 points left this
                    // adds 12 money and 1200 points.
                    _Temppoint = Math.Round(_TempMember / _dTemp.usepointratio, 2);//数量=（会员积分/积分使用转换数）                    
                    _amt += _Temppoint;
                    _pointAmt += _TempMember;//积分转换金额
                    break;
                }
                else
                {
                    //会员积分足够商品抵现使用
                    _Temppoint = _dTemp.rramt;//数量=（会员积分/积分使用转换数）
                    // Otherwise the whole line amount is covered, and its points are deducted from
                    // the budget before the next line.
                    _amt += _Temppoint;
                    _pointAmt += _TempRRAmt;//积分转换金额
                    _TempMember = _TempMember - _TempRRAmt;
                }
            }
            // The data values are the points used first, then the money they cover.
            return new BusunessResult(true, _message, _pointAmt, _amt);
        }

        /// <summary>
        /// 单据能抵扣多少积分
        /// </summary>
        public BusunessResult GetUsePointByMoney(MemberInfoModel member, decimal money, List<t_sale_detail_Model> detailList)
        {
            decimal _amt = 0;
            // Reads the usepointratio values that GetMemberPointAmt wrote onto the lines; on a
            // list it has not processed, every line may be skipped.
            var _DetailPointUse1 = from c in detailList where c.usepointratio > 0 select c;
            if (_DetailPointUse1.Count() <= 0)
            {
                //当前参与会员积分抵扣商品数量为0 
                return new BusunessResult(false, "当前订单无参与积分抵现的商品", 0, money);
            }
            //只有member时，计算
            var _DetailPointUse = from c in detailList where c.usepointratio > 0 orderby c.usepointratio select c;
            List<t_sale_detail_Model> _DetailPointUseList = _DetailPointUse.ToList();
            foreach (t_sale_detail_Model _dTemp in _DetailPointUseList)
            {
                if (_dTemp.usepointratio <= 0)
                {
                    continue;
                }
                //商品实收计算所用积分大于MEMBER积分
                if (money <= _dTemp.rramt)
                {
                    // The requested money fits within this line, so its points are money * ratio
                    // and the loop stops. money is left as the part placed on this line.
                    _amt += Math.Round(money * _dTemp.usepointratio, 2);
                    break;
                }
                else
                {
                    //会员积分足够商品抵现使用
                    _amt += Math.Round(_dTemp.rramt * _dTemp.usepointratio, 2);
                    // Otherwise the whole line is used and its amount is deducted. Example: money
                    // 50 with lines at ratio 100 (30) and 120 (40) gives 3000 points, then 20 *
                    // 120 = 2400, a total of 5400, and 20 is returned as money.
                    money = money - _dTemp.rramt;
                }
            }
            // The data values are the points needed, then the money left when the loop ended. That
            // is the part on the last line, or the uncovered remainder when the lines ran out:
            // money 100 with the lines above returns 30.
            return new BusunessResult(true, "", _amt, money);
        }

        /// <summary>
        /// 会员积分抵扣退款请求
        /// </summary>
        public BusunessResult MemberReducePoint(string vipid, string point, string billno)
        {
            bool _Success = false;
            string _Message = "";

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", vipid);
                // The point value is posted as the caller's string under voucherPoint, together
                // with the bill number.
                _DicPostData.Add("voucherPoint", point);
                _DicPostData.Add("billno", billno);
                _DicPostData.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                _DicPostData.Add("queryresulttims", "5");
                string _PosMainUrl = Constants.SERVER_URL + "/vip/vipReducePoint.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequestLoading(_PosMainUrl, _DicPostData, "会员积分抵现中，请耐心等待......");
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;                        
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message);
        }

        /// <summary>
        /// 会员自动降级
        /// </summary>
        public BusunessResult MemberAutoDowngrade(string vipid,string typeid,decimal payamt)
        {
            bool _Success = false;
            string _Message = "";

            try
            {
                //获取服务接口的地址
                Dictionary<string, string> _DicPostData = new Dictionary<string, string>();
                _DicPostData.Add("vipid", vipid);
                _DicPostData.Add("typeid", typeid);
                // Posts the vipid, the type id and the payment amount; the server decides the
                // result, and nothing local is updated.
                _DicPostData.Add("payamt", payamt.ToString());
                string _PosMainUrl = Constants.SERVER_URL + "/vip/vipAutoDowngrade.do";
                string _PosParam = ClientSynBusiness.ZMHttpRequest(_PosMainUrl, _DicPostData);
                if (!string.IsNullOrWhiteSpace(_PosParam))
                {
                    JObject _PosObject = (JObject)JsonConvert.DeserializeObject(_PosParam, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(_PosObject))
                    {
                        _Success = true;
                        
                    }
                    else
                    {
                        _Message = _PosObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
            }


            return new BusunessResult(_Success, _Message);
        }

        /// <summary>
        /// 查询会员新增自定义字段
        /// </summary>
        public List<t_vip_info_more_set_Model> QueryVipMoreSet()
        {
            // Returns the extra member-form fields with status above 0 for the current spid and
            // store scope, ordered by isort.
            string _Sql = string.Format(@"select * from t_vip_info_more_set where spid = {0} and {1} and status > 0 order by isort ",
                CommBusiness.systemParam.spid.ToString(), GetShareVIPSql());
            return DbHelper.ExecuteList<t_vip_info_more_set_Model>(_Sql);
        }
    }
}
