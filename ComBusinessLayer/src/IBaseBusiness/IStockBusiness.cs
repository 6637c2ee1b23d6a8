using Models.DBModels;
using Models.ReportCTModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// What callers use of StockBusiness.
    /// </summary>
    public interface IStockBusiness
    {
        BusunessResult QueryProductBatchStockList(string productid, string batchno = null);
        BusunessResult QueryStockList(string productid, int sid = 0);
        BusunessResult QueryALLStockList(string productid);
        BusunessResult QueryStockCheck(DateTime startTime, DateTime endTime, int page, int type, int zerostock);
        BusunessResult QueryBatchStockList(string productid, string sid = "");
        BusunessResult GetServerItemStock(string productid);
    }
}
