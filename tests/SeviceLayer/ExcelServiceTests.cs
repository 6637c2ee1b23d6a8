using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SeviceLayer.InterfaceService;
using Xunit;

namespace Tests.SeviceLayer
{
    public class ExcelServiceTests
    {
        [Fact]
        public void ExportedTableReadsBackWithHeaderAndRows()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("PLU");
            dt.Columns.Add("名称");
            dt.Columns.Add("单价", typeof(decimal));
            dt.Rows.Add("1", "苹果", 12.5m);
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xls");

            ExcelService.ExportExcel(dt, path);

            using (FileStream fs = File.OpenRead(path))
            {
                ISheet sheet = new HSSFWorkbook(fs).GetSheetAt(0);
                Assert.Equal("名称", sheet.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal("苹果", sheet.GetRow(1).GetCell(1).StringCellValue);
                Assert.Equal(12.5, sheet.GetRow(1).GetCell(2).NumericCellValue);
            }
        }
    }
}
