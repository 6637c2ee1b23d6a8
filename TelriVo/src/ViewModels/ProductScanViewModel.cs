/*
 * View model for a scan dialog that lets the user enter codes one after another without closing
 * it. The OK command passes the current code and quantity to the handler the caller supplied, then
 * clears the code and calls the focus action so the next scan can be typed straight away. The type
 * given to the constructor decides whether the quantity can be edited: type 2 forces it to 0 and
 * hides the field. The close command goes through BaseClose.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    public class ProductScanViewModel : BaseViewModel
    {
        private string m_InputCode;

        /// <summary>
        /// 输入的条码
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
        /// Defaults to 1, so a plain scan passes one unit to the handler; type 2 overrides it to 0
        /// in the constructor.
        /// </summary>
        private decimal m_InputQty = 1;

        /// <summary>
        /// 输入的数量
        /// </summary>
        public decimal InputQty
        {
            get { return m_InputQty; }
            set
            {
                m_InputQty = value;
                RaisePropertyChanged("InputQty");
            }
        }

        private Visibility m_QtyVisibility;

        /// <summary>
        /// 数量可见性
        /// </summary>
        public Visibility QtyVisibility
        {
            get { return m_QtyVisibility; }
            set
            {
                m_QtyVisibility = value;
                RaisePropertyChanged("QtyVisibility");
            }
        }

        /// <summary>
        /// 确认按钮
        /// </summary>
        public DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        private ProductScanHander productScan;

        /// <summary>
        /// Called after every OK so the input box gets focus back for the next scan.
        /// </summary>
        private Action focusAction;

        /// <summary>
        /// 扫描类型 1 扫描商品 2 扫描退单
        /// </summary>
        private int scanType = 1;

        /// <summary>
        /// 扫描窗口ViewModel
        /// </summary>
        /// <param name="closeAction">退出action</param>
        /// <param name="OkcloseAction">确定之后action</param>
        /// <param name="scanEvent">扫描事件</param>
        /// <param name="FocusAction">焦点action</param>
        /// <param name="type">1 商品扫描 2 退货扫描</param>
        public ProductScanViewModel(Action closeAction, Action OkcloseAction, ProductScanHander scanEvent, Action FocusAction,int type)
        {
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);

            // The two close actions are stored in fields the base view model provides; only the
            // plain close path is used here, through BaseClose.
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            focusAction = FocusAction;
            productScan = scanEvent;
            scanType = type;
            // Only case 2 changes anything, so type 1 and any other value keep the quantity at 1
            // and the field at its default visibility, Visible.
            switch (scanType)
            {
                //退单扫描的情况下，不能改数量。
                case 2:
                    InputQty = 0;
                    QtyVisibility = Visibility.Collapsed;
                    break;
            }
        }

        private void closeCommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// The quantity is not reset after a scan, so the next scan reuses whatever quantity was
        /// last entered. The scanEvent handler must be non-null or this throws before the code is
        /// cleared.
        /// </summary>
        public void oKCommand(object obj)
        {
            productScan(this.InputCode, this.InputQty);
            InputCode = "";
            focusAction();
        }
    }
}
