/*
 * Shows a supplied product list eight rows at a time so the user can pick one product. The
 * constructor sorts the list, ranking barcodes by where the search code appears when a code is
 * given and by barcode otherwise, then calls btnFirstPage. btnFirstPage works out the page count,
 * fills BindingProductlist with the first page and selects its first row. The page commands move
 * index and indexnum together by RowCount and take a new slice of Productlist. OK and Enter both
 * require a selected product before calling BaseOkClose, and Close calls BaseClose.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using log4net;
using Models.DBModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace TelriVo.ViewModels
{
    public class LmdetaillistSelectViewModel : BaseViewModel
    {
        //存储商品列表
        private ObservableCollection<t_bi_product_Model> m_Productlist = new ObservableCollection<t_bi_product_Model>();

        public ObservableCollection<t_bi_product_Model> Productlist
        {
            get { return m_Productlist; }
            set
            {
                // Each non-null assignment also refreshes TotalCount, so the count follows the
                // list after each re-sort in the constructor; assigning null leaves the old count.
                m_Productlist = value;
                if (Productlist != null)
                {
                    TotalCount = Productlist.Count();
                }
                RaisePropertyChanged("Productlist");
            }
        }

        private ObservableCollection<t_bi_product_Model> m_BindingProductlist = new ObservableCollection<t_bi_product_Model>();
        /// <summary>
        /// 分页绑定数据
        /// </summary>
        public ObservableCollection<t_bi_product_Model> BindingProductlist
        {
            get { return m_BindingProductlist; }
            set
            {
                m_BindingProductlist = value;
                RaisePropertyChanged("BindingProductlist");
            }
        }

        private t_bi_product_Model m_selectProduct;
        /// <summary>
        /// 选中行
        /// </summary>
        public t_bi_product_Model selectProduct
        {
            get { return m_selectProduct; }
            set
            {
                m_selectProduct = value;
                RaisePropertyChanged("selectProduct");
            }
        }
        private System.Windows.Controls.DataGridCell m_CurrentCell;
        /// <summary>
        /// 当前单元格
        /// </summary>
        public System.Windows.Controls.DataGridCell CurrentCell
        {
            get { return m_CurrentCell; }
            set
            {
                m_CurrentCell = value;
                RaisePropertyChanged("CurrentCell");
            }
        }

        private int m_TotalCount;
        public int TotalCount
        {
            get { return m_TotalCount; }
            set
            {
                m_TotalCount = value;
                RaisePropertyChanged("TotalCount");
            }
        }

        /// <summary>
        /// Current page number, starting at 1; it stays in step with index, so index equals
        /// (indexnum - 1) * RowCount.
        /// </summary>
        private int m_indexnum = 1;
        public int indexnum
        {
            get { return m_indexnum; }
            set
            {
                m_indexnum = value;
                RaisePropertyChanged("indexnum");
            }
        }
        /// <summary>
        /// Offset in Productlist of the first row on the current page, used as the Skip argument.
        /// </summary>
        public int index = 0;
        private int m_maxnum;
        /// <summary>
        /// Total page count set by btnFirstPage; DownPage stops when indexnum reaches it.
        /// </summary>
        public int maxnum
        {
            get { return m_maxnum; }
            set
            {
                m_maxnum = value;
                RaisePropertyChanged("maxnum");
            }
        }
        /// 行数
        public int RowCount = 8;

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand EnterCommand { get; set; }
        public DelegateCommand PageUpCommand { get; set; }
        public DelegateCommand PageDownCommand { get; set; }
        public LmdetaillistSelectViewModel(ObservableCollection<t_bi_product_Model> prolist, Action closeAction, Action OkcloseAction, string code)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(OKcommand);
            // Enter runs the same handler as OK, so it also needs a selected product.
            EnterCommand = new DelegateCommand(OKcommand);
            PageUpCommand = new DelegateCommand(PageUpcommand);
            PageDownCommand = new DelegateCommand(PageDowncommand);
            Productlist = prolist;
            if (!string.IsNullOrWhiteSpace(code))
            {
                // A barcode's rank is the position of code in it, and barcodes without code go
                // last (999999). For code "12", "1200" ranks 0, "3412" ranks 2 and "999" goes
                // last, giving the order 1200, 3412, 999.
                Productlist = (Productlist.OrderBy(product => product.barcode.IndexOf(code) < 0 ? 999999 : product.barcode.IndexOf(code)).ThenBy(product => product.barcode).ThenBy(product => product.barcode.Length)).ToObservableCollection();
            }
            else
            {
                Productlist = Productlist.OrderBy(c => c.barcode).ToObservableCollection();
            }
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            //加载显示列表
            btnFirstPage();
        }
        /// <summary>
        /// 计算总页数并显示第一页
        /// </summary>
        public void btnFirstPage()
        {
            //用总记录数除行数，有余数则页数加1  
            if (Productlist.Count() % RowCount == 0)
            {
                // For example, 16 products at 8 rows give 2 pages, 17 give 17 / 8 + 1 = 3, and an
                // empty list gives 0.
                maxnum = Productlist.Count() / RowCount;
            }
            else
            {
                maxnum = Productlist.Count() / RowCount + 1;
            }
            // Page 1 at offset 0; both values must be reset together because the paging methods
            // depend on them matching.
            indexnum = 1; index = 0;

            BindingProductlist = Productlist.Skip(index).Take(RowCount).ToObservableCollection();

            // An empty list leaves this null, so OK shows the select-a-product prompt instead of
            // closing.
            selectProduct = BindingProductlist.FirstOrDefault();
        }

        #region 分页搜索

        /// <summary>  
        /// 往上翻页
        /// </summary>  
        public bool UpPage()
        {
            if (indexnum > 1)
            {
                // From page 3 (offset 16) this moves to page 2 (offset 8). The selected product is
                // not changed here.
                index -= RowCount;
                indexnum -= 1;
                BindingProductlist = Productlist.Skip(index).Take(RowCount).ToObservableCollection();
                return true;
            }
            return false;
        }
        /// <summary>  
        /// 往下翻页
        /// </summary>  
        public bool DownPage()
        {
            // When maxnum is 0 (no products), indexnum 1 is not below it, so nothing moves and
            // false is returned.
            if (indexnum < maxnum)
            {
                index += RowCount;
                indexnum += 1;
                BindingProductlist = Productlist.Skip(index).Take(RowCount).ToObservableCollection();
                return true;
            }
            return false;
        }
        #endregion

        private void PageDowncommand(object obj)
        {
            DownPage();
        }

        private void PageUpcommand(object obj)
        {
            UpPage();
        }
        public void OKcommand(object obj)
        {
            // Closing with OK needs a selected row; otherwise the dialog shows a prompt and stays
            // open.
            if (selectProduct == null)
            {
                CMessageBox.Show("请选择商品");
                return;
            }

            BaseOkClose();
        }
        private void Closecommand(object obj)
        {
            BaseClose();
        }
    }
}
