using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;                 // VisualTreeHelper
using Models.CommonModels;
using Models.WSModels.WSResultModel;
using Models.WSModels;
using Models.DBModels;
using Models.WSModels.WSParamModel;
using IMPOSBLL;
using ComBusinessLayer.Common;
using DBBusiness;
using Models.PrintModels;
using SeviceLayer;
using System.Security.Cryptography;
using System.Transactions;
namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// Declares no members, so callers must use ReportCTBusiness directly to reach its report
    /// methods.
    /// </summary>
    public interface IReportCTBusiness
    {
    }
}
