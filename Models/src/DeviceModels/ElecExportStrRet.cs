/*
 * Carries an export result as two strings, a DataTable and a success flag, each raising
 * PropertyChanged when set; a fresh instance reads as failed, with empty strings.
 */
using System;
using System.Data;
namespace Models.DeviceModels
{
    [Serializable]
    public class ElecExportStrRet : NotificationObject
    {
        #region 属性
        private string m_ExportStr = "";
        public string ExportStr
        {
            get { return m_ExportStr; }
            set
            {
                m_ExportStr = value;
                RaisePropertyChanged("ExportStr");
            }
        }
        private string m_ExportHotKeyStr = "";
        public string ExportHotKeyStr
        {
            get { return m_ExportHotKeyStr; }
            set
            {
                m_ExportHotKeyStr = value;
                RaisePropertyChanged("ExportHotKeyStr");
            }
        }
        /// <summary>
        /// Starts as an empty DataTable, so readers get a non-null table with no rows. The setter
        /// accepts any table, including null, and keeps the caller's instance rather than a copy.
        /// </summary>
        private DataTable m_ExportTable = new DataTable();
        public DataTable ExportTable
        {
            get { return m_ExportTable; }
            set
            {
                m_ExportTable = value;
                RaisePropertyChanged("ExportTable");
            }
        }
        private bool m_ExportSuccess;
        public bool ExportSuccess
        {
            get { return m_ExportSuccess; }
            set
            {
                m_ExportSuccess = value;
                RaisePropertyChanged("ExportSuccess");
            }
        }
        #endregion
    }
}
