using System;
using System.Collections.Generic;
using Models.DBModels;
namespace ComBusinessLayer.IBaseBusiness {
    /// <summary>
    /// These read the local label tables. QueryAllLabelQueue filters by a date range, an int status
    /// and a search string. QueryAllLabelDetail is keyed by a send-flag id string.
    /// </summary>
    public interface ILabelDBBusiness {
        /// <summary>
        /// 本地标签打印队列信息表
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="status"></param>
        /// <param name="sSearchStr"></param>
        /// <returns></returns>
        List<t_label_queue_info_Model> QueryAllLabelQueue(DateTime startDate, DateTime endDate, int status,string sSearchStr);
        /// <summary>
        /// 需上传的标签打印队列信息
        /// </summary>
        /// <returns></returns>
        List<t_label_queue_info_Model> QuerySendLabelQueue();
        /// <summary>
        /// 标签打印队列最大id
        /// </summary>
        /// <returns></returns>
        long GetMaxLabelQueueID();
        /// <summary>
        /// 本地标签打印商品信息表
        /// </summary>
        /// <param name="ssendflagid"></param>
        /// <returns></returns>
        List<t_labelchange_info_Model> QueryAllLabelDetail(string ssendflagid);
    }
}
