/*
 * Lets the user search customers by an input code, pages through the matches ten at a time and
 * keeps one customer marked as the current choice before confirming or closing. The constructor
 * wires the commands and runs an initial search. Each search replaces the full result list and
 * renders page 1, and the page commands re-render from that same list. DataTableExtensions, in the
 * same file, maps DataTable rows onto model objects by matching column names to property names,
 * and also filters, sorts and pages tables.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Models.Commands;
using TelriVo.CommControls;
using System.Data;

namespace TelriVo.ViewModels
{
    public class CustomerSelectViewModel : BaseViewModel
    {
        /// <summary>
        /// The initial search runs with InputCode still unset, so the window opens with whatever
        /// GetCustomerList returns for that value already on page 1.
        /// </summary>
        public CustomerSelectViewModel(Action closeAction, Action OkcloseAction)
        {
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            SearchCommand = new DelegateCommand(searchCommand);
            PageUpCommand = new DelegateCommand(pageUpCommand);
            PageDownCommand = new DelegateCommand(pageDownCommand);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            searchCommand(null);
            // Selects the first customer of the full list, which is also the first row of page 1,
            // so OK works without a click; an empty result leaves CurrentCustomer null.
            if (CustomerList.Count() > 0)
                CurrentCustomer = CustomerList[0];
        }

        #region 属性绑定
        private string m_InputCode;

        public string InputCode
        {
            get { return m_InputCode; }
            set { m_InputCode = value; RaisePropertyChanged("InputCode"); }
        }
        /// <summary>
        /// Holds every match of the last search; paging slices this list, and BindCustomerList only
        /// ever holds the visible slice.
        /// </summary>
        private System.Collections.Generic.List<t_customer_info_Model> CustomerList = new System.Collections.Generic.List<t_customer_info_Model>();

        private System.Collections.ObjectModel.ObservableCollection<t_customer_info_Model> m_BindCustomerList = new System.Collections.ObjectModel.ObservableCollection<t_customer_info_Model>();
        public System.Collections.ObjectModel.ObservableCollection<t_customer_info_Model> BindCustomerList
        {
            get { return m_BindCustomerList; }
            set { m_BindCustomerList = value; RaisePropertyChanged("BindCustomerList"); }
        }

        /// <summary>
        /// Page size used by ShowPage; it is a plain field, so changing it raises no notification
        /// and only takes effect on the next ShowPage call.
        /// </summary>
        public int Num = 10;//每页10行   
        private int m_PMTotalCount;

        public int PMTotalCount
        {
            get { return m_PMTotalCount; }
            set { m_PMTotalCount = value; RaisePropertyChanged("PMTotalCount"); }
        }
        public int PMindex = 0;

        private string m_currentPage;
        /// <summary>
        /// Kept as strings for display; the page commands parse them back with int.Parse, which
        /// works because ShowPage sets both in the constructor before any command can run.
        /// </summary>
        public virtual string currentPage
        {
            get { return m_currentPage; }
            set { m_currentPage = value; RaisePropertyChanged("currentPage"); }
        }
        private string m_totalPage;
        public virtual string totalPage
        {
            get { return m_totalPage; }
            set { m_totalPage = value; RaisePropertyChanged("totalPage"); }

        }

        private t_customer_info_Model m_CurrentCustomer;
        public t_customer_info_Model CurrentCustomer
        {
            get
            { return m_CurrentCustomer; }
            // Clears IsSelected on the previous item before flagging the new one, so selecting
            // through this property leaves at most one customer flagged; assigning null just
            // unflags the old one.
            set
            {
                if (m_CurrentCustomer != null)
                {
                    m_CurrentCustomer.IsSelected = false;
                }
                m_CurrentCustomer = value;
                if (m_CurrentCustomer != null)
                {
                    m_CurrentCustomer.IsSelected = true;
                }
                RaisePropertyChanged("CurrentCustomer");
            }
        }

        #endregion

        #region 事件

        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand SearchCommand { get; set; }
        public DelegateCommand PageUpCommand { get; set; }
        public DelegateCommand PageDownCommand { get; set; }


        private void closeCommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// OK is refused with a prompt while no customer is current; otherwise control passes to
        /// BaseOkClose.
        /// </summary>
        public void oKCommand(object obj)
        {
            if (CurrentCustomer == null)
            {
                CommControls.CMessageBox.CMessageBox.Show("请选择客户", CommControls.CMessageBox.CMessageBoxButton.OK);
                return;
            }
            BaseOkClose();
        }
        /// <summary>
        /// InputCode is cleared after the lookup so the next entry starts empty; the new results
        /// always restart at page 1.
        /// </summary>
        private void searchCommand(object obj)
        {
            CustomerList = productBusiness.GetCustomerList(InputCode);
            InputCode = "";
            ShowPage(1);
        }

        private void pageUpCommand(object obj)
        {
            // Does nothing on page 1, so the page number never drops below 1.
            int current = int.Parse(currentPage);
            if (current > 1)
                ShowPage(current - 1);
        }

        private void pageDownCommand(object obj)
        {
            int current = int.Parse(currentPage);
            // Moves on only while the current page is below the total; with no customers totalPage
            // is "0" while currentPage is "1", so page-down does nothing.
            if (current < int.Parse(totalPage))
                ShowPage(current + 1);
        }
        #endregion
        #region 分页

        /// <summary>
        /// Rebuilds BindCustomerList for the given 1-based page and updates the counters the view
        /// shows.
        /// </summary>
        private void ShowPage(int currentSize)
        {

            int TotalCount = CustomerList.Count;
            int totalpage = 0;
            PMTotalCount = TotalCount;
            // Rounds the page count up: 25 customers with Num 10 gives 25 / 10 + 1 = 3 pages, 20
            // gives exactly 2, and 0 gives 0.
            if (TotalCount % Num == 0)
            {
                totalpage = TotalCount / Num;
            }
            else
            {
                totalpage = TotalCount / Num + 1;
            }
            // Taking Num * page items and then skipping the earlier pages yields the page's slice:
            // page 3 takes 30 and skips 20, giving items 20 to 29, or fewer on a short last page.
            BindCustomerList = BaseHelper.ToObservableCollection(CustomerList.Take(Num * currentSize).Skip(Num * (currentSize - 1)));
            totalPage = totalpage.ToString();
            currentPage = currentSize.ToString();
        }


        #endregion
    }

    /// <summary>
    /// dataTable扩展
    /// </summary>
    public static class DataTableExtensions
    {
        /// <summary>
        /// 将DataTable转换为List
        /// </summary>
        /// <typeparam name="TResult">类型</typeparam>
        /// <param name="dt">DataTable</param>
        public static List<TResult> ToList<TResult>(this DataTable dt) where TResult : class, new()
        {
            // Builds one TResult per row and copies into it each column that has a public property
            // of the same name, compared case-sensitively.
            List<TResult> list = new List<TResult>();
            // A null table gives an empty list instead of an exception.
            if (dt == null) return list;
            int rowsCount = dt.Rows.Count;
            for (int n = 0; n < rowsCount; n++)
            {
                TResult t = new TResult();
                foreach (DataColumn column in dt.Rows[n].Table.Columns)
                {
                    if (dt.Rows[n][column.ColumnName] == null)
                        continue;
                    // DBNull converts to an empty string, so this also skips database nulls,
                    // leaving those properties at their defaults.
                    if (string.IsNullOrEmpty(dt.Rows[n][column.ColumnName].ToString()))
                        continue;
                    PropertyInfo propertyInfo = t.GetType().GetProperty(column.ColumnName);
                    // Convert.ChangeType targets the underlying type of a nullable property, so an
                    // int column can fill an int? property; a value that cannot convert throws out
                    // of this method.
                    if (propertyInfo != null && dt.Rows[n][column.ColumnName] != null && !string.IsNullOrWhiteSpace(dt.Rows[n][column.ColumnName].ToString()))
                        propertyInfo.SetValue(t, Convert.ChangeType(dt.Rows[n][column.ColumnName], Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType), null);
                }
                list.Add(t);
            }
            // The table is disposed after conversion, so callers must not use it afterwards; the
            // generic OrderBy, Where and ToPage helpers only ever hand in tables they built
            // themselves.
            dt.Dispose(); dt = null;
            return list;
        }

        /// <summary>
        /// 将DataTable转换为ObservableCollection，忽略类型转换出错
        /// </summary>
        /// <typeparam name="TResult">类型</typeparam>
        /// <param name="dt">DataTable</param>
        /// <returns>ObservableCollection集合</returns>
        public static ObservableCollection<TResult> ToObservableCollection<TResult>(this DataTable dt) where TResult : class, new()
        {
            ObservableCollection<TResult> list = new ObservableCollection<TResult>();
            if (dt == null) return list;
            int rowsCount = dt.Rows.Count;
            for (int n = 0; n < rowsCount; n++)
            {
                TResult t = new TResult();
                // Any conversion error ends the copying for that row only: properties set before
                // the failing column keep their values, the rest stay default, and the row is
                // still added.
                try
                {
                    foreach (DataColumn column in dt.Rows[n].Table.Columns)
                    {
                        if (dt.Rows[n][column.ColumnName] == null)
                            continue;
                        if (string.IsNullOrWhiteSpace(dt.Rows[n][column.ColumnName].ToString()))
                            continue;
                        PropertyInfo propertyInfo = t.GetType().GetProperty(column.ColumnName);
                        if (propertyInfo != null && dt.Rows[n][column.ColumnName] != null && !string.IsNullOrWhiteSpace(dt.Rows[n][column.ColumnName].ToString()))
                            propertyInfo.SetValue(t, Convert.ChangeType(dt.Rows[n][column.ColumnName], Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType), null);
                    }
                }
                catch (Exception)
                {
                }
                list.Add(t);
            }
            dt.Dispose(); dt = null;
            return list;
        }

        /// <summary>
        /// DataRow转换成Model
        /// </summary>
        /// <typeparam name="T">Model类型</typeparam>
        /// <param name="DataRow">DataRow</param>
        public static T DataRowToModel<T>(this DataRow DataRow) where T : class, new()
        {
            // Unlike the table converters, this walks the model's properties and looks each one up
            // as a column, so properties with no matching column keep their constructor values.
            if (DataRow == null)
                return null;
            T model = new T();
            foreach (PropertyInfo propertyInfo in typeof(T).GetProperties())
            {
                if (DataRow.Table.Columns.Contains(propertyInfo.Name))
                {
                    // Database nulls are written as null rather than skipped, so a matching column
                    // always overwrites the property.
                    if (DataRow[propertyInfo.Name] != DBNull.Value)
                        propertyInfo.SetValue(model, Convert.ChangeType(DataRow[propertyInfo.Name], Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType), null);
                    else
                        propertyInfo.SetValue(model, null, null);
                }
            }
            return model;
        }

        /// <summary>
        /// 用DataTable排序，返回排序过的DataTable
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="orderBy">排序条件</param>
        /// <returns>排序过的DataTable</returns>
        public static DataTable OrderBy(this DataTable dt, string orderBy)
        {
            // Sets the sort on the source table's DefaultView, leaving it sorted for later users
            // of that view, and ToTable copies the rows in sorted order into a new table.
            dt.DefaultView.Sort = orderBy;
            //更新排序后的content
            return dt.DefaultView.ToTable();
        }

        /// <summary>
        /// Where条件查询
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="where">查询条件</param>
        /// <returns>DataTable</returns>
        public static DataTable Where(this DataTable dt, string where)
        {
            // Clone copies only the schema, so Select's matches are copied in through ItemArray,
            // which makes the result independent of the source rows.
            DataTable resultdt = dt.Clone();//克隆结构
            DataRow[] dtResult = dt.Select(where);//找出所有符合条件的行；
            foreach (var item in dtResult)
            {
                resultdt.Rows.Add(item.ItemArray);
            }
            return resultdt;
        }

        /// <summary>
        /// 用DataTable排序，返回排序过的List
        /// </summary>
        /// <typeparam name="TResult">类型：泛型</typeparam>
        /// <param name="dt">DataTable</param>
        /// <param name="orderBy">排序条件</param>
        /// <returns>排序过的List</returns>
        public static List<TResult> OrderBy<TResult>(this DataTable dt, string orderBy) where TResult : class, new()
        {
            // The sorted copy, not the caller's table, is what ToList converts and disposes.
            return dt.OrderBy(orderBy).ToList<TResult>();
        }
        /// <summary>
        /// 用DataTable条件查询，返回List
        /// </summary>
        /// <typeparam name="TResult">类型：泛型</typeparam>
        /// <param name="dt">DataTable</param>
        /// <param name="where">查询条件</param>
        /// <returns>查询集合结果</returns>
        public static List<TResult> Where<TResult>(this DataTable dt, string where) where TResult : class, new()
        {
            // The caller's table survives; only the filtered copy is converted and disposed.
            return dt.Where(where).ToList<TResult>();
        }
        /// <summary>
        /// 数据分页处理
        /// </summary>
        /// <typeparam name="TResult">类型：泛型转换成List</typeparam>
        /// <param name="pageIndex">当前索引</param>
        /// <param name="pageSize">每页显示数量</param>
        /// <param name="totalRecords">总记录数</param>
        public static List<TResult> ToPage<TResult>(this DataTable dt, int pageIndex, int pageSize, out int totalRecords) where TResult : class, new()
        {
            totalRecords = dt.Rows.Count;
            // Converts the 1-based page into a half-open row range: page 2 of size 10 covers rows
            // 10 to 19.
            int i = (pageIndex - 1) * pageSize;
            int j = i + pageSize;
            // An index before the start or past the end falls back to page 1: page 0 or page 4 of
            // 25 rows both return rows 0 to 9, while page 4 of exactly 30 rows passes this check
            // and comes back empty.
            if (i > totalRecords || i < 0)
            {
                i = 0;
                j = pageSize;
            }
            if (j > totalRecords + pageSize)
            {
                i = totalRecords - pageSize;
                j = totalRecords;
            }
            DataTable dtresult = dt.Clone();//克隆结构
            for (int n = i; n < j; n++)
            {
                // Stops at the last row, so page 3 of 25 rows returns only rows 20 to 24.
                if (n >= totalRecords) break;
                dtresult.Rows.Add(dt.Rows[n].ItemArray);
            }
            // The page is copied into a fresh table, which ToList disposes after conversion.
            return dtresult.ToList<TResult>();
        }
    }
}
