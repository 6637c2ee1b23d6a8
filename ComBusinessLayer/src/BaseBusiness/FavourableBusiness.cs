/*
 * Calls the server's coupon endpoints and wraps each answer in a BusunessResult: looking up one
 * coupon by number, redeeming a coupon against a bill, and listing a member's coupons. Each method
 * posts form fields through ClientSynBusiness.ZMHttpRequest and parses the reply as a JObject.
 * ClientSynBusiness.isSuccess then decides whether to read "data" or "retmsg". An empty reply
 * leaves the result at failure with an empty message.
 */
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    public class FavourableBusiness: IFavourableBusiness
    {
        public BusunessResult Query(string number)
        {
            // The result defaults to failure; only a reply judged successful sets it to true.
            bool _resVal = false;
            string _resMsg = "";
            t_favourable_flow_Model _resData = null;

            // Offline mode returns null rather than a BusunessResult, so callers must check for
            // null before reading it.
            if (!CommBusiness.systemParam.IsOnline)
            {
                return null;
            }

            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("fno", number);

                var requestUrl = Constants.SERVER_URL + @"/favourable/query.do";
                string resStr = ClientSynBusiness.ZMHttpRequest(requestUrl, dic);
                if (!string.IsNullOrWhiteSpace(resStr))
                {
                    JObject JsStr = (JObject)JsonConvert.DeserializeObject(resStr);
                    if (ClientSynBusiness.isSuccess(JsStr))
                    {
                        _resVal = true;
                        _resData = JsonConvert.DeserializeObject<t_favourable_flow_Model>(JsStr["data"].ToString());
                        // The restricted item id list in "otherdata" is read only when the coupon
                        // has a non-zero itemlimit; otherwise limitidlist keeps whatever the
                        // deserializer set from "data".
                        if (JsStr["otherdata"] != null && _resData.itemlimit != 0)//指定商品列表
                        {
                            _resData.limitidlist = JsonConvert.DeserializeObject<List<String>>(JsStr["otherdata"].ToString());
                        }
                    }
                    else
                    {
                        _resMsg = JsStr["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("Favoucrable Query异常:" + ex.Message);
                // Any exception, including a reply missing "data" or "retmsg", returns false with
                // the exception message.
                _resMsg = ex.Message;
            }

            return new BusunessResult(_resVal, _resMsg, _resData);
        }


        public BusunessResult Verify(string fno, decimal amt, string billno)
        {
            bool _resVal = false;
            string _resMsg = "";

            // Unlike Query, this does not check IsOnline and always attempts the request.
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("fno", fno);
                // amt.ToString uses the current culture, so the decimal separator follows the
                // machine's locale.
                dic.Add("amt", amt.ToString());
                dic.Add("billno", billno);

                List<Dictionary<string, string>> dicList = new List<Dictionary<string, string>>();
                dicList.Add(dic);

                // The server receives a JSON array under the single field "data". For example, fno
                // "A1", amt 10.5 and billno "B2" post
                // data=[{"fno":"A1","amt":"10.5","billno":"B2"}].
                string sData = JsonConvert.SerializeObject(dicList);

                Dictionary<string, string> finalDic = new Dictionary<string, string>();
                finalDic.Add("data", sData);

                var requestUrl = Constants.SERVER_URL + @"/favourable/verify.do";

                Log4NetService.NotesToFile("核销优惠券【"+fno+",amt="+amt.ToString()+",billno="+billno+"】开始...");

                string resStr = ClientSynBusiness.ZMHttpRequest(requestUrl, finalDic);
                if (!string.IsNullOrWhiteSpace(resStr))
                {
                    JObject JsStr = (JObject)JsonConvert.DeserializeObject(resStr);
                    if (ClientSynBusiness.isSuccess(JsStr))
                    {
                        _resVal = true;

                        Log4NetService.NotesToFile("核销优惠券【" + fno + "】 成功！");
                    }
                    else
                    {
                        _resMsg = JsStr["retmsg"].ToString();

                        Log4NetService.NotesToFile("核销优惠券【" + fno + "】 失败,原因："+_resMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is logged, but _resMsg stays empty, so callers get false with no
                // message.
                SeviceLayer.Log4NetService.NotesToFile("核销优惠券【"+fno+"】 异常:" + ex.Message);
            }

            return new BusunessResult(_resVal, _resMsg);
        }

        public BusunessResult GetFavourableList(string code)
        {
            bool isSuccess = false;
            string retMsg = "";
            // Starts as an empty list, so the result carries a non-null list even on failure or
            // when "data" is missing.
            List<t_favourable_flow_Model> importGroupList = new List<t_favourable_flow_Model>();
            try
            {
                Dictionary<string, string> dicParam = new Dictionary<string, string>();

                dicParam.Add("vipid", code);

                var requestUrl = Constants.SERVER_URL + @"/favourable/queryCouponsByMemberInfo.do";
                string res = ClientSynBusiness.ZMHttpRequest(requestUrl, dicParam);

                if (!string.IsNullOrWhiteSpace(res))
                {
                    // Parsed with the shared JsonSeriSetting, while the other two methods use the
                    // default settings.
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        isSuccess = true;

                        if (jObject["data"] != null && !string.IsNullOrWhiteSpace(jObject["data"].ToString()))
                        {
                            importGroupList = JsonConvert.DeserializeObject<List<t_favourable_flow_Model>>(jObject["data"].ToString());
                        }
                    }
                    else
                    {
                        retMsg = jObject["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is returned but not logged.
                retMsg = ex.Message;
            }

            return new BusunessResult(isSuccess, retMsg, importGroupList);
        }
    }
}
