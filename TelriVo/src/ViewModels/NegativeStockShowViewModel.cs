/*
 * Shows a list of products with stock problems in one of two modes. When ShowType is 1, only the
 * Ok button is visible. Any other value hides Ok and shows the Yes button and the info panel.
 * OKCommand closes through the OK action passed in, and CloseCommand closes through the close
 * action, so the caller learns which way the user left.
 */
using Models.Commands;
using Models.ReportCTModels;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace TelriVo.ViewModels
{
    public class NegativeStockShowViewModel : BaseViewModel
    {

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// Starts empty so the binding has a collection before the constructor replaces it with
        /// Prodlist.
        /// </summary>
        private ObservableCollection<NegativeStockModel> m_NegativeProductList = new ObservableCollection<NegativeStockModel>();
        /// <summary>
        /// 会受零库存商品列表
        /// </summary>
        public ObservableCollection<NegativeStockModel> NegativeProductList
        {
            get { return m_NegativeProductList; }
            set { m_NegativeProductList = value; RaisePropertyChanged("NegativeProductList"); }
        }

        private Visibility m_ShowInfoVisibility;
        /// <summary>
        /// 信息提示框
        /// </summary>
        public Visibility ShowInfoVisibility
        {
            get { return m_ShowInfoVisibility; }
            set { m_ShowInfoVisibility = value; RaisePropertyChanged("ShowInfoVisibility"); }
        }
        

        private Visibility m_YesButtonVisibility;
        /// <summary>
        /// YesButton
        /// </summary>
        public Visibility YesButtonVisibility
        {
            get { return m_YesButtonVisibility; }
            set { m_YesButtonVisibility = value; RaisePropertyChanged("YesButtonVisibility"); }
        }
        

        private Visibility m_OkButtonVisibility;
        /// <summary>
        /// OkButton
        /// </summary>
        public Visibility OkButtonVisibility
        {
            get { return m_OkButtonVisibility; }
            set { m_OkButtonVisibility = value; RaisePropertyChanged("OkButtonVisibility"); }
        }
        

        public NegativeStockShowViewModel(ObservableCollection<NegativeStockModel> Prodlist ,int ShowType, Action closeAction, Action OkcloseAction)
        {
            CloseCommand = new DelegateCommand(CloseCommandEvent);
            OKCommand = new DelegateCommand(OKCommandEvent);

            //控制是加载确认库存界面，还是库存告警界面
            //1确认窗口
            if (ShowType == 1)
            {
                OkButtonVisibility = Visibility.Visible;
                YesButtonVisibility = Visibility.Collapsed;
                ShowInfoVisibility = Visibility.Collapsed;
            }
            else
            {
                OkButtonVisibility = Visibility.Collapsed;
                YesButtonVisibility = Visibility.Visible;
                ShowInfoVisibility = Visibility.Visible;
            }
            // The caller's collection is bound as-is rather than copied into the existing one.
            NegativeProductList = Prodlist;
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
        }

        /// <summary>
        /// 点击确定按钮触发事件
        /// </summary>
        private void OKCommandEvent(object obj)
        {
            // Closes through the OK action stored by the constructor.
            BaseOkClose();
        }

        /// <summary>
        /// 点击关闭窗口按钮触发事件
        /// </summary>
        private void CloseCommandEvent(object obj)
        {
            // Closes through the plain close action, telling the caller the user backed out.
            BaseClose();
        }


    }
}
