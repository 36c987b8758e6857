/*
 * Shows, edits, imports and exports a grid of distribution rules, keyed by store, brand, category
 * and size class, with one quantity column per size slot named S1, S2 and so on. On load the
 * toolbar is built, the rules are fetched with SortingByPartRulesDetail.SelectAll, and then the
 * brand, category and size-class editors are attached. Import reads a sheet or text file with one
 * line per size, checks each line against the size, category and brand dictionaries, and folds the
 * lines into one row per key before merging them into the grid's table. Export does the reverse,
 * writing one .xls row per non-zero size cell. dtCategory, dtBrand and ricbSize_Class are filled
 * by GetData, so import checks and size captions depend on Load having run it.
 */
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using Torvoza.Core;
using System;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Torvoza.Controls;
using Torvoza.Fgs.Agent;
using Torvoza.Common;
using DevExpress.XtraBars;
using System.Collections.Generic;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;

namespace Torvoza.Eip
{
    public class SortingByPartRulesDetailForm : FormBill
    {
        /// <summary>
        /// Category dictionary loaded by GetData from "Dictcategory". Import checks the category
        /// column against it only while it is non-null, so if loading fails, category checks are
        /// skipped.
        /// </summary>
        private DataTable dtCategory;
        /// <summary>
        /// Brand dictionary loaded by GetData from "DictBrand". Import uses it in the same way as
        /// dtCategory, skipping the brand check while it is null.
        /// </summary>
        private DataTable dtBrand;
        /// <summary>
        /// Module name passed as the module argument of every RecordOperateLogData call in this
        /// form.
        /// </summary>
        private const string ModuleName = "分货规则";
        /// <summary>
        /// Assembly name passed with ModuleName to each operation log entry.
        /// </summary>
        private const string FileName = "Torvoza.Eip.SortingByPartRulesDetail.dll";

        private Torvoza.Controls.DevGridControl dgSortingByPartRulesDetail;
        private Torvoza.Controls.DevGridView gvSortingByPartRulesDetail;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;

        public SortingByPartRulesDetailForm()
        {
            InitializeComponent();           
        }

        /// <summary>
        /// Created by BindSizeClass. Its DataSource is the per-size-class table that GetSizeClass
        /// reads to caption the S columns, and GetSizeClass does nothing while this is still null.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit ricbSize_Class = null;

        /// <summary>
        /// Created by ToolbarSetting. SetControlStatus dereferences it, so ToolbarSetting must run
        /// before the first status change.
        /// </summary>
        private ToolbarManager _BarManager = null;

        private int _MaxSizeCount = 0;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Hands InitToolbar two lists of toolbar items, then attaches this form's click handlers
        /// and localized captions. Access rights are applied after every handler and caption has
        /// been set.
        /// </summary>
        private void ToolbarSetting()
        {
            _BarManager = new ToolbarManager(barNavigation, imageList1, barStatus);

            _BarManager.InitToolbar(
                new ToolbarItems[]{             
                                    ToolbarItems.Edit,           
                                    ToolbarItems.Save,
                                    ToolbarItems.Cancel,
                                    ToolbarItems.ImportItem,
                                    ToolbarItems.ExportItems,
                                    ToolbarItems.Exit            
                },
                new ToolbarItems[]{ ToolbarItems.Save,
                                    ToolbarItems.ImportItem,
                                    ToolbarItems.Exit
                }
            );
            // Save, Cancel and Edit drive the form's edit state through SetControlStatus.
            _BarManager.GetBarItem(ToolbarItems.Save).ItemClick += new ItemClickEventHandler(ToolbarSave_Click);
            _BarManager.GetBarItem(ToolbarItems.Cancel).ItemClick += new ItemClickEventHandler(ToolbarCancel_Click);
            _BarManager.GetBarItem(ToolbarItems.Edit).ItemClick += new ItemClickEventHandler(ToolbarEdit_Click);

            _BarManager.GetBarItem(ToolbarItems.Edit).Caption = LanguageManager.GetLanguage("", "Eidt", "编辑(&E)");

            ((DevExpress.XtraBars.BarButtonItem)_BarManager.GetBarItem(ToolbarItems.ExportItems)).DropDownControl = null;            
            ((DevExpress.XtraBars.BarButtonItem)_BarManager.GetBarItem(ToolbarItems.ExportItems)).ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Default;
           
            // Clearing DropDownControl and setting ButtonStyle to Default turns Import and Export
            // into plain buttons, so a click raises ItemClick instead of opening a drop-down.
            _BarManager.GetBarItem(ToolbarItems.ImportItem).ItemClick += new ItemClickEventHandler(ToolbarImport_Click);
            ((DevExpress.XtraBars.BarButtonItem)_BarManager.GetBarItem(ToolbarItems.ImportItem)).DropDownControl = null;
            ((DevExpress.XtraBars.BarButtonItem)_BarManager.GetBarItem(ToolbarItems.ImportItem)).ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Default;

            _BarManager.GetBarItem(ToolbarItems.ExportItems).ItemClick += new ItemClickEventHandler(ToolbarItemsExport_Click);

            // Runs after all toolbar items exist so the rights check can act on each of them.
            AccessRightManager.SetAccessRight(_BarManager, "SortingByPartRulesDetail");
        }

        /// <summary>
        /// Flattens the grid into one row per store, brand, category, size class and size slot,
        /// then writes it as an .xls file. For example, a grid row with S1=0, S2=3 and S3=5 yields
        /// two rows: one with size "S2" and quantity 3, and one with size "S3" and quantity 5.
        /// Cancelling the save dialog returns before any work is done.
        /// </summary>
        private void ToolbarItemsExport_Click(object sender, ItemClickEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.FileName = "分货规则.xls";
            sfd.DefaultExt = "xls";
            sfd.Filter = "Excel files (*.xls)|*.xls|All files (*.*)|*.*";

            string fileName;
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                fileName = sfd.FileName;
            }
            else
            {
                return;
            }

