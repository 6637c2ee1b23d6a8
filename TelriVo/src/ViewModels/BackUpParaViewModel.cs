/*
 * Lets the user save the current printer, scale, cash-box, dual-screen and shortcut-key settings
 * as a named backup, or load one back. The constructor loads the saved backups into BackUpList and
 * the bound BakTypeList, with a blank entry (id 0) at the top. backUpCommand reads the settings,
 * turns each group into a JSON string under a fixed key, and passes them to ParamBusiness.BackUp.
 * restoreCommand fetches those strings for the chosen record and hands each selected group back to
 * its restore call. A full restore ends by exiting and starting the program again. Both commands
 * do nothing while the system is offline.
 */
using System;
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness; 
using Models.DBModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using SeviceLayer;
using BaseBusiness = ComBusinessLayer.BaseBusiness;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 参数备份与还原
    /// </summary>
    public class BackUpParaViewModel : BaseViewModel
    {
        #region --属性--

        #region --VM字段--
        /// <summary>
        /// 备份名称
        /// </summary>
        private string m_bakName = "";
        /// <summary>
        /// 备份名称
        /// </summary>
        public string bakName
        {
            get { return m_bakName; }
            // Each setter in this class stores the value and raises PropertyChanged with the
            // property's own name, so bound controls refresh.
            set { m_bakName = value; RaisePropertyChanged("bakName"); }
        }
        /// <summary>
        /// 备份名称水印
        /// </summary>
        private string m_bakNameWaterText;
        /// <summary>
        /// 备份名称水印
        /// </summary>
        public string bakNameWaterText
        {
            get { return m_bakNameWaterText; }
            set { m_bakNameWaterText = value; RaisePropertyChanged("bakNameWaterText"); }
        }
        /// <summary>
        /// 备份方案（修改备份时填充）
        /// </summary>
        private t_vip_type_Model m_backUpHisBack = new t_vip_type_Model();
        /// <summary>
        /// 备份方案（修改备份时填充）
        /// </summary>
        public t_vip_type_Model backUpHisBack
        {
            get { return m_backUpHisBack; }
            // The record to overwrite. An id of 0, or null, means a new backup, and backUpCommand
            // uses this id as paraId.
            set { m_backUpHisBack = value; RaisePropertyChanged("backUpHisBack"); }
        }
        /// <summary>
        /// 还原方案
        /// </summary>
        private t_vip_type_Model m_restoreBackUp = new t_vip_type_Model();
        /// <summary>
        /// 还原方案
        /// </summary>
        public t_vip_type_Model restoreBackUp
        {
            get { return m_restoreBackUp; }
            // The record to restore from; restoreCommand refuses null or the blank entry with id
            // 0.
            set { m_restoreBackUp = value; RaisePropertyChanged("restoreBackUp"); }
        }
        /// <summary>
        /// 方案列表
        /// </summary>
        private ObservableCollection<object> m_BakTypeList = new ObservableCollection<object>();
        /// <summary>
        /// 方案列表
        /// </summary>
        public ObservableCollection<object> BakTypeList
        {
            get { return m_BakTypeList; }
            // Always replaced as a whole by a new collection rather than edited in place, so the
            // setter's change notice updates the binding.
            set { m_BakTypeList = value; RaisePropertyChanged("BakTypeList"); }
        }
        /// <summary>
        /// 打印机选项
        /// </summary>
        private string m_bakTypePrint = "1";
        /// <summary>
        /// 打印机选项
        /// </summary>
        public string bakTypePrint
        {
            get { return m_bakTypePrint; }
            // This and the five flags below use "1" to mean "restore this group". restoreCommand
            // acts only on an exact "1", and a blank flag is sent to GetRestoreData as "0".
            set { m_bakTypePrint = value; RaisePropertyChanged("bakTypePrint"); }
        }
        /// <summary>
        /// 通讯称选项
        /// </summary>
        private string m_bakTypeElec = "1";
        /// <summary>
        /// 通讯称选项
        /// </summary>
        public string bakTypeElec
        {
            get { return m_bakTypeElec; }
            set { m_bakTypeElec = value; RaisePropertyChanged("bakTypeElec"); }
        }
        /// <summary>
        /// 钱箱选项
        /// </summary>
        private string m_bakTypeCashBox = "1";
        /// <summary>
        /// 钱箱选项
        /// </summary>
        public string bakTypeCashBox
        {
            get { return m_bakTypeCashBox; }
            set { m_bakTypeCashBox = value; RaisePropertyChanged("bakTypeCashBox"); }
        }
        /// <summary>
        /// 双屏选项
        /// </summary>
        private string m_bakTypeScreen = "1";
        /// <summary>
        /// 双屏选项
        /// </summary>
        public string bakTypeScreen
        {
            get { return m_bakTypeScreen; }
            set { m_bakTypeScreen = value; RaisePropertyChanged("bakTypeScreen"); }
        }
        /// <summary>
        /// 功能快捷键选项
        /// </summary>
        private string m_bakTypeShortCutFunc = "1";
        /// <summary>
        /// 功能快捷键选项
        /// </summary>
        public string bakTypeShortCutFunc
        {
            get { return m_bakTypeShortCutFunc; }
            set { m_bakTypeShortCutFunc = value; RaisePropertyChanged("bakTypeShortCutFunc"); }
        }
        /// <summary>
        /// 支付快捷键选项
        /// </summary>
        private string m_bakTypeShortCutPay = "1";
        /// <summary>
        /// 支付快捷键
        /// </summary>
        public string bakTypeShortCutPay
        {
            get { return m_bakTypeShortCutPay; }
            set { m_bakTypeShortCutPay = value; RaisePropertyChanged("bakTypeShortCutPay"); }
        }

        #endregion

        #region --业务字段--
        /// <summary>
        /// 参数备份列表
        /// </summary>
        private List<t_vip_type_Model> BackUpList = new List<t_vip_type_Model>();
        #endregion

        #region --commond--

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand BackUpCommand { get; set; }


        public DelegateCommand RestoreCommand { get; set; }

        #endregion

        #endregion

        #region --方法--

        #region --构造器--

        public BackUpParaViewModel(Action close, Action okclose)
        {
            // The four commands are wired before the list is loaded.
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(oKCommand);
            BackUpCommand = new DelegateCommand(backUpCommand);
            RestoreCommand = new DelegateCommand(restoreCommand);
            // These close callbacks are kept for the base class; BaseClose and BaseOkClose end the
            // dialog on the cancel and success paths.
            _closeAction = close;
            _OkcloseAction = okclose;
            var backUplistRes = BaseBusiness.DBBusiness.ParamBusiness.GetBackUpList();
            // If the load fails or returns null, BackUpList stays empty and gets no blank entry.
            if (backUplistRes.Success && backUplistRes.Data != null)
            {
                // The blank entry is inserted into this same list. From then on, every count or
                // name check in backUpCommand includes it.
                BackUpList = (List<t_vip_type_Model>)backUplistRes.Data;
                //防止为空，插入一条空白记录
                BackUpList.Insert(0, new t_vip_type_Model { id = 0, name = "未选择" });
                // Each entry is cast to object and copied into a new ObservableCollection by the
                // ToObservableCollection extension.
                BakTypeList = BackUpList.Cast<object>().ToList().ToObservableCollection<object>();
            }
            // Used as the backup name when bakName is left blank. It is "参数备份_", the machine
            // number, "_", then the current local time as fourteen digits from year to second.
            bakNameWaterText = "参数备份_" + BaseBusiness.CommBusiness.GetMachNo() + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        #endregion

        #region --业务方法--

        private void Closecommand(object obj)
        {
            // Closes without doing anything else.
            BaseClose();
        }

        private void oKCommand(object obj)
        {

        }

        //备份
        private void backUpCommand(object obj)
        {
            #region 离线提示
            // Offline, the user only sees the warning: no prompt appears and nothing is read or
            // written.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxButton.OK, "");
                return;
            }
            #endregion
            #region 防止空白
            // A null selection counts as id 0, which means a new backup.
            var paraId = (backUpHisBack == null ? 0 : backUpHisBack.id); 
            // When the load succeeded, the list holds the blank entry plus the saved backups, so 6
            // entries means 5 saved backups. With 6 or more entries, a new backup is refused and
            // only a replacement is allowed.
            if (BackUpList.Count() >= 6 && paraId == 0)
            {
                CMessageBox.Show("系统已有5条备份记录\r\n请选择已有备份记录用于替换", CMessageBoxButton.OK, "");
                return; 
            }
            #endregion
            #region 确定提示
            // The limit check runs before this question, so the user is not asked about a backup
            // that would be refused. The name check comes after it.
            if (CMessageBox.Show("是否需要备份参数？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            #endregion
            #region 赋值
            // The trimmed name is written back through the setter, so the text box shows it too.
            bakName = bakName.Trim();
            if (string.IsNullOrWhiteSpace(bakName))
            {
                // A blank name takes the watermark text and skips the duplicate check below.
                bakName = bakNameWaterText;
            }
            else if (BackUpList.Where(c => c.name.Equals(bakName)).Count() > 0)
            {
                // The check is a case-sensitive Equals against every loaded name, the blank
                // entry's "未选择" included. A match stops the backup before anything is read.
                CMessageBox.Show("名称[" + bakName + "]，已被使用，请使用其它方案名称", CMessageBoxButton.OK, "");
                return; 
            }
            #endregion
            #region 查询数据库备份数据
            //获取参数基本信息
            var boList = BaseBusiness.DBBusiness.ParamBusiness.GetBackUpParameter();
            #region 快捷键备份
            IShortCutKeyBusiness keyBusiness = new ShortCutKeyBusiness();
            // Function and pay shortcut keys are stored apart from the parameter rows, so they are
            // read through ShortCutKeyBusiness for the current sid.
            var funkeyList = keyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.Function,Program.systemParam.sid, false);
            var paykeyList = keyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.Pay, Program.systemParam.sid, false);
            #endregion
            #endregion
            #region 格式化备份参数
            //打印机参数
            string printStr = "";
            // Each group is the rows of boList whose baktype matches the group's constant. A group
            // with no rows stays "" instead of "[]". For example, with no printer rows, "print"
            // maps to "".
            if (boList.Where(c => c.baktype == Constants.PARA_BAKTYPE_PRINT).Count() > 0)
            {
                printStr = JsonConvert.SerializeObject(boList.Where(c => c.baktype == Constants.PARA_BAKTYPE_PRINT));
            }
            //电子秤参数
            string elcStr = "";
            if (boList.Where(c => c.baktype == Constants.PARA_BAKTYPE_ELEC).Count() > 0)
            {
                elcStr = JsonConvert.SerializeObject(boList.Where(c => c.baktype == Constants.PARA_BAKTYPE_ELEC));
            }
            //客显钱箱参数
            string cashboxStr = "";
            if (boList.Where(c => c.baktype == Constants.PARA_BAKTYPE_CASHBOX).Count() > 0)
            {
                cashboxStr = JsonConvert.SerializeObject(boList.Where(c => c.baktype == Constants.PARA_BAKTYPE_CASHBOX));
            }
            //双屏参数
            string screenStr = "";
            if (boList.Where(c => c.baktype == Constants.PARA_BAKTYPE_SCREEN).Count() > 0)
            {
                screenStr = JsonConvert.SerializeObject(boList.Where(c => c.baktype == Constants.PARA_BAKTYPE_SCREEN));
            }
            #region 快捷键
            //功能快捷键
            string funkeyStr = "";
            // Shortcut lists are handled the same way: empty lists become "".
            if (funkeyList.Count() > 0)
            {
                funkeyStr = JsonConvert.SerializeObject(funkeyList);
            }
            //支付快捷键
            string paykeyStr = "";
            if (paykeyList.Count() > 0)
            {
                paykeyStr = JsonConvert.SerializeObject(paykeyList);
            }
            #endregion
            // restoreCommand looks up these same six keys. Renaming one would stop that group from
            // being restored out of backups already saved.
            Dictionary<string, string> bakData = new Dictionary<string, string>()
            {
                {"print", printStr},
                {"elc", elcStr},
                {"cashbox", cashboxStr},
                {"screen", screenStr},
                {"funshortcutkey", funkeyStr}, 
                {"payshortcutkey", paykeyStr},
            };
            #endregion
            #region 备份
            // The name, the id (0 for new, otherwise the record chosen for replacement) and the
            // six JSON strings go to ParamBusiness.BackUp in one call.
            var backRes = BaseBusiness.DBBusiness.ParamBusiness.BackUp(bakName, paraId, bakData);
            if (!backRes.Success)
            {
                // On failure, the business layer's message is shown and the dialog stays open.
                CMessageBox.Show(backRes.Message, CMessageBoxButton.OK, "");
                return;
            }
            if (backRes.Data != null)
            {
                var retParaModel = (t_vip_type_Model)backRes.Data;
                // Only a returned record with a positive id is appended, and the bound list is
                // then rebuilt from BackUpList.
                if (retParaModel.id > 0)
                {
                    BackUpList.Add(retParaModel);
                    BakTypeList = BackUpList.Cast<object>().ToList().ToObservableCollection<object>();
                }
            }
            CMessageBox.ShowOK("备份成功");
            // Success closes the dialog through the OK callback rather than the plain close.
            BaseOkClose();
            #endregion
        }
        //还原
        private void restoreCommand(object obj)
        {
            #region 离线提示
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxButton.OK, "");
                return;
            }
            #endregion
            // The blank entry has id 0, so choosing it counts as no choice.
            if (restoreBackUp == null || restoreBackUp.id == 0)
            {
                CMessageBox.Show("请选择备份记录", CMessageBoxButton.OK, "");
                return;
            }

            #region 获取要还原的项
            // Builds one character per group, in the order print, scale, cash box, screen,
            // function keys, pay keys. A blank flag becomes "0". For example, print "1", scale "0"
            // and the rest "1" give "101111".
            string Alltype = string.IsNullOrWhiteSpace(bakTypePrint) ? "0" : bakTypePrint;
            Alltype += string.IsNullOrWhiteSpace(bakTypeElec) ? "0" : bakTypeElec;
            Alltype += string.IsNullOrWhiteSpace(bakTypeCashBox) ? "0" : bakTypeCashBox;
            Alltype += string.IsNullOrWhiteSpace(bakTypeScreen) ? "0" : bakTypeScreen;
            Alltype += string.IsNullOrWhiteSpace(bakTypeShortCutFunc) ? "0" : bakTypeShortCutFunc;
            Alltype += string.IsNullOrWhiteSpace(bakTypeShortCutPay) ? "0" : bakTypeShortCutPay;
            var restoreRes = BaseBusiness.DBBusiness.ParamBusiness.GetRestoreData(restoreBackUp.id, Alltype);
            // If the fetch fails, nothing has been restored yet, so returning here leaves every
            // setting unchanged.
            if (!restoreRes.Success)
            {
                CMessageBox.Show(restoreRes.Message, CMessageBoxButton.OK, "");
                return;
            }
            Dictionary<string, string> backupData = null;
            if (restoreRes.Data != null)
            {
                backupData = (Dictionary<string, string>)restoreRes.Data;
            }
            // This covers both a null Data and a Data that does not hold the dictionary.
            if (backupData == null)
            {
                CMessageBox.Show("还原原格式restoreData为NULL\r\n还原失败", CMessageBoxButton.OK, "");
                return;
            }
            #endregion
            // Collects one line per failed group. Each group is tried on its own, so one failure
            // does not stop the others.
            string errStr = "";
            #region 还原打印机参数
            string printStr = "";
            // A group runs only if its key is present and its flag is exactly "1". A missing key
            // is skipped without any message.
            if (backupData.TryGetValue("print", out printStr) && bakTypePrint == "1")
            {
                var printParaList = JsonConvert.DeserializeObject<List<t_bi_parameter_Model>>(printStr);
                // A null deserialize result becomes an empty list, so Restore is still called,
                // with zero items.
                if (printParaList == null) { printParaList = new List<t_bi_parameter_Model>(); }
                // The baktype constant tells ParamBusiness.Restore which parameter group these
                // rows replace.
                var printRestoreRes = BaseBusiness.DBBusiness.ParamBusiness.Restore(Constants.PARA_BAKTYPE_PRINT, printParaList);
                if (!printRestoreRes.Success)
                {
                    errStr += "打印参数还原失败\r\n";
                }
                else
                {
                    // Only success is logged, with the number of items restored.
                    Log4NetService.NotesToFile("打印参数已还原，项目数量：" + printParaList.Count);
                }
            }
            #endregion
            #region 电子秤参数
            string elcStr = "";
            // Same steps as the printer group, for the scale rows.
            if (backupData.TryGetValue("elc", out elcStr) && bakTypeElec == "1")
            {
                var elcParaList = JsonConvert.DeserializeObject<List<t_bi_parameter_Model>>(elcStr);
                if (elcParaList == null) { elcParaList = new List<t_bi_parameter_Model>(); }
                var elcRestoreRes = BaseBusiness.DBBusiness.ParamBusiness.Restore(Constants.PARA_BAKTYPE_ELEC, elcParaList);
                if (!elcRestoreRes.Success)
                {
                    errStr += "通讯称参数还原失败\r\n";
                }
                else
                {
                    Log4NetService.NotesToFile("通讯称参数已还原，项目数量：" + elcParaList.Count);
                }
            }
            #endregion
            #region 还原钱箱参数
            string cashboxStr = "";
            // Same steps again for the cash-box and customer-display rows.
            if (backupData.TryGetValue("cashbox", out cashboxStr) && bakTypeCashBox == "1")
            {
                var cashboxParaList = JsonConvert.DeserializeObject<List<t_bi_parameter_Model>>(cashboxStr);
                if (cashboxParaList == null) { cashboxParaList = new List<t_bi_parameter_Model>(); }
                var cashboxRestoreRes = BaseBusiness.DBBusiness.ParamBusiness.Restore(Constants.PARA_BAKTYPE_CASHBOX, cashboxParaList);
                if (!cashboxRestoreRes.Success)
                {
                    errStr += "客显钱箱参数还原失败\r\n";
                }
                else
                {
                    Log4NetService.NotesToFile("客显钱箱参数已还原，项目数量：" + cashboxParaList.Count);
                }
            }
            #endregion
            #region 还原双屏参数
            string screenStr = "";
            // Same steps for the dual-screen rows.
            if (backupData.TryGetValue("screen", out screenStr) && bakTypeScreen == "1")
            {
                var screenParaList = JsonConvert.DeserializeObject<List<t_bi_parameter_Model>>(screenStr);
                if (screenParaList == null) { screenParaList = new List<t_bi_parameter_Model>(); }
                var screenRestoreRes = BaseBusiness.DBBusiness.ParamBusiness.Restore(Constants.PARA_BAKTYPE_SCREEN, screenParaList);
                if (!screenRestoreRes.Success)
                {
                    errStr += "双屏参数还原失败\r\n";
                }
                else
                {
                    Log4NetService.NotesToFile("双屏参数已还原，项目数量：" + screenParaList.Count);
                }
            }
            #endregion
            #region 还原快捷键
            // One business object serves both shortcut types. Its restore call returns a bool, not
            // a result object.
            IShortCutKeyBusiness keyBusiness = new ShortCutKeyBusiness();
            #region 还原功能快捷键
            string fucKeyStr = "";
            // Function keys are restored with ShortCutKeyType.Function, and the list is first
            // deserialized as t_shortcutkey_Model rather than parameter rows.
            if (backupData.TryGetValue("funshortcutkey", out fucKeyStr) && bakTypeShortCutFunc == "1")
            {
                var fucKeyParaList = JsonConvert.DeserializeObject<List<t_shortcutkey_Model>>(fucKeyStr);
                if (fucKeyParaList == null) { fucKeyParaList = new List<t_shortcutkey_Model>(); }
                if (keyBusiness.RestoreStoreShortCutKey(ShortCutKeyType.Function, fucKeyParaList))
                {
                    Log4NetService.NotesToFile("功能快捷键已还原，项目数量：" + fucKeyParaList.Count);
                }
                else
                {
                    errStr += "功能快捷键还原失败\r\n";
                }
            }
            #endregion
            #region 还原支付快捷键
            string payKeyStr = "";
            // Pay keys follow the same pattern with ShortCutKeyType.Pay.
            if (backupData.TryGetValue("payshortcutkey", out payKeyStr) && bakTypeShortCutPay == "1")
            {
                var payKeyParaList = JsonConvert.DeserializeObject<List<t_shortcutkey_Model>>(payKeyStr);
                if (payKeyParaList == null) { payKeyParaList = new List<t_shortcutkey_Model>(); }
                if (keyBusiness.RestoreStoreShortCutKey(ShortCutKeyType.Pay, payKeyParaList))
                {
                    Log4NetService.NotesToFile("支付快捷键已还原，项目数量：" + payKeyParaList.Count);
                }
                else
                {
                    errStr += "支付快捷键还原失败\r\n";
                }
            }
            #endregion
            #endregion
            // If any group failed, all messages appear in one box and there is no restart. Groups
            // that were already restored are not undone here.
            if (!string.IsNullOrWhiteSpace(errStr))
            {
                System.Windows.MessageBox.Show(errStr);
                return;
            }
            CMessageBox.ShowOK("还原成功！\r\n系统将自动退出，请重新登录");
            // Program.Exit runs first. Then a new process is started from the running assembly's
            // file path, so the user logs in again with the restored settings.
            Program.Exit();
            System.Diagnostics.Process.Start(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }
        #endregion

        #endregion
    }
}
