/*
 * Declares three report queries, each bounded by a start and end time. Two return a string and one
 * returns a DataTable.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;                 // VisualTreeHelper
using Models.DBModels;
using Models.PrintModels;
using SeviceLayer;
using System.Security.Cryptography;
using System.Transactions;
namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// The report queries of ReportCTBusiness that the report screens call.
    /// </summary>
    public interface IReportCTBusiness
    {
        /// <summary>
        /// Returns a string, unlike GetPayStatisticsDT, so callers must parse the result before
        /// binding it.
        /// </summary>
        string GetRPSalesQueryDT(DateTime starttime, DateTime endtime, string billno, string vipCondition, string cashid, string salesid, int presentflag, int counttype, string typeid, string prodbarcode, string prodcode, string prodname);
        DataTable GetPayStatisticsDT(DateTime starttime, DateTime endtime, string cashid, string payid);
        /// <summary>
        /// Unlike the other two, filters by an int storeid and an int opertype.
        /// </summary>
        string GetCardTradedetailjson(DateTime starttime, DateTime endtime, int opertype, string CTvipCondition, int storeid);
    }
}
