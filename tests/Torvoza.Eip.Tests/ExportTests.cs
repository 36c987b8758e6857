/*
 * Tests of 导出: a third rule C003 with no quantities is inserted, and C002 is deleted in the grid
 * without saving. The workbook is then saved through the file dialog to a temporary path and read
 * back with NPOI. Each remaining rule gives one row per size with a quantity, and the export is
 * logged as 竖排导出.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace Torvoza.Eip.Tests
{
    public class ExportTests : FormTest
    {
        [Fact]
        public void ExportWritesARowForEachSizeOfARuleWithAQuantityAndNoneForADeletedRule()
        {
            Sql("INSERT INTO sortingbypartrulesdetail (\"Customer_ID\", \"Brand\", \"Category\", \"Size_Class\") VALUES ('C003', 'TV', 'T恤', '上衣')");
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xls");
            Open();
            Click("编辑");
            Delete(1);

            Click("导出", dialog =>
            {
                // The dialog suggests 分货规则.xls, and replacing that text with the temporary path
                // makes Save write there.
                All(dialog).OfType<ComboBox>().First(c => c.Text == "分货规则.xls").Text = file;
                Press(dialog, "Save");
            });

            using (FileStream stream = File.OpenRead(file))
            {
                ISheet sheet = new HSSFWorkbook(stream).GetSheetAt(0);
                // C001 has quantities in S1, S2 and S4. C003, which has none, and the deleted C002
                // give no rows.
                Assert.Equal(new[]
                {
                    "店铺编号 店铺简称 品牌 类别 尺码类别 尺码 数量",
                    "C001 北京西单店 TV T恤 上衣 S1 1", "C001 北京西单店 TV T恤 上衣 S2 2", "C001 北京西单店 TV T恤 上衣 S4 1",
                }, Enumerable.Range(0, sheet.LastRowNum + 1).Select(i => string.Join(" ", sheet.GetRow(i).Cells.Select(c => c.StringCellValue))));
            }
            Assert.Equal("竖排导出", Sql("SELECT \"Operation\" FROM operatelog").Rows[0][0]);
        }
    }
}
