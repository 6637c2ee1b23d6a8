/*
 * Holds the data for a dialog that shows one product with a previous quantity and a new quantity
 * and lets the user choose a usetype value. The constructor stores the close and OK callbacks in
 * the base class fields and fills the three display properties. The close and OK commands end the
 * dialog through BaseClose and BaseOkClose, and the caller reads usetype after it closes.
 */
using Models.Commands;
using Models.DBModels;
using System;
using System.Windows;

namespace TelriVo.ViewModels
{
    public class BillProductDupSelectViewModel:BaseViewModel
    {
        private t_bi_product_Model m_Product;
        /// <summary>
        /// 当前商品
        /// </summary>
        public t_bi_product_Model Product
        {
            get { return m_Product; }
            set
            {
                m_Product = value;
                RaisePropertyChanged("Product");
            }
        }

        private decimal m_oldQty = 0;
        /// <summary>
        /// 之前数量
        /// </summary>
        public decimal oldQty
        {
            get { return m_oldQty; }
            set
            {
                m_oldQty = value;
                RaisePropertyChanged("oldQty");
            }
        }

        //当前数量
        private decimal m_currentQty = 0;
        public decimal currentQty
        {
            get { return m_currentQty; }
            set
            {
                m_currentQty = value;
                RaisePropertyChanged("currentQty");
            }
        }

        /// <summary>
        /// Starts at 1, the first of the documented choices, so that choice stands if the user
        /// changes nothing.
        /// </summary>
        private int m_usetype = 1;
        /// <summary>
        ///  1.只替换数量; 2.都替 ;3.全部替换
        /// </summary>
        public int usetype
        {
            get { return m_usetype; }
            set
            {
                m_usetype = value;
                RaisePropertyChanged("usetype");
            }
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        public DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }


        /// <summary>
        /// qty becomes oldQty and newqty becomes currentQty; the callbacks are stored before the
        /// properties are set.
        /// </summary>
        public BillProductDupSelectViewModel(Action close, Action okclose, t_bi_product_Model dupProduct,decimal qty,decimal newqty)
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.OKCommand = new DelegateCommand(oKCommand);

            this._closeAction = close;
            this._OkcloseAction = okclose;

            Product = dupProduct;
            oldQty = qty;
            currentQty = newqty;
        }

        private void Closecommand(object obj)
        {
            this.BaseClose();
        }

        /// <summary>
        /// Differs from Closecommand only in calling BaseOkClose, which lets the caller tell a
        /// confirmed choice from a cancel.
        /// </summary>
        private void oKCommand(object obj)
        {
            this.BaseOkClose();
        }
    }
}
