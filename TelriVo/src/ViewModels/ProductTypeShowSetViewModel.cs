/*
 * Edits which product types are shown and whether all product types are displayed. The constructor
 * stores the caller's type list as the same collection, so IsSelected changes made here are seen
 * by the caller, and it loads the current system parameters for the sid. Select all and unselect
 * all set IsSelected on every type in that list. OK writes the ShowProductAllType parameter,
 * replaces the stored show-type records with the whole list, and closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Models.Commands;
using Models.DBModels;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using BaseBusiness = ComBusinessLayer.BaseBusiness;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 商品类型设置
    /// </summary>
    public class ProductTypeShowSetViewModel : BaseViewModel
    {
        #region 变量
        /// <summary>
        /// 商品类型集合
        /// </summary>
        private ObservableCollection<t_bi_type_Model> m_ProductTypelist = new ObservableCollection<t_bi_type_Model>();
        #endregion

        #region 属性

        /// <summary>
        /// 商品类型
        /// </summary>
        public ObservableCollection<t_bi_type_Model> ProductTypelist
        {
            get { return m_ProductTypelist; }
            set { m_ProductTypelist = value; this.RaisePropertyChanged("ProductTypelist"); }
        }

        private SystemParam m_CurrShowTypeParam;
        public SystemParam CurrShowTypeParam
        {
            get
            {
                return m_CurrShowTypeParam;
            }
            set
            {
                m_CurrShowTypeParam = value;
                this.RaisePropertyChanged("CurrShowTypeParam");
            }
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 保存命令
        /// </summary>
        public DelegateCommand OKCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 全选
        /// </summary>
        public DelegateCommand SelectAllCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 全不选
        /// </summary>
        public DelegateCommand UnSelectAllCommand
        {
            get;
            set;
        }

        #endregion
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="closeAction">命令调用的方法</param>
        public ProductTypeShowSetViewModel(ObservableCollection<t_bi_type_Model> ProdTypelist,Action closeAction,Action OkcloseAction)
        {
            CloseCommand = new DelegateCommand(CloseCommandEvent);
            OKCommand = new DelegateCommand(OKCommandEvent);
            SelectAllCommand = new DelegateCommand(SelectAllCommandEvent);
            UnSelectAllCommand = new DelegateCommand(UnSelectAllCommandEvent);
            // Parameters are read into a fresh SystemParam, whose ShowProductAllType value OK
            // later writes back.
            IParamBusiness paramBus = new ParamBusiness();
            CurrShowTypeParam = new SystemParam();
            //获得参数值
            paramBus.LoadSystemParameter(CommBusiness.GetSID(), CurrShowTypeParam);

            ProductTypelist = ProdTypelist;
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
        }
        #endregion
        #region 其他函数

        /// <summary>
        /// Saves in a fixed order: the parameter is written first, then every stored show-type
        /// record is deleted and the whole list, selected or not, is passed to the save, and the
        /// dialog closes last.
        /// </summary>
        private void OKCommandEvent(object obj)
        {
            List<t_bi_parameter_Model> list = new List<t_bi_parameter_Model>();
            t_bi_parameter_Model Model = new t_bi_parameter_Model();
            Model.sid = CommBusiness.GetSID();
            Model.spid = CommBusiness.GetSPID();
            // A single parameter row is built from sid, spid and this code, and it is marked as a
            // system parameter.
            Model.code = "ShowProductAllType";
            Model.value = CurrShowTypeParam.ShowProductAllType;
            Model.type = Constants.SYS_PARAMETER;
            list.Add(Model);
            BaseBusiness.DBBusiness.ParamBusiness.UpdateParameter(list);//更新参数

            productBusiness.DelAllShowType();

            productBusiness.SaveAllShowTypeSet(ProductTypelist.ToList());
            this.BaseOkClose();
        }


        private void CloseCommandEvent(object obj)
        {
            this.BaseClose();
        }

        /// <summary>
        /// 全选命令
        /// </summary>
        /// <param name="obj">This parameter is not used.</param>
        private void SelectAllCommandEvent(object obj)
        {
            // Only the flags on the shared items change here; nothing is saved until OK.
            foreach (t_bi_type_Model item in ProductTypelist)
            {
                item.IsSelected = true;
            }
        }

        /// <summary>
        /// 全不选命令
        /// </summary>
        /// <param name="obj">This parameter is not used.</param>
        private void UnSelectAllCommandEvent(object obj)
        {
            foreach (t_bi_type_Model item in ProductTypelist)
            {
                item.IsSelected = false;
            }
        }
        #endregion
    }
}
