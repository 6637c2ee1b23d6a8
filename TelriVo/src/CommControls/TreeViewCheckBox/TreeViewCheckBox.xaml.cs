using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace TelriVo.CommControls.TreeViewCheckBox
{
    /// <summary>
    /// 商品分类树的节点：勾选时其下级一并勾选
    /// </summary>
    public class TreeItem : NotificationObject
    {
        public string name { get; set; }

        /// <summary>
        /// 分类编码（根节点为空）
        /// </summary>
        public string typeid { get; set; }

        public ObservableCollection<TreeItem> children { get; set; }

        private bool? m_IsChecked = false;
        public bool? IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                m_IsChecked = value;
                RaisePropertyChanged("IsChecked");
                foreach (TreeItem child in children)
                {
                    child.IsChecked = value;
                }
            }
        }

        private bool m_IsExpanded;
        public bool IsExpanded
        {
            get { return m_IsExpanded; }
            set { m_IsExpanded = value; RaisePropertyChanged("IsExpanded"); }
        }

        public TreeItem()
        {
            children = new ObservableCollection<TreeItem>();
        }
    }

    /// <summary>
    /// 可勾选的商品分类树：根节点“全部分类”，其下三级分类
    /// </summary>
    public partial class TreeViewCheckBox : UserControl
    {
        private ProductDBBusiness productBusiness = new ProductDBBusiness();

        public TreeViewCheckBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 加载全部分类
        /// </summary>
        public void InitTree()
        {
            treeViewMine.ItemsSource = new List<TreeItem> { BuildTree(new List<string>()) };
        }

        /// <summary>
        /// 加载全部分类，勾选已保存的称重商品分类
        /// </summary>
        public void InitWeightTree()
        {
            treeViewMine.ItemsSource = new List<TreeItem> { BuildTree(productBusiness.GetWeightShowType()) };
        }

        private TreeItem BuildTree(List<string> checkedTypes)
        {
            List<t_bi_type_Model> types = productBusiness.QueryProductTypeAll();
            TreeItem root = new TreeItem { name = "全部分类", typeid = "" };
            foreach (t_bi_type_Model type1 in types.Where(t => t.level == 1))
            {
                TreeItem item1 = NewItem(type1, checkedTypes);
                foreach (t_bi_type_Model type2 in types.Where(t => t.level == 2 && t.typeid1 == type1.typeid))
                {
                    TreeItem item2 = NewItem(type2, checkedTypes);
                    foreach (t_bi_type_Model type3 in types.Where(t => t.level == 3 && t.typeid2 == type2.typeid))
                    {
                        item2.children.Add(NewItem(type3, checkedTypes));
                    }
                    item1.children.Add(item2);
                }
                root.children.Add(item1);
            }
            return root;
        }

        private TreeItem NewItem(t_bi_type_Model type, List<string> checkedTypes)
        {
            TreeItem item = new TreeItem { name = type.name, typeid = type.typeid };
            if (checkedTypes.Contains(type.typeid))
            {
                item.IsChecked = true;
            }
            return item;
        }
    }
}
