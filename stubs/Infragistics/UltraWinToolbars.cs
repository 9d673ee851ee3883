// Stand-in for the Infragistics WinForms toolbars manager, namespace Infragistics.Win.UltraWinToolbars:
// at EndInit the manager builds from its tools and toolbars a MenuStrip (the main menu bar) and
// ToolStrips in the dock areas, and ContextMenuStrips for popup menus. The root tool of a key
// (in manager.Tools) holds the shared caption, state, image and shortcut; the tools placed on bars
// and menus are instances that refer to it by key. Clicks raise ToolClick with the tool; the
// form's keys run the shortcuts, also of tools on no menu. Written from the callers in this code
// base, not from the vendor's library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public enum DockedPosition { Top, Bottom, Left, Right, Floating }
    public enum RuntimeCustomizationOptions { Default, None }
    public enum ToolDisplayStyle { Default, ImageAndText }

    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
    public delegate void ToolEventHandler(object sender, ToolEventArgs e);
    public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);

    public class ToolClickEventArgs : EventArgs
    {
        internal ToolClickEventArgs(ToolBase tool)
        {
            Tool = tool;
        }

        public ToolBase Tool { get; private set; }
    }

    public class ToolEventArgs : EventArgs
    {
        internal ToolEventArgs(ToolBase tool)
        {
            Tool = tool;
        }

        public ToolBase Tool { get; private set; }
    }

    /// <summary>
    /// These arguments carry neither the tool nor a Cancel flag, and the drop-down always opens;
    /// the Infragistics arguments for this event name the tool being dropped down and let a handler
    /// cancel it.
    /// </summary>
    public class BeforeToolDropdownEventArgs : EventArgs { }

    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        private readonly List<UltraToolbarsDockArea> dockAreas = new List<UltraToolbarsDockArea>();
        private readonly List<ToolStrip> strips = new List<ToolStrip>();
        private readonly Dictionary<string, ContextMenuStrip> popups = new Dictionary<string, ContextMenuStrip>();
        private bool built;
        private bool refreshing;

        public event ToolClickEventHandler ToolClick;
        public event ToolEventHandler ToolValueChanged;
        public event BeforeToolDropdownEventHandler BeforeToolDropdown;

        public UltraToolbarsManager(IContainer container)
        {
            container.Add(this);
            Tools = new ToolsCollection(this);
            Toolbars = new UltraToolbarsCollection(this);
            ToolbarSettings = new ToolbarSettings();
            MiniToolbar = new MiniToolbar();
        }

        /// <summary>The root tools: one for each key, holding the shared properties.</summary>
        public ToolsCollection Tools { get; private set; }

        public UltraToolbarsCollection Toolbars { get; private set; }

        /// <summary>Defaults for every toolbar.</summary>
        public ToolbarSettings ToolbarSettings { get; private set; }

        /// <summary>The form whose keys run the tools' shortcuts.</summary>
        public Control DockWithinContainer { get; set; }

        /// <summary>Toolbars cannot be moved: the bars have no grip.</summary>
        public bool LockToolbars { get; set; }

        // Kept only: the stand-in has no customizing, mini toolbar or delayed menus.
        public int DesignerFlags { get; set; }
        public Type DockWithinContainerBaseType { get; set; }
        public MiniToolbar MiniToolbar { get; private set; }
        public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; }
        public int ShowFullMenusDelay { get; set; }
        public bool ShowQuickCustomizeButton { get; set; }

        /// <summary>Shows a popup menu tool as a context menu at the mouse pointer.</summary>
        public void ShowPopup(string key)
        {
            ContextMenuStrip strip = PopupStrip(key);
            if (strip != null)
                strip.Show(Cursor.Position);
        }

        /// <summary>A right-click on the control shows the popup menu tool.</summary>
        public void SetContextMenuUltra(Control control, string key)
        {
            control.MouseUp += (s, e) =>
            {
                if (e.Button == MouseButtons.Right)
                    ShowPopup(key);
            };
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            Build();
        }

        internal void AddDockArea(UltraToolbarsDockArea area)
        {
            if (!dockAreas.Contains(area))
                dockAreas.Add(area);
        }

        internal ToolBase FindRoot(string key)
        {
            return Tools.Find(key);
        }

        internal void Click(ToolBase root)
        {
            StateButtonTool state = root as StateButtonTool;
            if (state != null)
                state.Checked = !state.Checked;
            if (ToolClick != null)
                ToolClick(this, new ToolClickEventArgs(root));
        }

        internal void RaiseToolValueChanged(ToolBase root)
        {
            if (ToolValueChanged != null)
                ToolValueChanged(this, new ToolEventArgs(root));
        }

        private void RaiseBeforeToolDropdown()
        {
            if (BeforeToolDropdown != null)
                BeforeToolDropdown(this, new BeforeToolDropdownEventArgs());
            Refresh();
        }

        private void Build()
        {
            // The build runs once, at the first EndInit, so toolbars and tools added afterwards
            // never get strips or items; the Infragistics manager shows toolbars and tools added
            // at run time.
            if (built)
                return;
            built = true;
            Form form = DockWithinContainer as Form;
            // Rows are stacked from the top: the bars are added last row first, since a docked
            // control added later sits further out.
            IEnumerable<UltraToolbar> bars = Toolbars.Where(b => b.Visible && b.DockedPosition != DockedPosition.Floating)
                .OrderBy(b => b.DockedRow).Reverse();
            foreach (UltraToolbar bar in bars)
            {
                ToolStrip strip = bar.IsMainMenuBar ? new MenuStrip() : new ToolStrip();
                strip.Tag = bar;
                // Every strip docks Top with a horizontal layout, even inside a left or right dock
                // area, where Infragistics lays the bar out vertically.
                strip.Dock = DockStyle.Top;
                if (LockToolbars)
                    strip.GripStyle = ToolStripGripStyle.Hidden;
                AddItems(strip.Items, bar.Tools, bar.IsMainMenuBar);
                strips.Add(strip);
                UltraToolbarsDockArea area = dockAreas.FirstOrDefault(a => a.DockedPosition == bar.DockedPosition);
                if (area != null)
                    area.Controls.Add(strip);
                else if (DockWithinContainer != null)
                    DockWithinContainer.Controls.Add(strip);
                if (bar.IsMainMenuBar && form != null)
                    form.MainMenuStrip = (MenuStrip)strip;
            }
            if (form != null)
            {
                form.KeyPreview = true;
                form.KeyDown += OnFormKeyDown;
            }
            Refresh();
        }

        private void AddItems(ToolStripItemCollection items, ToolsCollection tools, bool menu)
        {
            foreach (ToolBase tool in tools)
            {
                // Shown only when the tool starts a group and something is shown before it.
                items.Add(new ToolStripSeparator { Tag = tool });
                items.Add(CreateItem(tool, menu));
            }
        }

        private ToolStripItem CreateItem(ToolBase tool, bool menu)
        {
            ToolBase root = tool.Root;
            ToolStripItem item;
            if (root is PopupMenuTool)
            {
                ToolStripDropDownItem dropDown = menu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
                AddItems(dropDown.DropDownItems, ((PopupMenuTool)root).Tools, true);
                dropDown.DropDownOpening += (s, e) => RaiseBeforeToolDropdown();
                item = dropDown;
            }
            else if (root is ComboBoxTool)
            {
                ComboBoxTool combo = (ComboBoxTool)root;
                ToolStripComboBox box = new ToolStripComboBox();
                box.DropDownStyle = ComboBoxStyle.DropDownList;
                if (tool.InstanceProps.Width > 0)
                {
                    box.AutoSize = false;
                    box.Width = tool.InstanceProps.Width;
                }
                box.SelectedIndexChanged += (s, e) =>
                {
                    if (!refreshing && box.SelectedIndex != combo.SelectedIndex)
                        combo.SelectedIndex = box.SelectedIndex;
                };
                item = box;
            }
            else
            {
                item = menu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
                item.Click += (s, e) => Click(root);
            }
            item.Tag = tool;
            return item;
        }

        private ContextMenuStrip PopupStrip(string key)
        {
            ContextMenuStrip strip;
            // The popup's strip is built the first time it is shown and then reused, so tools
            // added to the popup afterwards never appear in it; Infragistics shows the popup's
            // current tools each time it opens.
            if (popups.TryGetValue(key, out strip))
                return strip;
            PopupMenuTool popup = FindRoot(key) as PopupMenuTool;
            if (popup == null)
                return null;
            strip = new ContextMenuStrip();
            AddItems(strip.Items, popup.Tools, true);
            strip.Opening += (s, e) => RaiseBeforeToolDropdown();
            popups[key] = strip;
            strips.Add(strip);
            Refresh();
            return strip;
        }

        /// <summary>Brings every built bar and menu up to date with the tools.</summary>
        internal void Refresh()
        {
            if (!built || refreshing)
                return;
            refreshing = true;
            try
            {
                // A bar with no tool shown is hidden.
                List<ToolStrip> shownBars = new List<ToolStrip>();
                foreach (ToolStrip strip in strips)
                {
                    UltraToolbar bar = strip.Tag as UltraToolbar;
                    bool shown = RefreshItems(strip.Items, bar);
                    if (bar != null)
                        strip.Visible = shown;
                    if (bar != null && shown)
                        shownBars.Add(strip);
                }
                foreach (UltraToolbarsDockArea area in dockAreas)
                    area.Fit(shownBars.Where(s => s.Parent == area));
            }
            finally
            {
                refreshing = false;
            }
        }

        private bool RefreshItems(ToolStripItemCollection items, UltraToolbar bar)
        {
            bool anyShown = false;
            foreach (ToolStripItem item in items)
            {
                ToolBase tool = (ToolBase)item.Tag;
                ToolBase root = tool.Root;
                SharedProps shared = root.SharedProps;
                if (item is ToolStripSeparator)
                {
                    item.Available = anyShown && tool.InstanceProps.IsFirstInGroup && shared.Visible;
                    continue;
                }
                item.Available = shared.Visible;
                item.Enabled = shared.Enabled;
                if (shared.AccessibleRole != AccessibleRole.Default)
                    item.AccessibleRole = shared.AccessibleRole;
                ToolStripComboBox box = item as ToolStripComboBox;
                if (box != null)
                {
                    item.ToolTipText = shared.Caption;
                    ((ComboBoxTool)root).Fill(box);
                }
                else
                {
                    item.Text = shared.Caption ?? "";
                    ShowImage(item, shared, bar);
                }
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                {
                    StateButtonTool state = root as StateButtonTool;
                    menuItem.Checked = state != null && state.Checked;
                    menuItem.ShortcutKeyDisplayString = shared.Shortcut == Shortcut.None
                        ? null : new KeysConverter().ConvertToString((Keys)shared.Shortcut);
                    menuItem.ShowShortcutKeys = shared.Shortcut != Shortcut.None;
                }
                ToolStripButton button = item as ToolStripButton;
                if (button != null && root is StateButtonTool)
                    button.Checked = ((StateButtonTool)root).Checked;
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null)
                    RefreshItems(dropDown.DropDownItems, null);
                anyShown |= shared.Visible;
            }
            return anyShown;
        }

        // Menus show the small image beside the caption; a bar shows the large image when it uses
        // large images, and text only when asked to or when the tool has no image.
        private void ShowImage(ToolStripItem item, SharedProps shared, UltraToolbar bar)
        {
            Image small = shared.AppearancesSmall.Appearance == null ? null : shared.AppearancesSmall.Appearance.Image;
            Image large = shared.AppearancesLarge.Appearance == null ? null : shared.AppearancesLarge.Appearance.Image;
            if (bar == null || bar.IsMainMenuBar)
            {
                item.Image = small ?? large;
                return;
            }
            bool useLarge = (bar.Settings.UseLargeImages == DefaultableBoolean.Default
                ? ToolbarSettings.UseLargeImages : bar.Settings.UseLargeImages) == DefaultableBoolean.True;
            item.Image = useLarge ? large ?? small : small ?? large;
            item.ImageScaling = ToolStripItemImageScaling.None;
            ToolDisplayStyle style = shared.DisplayStyle != ToolDisplayStyle.Default ? shared.DisplayStyle
                : bar.Settings.ToolDisplayStyle != ToolDisplayStyle.Default ? bar.Settings.ToolDisplayStyle
                : ToolbarSettings.ToolDisplayStyle;
            if (item.Image == null)
                item.DisplayStyle = ToolStripItemDisplayStyle.Text;
            else if (style == ToolDisplayStyle.ImageAndText)
                item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            else
                item.DisplayStyle = ToolStripItemDisplayStyle.Image;
            item.ToolTipText = shared.Caption;
        }

        // The first shown and enabled tool with the pressed shortcut runs, wherever the focus is.
        private void OnFormKeyDown(object sender, KeyEventArgs e)
        {
            Shortcut shortcut = (Shortcut)e.KeyData;
            foreach (ToolBase tool in Tools)
            {
                SharedProps shared = tool.SharedProps;
                if (shared.Shortcut == shortcut && shared.Enabled && shared.Visible && !(tool is PopupMenuTool))
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    Click(tool);
                    return;
                }
            }
        }
    }

    /// <summary>The container a form gives the bars docked on one of its sides.</summary>
    public class UltraToolbarsDockArea : Control
    {
        private DockedPosition dockedPosition;
        private UltraToolbarsManager manager;

        public DockedPosition DockedPosition
        {
            get { return dockedPosition; }
            set
            {
                dockedPosition = value;
                Dock = value == DockedPosition.Bottom ? DockStyle.Bottom
                    : value == DockedPosition.Left ? DockStyle.Left
                    : value == DockedPosition.Right ? DockStyle.Right
                    : DockStyle.Top;
            }
        }

        public UltraToolbarsManager ToolbarsManager
        {
            get { return manager; }
            set
            {
                manager = value;
                if (value != null)
                    value.AddDockArea(this);
            }
        }

        /// <summary>Takes the room of the bars shown in it.</summary>
        internal void Fit(IEnumerable<ToolStrip> shown)
        {
            if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                Width = shown.Sum(s => s.PreferredSize.Width);
            else
                Height = shown.Sum(s => s.PreferredSize.Height);
        }
    }

    public class UltraToolbar
    {
        public UltraToolbar(string key)
        {
            Key = key;
            Visible = true;
            NonInheritedTools = new ToolsCollection(this);
            Settings = new ToolbarSettings();
        }

        public string Key { get; private set; }

        internal UltraToolbarsManager Manager { get; set; }

        public ToolsCollection NonInheritedTools { get; private set; }

        /// <summary>The tools on the bar, the same as NonInheritedTools.</summary>
        public ToolsCollection Tools { get { return NonInheritedTools; } }

        public ToolbarSettings Settings { get; private set; }

        /// <summary>The menu bar is a MenuStrip; other bars are ToolStrips.</summary>
        public bool IsMainMenuBar { get; set; }

        /// <summary>A hidden or floating bar is not built; its tools can still be shown as popups.</summary>
        public bool Visible { get; set; }

        public DockedPosition DockedPosition { get; set; }

        /// <summary>Bars are stacked by row, row 0 outermost.</summary>
        public int DockedRow { get; set; }

        // Kept only: bars are not floated, moved or listed.
        public int DockedColumn { get; set; }
        public Point FloatingLocation { get; set; }
        public Size FloatingSize { get; set; }
        public bool ShowInToolbarList { get; set; }
        public string Text { get; set; }
    }

    public class UltraToolbarsCollection : IEnumerable<UltraToolbar>
    {
        private readonly UltraToolbarsManager manager;
        private readonly List<UltraToolbar> bars = new List<UltraToolbar>();

        internal UltraToolbarsCollection(UltraToolbarsManager manager)
        {
            this.manager = manager;
        }

        public UltraToolbar this[string key]
        {
            get
            {
                UltraToolbar bar = bars.FirstOrDefault(b => b.Key == key);
                if (bar == null)
                    throw new ArgumentException("No toolbar with the key '" + key + "'.", "key");
                return bar;
            }
        }

        public void AddRange(UltraToolbar[] range)
        {
            foreach (UltraToolbar bar in range)
            {
                bar.Manager = manager;
                bars.Add(bar);
            }
        }

        public IEnumerator<UltraToolbar> GetEnumerator()
        {
            return bars.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ToolbarSettings
    {
        public DefaultableBoolean UseLargeImages { get; set; }
        public ToolDisplayStyle ToolDisplayStyle { get; set; }

        // Kept only: bars always fill their row and cannot be customized.
        public DefaultableBoolean AllowCustomize { get; set; }
        public DefaultableBoolean FillEntireRow { get; set; }
    }

    public class MiniToolbar
    {
        public int ToolRowCount { get; set; }
    }

    /// <summary>The tools of the manager (the roots), of a toolbar or of a popup menu.</summary>
    public class ToolsCollection : IEnumerable<ToolBase>
    {
        private readonly object owner;
        private readonly List<ToolBase> tools = new List<ToolBase>();

        internal ToolsCollection(object owner)
        {
            this.owner = owner;
        }

        internal UltraToolbarsManager Manager
        {
            get
            {
                if (owner is UltraToolbarsManager)
                    return (UltraToolbarsManager)owner;
                if (owner is UltraToolbar)
                    return ((UltraToolbar)owner).Manager;
                return ((ToolBase)owner).Manager;
            }
        }

        public int Count { get { return tools.Count; } }

        public ToolBase this[int index] { get { return tools[index]; } }

        public ToolBase this[string key]
        {
            get
            {
                ToolBase tool = Find(key);
                if (tool == null)
                    throw new ArgumentException("No tool with the key '" + key + "'.", "key");
                return tool;
            }
        }

        public void AddRange(ToolBase[] range)
        {
            foreach (ToolBase tool in range)
            {
                // A tool whose key is already in the collection is added anyway, and Find then
                // gives the first one; the keyed tool collections in Infragistics refuse a
                // duplicate key.
                tool.Parent = this;
                tools.Add(tool);
            }
        }

        internal ToolBase Find(string key)
        {
            return tools.FirstOrDefault(t => t.Key == key);
        }

        public IEnumerator<ToolBase> GetEnumerator()
        {
            return tools.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public abstract class ToolBase
    {
        protected ToolBase(string key)
        {
            Key = key;
            SharedPropsInternal = new SharedProps(this);
            InstanceProps = new InstanceProps(this);
        }

        public string Key { get; private set; }

        /// <summary>This tool's own shared properties, as the designer sets them on root tools.</summary>
        public SharedProps SharedPropsInternal { get; private set; }

        /// <summary>The shared properties of the root tool with this key.</summary>
        public SharedProps SharedProps { get { return Root.SharedPropsInternal; } }

        /// <summary>The properties of this placing of the tool on a bar or menu.</summary>
        public InstanceProps InstanceProps { get; private set; }

        internal ToolsCollection Parent { get; set; }

        internal UltraToolbarsManager Manager { get { return Parent == null ? null : Parent.Manager; } }

        internal ToolBase Root
        {
            get
            {
                UltraToolbarsManager manager = Manager;
                ToolBase root = manager == null ? null : manager.FindRoot(Key);
                return root ?? this;
            }
        }

        internal void Changed()
        {
            UltraToolbarsManager manager = Manager;
            if (manager != null)
                manager.Refresh();
        }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key)
        {
        }
    }

    /// <summary>A button that is checked or not; a click toggles it before ToolClick.</summary>
    public class StateButtonTool : ToolBase
    {
        private bool isChecked;

        /// <summary>Option sets are not used: every state button stands alone.</summary>
        public StateButtonTool(string key, string optionSetKey) : base(key)
        {
        }

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; Changed(); }
        }
    }

    /// <summary>A menu; an instance on a bar or menu shows the root's tools.</summary>
    public class PopupMenuTool : ToolBase
    {
        private readonly ToolsCollection tools;

        public PopupMenuTool(string key) : base(key)
        {
            tools = new ToolsCollection(this);
        }

        public ToolsCollection Tools
        {
            get
            {
                PopupMenuTool root = Root as PopupMenuTool;
                return root == null || root == this ? tools : root.Tools;
            }
        }
    }

    /// <summary>
    /// A drop-down list of the values of its ValueList. Selecting a value, by the user or by code
    /// (Text or SelectedIndex), raises ToolValueChanged.
    /// </summary>
    public class ComboBoxTool : ToolBase
    {
        private ValueList valueList;
        private int selectedIndex = -1;

        public ComboBoxTool(string key) : base(key)
        {
            ValueList = new ValueList(0);
        }

        public ValueList ValueList
        {
            get { return valueList; }
            set
            {
                valueList = value ?? new ValueList(0);
                valueList.Changed += (s, e) =>
                {
                    if (selectedIndex >= valueList.ValueListItems.Count)
                        selectedIndex = -1;
                    Changed();
                };
                Changed();
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                int index = value >= 0 && value < valueList.ValueListItems.Count ? value : -1;
                if (index == selectedIndex)
                    return;
                selectedIndex = index;
                Changed();
                UltraToolbarsManager manager = Manager;
                if (manager != null)
                    manager.RaiseToolValueChanged(this);
            }
        }

        /// <summary>The text of the selected value; setting it selects the value with that text.</summary>
        public string Text
        {
            get { return selectedIndex < 0 ? "" : valueList.ValueListItems.DisplayText(selectedIndex); }
            set
            {
                int index = -1;
                for (int i = 0; i < valueList.ValueListItems.Count && index < 0; i++)
                {
                    if (valueList.ValueListItems.DisplayText(i) == value)
                        index = i;
                }
                SelectedIndex = index;
            }
        }

        internal void Fill(ToolStripComboBox box)
        {
            List<string> texts = new List<string>();
            for (int i = 0; i < valueList.ValueListItems.Count; i++)
                texts.Add(valueList.ValueListItems.DisplayText(i));
            if (!box.Items.Cast<object>().Select(o => o.ToString()).SequenceEqual(texts))
            {
                box.Items.Clear();
                box.Items.AddRange(texts.ToArray());
            }
            if (box.SelectedIndex != selectedIndex)
                box.SelectedIndex = selectedIndex;
        }
    }

    public class SharedProps
    {
        private readonly ToolBase tool;
        private string caption;
        private bool enabled = true;
        private bool visible = true;
        private Shortcut shortcut;
        private ToolDisplayStyle displayStyle;

        internal SharedProps(ToolBase tool)
        {
            this.tool = tool;
            AppearancesSmall = new ToolAppearances(tool);
            AppearancesLarge = new ToolAppearances(tool);
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; tool.Changed(); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; tool.Changed(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; tool.Changed(); }
        }

        public Shortcut Shortcut
        {
            get { return shortcut; }
            set { shortcut = value; tool.Changed(); }
        }

        public ToolDisplayStyle DisplayStyle
        {
            get { return displayStyle; }
            set { displayStyle = value; tool.Changed(); }
        }

        /// <summary>The image on menus.</summary>
        public ToolAppearances AppearancesSmall { get; private set; }

        /// <summary>The image on bars that use large images.</summary>
        public ToolAppearances AppearancesLarge { get; private set; }

        public AccessibleRole AccessibleRole { get; set; }

        /// <summary>Kept only: the stand-in has no customizer.</summary>
        public string CustomizerCaption { get; set; }
    }

    public class ToolAppearances
    {
        private readonly ToolBase tool;
        private Appearance appearance;

        internal ToolAppearances(ToolBase tool)
        {
            this.tool = tool;
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set
            {
                appearance = value;
                if (value != null)
                    value.Changed += (s, e) => tool.Changed();
                tool.Changed();
            }
        }
    }

    public class InstanceProps
    {
        private readonly ToolBase tool;
        private bool isFirstInGroup;
        private int width;

        internal InstanceProps(ToolBase tool)
        {
            this.tool = tool;
        }

        /// <summary>A separator is shown before the tool.</summary>
        public bool IsFirstInGroup
        {
            get { return isFirstInGroup; }
            set { isFirstInGroup = value; tool.Changed(); }
        }

        /// <summary>The width of a combo tool on a bar.</summary>
        public int Width
        {
            get { return width; }
            set { width = value; tool.Changed(); }
        }
    }
}
