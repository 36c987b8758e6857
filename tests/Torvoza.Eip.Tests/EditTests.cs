/*
 * Tests of editing rules: each test opens the form on the sample data, switches to editing with 编辑
 * and works the grid through the harness's Type, Focus and Delete, as a user would. Each then
 * checks the grid, the toolbar state, the rows stored in the database and the operation log.
 * Messages from modal windows come back from Click and Answer, so a refused value or a missing
 * confirmation shows up as a different list of strings.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Torvoza.Eip.Tests
{
    public class EditTests : FormTest
    {
        private static string Stored()
        {
            // Fields are joined by spaces and rows by "; ", ordered by Customer_ID. A DBNull field
            // joins as empty text, so an empty table gives "".
            return string.Join("; ", Sql("SELECT \"Customer_ID\", \"Brand\", \"Category\", \"Size_Class\", \"S1\", \"S2\", \"Modifier\" FROM sortingbypartrulesdetail ORDER BY 1")
                .Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
        }

        [Fact]
        public void ARuleEnteredWhileEditingIsSaved()
        {
            Open();
            Click("编辑");
            // Editing enables 保存 and 导入 and disables 编辑.
            Assert.True(Item("保存").Enabled && Item("导入").Enabled && !Item("编辑").Enabled);

            // Index 2 is the empty row below the two sample rules.
            Type(2, "Customer_ID", "C003");
            Type(2, "Brand", "TZ");
            Type(2, "Category", "裤子");
            Type(2, "Size_Class", "裤码");
            Type(2, "S1", "4");
            // Leaving S1 posts the typed values. The store abbreviation is then looked up from
            // C003, and the size headers follow the row's 裤码 class: 28, 29, 30.
            Focus(2, "S2");
            Assert.Equal("广州天河店", Rules.Rows[2]["CustomerAbbrev"]);
            Assert.Equal(new[] { "28", "29", "30" }, new[] { "S1", "S2", "S3" }.Select(f => Grid.Columns[f].HeaderText));

            Assert.Equal(new[] { "保存成功！" }, Click("保存"));
            // The new rule is stored with S2 as 0 and the signed-in user admin as Modifier.
            Assert.Equal("C001 TV T恤 上衣 1 2 admin; C002 TZ 裤子 裤码 3 0 admin; C003 TZ 裤子 裤码 4 0 admin", Stored());
            Assert.Equal(3, Grid.Rows.Count);
            Assert.True(Item("编辑").Enabled && !Item("保存").Enabled);
            // The save is logged under the user ID.
            Assert.Equal("保存", Sql("SELECT \"Operation\" FROM operatelog WHERE \"UserID\" = 'admin'").Rows[0][0]);
        }

        [Fact]
        public void AnEmptyGridGetsAFirstRowAndRowsWithoutAStoreAreNotSaved()
        {
            Sql("DELETE FROM sortingbypartrulesdetail");
            Open();
            Click("编辑");
            // Even with no rules, editing offers one row to type into.
            Assert.Equal(1, Grid.Rows.Count);

            Type(0, "Brand", "TV");
            Click("保存");

            // A row with a Brand but no Customer_ID is dropped on save, so nothing is stored.
            Assert.Equal("", Stored());
        }

        [Fact]
        public void AnUnknownStoreIsRefused()
        {
            Open();
            Click("编辑");

            Type(2, "Customer_ID", "C999");
            // C999 is not a known store, so leaving the cell shows the message.
            Assert.Equal(new[] { "该店铺编号有误，请检查！" }, Answer(() => Focus(2, "Brand")));

            // Focus stays on Customer_ID and no abbreviation is filled in.
            Assert.Equal("Customer_ID", Grid.CurrentCell.OwningColumn.Name);
            Assert.Equal(System.DBNull.Value, Rules.Rows[2]["CustomerAbbrev"]);
        }

        [Fact]
        public void ASecondRowWithTheSameKeysIsRefusedWithTheRowOfTheFirst()
        {
            Open();
            Click("编辑");
            Type(2, "Customer_ID", "C002");
            Type(2, "Brand", "TZ");
            Type(2, "Category", "裤子");
            Type(2, "Size_Class", "裤码");

            // Row 2 now has the same four keys as the C002 rule at index 1. The message gives that
            // rule's one-based row, 2, and focus stays on row 2.
            Assert.Equal(new[] { "店铺编号、品牌、类别、尺码类别存在重复行2，请检查！" }, Answer(() => Focus(0, "Brand")));
            Assert.Equal(2, Grid.CurrentCell.RowIndex);
        }

        [Fact]
        public void CancelUndoesTheEdits()
        {
            Open();
            Click("编辑");
            Type(0, "S1", "9");
            // Moving to row 1 posts the 9.
            Focus(1, "S1");

            Click("取消");

            // 取消 restores the stored 1 and the two stored rows, and the toolbar returns to
            // browsing.
            Assert.Equal(1, Rules.Rows[0]["S1"]);
            Assert.Equal(2, Grid.Rows.Count);
            Assert.True(Item("编辑").Enabled && !Item("保存").Enabled);
        }

        [Fact]
        public void ARowIsDeletedOnlyWhenTheUserSaysYes()
        {
            Open();
            Click("编辑");

            Delete(1, "No");
            // Answering No keeps the two rules and the empty row; Yes removes C002, and saving
            // leaves only C001.
            Assert.Equal(3, Grid.Rows.Count);
            Delete(1);
            Assert.Equal(2, Grid.Rows.Count);
            Click("保存");

            Assert.Equal("C001 TV T恤 上衣 1 2 admin", Stored());
        }
    }
}
