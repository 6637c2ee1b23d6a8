/*
 * Reports a download outcome as a message string and a success flag, both raising PropertyChanged.
 * They start as "" and false, so an untouched result reads as a failure with no text.
 */
using System;
namespace Models.DeviceModels
{
    [Serializable]
    public class ElecDownloadRet : NotificationObject
    {
        #region 属性
        private string m_DownloadRetStr = "";
        public string DownloadRetStr
        {
            get { return m_DownloadRetStr; }
            set
            {
                m_DownloadRetStr = value;
                RaisePropertyChanged("DownloadRetStr");
            }
        }
        private bool m_DownloadSuccess;
        public bool DownloadSuccess
        {
            get { return m_DownloadSuccess; }
            set
            {
                m_DownloadSuccess = value;
                RaisePropertyChanged("DownloadSuccess");
            }
        }
        #endregion
    }
}
