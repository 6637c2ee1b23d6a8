/*
 * Holds one row pairing a PrinterID with a product, identified by ProductID, ProductTypeID or
 * ProductName, along with a sort number and an IType flag. Each setter stores its value and calls
 * the inherited RaisePropertyChanged with the property's own name, and all members are virtual.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// 打印机关联商品模型
    /// </summary>
    [Serializable]
    public class t_bi_print_product_Model : NotificationObject
    {
        private int m_ID;
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; RaisePropertyChanged("ID"); }
        }
        private long m_SID;
        public virtual long SID
        {
            get { return m_SID; }
            set { m_SID = value; RaisePropertyChanged("SID"); }
        }
        /// <summary>
        /// PrinterID is an int, the same type as ID in t_bi_print_info_Model; nothing here checks
        /// that such a printer exists.
        /// </summary>
        private int m_PrinterID;
        public virtual int PrinterID
        {
            get { return m_PrinterID; }
            set { m_PrinterID = value; RaisePropertyChanged("PrinterID"); }
        }
        /// <summary>
        /// SortNo and IType both start at 1 rather than 0.
        /// </summary>
        private int m_SortNo = 1;
        public virtual int SortNo
        {
            get { return m_SortNo; }
            set { m_SortNo = value; RaisePropertyChanged("SortNo"); }
        }
        private int m_IType = 1;
        public virtual int IType
        {
            get { return m_IType; }
            set { m_IType = value; RaisePropertyChanged("IType"); }
        }
        /// <summary>
        /// ProductID is a long, while ProductTypeID is a string that starts as null.
        /// </summary>
        private long m_ProductID;
        public virtual long ProductID
        {
            get { return m_ProductID; }
            set { m_ProductID = value; RaisePropertyChanged("ProductID"); }
        }
        private string m_ProductTypeID;
        public virtual string ProductTypeID
        {
            get { return m_ProductTypeID; }
            set { m_ProductTypeID = value; RaisePropertyChanged("ProductTypeID"); }
        }
        private string m_ProductName;
        public virtual string ProductName
        {
            get { return m_ProductName; }
            set { m_ProductName = value; RaisePropertyChanged("ProductName"); }
        }
        private int m_AppUpdateFlag;
        public virtual int AppUpdateFlag
        {
            get { return m_AppUpdateFlag; }
            set { m_AppUpdateFlag = value; RaisePropertyChanged("AppUpdateFlag"); }
        }
    }
}
