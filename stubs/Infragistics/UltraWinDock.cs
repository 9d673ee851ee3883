// Stand-in for the Infragistics WinForms dock manager, namespace Infragistics.Win.UltraWinDock: the
// docking area and dockable window are plain containers. At EndInit the manager docks each pane's
// docking area on the left of the host, its window filling the area, with a splitter bar on the
// area's right edge that resizes it. Auto-hide and unpinned tab areas stay empty. Written from the
// callers in this code base, not from the vendor's library.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
    public enum DockedLocation { DockedLeft }
    public enum ChildPaneStyle { Default, HorizontalSplit }

    public class UltraDockManager : Component, ISupportInitialize
    {
        public UltraDockManager(IContainer container)
        {
            container.Add(this);
            DockAreas = new List<DockAreaPane>();
            DefaultPaneSettings = new DockablePaneSettings();
            SplitterBarWidth = 3;
        }

        public List<DockAreaPane> DockAreas { get; private set; }

        public Control HostControl { get; set; }

        public int SplitterBarWidth { get; set; }

        // Kept only: the stand-in panes have no caption, buttons, tool tips or unpinned tabs.
        public DockablePaneSettings DefaultPaneSettings { get; private set; }
        public bool CompressUnpinnedTabs { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowDisabledButtons { get; set; }
        public DefaultableBoolean ShowMenuButton { get; set; }
        public bool ShowPinButton { get; set; }
        public bool ShowToolTips { get; set; }
        public DefaultableBoolean ShowUnpinnedTabAreas { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            foreach (DockAreaPane area in DockAreas)
            {
                foreach (DockableControlPane pane in area.Panes.OfType<DockableControlPane>())
                    Place(pane);
            }
        }

        private void Place(DockableControlPane pane)
        {
            Control control = pane.Control;
            if (control == null)
                return;
            DockableWindow window = control.Parent as DockableWindow;
            WindowDockingArea docking = window == null ? null : window.Parent as WindowDockingArea;
            if (docking == null)
            {
                control.Dock = DockStyle.Left;
                return;
            }
            docking.Dock = DockStyle.Left;
            window.Dock = DockStyle.Fill;
            docking.AddSplitterBar(SplitterBarWidth, pane.MinimumSize.Width + SplitterBarWidth);
            control.Dock = DockStyle.Fill;
            // Setting the pane's own width (as frmMain does for the tree) widens the area to match.
            control.Resize += (s, e) =>
            {
                int change = control.Width - window.ClientSize.Width;
                if (change != 0 && control.Dock == DockStyle.Fill)
                    docking.Width += change;
            };
        }
    }

    public class DockablePaneSettings
    {
        public DefaultableBoolean ShowCaption { get; set; }
    }

    /// <summary>An area of docked panes, on one side of the host.</summary>
    public class DockAreaPane
    {
        public DockAreaPane(DockedLocation location, Guid id)
        {
            Panes = new List<DockablePaneBase>();
        }

        public List<DockablePaneBase> Panes { get; private set; }

        // Kept only: the area takes the width the designer gives its docking area.
        public ChildPaneStyle ChildPaneStyle { get; set; }
        public Size Size { get; set; }
    }

    public abstract class DockablePaneBase
    {
    }

    /// <summary>A pane holding one control.</summary>
    public class DockableControlPane : DockablePaneBase
    {
        public DockableControlPane(Guid id, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex)
        {
        }

        public Control Control { get; set; }

        /// <summary>Its width is the narrowest the docking area can be dragged to.</summary>
        public Size MinimumSize { get; set; }

        // Kept only: panes do not fly out or float.
        public Size FlyoutSize { get; set; }
        public Rectangle OriginalControlBounds { get; set; }
        public Size Size { get; set; }
    }

    /// <summary>
    /// The container docked on the host's side. The manager gives it a splitter bar on its right
    /// edge: dragging the bar changes the area's width.
    /// </summary>
    public class WindowDockingArea : Control
    {
        public UltraDockManager Owner { get; set; }

        internal void AddSplitterBar(int width, int minimumWidth)
        {
            // Added after the window, so it docks first and the window fills the rest.
            Controls.Add(new SplitterBar(this, minimumWidth) { Dock = DockStyle.Right, Width = width, Cursor = Cursors.VSplit });
        }

        private class SplitterBar : Control
        {
            private readonly WindowDockingArea area;
            private readonly int minimumWidth;
            private int startX = -1;      // where the drag began, from the area's left edge
            private int startWidth;

            public SplitterBar(WindowDockingArea area, int minimumWidth)
            {
                this.area = area;
                this.minimumWidth = minimumWidth;
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                if (e.Button != MouseButtons.Left)
                    return;
                startX = Left + e.X;
                startWidth = area.Width;
                Capture = true;
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                if (startX >= 0)
                    area.Width = Math.Max(minimumWidth, startWidth + Left + e.X - startX);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                startX = -1;
                Capture = false;
            }
        }
    }

    public class DockableWindow : Control
    {
        public UltraDockManager Owner { get; set; }
    }

    /// <summary>Where unpinned panes would show their tabs; the stand-in has none.</summary>
    public class UnpinnedTabArea : Control
    {
        public UltraDockManager Owner { get; set; }
    }

    /// <summary>Where an unpinned pane would fly out; the stand-in has none.</summary>
    public class AutoHideControl : Control
    {
        public UltraDockManager Owner { get; set; }
    }
}
