using System.Collections.Generic;
using Models.DBModels;
using Models.DeviceModels;
using Models.PrintModels;
namespace ComBusinessLayer.IBaseBusiness {
    /// <summary>
    /// Each InitX returns a new parameter object, and each LoadX fills one that is passed in for a
    /// given store id. Callers must not pass a null Param.
    /// </summary>
    public interface IParamBusiness {

        /// <summary>
        /// Same list as UpdateParameter, but the update is limited by a ParamType string.
        /// </summary>
        void UpdateSpecParameter(List<t_bi_parameter_Model> list,string ParamType);

        /// <summary>
        /// UpdateParameter has two overloads, one taking the whole list and one taking a single
        /// t_bi_parameter_Model.
        /// </summary>
        bool UpdateParameter(List<t_bi_parameter_Model> list);
        /// <summary>
        /// 载入普通打印机参数
        /// </summary>
        /// <param name="Param"></param>
        void LoadPrnParameter(int sid, PrinterParam Param);
        /// <summary>
        /// 载入电子秤打印机参数
        /// </summary>
        /// <param name="Param"></param>
        void LoadElecPrnParameter(int sid, ElecPrnParam Param);
        /// <summary>
        /// 载入自助秤打印机参数
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="Param"></param>
        void LoadsysElecParameter(int sid, ElectronicParam Param);
        /// <summary>
        /// 载入客显配置参数
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="Param"></param>
        void LoadsysCashBoxScreenParameter(int sid, CashBoxParam Param);
        /// <summary>
        /// 载入参数
        /// </summary>
        /// <param name="Param"></param>
        void LoadSystemParameter(int sid,SystemParam Param);
        /// <summary>
        /// 参数初始化
        /// </summary>
        /// <returns></returns>
        SystemParam InitParameter(sys_store_Model store, sys_user_Model user);
        PrinterParam InitPrnParameter();
        ElecPrnParam InitElecPrnParameter();
        ElectronicParam InitsysElecParameter();
        CashBoxParam InitsysCashBoxScreenParameter();
        void UpdateParameter(t_bi_parameter_Model model);
        /// <summary>
        /// GetParameterWithType narrows the same lookup by a type string. Both default
        /// defaultvalue, so it may be omitted.
        /// </summary>
        t_bi_parameter_Model GetParameter(int sid, string code, string defaultvalue = "");
        t_bi_parameter_Model GetParameterWithType(int sid, string code,string stmptype, string defaultvalue = "");
        /// <summary>
        /// wholeDiscount defaults to true; pass false for the other discount list.
        /// </summary>
        List<t_bi_parameter_Model> GetDiscountParameterList(bool wholeDiscount = true);
        /// <summary>
        /// 获取备份设置
        /// </summary>
        /// <returns></returns>
        List<t_bi_parameter_Model> GetBackUpParameter();
        /// <summary>
        /// 备份
        /// </summary>
        /// <param name="bakName"></param>
        /// <param name="hisBakID"></param>
        /// <param name="bakdata"></param>
        /// <returns></returns>
        BusunessResult BackUp(string bakName, int hisBakID, Dictionary<string,string> bakdata);
        /// <summary>
        /// 获取恢复数据
        /// </summary>
        /// <param name="bakupID"></param>
        /// <returns></returns>
        BusunessResult GetRestoreData(int bakupID, string type);
        /// <summary>
        /// 恢复数据
        /// </summary>
        /// <param name="path"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        BusunessResult Restore(string bakType, List<t_bi_parameter_Model> list);
        /// <summary>
        /// 获取备份列表
        /// </summary>
        /// <returns></returns>
        BusunessResult GetBackUpList();

        /// <summary>
        /// 设置登录时更新
        /// </summary>
        /// <param name="model"></param>
        void UpdateParameterByLogin(t_bi_parameter_Model model);
    }
}