            // Slots S1 through S{maxSize} are read, so the grid's table must contain each of those
            // columns.
            int maxSize = Generic.GetMaxSizeCount();
            DataTable dt = new DataTable();
            dt.Columns.Add("店铺编号");
            dt.Columns.Add("店铺简称");
            dt.Columns.Add("品牌");
            dt.Columns.Add("类别");
            dt.Columns.Add("尺码类别");
            dt.Columns.Add("尺码");
            dt.Columns.Add("数量");

            ((DataTable)dgSortingByPartRulesDetail.DataSource).Select().ToList().ForEach(r =>
            {
                for (int i = 1; i < maxSize + 1; i++)
                {
                    // Only quantities that convert to a positive integer are exported. Zeros,
                    // negatives and blank cells produce no row.
                    if (ConvertService.ConvertToInt(r["S" + i.ToString()]) > 0)
                    {
                        DataRow drNew = dt.NewRow();
                        drNew["店铺编号"] = ConvertService.ConvertToString(r["Customer_ID"]);
                        drNew["店铺简称"] = ConvertService.ConvertToString(r["CustomerAbbrev"]);
                        drNew["品牌"] = ConvertService.ConvertToString(r["Brand"]);
                        drNew["类别"] = ConvertService.ConvertToString(r["Category"]);
                        drNew["尺码类别"] = ConvertService.ConvertToString(r["Size_Class"]);

                        // The size cell holds the slot's column name, such as "S2", not the size
                        // label from the size dictionary.
                        drNew["尺码"] = "S" + i.ToString();
                        drNew["数量"] = ConvertService.ConvertToString(r["S" + i.ToString()]);
                        dt.Rows.Add(drNew);
                    }
                }
            });


            // The whole workbook is built in memory first, so the target file is created only
            // after the sheet is complete.
            MemoryStream ms = new MemoryStream();
            // Disposes the temporary export table once its rows are in the sheet.
            using (dt)
            {
                // HSSFWorkbook writes the binary .xls format, which matches the dialog's default
                // extension.
                IWorkbook workbook = new HSSFWorkbook();

                ISheet sheet = workbook.CreateSheet("sheet1");

                //create header
                IRow header = sheet.CreateRow(0);
                // Header cells use the column captions, which equal the column names because no
                // captions were set.
                foreach (DataColumn column in dt.Columns)
                    header.CreateCell(column.Ordinal).SetCellValue(column.Caption);


                // Data starts at sheet row 1, below the header. Every cell is written as a string,
                // so quantities arrive in the file as text.
                int index = 1;
                foreach (DataRow row in dt.Rows)
                {
                    IRow dataRow = sheet.CreateRow(index);

                    foreach (DataColumn column in dt.Columns)
                    {
                        dataRow.CreateCell(column.Ordinal).SetCellValue(row[column].ToString());
                    }
                    index++;
                }
                AutoSizeColumns(sheet);
                workbook.Write(ms);
                ms.Flush();
                // ToArray copies the whole buffer regardless of position. The rewind only matters
                // to readers that use the stream directly.
                ms.Position = 0;
            }

            // FileMode.Create replaces any existing file with the same name.
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                byte[] data = ms.ToArray();

                fs.Write(data, 0, data.Length);
                fs.Flush();
            }

