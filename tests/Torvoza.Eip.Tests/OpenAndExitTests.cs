/*
 * Tests of the form as opened: the rules it loads, its columns and their headers, the combo-box
 * lists, the toolbar's order and state, the items a user's rights allow, and 退出. Each test starts
 * from the sample data signed in as admin, unless it names another user.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Torvoza.Eip.Tests
{
    public class OpenAndExitTests : FormTest
    {
        [Fact]
        public void TheFormListsTheStoredRulesWithCaptionsDictionariesAndTheToolbar()
        {
            Open();

            // The first six fields are the store, its abbreviation, brand, category, size class
            // and S1.
            Assert.Equal(new[] { "C001 北京西单店 TV T恤 上衣 1", "C002 上海南京路店 TZ 裤子 裤码 3" },
                Rules.Rows.Cast<System.Data.DataRow>().Select(r => string.Join(" ", r.ItemArray.Take(6))));
            // Only visible columns are listed. The size headers S, M, L, XL belong to the first
            // row's 上衣 class.
            Assert.Equal(new[] { "店铺编号", "店铺简称", "品牌", "类别", "尺码类别", "S", "M", "L", "XL" },
                Grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText));
            // C001 has no S3 quantity, and the cell shows blank.
            Assert.Equal("", Grid["S3", 0].FormattedValue);
            Assert.Equal(new object[] { "TV", "TZ" }, ((DataGridViewComboBoxColumn)Grid.Columns["Brand"]).Items.Cast<object>());
            Assert.Equal(new object[] { "T恤", "裤子" }, ((DataGridViewComboBoxColumn)Grid.Columns["Category"]).Items.Cast<object>());
            Assert.Equal(2, ((System.Data.DataTable)((DataGridViewComboBoxColumn)Grid.Columns["Size_Class"]).DataSource).Rows.Count);
            // Separators appear as "|" and the "&" of each access key is removed.
            Assert.Equal("编辑(E) | 保存(S) 取消(C) | 导入(I) 导出(O) | 退出(X)",
                string.Join(" ", Item("编辑").Owner.Items.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "|" : i.Text.Replace("&", ""))));
            Assert.True(Item("编辑").Enabled);
            // Browsing enables 编辑 and disables 保存 and 导入.
            Assert.False(Item("保存").Enabled || Item("导入").Enabled);

            Focus(1, "Customer_ID");
            // Focusing C002 switches the size headers to its 裤码 class.
            Assert.Equal(new[] { "28", "29", "30" }, new[] { "S1", "S2", "S3" }.Select(f => Grid.Columns[f].HeaderText));
        }

        [Fact]
        public void AUserSeesOnlyTheItemsHeHasTheRightTo()
        {
            // clerk has only the Export right.
            Sql("INSERT INTO userright VALUES ('clerk', 'SortingByPartRulesDetail', 'Export')");
            Open("clerk");

            // Only 导出 and 退出 stay available, so 退出 needs no right.
            Assert.Equal(new[] { "导出(O)", "退出(X)" },
                Item("编辑").Owner.Items.Cast<ToolStripItem>().Where(i => i.Available && !(i is ToolStripSeparator)).Select(i => i.Text.Replace("&", "")));
        }

        [Fact]
        public void ExitClosesTheForm()
        {
            Open();

            Click("退出");

            // Closing the form through 退出 also disposes it.
            Assert.True(Form.IsDisposed);
        }
    }
}
