using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using SeviceLayer;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.CommControls
{
    /// <summary>
    /// Every instance builds its own set of business objects when it is constructed, so each
    /// derived control, however small, carries one of each.
    /// </summary>
    public class BaseUserControl : UserControl, INotifyPropertyChanged
    {
        #region 业务类
        /// <summary>
        /// 主表数据业务类
        /// </summary>
        public IMasterDBBusiness masterDB = new MasterDBBusiness();

        /// <summary>
        /// 子表数据业务类
        /// </summary>
        public IDetailBusiness detailBusiness = new DetailBusiness();

        /// <summary>
        /// 商品数据业务类
        /// </summary>
        public IProductDBBusiness productBusiness = new ProductDBBusiness();

        /// <summary>
        /// 数据标签数据业务类
        /// </summary>
        public ILabelDBBusiness labelDBBusiness = new LabelDBBusiness();

        /// <summary>
        /// 条码数据交换业务类
        /// </summary>
        public IBarCodeBusiness barCodeBusiness = new BarCodeBusiness();

        /// <summary>
        /// 支付供数据业务类
        /// </summary>
        public IPayBusiness payBusiness = new PayBusiness();

        #endregion

        /// <summary>
        /// Defaults to true; derived controls such as the numeric box set it to false.
        /// </summary>
        public bool IFWinFull = true;

        public BaseUserControl()
        {

            // The designer constructs controls too, so the Loaded hook is attached only at run
            // time.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.Loaded += NewWindow_Loaded;
            }

        }

        private void NewWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing while no listener is attached.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
