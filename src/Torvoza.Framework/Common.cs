/*
 * Helpers shared by the forms. They show messages, write operate-log rows, read an imported Excel
 * or text file into a DataTable whose first row names the columns, set grid captions, find
 * duplicate grid rows and hide toolbar items by the user's rights. Database work goes through
 * Database with @p parameters, using GlobalObject.UserID as the user. Both file readers end in
 * ToTable, so both formats get the same trimming and blank-row rules.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using NPOI.SS.UserModel;
using Torvoza.Controls;
using Torvoza.Core;
using Torvoza.Fgs.Agent;

namespace Torvoza.Common
{
    public static class BusinessCommon
    {
        public static void ShowMessage(string text, string caption)
        {
            XtraMessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>A row in the operate log with the signed-in user and the time.</summary>
        public static void RecordOperateLogData(int type, string fileName, string moduleName, string operation, string param1, string param2)
        {
            // The arguments fill @p0..@p6 in order, and OperateTime is the server's now().
            Database.Execute("INSERT INTO operatelog (\"UserID\", \"OperateTime\", \"Type\", \"FileName\", \"ModuleName\", \"Operation\", \"Param1\", \"Param2\")" +
                " VALUES (@p0, now(), @p1, @p2, @p3, @p4, @p5, @p6)", GlobalObject.UserID, type, fileName, moduleName, operation, param1, param2);
        }

        /// <summary>The first sheet of an .xls or .xlsx file: the first row holds the column names, the rest are the rows.</summary>
        public static DataTable GetSheetData(string fileName, string formatString)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                // WorkbookFactory tells .xls from .xlsx by the stream's content.
                ISheet sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                // DataFormatter gives each cell's text as it is displayed, so numbers and dates
                // arrive as formatted strings, and a missing cell gives "".
                var formatter = new DataFormatter();
                var rows = new List<string[]>();
                for (int i = sheet.FirstRowNum; i <= sheet.LastRowNum; i++)
                {
                    IRow row = sheet.GetRow(i);
                    // Rows that were never written come back null and are skipped, so gaps between
                    // rows vanish.
                    if (row != null)
                        rows.Add(Enumerable.Range(0, Math.Max((int)row.LastCellNum, 0)).Select(j => formatter.FormatCellValue(row.GetCell(j))).ToArray());
                }
                return ToTable(rows);
            }
        }

        /// <summary>A text file whose columns are split by the separator: the first line holds the column names, the rest are the rows.</summary>
        public static DataTable GetTxtData(string fileName, string separator)
        {
            // The split uses the exact separator with no quoting and keeps empty fields, so "a,,b"
            // with "," gives three values.
            return ToTable(File.ReadAllLines(fileName).Select(line => line.Split(new[] { separator }, StringSplitOptions.None)).ToList());
        }

        private static DataTable ToTable(List<string[]> rows)
        {
            var table = new DataTable();
            // An empty source gives a table with no columns.
            if (rows.Count == 0)
                return table;
            foreach (string name in rows[0])
                table.Columns.Add(name.Trim());
            foreach (string[] values in rows.Skip(1))
            {
                // Cells beyond the header's width are dropped, and a shorter row leaves its last
                // columns at their defaults.
                string[] cells = values.Take(table.Columns.Count).Select(v => v.Trim()).ToArray();
                // A row whose kept cells are all blank, such as a trailing empty line, is not
                // added.
                if (cells.Any(v => v != ""))
                    table.Rows.Add(cells);
            }
            return table;
        }

        /// <summary>The caption of S(i+1) becomes sizes[i]; with hideEmpty, a column without a size is hidden.</summary>
        public static void SetGridViewSizeFieldCaption(GridView view, string[] sizes, int maxSizeCount, bool hideEmpty)
        {
            // sizes needs at least maxSizeCount entries wherever a column exists. For example,
            // {"XS","S",""} with hideEmpty hides S3.
            for (int i = 0; i < maxSizeCount; i++)
            {
                GridColumn column = view.Columns.ColumnByFieldName("S" + (i + 1));
                if (column == null)
                    continue;
                column.Caption = sizes[i];
                if (hideEmpty)
                    column.Visible = !string.IsNullOrEmpty(sizes[i]);
            }
        }
    }

    public static class GenericCommon
    {
        public static void GridViewSetCaption(GridView view, string module, string[] fields, string[] captions)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                GridColumn column = view.Columns.ColumnByFieldName(fields[i]);
                if (column != null)
                    column.Caption = captions[i];
            }
        }

        /// <summary>The index of the first row other than the focused one that holds these values in these fields, else -1.</summary>
        public static int GridViewCheckRecordExist(string[] fields, object[] values, GridView view)
        {
            // Values are compared as strings, so 5 matches "5" and null matches "". Skipping the
            // focused row keeps the row being edited from matching itself. With no fields, the
            // first row that is not focused matches.
            for (int row = 0; row < view.RowCount; row++)
            {
                if (row != view.FocusedRowHandle && fields.Select((f, i) =>
                        ConvertService.ConvertToString(view.GetRowCellValue(row, f)) == ConvertService.ConvertToString(values[i])).All(same => same))
                    return row;
            }
            return -1;
        }
    }

    public static class AccessRightManager
    {
        /// <summary>
        /// Exit has no entry, so SetAccessRight never hides it. Edit, Save and Cancel all need
        /// Modify.
        /// </summary>
        private static readonly Dictionary<ToolbarItems, string> Rights = new Dictionary<ToolbarItems, string>
        {
            { ToolbarItems.Edit, "Modify" },
            { ToolbarItems.Save, "Modify" },
            { ToolbarItems.Cancel, "Modify" },
            { ToolbarItems.ImportItem, "AddNew" },
            { ToolbarItems.ExportItems, "Export" },
        };

        /// <summary>Hides each toolbar item whose right the signed-in user lacks; 退出 is always there.</summary>
        public static void SetAccessRight(ToolbarManager toolbarManager, string module)
        {
            // Each entry runs its own rights query, and items that are not on the toolbar are
            // passed over.
            foreach (KeyValuePair<ToolbarItems, string> right in Rights)
            {
                BarItem item = toolbarManager.GetBarItem(right.Key);
                if (item != null && !IsHaveRight(module, right.Value))
                    item.Visibility = BarItemVisibility.Never;
            }
        }

        public static bool IsHaveRight(string module, string right)
        {
            // Any matching row grants the right, and module and right must match exactly.
            return Database.Query("SELECT 1 FROM userright WHERE \"UserID\" = @p0 AND \"Module\" = @p1 AND \"Right\" = @p2",
                GlobalObject.UserID, module, right).Tables[0].Rows.Count > 0;
        }
    }
}
