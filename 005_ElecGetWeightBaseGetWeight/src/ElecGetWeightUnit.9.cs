using System.Collections.ObjectModel;
using Models.DBModels;
using Models.DeviceModels;
using ElecGetWeight.IBaseGetWeight;

namespace ElecGetWeight.BaseGetWeight
{
    public partial class ElecGetWeightUnit : IElecGetWeightUnit
    {
        public ElecExportStrRet BuildExportString(ObservableCollection<t_bi_product_Model> DownProductList)
        {
            return new ElecExportStrRet();
        }
    }
}
