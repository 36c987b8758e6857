// Stand-in for DevExpress.XtraBars (DevExpress is not served by any registry): a Bar is a Windows Forms ToolStrip
// and each BarItem one of its items. Only the members that the form and the framework call.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarButtonStyle { Default, DropDown }

    public enum BarItemVisibility { Always, Never }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }

        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class Bar : ToolStrip
    {
        public BarItemLink AddItem(BarItem item)
        {
            Items.Add(item.ToolStripItem);
            return new BarItemLink(this, item);
        }
    }

    public class BarItemLink
    {
        private readonly Bar bar;
        private readonly BarItem item;

        internal BarItemLink(Bar bar, BarItem item)
        {
            this.bar = bar;
            this.item = item;
        }

        /// <summary>With true, a separator goes before the item and shares its visibility.</summary>
        public bool BeginGroup
        {
            get { return item.Separator != null; }
            set
            {
                // Setting false leaves an existing separator in place in this stub, unlike
                // DevExpress, where the link no longer starts a group.
                if (!value || item.Separator != null)
                    return;
                item.Separator = new ToolStripSeparator();
                bar.Items.Insert(bar.Items.IndexOf(item.ToolStripItem), item.Separator);
            }
        }
    }

    public abstract class BarItem : Component
    {
        internal readonly ToolStripItem ToolStripItem;
        internal ToolStripSeparator Separator;

        protected BarItem(ToolStripItem toolStripItem)
        {
            ToolStripItem = toolStripItem;
            toolStripItem.Click += (s, e) => ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }

        public event ItemClickEventHandler ItemClick;

        public string Caption { get { return ToolStripItem.Text; } set { ToolStripItem.Text = value; } }

        public bool Enabled { get { return ToolStripItem.Enabled; } set { ToolStripItem.Enabled = value; } }

        public Image Glyph { get { return ToolStripItem.Image; } set { ToolStripItem.Image = value; } }

        public BarItemVisibility Visibility
        {
            get { return ToolStripItem.Available ? BarItemVisibility.Always : BarItemVisibility.Never; }
            set
            {
                ToolStripItem.Available = value == BarItemVisibility.Always;
                if (Separator != null)
                    Separator.Available = ToolStripItem.Available;
            }
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem() : base(new ToolStripButton()) { }

        /// <summary>
        /// DropDownControl and ButtonStyle are only stored here; DevExpress shows a drop-down part
        /// for ButtonStyle DropDown.
        /// </summary>
        public object DropDownControl { get; set; }

        public BarButtonStyle ButtonStyle { get; set; }
    }

    public class BarStaticItem : BarItem
    {
        public BarStaticItem() : base(new ToolStripLabel()) { }
    }

    public class PopupMenu : Component, ISupportInitialize
    {
        public void BeginInit() { }

        public void EndInit() { }
    }
}
