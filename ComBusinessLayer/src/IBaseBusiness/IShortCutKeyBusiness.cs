using Models.DBModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Collections.ObjectModel;
using ComBusinessLayer.BaseBusiness;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// What callers use of ShortCutKeyBusiness.
    /// </summary>
    public interface IShortCutKeyBusiness
    {
        List<T> GetShortCutKeyList<T>(ShortCutKeyType KeyType, int sid, bool All = false);
        void insertShortcutKeynothaveinPayway();
        bool ReplaceShortCutKey(ObservableCollection<t_shortcutkey_Model> list, int keyType);
        bool DelShortCutKey(ShortCutKeyType Type);
        void insertPayShutkeyModel(ObservableCollection<PaywayinfoModel> paywaylist);
        bool DelStoreShortCutKey(ShortCutKeyType Type);
        bool RestoreStoreShortCutKey(ShortCutKeyType keyType, List<t_shortcutkey_Model> list);
    }
}
