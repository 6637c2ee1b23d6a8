/*
 * Backs the new-version prompt. It holds the offered versioninfo and a list of reminder choices,
 * with "下次" preselected. NoUpdateCommand turns the selected choice into a value saved under the
 * "updatecue" setting and then closes the prompt. CloseCommand only closes and writes nothing.
 */
using Models.Commands;
using Models.DBModels;
using System;
using System.Collections.Generic;

namespace IxroLix.ViewModels
{
    public class UpdateMessageViewModel : BaseViewModel
    {

        #region Param
        private string m_Version = string.Empty;       
        private string m_Message = string.Empty;
        /// <summary>
        /// The choices offered to the user; UpdateCue has to hold one of these exact strings,
        /// because UpdateCueTime matches by text.
        /// </summary>
        private List<string> m_UpdateCueLsit;
        private string m_UpdateCue;

        public versioninfo newVersionInfo;
        public virtual string Version
        {
            get { return m_Version; }
            set
            {
                m_Version = value;
                this.RaisePropertyChanged("Version");
            }
        }
        public virtual string Message
        {
            get { return m_Message; }
            set
            {
                m_Message = value;
                this.RaisePropertyChanged("Message");
            }
        }
        public List<string> UpdateCueLsit
        {
            get { return m_UpdateCueLsit; }
            set
            {
                m_UpdateCueLsit= value;
                this.RaisePropertyChanged("UpdateCueLsit");
            }
        }
        public string UpdateCue
        {
            get { return m_UpdateCue; }
            set
            {
                m_UpdateCue = value;
                this.RaisePropertyChanged("UpdateCue");
            }
        }
        public string versionName { get; set; }
        #endregion

        #region Command

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand NoUpdateCommand { get; set; }

        #endregion Command
        public UpdateMessageViewModel(Action close, Action okclose, versioninfo newVersion)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            NoUpdateCommand = new DelegateCommand(noUpdateCommand);
            
            _closeAction = close;
            _OkcloseAction = okclose;
            newVersionInfo = newVersion;
            AddUpdateData();

         
        }

        private void Closecommand(object obj)
        {          
            BaseClose();
        }

        #region 自动更新提示 

        /// <summary>
        /// 添加提示时间数据
        /// </summary>
        public void AddUpdateData()
        {
            // Assigning a new list raises the change notification; the Add calls that follow raise
            // none, since List<string> does not notify on its own.
            UpdateCueLsit=new List<string>();
            UpdateCueLsit.Add("下次");
            UpdateCueLsit.Add("一天后");
            UpdateCueLsit.Add("一周后");
            UpdateCueLsit.Add("一个月后");
            UpdateCueLsit.Add("不再提示");
            UpdateCue = "下次";
         
        }
        /// <summary>
        /// 不更新命令
        /// </summary>
        /// <param name="obj"></param>
        private void noUpdateCommand(object obj)
        {
            Updatecue();
            BaseClose();
        }
        /// <summary>
        /// 更新提示记录操作
        /// </summary>
        private void Updatecue()
        {
            // The reminder choice is persisted only on the not-now path; closing the prompt leaves
            // the stored setting unchanged.
            string day = UpdateCueTime();
            SettingsHelper.WriteSettings("updatecue",day);
        }
        private string UpdateCueTime()
        {
            switch (UpdateCue)
            {
                case "下次":
                    return "0";
                case "一天后":
                    // The date is written with DateTime.ToString, so the stored text follows the
                    // current culture's date format.
                    return DateTime.Now.Date.AddDays(1).ToString();
                case "一周后":
                    return DateTime.Now.Date.AddDays(7).ToString();
                case "一个月后":
                    // AddMonths clamps to the end of a shorter month, so from a 31st it lands on
                    // the 30th of a 30-day month.
                    return DateTime.Now.Date.AddMonths(1).ToString();
            }

            // Reached for "不再提示" and for any text not in the list above.
            return "1";
        }
        #endregion
    }
}
