/*
 * Backs the update notice dialog: it holds the new version and offers a choice of when to be
 * reminded again. The dismiss command turns the chosen option into a settings value under the key
 * updatecue and closes. The plain close command closes without saving anything.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Models.Commands;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;


namespace TelriVo.ViewModels
{
    public class UpdateMessageViewModel : BaseViewModel
    {
        private string m_Version = string.Empty;
        public virtual string Version
        {
            get { return m_Version; }
            set
            {
                m_Version = value;
                RaisePropertyChanged("Version");
            }
        }
        private string m_Message = string.Empty;
        public virtual string Message
        {
            get { return m_Message; }
            set
            {
                m_Message = value;
                RaisePropertyChanged("Message");
            }
        }

        private List<string> m_UpdateCueLsit;
        public List<string> UpdateCueLsit
        {
            get { return m_UpdateCueLsit; }
            set
            {
                m_UpdateCueLsit = value;
                RaisePropertyChanged("UpdateCueLsit");
            }
        }
        private string m_UpdateCue;
        public string UpdateCue
        {
            get { return m_UpdateCue; }
            set
            {
                m_UpdateCue = value;
                RaisePropertyChanged("UpdateCue");
            }
        }

        public string versionName { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand NoUpdateCommand { get; set; }

        public versioninfo newVersionInfo;

        /// <summary>
        /// The reminder choices are filled here, so UpdateCue already has a default before the view
        /// binds to it.
        /// </summary>
        public UpdateMessageViewModel(Action close, Action okclose, versioninfo newVersion)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            NoUpdateCommand = new DelegateCommand(noUpdateCommand);
            base._closeAction = close;
            base._OkcloseAction = okclose;
            newVersionInfo = newVersion;
            AddUpdateData();
        }

        /// <summary>
        /// Closes without writing the reminder setting, unlike noUpdateCommand.
        /// </summary>
        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// 添加更新时间
        /// </summary>
        public void AddUpdateData()
        {
            // The entries must match the case labels in UpdateCueTime exactly; any other text
            // falls through to the default value.
            UpdateCueLsit = new List<string>();
            UpdateCueLsit.Add("下次");
            UpdateCueLsit.Add("一天后");
            UpdateCueLsit.Add("一周后");
            UpdateCueLsit.Add("一个月后");
            UpdateCueLsit.Add("不再提示");
            // Defaults the selection to the first entry, which maps to "0".
            UpdateCue = "下次";
        }
        /// <summary>
        /// Saves the reminder choice before closing, so the value is written even though the dialog
        /// then goes away.
        /// </summary>
        private void noUpdateCommand(object obj)
        {
            Updatecue();
            BaseClose();
        }

        /// <summary>
        /// 保存提示设置时间
        /// </summary>
        private void Updatecue()
        {
            string cueTime = UpdateCueTime();
            SettingsHelper.WriteSettings("updatecue", cueTime);
        }
        /// <summary>
        /// Returns "0" for the first entry and "1" for the last or any unknown text. The others
        /// give midnight of a future day as a DateTime string in the current culture. AddMonths
        /// clamps to the month's end, so 31 January becomes 28 or 29 February.
        /// </summary>
        private string UpdateCueTime()
        {
            switch (UpdateCue)
            {
                case "下次":
                    return "0";
                case "一天后":
                    return DateTime.Now.Date.AddDays(1).ToString();
                case "一周后":
                    return DateTime.Now.Date.AddDays(7).ToString();
                case "一个月后":
                    return DateTime.Now.Date.AddMonths(1).ToString();
                default:
                    return "1";
            }
        }
    }
}
