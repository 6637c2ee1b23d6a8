/*
 * Backs a shortcut-key settings dialog that edits one of two lists, chosen by shortcutkeyType: 0
 * for ShortCutKeyTpye0 entries ordered by seq, 1 for ShortCutKeyTpye1 entries that carry a
 * paywaycode and are ordered by paywayisort. addData loads the list for the current sid, falling
 * back to the sid 0 list. For type 1 it also seeds rows from the payway info and makes sure one
 * row is the default. Up and Down swap the order fields of neighbouring rows and move them in the
 * bound collection. OK and Initialization both end in Save, which filters the list, renumbers it,
 * deletes the stored keys of the type and writes the list back.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TelriVo.ViewModels
{
    public class ShortCutKeySetViewModel : BaseViewModel
    {
        /// <summary>
        /// 0 selects the ShortCutKeyTpye0 list and 1 the ShortCutKeyTpye1 list; every load, move
        /// and save branches on this value, and no other value loads anything.
        /// </summary>
        private int m_shortcutkeyType;
        public int shortcutkeyType
        {
            get
            {
                return m_shortcutkeyType;
            }
            set
            {
                m_shortcutkeyType = value;
                RaisePropertyChanged("shortcutkeyType");
            }
        }
        /// <summary>
        /// The bound list. Its order is what Save persists, because Save renumbers paywayisort from
        /// each item's position.
        /// </summary>
        private ObservableCollection<t_shortcutkey_Model> m_shortcutkeylist = new ObservableCollection<t_shortcutkey_Model>();
        public ObservableCollection<t_shortcutkey_Model> shortcutkeylist
        {
            get
            { 
                return m_shortcutkeylist; 
            }
            set
            {
                m_shortcutkeylist = value;
                RaisePropertyChanged("shortcutkeylist");
            }
        }

        /// <summary>
        /// The row the user has picked. Up and Down refuse to act while it is null.
        /// </summary>
        private t_shortcutkey_Model m_selectModel;
        public t_shortcutkey_Model selectModel
        {
            get
            {
                return m_selectModel;
            }
            set
            {
                m_selectModel = value;
                RaisePropertyChanged("selectModel");
            }
        }
        /// <summary>
        /// Static, so every instance shares one dictionary. It maps key names such as "LeftCtrl" to
        /// display text such as "Ctrl", and it holds an empty entry first.
        /// </summary>
        private static Dictionary<String, String> DicModifiersKeyList = new Dictionary<string, string>() { { "", "" }, { "LeftCtrl", "Ctrl" }, { "LeftShift", "Shift" },{"System","Alt"} };
        public Dictionary<String, String> ModifiersKeyList
        {
            get
            {
                return DicModifiersKeyList;
               
            }
        }
        public DelegateCommand CloseCommand
        {
            get; set;
        }      
        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand InitializationCommand { get; set; }

        public DelegateCommand UpCommand { get; set; }

        public DelegateCommand DownCommand { get; set; }

        public DelegateCommand SelectionChangedCommand { get; set; }
        /// <summary>
        /// Gates addData; the shown code only ever sets it back to true.
        /// </summary>
        public bool CanAddData = true;
        public ShortCutKeySetViewModel()
        {
            OKCommand = new DelegateCommand(OKcommand);
            InitializationCommand =new DelegateCommand(Initializationcommand);
            UpCommand = new DelegateCommand(Upcommand);
            DownCommand = new DelegateCommand(Downcommand);
            SelectionChangedCommand = new DelegateCommand(SelectionChangedcommand);
        }
        /// <summary>
        /// Clears the selection before reloading, so a row from the old list can't stay selected
        /// once the list is replaced.
        /// </summary>
        private void SelectionChangedcommand(object obj)
        {
            selectModel = null;
            addData();
        }
        /// <summary>
        /// Moves the selected row one place down by swapping its order field with the row below and
        /// then moving it in the collection.
        /// </summary>
        private void Downcommand(object obj)
        {
            if (selectModel == null)
            {
                CMessageBox.Show("请选择项", "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return;
            }
            else
            {
                // In the type 1 list, rows with paywaycode "01" to "05" are locked in place.
                if (shortcutkeyType==1)
                {
                    if (selectModel.paywaycode == "01" || selectModel.paywaycode == "02" || selectModel.paywaycode == "03" || selectModel.paywaycode == "04" || selectModel.paywaycode=="05")
                    {
                        CMessageBox.Show("此为系统基础支付币种不能移动位置", "", CMessageBoxButton.OK,CMessageBoxImage.None);
                        return;
                    }
                
                }
                var index = shortcutkeylist.IndexOf(selectModel);
                // The last row can't go lower; moving it would index past the end at index + 1.
                if (index == shortcutkeylist.Count()-1)
                {
                    CMessageBox.Show("此项已置底", "", CMessageBoxButton.OK, CMessageBoxImage.None);
                    return;
                }
                else
                {
                    if(shortcutkeyType==0)
                    {
                        // Shortcut order lives in seq; the selected row and the row below
                        // swap values.
                        var model= shortcutkeylist[index + 1];
                        var seq = selectModel.seq;
                        selectModel.seq = model.seq;
                       model.seq = seq;
                    
                    }
                    // Type 1 order is kept in paywayisort, so the two neighbours swap those values
                    // instead of seq.
                    if (shortcutkeyType == 1)
                    {
                        var seq=selectModel.paywayisort;
                        var lastselectModel = shortcutkeylist[index + 1];
                        var lastseq = lastselectModel.paywayisort;
                        selectModel.paywayisort = lastseq;
                        lastselectModel.paywayisort = seq;
                    }
                    // Moves the item in the ObservableCollection so the bound view shows the new
                    // order without a reload.
                    shortcutkeylist.Move(index, index + 1);
                }
               
            }
            

           
        }
        /// <summary>
        /// Mirror of Downcommand for moving one place up, with the same lock on codes "01" to "05".
        /// </summary>
        private void Upcommand(object obj)
        {
            if (selectModel == null)
            {
                CMessageBox.Show("请选择项", "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return;
            }
            else
            {
                if (shortcutkeyType == 1)
                {
                    if (selectModel.paywaycode == "01" || selectModel.paywaycode == "02" || selectModel.paywaycode == "03" || selectModel.paywaycode == "04" || selectModel.paywaycode == "05")
                    {
                        CMessageBox.Show("此为系统基础支付币种不能移动位置", "", CMessageBoxButton.OK, CMessageBoxImage.None);
                        return;
                    }

                }
                var index = shortcutkeylist.IndexOf(selectModel);
                if (index == 0)
                {
                    CMessageBox.Show("此项已置顶", "", CMessageBoxButton.OK, CMessageBoxImage.None);
                    return;
                }
                else
                {
                    // A type 1 row may not pass a row whose paywaycode is "05". That row acts as a
                    // floor, so the user gets the same "already at top" message as at index 0.
                    if (shortcutkeyType == 1)
                    {var lastselectModel = shortcutkeylist[index - 1];
                        if (lastselectModel.paywaycode == "05")
                        { CMessageBox.Show("此项已置顶", "", CMessageBoxButton.OK, CMessageBoxImage.None);
                            return;
                        }
                     
                    }
                    if (shortcutkeyType == 0)
                    {
                        // Mirror of Downcommand: swaps seq with the row above.
                        var model = shortcutkeylist[index - 1];
                        var seq = selectModel.seq;
                        selectModel.seq = model.seq;
                        model.seq = seq;

                    }
                    if (shortcutkeyType == 1)
                    {
                        var seq = selectModel.paywayisort;
                        var lastselectModel = shortcutkeylist[index - 1];
                        var lastseq = lastselectModel.paywayisort;
                        selectModel.paywayisort = lastseq;
                        lastselectModel.paywayisort = seq;
                    }

                    shortcutkeylist.Move(index, index-1);
                }

            }
        }
        /// <summary>
        /// After a Yes confirmation, rebuilds the current list from the sid 0 data and saves it as
        /// this store's setting.
        /// </summary>
        private void Initializationcommand(object obj)
        {
            if (CMessageBox.Show("是否初始化设置？", "", CMessageBoxButton.YesNO, CMessageBoxImage.None) == CMessageBoxResult.Yes)
            {
                if (shortcutkeyType == 0)
                {
                    // Passing 0 as the sid reads the base list instead of the store's own rows.
                    ObservableCollection<t_shortcutkey_Model> _vipShortCutList = BaseHelper.ToObservableCollection(keyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.ShortCutKeyTpye0, 0,true));

                    // Empty base data leaves the settings untouched and shows a warning instead of
                    // saving an empty list.
                    if (_vipShortCutList == null || (_vipShortCutList != null && _vipShortCutList.Count() == 0))
                    {
                        CMessageBox.Show(Constants.InitSettingErrorReLoginWarning, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                        return;
                    }
                    if (Save(_vipShortCutList))
                    {
                        shortcutkeylist = _vipShortCutList;

                        CMessageBox.Show("初始化设置成功", "", CMessageBoxButton.OK, CMessageBoxImage.None);
                        return;
                    }
                }
                else
                {
                    if (shortcutkeyType == 1)
                    {
                        // Type 1 first deletes the existing keys, then reinserts them from the
                        // current payway info before reloading. If the delete reports failure,
                        // nothing else happens.
                        if (keyBusiness.DelShortCutKey(ShortCutKeyType.ShortCutKeyTpye1))
                        {
                            keyBusiness.insertPayShutkeyModel(payBusiness.GetPaywayinfolist());
                            ObservableCollection<t_shortcutkey_Model> _PayShortCutList = BaseHelper.ToObservableCollection(keyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.ShortCutKeyTpye1, 0,true));
                            // Makes sure a default exists: it keeps an existing KeyType 1 row with
                            // defflag 1, or else marks the PAY_CASH row. If neither is found, no
                            // row is the default.
                            var model = _PayShortCutList.FirstOrDefault(c => c.KeyType == 1 && c.defflag == 1);
                            if (model == null)
                            {
                                model = _PayShortCutList.FirstOrDefault(c => c.KeyType == 1 && c.paywaycode == Constants.PAY_CASH);
                                if(model!=null)
                                model.defflag = 1;
                            }

                            // The shown list is replaced and the success message shown only when
                            // Save succeeds. On failure there is no message here.
                            if (Save(_PayShortCutList))
                            {
                                shortcutkeylist = _PayShortCutList;
                                CMessageBox.Show("初始化设置成功", "", CMessageBoxButton.OK, CMessageBoxImage.None);
                            }
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Loads the list for the current shortcutkeyType into shortcutkeylist and normalises it.
        /// Type 1 rows may be created on the way.
        /// </summary>
        public void addData()
        {
            if (CanAddData)
            {
                if (shortcutkeyType == 0)
                {
                    // Prefers the rows saved for this store's sid and falls back to the sid 0 rows
                    // when there are none.
                    shortcutkeylist = BaseHelper.ToObservableCollection(keyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.ShortCutKeyTpye0, Program.systemParam.sid, true));
                    if (shortcutkeylist == null || shortcutkeylist.Count <= 0)
                    {
                        shortcutkeylist = BaseHelper.ToObservableCollection(keyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.ShortCutKeyTpye0,0,true));
                    }
                    RemoveNotMiniVerKey(shortcutkeylist);
                }
                else if (shortcutkeyType == 1)
                {
                    // Uses false as the last argument, unlike the other queries, only to check
                    // whether any base type 1 rows exist. If none do, they are seeded from the
                    // payway info.
                    var paylist = keyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.ShortCutKeyTpye1,0, false);
                    if (paylist == null || paylist.Count == 0)
                    {
                        keyBusiness.insertPayShutkeyModel(payBusiness.GetPaywayinfolist());
                    }

                    // Runs on every type 1 load, before the sid query, so the query sees rows
                    // added here.
                    keyBusiness.insertShortcutKeynothaveinPayway();

                    shortcutkeylist = BaseHelper.ToObservableCollection(keyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.ShortCutKeyTpye1, Program.systemParam.sid, true));
                    if (shortcutkeylist == null || shortcutkeylist.Count <= 0)
                    {
                        shortcutkeylist=BaseHelper.ToObservableCollection(keyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.ShortCutKeyTpye1, 0,true));
                        // Last fallback: if even the sid 0 list is empty, it seeds once more from
                        // the payway info and reloads.
                        if (shortcutkeylist == null || shortcutkeylist.Count==0)
                        {
                            keyBusiness.insertPayShutkeyModel(payBusiness.GetPaywayinfolist());
                            shortcutkeylist = BaseHelper.ToObservableCollection(keyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.ShortCutKeyTpye1,0, true));
                        }
                    }
                    // Filtering happens before the default row is picked, so a removed row can't
                    // become the default.
                    RemoveNotMiniVerKey(shortcutkeylist);
                    if (shortcutkeylist.Count() > 0)
                    {
                        // Same rule as in Initializationcommand: it keeps a KeyType 1 defflag row,
                        // or else marks the PAY_CASH row.
                        var model = shortcutkeylist.FirstOrDefault(c => c.KeyType == 1 && c.defflag == 1);
                        if (model == null)
                        {
                            model = shortcutkeylist.FirstOrDefault(c => c.KeyType == 1 && c.paywaycode == Constants.PAY_CASH);
                            if (model != null)
                                model.defflag = 1;
                        }

                        // Checks whether the order needs repair: any row after the first with
                        // paywayisort 0 counts as unnumbered. For example, sorts 0,1,0 trigger at
                        // the third row.
                        int i = 0;
                        foreach (var item in shortcutkeylist)
                        {
                            if (i != 0)
                            {
                                var isort = item.paywayisort;
                                // On the first such row it renumbers the whole list 0..n-1 in its
                                // current order and saves it. It then rebuilds the collection
                                // ordered by paywayisort and returns, so the outer loop stops.
                                if (isort == 0)
                                {
                                    i = 0;
                                    foreach (var pay in shortcutkeylist)
                                    {
                                        pay.paywayisort = i;
                                        i++;
                                    }
                                    // Save renumbers again from 1 and stamps the sid, so the
                                    // stored sort values start at 1 and not 0.
                                    Save(shortcutkeylist);
                                    shortcutkeylist = BaseHelper.ToObservableCollection(shortcutkeylist.OrderBy(a=>a.paywayisort));
                                    this.CanAddData = true;
                                    return;
                                }
                            }
                            i++;
                        }
                    }
                }
            }
            // Every path through addData ends with CanAddData set to true.
            this.CanAddData = true;
            return;
        }
        /// <summary>
        /// Persists the edited list and closes only on success. The message says the new shortcuts
        /// take effect after a restart.
        /// </summary>
        private void OKcommand(object obj)
        {
            if (Save(shortcutkeylist))
            {
                CMessageBox.Show("保存成功,快捷键设置修改重启软件后生效", "", CMessageBoxButton.OK, CMessageBoxImage.None);
                BaseClose();
            }
        }
        /// <summary>
        /// Writes the list back as the current store's setting and returns the result of
        /// ReplaceShortCutKey.
        /// </summary>
        bool Save(ObservableCollection<t_shortcutkey_Model> list)
        {
            // Filtering first changes the list passed in, so the caller's collection loses the
            // removed rows as well.
            RemoveNotMiniVerKey(list);
            int i = 0;
            foreach (var item in list)
            {
                i++;
                item.sid = Program.systemParam.sid;
                // Numbering is 1-based and follows list position for both types. This makes the
                // row order left by Move decisive, whatever values seq or paywayisort held before.
                item.paywayisort = i;
            }
            ShortCutKeyType type = ShortCutKeyType.ShortCutKeyTpye0;
            if (shortcutkeyType == 1)
            {
                type = ShortCutKeyType.ShortCutKeyTpye1;
            }
            // The stored keys of this type are deleted before ReplaceShortCutKey writes the new
            // list.
            keyBusiness.DelStoreShortCutKey(type);

            return keyBusiness.ReplaceShortCutKey(list, shortcutkeyType);
        }

        /// <summary>
        /// When CommBusiness.IsMiniVerion is "1", removes entries with four listed code values and
        /// entries with paywaycode "07", "08", "09", "10" or "66". Otherwise it leaves the list
        /// unchanged.
        /// </summary>
        void RemoveNotMiniVerKey(ObservableCollection<t_shortcutkey_Model> list)
        {
            if (CommBusiness.IsMiniVerion == "1" && list != null)
            {
                // Walks backwards so RemoveAt doesn't shift the entries not yet checked.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    string code = list[i].code;
                    if (code == "KeyMemberSetProd" || code == "KeyMemberGetProd" || code == "KeyGenStockIn" || code == "KeyGenKCModify")
                    {
                        list.RemoveAt(i);
                        continue;
                    }
                    string payCode = list[i].paywaycode;
                    if (payCode == "07" || payCode == "08" || payCode == "09" || payCode == "10" || payCode == "66")
                    {
                        list.RemoveAt(i);
                        continue;
                    }
                }
            }
        }
    }


}
