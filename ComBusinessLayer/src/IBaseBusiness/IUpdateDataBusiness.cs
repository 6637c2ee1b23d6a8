using Models;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// What callers use of UpdateDataBusiness.
    /// </summary>
    public interface IUpdateDataBusiness
    {
        String GetRabbitUpdateFlag();
        bool ChangeUpdateFlag();
        string GetRabbitReceiveDate();
        bool IsHttpOnline();
        void ReplaceData<T>(string tablename, String data, List<T> listData = null);
        void DeleteSaleBySaveTime(bool delteAll = false);
        string GetRabbitDelDataUpdateFlag();
        void ResetRabbiDelDataUpdateFlag();
        string GetRabbitDelALLDataUpdateFlag();
        void ResetRabbiDelALLDataUpdateFlag();
        string GetRabbitDelSaleDataUpdateFlag();
        string GetRabbitDelVIPDataUpdateFlag();
        string GetRabbitServerStatusFlag();
        string GetRabbitEvaluateFlag();
        string GetRabbitPromotionFlag();
        void ResetRabbitPromotionFlag();
        void UpdateData<T>(string tablename, bool incrementUpdate = true);
        BusunessResult CheckHttpOnline();
        void ReplaceDataAuto<T>(string tablename, String data, List<T> listData = null);
    }
}
