using System.Collections.Generic;
using System.Collections.ObjectModel;
using Models.DBModels;
using Models.DeviceModels;

namespace ElecGetWeight.IBaseGetWeight
{
    /// <summary>
    /// 电子秤功能接口: 称重, 去皮调零, 条码秤导出下传, 本地条码秤列表
    /// </summary>
    public interface IElecGetWeightUnit
    {
        bool InitElecDev();
        bool DllInitElecDev();
        bool AutocloseElecDev();
        bool DllAutocloseElecDev();
        void ComWeightInit();
        void DllWeightInit();
        WeightData ElecGetWeightDll();
        decimal getGlobalCurrWeight();
        bool getGlobalWeightSuccess();
        void ElecDecTare();
        void ElecZero();
        ElecDownloadRet ElecExportProc(string sTranElecName, ObservableCollection<t_bi_product_Model> ProductList);
        ElecDownloadRet ElecDownLoadProc(string sTranElecName, ObservableCollection<t_bi_product_Model> ProductList, ObservableCollection<ElecDevItem> DownElecList);
        void DeleteElecDev();
        int InsertElecDev(ElecDevItem DevInfo);
        List<T> GetElecDevList<T>();
    }
}
