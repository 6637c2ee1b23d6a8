using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Models.DBModels;
using Newtonsoft.Json;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Media.Animation;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// What callers use of ReturnBusiness.
    /// </summary>
    public interface IReturnBusiness
    {
        object[] ReturnMoney(ObservableCollection<t_sale_payway_Model> salePaywaylist, string billno);
        object[] ProductReturninfo(t_sale_master_Model currentModel, ObservableCollection<t_sale_detail_Model> detailList, ObservableCollection<t_sale_payway_Model> salePaywaylist);
        object[] Returninfo(t_sale_master_Model currentModel, ObservableCollection<t_sale_detail_Model> detailList, ObservableCollection<t_sale_payway_Model> salePaywaylist, string wxrefund, t_sale_master_Model ZJMMaster = null, PermissionResult permission = null);
        t_sale_master_Model NewPartReturnMaster(t_sale_master_Model oldMaster, decimal returnAmt);
        BusunessResult SavePartReturnBill(t_sale_master_Model returnMaster, List<t_sale_detail_Model> detailList, List<t_sale_payway_Model> salePayList);
    }
}
