using System.Collections.Generic;
using Models.DBModels;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 中途提款
    /// </summary>
    public interface ITurnWorkBusiness
    {
        bool InsertGetMoneyRec(t_halfdraw_flow_Model model);
        List<T> GetUploadHalfDraw<T>();
        bool UpdateHalfDrawUpflag(string ids);
    }
}
