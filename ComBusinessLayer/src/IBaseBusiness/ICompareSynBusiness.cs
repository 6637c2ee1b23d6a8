using System.Collections.Generic;
using Models.DBModels;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// Each UpdateX takes the downloaded rows for one local table. UpdateALL&lt;T&gt; is the
    /// generic form, keyed by a table name string, and T must be the model type of the rows for
    /// that table.
    /// </summary>
    public interface ICompareSynBusiness
    {
        /// <summary>
        /// 更新下载类型信息
        /// </summary>
        void UpdateType(List<t_bi_type_Model> list);
        /// <summary>
        /// 更新下载商品信息
        /// </summary>
        void UpdateProduct(List<t_bi_product_Model> list);
        /// <summary>
        /// 更新下载参数信息
        /// </summary>
        void UpdateParameter(List<t_bi_parameter_Model> list);
        /// <summary>
        /// 更新会员类型
        /// </summary>
        /// <param name="list"></param>
        void UpdateVIPType(List<t_vip_type_Model> list);
        /// <summary>
        /// 更新支付方式
        /// </summary>
        /// <param name="list"></param>
        void UpdatePayway(List<t_payway_info_Model> list);
        /// <summary>
        /// 更新会员卡族组合
        /// </summary>
        /// <param name="list"></param>
        void UpdateCardNumCombo(List<t_vip_cardnum_combo_Model> list);
        /// <summary>
        /// 更新会员卡族
        /// </summary>
        /// <param name="list"></param>
        void UpdateCardNumSet(List<t_vip_cardnum_set_Model> list);
        /// <summary>
        /// 更新会员信息
        /// </summary>
        /// <param name="list"></param>
        void UpdateVip(List<t_vip_info_Model> list);
        /// <summary>
        /// 更新促销单主表
        /// </summary>
        /// <param name="list"></param>
        void UpdatePTMaster(List<t_mp_pt_master_Model> list);
        /// <summary>
        /// 更新促销单明细表
        /// </summary>
        /// <param name="list"></param>
        void UpdatePTDetail(List<t_mp_pt_detail_Model> list);
        /// <summary>
        /// 更新促销店铺表
        /// </summary>
        /// <param name="list"></param>
        void UpdatePTStore(List<t_mp_store_Model> list);
        /// <summary>
        /// 更新赠送规则表
        /// </summary>
        /// <param name="list"></param>
        void UpdatePTFree(List<t_mp_pt_free_Model> list);
        /// <summary>
        /// 更新用户表
        /// </summary>
        /// <param name="list"></param>
        void UpdateUser(List<sys_user_Model> list);
        /// <summary>
        /// 更新ALL接口
        /// </summary>
        /// <param name="table"></param>
        /// <param name="updateList"></param>
        void UpdateALL<T>(string table, List<T> updateList);
        /// <summary>
        /// Takes the same table name and row list as UpdateALL&lt;T&gt;. Choose between the two by
        /// whether the existing rows are to be kept, as the names set them apart.
        /// </summary>
        void UpdateALLNotDelete<T>(string table, List<T> updateList);
        /// <summary>
        /// 更新标签打印队列信息
        /// </summary>
        /// <param name="list"></param>
        void UpdateLabelQueueInfo(List<t_label_queue_info_Model> list);
        /// <summary>
        /// 更新标签打印队列信息
        /// </summary>
        /// <param name="list"></param>
        void UpdateLabelChangeInfo(List<t_labelchange_info_Model> list);
    }
}