            // Reached only when the file was written without an exception, so a failed export
            // leaves no log entry.
            BusinessCommon.RecordOperateLogData(0, FileName, ModuleName, "竖排导出", "", "");
        }

        /// <summary>
        /// Auto-sizes one column per header cell. LastCellNum is one past the last cell index, so i
        /// &lt; l covers every header column, and a sheet with no rows is skipped.
        /// </summary>
        private static void AutoSizeColumns(ISheet sheet)
        {
            if (sheet.PhysicalNumberOfRows > 0)
            {
                IRow headerRow = sheet.GetRow(0);

                for (int i = 0, l = headerRow.LastCellNum; i < l; i++)
                {
                    sheet.AutoSizeColumn(i);
                }
            }
        }

        /// <summary>
        /// The log entry is written whenever ImportReceivingGoodsRules returns, including after a
        /// cancelled dialog or a rejected file.
        /// </summary>
        private void ToolbarImport_Click(object sender, ItemClickEventArgs e)
        {
            ImportReceivingGoodsRules();
            BusinessCommon.RecordOperateLogData(0, FileName, ModuleName, "导入", "", "");
        }

        /// <summary>
        /// 导入
        /// </summary>
        private void ImportReceivingGoodsRules()
        {
            // The dialog returns the chosen file, a format string for the reader and the import
            // mode.
            FormImport formImport = new FormImport("ImportGoodsRules", "ReceivingGoodsRules.xls", "分货规则.xls");
            if (formImport.ShowDialog() != DialogResult.OK)
                return;

            //0 追加 1 覆盖

            string fileName = formImport.SelectFileName;
            string formatString = formImport.FormatString;
            // Mode 0 keeps the current rows and rejects lines that already match a grid row. Mode
            // 1 clears the grid table before merging.
            int importType = formImport.ImportType;

            // DoEvents lets the waiting form paint before the long work starts. The finally block
            // closes it on every path, including the early returns.
            FormWaiting formWaiting = new FormWaiting();
            formWaiting.Show();
            System.Windows.Forms.Application.DoEvents();
            try
            {
                DataTable dtSource = (DataTable)dgSortingByPartRulesDetail.DataSource;
                DataTable dtImportData;

                // The extension check ignores case, and any other extension is read as a text
                // file.
                if (fileName.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) || fileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
                {
                    dtImportData = BusinessCommon.GetSheetData(fileName, formatString);
                }
                else
                {
                    dtImportData = BusinessCommon.GetTxtData(fileName, formatString);
                }

                formWaiting.ProgressBarLength = dtImportData.Rows.Count;

                // Same schema as the imported data plus one message column, so AddErrorRow can
                // copy values by ordinal.
                DataTable dtError = dtImportData.Clone();
                dtError.Columns.Add("错误信息", typeof(string));

                if (dtImportData == null)
                {
                    BusinessCommon.ShowMessage(LanguageManager.GetLanguage("", "", "没有读取到数据，数据第一行必须是字段名称，请检查！"), "");
                    return;
                }

                if (dtImportData.Rows.Count == 0)
                {
                    BusinessCommon.ShowMessage(LanguageManager.GetLanguage("", "", "没有数据导入，请检查！"), "");
                    return;
                }
                
                string errorColumn = "";
                // Every missing required column is collected into one comma-separated list and
                // reported in a single message.
                string[] necessaryColumns = new string[] { "店铺编号", "品牌","类别", "尺码类别", "尺码", "数量" };
                foreach (string column in necessaryColumns)
                {
                    if (!dtImportData.Columns.Contains(column))
                    {
                        if (errorColumn == "")
                        {
                            errorColumn = column;
                        }
                        else
                        {
                            errorColumn = errorColumn + "," + column;
                        }
                    }
                }

                if (errorColumn != "")
                {
                    BusinessCommon.ShowMessage(LanguageManager.GetLanguage("", "", "没有以下必填字段：") + "\r\n" + errorColumn, "");
                    return;
                }

                // Any column outside the allowed set rejects the whole file. errorColumn is still
                // empty here, because a missing-column error has already returned.
                foreach (DataColumn column in dtImportData.Columns)
                {
                    List<string> allowColumns = new List<string>(new string[] { "店铺编号", "品牌", "类别", "尺码类别", "尺码", "数量" ,"店铺简称"});
                    if (!allowColumns.Contains(column.ColumnName))
                    {
                        if (errorColumn == "")
                        {
                            errorColumn = column.ColumnName;
                        }
                        else
                        {
                            errorColumn = errorColumn + "," + column.ColumnName;
                        }
                    }
                }

                if (errorColumn != "")
                {
                    BusinessCommon.ShowMessage(LanguageManager.GetLanguage("", "", "以下字段不能识别：") + "\r\n" + errorColumn, "");
                    return;
                }

                #region 数据检查

                #region 数据源获取

                // dtCustomer is used only after the merge, to fill CustomerAbbrev. dtSize maps
                // each size class and size to the slot column named in FieldName.
                System.Data.DataTable dtCustomer = Torvoza.Fgs.Agent.Generic.GetTableData("Customer");
                DataTable dtSize = Generic.GetTableData("DictSize"); //尺码表数据

                #endregion


                // Collects folded rows, one per key, so the grid's table is untouched until every
                // line has been checked.
                DataTable dtImport = dtSource.Clone();

                foreach (DataRow dr in dtImportData.Rows)
                {
                    formWaiting.SetProgressValue();

                    bool bError = false;

                    // The first empty required field records one error for the line and skips it.
                    foreach (string column in necessaryColumns)
                    {
                        if (dr[column].ToString().Trim() == "")
                        {
                            AddErrorRow(dtError, dr, column + "不能为空");
                            bError = true;
                            break;
                        }
                    }

                    if (bError)
                        continue;

                    // Doubling single quotes keeps the values valid inside the DataTable.Select
                    // filter. rows[0]["FieldName"] then names the S column that this size fills.
                    DataRow[] rows = dtSize.Select(string.Format(" Size_Class='{0}' AND Size = '{1}'", dr["尺码类别"].ToString().Replace("'", "''"), dr["尺码"].ToString().Replace("'", "''")));
                    //首先追加模式,就进行数据存在性验证(覆盖模式无此验证)
                    if (importType == 0)
                    {
                        // Append mode rejects a line only when a grid row has the same key and its
                        // slot for this size already holds the same quantity. For example, an
                        // existing S2=3 rejects an import of 3 for that size, while an import of 5
                        // passes and later overwrites S2 with 5.
                        if (dtSource.Select().Where(r =>
                                ConvertService.ConvertToString(r["Customer_ID"]) == ConvertService.ConvertToString(dr["店铺编号"]) &&
                                ConvertService.ConvertToString(r["Brand"]) == ConvertService.ConvertToString(dr["品牌"]) &&
                                ConvertService.ConvertToString(r["Category"]) == ConvertService.ConvertToString(dr["类别"]) &&
                                ConvertService.ConvertToString(r["Size_Class"]) == ConvertService.ConvertToString(dr["尺码类别"]) &&
                                rows.Length > 0 && ConvertService.ConvertToString(r[ConvertService.ConvertToString(rows[0]["FieldName"])]) == ConvertService.ConvertToString(dr["数量"])
                            ).Count() > 0)
                        {
                            AddErrorRow(dtError, dr, "该分货规则已存在");
                            continue;
                        }
                    }
                    // An unknown size class records an error. No continue is needed, because the
                    // rest of the loop body sits in the else branch.
                    if (dtSize.Select(string.Format(" Size_Class='{0}'", dr["尺码类别"].ToString().Replace("'", "''"))).Length == 0)
                    {
                        AddErrorRow(dtError, dr, "尺码类别不存在");
                    }
                    else
                    {
                        // A non-empty category must exist in the dictionary loaded by GetData. The
                        // check is skipped when that dictionary is null.
                        if (dtImportData.Columns.Contains("类别"))
                        {
                            if (dtCategory != null)
                            {
                                if (dr["类别"].ToString().Trim() != "")
                                {
                                    if (dtCategory.Select(string.Format(" Category = '{0}'", dr["类别"].ToString().Replace("'", "''"))).Length == 0)
                                    {
                                        AddErrorRow(dtError, dr, "类别不存在");
                                        continue;
                                    }
                                }
                            }
                        }
                        // Brand follows the same rule as category, using dtBrand.
                        if (dtImportData.Columns.Contains("品牌"))
                        {
                            if (dtBrand != null)
                            {
                                if (dr["品牌"].ToString().Trim() != "")
                                {
                                    if (dtBrand.Select(string.Format(" Brand = '{0}'", dr["品牌"].ToString().Replace("'", "''"))).Length == 0)
                                    {
                                        AddErrorRow(dtError, dr, "品牌不存在");
                                        continue;
                                    }
                                }
                            }
                        }

                        // Looks for a row already built in this import for the same key, so
                        // several lines for different sizes of one key end up in one row. For
                        // example, lines for S1 with 2 and S3 with 4 give a single row with S1=2
                        // and S3=4.
                        IEnumerable<DataRow> drs = dtImport.AsEnumerable().Where(r =>
                            ConvertService.ConvertToString(r["Customer_ID"]) == ConvertService.ConvertToString(dr["店铺编号"]) &&
                            ConvertService.ConvertToString(r["Brand"]) == ConvertService.ConvertToString(dr["品牌"]) &&
                            ConvertService.ConvertToString(r["Category"]) == ConvertService.ConvertToString(dr["类别"]) &&
                            ConvertService.ConvertToString(r["Size_Class"]) == ConvertService.ConvertToString(dr["尺码类别"])                            
                        );

                        DataRow drNew = null;
                        if (drs != null && drs.Count() > 0)
                        {
                            drNew = drs.FirstOrDefault();
                        }
                        else
                        {
                            // The new row stays detached until its size resolves, so a line with
                            // an unknown size adds nothing to dtImport.
                            drNew = dtImport.NewRow();
                            drNew["Customer_ID"] = ConvertService.ConvertToString(dr["店铺编号"]);
                            drNew["Brand"] = ConvertService.ConvertToString(dr["品牌"]);
                            drNew["Category"] = ConvertService.ConvertToString(dr["类别"]);
                            drNew["Size_Class"] = ConvertService.ConvertToString(dr["尺码类别"]);                           
                        }

                        string column = string.Empty;
                        
                        // When no size dictionary row matched, the line is reported as an unknown
                        // size and any detached row is discarded.
                        if(rows!=null && rows.Count() > 0)
                        {                            
                            column = rows[0]["FieldName"].ToString();
                            if (drNew.RowState == DataRowState.Detached) //新规则行有了尺码才加入
                                dtImport.Rows.Add(drNew);
                            // Quantities are stored as strings. A later line with the same key and
                            // size overwrites the earlier value.
                            drNew[column] = ConvertService.ConvertToString(dr["数量"]);
                        }
                        else
                        {
                            AddErrorRow(dtError, dr, "尺码不存在");
                        }
                    }                    
                }
                #endregion

                #region 数据处理

                string sText = "无数据可导入！";

                if (dtImport.Rows.Count > 0)
                {
                    // Overwrite mode removes every existing row before the merge.
                    if (importType == 1)//清空旧数据
                    {
                        dtSource.Clear();
                    }

                    // Drops a leading row whose Customer_ID is blank, such as the empty row that
                    // ToolbarEdit_Click adds to an empty grid. Only the first row is checked. The
                    // RowState test avoids reading a deleted row's values, which would throw.
                    if (dtSource != null && dtSource.Rows.Count > 0 && dtSource.Rows[0].RowState != DataRowState.Deleted && ConvertService.ConvertToString(dtSource.Rows[0]["Customer_ID"]).Trim().Length.Equals(0))
                    {
                        dtSource.Rows.Remove(dtSource.Rows[0]);
                    }

                    // Each folded row updates the grid row with the same key, or is added as a new
                    // row. Only non-blank values are copied, so slots not named in the file keep
                    // their old quantities. For example, S1=1 and S2=2 merged with S2=5 gives S1=1
                    // and S2=5.
                    dtImport.AsEnumerable().ToList().ForEach(r =>
                    {
                        IEnumerable<DataRow> drs = dtSource.Select().Where(dr=>
                             ConvertService.ConvertToString(dr["Customer_ID"]) == ConvertService.ConvertToString(r["Customer_ID"]) &&
                             ConvertService.ConvertToString(dr["Brand"]) == ConvertService.ConvertToString(r["Brand"]) &&
                             ConvertService.ConvertToString(dr["Category"]) == ConvertService.ConvertToString(r["Category"]) &&
                             ConvertService.ConvertToString(dr["Size_Class"]) == ConvertService.ConvertToString(r["Size_Class"])
                        );

                        DataRow drNew;
                        if (drs != null && drs.Count() > 0)                        
                            drNew = drs.FirstOrDefault();
                        else
                        {
                            drNew = dtSource.NewRow();
                            dtSource.Rows.Add(drNew);
                        }

                        foreach (DataColumn col in dtImport.Columns) //遍历所有列,追加数据  
                            if (dtSource.Columns.Contains(col.ColumnName) && !string.IsNullOrWhiteSpace(ConvertService.ConvertToString(r[col.ColumnName])))
                            drNew[col.ColumnName] = ConvertService.ConvertToString(r[col.ColumnName]);

                    });                  
                    //添加客户简称
                    dtSource.Select().ToList().ForEach(r =>
                    {
                        // Every row in the grid, not only the imported ones, gets its abbreviation
                        // refreshed. Customer IDs are matched after trimming and without regard to
                        // case.
                        DataRow drc = dtCustomer.AsEnumerable().Where(dr =>
                            ConvertService.ConvertToString(dr["Customer_ID"]).Trim().Equals(ConvertService.ConvertToString(r["Customer_ID"]).Trim(),StringComparison.CurrentCultureIgnoreCase)
                        ).FirstOrDefault();
                        if (drc != null)
                            r["CustomerAbbrev"] = ConvertService.ConvertToString(drc["Abbrev"]).Trim();
                    });
                    // Marks all rows unchanged, so a later Cancel with RejectChanges no longer
                    // reverts the import.
                    dtSource.AcceptChanges();
                    sText = "导入成功！";
                }
                #endregion

                #region 错误数据处理

                // Rejected lines are shown with their messages before the final summary.
                if (dtError.Rows.Count > 0)
                {
                    FormImportError dialog = new FormImportError(dtError);
                    dialog.ShowDialog();
                }
                #endregion

                //导入完成提示信息
                BusinessCommon.ShowMessage(LanguageManager.GetLanguage("", "", sText) + "\r\n" + errorColumn, "");

            }
            finally
            {
                // Closes the waiting form even if reading or merging throws.
                if (formWaiting != null)
                {
                    formWaiting.Close();
                }
            }
        }

        /// <summary>
        /// Copies a rejected source line by column ordinal into the error table and appends the
        /// message. The error table must start with the same columns as the source row's table, as
        /// the clone built in the import does.
        /// </summary>
        private void AddErrorRow(DataTable ErrorTable, DataRow ErrorRow, string ErrorString)
        {
            DataRow drNew = ErrorTable.NewRow();
            ErrorTable.Rows.Add(drNew);
            for (int i = 0; i < ErrorRow.Table.Columns.Count; i++)
            {
                drNew[i] = ErrorRow[i];
            }
            drNew["错误信息"] = ErrorString;
        }


        /// <summary>
        /// 工具栏保存点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarSave_Click(object sender, ItemClickEventArgs e)
        {
            // Commits the open cell editor and the focused row into the DataTable, so a value
            // still being typed is included in the save.
            gvSortingByPartRulesDetail.PostEditor();
            gvSortingByPartRulesDetail.UpdateCurrentRow();
            // Works on the DataSet that owns the bound table; ShowData binds its first table,
            // which is why Tables[0] is used.
            DataSet ds = ((DataTable)dgSortingByPartRulesDetail.DataSource).DataSet;
            DataRow dr = null;

            if (ds.Tables[0] != null)
            {
                // Walks backwards because Remove shifts the indexes of the rows that follow.
                for (int i = ds.Tables[0].Rows.Count - 1; i >= 0; i--)
                {
                    dr = ds.Tables[0].Rows[i];

                    // Rows already marked deleted or detached are taken out of the table before it
                    // is handed to Save.
                    if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached)
                    {
                        ds.Tables[0].Rows.Remove(dr);
                        continue;
                    }

                    // A row with a blank store number is marked Deleted instead of being saved.
                    string number = ConvertService.ConvertToString(dr["Customer_ID"]).Trim();
                    if (string.IsNullOrEmpty(number))
                    {
                        dr.Delete();
                    }
                    else
                    {
                        // String columns that hold null, DBNull or whitespace are set to an empty
                        // string. For example, a DBNull Brand becomes "".
                        for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                        {
                            if (ds.Tables[0].Columns[j].DataType == System.Type.GetType("System.String"))
                                if (string.IsNullOrWhiteSpace(dr[j].ToString()))
                                {
                                    dr[j] = "";
                                }
                        }
                    }
                }
            }


            // After Save succeeds, AcceptChanges marks the rows as saved and the form returns to
            // the non-editing state.
            SortingByPartRulesDetail.Save(ds, GlobalObject.UserID);
            DevExpress.XtraEditors.XtraMessageBox.Show(LanguageManager.GetLanguage("", "SaveSucceed", "保存成功！"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            ds.AcceptChanges();
            CurrentEditStatus = EditStatus.Uninitiated;
            SetControlStatus(CurrentEditStatus);
            BusinessCommon.RecordOperateLogData(0, FileName, ModuleName, "保存", "", "");
        }

        /// <summary>
        /// 工具栏取消点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarCancel_Click(object sender, ItemClickEventArgs e)
        {
            // RejectChanges reverts everything since the last AcceptChanges, which happens on
            // load, import or save.
            CurrentEditStatus = EditStatus.Uninitiated;
            SetControlStatus(CurrentEditStatus);
            ((DataTable)dgSortingByPartRulesDetail.DataSource).RejectChanges();
        }

        /// <summary>
        /// 工具栏编辑点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarEdit_Click(object sender, ItemClickEventArgs e)
        {
            // An empty grid gets one new row so there is something to type into. A row left with a
            // blank store number is deleted on save or dropped by an import.
            CurrentEditStatus = EditStatus.Edited;
            SetControlStatus(CurrentEditStatus);
            if (gvSortingByPartRulesDetail.RowCount == 0)
                gvSortingByPartRulesDetail.NewRow();
        }

        /// <summary>
        /// Applies the toolbar states for the edit status, then sets grid editability. Import is
        /// enabled only while editing and when the user has the AddNew right, and Export is always
        /// enabled.
        /// </summary>
        private void SetControlStatus(FormBill.EditStatus currentEditStatus)
        {
            _BarManager.SetBarItemStatus(currentEditStatus);
            switch (currentEditStatus)
            {
                case EditStatus.Uninitiated:
                    gvSortingByPartRulesDetail.OptionsBehavior.Editable = false;
                    _BarManager.GetBarItem(ToolbarItems.ImportItem).Enabled = false;
                    break;
                case EditStatus.Edited:
                case EditStatus.AddNew:
                    gvSortingByPartRulesDetail.OptionsBehavior.Editable = true;
                    _BarManager.GetBarItem(ToolbarItems.ImportItem).Enabled = AccessRightManager.IsHaveRight("SortingByPartRulesDetail", "AddNew");
                    break;
            }

            _BarManager.GetBarItem(ToolbarItems.ExportItems).Enabled = true;
        }

        /// <summary>
        /// The order matters. The toolbar must exist before SetControlStatus, the grid must be
        /// bound by ShowData before GetData looks up its columns, and the final call captions the
        /// size columns for the initially focused row once ricbSize_Class exists.
        /// </summary>
        private void SortingByPartRulesDetailForm_Load(object sender, EventArgs e)
        {
            ToolbarSetting();        //工具栏
            SetControlStatus(CurrentEditStatus);
            _MaxSizeCount = CacheManager.MaxSizeCount;
            ShowData();
            GetData();
            gvSortingByPartRulesDetail_FocusedRowChanged(null, null);


        }
       
        /// <summary>
        /// Attaches list-only combo editors to Category and Brand and stores both dictionaries for
        /// import checks. It then makes every column editable except CustomerAbbrev, which is
        /// filled from the store lookup.
        /// </summary>
        private void GetData()
        {
            GridColumn gridColumn = null;

            gridColumn = gvSortingByPartRulesDetail.Columns.ColumnByFieldName("Category");
            DevExpress.XtraEditors.Repository.RepositoryItemComboBox ricbCategory = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            // HideTextEditor stops free typing, so values can only be picked from the list.
            ricbCategory.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            gridColumn.ColumnEdit = ricbCategory;

            gvSortingByPartRulesDetail.OptionsCustomization.AllowSort = false;
            ricbCategory.SelectedValueChanged += new EventHandler(ricb_SelectedValueChanged);

            this.gvSortingByPartRulesDetail.Columns["Category"].ColumnEdit = ricbCategory;
            dtCategory = Generic.GetTableData("Dictcategory");
            if (dtCategory != null)
            {
                foreach (DataRow drCategory in dtCategory.Rows)
                {
                    ricbCategory.Items.Add(drCategory["Category"]);
                }
            }


            gridColumn = gvSortingByPartRulesDetail.Columns.ColumnByFieldName("Brand");
            DevExpress.XtraEditors.Repository.RepositoryItemComboBox ricbBrand = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ricbBrand.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            gridColumn.ColumnEdit = ricbBrand;

            gvSortingByPartRulesDetail.OptionsCustomization.AllowSort = false;
            ricbBrand.SelectedValueChanged += new EventHandler(ricb_SelectedValueChanged);

            this.gvSortingByPartRulesDetail.Columns["Brand"].ColumnEdit = ricbBrand;
            dtBrand = Generic.GetTableData("DictBrand");
            if (dtBrand != null)
            {
                foreach (DataRow drBrand in dtBrand.Rows)
                {
                    ricbBrand.Items.Add(drBrand["Brand"]);
                }
            }

            // CustomerAbbrev stays read-only because ValidatingEditor fills it when a store number
            // is entered.
            foreach (GridColumn column in this.gvSortingByPartRulesDetail.Columns)
            {
                if (column.FieldName == "CustomerAbbrev")
                {
                    column.OptionsColumn.AllowEdit = false;
                    continue;
                }
                column.OptionsColumn.AllowEdit = true;
            }

            BindSizeClass();
        }

        /// <summary>
        /// 尺码类别绑定数据
        /// </summary>
        private void BindSizeClass()
        {
            // Pivots the size dictionary, which has one row per size, into one row per size class
            // with each size label in its slot column. For example, rows (A, S1, "M") and (A, S2,
            // "L") become row A with S1="M" and S2="L".
            DataTable dtSize = Generic.GetTableData("DictSize"); 
            DataTable tableSizeClazz = new DataTable("DictSize");
            int MaxSizeCount = CacheManager.MaxSizeCount;

            tableSizeClazz.Columns.Add("Size_Class", typeof(string));
            string fieldName = "";
            for (int i = 1; i <= MaxSizeCount; i++)
            {
                tableSizeClazz.Columns.Add("S" + i.ToString(), typeof(string));
            }

            DataRow drNewClazz = null;
            foreach (DataRow dr in dtSize.Rows)
            {
                // Reuses the row already created for this size class, if there is one.
                DataRow[] drs = tableSizeClazz.Select("Size_Class='" + ConvertService.ConvertToString(dr["Size_Class"]).Replace("'", "''") + "'");
                if (drs.Length == 0)
                {
                    drNewClazz = tableSizeClazz.NewRow();
                    tableSizeClazz.Rows.Add(drNewClazz);
                    drNewClazz["Size_Class"] = dr["Size_Class"];
                }
                else
                {
                    drNewClazz = drs[0];
                }

                fieldName = ConvertService.ConvertToString(dr["FieldName"]);
                // A DBNull size becomes an empty string in the local dictionary copy.
                if (dr["Size"] == System.DBNull.Value)
                    dr["Size"] = "";

                // FieldName must be one of S1 to S{MaxSizeCount}, otherwise this column lookup
                // throws.
                drNewClazz[fieldName] = dr["Size"];
            }

            #region 尺码类别1
            GridColumn gridColumn = null;
            gridColumn = gvSortingByPartRulesDetail.Columns.ColumnByFieldName("Size_Class");
            // Both the value and the display member are Size_Class, so the cell stores the class
            // name. The popup is bound to the pivot table, which GetSizeClass reads back through
            // this editor.
            ricbSize_Class = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            ricbSize_Class.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            gridColumn.ColumnEdit = ricbSize_Class;
            ricbSize_Class.Properties.DataSource = tableSizeClazz;
            ricbSize_Class.Properties.ValueMember = "Size_Class";
            ricbSize_Class.Properties.DisplayMember = "Size_Class";
            ricbSize_Class.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
            ricbSize_Class.Properties.BestFit();
            ricbSize_Class.NullText = "";
            #endregion
       
        }

        private void ricbSize_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void ricb_SelectedValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Empties any current table and binds a fresh one from SelectAll. The other methods expect
        /// its first table to hold Customer_ID, CustomerAbbrev, Brand, Category, Size_Class and the
        /// S columns.
        /// </summary>
        private void ShowData()
        {
            if (dgSortingByPartRulesDetail.DataSource != null)
                ((DataTable)dgSortingByPartRulesDetail.DataSource).Rows.Clear();

            DataSet ds = SortingByPartRulesDetail.SelectAll();

            dgSortingByPartRulesDetail.DataSource = ds.Tables[0];
            gvSortingByPartRulesDetail.BestFitColumns();
        }

        private void gvSortingByPartRulesDetail_DataSourceChanged(object sender, EventArgs e)
        {
            // Captions only the five key columns. GetSizeClass captions the size columns
            // separately.
            GenericCommon.GridViewSetCaption(this.gvSortingByPartRulesDetail, "",
                new string[] { 
                    "Customer_ID",
                    "CustomerAbbrev",
                    "Brand",
                    "Category",
                    "Size_Class"
                },
                new string[] 
                {
                    LanguageManager.GetLanguage("", "", "店铺编号"), 
                    LanguageManager.GetLanguage("", "", "店铺简称"),
                    LanguageManager.GetLanguage("", "", "品牌"),
                    LanguageManager.GetLanguage("", "", "类别"), 
                    LanguageManager.GetLanguage("", "", "尺码类别"),
                });
        }       

        /// <summary>
        /// A store number that the customer lookup cannot find is rejected with a message. A valid
        /// one fills CustomerAbbrev from the first matching row. A new size class immediately
        /// re-captions the size columns.
        /// </summary>
        private void gvSortingByPartRulesDetail_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            if (gvSortingByPartRulesDetail.FocusedColumn.FieldName == "Customer_ID")
            {
                string customerId = ConvertService.ConvertToString(e.Value);
                System.Data.DataTable table = Torvoza.Fgs.Agent.Customer.SelectData(customerId, "Customer_ID,Abbrev");
                if (table.Rows.Count <= 0)
                {
                    BusinessCommon.ShowMessage(LanguageManager.GetLanguage("", "", "该店铺编号有误，请检查！"), "");
                    e.Valid = false;
                    e.ErrorText = "该店铺编号有误，请检查！";
                    return;
                }

                DataRow dr = table.Rows[0];
                gvSortingByPartRulesDetail.SetFocusedRowCellValue(gvSortingByPartRulesDetail.Columns["CustomerAbbrev"], dr["Abbrev"]);
            }            

            if (gvSortingByPartRulesDetail.FocusedColumn.FieldName == "Size_Class")
            {
                string sizeClass = ConvertService.ConvertToString(e.Value);
                GetSizeClass(sizeClass);
            }
        }

        /// <summary>
        /// 当前聚焦行变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gvSortingByPartRulesDetail_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // The captions follow the focused row, because each size class gives the S columns
            // different labels.
            string sizeClass = ConvertService.ConvertToString(gvSortingByPartRulesDetail.GetFocusedRowCellValue("Size_Class"));
            GetSizeClass(sizeClass);
        }

        /// <summary>
        /// Builds the size labels for the given class from the lookup table and uses them to
        /// caption the S columns, then writes the class back into the focused row. It returns
        /// early, leaving the captions unchanged, when the lookup has not been built or the class
        /// is empty.
        /// </summary>
        private void GetSizeClass(string sizeClass)
        {
            if (ricbSize_Class == null)
                return;

            DataTable table = ricbSize_Class.Properties.DataSource as System.Data.DataTable;
            if (table != null)
            {
                if (sizeClass == "" || sizeClass == null)
                {
                    return;
                }

                int MaxSizeCount = CacheManager.MaxSizeCount;
                // Index i holds the label for slot S{i+1}. When no row matches the class, every
                // entry stays null.
                string[] SizeClassValue = new string[MaxSizeCount];
                foreach (DataRow dr in table.Rows)
                {
                    if (ConvertService.ConvertToString(dr["Size_Class"]).Trim() == sizeClass.Trim())
                    {
                        for (int i = 0; i < MaxSizeCount; i++)
                        {
                            SizeClassValue[i] = ConvertService.ConvertToString(dr["S" + (i + 1).ToString()]);
                        }

                    }
                }

                BusinessCommon.SetGridViewSizeFieldCaption(gvSortingByPartRulesDetail, SizeClassValue, CacheManager.MaxSizeCount, true);
                gvSortingByPartRulesDetail.SetFocusedRowCellValue(gvSortingByPartRulesDetail.Columns["Size_Class"], sizeClass);
            }

        }

        private void gvSortingByPartRulesDetail_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
            // Store, brand, category and size class together must be unique in the grid. A return
            // of -1 means unique, and any other value is shown as a one-based row number.
            string customerId = ConvertService.ConvertToString(gvSortingByPartRulesDetail.GetFocusedRowCellValue("Customer_ID"));
            string brand = ConvertService.ConvertToString(gvSortingByPartRulesDetail.GetFocusedRowCellValue("Brand"));
            string category = ConvertService.ConvertToString(gvSortingByPartRulesDetail.GetFocusedRowCellValue("Category"));
            string sizeClass = ConvertService.ConvertToString(gvSortingByPartRulesDetail.GetFocusedRowCellValue("Size_Class"));


            int retVal = GenericCommon.GridViewCheckRecordExist(new string[] { "Customer_ID", "Brand", "Category", "Size_Class" },
                new object[] { customerId, brand, category, sizeClass }, gvSortingByPartRulesDetail);

            if (retVal != -1)
            {
                BusinessCommon.ShowMessage(LanguageManager.GetLanguage("", "", "店铺编号、品牌、类别、尺码类别存在重复行" + (retVal + 1) + "，请检查！"), "");
                e.Valid = false;
                e.ErrorText = "店铺编号、品牌、类别、尺码类别存在重复行，请检查！";
                return;
            }
        }

        /// <summary>
        /// NoAction keeps the grid from showing its own error dialog, because ValidateRow has
        /// already shown the message.
        /// </summary>
        private void gvSortingByPartRulesDetail_InvalidRowException(object sender, DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventArgs e)
        {
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
            return;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid and its view and wires the grid events that handle focus changes, editor
        /// validation, row validation, invalid-row handling and data-source changes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SortingByPartRulesDetailForm));
            this.dgSortingByPartRulesDetail = new Torvoza.Controls.DevGridControl();
            this.gvSortingByPartRulesDetail = new Torvoza.Controls.DevGridView();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuContext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgSortingByPartRulesDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSortingByPartRulesDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.Images.SetKeyName(0, "First");
            this.imageList1.Images.SetKeyName(1, "Previous");
            this.imageList1.Images.SetKeyName(2, "Next");
            this.imageList1.Images.SetKeyName(3, "Last");
            this.imageList1.Images.SetKeyName(4, "New");
            this.imageList1.Images.SetKeyName(5, "Modify");
            this.imageList1.Images.SetKeyName(6, "Delete");
            this.imageList1.Images.SetKeyName(7, "Save");
            this.imageList1.Images.SetKeyName(8, "Cancel");
            this.imageList1.Images.SetKeyName(9, "Find");
            this.imageList1.Images.SetKeyName(10, "Print");
            this.imageList1.Images.SetKeyName(11, "Post");
            this.imageList1.Images.SetKeyName(12, "Exit");
            this.imageList1.Images.SetKeyName(13, "GoodsSize");
            this.imageList1.Images.SetKeyName(14, "Info");
            this.imageList1.Images.SetKeyName(15, "Barcode");
            this.imageList1.Images.SetKeyName(16, "Copy");
            this.imageList1.Images.SetKeyName(17, "Export");
            this.imageList1.Images.SetKeyName(18, "Import");
            this.imageList1.Images.SetKeyName(19, "AssignSize");
            this.imageList1.Images.SetKeyName(20, "Disabled");
            this.imageList1.Images.SetKeyName(21, "Charge");
            // 
            // dgSortingByPartRulesDetail
            // 
            this.dgSortingByPartRulesDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgSortingByPartRulesDetail.Location = new System.Drawing.Point(0, 31);
            this.dgSortingByPartRulesDetail.MainView = this.gvSortingByPartRulesDetail;
            this.dgSortingByPartRulesDetail.Name = "dgSortingByPartRulesDetail";
            this.dgSortingByPartRulesDetail.Size = new System.Drawing.Size(699, 358);
            this.dgSortingByPartRulesDetail.TabIndex = 5;
            this.dgSortingByPartRulesDetail.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvSortingByPartRulesDetail,
            this.gridView2});
            // 
            // gvSortingByPartRulesDetail
            // 
            this.gvSortingByPartRulesDetail.AllowAddRow = true;
            this.gvSortingByPartRulesDetail.AllowDeleteRow = true;
            this.gvSortingByPartRulesDetail.AllowSetEditColumnColor = true;
            this.gvSortingByPartRulesDetail.DisplayZeros = false;
            this.gvSortingByPartRulesDetail.GridControl = this.dgSortingByPartRulesDetail;
            this.gvSortingByPartRulesDetail.Name = "gvSortingByPartRulesDetail";
            this.gvSortingByPartRulesDetail.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.Click;
            this.gvSortingByPartRulesDetail.OptionsMenu.EnableColumnMenu = false;
            this.gvSortingByPartRulesDetail.OptionsNavigation.EnterMoveNextColumn = true;
            this.gvSortingByPartRulesDetail.OptionsSelection.InvertSelection = true;
            this.gvSortingByPartRulesDetail.OptionsView.ColumnAutoWidth = false;
            this.gvSortingByPartRulesDetail.OptionsView.ShowFooter = true;
            this.gvSortingByPartRulesDetail.OptionsView.ShowGroupPanel = false;
            this.gvSortingByPartRulesDetail.ShowDeleteMessage = true;
            this.gvSortingByPartRulesDetail.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvSortingByPartRulesDetail_FocusedRowChanged);
            this.gvSortingByPartRulesDetail.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(this.gvSortingByPartRulesDetail_InvalidRowException);
            this.gvSortingByPartRulesDetail.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.gvSortingByPartRulesDetail_ValidateRow);
            this.gvSortingByPartRulesDetail.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gvSortingByPartRulesDetail_ValidatingEditor);
            this.gvSortingByPartRulesDetail.DataSourceChanged += new System.EventHandler(this.gvSortingByPartRulesDetail_DataSourceChanged);
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.dgSortingByPartRulesDetail;
            this.gridView2.Name = "gridView2";
            // 
            // SortingByPartRulesDetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(699, 416);
            this.Controls.Add(this.dgSortingByPartRulesDetail);
            this.Name = "SortingByPartRulesDetailForm";
            this.Text = "渠道分货规则";
            this.Load += new System.EventHandler(this.SortingByPartRulesDetailForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuContext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgSortingByPartRulesDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSortingByPartRulesDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
