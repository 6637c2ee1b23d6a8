/*
 * Backs the member picker whose DataContext the batch recharge window reads: a tree of member
 * types beside a paged list of members that can be ticked. Choosing a type, confirming the keypad,
 * or pressing OK with text typed runs searchCommand. searchCommand reloads MemberList from
 * QueryVIPByCode, keeps only cardstatus 1 and shows page 1. ShowPage slices MemberList into
 * BindMemberList pages of TransNum rows, and selectAllCommand ticks or unticks only the visible
 * page. OK closes the dialog only when some member in MemberList is flagged.
 */
using Models.Commands;
using TelriVo.UI;
using Models.DBModels;
using Models.SetModels;
using System;
using System.Collections.Generic;
using System.Linq;
using TelriVo.CommControls.CMessageBox;
using SeviceLayer;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 会员批量充值会员选择
    /// </summary>
    public class MemberBatchSelectViewModel : BaseViewModel
    {
        private string m_InputCode;

        private MemberTypeTreeModels m_CurrentSelectMemberTypeModels;
        
        private System.Collections.ObjectModel.ObservableCollection<MemberInfoModel> m_BindMemberList = new System.Collections.ObjectModel.ObservableCollection<MemberInfoModel>();
        private System.Collections.ObjectModel.ObservableCollection<MemberTypeTreeModels> m_MemberTypeList = new System.Collections.ObjectModel.ObservableCollection<MemberTypeTreeModels>();
        
        private bool m_ShowNumKeyboard;
        private int m_currentPage;
        private int m_totalPage;        
        private int m_totalCount;
        /// <summary>
        /// ShowPage sets this to true when no row on the shown page is unticked, and that includes
        /// an empty page. selectAllCommand copies it to each visible row.
        /// </summary>
        private bool m_isSelectALL = false;

        /// <summary>
        /// 条件过滤
        /// </summary>
        public string InputCode
        {
            get { return m_InputCode; }
            set
            {
                m_InputCode = value;
                RaisePropertyChanged("InputCode");
            }
        }



        /// <summary>
        /// 绑定会员列表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<MemberInfoModel> BindMemberList
        {
            get { return m_BindMemberList; }
            set
            {
                m_BindMemberList = value;
                RaisePropertyChanged("BindMemberList");
            }
        }

        /// <summary>
        /// 会员分类列表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<MemberTypeTreeModels> MemberTypeList
        {
            get { return m_MemberTypeList; }
            set
            {
                m_MemberTypeList = value;
                RaisePropertyChanged("MemberTypeList");
            }
        }

        /// <summary>
        /// 当前会员分类
        /// </summary>
        public MemberTypeTreeModels CurrentSelectMemberTypeModels
        {
            get { return m_CurrentSelectMemberTypeModels; }
            set
            {
                m_CurrentSelectMemberTypeModels = value;
                // The search runs inside the setter and before the change notification. Every
                // assignment, including the one in RefreshTree, reloads the list with the current
                // InputCode.
                this.searchCommand(null);
                RaisePropertyChanged("CurrentSelectMemberTypeModels");
            }
        }


        public bool ShowNumKeyboard
        {
            get { return m_ShowNumKeyboard; }
            set
            {
                m_ShowNumKeyboard = value;
                RaisePropertyChanged("ShowNumKeyboard");
            }
        }

        public virtual int currentPage
        {
            get { return m_currentPage; }
            set
            {
                m_currentPage = value;
                RaisePropertyChanged("currentPage");
            }
        }

        public virtual int totalPage
        {
            get { return m_totalPage; }
            set
            {
                m_totalPage = value;
                RaisePropertyChanged("totalPage");
            }
        }      

        public virtual int totalCount
        {
            get { return m_totalCount; }
            set
            {
                m_totalCount = value;
                RaisePropertyChanged("totalCount");
            }
        }

        /// <summary>
        /// 是否全选
        /// </summary>
        public bool isSelectALL
        {
            get { return m_isSelectALL; }
            set
            {
                m_isSelectALL = value;
                RaisePropertyChanged("isSelectALL");
            }
        }

        /// <summary>
        /// 确认
        /// </summary>
        public DelegateCommand OKCommand { get; set; }
        /// <summary>
        /// 取消
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 取消
        /// </summary>
        public DelegateCommand BtCloseCommand { get; set; }

        /// <summary>
        /// 选择数字键盘
        /// </summary>
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }


        /// <summary>
        /// 搜索查询
        /// </summary>
        public DelegateCommand SearchCommand { get; set; }

        /// <summary>
        /// 上一页
        /// </summary>
        public DelegateCommand PageUpCommand { get; set; }

        /// <summary>
        /// 下一页
        /// </summary>
        public DelegateCommand PageDownCommand { get; set; }

        /// <summary>
        /// 是否全选
        /// </summary>
        public DelegateCommand SelectAllCommand { get; set; }

        /// <summary>
        /// 会员列表
        /// </summary>
        public List<MemberInfoModel> MemberList = new List<MemberInfoModel>();
        //每页显示条数
        public int TransNum = 9;
        /// <summary>
        /// 会员批量充值会员选择
        /// </summary>
        /// <param name="closeAction">Dispatcher 委托（普通方法）</param>
        /// <param name="OkcloseAction">Dispatcher 委托（普通方法）</param>
        public MemberBatchSelectViewModel(Action closeAction, Action OkcloseAction)
        {
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            BtCloseCommand = new DelegateCommand(btCloseCommand);
            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);
            SearchCommand = new DelegateCommand(searchCommand);
            PageUpCommand = new DelegateCommand(pageUpCommand);
            PageDownCommand = new DelegateCommand(pageDownCommand);
            SelectAllCommand = new DelegateCommand(selectAllCommand);
          
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;

            // Building the tree also runs the first search through the
            // CurrentSelectMemberTypeModels setter, so the list is already filled when the window
            // opens.
            this.RefreshTree();
        }

        #region Common
    
        private void RefreshTree()
        {
            //所有分类列表
            List<t_vip_type_Model> alltree = memberBusiness.QueryVIPTypeList<t_vip_type_Model>();

            MemberTypeTreeModels Subtree;

            // The root node carries typeid -1, and selecting it passes -1 to QueryVIPByCode. Every
            // type row becomes one of its children.
            MemberTypeTreeModels addShopModel = new MemberTypeTreeModels();
            addShopModel.typeid = "-1";
            addShopModel.name = "全部会员类别";
            addShopModel.Showname = "全部会员类别";
            addShopModel.IsExpanded = true;

            // Assigned before the children are added, so the initial search already runs here with
            // typeid -1.
            this.CurrentSelectMemberTypeModels = addShopModel;

            if (alltree != null)
            {
                //把分类加载到二级节点
                foreach (var model in alltree)
                {
                    Subtree = new MemberTypeTreeModels();
                    // The new node is replaced by the AutoCopy result, and its code and name build
                    // Showname. For example, code 01 and name Gold give " (01) Gold".
                    Subtree = BaseHelper.AutoCopy<t_vip_type_Model, MemberTypeTreeModels>(model);
                    Subtree.Showname = " (" + Subtree.code + ") " + Subtree.name;
                    Subtree.IsExpanded = false;
                    addShopModel.Children.Add(Subtree);
                }
            }

            MemberTypeList.Add(addShopModel);
            addShopModel.IsSelected = true;
        }

        /// <summary>
        /// 选择数字键盘
        /// </summary>
        /// <param name="obj"></param>
        private void chooseNumKeyboardCommand(object obj)
        {
            ShowNumKeyboard = !ShowNumKeyboard;
        }

        /// <summary>
        /// 数字键盘
        /// </summary>
        /// <param name="obj"></param>
        private void btCloseCommand(object obj)
        {
            // keyClose clears the typed filter and keyOk searches with it. Either one hides the
            // keypad, but only when the parameter is a Button.
            var btn = obj as System.Windows.Controls.Button;
            if (btn != null)
            {
                if (btn.Name == "keyClose")
                {
                    InputCode = "";
                }
                else if (btn.Name == "keyOk")
                {
                    searchCommand(null);
                }

                ShowNumKeyboard = false;
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="obj"></param>
        private void closeCommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// 确定
        /// </summary>
        public void oKCommand(object obj)
        {
           
            // Text left in the filter makes OK run a search instead, and the dialog stays open.
            // The search clears InputCode, so a second press then checks the selection.
            if (!string.IsNullOrWhiteSpace(InputCode))
            {
                this.searchCommand(null);
                return;
            }

            // Ticks are counted over the whole of MemberList, so rows ticked on other pages count
            // too.
            if (MemberList.Where(c => c.IsSelected == true).Count() <= 0)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.MemberSelectFirst);
                return;
            }
           
            this.BaseOkClose();
        }

        #endregion


        #region 查询

        /// <summary>
        /// 搜索查询
        /// </summary>
        /// <param name="obj"></param>
        private void searchCommand(object obj)
        {
          
            // A null type node searches with an empty typeid.
            string typeId = CurrentSelectMemberTypeModels == null ? "" : CurrentSelectMemberTypeModels.typeid;

            //查询会员
            this.MemberList = memberBusiness.QueryVIPByCode<MemberInfoModel>(typeId, InputCode);

            // The query result replaces the old list, so ticks from an earlier search are gone.
            // When no row has cardstatus 1, the returned list is cleared and the grid shows
            // nothing.
            if (this.MemberList != null)
            {
                //取正常状态的
                if ((from c in MemberList where c.cardstatus == 1 select c).Count() > 0)
                {
                    MemberList = (from c in MemberList where c.cardstatus == 1 select c).ToList();
                }
                else
                {
                    this.MemberList.Clear();
                }
            }
            ShowPage(1);

            // The filter is cleared after every search, so the next search started by a type
            // change runs without text.
            InputCode = "";
        }

        /// <summary>
        /// 上一页
        /// </summary>
        /// <param name="obj"></param>
        private void pageUpCommand(object obj)
        {
            // Paging stays within 1 to totalPage; at either end the command does nothing.
            if (currentPage > 1)
            {
                ShowPage(currentPage - 1);
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        /// <param name="obj"></param>
        private void pageDownCommand(object obj)
        {
            if (currentPage < totalPage)
            {
                ShowPage(currentPage + 1);
            }
        }

        /// <summary>
        /// 分页显示
        /// </summary>
        private void ShowPage(int currentSize)
        {
            //每一页条数
            int count = TransNum;
            //总条数
            int hangshu = MemberList.Count;
         
            //总页数
            int yeshu = 0;
            totalCount = hangshu;
            // This is a ceiling division. For example, 20 rows at 9 per page gives a remainder of
            // 2, so 20 / 9 + 1 = 3 pages. 18 rows gives exactly 2 pages, and 0 rows gives 0.
            if (hangshu % count == 0)
            {
                yeshu = hangshu / count;
            }
            else
            {
                yeshu = hangshu / count + 1;
            }

            // Take followed by Skip picks out one page. For page 3 of 20 rows, it takes the first
            // 27 (only 20 exist) and skips 18, which leaves rows 19 and 20.
            BindMemberList = MemberList.Take(count * currentSize).Skip(count * (currentSize - 1)).ToList().ToObservableCollection();

            // For an empty list totalPage is 0 while currentPage becomes 1, so both paging
            // commands then do nothing.
            totalPage = yeshu;
            currentPage = currentSize;

            this.isSelectALL = false;
            if (BindMemberList != null)
            {
                if (BindMemberList.FirstOrDefault(c => c.IsSelected == false) == null)
                {
                    this.isSelectALL = true;
                }
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="obj"></param>
        public void selectAllCommand(object obj)
        {
            // Copies isSelectALL to the visible rows only; rows on other pages keep their ticks.
            foreach (var model in BindMemberList)
            {
                model.IsSelected = isSelectALL;
            }
        }
        #endregion

    }
}
