namespace DbCapAdmin
{
    partial class frmQueueLockMaint
    {
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
        private System.Windows.Forms.Panel frmQueueLockMaint_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _frmQueueLockMaint_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _frmQueueLockMaint_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _frmQueueLockMaint_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _frmQueueLockMaint_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinListView.UltraListView lvDocStats;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn1 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("Status");
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn2 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("User");
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainMenuBar");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnEdit");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnView");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnTools");
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar2 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiNoneSelect");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiRefresh");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiClearLocks");
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar3 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("contextMenu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextMenu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool5 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnEdit");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniSelectAll");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool6 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnView");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniRefresh");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool7 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnTools");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniClearLocks");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniSelectAll");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniRefresh");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniClearLocks");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiNoneSelect");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiRefresh");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiClearLocks");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniNoneSelect");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiSelectAll");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool8 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiClearLocks");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiClearLocks");
            this.frmQueueLockMaint_Fill_Panel = new System.Windows.Forms.Panel();
            this.lvDocStats = new Infragistics.Win.UltraWinListView.UltraListView();
            this._frmQueueLockMaint_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._frmQueueLockMaint_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._frmQueueLockMaint_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._frmQueueLockMaint_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.frmQueueLockMaint_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lvDocStats)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // frmQueueLockMaint_Fill_Panel
            // 
            this.frmQueueLockMaint_Fill_Panel.Controls.Add(this.lvDocStats);
            this.frmQueueLockMaint_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.frmQueueLockMaint_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.frmQueueLockMaint_Fill_Panel.Location = new System.Drawing.Point(0, 64);
            this.frmQueueLockMaint_Fill_Panel.Name = "frmQueueLockMaint_Fill_Panel";
            this.frmQueueLockMaint_Fill_Panel.Size = new System.Drawing.Size(484, 272);
            this.frmQueueLockMaint_Fill_Panel.TabIndex = 1;
            // 
            // lvDocStats
            // 
            this.lvDocStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDocStats.Location = new System.Drawing.Point(0, 0);
            this.lvDocStats.MainColumn.Key = "DocID";
            this.lvDocStats.MainColumn.Text = "DocID";
            this.lvDocStats.MainColumn.Width = 80;
            this.lvDocStats.Name = "lvDocStats";
            this.lvDocStats.Size = new System.Drawing.Size(484, 272);
            ultraListViewSubItemColumn1.Key = "Status";
            ultraListViewSubItemColumn1.Text = "Status";
            ultraListViewSubItemColumn1.Width = 160;
            ultraListViewSubItemColumn2.Key = "User";
            ultraListViewSubItemColumn2.Text = "User";
            ultraListViewSubItemColumn2.Width = 150;
            this.lvDocStats.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn1,
            ultraListViewSubItemColumn2});
            this.lvDocStats.TabIndex = 0;
            this.lvDocStats.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.lvDocStats.ViewSettingsDetails.AutoFitColumns = Infragistics.Win.UltraWinListView.AutoFitColumns.ResizeAllColumns;
            this.lvDocStats.ViewSettingsDetails.FullRowSelect = true;
            this.lvDocStats.ViewSettingsDetails.ImageSize = new System.Drawing.Size(0, 0);
            this.lvDocStats.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvDocStats_MouseDown);
            // 
            // _frmQueueLockMaint_Toolbars_Dock_Area_Left
            // 
            this._frmQueueLockMaint_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 64);
            this._frmQueueLockMaint_Toolbars_Dock_Area_Left.Name = "_frmQueueLockMaint_Toolbars_Dock_Area_Left";
            this._frmQueueLockMaint_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 272);
            this._frmQueueLockMaint_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.MiniToolbar.ToolRowCount = 3;
            this.toolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.ShowQuickCustomizeButton = false;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.IsMainMenuBar = true;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1,
            popupMenuTool2,
            popupMenuTool3});
            ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbar1.ShowInToolbarList = false;
            ultraToolbar1.Text = "mainMenuBar";
            ultraToolbar2.DockedColumn = 0;
            ultraToolbar2.DockedRow = 1;
            ultraToolbar2.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4});
            ultraToolbar2.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar2.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbar2.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            ultraToolbar2.Settings.UseLargeImages = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbar2.ShowInToolbarList = false;
            ultraToolbar3.DockedColumn = 0;
            ultraToolbar3.DockedRow = 2;
            ultraToolbar3.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool4});
            ultraToolbar3.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar3.ShowInToolbarList = false;
            ultraToolbar3.Text = "contextMenu";
            ultraToolbar3.Visible = false;
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1,
            ultraToolbar2,
            ultraToolbar3});
            this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            popupMenuTool5.SharedPropsInternal.Caption = "&Edit";
            popupMenuTool5.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool5});
            popupMenuTool6.SharedPropsInternal.Caption = "&View";
            popupMenuTool6.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool6});
            popupMenuTool7.SharedPropsInternal.Caption = "&Tools";
            popupMenuTool7.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool7});
            appearance1.Image = global::DbCapAdmin.Properties.Resources.SelectAllMessagesButton;
            buttonTool8.SharedPropsInternal.AppearancesSmall.Appearance = appearance1;
            buttonTool8.SharedPropsInternal.Caption = "Select &All";
            buttonTool8.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            appearance2.Image = global::DbCapAdmin.Properties.Resources.Refresh16;
            buttonTool9.SharedPropsInternal.AppearancesSmall.Appearance = appearance2;
            buttonTool9.SharedPropsInternal.Caption = "&Refresh";
            buttonTool9.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F5;
            appearance3.Image = global::DbCapAdmin.Properties.Resources.Remove__Delete__Locked16;
            buttonTool10.SharedPropsInternal.AppearancesSmall.Appearance = appearance3;
            buttonTool10.SharedPropsInternal.Caption = "&Clear Locks";
            appearance4.Image = global::DbCapAdmin.Properties.Resources.UnselectAllMessagesButton;
            buttonTool11.SharedPropsInternal.AppearancesLarge.Appearance = appearance4;
            buttonTool11.SharedPropsInternal.Caption = "Select None";
            appearance5.Image = global::DbCapAdmin.Properties.Resources.Refresh24;
            buttonTool12.SharedPropsInternal.AppearancesLarge.Appearance = appearance5;
            buttonTool12.SharedPropsInternal.Caption = "Refresh";
            appearance6.Image = global::DbCapAdmin.Properties.Resources.Remove__Delete__Locked24;
            buttonTool13.SharedPropsInternal.AppearancesLarge.Appearance = appearance6;
            buttonTool13.SharedPropsInternal.Caption = "Clear Locks";
            appearance7.Image = global::DbCapAdmin.Properties.Resources.UnselectAllMessagesButton;
            buttonTool14.SharedPropsInternal.AppearancesSmall.Appearance = appearance7;
            buttonTool14.SharedPropsInternal.Caption = "&None Select";
            appearance8.Image = global::DbCapAdmin.Properties.Resources.SelectAllMessagesButton;
            buttonTool15.SharedPropsInternal.AppearancesLarge.Appearance = appearance8;
            buttonTool15.SharedPropsInternal.Caption = "Select All";
            popupMenuTool8.SharedPropsInternal.Caption = "context menu";
            popupMenuTool8.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool16});
            buttonTool17.SharedPropsInternal.Caption = "Clear Locks";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool5,
            popupMenuTool6,
            popupMenuTool7,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            buttonTool11,
            buttonTool12,
            buttonTool13,
            buttonTool14,
            buttonTool15,
            popupMenuTool8,
            buttonTool17});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // _frmQueueLockMaint_Toolbars_Dock_Area_Right
            // 
            this._frmQueueLockMaint_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(484, 64);
            this._frmQueueLockMaint_Toolbars_Dock_Area_Right.Name = "_frmQueueLockMaint_Toolbars_Dock_Area_Right";
            this._frmQueueLockMaint_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 272);
            this._frmQueueLockMaint_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _frmQueueLockMaint_Toolbars_Dock_Area_Top
            // 
            this._frmQueueLockMaint_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._frmQueueLockMaint_Toolbars_Dock_Area_Top.Name = "_frmQueueLockMaint_Toolbars_Dock_Area_Top";
            this._frmQueueLockMaint_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(484, 64);
            this._frmQueueLockMaint_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _frmQueueLockMaint_Toolbars_Dock_Area_Bottom
            // 
            this._frmQueueLockMaint_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._frmQueueLockMaint_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 336);
            this._frmQueueLockMaint_Toolbars_Dock_Area_Bottom.Name = "_frmQueueLockMaint_Toolbars_Dock_Area_Bottom";
            this._frmQueueLockMaint_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(484, 0);
            this._frmQueueLockMaint_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // frmQueueLockMaint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 336);
            this.Controls.Add(this.frmQueueLockMaint_Fill_Panel);
            this.Controls.Add(this._frmQueueLockMaint_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._frmQueueLockMaint_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._frmQueueLockMaint_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._frmQueueLockMaint_Toolbars_Dock_Area_Bottom);
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "frmQueueLockMaint";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Document Lock Maintenance";
            this.Load += new System.EventHandler(this.frmQueueLockMaint_Load);
            this.Shown += new System.EventHandler(this.frmQueueLockMaint_Shown);
            this.frmQueueLockMaint_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lvDocStats)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
