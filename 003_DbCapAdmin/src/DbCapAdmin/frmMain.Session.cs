/*
 * Holds the main window's controls and state, and the steps that open a session with the capture
 * server. Those steps choose a server and port, connect, read the version and licence, log the
 * user on through DbLogin or the server's own login, then pick a profile. ConnectionToSpecified
 * fills m_remoteClient, which the version, licence and logon steps all pass to ClientIf, so it
 * must run first. Most steps show their own message box and return false or 0 on failure, which
 * lets the caller stop at the first step that fails.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using ZALBEREN.Globalization;
using ZALBEREN.Infrastructure.Common.MessageBoxEx;
using DbCapCommon;
using DbLoginLib;
using V1Registry;

namespace DbCapAdmin
{
    /// <summary>
    /// The main window's controls and state, and the session steps: connect, version, licence,
    /// login and profile.
    /// </summary>
    public partial class frmMain : BaseForm
    {
        #region Controls
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.Misc.UltraPanel ultraPanelLeft;
        private Infragistics.Win.UltraWinTree.UltraTree tvQueue;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar sbMain;
        private ZALBEREN.CustomControls.UltraGridCustom gvQueue;
        private System.Windows.Forms.Timer tmqueuerefresh;
        private System.Windows.Forms.Timer timer;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _frmMain_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _frmMain_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _frmMain_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _frmMain_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockManager;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _frmMainUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _frmMainUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _frmMainUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _frmMainUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.AutoHideControl _frmMainAutoHideControl;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.IO.FileSystemWatcher fileSystemWatcher1;
        #endregion Controls

        #region State
        private const string APPLICATION_NAME = "dbcapture";
        /// <summary>
        /// Read only for the fallback server and port in ConnectionProcess.
        /// </summary>
        private const string SETTINGS_KEY = "HKEY_CURRENT_USER\\Software\\Version One\\DbCaptureAdmin\\Settings";

        private string[] m_args;
        // The switches as started: m_args loses each switch that is read from it.
        private string[] m_startargs;
        /// <summary>
        /// Set by a successful connect; a failed one sets it, m_remoteClient and m_filetransfer
        /// back to null.
        /// </summary>
        private wcfClientService m_wcfconnection = null;
        private object m_remoteClient = null;
        private object m_filetransfer = null;
        /// <summary>
        /// Set by the connect call and again by GetVersion; ServerReconnect resets it to 0 before
        /// connecting.
        /// </summary>
        private int m_serverVersion = 0;
        private int m_clientVersion = 111;
        private string m_adminserver = "";
        private int m_adminport = 0;
        private bool m_usedbase = false;
        private bool m_bServerReconnecting = false;
        private bool m_bServerReconnectFailed = false;

        /// <summary>
        /// One logon object serves the form's whole life. DbLIAuthenticationProcess fills it and
        /// SetLogonToken reads its SID and user name, so the two must run in that order.
        /// </summary>
        private DbLILogon m_dblilogon = new DbLILogon();
        private string m_dbliversion = "";
        private string m_runningEvn = "";
        private string m_runningLanguage = "";
        private string m_username = "";
        private string m_password = "";
        /// <summary>
        /// Written by the ClientIf login calls; ApplyPermissions accepts only levels 1 to 5.
        /// </summary>
        private int m_permissions = 0;
        private AccessLevel m_accesslevel = new AccessLevel();
        private string m_csvStatesAllowed = "";
        private Hashtable m_hasParam;

        private string m_licenseNumber = "";
        private string m_companyName = "";
        private bool m_ocrlicensed = false;
        private bool m_linelevellicensed = false;

        /// <summary>
        /// Built with version 0 until a server answers; ServerReconnect rebuilds it with the new
        /// server's version.
        /// </summary>
        private Queue m_queue = new Queue(0);
        private ProfileData m_profile = null;
        private ProfileList m_profiles = new ProfileList();
        private string m_profileName = "";
        private bool m_profileListChanging = false;
        private bool m_displayHidden = false;
        private bool m_bviewalldocuments = false;

        private string m_selectedNodeTag = "";
        private UltraTreeNode m_selectedNode = null;
        private bool m_nodeMouseClicked = false;
        private bool m_lockLVUpdateFromNode = false;
        private bool emptyFolderShow = true;
        private bool m_gvqueueentermode = false;
        private bool m_bFormShowing = false;
        private bool fullRefresh = true;
        private bool _isRaiseColSizeChanged = true;
        private DataTable _dataTable = new DataTable("DbCaptureDocument");
        #endregion State

        public frmMain(string[] args)
        {
            InitializeComponent();
            m_args = args;
            // A separate copy, so changes made to m_args, which is the caller's own array, never
            // reach m_startargs.
            m_startargs = (string[])args.Clone();
        }

        #region Session
        /// <summary>
        /// DbLogin is in use when its settings name a login server.
        /// </summary>
        private bool UseDbLogin()
        {
            // A machine-wide setting, so it applies to every user. A missing key or value reads as
            // empty and means the plain login.
            return !string.IsNullOrEmpty(RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\Software\\ElviRa\\DbLogin", "ServerName", ""));
        }

        /// <summary>
        /// Logs on through DbLogin as the -u user, or the system user. The results are read as
        /// LogbackInSelection reads them; refused or cancelled returns false.
        /// </summary>
        private bool DbLIAuthenticationProcess()
        {
            string strerrmsg = "";
            int ipasscode = 0;
            int ioobpin = 0;
            // With no -u, the system's user name is offered to DbLogin.
            string struser = Globals.GetSwitch(m_args, "-u", true);
            if (string.IsNullOrEmpty(struser)) { struser = Environment.UserName; }

            m_dblilogon.CurrLanguage = m_runningLanguage;
            // The passcode and pin start at 0 and are filled by the call; only the returned status
            // decides the result.
            int iretstatus = m_dblilogon.DbLIManualInterventionLogon(struser, null, ref ipasscode, ref ioobpin, ref strerrmsg);
            // Status 0 or -1 fails, and any other value counts as logged on. An empty error text
            // shows no box.
            if (iretstatus == 0 || iretstatus == -1)
            {
                if (strerrmsg != "")
                {
                    MessageBoxEx.ShowErrorMessage(strerrmsg, MessageFactory.GetString("LoginLib_AuthenticateFail_Title"));
                }
                return false;
            }
            // The name is read from the logon object after success, not taken from struser.
            m_username = m_dblilogon.GetUserName();
            return true;
        }

        private string GetAdminServerNameFromRegistry()
        {
            return RegEdit.GetSetting(SETTINGS_KEY, "server", "");
        }

        private string GetAdminServerPortFromRegistry()
        {
            return RegEdit.GetSetting(SETTINGS_KEY, "port", "");
        }

        /// <summary>
        /// An empty server or port is taken from -s and -o, then the registry, then localhost and
        /// 31450.
        /// </summary>
        private bool ConnectionProcess(string strserver, string strport)
        {
            int nport = 0;
            // Cloned on each call, so a later call still finds -s and -o.
            string[] args = (string[])m_startargs.Clone();
            if (string.IsNullOrEmpty(strserver)) { strserver = Globals.GetSwitch(args, "-s", true); }
            // The registry is read only when neither the argument nor -s gives a server.
            if (string.IsNullOrEmpty(strserver)) { strserver = GetAdminServerNameFromRegistry(); }
            if (string.IsNullOrEmpty(strserver)) { strserver = "localhost"; }
            // The port must parse and be above 0. For example, with "0" passed, no -o and an empty
            // registry value, each test fails and the port becomes 31450.
            if (!int.TryParse(strport, out nport) || nport <= 0) { strport = Globals.GetSwitch(args, "-o", true); }
            if (!int.TryParse(strport, out nport) || nport <= 0) { strport = GetAdminServerPortFromRegistry(); }
            if (!int.TryParse(strport, out nport) || nport <= 0) { strport = "31450"; }
            return ConnectionToSpecified(strserver, strport);
        }

        private bool ConnectionToSpecified(string strserver, string strport)
        {
            object objsession = null;
            object objfilesession = null;
            int nversion = 0;
            int nport = 0;
            string strerrmsg = "";

            // Text that does not parse gives port 0 here. ConnectionProcess has already replaced
            // such text, but ServerReconnect passes its port straight through.
            int.TryParse(strport, out nport);
            ClientIf.ConnectionFaulted = false;
            m_wcfconnection = new wcfClientService();
            if (!m_wcfconnection.ConnectWcf(strserver, ref objsession, ref objfilesession, nport, ref nversion, ref strerrmsg))
            {
                m_wcfconnection = null;
                m_remoteClient = null;
                m_filetransfer = null;
                // The detail reads server:port, for example "srv1:31450", with the connect error
                // on the next line.
                WarningAlert(MessageFactory.GetString("Error_DbCapture_Server_Not_Available"), strserver + ":" + strport + "\n" + strerrmsg);
                return false;
            }
            m_remoteClient = objsession;
            m_filetransfer = objfilesession;
            m_serverVersion = nversion;
            // Only a successful connect records these; DbCapClientGetServer later writes them for
            // the capture client.
            m_adminserver = strserver;
            m_adminport = nport;
            return true;
        }

        /// <summary>
        /// Drops the current connection and starts a session on the given server.
        /// </summary>
        private bool ServerReconnect(string strserver, string strport)
        {
            // On a failed connect, m_remoteClient stays null, m_serverVersion stays 0 and the old
            // queue is kept, because the queue is replaced only after success.
            CloseWCFConnection(m_wcfconnection);
            m_remoteClient = null;
            m_serverVersion = 0;
            if (!ConnectionToSpecified(strserver, strport)) { return false; }
            // The queue follows the version just reported by the connect call; InitializeSession
            // then gives the result.
            m_queue = new Queue(m_serverVersion);
            return InitializeSession();
        }

        private bool GetVersion()
        {
            string strerrmsg = "";
            // On success, m_serverVersion holds the version this call reported.
            if (!ClientIf.TryGetVersion(m_remoteClient, ref m_serverVersion, ref strerrmsg))
            {
                WarningAlert(MessageFactory.GetString("MainStatus_GettingVersion"), strerrmsg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks the server for its licence and keeps the details About shows. A result of 0 or
        /// below is a refusal, shown with the server's reason.
        /// </summary>
        private int LicenceValidation()
        {
            string strerrmsg = "";
            int nres = ClientIf.TryGetLicenceDetails(m_remoteClient, ref m_licenseNumber, ref m_companyName,
                ref m_ocrlicensed, ref m_linelevellicensed, ref strerrmsg);
            // A positive result is passed back unchanged, for example 3. A result of 0 or -2 shows
            // the error box and is returned as well.
            if (nres <= 0)
            {
                ErrorAlert(MessageFactory.GetString("MainStatus_ValidatingLicense"), strerrmsg);
            }
            return nres;
        }

        /// <summary>
        /// DbLogin path: tells the server who is logged on and takes the permission level back.
        /// </summary>
        private bool SetLogonToken()
        {
            string strerrmsg = "";
            // The server writes the level back into m_permissions. This needs
            // DbLIAuthenticationProcess to have filled m_dblilogon first.
            if (!ClientIf.TryDbLISetLogonToken(m_remoteClient, m_dblilogon.GetSID(), m_dblilogon.GetUserName(), ref m_permissions, ref strerrmsg))
            {
                WarningAlert(MessageFactory.GetString("MainStatus_SetUserLoginStatusOnServer"), strerrmsg);
                return false;
            }
            // A level outside 1 to 5 fails the logon even though the server took the token.
            return ApplyPermissions();
        }

        /// <summary>
        /// Plain path: logs on to the server as -u with -p, or as the system user. Returns the
        /// permission level, 0 when refused.
        /// </summary>
        private int AuthenticationProcess()
        {
            string strerrmsg = "";
            string struser = Globals.GetSwitch(m_args, "-u", true);
            string strpassword = Globals.GetSwitch(m_args, "-p", true);
            if (string.IsNullOrEmpty(struser)) { struser = Environment.UserName; }
            // No -p means an empty password.
            if (strpassword == null) { strpassword = ""; }

            if (!ClientIf.TryfileLogin(m_remoteClient, struser, strpassword, ref m_permissions, ref strerrmsg))
            {
                // A failed login leaves m_username and m_password as they were.
                WarningAlert(MessageFactory.GetString("MainStatus_UserAuthentication"), strerrmsg);
                return 0;
            }
            // The user and password are kept only once the level is accepted, so a refused logon
            // leaves the earlier values.
            if (!ApplyPermissions()) { return 0; }
            m_username = struser;
            m_password = strpassword;
            return m_permissions;
        }

        private bool ApplyPermissions()
        {
            // Each level from 1 to 5 has its own setup on m_accesslevel. A level of 0, a negative
            // level or, for example, 6 gives a warning and returns false.
            switch (m_permissions)
            {
                case 1: m_accesslevel.ApplyLevel1(); break;
                case 2: m_accesslevel.ApplyLevel2(); break;
                case 3: m_accesslevel.ApplyLevel3(); break;
                case 4: m_accesslevel.ApplyLevel4(); break;
                case 5: m_accesslevel.ApplyLevel5(); break;
                default:
                    WarningAlert(MessageFactory.GetString("LoginLib_AuthenticateFail_Title"), MessageFactory.GetString("Login_Refused", "The server refused this user."));
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The profile from -r, else the one last chosen in the profile list.
        /// </summary>
        private bool SelectProfileProcess()
        {
            // -r overrides the saved profile; an empty switch falls through to the registry.
            string strprofile = Globals.GetSwitch(m_args, "-r", true);
            if (string.IsNullOrEmpty(strprofile))
            {
                // A missing value gives "", which is passed to SelectProfileByName as it is.
                strprofile = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCaptureAdmin\\Settings", "profile", "");
            }
            return SelectProfileByName(strprofile);
        }

        /// <summary>
        /// The capture client that "view document" starts reads its server from these settings.
        /// </summary>
        private void DbCapClientGetServer()
        {
            // The port is saved as text through the string overload, and each key is created when
            // missing. Before any connect, these calls write "" and "0".
            RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\Version One\\DbCapture\\Settings", "server", m_adminserver);
            RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\Version One\\DbCapture\\Settings", "port", m_adminport.ToString());
        }
        #endregion Session

        #region Feedback
        private void UpdateStatus(string strstatus)
        {
            // Writes the second panel. Refresh repaints at once, so the text shows while a long
            // call holds the UI thread.
            sbMain.Panels[1].Text = strstatus;
            sbMain.Refresh();
        }

        private void WaitCursorEnabled(bool enabled)
        {
            // Sets the cursor for this form; the default cursor returns only when this is called
            // with false.
            Cursor = enabled ? Cursors.WaitCursor : Cursors.Default;
        }

        /// <summary>
        /// The three alerts differ only in their icon, and each blocks until OK is pressed.
        /// </summary>
        private void WarningAlert(string title, string msg)
        {
            MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void ErrorAlert(string title, string msg)
        {
            MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void InformationAlert(string title, string msg)
        {
            MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion Feedback
    }
}
