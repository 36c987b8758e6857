using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Torvoza.Core;

namespace Torvoza.Controls
{
    /// <summary>Base of bill forms: a toolbar on top, a status bar at the bottom and the toolbar's 16x16 images.</summary>
    public class FormBill : Form
    {
        public enum EditStatus { Uninitiated, AddNew, Edited }

        protected Bar barNavigation = new Bar { Dock = DockStyle.Top };
        protected Bar barStatus = new Bar { Dock = DockStyle.Bottom };
        protected ImageList imageList1 = new ImageList { ImageSize = new Size(16, 16) };
        protected PopupMenu popupMenuContext = new PopupMenu();
        protected EditStatus CurrentEditStatus = EditStatus.Uninitiated;

        protected override void OnLoad(System.EventArgs e)
        {
            // Added after the form's own controls, the bars are docked first and a control that fills the form takes the rest.
            Controls.Add(barNavigation);
            Controls.Add(barStatus);
            base.OnLoad(e);
        }
    }

    public enum ToolbarItems { Edit, Save, Cancel, ImportItem, ExportItems, Exit }

    public class ToolbarManager
    {
        /// <summary>Each item's caption and the key of its image.</summary>
        private static readonly Dictionary<ToolbarItems, string[]> Definitions = new Dictionary<ToolbarItems, string[]>
        {
            { ToolbarItems.Edit, new[] { "修改(&M)", "Modify" } },
            { ToolbarItems.Save, new[] { "保存(&S)", "Save" } },
            { ToolbarItems.Cancel, new[] { "取消(&C)", "Cancel" } },
            { ToolbarItems.ImportItem, new[] { "导入(&I)", "Import" } },
            { ToolbarItems.ExportItems, new[] { "导出(&O)", "Export" } },
            { ToolbarItems.Exit, new[] { "退出(&X)", "Exit" } },
        };

        private readonly Bar toolbar;
        private readonly ImageList images;
        private readonly BarStaticItem statusItem = new BarStaticItem();
        private readonly Dictionary<ToolbarItems, BarItem> items = new Dictionary<ToolbarItems, BarItem>();

        public ToolbarManager(Bar toolbar, ImageList images, Bar status)
        {
            this.toolbar = toolbar;
            this.images = images;
            status.AddItem(statusItem);
        }

        /// <summary>One button per item, in that order; the items of groupStarts begin a group. 退出 closes the form.</summary>
        public void InitToolbar(ToolbarItems[] toolbarItems, ToolbarItems[] groupStarts)
        {
            foreach (ToolbarItems item in toolbarItems)
            {
                string[] definition = Definitions[item];
                var button = new BarButtonItem
                {
                    Caption = LanguageManager.GetLanguage("", item.ToString(), definition[0]),
                    Glyph = images.Images[definition[1]],
                };
                toolbar.AddItem(button).BeginGroup = System.Array.IndexOf(groupStarts, item) >= 0;
                items[item] = button;
            }
            if (items.ContainsKey(ToolbarItems.Exit))
                items[ToolbarItems.Exit].ItemClick += (s, e) => toolbar.FindForm().Close();
        }

        public BarItem GetBarItem(ToolbarItems item)
        {
            return items.TryGetValue(item, out BarItem barItem) ? barItem : null;
        }

        /// <summary>Browsing enables 编辑 and disables 保存 and 取消, editing the reverse; the status bar shows the state.</summary>
        public void SetBarItemStatus(FormBill.EditStatus status)
        {
            bool browsing = status == FormBill.EditStatus.Uninitiated;
            foreach (KeyValuePair<ToolbarItems, BarItem> item in items)
            {
                if (item.Key == ToolbarItems.Edit)
                    item.Value.Enabled = browsing;
                else if (item.Key == ToolbarItems.Save || item.Key == ToolbarItems.Cancel)
                    item.Value.Enabled = !browsing;
            }
            statusItem.Caption = LanguageManager.GetLanguage("", "", browsing ? "浏览" : "编辑");
        }
    }

    public class DevGridControl : GridControl
    {
    }

    public class DevGridView : GridView
    {
        public DevGridView()
        {
            KeyDown += DevGridView_KeyDown;
            CustomColumnDisplayText += (s, e) =>
            {
                if (!DisplayZeros && e.Value != null && (e.Value is int || e.Value is decimal || e.Value is double) && System.Convert.ToDecimal(e.Value) == 0)
                    e.DisplayText = "";
            };
            RowCellStyle += (s, e) =>
            {
                if (AllowSetEditColumnColor && OptionsBehavior.Editable && e.Column.OptionsColumn.AllowEdit)
                    e.Appearance.BackColor = Color.LightYellow;
            };
        }

        /// <summary>Users add rows while the view is editable.</summary>
        public bool AllowAddRow
        {
            get { return OptionsView.NewItemRowPosition != NewItemRowPosition.None; }
            set { OptionsView.NewItemRowPosition = value ? NewItemRowPosition.Bottom : NewItemRowPosition.None; }
        }

        /// <summary>Delete removes the focused row while the view is editable.</summary>
        public bool AllowDeleteRow { get; set; }

        /// <summary>Asks before a row is deleted.</summary>
        public bool ShowDeleteMessage { get; set; }

        /// <summary>With false, a numeric 0 shows blank.</summary>
        public bool DisplayZeros { get; set; } = true;

        /// <summary>Editable columns are tinted while the view is editable.</summary>
        public bool AllowSetEditColumnColor { get; set; }

        /// <summary>Appends an empty row and focuses it.</summary>
        public void NewRow()
        {
            AddNewRow();
        }

        private void DevGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete || !AllowDeleteRow || !OptionsBehavior.Editable || FocusedRowHandle < 0)
                return;
            e.Handled = true;
            if (ShowDeleteMessage && XtraMessageBox.Show(LanguageManager.GetLanguage("", "", "确定要删除当前行吗？"), "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            DeleteRow(FocusedRowHandle);
        }
    }
}
