/*
 * Loads the shortcut list once, in the constructor: the store's rows by sid first, then the
 * defaults, then the mini-version filter. After that the list does not change, and the two
 * commands only close the dialog, through BaseClose or BaseOkClose.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Models.Commands;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// Read-only help list of this store's keyboard shortcuts (type 0), falling back to the sid 0
    /// defaults when the store has none.
    /// </summary>
    public class ShowF1HelpViewModel : BaseViewModel
    {
        private ObservableCollection<t_shortcutkey_Model> m_ShortCutkeyList = new ObservableCollection<t_shortcutkey_Model>();
        public ObservableCollection<t_shortcutkey_Model> ShortCutkeyList
        {
            get { return m_ShortCutkeyList; }
            set
            {
                m_ShortCutkeyList = value;
                RaisePropertyChanged("ShortCutkeyList");
            }
        }
        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// The close and okclose actions are kept in the base fields _closeAction and
        /// _OkcloseAction. Both are assigned before the list is loaded.
        /// </summary>
        public ShowF1HelpViewModel(Action close, Action okclose)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(oKCommand);

            _closeAction = close;
            _OkcloseAction = okclose;
            ShortCutkeyList = BaseHelper.ToObservableCollection(keyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.ShortCutKeyTpye0, Program.systemParam.sid, false));
            // A null result and an empty one are treated alike. Either one means the store has no
            // rows of its own, so the sid 0 defaults are read instead.
            if (ShortCutkeyList == null || ShortCutkeyList.Count <= 0)
            {
                // If the defaults are also null, ShortCutkeyList stays null. The IsMiniVerion
                // check below guards against that.
                ShortCutkeyList = BaseHelper.ToObservableCollection(keyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.ShortCutKeyTpye0, 0,false));
            }
            // Same mini-version shortcut filter as ShortCutKeySetViewModel, without the payment
            // codes, as this list holds only type-0 rows. Walks backwards so removals skip
            // nothing.
            if (CommBusiness.IsMiniVerion == "1"&&ShortCutkeyList!=null)
            {
                for (int i = ShortCutkeyList.Count - 1; i >= 0; i--)
                {
                    string code = ShortCutkeyList[i].code;
                    if (code == "KeyMemberSetProd" || code == "KeyMemberGetProd" || code == "KeyGenStockIn" || code == "KeyGenKCModify")
                    {
                        ShortCutkeyList.RemoveAt(i);
                        continue;
                    }
                }
            }
        }

        void Closecommand(object obj)
        {
            BaseClose();
        }
        /// <summary>
        /// OK and Close differ only in which base close they call. Neither command saves or changes
        /// anything.
        /// </summary>
        void oKCommand(object obj)
        {
            BaseOkClose();
        }

    }
}
