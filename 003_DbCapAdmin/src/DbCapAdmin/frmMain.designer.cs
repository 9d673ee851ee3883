using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DbCapAdmin
{
    partial class frmMain
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
				Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
				Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
				Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
				Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
				Infragistics.Win.UltraWinToolbars.UltraToolbar mainMenubar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainMenubar");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool mnFile = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnFile");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool mnEdit = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnEdit");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool mnView = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnView");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool mnTools = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnTools");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool mnHelp = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnHelp");
				Infragistics.Win.UltraWinToolbars.UltraToolbar mainToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainToolbar");
				Infragistics.Win.UltraWinToolbars.ButtonTool tbiProperties = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiProperties");
				Infragistics.Win.UltraWinToolbars.ButtonTool tbiOpenNextDocument = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiOpenNextDocument");
				Infragistics.Win.UltraWinToolbars.ButtonTool tbiRefresh = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiRefresh");
				Infragistics.Win.UltraWinToolbars.ButtonTool tbiSelectAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiSelectAll");
				Infragistics.Win.UltraWinToolbars.ButtonTool tbiSelectNone = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiSelectNone");
				Infragistics.Win.UltraWinToolbars.ComboBoxTool tbcbProfiles = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("tbcbProfiles");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnAbout = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnAbout");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool btnUserConfig = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("btnUserConfig");
				Infragistics.Win.UltraWinToolbars.UltraToolbar contextMenu = new Infragistics.Win.UltraWinToolbars.UltraToolbar("contextMenu");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool contextMenu1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextMenu");
				Infragistics.Win.UltraWinToolbars.UltraToolbar contextColumnMenu = new Infragistics.Win.UltraWinToolbars.UltraToolbar("contextColumnMenu");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool contextColumnMenu1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextColumnMenu");
				Infragistics.Win.UltraWinToolbars.UltraToolbar contextTreeMenu = new Infragistics.Win.UltraWinToolbars.UltraToolbar("contextTreeMenu");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool treeMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("treeMenuTool1");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool mnFile1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnFile");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnExit = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniExit");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool mnEdit1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnEdit");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniSelectAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniSelectAll");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnDeselectAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnDeselectAll");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool mnView1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnView");
				Infragistics.Win.UltraWinToolbars.StateButtonTool mniShowAll = new Infragistics.Win.UltraWinToolbars.StateButtonTool("mniShowAll", "");
				Infragistics.Win.UltraWinToolbars.StateButtonTool mniShowHiddenFields = new Infragistics.Win.UltraWinToolbars.StateButtonTool("mniShowHiddenFields", "");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniRefresh = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniRefresh");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool mnTools1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnTools");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniServerConnection = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniServerConnection");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniAccept = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniAccept");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniPutOnHold = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniPutOnHold");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniReinstate = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniReinstate");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniRevalidate = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniRevalidate");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniReprocess = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniReprocess");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniReidentify = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniReidentify");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniTemplateManager = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniTemplateManager");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniResetQueue1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniReprocessFailedEntries");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniResetQueue = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniDocumentLockMaintenance");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniOptions = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniOptions");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool mnHelp1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("mnHelp");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniHelp = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniHelp");
				Infragistics.Win.UltraWinToolbars.ButtonTool mnihelpSessionProperties = new Infragistics.Win.UltraWinToolbars.ButtonTool("mnihelpSessionProperties");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniAbout = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniAbout");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniChangeEnvironment = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniChangeEnvironment");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniChangeUser = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniChangeUser");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniChangePassword = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniChangePassword");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniChangeLanguage = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniChangeLanguage");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniAbout1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniAbout");
				Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
				Infragistics.Win.UltraWinToolbars.ButtonTool mniExit = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniExit");
				Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
				Infragistics.Win.UltraWinToolbars.ButtonTool mniSelectAll1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniSelectAll");
				Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
				Infragistics.Win.UltraWinToolbars.ButtonTool mniRefresh1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniRefresh");
				Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
				Infragistics.Win.UltraWinToolbars.ButtonTool mniServerConnection1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniServerConnection");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniAccept1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniAccept");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniPutOnHold1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniPutOnHold");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniReinstate1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniReinstate");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniRevalidate1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniRevalidate");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniReprocess1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniReprocess");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniResetQueue2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniResetQueue");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniResetQueue3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniReprocessFailedEntries");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniResetQueue4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniDocumentLockMaintenance");
				Infragistics.Win.UltraWinToolbars.ButtonTool tbiProperties1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiProperties");
				Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
				Infragistics.Win.UltraWinToolbars.ButtonTool tbiOpenNextDocument1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiOpenNextDocument");
				Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
				Infragistics.Win.UltraWinToolbars.ButtonTool tbiRefresh1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiRefresh");
				Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
				Infragistics.Win.UltraWinToolbars.ComboBoxTool tbcbProfiles1 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("tbcbProfiles");
				Infragistics.Win.ValueList valueList1 = new Infragistics.Win.ValueList(0);
				Infragistics.Win.UltraWinToolbars.ButtonTool tbiSelectAll1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiSelectAll");
				Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
				Infragistics.Win.UltraWinToolbars.ButtonTool tbiSelectNone1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("tbiSelectNone");
				Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
				Infragistics.Win.UltraWinToolbars.StateButtonTool mniShowHiddenFields1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("mniShowHiddenFields", "");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool contextMenu2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextMenu");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiViewDocument = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiViewDocument");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiViewNextDocument = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiViewNextDocument");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiShowOnHoldReason = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiShowOnHoldReason");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiAccept = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiAccept");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiPutOnHold = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiPutOnHold");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiReinstate = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiReinstate");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiRevalidate = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiRevalidate");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiReidentify = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiReidentify");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiReprocess = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiReprocess");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiDelete = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiDelete");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiViewDocument1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiViewDocument");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiShowOnHoldReason1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiShowOnHoldReason");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiAccept1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiAccept");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiPutOnHold1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiPutOnHold");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiReinstate1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiReinstate");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiRevalidate1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiRevalidate");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiReprocess1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiReprocess");
				Infragistics.Win.UltraWinToolbars.ButtonTool cmiDelete1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiDelete");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniChangeEnvironment1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniChangeEnvironment");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniChangeUser1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniChangeUser");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniChangePassword1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniChangePassword");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniChangeLanguage1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniChangeLanguage");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnAbout1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnAbout");
				Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
				Infragistics.Win.UltraWinToolbars.PopupMenuTool btnUserConfig1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("btnUserConfig");
				Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
				Infragistics.Win.UltraWinToolbars.ButtonTool btnCurrentStatus = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnCurrentStatus");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnChangeEnvironment = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnChangeEnvironment");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnChangeUser = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnChangeUser");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnChangePassword = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnChangePassword");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnChangeLanguage = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnChangeLanguage");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnCurrentStatus1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnCurrentStatus");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnChangeEnvironment1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnChangeEnvironment");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnChangeUser1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnChangeUser");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnChangePassword1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnChangePassword");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnChangeLanguage1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnChangeLanguage");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniHelp1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniHelp");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniSep1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniSep1");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniTemplateManager1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniTemplateManager");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniReidentify1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiReidentify");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniReidentify2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniReidentify");
				Infragistics.Win.UltraWinToolbars.StateButtonTool mniShowAll1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("mniShowAll", "");
				Infragistics.Win.UltraWinToolbars.ButtonTool mnihelpSessionProperties1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mnihelpSessionProperties");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniOptions1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniOptions");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool contextColumnMenu2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextColumnMenu");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniRestoreDefaultColumns = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniRestoreDefaultColumns");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniRestoreDefaultColumns1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("mniRestoreDefaultColumns");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnAcceptAllOK = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnAcceptAllOK");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniViewNextDocument = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiViewNextDocument");
				Infragistics.Win.UltraWinToolbars.ButtonTool btnDeselectAll1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnDeselectAll");
				Infragistics.Win.UltraWinToolbars.PopupMenuTool treeMenuTool11 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("treeMenuTool1");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniHideEmptySubfolder = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiShowHideEmptySubFolders");
				Infragistics.Win.UltraWinToolbars.ButtonTool mniHideEmptySubfolder1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("cmiShowHideEmptySubFolders");
				Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("685bf602-90f8-4fec-9130-a4f1d30875e3"));
				Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("009ae3df-7ebb-4848-88b5-d43ee505dfaf"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("685bf602-90f8-4fec-9130-a4f1d30875e3"), -1);
				this.ultraPanelLeft = new Infragistics.Win.Misc.UltraPanel();
				this.tvQueue = new Infragistics.Win.UltraWinTree.UltraTree();
				this.sbMain = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
				this.gvQueue = new ZALBEREN.CustomControls.UltraGridCustom(this.components);
				this.tmqueuerefresh = new System.Windows.Forms.Timer(this.components);
				this.timer = new System.Windows.Forms.Timer(this.components);
				this._frmMain_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
				this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
				this._frmMain_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
				this._frmMain_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
				this._frmMain_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
				this.ultraDockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
				this._frmMainUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
				this._frmMainUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
				this._frmMainUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
				this._frmMainUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
				this._frmMainAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
				this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
				this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
				this.colorDialog1 = new System.Windows.Forms.ColorDialog();
				this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
				this.ultraPanelLeft.ClientArea.SuspendLayout();
				this.ultraPanelLeft.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.tvQueue)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.gvQueue)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.ultraDockManager)).BeginInit();
				this.windowDockingArea1.SuspendLayout();
				this.dockableWindow1.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
				this.SuspendLayout();
				// 
				// ultraPanelLeft
				// 
				// 
				// ultraPanelLeft.ClientArea
				// 
				this.ultraPanelLeft.ClientArea.Controls.Add(this.tvQueue);
				this.ultraPanelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
				this.ultraPanelLeft.Location = new System.Drawing.Point(0, 0);
				this.ultraPanelLeft.Name = "ultraPanelLeft";
				this.ultraPanelLeft.Size = new System.Drawing.Size(225, 435);
				this.ultraPanelLeft.TabIndex = 11;
				// 
				// tvQueue
				// 
				this.tvQueue.AllowDrop = true;
				this.toolbarsManager.SetContextMenuUltra(this.tvQueue, "treeMenuTool1");
				this.tvQueue.Dock = System.Windows.Forms.DockStyle.Fill;
				this.tvQueue.HideSelection = false;
				this.tvQueue.Location = new System.Drawing.Point(0, 0);
				this.tvQueue.Name = "tvQueue";
				this.tvQueue.Size = new System.Drawing.Size(225, 435);
				this.tvQueue.TabIndex = 1;
				this.tvQueue.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.tvQueue_AfterSelect);
				this.tvQueue.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvQueue_DragEnter);
				this.tvQueue.DragOver += new System.Windows.Forms.DragEventHandler(this.tvQueue_DragOver);
				this.tvQueue.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvQueue_DragDrop);
				// 
				// sbMain
				// 
				this.sbMain.Location = new System.Drawing.Point(0, 516);
				this.sbMain.Name = "sbMain";
				ultraStatusPanel1.Key = "environment";
				ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
				ultraStatusPanel2.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
				ultraStatusPanel3.Key = "documentCount";
				ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
				this.sbMain.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3});
				this.sbMain.Size = new System.Drawing.Size(1190, 23);
				this.sbMain.TabIndex = 1;
				// 
				// gvQueue
				// 
				appearance1.BackColor = System.Drawing.SystemColors.Window;
				appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
				this.gvQueue.DisplayLayout.Appearance = appearance1;
				this.gvQueue.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
				this.gvQueue.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
				this.gvQueue.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
				this.gvQueue.DisplayLayout.ColumnChooserEnabled = Infragistics.Win.DefaultableBoolean.True;
				appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
				appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
				appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
				appearance2.BorderColor = System.Drawing.SystemColors.Window;
				this.gvQueue.DisplayLayout.GroupByBox.Appearance = appearance2;
				appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
				this.gvQueue.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
				this.gvQueue.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
				this.gvQueue.DisplayLayout.GroupByBox.Hidden = true;
				appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
				appearance4.BackColor2 = System.Drawing.SystemColors.Control;
				appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
				appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
				this.gvQueue.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
				this.gvQueue.DisplayLayout.MaxColScrollRegions = 1;
				this.gvQueue.DisplayLayout.MaxRowScrollRegions = 1;
				appearance5.BackColor = System.Drawing.SystemColors.Window;
				appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
				this.gvQueue.DisplayLayout.Override.ActiveCellAppearance = appearance5;
				appearance6.BackColor = System.Drawing.SystemColors.Highlight;
				appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
				this.gvQueue.DisplayLayout.Override.ActiveRowAppearance = appearance6;
				this.gvQueue.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
				this.gvQueue.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
				this.gvQueue.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
				this.gvQueue.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
				this.gvQueue.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
				this.gvQueue.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
				appearance7.BackColor = System.Drawing.SystemColors.Window;
				this.gvQueue.DisplayLayout.Override.CardAreaAppearance = appearance7;
				appearance8.BorderColor = System.Drawing.Color.Silver;
				appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
				this.gvQueue.DisplayLayout.Override.CellAppearance = appearance8;
				this.gvQueue.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
				this.gvQueue.DisplayLayout.Override.CellPadding = 0;
				this.gvQueue.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.DropDownList;
				this.gvQueue.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
				appearance9.BackColor = System.Drawing.SystemColors.Control;
				appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
				appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
				appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
				appearance9.BorderColor = System.Drawing.SystemColors.Window;
				this.gvQueue.DisplayLayout.Override.GroupByRowAppearance = appearance9;
				appearance10.TextHAlignAsString = "Left";
				this.gvQueue.DisplayLayout.Override.HeaderAppearance = appearance10;
				this.gvQueue.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
				this.gvQueue.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
				appearance11.BackColor = System.Drawing.SystemColors.Window;
				appearance11.BorderColor = System.Drawing.Color.Silver;
				this.gvQueue.DisplayLayout.Override.RowAppearance = appearance11;
				this.gvQueue.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
				this.gvQueue.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
				this.gvQueue.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
				this.gvQueue.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Single;
				this.gvQueue.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
				appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
				this.gvQueue.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
				this.gvQueue.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
				this.gvQueue.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
				this.gvQueue.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
				this.gvQueue.Dock = System.Windows.Forms.DockStyle.Fill;
				this.gvQueue.LayoutFile = "frmMain.gvQueue.xml";
				this.gvQueue.Location = new System.Drawing.Point(228, 81);
				this.gvQueue.Name = "gvQueue";
				this.gvQueue.Size = new System.Drawing.Size(962, 435);
				this.gvQueue.TabIndex = 1;
				this.gvQueue.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.gvQueue_BeforeEnterEditMode);
				this.gvQueue.AfterExitEditMode += new System.EventHandler(this.gvQueue_AfterExitEditMode);
				this.gvQueue.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gvQueue_MouseDown);
				this.gvQueue.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.gvQueue_AfterColPosChanged);
				this.gvQueue.AfterEnterEditMode += new System.EventHandler(this.gvQueue_AfterEnterEditMode);
				this.gvQueue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gvQueue_KeyDown);
				this.gvQueue.BeforeRowActivate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.gvQueue_BeforeRowActivate);
				this.gvQueue.SelectionDrag += new System.ComponentModel.CancelEventHandler(this.gvQueue_SelectionDrag);
				this.gvQueue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.gvQueue_KeyPress);
				this.gvQueue.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.gvQueue_BeforeExitEditMode);
				this.gvQueue.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(this.gvQueue_DoubleClickCell);
				this.gvQueue.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.gvQueueRowSelectionChanged);
				// 
				// tmqueuerefresh
				// 
				this.tmqueuerefresh.Tick += new System.EventHandler(this.tmqueuerefresh_Tick);
				// 
				// timer
				// 
				this.timer.Tick += new System.EventHandler(this.timer1_Tick);
				// 
				// _frmMain_Toolbars_Dock_Area_Top
				// 
				this._frmMain_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
				this._frmMain_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
				this._frmMain_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
				this._frmMain_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
				this._frmMain_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
				this._frmMain_Toolbars_Dock_Area_Top.Name = "_frmMain_Toolbars_Dock_Area_Top";
				this._frmMain_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(1190, 81);
				this._frmMain_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
				// 
				// toolbarsManager
				// 
				this.toolbarsManager.DesignerFlags = 1;
				this.toolbarsManager.DockWithinContainer = this;
				this.toolbarsManager.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
				this.toolbarsManager.LockToolbars = true;
				this.toolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
				this.toolbarsManager.ShowFullMenusDelay = 500;
				this.toolbarsManager.ShowQuickCustomizeButton = false;
				mainMenubar.DockedColumn = 0;
				mainMenubar.DockedRow = 0;
				mainMenubar.IsMainMenuBar = true;
				mainMenubar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            mnFile,
            mnEdit,
            mnView,
            mnTools,
            mnHelp});
				mainMenubar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
				mainMenubar.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
				mainMenubar.ShowInToolbarList = false;
				mainMenubar.Text = "mainMenubar";
				mainToolbar.DockedColumn = 0;
				mainToolbar.DockedRow = 1;
				tbiOpenNextDocument.InstanceProps.IsFirstInGroup = true;
				tbiSelectAll.InstanceProps.IsFirstInGroup = true;
				tbcbProfiles.InstanceProps.IsFirstInGroup = true;
				tbcbProfiles.InstanceProps.Width = 340;
				mainToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            tbiProperties,
            tbiOpenNextDocument,
            tbiRefresh,
            tbiSelectAll,
            tbiSelectNone,
            tbcbProfiles,
            btnAbout,
            btnUserConfig});
				mainToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
				mainToolbar.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
				mainToolbar.Settings.UseLargeImages = Infragistics.Win.DefaultableBoolean.True;
				mainToolbar.ShowInToolbarList = false;
				mainToolbar.Text = "mainToolbar";
				contextMenu.DockedColumn = 0;
				contextMenu.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Floating;
				contextMenu.DockedRow = 0;
				contextMenu.FloatingLocation = new System.Drawing.Point(435, 239);
				contextMenu.FloatingSize = new System.Drawing.Size(107, 24);
				contextMenu.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            contextMenu1});
				contextMenu.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
				contextMenu.ShowInToolbarList = false;
				contextMenu.Text = "contextMenu";
				contextMenu.Visible = false;
				contextColumnMenu.DockedColumn = 0;
				contextColumnMenu.DockedRow = 2;
				contextColumnMenu.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            contextColumnMenu1});
				contextColumnMenu.ShowInToolbarList = false;
				contextColumnMenu.Text = "contextColumnMenu";
				contextColumnMenu.Visible = false;
				contextTreeMenu.DockedColumn = 0;
				contextTreeMenu.DockedRow = 2;
				contextTreeMenu.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            treeMenuTool1});
				contextTreeMenu.Text = "contextTreeMenu";
				this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            mainMenubar,
            mainToolbar,
            contextMenu,
            contextColumnMenu,
            contextTreeMenu});
				this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
				this.toolbarsManager.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
				mnFile1.SharedPropsInternal.Caption = "&File";
				mnFile1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            btnExit});
				mnEdit1.SharedPropsInternal.Caption = "&Edit";
				mnEdit1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            mniSelectAll,
            btnDeselectAll});
				mnView1.SharedPropsInternal.Caption = "&View";
				mniRefresh.InstanceProps.IsFirstInGroup = true;
				mnView1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            mniShowAll,
            mniShowHiddenFields,
            mniRefresh});
				mnTools1.SharedPropsInternal.Caption = "&Tools";
				mniAccept.InstanceProps.IsFirstInGroup = true;
				mniTemplateManager.InstanceProps.IsFirstInGroup = true;
				mniResetQueue1.InstanceProps.IsFirstInGroup = true;
				mnTools1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            mniServerConnection,
            mniAccept,
            mniPutOnHold,
            mniReinstate,
            mniRevalidate,
            mniReprocess,
            mniReidentify,
            mniTemplateManager,
            mniResetQueue1,
            mniResetQueue,
            mniOptions});
				mnHelp1.SharedPropsInternal.Caption = "&Help";
				mnihelpSessionProperties.InstanceProps.IsFirstInGroup = true;
				mniAbout.InstanceProps.IsFirstInGroup = true;
				mnHelp1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            mniHelp,
            mnihelpSessionProperties,
            mniAbout,
            mniChangeEnvironment,
            mniChangeUser,
            mniChangePassword,
            mniChangeLanguage});
				appearance14.Image = global::DbCapAdmin.Properties.Resources.about16;
				mniAbout1.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
				mniAbout1.SharedPropsInternal.Caption = "&About...";
				appearance15.Image = global::DbCapAdmin.Properties.Resources.Home_Cancel16;
				mniExit.SharedPropsInternal.AppearancesSmall.Appearance = appearance15;
				mniExit.SharedPropsInternal.Caption = "E&xit";
				appearance16.Image = global::DbCapAdmin.Properties.Resources.SelectAllMessagesButton;
				mniSelectAll1.SharedPropsInternal.AppearancesSmall.Appearance = appearance16;
				mniSelectAll1.SharedPropsInternal.Caption = "Select &All";
				mniSelectAll1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
				appearance17.Image = global::DbCapAdmin.Properties.Resources.Refresh16;
				mniRefresh1.SharedPropsInternal.AppearancesSmall.Appearance = appearance17;
				mniRefresh1.SharedPropsInternal.Caption = "&Refresh";
				mniRefresh1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F5;
				mniServerConnection1.SharedPropsInternal.Caption = "Server &connection";
				mniAccept1.SharedPropsInternal.Caption = "&Accept";
				mniAccept1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftA;
				mniPutOnHold1.SharedPropsInternal.Caption = "Put on &hold";
				mniPutOnHold1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftH;
				mniReinstate1.SharedPropsInternal.Caption = "Re&instate";
				mniReinstate1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftI;
				mniRevalidate1.SharedPropsInternal.Caption = "Re&validate";
				mniRevalidate1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F8;
				mniReprocess1.SharedPropsInternal.Caption = "Re&process";
				mniReprocess1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F10;
				mniResetQueue2.SharedPropsInternal.Caption = "&Reset queue";
				mniResetQueue3.SharedPropsInternal.Caption = "Reprocess &failed entries";
				mniResetQueue3.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlF12;
				mniResetQueue4.SharedPropsInternal.Caption = "Document &lock maintenance";
				appearance18.Image = global::DbCapAdmin.Properties.Resources.tbbtnSettings;
				tbiProperties1.SharedPropsInternal.AppearancesLarge.Appearance = appearance18;
				tbiProperties1.SharedPropsInternal.Caption = "Settings";
				appearance19.Image = global::DbCapAdmin.Properties.Resources.Open24;
				tbiOpenNextDocument1.SharedPropsInternal.AppearancesLarge.Appearance = appearance19;
				tbiOpenNextDocument1.SharedPropsInternal.Caption = "Open Next Document";
				appearance20.Image = global::DbCapAdmin.Properties.Resources.Refresh24;
				tbiRefresh1.SharedPropsInternal.AppearancesLarge.Appearance = appearance20;
				tbiRefresh1.SharedPropsInternal.Caption = "Refresh";
				tbiRefresh1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F5;
				tbcbProfiles1.SharedPropsInternal.Caption = "Profiles";
				tbcbProfiles1.ValueList = valueList1;
				appearance21.Image = global::DbCapAdmin.Properties.Resources.SelectAllMessagesButton;
				tbiSelectAll1.SharedPropsInternal.AppearancesLarge.Appearance = appearance21;
				tbiSelectAll1.SharedPropsInternal.Caption = "Select All";
				appearance22.Image = global::DbCapAdmin.Properties.Resources.UnselectAllMessagesButton;
				tbiSelectNone1.SharedPropsInternal.AppearancesLarge.Appearance = appearance22;
				tbiSelectNone1.SharedPropsInternal.Caption = "Select None";
				mniShowHiddenFields1.SharedPropsInternal.Caption = "Show &hidden fields";
				contextMenu2.SharedPropsInternal.Caption = "contextMenu";
				contextMenu2.SharedPropsInternal.Visible = false;
				cmiAccept.InstanceProps.IsFirstInGroup = true;
				cmiDelete.InstanceProps.IsFirstInGroup = true;
				contextMenu2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            cmiViewDocument,
            cmiViewNextDocument,
            cmiShowOnHoldReason,
            cmiAccept,
            cmiPutOnHold,
            cmiReinstate,
            cmiRevalidate,
            cmiReidentify,
            cmiReprocess,
            cmiDelete});
				cmiViewDocument1.SharedPropsInternal.Caption = "View document";
				cmiShowOnHoldReason1.SharedPropsInternal.Caption = "Show on hold reason";
				cmiAccept1.SharedPropsInternal.Caption = "Accept";
				cmiPutOnHold1.SharedPropsInternal.Caption = "Put on hold";
				cmiPutOnHold1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftH;
				cmiReinstate1.SharedPropsInternal.Caption = "Reinstate";
				cmiReinstate1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftI;
				cmiRevalidate1.SharedPropsInternal.Caption = "Revalidate";
				cmiRevalidate1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F8;
				cmiReprocess1.SharedPropsInternal.Caption = "Reprocess";
				cmiDelete1.SharedPropsInternal.Caption = "Delete";
				mniChangeEnvironment1.SharedPropsInternal.Caption = "Change Environment";
				mniChangeEnvironment1.SharedPropsInternal.CustomizerCaption = "Change Environment";
				mniChangeUser1.SharedPropsInternal.Caption = "Change User";
				mniChangeUser1.SharedPropsInternal.CustomizerCaption = "Change User";
				mniChangePassword1.SharedPropsInternal.Caption = "Change Password";
				mniChangePassword1.SharedPropsInternal.CustomizerCaption = "Change Password";
				mniChangeLanguage1.SharedPropsInternal.Caption = "Change Language";
				mniChangeLanguage1.SharedPropsInternal.CustomizerCaption = "ChangeLanguage";
				appearance23.Image = global::DbCapAdmin.Properties.Resources.about24;
				btnAbout1.SharedPropsInternal.AppearancesLarge.Appearance = appearance23;
				btnAbout1.SharedPropsInternal.Caption = "About";
				appearance24.Image = global::DbCapAdmin.Properties.Resources.UserConfigure24;
				btnUserConfig1.SharedPropsInternal.AppearancesLarge.Appearance = appearance24;
				btnUserConfig1.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
				btnUserConfig1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            btnCurrentStatus,
            btnChangeEnvironment,
            btnChangeUser,
            btnChangePassword,
            btnChangeLanguage});
				btnCurrentStatus1.SharedPropsInternal.Caption = "Current Status";
				btnChangeEnvironment1.SharedPropsInternal.Caption = "Change Environment";
				btnChangeUser1.SharedPropsInternal.Caption = "Change User";
				btnChangePassword1.SharedPropsInternal.Caption = "Change Password";
				btnChangeLanguage1.SharedPropsInternal.Caption = "Change Language";
				mniHelp1.SharedPropsInternal.Caption = "DbCapture Help";
				mniHelp1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F1;
				mniSep1.SharedPropsInternal.Caption = "-";
				mniTemplateManager1.SharedPropsInternal.Caption = "Template Manager";
				mniReidentify1.SharedPropsInternal.Caption = "Re-identify and Extract";
				mniReidentify2.SharedPropsInternal.Caption = "Re-identify and Extract";
				mniShowAll1.SharedPropsInternal.Caption = "Show All Documents";
				mniShowAll1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftV;
				mnihelpSessionProperties1.SharedPropsInternal.Caption = "Session Properties";
				mniOptions1.SharedPropsInternal.Caption = "&Options...";
				contextColumnMenu2.SharedPropsInternal.Caption = "contextColumnMenu";
				contextColumnMenu2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            mniRestoreDefaultColumns});
				mniRestoreDefaultColumns1.SharedPropsInternal.Caption = "Restore default columns";
				btnAcceptAllOK.SharedPropsInternal.Caption = "Accept all \'OK\' in list";
				btnAcceptAllOK.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftK;
				mniViewNextDocument.SharedPropsInternal.AccessibleRole = System.Windows.Forms.AccessibleRole.MenuItem;
				mniViewNextDocument.SharedPropsInternal.Caption = "View next document";
				mniViewNextDocument.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftN;
				btnDeselectAll1.SharedPropsInternal.Caption = "Deselect All";
				btnDeselectAll1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftD;
				treeMenuTool11.SharedPropsInternal.Caption = "PopupMenuTool1";
				treeMenuTool11.SharedPropsInternal.Visible = false;
				treeMenuTool11.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            mniHideEmptySubfolder});
				mniHideEmptySubfolder1.SharedPropsInternal.Caption = "Show / Hide empty sub folders";
				mniHideEmptySubfolder1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftF;
				this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            mnFile1,
            mnEdit1,
            mnView1,
            mnTools1,
            mnHelp1,
            mniAbout1,
            mniExit,
            mniSelectAll1,
            mniRefresh1,
            mniServerConnection1,
            mniAccept1,
            mniPutOnHold1,
            mniReinstate1,
            mniRevalidate1,
            mniReprocess1,
            mniResetQueue2,
            mniResetQueue3,
            mniResetQueue4,
            tbiProperties1,
            tbiOpenNextDocument1,
            tbiRefresh1,
            tbcbProfiles1,
            tbiSelectAll1,
            tbiSelectNone1,
            mniShowHiddenFields1,
            contextMenu2,
            cmiViewDocument1,
            cmiShowOnHoldReason1,
            cmiAccept1,
            cmiPutOnHold1,
            cmiReinstate1,
            cmiRevalidate1,
            cmiReprocess1,
            cmiDelete1,
            mniChangeEnvironment1,
            mniChangeUser1,
            mniChangePassword1,
            mniChangeLanguage1,
            btnAbout1,
            btnUserConfig1,
            btnCurrentStatus1,
            btnChangeEnvironment1,
            btnChangeUser1,
            btnChangePassword1,
            btnChangeLanguage1,
            mniHelp1,
            mniSep1,
            mniTemplateManager1,
            mniReidentify1,
            mniReidentify2,
            mniShowAll1,
            mnihelpSessionProperties1,
            mniOptions1,
            contextColumnMenu2,
            mniRestoreDefaultColumns1,
            btnAcceptAllOK,
            mniViewNextDocument,
            btnDeselectAll1,
            treeMenuTool11,
            mniHideEmptySubfolder1});
				this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
				this.toolbarsManager.ToolValueChanged += new Infragistics.Win.UltraWinToolbars.ToolEventHandler(this.toolbarsManager_ToolValueChanged);
				this.toolbarsManager.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler(this.toolbarsManager_BeforeToolDropdown);
				// 
				// _frmMain_Toolbars_Dock_Area_Bottom
				// 
				this._frmMain_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
				this._frmMain_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
				this._frmMain_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
				this._frmMain_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
				this._frmMain_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 516);
				this._frmMain_Toolbars_Dock_Area_Bottom.Name = "_frmMain_Toolbars_Dock_Area_Bottom";
				this._frmMain_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(1190, 0);
				this._frmMain_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
				// 
				// _frmMain_Toolbars_Dock_Area_Left
				// 
				this._frmMain_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
				this._frmMain_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
				this._frmMain_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
				this._frmMain_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
				this._frmMain_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 81);
				this._frmMain_Toolbars_Dock_Area_Left.Name = "_frmMain_Toolbars_Dock_Area_Left";
				this._frmMain_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 435);
				this._frmMain_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
				// 
				// _frmMain_Toolbars_Dock_Area_Right
				// 
				this._frmMain_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
				this._frmMain_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
				this._frmMain_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
				this._frmMain_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
				this._frmMain_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(1190, 81);
				this._frmMain_Toolbars_Dock_Area_Right.Name = "_frmMain_Toolbars_Dock_Area_Right";
				this._frmMain_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 435);
				this._frmMain_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
				// 
				// ultraDockManager
				// 
				this.ultraDockManager.CompressUnpinnedTabs = false;
				this.ultraDockManager.DefaultPaneSettings.ShowCaption = Infragistics.Win.DefaultableBoolean.False;
				dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
				dockableControlPane1.Control = this.ultraPanelLeft;
				dockableControlPane1.FlyoutSize = new System.Drawing.Size(242, -1);
				dockableControlPane1.MinimumSize = new System.Drawing.Size(200, 0);
				dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(46, 122, 200, 100);
				dockableControlPane1.Size = new System.Drawing.Size(100, 100);
				dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
				dockAreaPane1.Size = new System.Drawing.Size(225, 435);
				this.ultraDockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
				this.ultraDockManager.HostControl = this;
				this.ultraDockManager.ShowCloseButton = false;
				this.ultraDockManager.ShowDisabledButtons = false;
				this.ultraDockManager.ShowMenuButton = Infragistics.Win.DefaultableBoolean.False;
				this.ultraDockManager.ShowPinButton = false;
				this.ultraDockManager.ShowToolTips = false;
				this.ultraDockManager.ShowUnpinnedTabAreas = Infragistics.Win.DefaultableBoolean.False;
				this.ultraDockManager.SplitterBarWidth = 3;
				// 
				// _frmMainUnpinnedTabAreaLeft
				// 
				this._frmMainUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
				this._frmMainUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this._frmMainUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 81);
				this._frmMainUnpinnedTabAreaLeft.Name = "_frmMainUnpinnedTabAreaLeft";
				this._frmMainUnpinnedTabAreaLeft.Owner = this.ultraDockManager;
				this._frmMainUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 435);
				this._frmMainUnpinnedTabAreaLeft.TabIndex = 6;
				// 
				// _frmMainUnpinnedTabAreaRight
				// 
				this._frmMainUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
				this._frmMainUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this._frmMainUnpinnedTabAreaRight.Location = new System.Drawing.Point(1190, 81);
				this._frmMainUnpinnedTabAreaRight.Name = "_frmMainUnpinnedTabAreaRight";
				this._frmMainUnpinnedTabAreaRight.Owner = this.ultraDockManager;
				this._frmMainUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 435);
				this._frmMainUnpinnedTabAreaRight.TabIndex = 7;
				// 
				// _frmMainUnpinnedTabAreaTop
				// 
				this._frmMainUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
				this._frmMainUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this._frmMainUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 81);
				this._frmMainUnpinnedTabAreaTop.Name = "_frmMainUnpinnedTabAreaTop";
				this._frmMainUnpinnedTabAreaTop.Owner = this.ultraDockManager;
				this._frmMainUnpinnedTabAreaTop.Size = new System.Drawing.Size(1190, 0);
				this._frmMainUnpinnedTabAreaTop.TabIndex = 8;
				// 
				// _frmMainUnpinnedTabAreaBottom
				// 
				this._frmMainUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
				this._frmMainUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this._frmMainUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 516);
				this._frmMainUnpinnedTabAreaBottom.Name = "_frmMainUnpinnedTabAreaBottom";
				this._frmMainUnpinnedTabAreaBottom.Owner = this.ultraDockManager;
				this._frmMainUnpinnedTabAreaBottom.Size = new System.Drawing.Size(1190, 0);
				this._frmMainUnpinnedTabAreaBottom.TabIndex = 9;
				// 
				// _frmMainAutoHideControl
				// 
				this._frmMainAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this._frmMainAutoHideControl.Location = new System.Drawing.Point(0, 64);
				this._frmMainAutoHideControl.Name = "_frmMainAutoHideControl";
				this._frmMainAutoHideControl.Owner = this.ultraDockManager;
				this._frmMainAutoHideControl.Size = new System.Drawing.Size(17, 452);
				this._frmMainAutoHideControl.TabIndex = 10;
				// 
				// windowDockingArea1
				// 
				this.windowDockingArea1.Controls.Add(this.dockableWindow1);
				this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Left;
				this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this.windowDockingArea1.Location = new System.Drawing.Point(0, 81);
				this.windowDockingArea1.Name = "windowDockingArea1";
				this.windowDockingArea1.Owner = this.ultraDockManager;
				this.windowDockingArea1.Size = new System.Drawing.Size(228, 435);
				this.windowDockingArea1.TabIndex = 13;
				// 
				// dockableWindow1
				// 
				this.dockableWindow1.Controls.Add(this.ultraPanelLeft);
				this.dockableWindow1.Location = new System.Drawing.Point(0, 0);
				this.dockableWindow1.Name = "dockableWindow1";
				this.dockableWindow1.Owner = this.ultraDockManager;
				this.dockableWindow1.Size = new System.Drawing.Size(225, 435);
				this.dockableWindow1.TabIndex = 18;
				// 
				// fileSystemWatcher1
				// 
				this.fileSystemWatcher1.EnableRaisingEvents = true;
				this.fileSystemWatcher1.SynchronizingObject = this;
				// 
				// frmMain
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.ClientSize = new System.Drawing.Size(1190, 539);
				this.Controls.Add(this._frmMainAutoHideControl);
				this.Controls.Add(this.gvQueue);
				this.Controls.Add(this._frmMainUnpinnedTabAreaLeft);
				this.Controls.Add(this._frmMainUnpinnedTabAreaTop);
				this.Controls.Add(this._frmMainUnpinnedTabAreaBottom);
				this.Controls.Add(this._frmMainUnpinnedTabAreaRight);
				this.Controls.Add(this.windowDockingArea1);
				this.Controls.Add(this._frmMain_Toolbars_Dock_Area_Left);
				this.Controls.Add(this._frmMain_Toolbars_Dock_Area_Right);
				this.Controls.Add(this._frmMain_Toolbars_Dock_Area_Top);
				this.Controls.Add(this._frmMain_Toolbars_Dock_Area_Bottom);
				this.Controls.Add(this.sbMain);
				this.MinimumSize = new System.Drawing.Size(600, 399);
				this.Name = "frmMain";
				this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
				this.Text = "DbCapture Administration Client";
				this.Load += new System.EventHandler(this.frmMain_Load);
				this.Shown += new System.EventHandler(this.frmMain_Shown);
				this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
				this.ultraPanelLeft.ClientArea.ResumeLayout(false);
				this.ultraPanelLeft.ResumeLayout(false);
				((System.ComponentModel.ISupportInitialize)(this.tvQueue)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.gvQueue)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.ultraDockManager)).EndInit();
				this.windowDockingArea1.ResumeLayout(false);
				this.dockableWindow1.ResumeLayout(false);
				((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
				this.ResumeLayout(false);
		}
	}
}
