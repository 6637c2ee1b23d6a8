/*
 * Drives the version-update screen. It reads the running assembly's version and, when online,
 * starts two background queries: one fills the formal and test change-log texts, the other finds
 * the newest formal and test builds and shows download buttons for them. The two callbacks may
 * finish in either order, and they write separate fields, so neither depends on the other. The
 * download commands read the newest-build fields that the second callback fills; until it
 * completes, those fields stay null and the commands report that nothing is available. A confirmed
 * download is handed to an UpdateLoading window opened on the UI thread.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using Models.Commands;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Automation.Peers;
using static ComBusinessLayer.BaseBusiness.CommBusiness;


namespace TelriVo.ViewModels
{
    public class UpdateVersionViewModel : BaseViewModel
    {
        #region 变量定义
        private string m_CurrentVerText = "";
        public string CurrentVerText
        {
            get { return m_CurrentVerText; }
            set
            {
                m_CurrentVerText = value;
                RaisePropertyChanged("CurrentVerText");
            }
        }
        private string m_TestVerLog = "";
        public string TestVerLog
        {
            get { return m_TestVerLog; }
            set
            {
                m_TestVerLog = value;
                RaisePropertyChanged("TestVerLog");
            }
        }
        private string m_FormalVerLog = "";
        public string FormalVerLog
        {
            get { return m_FormalVerLog; }
            set
            {
                m_FormalVerLog = value;
                RaisePropertyChanged("FormalVerLog");
            }
        }

        private string m_LastestTestButtonText = "下载 体验版";
        /// <summary>
        /// 最新体验版 上下文
        /// </summary>
        public string LastestTestButtonText
        {
            get { return m_LastestTestButtonText; }
            set
            {
                m_LastestTestButtonText = value;
                RaisePropertyChanged("LastestTestButtonText");
            }
        }

        private string m_LastestFormalButtonText = "下载 正式版";
        /// <summary>
        /// 最新正式版 上下文
        /// </summary>
        public string LastestFormalButtonText
        {
            get { return m_LastestFormalButtonText; }
            set
            {
                m_LastestFormalButtonText = value;
                RaisePropertyChanged("LastestFormalButtonText");
            }
        }

        private Visibility m_LastestFormalButtonVisibility = Visibility.Collapsed;
        /// <summary>
        /// 最新正式版 上下文
        /// </summary>
        public Visibility LastestFormalButtonVisibility
        {
            get { return m_LastestFormalButtonVisibility; }
            set
            {
                m_LastestFormalButtonVisibility = value;
                RaisePropertyChanged("LastestFormalButtonVisibility");
            }
        }

        private Visibility m_LastestTestButtonVisibility = Visibility.Collapsed;
        /// <summary>
        /// 最新体验版 上下文
        /// </summary>
        public Visibility LastestTestButtonVisibility
        {
            get { return m_LastestTestButtonVisibility; }
            set
            {
                m_LastestTestButtonVisibility = value;
                RaisePropertyChanged("LastestTestButtonVisibility");
            }
        }

        /// <summary>
        /// These are filled only by checkLastestVersionAsyncCallBack. updateCommand treats null as
        /// meaning there is no build of that kind to download.
        /// </summary>
        private sys_version_Model lastestTestVersion;
        private sys_version_Model lastestFormalVersion;
        #endregion
        public DelegateCommand UpdateFormalCommand { get; set; }
        public DelegateCommand UpdateTestCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand MoreLogCommand { get; set; }
        /// <summary>
        /// Both lists are replaced wholesale by the first background query, and they only feed the
        /// log texts.
        /// </summary>
        private List<sys_version_Model> testVersionList = new List<sys_version_Model>();
        private List<sys_version_Model> formalVersionList = new List<sys_version_Model>();
        private string CurrentVer = "";

        public UpdateVersionViewModel()
        {
            UpdateFormalCommand = new DelegateCommand(updateFormalCommand);
            UpdateTestCommand = new DelegateCommand(updateTestCommand);
            CloseCommand = new DelegateCommand(Closecommand);
            MoreLogCommand = new DelegateCommand(moreLogCommand);

            CurrentVer = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            intCurrentVer = int.Parse(CurrentVer.Replace(".", ""));
            CurrentVerText = CurrentVer.Substring(0,CurrentVer.LastIndexOf("."));
            // When offline, neither query runs, so the logs stay empty and both download buttons
            // stay collapsed.
            if (Program.systemParam.IsOnline)
            {
                //异步方法
                CheckVerHandler WorkerMethod = new CheckVerHandler(CheckVersion);
                // Delegate BeginInvoke runs CheckVersion on a thread-pool thread and calls the
                // callback there when it finishes. The callback must call EndInvoke to collect the
                // result.
                WorkerMethod.BeginInvoke(new AsyncCallback(checkVersionAsyncCallBack), null);

                CheckVerHandler WorkerMethod2 = new CheckVerHandler(CheckLastestVersion);
                WorkerMethod2.BeginInvoke(new AsyncCallback(checkLastestVersionAsyncCallBack), null);
                
            }
        }

        private int intCurrentVer;
        /// <summary>
        /// Both background queries share this signature, so each callback can recover its delegate
        /// from the AsyncResult and call EndInvoke.
        /// </summary>
        private delegate BusunessResult CheckVerHandler();
        /// <summary>
        /// 查询版本
        /// </summary>
        private BusunessResult CheckVersion()
        {
            return ClientSynBusiness.getAllVersion(intCurrentVer + "", "10000");
        }

        private void checkVersionAsyncCallBack(IAsyncResult result)
        {
            // The AsyncResult carries the delegate that was started, which is needed to call
            // EndInvoke and obtain the query's return value.
            CheckVerHandler del = (CheckVerHandler)((AsyncResult)result).AsyncDelegate;
            var bsresult = del.EndInvoke(result);
            // The lists are cleared first so that a failed query leaves them empty. On success
            // they are replaced by the two lists in ArrayData, with formal at index 0 and test at
            // index 1.
            formalVersionList.Clear();
            testVersionList.Clear();
            if (bsresult != null && bsresult.Success)
            {
                object[] obj = bsresult.ArrayData;
                formalVersionList = (List<sys_version_Model>)obj[0];
                testVersionList = (List<sys_version_Model>)obj[1];
            }

            FormalVerLog = "";
            foreach (sys_version_Model formalVersion in formalVersionList)
            {
                // IsMiniVerion set to "1" selects allupdateinfo; otherwise jdupdateinfo is used.
                // Each semicolon-separated piece becomes its own line, so "a;b" appends a and b,
                // each followed by a line break.
                string upinfo = CommBusiness.IsMiniVerion == "1" ? formalVersion.allupdateinfo : formalVersion.jdupdateinfo;
                if (!string.IsNullOrWhiteSpace(upinfo))
                {
                    string[] arr = upinfo.Split(';');                   
                    foreach (string s in arr)
                    {
                        FormalVerLog += s + "\r\n";
                    }
                }
            }

            TestVerLog = "";
            // An empty test list, including after a failed query, shows a fixed not-released
            // message instead of an empty log.
            if (testVersionList != null && testVersionList.Count > 0)
            {
                foreach (sys_version_Model testVersion in testVersionList)
                {
                    string upinfo = CommBusiness.IsMiniVerion == "1" ? testVersion.allupdateinfo : testVersion.jdupdateinfo;
                    if (!string.IsNullOrWhiteSpace(upinfo))
                    {
                        string[] arr = upinfo.Split(';');
                        foreach (string s in arr)
                        {
                            TestVerLog += s + "\r\n";
                        }
                    }
                }
            }
            else
            {
                TestVerLog = "最新体验版本未发布";
            }

        }

        private BusunessResult CheckLastestVersion()
        {
            return ClientSynBusiness.getLastestVersion("10000");
        }

        private void checkLastestVersionAsyncCallBack(IAsyncResult result)
        {
            CheckVerHandler del = (CheckVerHandler)((AsyncResult)result).AsyncDelegate;
            var bsresult = del.EndInvoke(result);
            
            // Both fields are reset before the result is read, so a failed query leaves both null
            // and both buttons hidden.
            lastestTestVersion = null;
            lastestFormalVersion = null;
            if (bsresult != null && bsresult.Success)
            {
                // ArrayData holds the newest formal record at index 0 and the newest test record
                // at index 1. Either may be null, and each button follows its own record.
                object[] obj = bsresult.ArrayData;
                lastestFormalVersion = (sys_version_Model)obj[0];
                lastestTestVersion= (sys_version_Model)obj[1];
            }

            if (lastestFormalVersion == null)
            {                
                LastestFormalButtonVisibility = Visibility.Collapsed;
            }
            else
            {
                LastestFormalButtonText = "下载 正式版（"+ lastestFormalVersion.cname + "）";
                LastestFormalButtonVisibility = Visibility.Visible;                
            }
            if (lastestTestVersion == null)
            {
                LastestTestButtonVisibility = Visibility.Collapsed;                
            }
            else
            {
                LastestTestButtonText = "下载 体验版（"+ lastestTestVersion.cname + "）";
                LastestTestButtonVisibility = Visibility.Visible;
            }
        }
        private void updateFormalCommand(object obj)
        {
            updateCommand("F");
        }

        private void updateTestCommand(object obj)
        {
            updateCommand("T");
        }
        /// <summary>
        /// Both download commands share this method: "F" selects the newest formal build, and any
        /// other value selects the newest test build. Offline use, a missing build, or a build the
        /// user already has stops with a message. Otherwise the user must confirm before the
        /// download window opens.
        /// </summary>
        private void updateCommand(string type)
        {
            if (!Program.systemParam.IsOnline)
            {
                CommControls.CMessageBox.CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            sys_version_Model model = null;
            
            if (type == "F") {
                if (lastestFormalVersion == null)
                {
                    CommControls.CMessageBox.CMessageBox.Show("没有要更新的正式版");
                    return;
                }else if (intCurrentVer == Convert.ToInt32(lastestFormalVersion.vcode))
                {
                    CommControls.CMessageBox.CMessageBox.Show("当前版本：Ver "+ CurrentVerText+"\r\n当前程序已是最新版本！");
                    return;
                }
                model = lastestFormalVersion.DeepClone<sys_version_Model>();
            }
            else {
                if (lastestTestVersion == null)
                {
                    CommControls.CMessageBox.CMessageBox.Show("没有要更新的体验版");
                    return;
                }else if (intCurrentVer >= Convert.ToInt32(lastestTestVersion.vcode))
                {
                    CommControls.CMessageBox.CMessageBox.Show("当前版本：Ver " + CurrentVerText+"\r\n当前程序已是最新版本！");
                    return;
                }
                model = lastestTestVersion.DeepClone<sys_version_Model>();
            }
            
            if (CommControls.CMessageBox.CMessageBox.Show("目标版本：Ver "+ model.cname+ "\r\n确定下载更新吗？","版本更新", CommControls.CMessageBox.CMessageBoxButton.YesNO) != CommControls.CMessageBox.CMessageBoxResult.Yes)
            {
                return;
            }
            // The chosen record is copied field by field into a versioninfo, with vcode converted
            // to int and memo carried as remark. UpdateLoading receives this versioninfo.
            versioninfo downVersion = new versioninfo();
            downVersion.vcode = Convert.ToInt32(model.vcode);
            downVersion.vname = model.cname;
            downVersion.updateaddress = model.updateaddress;
            downVersion.forceupdate = model.forceupdate;
            downVersion.remark = model.memo;
            downVersion.updateinfo = model.updateinfo;
            // The call is queued on the application's dispatcher, so the window is created on the
            // UI thread after this command returns.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var win = new UI.UpdateLoading(downVersion);
                win.Show();
            }));

        }
        private void Closecommand(object obj)
        {
            BaseClose();
            CommViewModel.ExitSetting(); //退出系统设置界面
        }
        private void moreLogCommand(object obj)
        {
            // Process.Start with a URI hands it to the shell, which opens it with the default
            // handler, normally the browser.
            System.Diagnostics.Process.Start(Constants.ZMLOG_URI);
        }
    }
}
