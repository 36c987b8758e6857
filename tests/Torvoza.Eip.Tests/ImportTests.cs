/*
 * Tests of 导入: each test opens the form, enters editing, may delete a row and then fills the
 * import dialog with a file, a separator and 覆盖 or 追加 before pressing 确定. The table shown in the
 * error window, if one opens, is kept in errors. Grid then summarizes the rules that the import
 * left in the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace Torvoza.Eip.Tests
{
    public class ImportTests : FormTest
    {
        /// <summary>
        /// Set by Import's second answer, which runs only when a second modal window opens.
        /// </summary>
        private DataTable errors;

        private static string TextFile(params string[] lines)
        {
            // The file is left in the temporary folder.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            File.WriteAllLines(file, lines);
            return file;
        }

        /// <summary>编辑, then 导入 of the file with these choices; the error window's rows are kept. Returns what the windows said.</summary>
        private List<string> Import(string file, string separator = "Tab", bool overwrite = false, int deleted = -1)
        {
            Open();
            Click("编辑");
            // The default of -1 deletes nothing.
            if (deleted >= 0)
                Delete(deleted);
            // The first answer fills the import dialog, and the second keeps the error window's
            // table and closes it. Any later window, such as the success message, is closed by
            // Answer.
            return Click("导入", dialog =>
            {
                All(dialog).OfType<TextBox>().Single().Text = file;
                All(dialog).OfType<ComboBox>().Single().SelectedItem = separator;
                All(dialog).OfType<RadioButton>().Single(r => r.Text == (overwrite ? "覆盖" : "追加")).Checked = true;
                Press(dialog, "确定");
            }, window =>
            {
                errors = All(window).OfType<DataGridView>().SingleOrDefault()?.DataSource as DataTable;
                window.Close();
            });
        }

        private string Grid(string columns)
        {
            string[] fields = columns.Split(' ');
            // Rows whose Customer_ID is DBNull, such as the empty row for new input, are skipped.
            // A DBNull field shows as empty text, so "C003 广州天河店  5 6 " has blank S1 and S4.
            return string.Join("; ", Rules.Rows.Cast<DataRow>().Where(r => r["Customer_ID"] is string).Select(r => string.Join(" ", fields.Select(f => r[f]))));
        }

        [Fact]
        public void AnAppendedWorkbookIsMergedByRuleAndItsBadOrExistingRowsAreListed()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xls");
            var workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("sheet1");
            // After the header, the C003 M and L rows merge into one rule. The C001 row becomes a
            // new rule because C001 is deleted first. The C002 28 row is listed as already
            // existing, and its 29 row's 4 fills S2. The last five rows each fail one check.
            string[][] rows =
            {
                new[] { "店铺编号", "品牌", "类别", "尺码类别", "尺码", "数量" },
                new[] { "C003", "TV", "T恤", "上衣", "M", "5" },
                new[] { "C003", "TV", "T恤", "上衣", "L", "6" },
                new[] { "C001", "TV", "T恤", "上衣", "L", "7" },
                new[] { "C002", "TZ", "裤子", "裤码", "28", "3" },
                new[] { "C002", "TZ", "裤子", "裤码", "29", "4" },
                new[] { "", "TV", "T恤", "上衣", "L", "7" },
                new[] { "C003", "TV", "T恤", "童装", "M", "1" },
                new[] { "C003", "TV", "鞋", "上衣", "M", "1" },
                new[] { "C003", "XX", "T恤", "上衣", "M", "1" },
                new[] { "C002", "TV", "T恤", "上衣", "XXL", "1" },
            };
            for (int i = 0; i < rows.Length; i++)
            {
                IRow row = sheet.CreateRow(i);
                for (int j = 0; j < rows[i].Length; j++)
                    row.CreateCell(j).SetCellValue(rows[i][j]);
            }
            // Makes the first quantity a numeric cell, so both numeric and text cells are read.
            sheet.GetRow(1).GetCell(5).SetCellValue(5);
            using (FileStream stream = File.Create(file))
                workbook.Write(stream);

            // The windows are the import dialog, the error window and the success message.
            Assert.Equal(new[] { "导入", "导入错误信息", "导入成功！\r\n" }, Import(file, deleted: 0));

            // The new rules follow C002 in file order, and the T恤 上衣 sizes map S, M, L, XL to S1
            // to S4.
            Assert.Equal("C002 上海南京路店 3 4 2 0; C003 广州天河店  5 6 ; C001 北京西单店   7 ", Grid("Customer_ID CustomerAbbrev S1 S2 S3 S4"));
            Assert.Equal(new[] { "该分货规则已存在", "店铺编号不能为空", "尺码类别不存在", "类别不存在", "品牌不存在", "尺码不存在" },
                errors.Rows.Cast<DataRow>().Select(r => r["错误信息"]));
            Assert.Equal("导入", Sql("SELECT \"Operation\" FROM operatelog").Rows[0][0]);
        }

        [Fact]
        public void AnOverwritingTextFileReplacesTheRules()
        {
            // A comma-separated file with an extra 店铺简称 column, an empty last field and an empty
            // last line.
            string file = TextFile("店铺编号,品牌,类别,尺码类别,尺码,数量,店铺简称", "C003,TZ,裤子,裤码,29,8,", "");

            // Overwriting replaces both sample rules with the one C003 rule, and 29 lands in S2 of
            // 裤码.
            Assert.Equal(new[] { "导入", "导入成功！\r\n" }, Import(file, ",", true));

            Assert.Equal("C003 广州天河店 TZ 裤子 裤码 8", Grid("Customer_ID CustomerAbbrev Brand Category Size_Class S2"));
        }

        [Fact]
        public void AFileWithAMissingOrAnUnknownColumnIsRefused()
        {
            // The second window names the missing required columns, joined by commas.
            Assert.Equal("没有以下必填字段：\r\n尺码,数量", Import(TextFile("店铺编号\t品牌\t类别\t尺码类别", "C003\tTV\tT恤\t上衣"))[1]);
            // Import opens a new form, so the previous one is disposed first.
            Form.Dispose();
            Assert.Equal("以下字段不能识别：\r\n颜色", Import(TextFile("店铺编号\t品牌\t类别\t尺码类别\t尺码\t数量\t颜色", "C003\tTV\tT恤\t上衣\tM\t1\t红"))[1]);
            // Both refusals leave the sample rules unchanged.
            Assert.Equal("C001; C002", Grid("Customer_ID"));
        }
    }
}
