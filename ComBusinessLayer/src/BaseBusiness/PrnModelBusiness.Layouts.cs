/*
 * Maintains the rows of t_print_item_set, which hold the items of the receipt and label print
 * layouts, and converts item sizes between characters, points, millimetres and pixels. Rows are
 * grouped by layout name (sRepName), layout kind (iRepType 1 to 4, per the region headers), area
 * (iAreaSort 1, 2 or 3) and ordered by iPrnSortNo, with sMemo picking out one item. Most queries
 * are built as SQL text limited to the current store id in CommBusiness.systemParam.sid, and every
 * quoted value passes through EscapeSqlText. Each database method catches its own exceptions, logs
 * them through Log4NetService and returns a default rather than throwing. The move methods swap
 * two sort numbers through the temporary value 9999, and PrnAllItemOrder renumbers whole areas
 * afterwards.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using Models.PrintModels;
using SeviceLayer;
using SeviceLayer.DbService;
using SeviceLayer.InterfaceService;
using FontStyle = System.Drawing.FontStyle;
using FontFamily = System.Windows.Media.FontFamily;
using MessageBox = System.Windows.MessageBox;
using System;
namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    ///     小票打印模版的功能逻辑业务类
    /// </summary>
    public partial class PrnModelBusiness : IBaseBusiness.IPrnModelBusiness
    {
        //转义SQL字符串中的单引号
        private static string EscapeSqlText(string value)
        {
            // Doubles every single quote so the value can sit inside a '...' SQL literal, e.g.
            // it's becomes it''s; null is passed through, and string concatenation then adds
            // nothing for it.
            return value == null ? null : value.Replace("'", "''");
        }

        //是否导入报表
        public static int HasImportRep()
        {
            // Stays 0 unless the count check passes, so a failed query also reports "not
            // imported".
            var result = 0;
            try
            {
                // Counts rows across all stores and layouts, not just the current store.
                var sql = " Select Count(*) from t_print_item_set ";
                var iResult = DbHelper.execSqlInt(sql);
                //报表参数设置记录数低于该值则会重新导入初始化表头值
                if (iResult > 100)
                {
                    // Only more than 100 rows count as imported; exactly 100 still returns 0.
                    result = 1;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("HasImportRep异常:"+ex.Message);
            }
            return result;
        }

        //判断打印格式名称是否正在被其他格式类型使用
        public static int RepExist(string sRepName, int iTmpRepType)
        {
            // Returns 0 when the name is free and -1 when another layout kind already uses it or
            // the check fails.
            var result = 0;
            try
            {
                // Matches the same name in the current store but with a different iRepType, so
                // rows of the caller's own kind never block the name.
                var sql = "Select Count(*) from t_print_item_set where sStoreid = " + CommBusiness.systemParam.sid +
                          " and sRepName = '" +
                          EscapeSqlText(sRepName) + "' and iRepType <> " + iTmpRepType;

                int iResult;
                iResult = DbHelper.execSqlIntOne(sql);
                // A count from 1 to 9999 means the name is taken, e.g. 5 rows under kind 1 checked
                // with kind 3 gives -1; 0, negative or 10000 and above are treated as free.
                if (iResult <= 0 || iResult >= 10000)
                {
                    result = 0;
                }
                else
                {
                    result = -1;
                }
             }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("RepExist异常:" + ex.Message);
                // On failure the name is reported as taken, so callers see the same result as a
                // conflict.
                result = -1;
            }
            return result;
        }

        //删除报表设置
        public static void DelPrnRepName(string sRepName)
        {
            try
            {
                // Deletes every row with this name, across all stores and all layout kinds.
                var sql = "delete from t_print_item_set where sRepName = '" + EscapeSqlText(sRepName) + "'";
                DbHelper.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("DelPrnRepName异常:" + ex.Message);
            }
        }

        //删除指定格式类型的报表设置
        public static void DelPrnTypeRepName(string sRepName, int iTmpRepType)
        {
            try
            {
                // Limits the delete to one layout kind but not to the current store.
                var sql = "delete from t_print_item_set where sRepName = '" + EscapeSqlText(sRepName) + "' and iRepType = "+iTmpRepType;
                DbHelper.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("DelPrnTypeRepName异常:" + ex.Message);
            }
        }

        public static void UpdatePrnItemSetByCurrStoreID()
        {
            try
            {
                // Has no WHERE clause, so every row in the table is reassigned to the current
                // store and becomes visible to the store-filtered queries in this class.
                var sql = "update t_print_item_set set sStoreid = "+CommBusiness.systemParam.sid;
                DbHelper.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UpdatePrnItemSetByCurrStoreID异常:" + ex.Message);
            }
        }

      //删除项目
        public static void DeleteItemSetInfoNoSort(string sRepName,string sMemo)
        {
            try
            {
                    // Removes the item without renumbering the remaining items, so a gap is left
                    // in iPrnSortNo.
                    var sql = "delete from t_print_item_set where sStoreid = " + CommBusiness.systemParam.sid +" and sRepName = '" + EscapeSqlText(sRepName) + "' and sMemo = '" + EscapeSqlText(sMemo) + "'";
                    DbHelper.ExecuteSql(sql);
               
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("DeletePrintProductInfo异常:" + ex.Message);
            }
        }

        //删除项目
        public static void DeletePrintItemSetInfo(string sRepName, string sMemo, int iAreaSort)
        {
            try
            {
                int iTmp = 0;
                // The sort number must be read before the delete, because the renumbering step
                // needs it once the row is gone.
                string sql = "select iPrnSortNo from t_print_item_set where sStoreid = " + CommBusiness.systemParam.sid +
                          " and sRepName = '" + EscapeSqlText(sRepName) + "' and sMemo = '" + EscapeSqlText(sMemo) + "'";
                iTmp = DbHelper.execSqlInt(sql);

                sql = "delete from t_print_item_set where sStoreid = " + CommBusiness.systemParam.sid + " and sRepName = '" + EscapeSqlText(sRepName) + "' and sMemo = '" + EscapeSqlText(sMemo) + "'";
                DbHelper.ExecuteSql(sql);

                // Closes the gap within the given area by moving every later item up one place,
                // e.g. deleting sort 3 of items 1 to 5 turns 4 and 5 into 3 and 4.
                sql = "update t_print_item_set set iPrnSortNo = iPrnSortNo - 1 where iPrnSortNo > " + iTmp + " and sStoreid = " + CommBusiness.systemParam.sid + " and sRepName = '" + EscapeSqlText(sRepName) + "' and iAreaSort = " + iAreaSort.ToString();
                DbHelper.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("DeletePrintProductInfo异常:" + ex.Message);
            }
        }


        //删除项目
        public static void DeletePrintItemSetInfoTwo(string sRepName, string sMemo, int iAreaSort)
        {
            try
            {
                string sql = "select iPrnSortNo from t_print_item_set where sStoreid = " + CommBusiness.systemParam.sid +
                          " and sRepName = '" + EscapeSqlText(sRepName) + "' and sMemo = '" + EscapeSqlText(sMemo) + "'";
                DbHelper.execSqlInt(sql);

                // Unlike DeletePrintItemSetInfo, no renumbering follows, so the remaining sort
                // numbers keep a gap as in DeleteItemSetInfoNoSort.
                sql = "delete from t_print_item_set where sStoreid = " + CommBusiness.systemParam.sid + " and sRepName = '" + EscapeSqlText(sRepName) + "' and sMemo = '" + EscapeSqlText(sMemo) + "'";
                DbHelper.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("DeletePrintProductInfo异常:" + ex.Message);
            }
        }



        //更新项目
        public static void UpdatePrintItemSetInfo(string sRepName, string sMemo, int iAreaSort)
        {
            try
            {
                int iTmp = 0;
                // Runs the same read, delete and compact steps as DeletePrintItemSetInfo, so the
                // item is removed and later items in the area move up by one.
                string sql = "select iPrnSortNo from t_print_item_set where sStoreid = " + CommBusiness.systemParam.sid +
                          " and sRepName = '" + EscapeSqlText(sRepName) + "' and sMemo = '" + EscapeSqlText(sMemo) + "'";
                iTmp = DbHelper.execSqlInt(sql);

                sql = "delete from t_print_item_set where sStoreid = " + CommBusiness.systemParam.sid + " and sRepName = '" + EscapeSqlText(sRepName) + "' and sMemo = '" + EscapeSqlText(sMemo) + "'";
                DbHelper.ExecuteSql(sql);

                sql = "update t_print_item_set set iPrnSortNo = iPrnSortNo - 1 where iPrnSortNo > " + iTmp + " and sStoreid = " + CommBusiness.systemParam.sid + " and sRepName = '" + EscapeSqlText(sRepName) + "' and iAreaSort = " + iAreaSort.ToString();
                DbHelper.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("DeletePrintProductInfo异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 获取各区域的打印行数
        /// </summary>
        /// <param name="sRepName">打印格式名称</param>
        /// <param name="iTmpAreaSort">区域</param>
        /// <returns></returns>
        public static int GetAreaMaxLines(string sRepName, int iTmpAreaSort)
        {
            int result = 0;
            try
            {
                // Takes the highest row number used in the area; here the store id is compared as
                // a quoted literal, unlike the other queries.
                var sql ="select max(iPrnItemRow) from t_print_item_set where iAreaSort = " +
                         iTmpAreaSort + " and sRepName = '" + EscapeSqlText(sRepName) + "' and sStoreid = '"+CommBusiness.systemParam.sid+"' ";
                result = DbHelper.execSqlInt(sql);
            }
            catch (Exception ex)
            {
                // On failure the method falls through and returns 0.
                Log4NetService.NotesToFile("获取指定区域打印行数异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 重新对打印项目对齐行号重新排序,尽量减少空行
        /// </summary>
        /// <param name="sRepName"></param>
        public static void PrnAllItemOrder(string sRepName)
        {
            // Reused for each of the three areas and cleared between them.
            var lTmpItemSet = new List<PrnItemSet>();

            // Row numbers restart at 1 for every area.
            var iNewRow = 1;
            var sql =
                        "select * from t_print_item_set where iAreaSort = 1 and sRepName = @RepName and sStoreid = @Storeid order by iPrnSortNo ";
            // Each area has its own try block, so a failure in one area is logged and the other
            // areas are still renumbered; updates already made in the failing area stay.
            try
            {
                foreach (
                    var tmp in
                        DbHelper.ExecuteList<PrnItemSet>(sql,
                            new { RepName = sRepName, Storeid = CommBusiness.systemParam.sid }))
                {
                    lTmpItemSet.Add(tmp);
                }

                // Sort numbers become 1..n in the current order, and the row number only advances
                // after an item with iAutoWordrap == 1, so items without it share a line with the
                // next item; flags 0,1,0,1,0 give rows 1,1,2,2,3.
                for (var i=0;i<lTmpItemSet.Count;i++)
                {
                    var updatesql =
                        "update t_print_item_set set iPrnSortNo = @NewNo, iPrnItemRow = @NewRow where iPrintItemSetID = @iPrintItemSetID and sRepName = @REPNAME ";
                    // The row is matched by its id and layout name only, not by store.
                    DbHelper.ExecuteScalar(updatesql,new { NewNo =i+1,NewRow =iNewRow,iPrintItemSetID=lTmpItemSet[i].iPrintItemSetID,REPNAME=sRepName});
                    if (lTmpItemSet[i].iAutoWordrap == 1)
                    {
                        iNewRow = iNewRow + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("t_print_item_set重新排序异常:" + ex.Message);
            }
            // Resets the list and row counter before the body area (iAreaSort 2) is processed.
            lTmpItemSet.Clear();
            iNewRow = 1;
            sql =
                   "select * from t_print_item_set where iAreaSort = 2 and sRepName = @RepName and sStoreid = @Storeid order by iPrnSortNo ";
            try
            {
                foreach (
                    var tmp in
                        DbHelper.ExecuteList<PrnItemSet>(sql,
                            new { RepName = sRepName, Storeid = CommBusiness.systemParam.sid }))
                {
                    lTmpItemSet.Add(tmp);
                }

                for (var i = 0; i < lTmpItemSet.Count; i++)
                {
                    var updatesql =
                        "update t_print_item_set set iPrnSortNo = @NewNo, iPrnItemRow = @NewRow where iPrintItemSetID = @iPrintItemSetID and sRepName = @REPNAME ";
                    DbHelper.ExecuteScalar(updatesql, new { NewNo = i + 1, NewRow = iNewRow, iPrintItemSetID = lTmpItemSet[i].iPrintItemSetID, REPNAME = sRepName });
                    if (lTmpItemSet[i].iAutoWordrap == 1)
                    {
                        iNewRow = iNewRow + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("t_print_item_set重新排序异常:" + ex.Message);
            }
            // Resets again for the footer area (iAreaSort 3), which follows the same steps.
            lTmpItemSet.Clear();
            iNewRow = 1;
            sql =
                   "select * from t_print_item_set where iAreaSort = 3 and sRepName = @RepName and sStoreid = @Storeid order by iPrnSortNo ";
            try
            {
                foreach (
                    var tmp in
                        DbHelper.ExecuteList<PrnItemSet>(sql,
                            new { RepName = sRepName, Storeid = CommBusiness.systemParam.sid }))
                {
                    lTmpItemSet.Add(tmp);
                }

                for (var i = 0; i < lTmpItemSet.Count; i++)
                {
                    var updatesql =
                        "update t_print_item_set set iPrnSortNo = @NewNo, iPrnItemRow = @NewRow where iPrintItemSetID = @iPrintItemSetID and sRepName = @REPNAME ";
                    DbHelper.ExecuteScalar(updatesql, new { NewNo = i + 1, NewRow = iNewRow, iPrintItemSetID = lTmpItemSet[i].iPrintItemSetID, REPNAME = sRepName });
                    if (lTmpItemSet[i].iAutoWordrap == 1)
                    {
                        iNewRow = iNewRow + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("t_print_item_set重新排序异常:" + ex.Message);
            }
        }  

        /// <summary>
        ///     上移操作
        /// </summary>
        /// <param name="sRepName"></param>
        /// <param name="sMemo"></param>
        /// <param name="iAreaSort"></param>
        public static void PrnItemMoveUp(string sRepName, string sMemo, int iAreaSort)
        {
            try
            {
                // These defaults are overwritten by the queries below before they are used.
                var iTmpCount = 1;
                var iTmpOldNo = 1;
                var iTmpNewNo = 0;
                var iTmpi = 0;
                var iTmpj = 0;
                var sql =
                    "select count(*) from t_print_item_set where sStoreid = " + CommBusiness.systemParam.sid +
                    " and sRepName = '" + EscapeSqlText(sRepName) + "' and iAreaSort = " + iAreaSort;
                // Counts the items in the target area; this count decides whether a move is
                // possible at all.
                iTmpCount = DbHelper.execSqlIntOne(sql);
                // The neighbour is found by position in the list returned by
                // GetRepDBItemSetList(sRepName, 3), whose items carry sMemo and iPrnSortNo.
                var lTmpItemSet = GetRepDBItemSetList(sRepName, 3);

                // With one item or none there is nothing to swap; 10000 or more is also rejected.
                if (iTmpCount <= 1 || iTmpCount >= 10000)
                    return;

                sql = "select iPrnSortNo from t_print_item_set where sStoreid = " + CommBusiness.systemParam.sid +
                      " and sRepName = '" + EscapeSqlText(sRepName) + "' and sMemo = '" + EscapeSqlText(sMemo) + "'";
                // Current sort number of the item being moved.
                iTmpOldNo = DbHelper.execSqlInt(sql);

                // Finds the item's position in the list; if sMemo is not found, iTmpi stays 0.
                foreach (var tmp in lTmpItemSet)
                {
                    if (tmp.sMemo == sMemo)
                    {
                        iTmpi = iTmpj;
                        break;
                    }
                    iTmpj++;
                }
                // Steps back to the previous entry unless the item is already first, in which case
                // the item is compared with itself.
                if (iTmpi > 0)
                    iTmpi--;

                // Target sort number taken from the neighbour; a null iPrnSortNo or an empty list
                // throws here, and the outer catch logs it.
                iTmpNewNo = lTmpItemSet[iTmpi].iPrnSortNo.Value;

                // Step 1 of the swap: parks the moving item at 9999 so its old number is free and
                // the neighbour can take it without two rows sharing a number.
                sql =
                    "update t_print_item_set set iPrnSortNo = @NewNo where iPrnSortNo = @OldNo and sStoreid = @STOREID and sRepName = @REPNAME and iAreaSort = @AREASORT and sMemo = @SMEMO";
                // Each of the three steps swallows its own exception, so a failed step does not
                // stop the next one.
                try
                {
                    DbHelper.ExecuteScalar(sql,
                        new
                        {
                            NewNo = 9999,
                            OldNo = iTmpOldNo,
                            STOREID = CommBusiness.systemParam.sid,
                            REPNAME = sRepName,
                            AREASORT = iAreaSort,
                            SMEMO = sMemo
                        });
                }
                catch
                {
                }

                // Step 2: the neighbour holding the target number takes the moving item's old
                // number.
                sql =
                    "update t_print_item_set set iPrnSortNo = @NewNo " +
                    " where iPrnSortNo = @OldNo and sStoreid = @STOREID and sRepName = @REPNAME " +
                    " and iAreaSort = @AREASORT ";
                try
                {
                    DbHelper.ExecuteScalar(sql,
                        new
                        {
                            NewNo = iTmpOldNo,
                            OldNo = iTmpNewNo,
                            STOREID = CommBusiness.systemParam.sid,
                            REPNAME = sRepName,
                            AREASORT = iAreaSort
                        });
                }
                catch
                {
                }

                // Step 3: the parked row at 9999 takes the target number, completing the swap,
                // e.g. moving sort 4 up past sort 3 gives 4→9999, 3→4, 9999→3.
                sql =
                    "update t_print_item_set set iPrnSortNo = @NewNo " +
                    " where iPrnSortNo = @OldNo and sStoreid = @STOREID and sRepName = @REPNAME" +
                    " and iAreaSort = @AREASORT";
                try
                {
                    // When old and target numbers are equal (the item is already first), the item
                    // is given one less instead, e.g. 1 becomes 0, which keeps it ahead of the
                    // others.
                    if (iTmpOldNo == iTmpNewNo)
                    {
                        DbHelper.ExecuteScalar(sql,
                            new
                            {
                                NewNo = iTmpNewNo-1,
                                OldNo = 9999,
                                STOREID = CommBusiness.systemParam.sid,
                                REPNAME = sRepName,
                                AREASORT = iAreaSort
                            });
                    }
                    else
                    {
                        DbHelper.ExecuteScalar(sql,
                            new
                            {
                                NewNo = iTmpNewNo,
                                OldNo = 9999,
                                STOREID = CommBusiness.systemParam.sid,
                                REPNAME = sRepName,
                                AREASORT = iAreaSort
                            });
                    }
                }
                catch
                {
                }

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("上移异常:" + ex.Message);
            }
        }

        /// <summary>
        ///     下移操作
        /// </summary>
        /// <param name="sRepName"></param>
        /// <param name="sMemo"></param>
        /// <param name="iAreaSort"></param>
        public static void PrnItemMoveDown(string sRepName, string sMemo, int iAreaSort)
        {
            try
            {
                // Same swap scheme as PrnItemMoveUp, but towards the next entry.
                var iTmpCount = 1;
                var iTmpOldNo = 1;
                var iTmpNewNo = 0;
                var iTmpi = 0;
                var iTmpj = 0;
                var sql =
                    "select count(*) from t_print_item_set where sStoreid = " + CommBusiness.systemParam.sid +
                    " and sRepName = '" + EscapeSqlText(sRepName) + "' and iAreaSort = " + iAreaSort;
                iTmpCount = DbHelper.execSqlIntOne(sql);
                // The neighbour is again taken by position in GetRepDBItemSetList(sRepName, 3).
                var lTmpItemSet = GetRepDBItemSetList(sRepName, 3);

                // Nothing to move with one item or none, or with 10000 and above.
                if (iTmpCount <= 1 || iTmpCount >= 10000)
                    return;

                sql = "select iPrnSortNo from t_print_item_set where sStoreid = " + CommBusiness.systemParam.sid +
                      " and sRepName = '" + EscapeSqlText(sRepName) + "' and sMemo = '" + EscapeSqlText(sMemo) + "'";
                iTmpOldNo = DbHelper.execSqlInt(sql);

                foreach (var tmp in lTmpItemSet)
                {
                    if (tmp.sMemo == sMemo)
                    {
                        iTmpi = iTmpj;
                        break;
                    }
                    iTmpj++;
                }
                // Steps forward unless the position is already the last index by the area count,
                // in which case the item is compared with itself.
                if (iTmpi < (iTmpCount - 1))
                    iTmpi++;

                // Target sort number from the following entry; a null value or out-of-range index
                // throws and is logged by the outer catch.
                iTmpNewNo = lTmpItemSet[iTmpi].iPrnSortNo.Value;

                // Step 1: parks the moving item at 9999 to free its number.
                sql =
                    "update t_print_item_set set iPrnSortNo = @NewNo where iPrnSortNo = @OldNo and sStoreid = @STOREID and sRepName = @REPNAME and iAreaSort = @AREASORT and sMemo = @SMEMO";
                try
                {
                    DbHelper.ExecuteScalar(sql,
                        new
                        {
                            NewNo = 9999,
                            OldNo = iTmpOldNo,
                            STOREID = CommBusiness.systemParam.sid,
                            REPNAME = sRepName,
                            AREASORT = iAreaSort,
                            SMEMO = sMemo
                        });
                }
                catch
                {
                }

                // Step 2: the following item takes the moving item's old number.
                sql =
                    "update t_print_item_set set iPrnSortNo = @NewNo " +
                    " where iPrnSortNo = @OldNo and sStoreid = @STOREID and sRepName = @REPNAME" +
                    " and iAreaSort = @AREASORT";
                 try
                {
                     DbHelper.ExecuteScalar(sql,
                         new
                         {
                             NewNo = iTmpOldNo,
                             OldNo = iTmpNewNo,
                             STOREID = CommBusiness.systemParam.sid,
                             REPNAME = sRepName,
                             AREASORT = iAreaSort
                         });
                 }
                 catch
                 {
                 }

                // Step 3: the parked row takes the target number, e.g. moving sort 2 down past 3
                // gives 2→9999, 3→2, 9999→3.
                sql =
                    "update t_print_item_set set iPrnSortNo = @NewNo " +
                    " where iPrnSortNo = @OldNo and sStoreid = @STOREID and sRepName = @REPNAME" +
                    " and iAreaSort = @AREASORT";
                try
                {
                    // When the item is already last, old and target are equal, and it is given one
                    // more instead, e.g. 5 becomes 6.
                    if (iTmpOldNo == iTmpNewNo)
                    {
                        DbHelper.ExecuteScalar(sql,
                            new
                            {
                                NewNo = iTmpNewNo + 1,
                                OldNo = 9999,
                                STOREID = CommBusiness.systemParam.sid,
                                REPNAME = sRepName,
                                AREASORT = iAreaSort
                            });
                    }
                    else
                    {
                        DbHelper.ExecuteScalar(sql,
                            new
                            {
                                NewNo = iTmpNewNo,
                                OldNo = 9999,
                                STOREID = CommBusiness.systemParam.sid,
                                REPNAME = sRepName,
                                AREASORT = iAreaSort
                            });
                    }
                }
                catch
                {
                }

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("下移异常:" + ex.Message);
            }
        }

     
        #region 标签格式操作 iRepType = 4

        //获取标签单格式名称列表
        public static ObservableCollection<string> GetBQDRepName()
        {
            // The default name is always the first entry, even when the query fails or finds
            // nothing.
            var listDBRepName = new ObservableCollection<string>();
            listDBRepName.Add("默认格式");
            try
            {
                // Layout kind 4 is the label layout, per the region header.
                var sql = "Select distinct(sRepName) from t_print_item_set where iRepType = 4 and sStoreid = " + CommBusiness.systemParam.sid;
                foreach (var sReptmp in DbHelper.ExecuteList<string>(sql))
                {
                    // Skips a stored row with the default name so it is not listed twice.
                    if (sReptmp != "默认格式")
                        listDBRepName.Add(sReptmp);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取标签单打印格式名称异常:" + ex.Message);
            }
            return listDBRepName;
        }

        #endregion


        #region 出单打印格式操作 iRepType = 1

        //获取出单格式名称列表
        public static ObservableCollection<string> GetCDDRepName()
        {
            // Same pattern as GetBQDRepName for layout kind 1: default name first, then stored
            // names of the current store.
            var listDBRepName = new ObservableCollection<string>();
            listDBRepName.Add("默认格式");
            try
            {
                var sql = "Select distinct(sRepName) from t_print_item_set where iRepType = 1 and sStoreid = " + CommBusiness.systemParam.sid;
                foreach (var sReptmp in DbHelper.ExecuteList<string>(sql))
                {
                    if(sReptmp != "默认格式")
                        listDBRepName.Add(sReptmp);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取标签单打印格式名称异常:" + ex.Message);
            }
            return listDBRepName;
        }
        #endregion


        #region 开提单打印格式操作 iRepType = 2
        //获取开提单格式名称列表
        public static ObservableCollection<string> GetKTDRepName()
        {
            // Same pattern for layout kind 2.
            var listDBRepName = new ObservableCollection<string>();
            listDBRepName.Add("默认格式");
            try
            {
                var sql = "Select distinct(sRepName) from t_print_item_set where iRepType = 2 and sStoreid = " + CommBusiness.systemParam.sid;
                foreach (var sReptmp in DbHelper.ExecuteList<string>(sql))
                {
                    if (sReptmp != "默认格式")
                        listDBRepName.Add(sReptmp);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取标签单打印格式名称异常:" + ex.Message);
            }
            return listDBRepName;
        }
        #endregion


        #region 结账条打印格式操作 iRepType = 3
        //获取结账条格式名称列表
        public static ObservableCollection<string> GetJZDRepName()
        {
            // Same pattern for layout kind 3.
            var listDBRepName = new ObservableCollection<string>();
            listDBRepName.Add("默认格式");
            try
            {
                var sql = "Select distinct(sRepName) from t_print_item_set where iRepType = 3 and sStoreid = " + CommBusiness.systemParam.sid;
                foreach (var sReptmp in DbHelper.ExecuteList<string>(sql))
                {
                    if (sReptmp != "默认格式")
                        listDBRepName.Add(sReptmp);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取标签单打印格式名称异常:" + ex.Message);
            }
            return listDBRepName;
        } 
        #endregion


        #region 获取当前分店的结账条格式名
        /// <summary>
        /// 获取当前分店的结账条格式名
        /// </summary>
        /// <returns></returns>
        public static List<string> GetJZDSpecRepName()
        {
            // Unlike the lists above, no default entry is added, so an empty result is possible.
            var listDBRepName = new List<string>();
            try
            {
                // GROUP BY makes each name appear once, and rows named 自定义模板 are left out.
                var sql =
                    "Select sRepName from t_print_item_set where iRepType = 3 and sStoreid = " +
                    CommBusiness.systemParam.sid + "  and sRepName <> '自定义模板' group by sRepName ";
                var dt = new DataTable();
                dt = DbHelper.ExecuteDataTable(sql);
                // A null table leaves the list empty instead of throwing.
                if (dt != null)
                {
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                            listDBRepName.Add(dt.Rows[i].Field<string>("sRepName"));
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取结账单打印格式名称异常:" + ex.Message);
            }
            return listDBRepName;
        }


        /// <summary>
        /// Returns the item names of one kind-3 layout in print order (iPrnSortNo), or an empty
        /// collection on failure.
        /// </summary>
        public static ObservableCollection<string> GetJZDSpecRepItemList(string sRepName)
        {
            var listItem = new ObservableCollection<string>();
            try
            {
                var sql =
                    "Select sItemName from t_print_item_set where iRepType = 3 and sStoreid = " +
                    CommBusiness.systemParam.sid + " and sRepName = '" + EscapeSqlText(sRepName) + "' order by iPrnSortNo ";
                var dt = new DataTable();
                dt = DbHelper.ExecuteDataTable(sql);
                if (dt != null)
                {
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        listItem.Add(dt.Rows[i].Field<string>("sItemName"));
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(" GetJZDSpecRepItemList异常:" + ex.Message);
            }
            return listItem;
        }

        /// <summary>
        /// Returns one dictionary per kind-3 item of the layout, in print order, each holding the
        /// keys sMemo and iPrnSortNo as strings.
        /// </summary>
        public static List<Dictionary<string, string>> GetJZDSpecRepFieldList(string sRepName)
        {
            var listItem = new List<Dictionary<string, string>>();
            try
            {
                var sql =
                    "Select sMemo,iPrnSortNo from t_print_item_set where iRepType = 3 and sStoreid = " +
                    CommBusiness.systemParam.sid + " and sRepName = '" + EscapeSqlText(sRepName) + "' order by iPrnSortNo ";
                var dt = new DataTable();
                dt = DbHelper.ExecuteDataTable(sql);
                if (dt != null)
                {
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        var tmpdic = new Dictionary<string, string>();
                        tmpdic.Add("sMemo", dt.Rows[i].Field<string>("sMemo"));
                        // Convert.ToString turns the numeric column into text so it fits the
                        // string dictionary.
                        tmpdic.Add("iPrnSortNo", Convert.ToString(dt.Rows[i]["iPrnSortNo"]));
                        listItem.Add(tmpdic);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetJZDSpecRepFieldList异常:" + ex.Message);
            }
            return listItem;
        }
        #endregion

        /// <summary>
        /// Each option list is built new on every call, so a caller can change its copy without
        /// affecting other callers.
        /// </summary>
        public static ObservableCollection<string> GetItemAlignment()
        {
            return new ObservableCollection<string> { "左对齐", "右对齐", "中间对齐" };
        }

        public static ObservableCollection<string> GetItemOverWidth()
        {
            return new ObservableCollection<string> { "截断左边", "截断右边", "自动换行" };
        }

        public static ObservableCollection<string> GetItemRepPortType()
        {
            return new ObservableCollection<string> { "网口", "驱动" };
        }


        public static ObservableCollection<string> GetItemRepBeiShu()
        {
            return new ObservableCollection<string> { "倍高", "标准", "倍高倍宽", "2倍高2倍宽" };
        }
        #region 分区行数操作

        //获取打印格式名称的最大打印行数
        public static int GetPrnMaxSortNo(string sRepName)
        {
            // Counts all rows of the layout in the current store, across every area; returns 0 on
            // failure.
            var iResult = 0;
            try
            {
                var sql = "select count(*) from t_print_item_set where sRepName = '" + EscapeSqlText(sRepName) + "' and sStoreid = " +
                          CommBusiness.systemParam.sid;
                iResult = DbHelper.execSqlInt(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrnMaxSortNo异常:" + ex.Message);
                return 0;
            }
            return iResult;
        }

        //获取打印格式名称的表头区域打印行数
        public static int GetPrnMaxHeadAreaNo(string sRepName)
        {
            var iResult = 0;
            try
            {
                // Counts the rows of the header area (iAreasort 1).
                var sql = "select count(*) from t_print_item_set where iAreasort = 1 and sRepName = '" + EscapeSqlText(sRepName) +
                          "' and sStoreid = " + CommBusiness.systemParam.sid;
                iResult = DbHelper.execSqlInt(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrnMaxHeadAreaNo异常:" + ex.Message);
                return 0;
            }
            return iResult;
        }

        //获取打印格式名称的表身区域打印行数
        public static int GetPrnMaxMiddleAreaNo(string sRepName)
        {
            var iResult = 0;
            try
            {
                // Unlike its neighbours this takes the highest sort number in the body area rather
                // than a count; after PrnAllItemOrder the two are equal, since numbering runs
                // 1..n.
                var sql = "select max(iPrnSortNo) from t_print_item_set where iAreasort = 2 and sRepName = '" + EscapeSqlText(sRepName) +
                          "' and sStoreid = " + CommBusiness.systemParam.sid;
                iResult = DbHelper.execSqlInt(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrnMaxMiddleAreaNo异常:" + ex.Message);
                return 0;
            }
            return iResult;
        }

        //获取打印格式名称的表尾区域打印行数
        public static int GetPrnMaxEndAreaNo(string sRepName)
        {
            var iResult = 0;
            try
            {
                // Counts the rows of the footer area (iAreasort 3).
                var sql = "select count(*) from t_print_item_set where iAreasort = 3 and sRepName = '" + EscapeSqlText(sRepName) +
                          "' and sStoreid = " + CommBusiness.systemParam.sid;
                iResult = DbHelper.execSqlInt(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrnMaxMiddleAreaNo异常:" + ex.Message);
                return 0;
            }
            return iResult;
        }

        //获取打印格式名称的表身区域打印行数
        public static int GetPrnMiddleNums(string sRepName)
        {
            var iResult = 0;
            try
            {
                // Counts body rows but leaves out the item named 列表头.
                var sql = "select count(*) from t_print_item_set where iAreasort = 2 and sItemName <> '列表头' and sRepName = '" +
                          EscapeSqlText(sRepName) + "' and sStoreid = " + CommBusiness.systemParam.sid;
                iResult = DbHelper.execSqlInt(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrnMiddleNums异常:" + ex.Message);
                return 0;
            }
            return iResult;
        }
        #endregion

        //获取当前配置格式的计量单位
        public static int GetPrnUserRepType(string sRepName)
        {
            // Returns 1, not 0, when the query fails.
            var iResult = 0;
            try
            {
                //取第一项目的标识
                var sql = "Select  iPrnType from t_print_item_set where sRepName = '" + EscapeSqlText(sRepName) + "' and sStoreid = " +CommBusiness.systemParam.sid+ "  and iPrnSortNo = 1 limit 0,1 ";
                iResult = DbHelper.execSqlInt(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrnUserRepType异常:" + ex.Message);
                return 1;
            }
            return iResult;
        }

        public static PrnItemSet LoadPrnSpecItemSet(string sRepName, string sMemo)
        {
            // Stays null only if the failure happens before the object below is created.
            PrnItemSet TmpSelItem = null;
            try
            {
                var sql = "select * from t_print_item_set where sRepName = '" + EscapeSqlText(sRepName) + "' and  sMemo = '" + EscapeSqlText(sMemo) + "' and sStoreid = "+CommBusiness.systemParam.sid.ToString();

                // A blank item is returned when no row matches, or when the query itself fails.
                TmpSelItem = new PrnItemSet();

                // If several rows match, the last one read wins.
                foreach (var tmpitem in DbHelper.ExecuteList<PrnItemSet>(sql))
                {
                    TmpSelItem = tmpitem;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("LoadPrnSpecItem异常:" + ex.Message);
            }
            return TmpSelItem;
        }

        //长度MM换算为Pixes
        public static double MillimetersToPixelsWidth(double length)
        {

            // Divides by 25.4 mm per inch after scaling by the horizontal DPI, e.g. 80 mm at 96
            // DPI gives 80 × 96 / 25.4 ≈ 302.36 pixels.
            return length * CommBusiness.GlobaldpiX / 25.4;
        }

        //字体换算为像素 (12,9) (22,14)
        public static double GetWidthPixesByFont(int actItemWidth, int actFontNo, int actBold)
        {
           // Measures a run of actItemWidth letters A in 宋体 at size actFontNo, bold only when
           // actBold is 1; a width of 0 measures an empty string.
           double dPixes = 1;

            string sDisplayString = "";
            for (var i = 0; i < actItemWidth; i++)
            {
                sDisplayString = sDisplayString + "A";
            }
            // A default FontStretch is passed because the helper requires one.
            var fontstretch = new FontStretch();

            if (actBold == 1)
            {
                dPixes = GetTextDisplayWidthHelper.GetTextDisplayWidth(sDisplayString, new FontFamily("宋体"),
                                                  System.Windows.FontStyles.Normal,
                                                  FontWeights.Bold,
                                                  fontstretch,
                                                 (double)actFontNo);
            }
            else
            {

                dPixes = GetTextDisplayWidthHelper.GetTextDisplayWidth(sDisplayString, new FontFamily("宋体"),
                                               System.Windows.FontStyles.Normal,
                                               FontWeights.Normal,
                                               fontstretch,
                                               (double)actFontNo);
            }
            return dPixes;

        }

        public static double GetHeightPixesByFont(int actItemLines, int actFontNo)
        {
            // Builds actItemLines lines of "AA" and measures their height with GDI+ using 宋体 at
            // actFontNo points.
            double dPixes = 1;
            string sDisplayString = "";
            for (var i = 0; i < actItemLines; i++)
            {
                sDisplayString = sDisplayString + "AA" + "\r\n";
            }
            // The Panel only supplies a window handle so a Graphics object can be created for
            // measuring.
            var formTmp = new Panel();
            var g = Graphics.FromHwnd(formTmp.Handle);
            dPixes = g.MeasureString(sDisplayString, new Font("宋体", actFontNo)).Height;
            // The Graphics object is disposed right after the one measurement.
            g.Dispose();
            
            return dPixes;
        }


        /// <summary>
        /// 计算应打印的宽度:actItemWidth的一半 乘以 字体点数换算的毫米数(点数*25.4/72) 再乘以 6.3
        /// </summary>
        /// <param name="actItemWidth"></param>
        /// <param name="actFontNo"></param>
        /// <returns></returns>
        public static double GetPrnItemWidth(int actItemWidth, int actFontNo)
        {
            double dPrintHeight = 1;
            double dOneInch = 1;
            // Converts the font size from points to millimetres at 72 points per inch, e.g. 9 pt
            // gives 9 × 25.4 / 72 = 3.175.
            dOneInch = actFontNo * 25.4 / 72;

            // Dividing by 2.0 keeps odd widths exact; width 10 at 9 pt gives 5 × 3.175 × 6.3 ≈
            // 100.01.
            dPrintHeight = actItemWidth / 2.0 * dOneInch * 6.3;
            return dPrintHeight;
        }

        /// <summary>
        /// 计算应打印的高度:actItemLines 乘以 字体点数换算的毫米数(点数*25.4/72) 再乘以 5.3
        /// </summary>
        /// <param name="actItemLines"></param>
        /// <param name="actFontNo"></param>
        /// <returns></returns>
        public static double GetPrnItemHeight(int actItemLines, int actFontNo)
        {
            double dPrintHeight = 1;
            double dOneInch = 1;
            dOneInch = actFontNo * 25.4 / 72;

            // E.g. 2 lines at 9 pt give 2 × 3.175 × 5.3 ≈ 33.66.
            dPrintHeight = actItemLines * dOneInch * 5.3;
            return dPrintHeight;
        }

        /// <summary>
        ///     字符串的按宽度(宽度按字节计数)截取(保留左边的字符)工作--刚开始的汉字字符只需要保留realLength一半的长度
        /// </summary>
        /// <param name="str">需要截取的字符串</param>
        /// <param name="length">需要截取的长度</param>
        /// <returns></returns>
        public static string cutLeftSubstring(string str, int length)
        {
            //判断如果字符串为空，或这字符串的长度小于0的处理方式
            if (str == null || str.Length == 0 || length < 0)
            {
                // Null, empty text or a negative length all give an empty string; a length of 0
                // also ends up empty because the loop below never runs.
                return "";
            }
            //将字符串转换为Unicode类型的字节数组
            var b = Encoding.Unicode.GetBytes(str);
            //对相差的实际长度的计数变量初始化
            var realLength = 0;
            //对开始截取的游标进行初始化
            var i = 0;
            //开始循环得到需要截掉字符串的长度
            for (; i < b.GetLength(0) && realLength < length; i++)
            {

                //偶数位置，如0、2、4等，为UCS2编码中两个字节的第一个字节
                if (i % 2 == 0)
                {
                    //实际长度加一
                    realLength++;
                }
                else
                {
                    //奇数位置，如1、3、5等，为UCS2编码中两个字节的第二个字节（这种情况需要实际长度多算一个长度）
                    if (b[i] > 0)
                    {
                        // Encoding.Unicode is little-endian UTF-16, so a nonzero second byte marks
                        // a character at or above U+0100, such as a Chinese character, which
                        // counts as width 2 while ASCII counts as 1.
                        realLength++;
                    }
                }
            }
            //当开始截取的游标对2求余数为1的时候，那么该开始游标后面的一个游标需要减1，因为这个时候会将一个无辜的字节（就是该开始游标的字节）截掉，这个是由Unicode的特点决定的
            if (i % 2 == 1)
            {
                // An odd stop means only the low byte of a character was counted; a wide character
                // is dropped (i--), a narrow one is kept whole (i++). For "a中b" with length 2 the
                // loop stops at byte 3, whose value is nonzero, so only "a" is returned.
                if (b[i] > 0)
                {
                    i--;
                }
                else
                {
                    i++;
                }
            }
            //将字符数组从开始游标到最后返回为string
            return Encoding.Unicode.GetString(b, 0, i);
        }

      /// <summary>
        /// 标签打印调用函数:逻辑中用到了PrnItemSet的内容项的名称
      /// </summary>
      /// <param name="PrnSelItem">标签打印格式对象</param>
      /// <param name="sRepName">标签打印格式名称</param>
        public static void LoadPrnBQDItem(PrnBQDItem PrnSelItem, string sRepName)
        {
            try
            {
                // Every public property is first reset to the string "0"; this needs each property
                // to be a writable string, otherwise SetValue throws, the catch logs it and the
                // remaining properties and rows are left untouched.
                var pArry = PrnSelItem.GetType().GetProperties();

                for (var ipa = 0; ipa < pArry.Length; ipa++)
                {
                    pArry[ipa].SetValue(PrnSelItem, "0", null);
                }


                // Reads the label (kind 4) rows of this layout in the current store.
                var sql = "select * from t_print_item_set where sRepName = '" + EscapeSqlText(sRepName) + "' and iRepType = 4  and sStoreid = " + CommBusiness.systemParam.sid.ToString();
                foreach (
                    var tmp in
                        DbHelper.ExecuteList<PrnItemSet>(sql))
                {
                    // The property name is sMemo without its first three characters, e.g. xyzName
                    // selects Name; an sMemo shorter than three characters throws and ends the
                    // loading.
                    var pinfo = PrnSelItem.GetType().GetProperty(tmp.sMemo.Substring(3));
                    if (pinfo != null)
                    {
                        // Items found in the layout are marked "1", so after loading each property
                        // reads "1" if the layout contains it and "0" if not.
                        pinfo.SetValue(PrnSelItem, "1", null);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("LoadPrnByDB异常:"+ex.Message);
            }
        }
    }
}
