// Stand-in for DevExpress.XtraEditors and DevExpress.Utils (DevExpress is not served by any registry): the repository
// items that a grid column edits with, the editor event arguments, and XtraMessageBox. Only the called members.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.Utils
{
    public enum EditorShowMode { Default, Click }

    public class AppearanceObject
    {
        public Color BackColor { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum TextEditStyles { Standard, HideTextEditor }

    public enum BestFitMode { None, BestFitResizePopup }

    public enum ExceptionMode { DisplayError, NoAction }

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; }

        public object Value { get; set; }

        public bool Valid { get; set; } = true;

        public string ErrorText { get; set; }
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public class ComboBoxItemCollection : Collection<object>
    {
        internal event EventHandler Changed;

        /// <summary>
        /// Only insertion raises Changed in this stub, so removing or replacing items leaves a
        /// filled column's list as it was, whereas a DevExpress combo box always offers its current
        /// Items.
        /// </summary>
        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The editor of a grid column: it fills the column's drop-down list whenever its items change.</summary>
    public abstract class RepositoryItem : Component
    {
        internal event EventHandler Changed;

        public TextEditStyles TextEditStyle { get; set; }

        protected void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

        internal abstract void Fill(DataGridViewComboBoxColumn column);
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        public RepositoryItemComboBox() { Items.Changed += (s, e) => OnChanged(); }

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

        public event EventHandler SelectedValueChanged;

        internal void RaiseSelectedValueChanged() { SelectedValueChanged?.Invoke(this, EventArgs.Empty); }

        internal override void Fill(DataGridViewComboBoxColumn column)
        {
            column.Items.Clear();
            foreach (object item in Items)
                column.Items.Add(item);
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItem
    {
        private object dataSource;
        private string valueMember, displayMember;

        public RepositoryItemLookUpEdit Properties { get { return this; } }

        public object DataSource { get { return dataSource; } set { dataSource = value; OnChanged(); } }

        public string ValueMember { get { return valueMember; } set { valueMember = value; OnChanged(); } }

        public string DisplayMember { get { return displayMember; } set { displayMember = value; OnChanged(); } }

        public BestFitMode BestFitMode { get; set; }

        /// <summary>
        /// NullText is stored but never shown in this stub, whereas DevExpress displays it in place
        /// of a null value.
        /// </summary>
        public string NullText { get; set; }

        /// <summary>The stand-in's drop-down list sizes itself to its items, so there is nothing to fit.</summary>
        public void BestFit() { }

        internal override void Fill(DataGridViewComboBoxColumn column)
        {
            if (valueMember == null || displayMember == null)
                return;
            column.ValueMember = valueMember;
            column.DisplayMember = displayMember;
            column.DataSource = dataSource;
        }
    }
}
