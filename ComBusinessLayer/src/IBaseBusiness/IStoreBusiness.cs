using System.Collections.Generic;
using Models.DBModels;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 门店信息
    /// </summary>
    public interface IStoreBusiness
    {
        List<T> QueryStoreList<T>();
        sys_store_Model QueryStoreInfoByID(string id);
        bool UpdateSysStore(sys_store_Model store);
    }
}
