/*
 * Builds SQL text for the label print queue and label change tables and runs it through DbHelper.
 * The queue queries are limited to the current sid and spid from CommBusiness.systemParam.
 * Caller-supplied text has its single quotes doubled before it is embedded in the SQL.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 数据库本地数据库操作
    /// </summary>
    public class LabelDBBusiness : ILabelDBBusiness
    {

        #region 价格标签变动

        /// <summary>
        /// 条件查询所有主标签列表
        /// </summary>
        public List<t_label_queue_info_Model> QueryAllLabelQueue(DateTime startDate, DateTime endDate, int status, string sSearchStr)
        {
            // The range runs from 00:00:01 on startDate to 23:59:59 on endDate, so a row stamped
            // exactly at midnight on startDate is not included.
            string szsql = string.Format("select * from t_label_queue_info where sid={0} and spid={1} and operatetime >= '{2}' and operatetime <= '{3}'", CommBusiness.systemParam.sid.ToString(), CommBusiness.systemParam.spid.ToString(), startDate.ToString("yyyy-MM-dd 00:00:01"), endDate.ToString("yyyy-MM-dd 23:59:59"));
            // The status value 99 means any status, so no sendStatus condition is added.
            if (status != 99)
            {
                szsql += " and sendStatus = " + status.ToString();
            }
            if (!string.IsNullOrWhiteSpace(sSearchStr))
            {
                string safeSearch = sSearchStr.Replace("'", "''");
                // The same escaped text is matched as a substring of barcode, name or code.
                szsql += " and ( barcode like '%" + safeSearch + "%' or name like '%" + safeSearch + "%' or code like '%" + safeSearch + "%' )";
            }
            return DbHelper.ExecuteList<t_label_queue_info_Model>(szsql);
        }
        /// <summary>
        /// 查询未发送的主标签列表
        /// </summary>
        public List<t_label_queue_info_Model> QuerySendLabelQueue()
        {
            // Unsent means any sendstatus other than 1. Rows come oldest first, at most 900 per
            // call.
            string szsql = string.Format("select * from t_label_queue_info where sid={0} and spid={1} and (sendstatus <> 1) order by operatetime limit 900 "
                                , CommBusiness.systemParam.sid.ToString(), CommBusiness.systemParam.spid.ToString());
            return DbHelper.ExecuteList<t_label_queue_info_Model>(szsql);
        }
        /// <summary>
        /// 标签打印队列最大id, 无行时为 0
        /// </summary>
        public long GetMaxLabelQueueID()
        {
            // Unlike the other queries, this one has no sid or spid filter, so it returns the
            // maximum id across all stores.
            object scalar = DbHelper.ExecuteScalar("select max(id) from t_label_queue_info");
            if (scalar != null && scalar != DBNull.Value)
            {
                return Convert.ToInt64(scalar);
            }
            return 0;
        }

        /// <summary>
        /// 查询标签详情列表
        /// </summary>

        public List<t_labelchange_info_Model> QueryAllLabelDetail(string ssendflagid)
        {
            // A null ssendflagid formats as empty text, so the query then matches rows whose
            // ssendflagid is ''.
            string szsql = string.Format("select * from t_labelchange_info where ssendflagid='{0}' ", ssendflagid == null ? null : ssendflagid.Replace("'", "''"));
            return DbHelper.ExecuteList<t_labelchange_info_Model>(szsql);
        }


        #endregion
    }
}
