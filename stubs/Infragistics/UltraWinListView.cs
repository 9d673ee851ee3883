// Stand-in for the Infragistics WinForms list view, namespace Infragistics.Win.UltraWinListView:
// UltraListView is a ListView in details view; the main column and the sub-item columns are its
// column headers and an item is a ListViewItem with sub-items. Written from the callers in this
// code base, not from the vendor's library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
    public enum UltraListViewStyle { Details }
    public enum AutoFitColumns { Default, ResizeAllColumns }

    public class UltraListView : ListView, ISupportInitialize
    {
        public UltraListView()
        {
            base.View = System.Windows.Forms.View.Details;
            // Items selected from code (select all, none) show while the focus is elsewhere.
            HideSelection = false;
            MainColumn = new UltraListViewMainColumn(this);
            SubItemColumns = new UltraListViewSubItemColumnsCollection(this);
            ViewSettingsDetails = new ViewSettingsDetails(this);
            SelectedItems = new SelectedItemsCollection(this);
            UIElement = new UIElement(HitTestElement);
        }

        public UltraListViewMainColumn MainColumn { get; private set; }

        public UltraListViewSubItemColumnsCollection SubItemColumns { get; private set; }

        public ViewSettingsDetails ViewSettingsDetails { get; private set; }

        public new SelectedItemsCollection SelectedItems { get; private set; }

        /// <summary>Hit test in the list's client coordinates; the element's context is the item there.</summary>
        public UIElement UIElement { get; private set; }

        public new UltraListViewStyle View
        {
            // The getter always gives Details and the setter ignores its value, so the list never
            // leaves details view; the Infragistics control switches to whatever view style it is
            // given, such as List or Icons.
            get { return UltraListViewStyle.Details; }
            set { base.View = System.Windows.Forms.View.Details; }
        }

        private UIElement HitTestElement(Point point)
        {
            if (!ClientRectangle.Contains(point))
                return null;
            return new UIElement(GetItemAt(point.X, point.Y));
        }

        /// <summary>With ResizeAllColumns the columns share the width in the ratio of their set widths.</summary>
        internal void FitColumns()
        {
            if (ViewSettingsDetails == null || ViewSettingsDetails.AutoFitColumns != AutoFitColumns.ResizeAllColumns)
                return;
            List<UltraListViewColumn> columns = new List<UltraListViewColumn> { MainColumn };
            columns.AddRange(SubItemColumns);
            int total = columns.Sum(c => c.Width);
            int room = ClientSize.Width;
            if (total <= 0 || room <= 0)
                return;
            foreach (UltraListViewColumn column in columns)
                column.Header.Width = column.Width * room / total;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            FitColumns();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            FitColumns();
        }
    }

    public abstract class UltraListViewColumn
    {
        private int width = 100;

        internal UltraListViewColumn(string key)
        {
            Key = key;
            Header = new ColumnHeader();
        }

        internal ColumnHeader Header { get; private set; }

        internal UltraListView List { get; set; }

        public string Key { get; set; }

        public string Text
        {
            get { return Header.Text; }
            set { Header.Text = value; }
        }

        public int Width
        {
            get { return width; }
            set
            {
                width = value;
                Header.Width = value;
                if (List != null)
                    List.FitColumns();
            }
        }
    }

    public class UltraListViewMainColumn : UltraListViewColumn
    {
        internal UltraListViewMainColumn(UltraListView list) : base(null)
        {
            List = list;
            list.Columns.Add(Header);
        }
    }

    public class UltraListViewSubItemColumn : UltraListViewColumn
    {
        public UltraListViewSubItemColumn(string key) : base(key)
        {
            Text = key;
        }
    }

    public class UltraListViewSubItemColumnsCollection : IEnumerable<UltraListViewSubItemColumn>
    {
        private readonly UltraListView list;
        private readonly List<UltraListViewSubItemColumn> columns = new List<UltraListViewSubItemColumn>();

        internal UltraListViewSubItemColumnsCollection(UltraListView list)
        {
            this.list = list;
        }

        public UltraListViewSubItemColumn this[int index] { get { return columns[index]; } }

        public void AddRange(UltraListViewSubItemColumn[] range)
        {
            foreach (UltraListViewSubItemColumn column in range)
            {
                column.List = list;
                columns.Add(column);
                list.Columns.Add(column.Header);
            }
            list.FitColumns();
        }

        public IEnumerator<UltraListViewSubItemColumn> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ViewSettingsDetails
    {
        private readonly UltraListView list;
        private AutoFitColumns autoFitColumns;

        internal ViewSettingsDetails(UltraListView list)
        {
            this.list = list;
        }

        public AutoFitColumns AutoFitColumns
        {
            get { return autoFitColumns; }
            set { autoFitColumns = value; list.FitColumns(); }
        }

        public bool FullRowSelect
        {
            get { return list.FullRowSelect; }
            set { list.FullRowSelect = value; }
        }

        /// <summary>Kept only: the items carry no images.</summary>
        public Size ImageSize { get; set; }
    }

    /// <summary>An item: the main column's value and one value for each sub-item column.</summary>
    public class UltraListViewItem : ListViewItem
    {
        /// <summary>
        /// The values are kept only as their text from Convert.ToString, so the item holds no value
        /// objects; an Infragistics UltraListViewItem keeps the objects it is given as its value
        /// and sub-item values.
        /// </summary>
        public UltraListViewItem(object value, object[] subItemValues) : base(Convert.ToString(value))
        {
            foreach (object subItem in subItemValues)
                SubItems.Add(Convert.ToString(subItem));
        }
    }

    public class SelectedItemsCollection : IEnumerable<UltraListViewItem>
    {
        private readonly UltraListView list;

        internal SelectedItemsCollection(UltraListView list)
        {
            this.list = list;
        }

        public int Count { get { return list.SelectedIndices.Count; } }

        public void Add(UltraListViewItem item)
        {
            item.Selected = true;
        }

        public void Clear()
        {
            foreach (ListViewItem item in list.Items)
                item.Selected = false;
        }

        public IEnumerator<UltraListViewItem> GetEnumerator()
        {
            List<UltraListViewItem> items = list.Items.Cast<ListViewItem>().Where(i => i.Selected).OfType<UltraListViewItem>().ToList();
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
