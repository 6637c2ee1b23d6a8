using System.Collections.Generic;
using System.Collections.ObjectModel;
using Models.DBModels;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 操作员
    /// </summary>
    public interface ISysUserBusiness
    {
        List<sys_user_Model> GetUserList();
        List<sys_user_Model> GetUserListWithAll();
        List<sys_user_Model> GetCashierlistlist();
        ObservableCollection<sys_user_Model> GetSalesClerklist();
        List<sys_user_Model> GetSalesManList(bool addEmpty);
        List<t_payway_info_Model> GetPspayidlist();
        sys_user_Model GetSysUserModelByCode(string code);
        sys_user_Model GetSysUserModelByID(string userid);
        sys_user_Model GetSysUserModelByRFID(string rfid);
        sys_user_Model GetSysUserModelByCodeRFID(string code);
        int RFIDUserCount();
        BusunessResult UpdateRFID(string userid, string rfid);
        BusunessResult ChangePassWord(string orgPassword, string newPassword);
    }
}
