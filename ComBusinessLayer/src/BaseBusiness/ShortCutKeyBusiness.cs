/*
 * Reads and writes keyboard shortcut rows in t_shortcutkey, which come in two kinds: system keys
 * and pay-way keys. Pay-way keys are tied to t_bi_payway through paywaycode. Rows are scoped by
 * sid: the pay-way seeding methods write rows at sid 0, and the store-scoped methods write rows
 * under the store id read from CommBusiness. All SQL goes through DbHelper, and batch writes pass
 * one parameter array per row. RestoreStoreShortCutKey runs a store-scoped delete and then
 * ReplaceShortCutKey, which inserts or updates depending on whether the store still has rows of
 * that type.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Newtonsoft.Json;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Holds no fields, so each method stands alone and depends only on its arguments, CommBusiness
    /// values and the database.
    /// </summary>
    public class ShortCutKeyBusiness : IShortCutKeyBusiness
    {
        /// <summary>
        /// 获取key列表
        /// </summary>
        /// <param name="KeyType"></param>
        /// <returns></returns>
        public List<T> GetShortCutKeyList<T>(ShortCutKeyType KeyType, int sid, bool All = false)
        {
            // The query is chosen by two flags. For System keys, All decides whether keys with
            // openflag off are included. For Pay keys both branches build the same query, so All
            // has no effect there.
            string strSql = String.Empty;
            if (All)
            {
                if (KeyType == ShortCutKeyType.System)
                {
                    // Returns system keys for the given sid ordered by seq, including those whose
                    // openflag is not 1.
                    strSql = string.Format("select * from t_shortcutkey where sid = {0} and KeyType={1} order by seq ",
                                            sid, (int)KeyType);
                }
                else if (KeyType == ShortCutKeyType.Pay)
                {
                    // The inner join keeps only shortcut rows whose paywaycode matches an active
                    // pay way (status 1, stopflag not 1) of the current spid. A NULL sid is read
                    // as 0, so a sid of 0 also picks up rows with no store. The name falls back to
                    // '', and payid and paytype come from the pay way.
                    strSql = string.Format(@"select ifnull(a.name,'') as name,b.*, a.payid, a.paytype 
                            from t_bi_payway a , t_shortcutkey b where a.code=b.paywaycode and ifnull(b.sid,0) = {0} and b.KeyType = 1 and a.status=1 and a.stopflag <> 1 and a.spid = {1}", sid, CommBusiness.GetSPID());
                    // Codes '01' to '05' sort first in that order. Every other code gets 99 and is
                    // then ordered by the shortcut's paywayisort and then the pay way's isort,
                    // each defaulting to 100 when NULL. Example: code '07' with paywayisort 2 and
                    // code '03' come out as '03' then '07'.
                    strSql += " order by (case a.code when '01' then 1 when '02' then 2 when '03' then 3 when '04' then 4 when '05' then 5 else 99 end), ifnull (b.paywayisort, 100), ifnull (a.isort, 100) ";

                }
            }
            else
            {
                if (KeyType == ShortCutKeyType.System)
                {
                    // Same as the All branch but only rows with openflag = 1.
                    strSql = string.Format("select * from t_shortcutkey where openflag = 1 and sid = {0} and KeyType={1} order by seq ",
                                            sid, (int)KeyType);
                }
                else if (KeyType == ShortCutKeyType.Pay)
                {
                    strSql = string.Format(@"select ifnull(a.name,'') as name,b.*, a.payid, a.paytype 
                            from t_bi_payway a , t_shortcutkey b where a.code=b.paywaycode and ifnull(b.sid,0) = {0} and b.KeyType = 1 and a.status=1 and a.stopflag <> 1 and a.spid = {1}", sid, CommBusiness.GetSPID());
                    strSql += " order by (case a.code when '01' then 1 when '02' then 2 when '03' then 3 when '04' then 4 when '05' then 5 else 99 end), ifnull (b.paywayisort, 100), ifnull (a.isort, 100) ";

                }
            }
            // DbHelper maps the selected columns onto T, so for Pay keys T must fit name, payid
            // and paytype as well as the shortcut columns.
            return DbHelper.ExecuteList<T>(strSql);
        }
        /// <summary>
        /// Adds shortcut rows for active pay ways of systemParam.spid that have no sid 0 row yet.
        /// They are added first at sid 0, and then under systemParam.sid too if that store already
        /// has pay keys. Both batches use seq 1, openflag 1 and KeyType 1.
        /// </summary>
        public void insertShortcutKeynothaveinPayway()
        {
            //查pay_way里的数据在快捷键里面没有的数据
           string getPayways= "select a.* from t_bi_payway a left join t_shortcutkey b on a.code=b.paywaycode and ifnull(b.sid,0) = 0 where b.paywaycode is null and a.status=1 and a.stopflag <> 1 and a.spid = " + CommBusiness.systemParam.spid;
           // The left join plus "b.paywaycode is null" keeps only pay ways with no shortcut row at
           // sid 0 or NULL sid. An empty result means nothing is written.
           var list= DbHelper.ExecuteList<PaywayinfoModel>(getPayways);
            if (list.Count()>0)
            {
                List<SQLiteParameter[]> listparameters = new List<SQLiteParameter[]>();
                string insertsql= " insert into t_shortcutkey (sid,seq,name,openflag,KeyType,paywayisort,paywaycode) values (@sid,@seq,@name,@openflag,@KeyType,@paywayisort,@paywaycode)";
                foreach (var item in list)
                {
                    // An isort of 0 is stored as 100, matching the NULL default in
                    // GetShortCutKeyList's sort: isort 0 gives 100, isort 3 stays 3.
                    SQLiteParameter[] SQLiteParameters = new SQLiteParameter[]
                      {
                            new SQLiteParameter("@sid", "0"),
                            new SQLiteParameter("@seq", 1),
                            new SQLiteParameter("@name", item.name),
                            new SQLiteParameter("@openflag", 1),
                            new SQLiteParameter("@KeyType", 1),
                            new SQLiteParameter("@paywayisort", item.isort==0?100:item.isort),
                            new SQLiteParameter("@paywaycode", item.code)
                      };
                    listparameters.Add(SQLiteParameters);
                }
                // Sends one parameter array per pay way with the same insert text in a single
                // ExecuteSql call.
                DbHelper.ExecuteSql(insertsql, listparameters);
                // Runs after the sid 0 insert. It counts KeyType 1 rows for the current store to
                // decide whether that store also gets the new pay ways.
                string countretailstore_sql = "select count(*) from t_shortcutkey where KeyType = 1 and sid=" + CommBusiness.systemParam.sid;
                object count2 = DbHelper.ExecuteScalar(countretailstore_sql);
                // The null and blank checks guard Convert.ToInt32. A store with zero pay keys
                // receives no rows here.
                if (count2 != null && !String.IsNullOrWhiteSpace( count2.ToString()) && Convert.ToInt32( count2) > 0)
                {
                    List<SQLiteParameter[]> listparameters1 = new List<SQLiteParameter[]>();
                    string insertsql1 = " insert into t_shortcutkey (sid,seq,name,openflag,KeyType,paywayisort,paywaycode) values (@sid,@seq,@name,@openflag,@KeyType,@paywayisort,@paywaycode)";
                    foreach (PaywayinfoModel item1 in list)
                    {
                        // Uses the same values as the sid 0 rows except sid, which is the current
                        // store's.
                        SQLiteParameter[] SQLiteParameters = new SQLiteParameter[]
                          {
                            new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                            new SQLiteParameter("@seq", 1),
                            new SQLiteParameter("@name", item1.name),
                            new SQLiteParameter("@openflag", 1),
                            new SQLiteParameter("@KeyType", 1),
                            new SQLiteParameter("@paywayisort", item1.isort==0?100:item1.isort),
                            new SQLiteParameter("@paywaycode", item1.code)
                          };
                        listparameters1.Add(SQLiteParameters);  
                    }
                    DbHelper.ExecuteSql(insertsql1, listparameters1);
                }
               
                    
                }
          }
        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="KeyType"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool ReplaceShortCutKey(ObservableCollection<t_shortcutkey_Model> list, int keyType)
        {
            string strSql = string.Empty;
            List<SQLiteParameter[]> listparameters = new List<SQLiteParameter[]>();

         // Existence is tested against systemParam.sid, not the sid each item carries. If that
         // store has no rows of keyType, every item is inserted; otherwise every item is applied
         // as an update.
         string cnt= "select count(*) from t_shortcutkey where keyType="+keyType.ToString()+" and sid="+ CommBusiness.systemParam.sid;
            object obj = DbHelper.ExecuteScalar(cnt);
            int count = obj == null ? 0 : Convert.ToInt32(obj);
            if (count == 0)
            {
                // The insert path writes every column from the item, including its own sid.
                strSql = "insert into t_shortcutkey (sid,seq,code,name,openflag,key,modifierskey,KeyType,paywayisort,paywaycode,defflag) values (@sid,@seq,@code,@name,@openflag,@key,@modifierskey,@KeyType,@paywayisort,@paywaycode,@defflag)";

                foreach (var item in list)
                {
                    SQLiteParameter[] SQLiteParameters = new SQLiteParameter[]
                      {
                            new SQLiteParameter("@sid", item.sid),
                            new SQLiteParameter("@seq", item.seq),
                            new SQLiteParameter("@code", item.code),
                            new SQLiteParameter("@name", item.name),                
                            new SQLiteParameter("@openflag", item.openflag),
                            new SQLiteParameter("@key", item.key),
                            new SQLiteParameter("@modifierskey", item.modifierskey),
                            new SQLiteParameter("@KeyType", item.KeyType),
                            new SQLiteParameter("@paywayisort", item.paywayisort),
                            new SQLiteParameter("@paywaycode", item.paywaycode),
                            new SQLiteParameter("@defflag", item.defflag)
                      };

                    listparameters.Add(SQLiteParameters);
                }
            }
            else
            {
                // System keys are matched on sid plus code and may rewrite every column. Other key
                // types are matched on sid plus paywaycode and leave both unchanged, so an item
                // whose paywaycode has no row under its sid updates nothing.
                if (keyType == (int)ShortCutKeyType.System)
                {
                    strSql = "update t_shortcutkey set sid=@sid,seq=@seq,code=@code,name=@name,openflag=@openflag,key=@key,modifierskey=@modifierskey,KeyType=@KeyType, paywayisort=@paywayisort,paywaycode=@paywaycode,defflag=@defflag  where sid=@sid and code=@code";
                }
                else
                {
                    strSql = "update t_shortcutkey set seq=@seq,code=@code,name=@name,openflag=@openflag,key=@key,modifierskey=@modifierskey,KeyType=@KeyType, paywayisort=@paywayisort,defflag=@defflag  where sid=@sid and paywaycode=@paywaycode";
                }
                foreach (var item in list)
                {
                    SQLiteParameter[] SQLiteParameters = new SQLiteParameter[]
                      {
                            new SQLiteParameter("@sid", item.sid),
                            new SQLiteParameter("@seq", item.seq),
                            new SQLiteParameter("@code", item.code),
                            new SQLiteParameter("@name", item.name),                
                            new SQLiteParameter("@openflag", item.openflag),
                            new SQLiteParameter("@key", item.key),
                            new SQLiteParameter("@modifierskey", item.modifierskey),
                            new SQLiteParameter("@KeyType", item.KeyType),
                            new SQLiteParameter("@paywayisort", item.paywayisort),
                            new SQLiteParameter("@paywaycode", item.paywaycode),
                            new SQLiteParameter("@defflag", item.defflag)
                      };

                    listparameters.Add(SQLiteParameters);
                }
            }


            // Both paths bind the same eleven parameters, so one ExecuteSql call serves either
            // statement. The return value is DbHelper's result.
            return DbHelper.ExecuteSql(strSql, listparameters);
        }

        public bool DelShortCutKey(ShortCutKeyType Type)
        {
            // Removes every row of the type across all sids, sid 0 included. DelStoreShortCutKey
            // limits this to one store.
            string strSql = "delete from t_shortcutkey where KeyType=" + ((int)Type).ToString();
            return DbHelper.ExecuteSql(strSql);
        }

        /// <summary>
        ///  支付方式快捷键表
        /// </summary>
        /// <param name="paywaylist"></param>
        public void insertPayShutkeyModel(ObservableCollection<PaywayinfoModel> paywaylist)
        {
            // Builds all models first and then writes them in one batch insert, all at sid 0 with
            // openflag 1 and KeyType 1.
            ObservableCollection<t_shortcutkey_Model> listmodel = new ObservableCollection<t_shortcutkey_Model>();
            GetKeybollallKey();

            foreach (PaywayinfoModel item in paywaylist)
            {
                t_shortcutkey_Model shortcutkeyModel = new t_shortcutkey_Model();
                shortcutkeyModel.sid = 0;
                shortcutkeyModel.name = item.name;
                shortcutkeyModel.openflag = 1;
                // The isort is copied as it is, so 0 stays 0 here, unlike
                // insertShortcutKeynothaveinPayway, which stores 100.
                shortcutkeyModel.paywayisort = item.isort;
                shortcutkeyModel.paywaycode = item.code;
                shortcutkeyModel.payid = item.payid;
                shortcutkeyModel.KeyType = 1;
                // Pay-way codes choose a function key: '01' to '05' get F1 to F5, while '06' to
                // '11' skip F6 and get F7 to F12. Any other code leaves key and code at the
                // model's defaults.
                if (item.code == "01")
                {
                    shortcutkeyModel.key = "F1";
                    shortcutkeyModel.code = "F1";

                }
                else if (item.code == "02")
                {
                    shortcutkeyModel.key = "F2";
                    shortcutkeyModel.code = "F3";
                }
                else if (item.code == "03")
                {
                    shortcutkeyModel.key = "F3";
                    shortcutkeyModel.code = "F3";
                }
                else if (item.code == "04")
                {
                    shortcutkeyModel.key = "F4";
                    shortcutkeyModel.code = "F4";
                }
                else if (item.code == "05")
                {
                    shortcutkeyModel.key = "F5";
                    shortcutkeyModel.code = "F5";
                }
                else if (item.code == "06")
                {
                    shortcutkeyModel.key = "F7";
                    shortcutkeyModel.code = "F7";
                }
                else if (item.code == "07")
                {
                    shortcutkeyModel.key = "F8";
                    shortcutkeyModel.code = "F8";
                }
                else if (item.code == "08")
                {
                    shortcutkeyModel.key = "F9";
                    shortcutkeyModel.code = "F9";
                }
                else if (item.code == "09")
                {
                    shortcutkeyModel.key = "F10";
                    shortcutkeyModel.code = "F10";
                }
                else if (item.code == "10")
                {
                    shortcutkeyModel.key = "F11";
                    shortcutkeyModel.code = "F11";
                }
                else if (item.code == "11")
                {
                    shortcutkeyModel.key = "F12";
                    shortcutkeyModel.code = "F12";
                }

                listmodel.Add(shortcutkeyModel);
            }
            List<SQLiteParameter[]> listparameters = new List<SQLiteParameter[]>();
            // Neither seq nor modifierskey is set above, so both take the model's default values.
            string strSql = "insert into t_shortcutkey (sid,seq,code,name,openflag,key,modifierskey,KeyType,paywayisort,paywaycode,defflag) values (@sid,@seq,@code,@name,@openflag,@key,@modifierskey,@KeyType,@paywayisort,@paywaycode, @defflag)";
            foreach (var item in listmodel)
            {
                // The defflag comes from payid, not from the model: '1' for the pay way whose
                // payid equals Constants.PAY_CASH and '0' for every other.
                SQLiteParameter[] SQLiteParameters = new SQLiteParameter[]
                  {
                      new SQLiteParameter("@sid", item.sid),
                      new SQLiteParameter("@seq", item.seq),
                      new SQLiteParameter("@code", item.code),
                      new SQLiteParameter("@name", item.name),                
                      new SQLiteParameter("@openflag", item.openflag),
                      new SQLiteParameter("@key", item.key),
                      new SQLiteParameter("@modifierskey", item.modifierskey),
                      new SQLiteParameter("@KeyType", item.KeyType),
                      new SQLiteParameter("@paywayisort", item.paywayisort),
                      new SQLiteParameter("@paywaycode", item.paywaycode),
                      new SQLiteParameter("@defflag", item.payid== Constants.PAY_CASH?  "1": "0")
                  };
                listparameters.Add(SQLiteParameters);
            }
            DbHelper.ExecuteSql(strSql, listparameters);
        }
        /// <summary>
        /// Returns a new list of 25 letters in keyboard row order (Q to P, A to L, Z to N), without
        /// M. Each call builds a fresh list, so a caller may change it without affecting later
        /// calls.
        /// </summary>
        public List<string> GetKeybollallKey()
        {
            List<string> itemlist = new List<string>() {
                    "Q",
                    "W",
                    "E",
                    "R",
                    "T",
                    "Y",
                    "U",
                    "I",
                    "O",
                    "P",
                    "A",
                    "S",
                    "D",
                    "F",
                    "G",
                    "H",
                    "J",
                    "K",
                  "L",
                  "Z",
                  "X",
                  "C",
                  "V",
                  "B",
                  "N"
                 
                      };
            return itemlist;
        }
        public bool DelStoreShortCutKey(ShortCutKeyType Type)
        {
            // Scoped to CommBusiness.GetSID(), so rows at sid 0 and rows of other stores remain.
            string strSql = string.Format("delete from t_shortcutkey where sid = {0} and KeyType= {1}", CommBusiness.GetSID(), ((int)Type).ToString());
            return DbHelper.ExecuteSql(strSql);
        }
        /// <summary>
        ///  恢复门店的自定义快捷键
        /// </summary>
        /// <param name="keyType"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool RestoreStoreShortCutKey(ShortCutKeyType keyType, List<t_shortcutkey_Model> list)
        {
            // The delete runs first. When GetSID() and systemParam.sid name the same store,
            // ReplaceShortCutKey's count then finds no rows of keyType and takes the insert path.
            // If the delete returns false, nothing is written and false is returned.
            bool ret = DelStoreShortCutKey(keyType);
            if (ret)
            {
                // Converts the list to the ObservableCollection type that ReplaceShortCutKey
                // accepts, and passes the key type as its int value.
                return ReplaceShortCutKey(BaseSevice.ToObservableCollection<t_shortcutkey_Model>(list), (int)keyType);
            }
            else
            {
                return false;
            }
        }
    }
}
