// Stand-in for DevExpress.XtraGrid (DevExpress is not served by any registry): a GridControl shows a Windows Forms
// DataGridView bound to its DataSource, and its GridView drives that DataGridView. Only the called members.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Makes a Windows Forms DataGridView act as the grid. GridControl hosts the DataGridView.
    /// Assigning MainView attaches the view's handlers to it, and setting DataSource rebinds it
    /// through that view. MainView must therefore be set before DataSource: a source assigned while
    /// no view is attached is only stored, and attaching a view later does not bind it. GridView
    /// turns the grid's clicks, edits, validation, formatting and key presses into its own events.
    /// For an editable DataTable it also keeps an empty DataRow at the bottom for new entries.
    /// </summary>
    public class GridControl : Control, ISupportInitialize
    {
        internal readonly ValidatingDataGridView Grid = new ValidatingDataGridView
        {
            Dock = DockStyle.Fill,
            AutoGenerateColumns = false,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.CellSelect,
        };
        private BaseView mainView;
        private object dataSource;

        public GridControl() { Controls.Add(Grid); }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public BaseView MainView
        {
            get { return mainView; }
            set { mainView = value; value.Attach(this); }
        }

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; mainView?.Bind(value); }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>A DataGridView that posts the editor and asks LeavingRow before the focus leaves a row (Mono raises no RowValidating),
    /// and hands the keys that it processes to KeyPressed first (Mono raises no KeyDown for them).</summary>
    internal class ValidatingDataGridView : DataGridView
    {
        internal Func<bool> LeavingRow;
        internal KeyEventHandler KeyPressed;

        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            KeyPressed?.Invoke(this, e);
            return e.Handled || base.ProcessDataGridViewKey(e);
        }

        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
        {
            if (LeavingRow != null && rowIndex >= 0 && CurrentCellAddress.Y >= 0 && rowIndex != CurrentCellAddress.Y && (!EndEdit() || !LeavingRow()))
                return false;
            return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
    }

    public class GridColumn
    {
        private RepositoryItem columnEdit;

        internal GridColumn(DataGridViewColumn column) { Column = column; column.Tag = this; }

        internal DataGridViewColumn Column { get; private set; }

        public string FieldName { get { return Column.DataPropertyName; } }

        public string Caption { get { return Column.HeaderText; } set { Column.HeaderText = value; } }

        public bool Visible { get { return Column.Visible; } set { Column.Visible = value; } }

        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

        /// <summary>A combo box or look-up editor turns the column into a drop-down list of its items.</summary>
        public RepositoryItem ColumnEdit
        {
            get { return columnEdit; }
            set
            {
                if (columnEdit == value)
                    return;
                columnEdit = value;
                DataGridView grid = Column.DataGridView;
                var combo = new DataGridViewComboBoxColumn
                {
                    DataPropertyName = Column.DataPropertyName,
                    Name = Column.Name,
                    HeaderText = Column.HeaderText,
                    SortMode = Column.SortMode,
                    DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing,
                };
                int index = Column.Index;
                grid.Columns.RemoveAt(index);
                grid.Columns.Insert(index, combo);
                Column = combo;
                combo.Tag = this;
                value.Changed += (s, e) => value.Fill(combo);
                value.Fill(combo);
            }
        }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        public GridColumn this[string fieldName] { get { return ColumnByFieldName(fieldName); } }

        public GridColumn ColumnByFieldName(string fieldName) { return Find(c => c.FieldName == fieldName); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; }

        public int FocusedRowHandle { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class ValidateRowEventArgs : EventArgs
    {
        public bool Valid { get; set; } = true;

        public string ErrorText { get; set; }
    }

    public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

    public class InvalidRowExceptionEventArgs : EventArgs
    {
        public string ErrorText { get; set; }

        public ExceptionMode ExceptionMode { get; set; }
    }

    public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public GridColumn Column { get; internal set; }

        public object Value { get; internal set; }

        public string DisplayText { get; set; }
    }

    public class RowCellStyleEventArgs : EventArgs
    {
        public GridColumn Column { get; internal set; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public abstract class BaseView : Component, ISupportInitialize
    {
        public GridControl GridControl { get; set; }

        public string Name { get; set; }

        internal abstract void Attach(GridControl control);

        internal abstract void Bind(object dataSource);

        public void BeginInit() { }

        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum NewItemRowPosition { None, Bottom }

    public class GridOptionsBehavior
    {
        internal Action Changed;
        private bool editable = true;

        public bool Editable { get { return editable; } set { editable = value; Changed?.Invoke(); } }

        public EditorShowMode EditorShowMode { get; set; }
    }

    public class GridOptionsView
    {
        internal Action Changed;
        private NewItemRowPosition newItemRowPosition;

        public NewItemRowPosition NewItemRowPosition { get { return newItemRowPosition; } set { newItemRowPosition = value; Changed?.Invoke(); } }

        /// <summary>
        /// ColumnAutoWidth, ShowFooter and ShowGroupPanel are only stored, as are the options of
        /// the next four classes: no code in this stub reads them, whereas DevExpress changes the
        /// view's layout and behaviour with them.
        /// </summary>
        public bool ColumnAutoWidth { get; set; } = true;

        public bool ShowFooter { get; set; }

        public bool ShowGroupPanel { get; set; } = true;
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
    }

    public class GridOptionsNavigation
    {
        public bool EnterMoveNextColumn { get; set; }
    }

    public class GridOptionsSelection
    {
        public bool InvertSelection { get; set; }
    }

    public class GridOptionsCustomization
    {
        public bool AllowSort { get; set; } = true;
    }

    public class GridView : BaseView
    {
        private ValidatingDataGridView grid;
        /// <summary>
        /// Row handles in this stub are plain DataGridView row indices, so they follow display
        /// order. DevExpress keeps handles apart from visible indices and gives group rows and the
        /// new item row special negative handles.
        /// </summary>
        private int focusedRowHandle = -1;
        private bool ensurePending;

        public GridView()
        {
            OptionsBehavior.Changed = OptionsView.Changed = ApplyEditable;
        }

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event ValidateRowEventHandler ValidateRow;
        public event InvalidRowExceptionEventHandler InvalidRowException;
        public event EventHandler DataSourceChanged;
        public event KeyEventHandler KeyDown;
        public event EventHandler<CustomColumnDisplayTextEventArgs> CustomColumnDisplayText;
        public event EventHandler<RowCellStyleEventArgs> RowCellStyle;

        public int RowCount { get { return grid == null ? 0 : grid.Rows.Count; } }

        /// <summary>The index of the focused row, -1 when none is focused.</summary>
        public int FocusedRowHandle { get { return grid?.CurrentRow == null ? -1 : grid.CurrentRow.Index; } }

        public GridColumn FocusedColumn { get { return grid?.CurrentCell?.OwningColumn.Tag as GridColumn; } }

        internal override void Attach(GridControl control)
        {
            grid = control.Grid;
            grid.CellClick += (s, e) =>
            {
                if (OptionsBehavior.EditorShowMode == EditorShowMode.Click && e.ColumnIndex >= 0 && e.RowIndex >= 0)
                    grid.BeginEdit(true);
            };
            grid.CurrentCellChanged += (s, e) => OnFocusedRowChanged();
            grid.CellBeginEdit += (s, e) => e.Cancel = !OptionsBehavior.Editable || !((GridColumn)grid.Columns[e.ColumnIndex].Tag).OptionsColumn.AllowEdit;
            grid.CellValidating += Grid_CellValidating;
            grid.LeavingRow = () => !OptionsBehavior.Editable || IsEmpty(RowOf(grid.CurrentCellAddress.Y)) || ValidateFocusedRow();
            grid.CellValueChanged += (s, e) => ((e.ColumnIndex < 0 ? null : (GridColumn)grid.Columns[e.ColumnIndex].Tag)?.ColumnEdit as RepositoryItemComboBox)?.RaiseSelectedValueChanged();
            grid.CellFormatting += Grid_CellFormatting;
            grid.DataError += (s, e) => e.ThrowException = false;
            grid.KeyPressed = (s, e) => KeyDown?.Invoke(this, e);
            ApplyEditable();
        }

        internal override void Bind(object dataSource)
        {
            grid.DataSource = null;
            // Every bind drops all columns and makes new ones only for a DataTable, one per data
            // column, none of them sortable. DevExpress keeps columns already defined, builds them
            // automatically from other list sources too, and lets the user sort by default.
            grid.Columns.Clear();
            Columns.Clear();
            if (dataSource is DataTable table)
            {
                foreach (DataColumn dataColumn in table.Columns)
                {
                    var column = new GridColumn(new DataGridViewTextBoxColumn
                    {
                        DataPropertyName = dataColumn.ColumnName,
                        Name = dataColumn.ColumnName,
                        HeaderText = dataColumn.ColumnName,
                        SortMode = DataGridViewColumnSortMode.NotSortable,
                    });
                    grid.Columns.Add(column.Column);
                    Columns.Add(column);
                }
            }
            grid.DataSource = dataSource;
            if (dataSource != null)
                ((CurrencyManager)grid.BindingContext[dataSource]).ListChanged += (s, e) =>
                {
                    if (!grid.IsHandleCreated || ensurePending)
                        return;
                    ensurePending = true;
                    grid.BeginInvoke(new Action(() =>
                    {
                        ensurePending = false;
                        EnsureNewItemRow();
                    }));
                };
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A view that stops being editable drops the edit in progress and its empty new item row.</summary>
        private void ApplyEditable()
        {
            if (grid == null)
                return;
            if (!OptionsBehavior.Editable && grid.DataSource != null)
            {
                grid.CancelEdit();
                grid.BindingContext[grid.DataSource].CancelCurrentEdit();
                DataRowView last = RowOf(grid.Rows.Count - 1);
                if (last != null && IsEmpty(last))
                    last.Row.Table.Rows.Remove(last.Row);
            }
            EnsureNewItemRow();
            grid.Invalidate();
        }

        /// <summary>While the view is editable with a new item row, one empty row stands at the bottom for the next entry; an empty
        /// row that a change of the data left above it goes. (Windows Forms' own row for new entries is not used: Mono loses what is typed into it.)</summary>
        private void EnsureNewItemRow()
        {
            // Unlike the DevExpress new item row, which is not part of the data source until its
            // values are posted, this stub adds a real empty DataRow to the table. That row counts
            // in RowCount and in the DataTable's rows.
            if (!OptionsBehavior.Editable || OptionsView.NewItemRowPosition == NewItemRowPosition.None || !(grid.DataSource is DataTable table))
                return;
            for (int i = grid.Rows.Count - 2; i >= 0; i--)
                if (i != FocusedRowHandle && IsEmpty(RowOf(i)))
                    table.Rows.Remove(RowOf(i).Row);
            if (grid.Rows.Count == 0 || !IsEmpty(RowOf(grid.Rows.Count - 1)))
                table.Rows.Add(table.NewRow());
        }

        private static bool IsEmpty(DataRowView row)
        {
            return row == null || (row.Row.RowState & (DataRowState.Deleted | DataRowState.Detached)) != 0 || row.Row.ItemArray.All(v => Convert.ToString(v) == "");
        }

        private DataRowView RowOf(int rowHandle)
        {
            return rowHandle < 0 || rowHandle >= grid.Rows.Count ? null : grid.Rows[rowHandle].DataBoundItem as DataRowView;
        }

        private void OnFocusedRowChanged()
        {
            int previous = focusedRowHandle;
            focusedRowHandle = grid.CurrentCell == null ? -1 : grid.CurrentCell.RowIndex;
            if (previous != focusedRowHandle)
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, focusedRowHandle));
        }

        private void Grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only an editor whose value changed is validated (Mono does not tell whether the current cell is dirty).
            if (!grid.IsCurrentCellInEditMode || Equals(e.FormattedValue, grid[e.ColumnIndex, e.RowIndex].FormattedValue))
                return;
            var args = new BaseContainerValidateEditorEventArgs(e.FormattedValue);
            ValidatingEditor?.Invoke(this, args);
            e.Cancel = !args.Valid;
            grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = args.Valid ? "" : args.ErrorText;
        }

        /// <summary>ValidateRow, then InvalidRowException for an invalid row: by default it shows the error text.</summary>
        private bool ValidateFocusedRow()
        {
            var args = new ValidateRowEventArgs();
            ValidateRow?.Invoke(this, args);
            if (args.Valid)
                return true;
            var exception = new InvalidRowExceptionEventArgs { ErrorText = args.ErrorText };
            InvalidRowException?.Invoke(this, exception);
            if (exception.ExceptionMode == ExceptionMode.DisplayError)
                MessageBox.Show(exception.ErrorText);
            return false;
        }

        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var column = (GridColumn)grid.Columns[e.ColumnIndex].Tag;
            var text = new CustomColumnDisplayTextEventArgs { Column = column, Value = e.Value, DisplayText = Convert.ToString(e.Value) };
            CustomColumnDisplayText?.Invoke(this, text);
            if (text.DisplayText != Convert.ToString(e.Value))
            {
                e.Value = text.DisplayText;
                e.FormattingApplied = true;
            }
            var style = new RowCellStyleEventArgs { Column = column };
            style.Appearance.BackColor = e.CellStyle.BackColor;
            RowCellStyle?.Invoke(this, style);
            e.CellStyle.BackColor = style.Appearance.BackColor;
        }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            return RowOf(rowHandle)?[fieldName];
        }

        public object GetFocusedRowCellValue(string fieldName)
        {
            return grid?.CurrentRow == null ? null : GetRowCellValue(grid.CurrentRow.Index, fieldName);
        }

        public void SetFocusedRowCellValue(GridColumn column, object value)
        {
            DataRowView row = grid?.CurrentRow == null ? null : RowOf(grid.CurrentRow.Index);
            if (row != null && !Equals(row[column.FieldName], value))
                row[column.FieldName] = value;
        }

        /// <summary>Closes the active editor and posts its value to the row, after ValidatingEditor.</summary>
        public bool PostEditor() { return grid.EndEdit(); }

        /// <summary>Posts the focused row to the data source, after ValidateRow.</summary>
        public bool UpdateCurrentRow()
        {
            if (grid.CurrentRow == null || IsEmpty(RowOf(grid.CurrentRow.Index)) || !ValidateFocusedRow())
                return false;
            grid.BindingContext[grid.DataSource].EndCurrentEdit();
            return true;
        }

        /// <summary>Appends an empty row to the data source and focuses it.</summary>
        public void AddNewRow()
        {
            var table = (DataTable)grid.DataSource;
            table.Rows.Add(table.NewRow());
            grid.CurrentCell = grid.Rows[grid.Rows.Count - 1].Cells[0];
        }

        public void DeleteRow(int rowHandle)
        {
            RowOf(rowHandle)?.Delete();
        }

        public void BestFitColumns() { grid.AutoResizeColumns(); }
    }
}
