using System;
using System.Data;
using System.IO;
using Models.DBModels;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// DataTable/DataSet 写成 .xls (NPOI)
    /// </summary>
    public static class ExcelRender
    {
        /// <summary>
        /// 一个表写成一个工作表: 首行列名, 其后每行数据
        /// </summary>
        public static void RenderToExcel(DataTable dt, string path)
        {
            HSSFWorkbook workbook = new HSSFWorkbook();
            RenderSheet(workbook, dt);
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fs);
            }
        }

        /// <summary>
        /// 数据集的每个表写成一个工作表
        /// </summary>
        public static BusunessResult RenderToExcelFile(DataSet ds, string path, int typeCount)
        {
            try
            {
                HSSFWorkbook workbook = new HSSFWorkbook();
                foreach (DataTable dt in ds.Tables)
                    RenderSheet(workbook, dt);
                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    workbook.Write(fs);
                }
                return new BusunessResult(true, "");
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("导出Excel异常:" + ex.ToString());
                return new BusunessResult(false, ex.Message);
            }
        }

        private static void RenderSheet(HSSFWorkbook workbook, DataTable dt)
        {
            ISheet sheet = string.IsNullOrEmpty(dt.TableName) ? workbook.CreateSheet() : workbook.CreateSheet(dt.TableName);
            IRow header = sheet.CreateRow(0);
            for (int c = 0; c < dt.Columns.Count; c++)
                header.CreateCell(c).SetCellValue(dt.Columns[c].ColumnName);
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                IRow row = sheet.CreateRow(r + 1);
                for (int c = 0; c < dt.Columns.Count; c++)
                {
                    object value = dt.Rows[r][c];
                    ICell cell = row.CreateCell(c);
                    if (value is int || value is long || value is short || value is decimal || value is double || value is float)
                        cell.SetCellValue(Convert.ToDouble(value));
                    else
                        cell.SetCellValue(value == DBNull.Value ? "" : value.ToString());
                }
            }
        }
    }
}
