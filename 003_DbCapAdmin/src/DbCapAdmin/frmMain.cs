/*
 * Drives the main admin window's session and its queue operations on a remote capture server.
 * LoadSession (or LoadSessionNew) resolves a server address and connects, builds the queue holder,
 * then runs InitializeSession: version check, engine init, licence check, login, and profile
 * loading into the toolbar combo. RefreshData pulls queue entries from the server, rebuilds the
 * grid and tree, and starts or stops the auto-refresh timer. Accept, on-hold and reinstate each
 * stop that timer, act on the selected grid rows, refresh, and rearm the timer. Servers at version
 * 104 or later get per-document calls; older ones get one batch call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using V1Common;
using V1Registry;

using ZALBEREN;
using ZALBEREN.Globalization;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;

using DbCapCommon;
using DbLoginLib;

using admQueue = DbCapAdmin.Queue;
using admQueueEntry = DbCapAdmin.QueueEntryData;
namespace DbCapAdmin
{
    public partial class frmMain : BaseForm
    {
        /// <summary>
        /// Fetches the profile list from the server through the DbLogin or the file-based call,
        /// loads it into m_profiles, and refills the toolbar profile combo. Returns false, after a
        /// warning, when there is no client, the call fails, or the list is empty.
        /// </summary>
        private bool DisplayProfileEnvironment()
        {
            List<string[]> rowlist = new List<string[]>();
            string strerrmsg = "";

            // m_remoteClient is only set once a connection has succeeded, so a null here means no
            // server to ask.
            if (null == m_remoteClient)
            {
                WarningAlert(MessageFactory.GetString("Prompt_SelectProfile"),
                    MessageFactory.GetString("Error_DbCapture_Server_Not_Available"));
                return false;
            }

            // The two calls return the same row shape, so the code after this branch does not
            // depend on which login mode is in use.
            bool res = false;
            if (UseDbLogin())
                res = ClientIf.TryDbLIGetProfiles(m_remoteClient, ref rowlist, ref strerrmsg);
            else
                res = ClientIf.TryfileGetProfiles(m_remoteClient, ref rowlist, ref strerrmsg);
            if (false == res)
            {
                WarningAlert(MessageFactory.GetString("Prompt_SelectProfile"), strerrmsg);
                return false;
            }

            // An empty list is treated as a failure so that the combo below is never filled with
            // nothing and index 0 is always valid.
            if (rowlist.Count == 0)
            {
                WarningAlert(MessageFactory.GetString("Prompt_SelectProfile"),
                    MessageFactory.GetString("Error_No_Profiles_Available"));
                return false;
            }

            // Profiles are loaded before the combo is filled because the display names come from
            // m_profiles by index.
            m_profiles.LoadProfiles(rowlist);

            // Reset clears the old items, so calling this again after a reconnect does not leave
            // duplicate entries.
            ComboBoxTool combobytool = toolbarsManager.Tools["tbcbProfiles"] as ComboBoxTool;
            combobytool.ValueList.Reset();
            for (int i = 0; i < m_profiles.Count; i++)
                combobytool.ValueList.ValueListItems.Add(m_profiles.GetProfileDisplayName(i));
            // A remembered profile name that is no longer on the server falls back to the first
            // profile. For example, if m_profileName names a profile the server has dropped, the
            // combo shows entry 0.
            if (m_profiles.FindProfile(m_profileName) == null)
                combobytool.Text = m_profiles.GetProfileDisplayName(0);
            else
                combobytool.Text = m_profiles.FindProfileDisplayName(m_profileName);
            return true;
        }

        /// <summary>
        /// Runs the session setup steps in a fixed order and stops at the first one that fails.
        /// Each later step depends on the earlier ones: engine init picks its call from the server
        /// version, and the profile steps need an initialised and authenticated session. A true
        /// result means the menus are enabled and the user can choose an operation.
        /// </summary>
        private bool InitializeSession()
        {
            int nerrcode;
            bool bres;

            // A version of 0 means it has not been fetched yet. A known version is reused, which
            // saves a call when this runs again.
            if (m_serverVersion == 0)
            {
                UpdateStatus(MessageFactory.GetString("MainStatus_GettingVersion"));
                bres = GetVersion();
                if (bres == false)
                    return false;
            }
            UpdateStatus(MessageFactory.GetString("MainStatus_InitialisingSession"));
            bres = EngineInit();
            if (bres == false)
                return false;
            UpdateStatus(MessageFactory.GetString("MainStatus_ValidatingLicense"));
            // Only a positive licence result lets setup continue. Zero or negative ends it.
            nerrcode = LicenceValidation();
            if (nerrcode <= 0)
                return false;
            // DbLogin users have already authenticated in LoadSession, so only their logon token
            // is pushed to the server. Other users go through the interactive authentication here,
            // where 0 means failure.
            if (UseDbLogin())
            {
                UpdateStatus(MessageFactory.GetString("MainStatus_SetUserLoginStatusOnServer"));
                if (SetLogonToken() == false)
                    return false;
            }
            else
            {
                UpdateStatus(MessageFactory.GetString("MainStatus_UserAuthentication"));
                int nres = AuthenticationProcess();
                if (nres == 0)
                    return false;
                
            }
            // SelectProfileProcess runs before DisplayProfileEnvironment, which then reads the
            // server list and matches it against m_profileName.
            UpdateStatus(MessageFactory.GetString("MainStatus_SelectingProfile"));
            bres = SelectProfileProcess();
            if (bres == false)
                return false;

            // Menu availability is recomputed only after a profile is shown, since the commands
            // depend on the session being fully set up.
            if (DisplayProfileEnvironment() == false)
                return false;

            ViewMenuCommandsAvailabilty();
            ToolsMenuCommandsAvailabilty();
            ContextMenuCommandsAvailabilty();

            UpdateStatus(MessageFactory.GetString("MainStatus_ChooseOperation"));
            return true;
        }

        /// <summary>
        /// Initialises the server-side engine, choosing the call by server version. Version 104 and
        /// up also returns m_usedbase, which later decides how GetServerData loads the queue.
        /// Version 103 adds the running environment and the DbLogin version. Anything older sends
        /// only the client version and connection details.
        /// </summary>
        private bool EngineInit()
        {
            bool bres = false;
            string strerrmsg = "";
            // A registry value "local" of 1 requests the windows option in the init call. A
            // missing value reads as 0, which means false.
            int windows = V1Registry.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\Version One\\DbCaptureAdmin\\Settings",
                 "local", 0);
            bool needWindows = false;
            if (windows == 1) needWindows = true;
            if (null == m_remoteClient)
            {
                WarningAlert(MessageFactory.GetString("Prompt_Initialize"), MessageFactory.GetString("Error_DbCapture_Server_Not_Available"));
                return false;
            }
            // The thresholds are checked from highest to lowest, so a server at 110 takes the
            // first branch. Below 104, m_usedbase is never set here and keeps whatever value it
            // already had.
            if (m_serverVersion >= 104)
            {
                bres = ClientIf.TryEngineInitEx(m_remoteClient, m_runningEvn, m_dbliversion, m_clientVersion,
                    needWindows, m_adminserver, m_adminport, ref m_usedbase, ref strerrmsg);
            }
            else if (m_serverVersion >= 103)
                bres = ClientIf.TryEngineInit(m_remoteClient, m_runningEvn, m_dbliversion, m_clientVersion,
                    needWindows, m_adminserver, m_adminport, ref strerrmsg);
            else
                bres = ClientIf.TryEngineInit(m_remoteClient, m_clientVersion, needWindows, m_adminserver, m_adminport, ref strerrmsg);
            if (false == bres)
            {
                WarningAlert(MessageFactory.GetString("Prompt_Initialize"), strerrmsg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Full startup: authenticates, finds a server, connects, initialises the session, selects
        /// the initial tree node, applies language, then loads data. Any failure closes the form.
        /// The -s and -o switches are only consulted in DbLogin mode. Without DbLogin, strServer
        /// stays empty and nPort stays 0 when passed to ConnectionProcess.
        /// </summary>
        private void LoadSession()
        {
            string strServer = "";
            int nPort = 0;
            int nCmdPort = 0;

            // The -s switch gives the server name and -o the port, both read from the command line
            // arguments.
            string strs = Globals.GetSwitch(m_args, "-s", true);
            string strp = Globals.GetSwitch(m_args, "-o", true);
            if (UseDbLogin())
            {
                UpdateStatus(MessageFactory.GetString("MainStatus_AuthenticateUser"));
                bool bres = DbLIAuthenticationProcess();
                if (false == bres)
                {
                    Close();
                    return;
                }
                m_dbliversion = m_dblilogon.Version;

                m_runningEvn = m_dblilogon.GetStartupEnvironment();
                sbMain.Panels[0].Text = m_runningEvn;
                sbMain.Panels[2].Text = m_dblilogon.GetDocCount();

                DbLIGetSettings();
                // An explicit -s server wins over lookup. If -o is missing or not numeric, the
                // port stays 0. For example, "-s host1 -o abc" connects to host1 with port "0".
                if (!string.IsNullOrEmpty(strs))
                {
                    strServer = strs;
                    if (int.TryParse(strp, out nCmdPort))
                        nPort = nCmdPort;
                }
                else
                {
                    // The server is looked up for the running environment first. When nothing is
                    // found, the registry is tried, then "localhost" with port 31450 if the
                    // registry port does not parse.
                    strServer = DbLoginIf.FindServer(m_runningEvn, APPLICATION_NAME, "capadmin", ref nPort);
                    if (string.IsNullOrEmpty(strServer))
                    {
                        strServer = GetAdminServerNameFromRegistry();
                        if (string.IsNullOrEmpty(strServer))
                            strServer = "localhost";
                        string serverPort = GetAdminServerPortFromRegistry();
                        if (false == int.TryParse(serverPort, out nPort))
                            nPort = 31450;
                    }
                }
            }
            // Outside DbLogin, the allowed-states list comes from the registry rather than from
            // the user data field read in DbLIGetSettings.
            if (!UseDbLogin())
            {
                m_csvStatesAllowed = RegEdit.GetSetting(
                             "HKEY_CURRENT_USER\\Software\\Version One\\DbCaptureAdmin\\Settings",
                             "dbcstatesallowed", "");

            }
            UpdateStatus(MessageFactory.GetString("MainStatus_AttemptingToConnectServer"));
            // The queue object is created only after connecting and before the first RefreshData,
            // which calls m_queue.Clear and would fail on a null queue.
            if (ConnectionProcess(strServer, nPort.ToString()) == false)
            {
                Close();
                return;
            }
            m_queue = new admQueue(m_serverVersion);

            bool bprfres = InitializeSession();
            if (false == bprfres)
            {
                Close();
                return;
            }

            // force initial selected node Queue/In progress
            tvQueue.ActiveNode = null;
            // ActiveNode is cleared first so that setting the TO_BE_CHECKED node is a change even
            // when that node was already active. The tag and node fields are then kept in step
            // with the tree.
            tvQueue.ActiveNode = tvQueue.Nodes["ROOT"].Nodes[Enum.GetName(typeof(nodeTypes), nodeTypes.TO_BE_CHECKED)];
            m_selectedNodeTag = Enum.GetName(typeof(nodeTypes), nodeTypes.TO_BE_CHECKED);
            m_selectedNode = tvQueue.ActiveNode;
            // Language and user name are read after the session is up, and ChangeLanguage runs
            // before RefreshData so the grid is built with the localised strings.
            m_runningLanguage = m_dblilogon.GetCurLanguage(m_runningEvn);
            m_username = m_dblilogon.GetUserName();
            ChangeLanguage(m_runningLanguage);
            EnableChangePassword();

            RefreshData();
            SetWindowsCaption();

        }

        /// <summary>
        /// Startup that reconnects using the already established DbLogin environment. Unlike
        /// LoadSession it does no authentication, ignores command line switches, uses
        /// ConnectionToSpecified, and does not set language or caption. m_runningEvn must already
        /// hold the environment before this runs.
        /// </summary>
        private void LoadSessionNew()
        {
            string strServer = "";
            int nPort = 0;

            if (UseDbLogin())
            {
                UpdateStatus(MessageFactory.GetString("MainStatus_AuthenticateUser"));

                DbLIGetSettings();

                // Same fallback chain as LoadSession: environment lookup, then registry name or
                // "localhost", then registry port or 31450.
                strServer = DbLoginIf.FindServer(m_runningEvn, APPLICATION_NAME, "capadmin", ref nPort);
                if (string.IsNullOrEmpty(strServer))
                {
                    strServer = GetAdminServerNameFromRegistry();
                    if (string.IsNullOrEmpty(strServer))
                        strServer = "localhost";
                    string serverPort = GetAdminServerPortFromRegistry();
                    if (false == int.TryParse(serverPort, out nPort))
                        nPort = 31450;
                }
            }
            if (!UseDbLogin())
            {
                m_csvStatesAllowed = RegEdit.GetSetting(
                             "HKEY_CURRENT_USER\\Software\\Version One\\DbCaptureAdmin\\Settings",
                             "dbcstatesallowed", "");

            }
            UpdateStatus(MessageFactory.GetString("MainStatus_AttemptingToConnectServer"));
            if (ConnectionToSpecified(strServer, nPort.ToString()) == false)
            {
                Close();
                return;
            }
            m_queue = new admQueue(m_serverVersion);
            bool bprfres = InitializeSession();
            if (false == bprfres)
            {
                Close();
                return;
            }

            // force initial selected node Queue/In progress
            tvQueue.ActiveNode = null;
            tvQueue.ActiveNode = tvQueue.Nodes["ROOT"].Nodes[Enum.GetName(typeof(nodeTypes), nodeTypes.TO_BE_CHECKED)];
            m_selectedNodeTag = Enum.GetName(typeof(nodeTypes), nodeTypes.TO_BE_CHECKED);
            m_selectedNode = tvQueue.ActiveNode;
            RefreshData();
        }
        
        /// <summary>
        /// Reads the allowed DB capture states for the user in the running environment into
        /// m_csvStatesAllowed. The last argument, 4000, is passed through to GetUserDataField
        /// unchanged.
        /// </summary>
        private void DbLIGetSettings()
        {
            m_csvStatesAllowed = m_dblilogon.GetUserDataField(m_runningEvn, "dbcapture", "DbcStatesAllowed", 4000);
        }

        /// <summary>
        /// Flips the show-hidden-fields state from m_displayHidden and stores the toolbar check
        /// state back into it. The grid is rebuilt with fresh columns so that hidden fields appear
        /// or disappear.
        /// </summary>
        private void ShowHiddenFields()
        {
            StateButtonTool checkbytool = toolbarsManager.Tools["mniShowHiddenFields"] as StateButtonTool;
            checkbytool.Checked = !m_displayHidden;
            m_displayHidden = checkbytool.Checked;
            fullRefresh = true; // force remaking columns
            UpdateGridView(false);
        }

        /// <summary>
        /// Reloads the queue from the server and redraws the grid, tree and document count. The
        /// timer is started only when the load succeeded and it is not already running. A failed
        /// load stops the timer so that it does not keep raising warnings.
        /// </summary>
        private void RefreshData()
        {
            fullRefresh = true; // force total grid redraw
            bool bservres = false;
            UpdateStatus(MessageFactory.GetString("MainStatus_RequestingDataUpdateFromServer"));
            // GetServerData resets fullRefresh to false, which is why the flag is set to true
            // again after it returns.
            bservres = GetServerData();

            fullRefresh = true; // force total grid redraw
            UpdateStatus(MessageFactory.GetString("MainStatus_UpdatingDataDisplay"));
            UpdateGridView(false);

            UpdateTreeView();
            sbMain.Panels[2].Text = m_dblilogon.GetDocCount();
            // SetTimer is only called when the timer is off, so a running timer keeps its current
            // interval.
            if (bservres == true)
            {
                if (tmqueuerefresh.Enabled == false)
                    SetTimer();
            }
            else
            {
                tmqueuerefresh.Enabled = false;
            }
            UpdateStatus(MessageFactory.GetString("MainStatus_ChooseOperation"));
        }
                
        /// <summary>
        /// Moves focus to the queue tree. Any exception is swallowed so a failed focus change does
        /// not stop the caller.
        /// </summary>
        private void MakeTreeViewActiveControl()
        {
            // dont mind if it fails
            try
            {
                this.ActiveControl = tvQueue;
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Clears m_queue and reloads it from the server. With m_usedbase it uses the SQL loader
        /// for the current profile, where a result of 0 or more means success. Otherwise it uses
        /// the plain loader. The wait cursor is shown during the call, and on failure a warning is
        /// shown and false returned, leaving the queue empty.
        /// </summary>
        private bool GetServerData()
        {
            bool btrueresult = false;

            if (null == m_remoteClient)
            {
                WarningAlert(MessageFactory.GetString("Prompt_GetQueue"),
                    MessageFactory.GetString("Error_DbCapture_Server_Not_Available"));
                btrueresult = false;
            }
            else

            {
                string strerrmsg = "";

                WaitCursorEnabled(true);

                // Resets the full-refresh request here. Callers that need a full redraw set it
                // again afterwards.
                fullRefresh = false;

                bool bres = false;
                m_queue.Clear();
                if (m_usedbase)
                    bres = m_queue.GetSQLServerData(m_remoteClient, m_profile, ref strerrmsg) >= 0;
                else
                    bres = m_queue.GetData(m_remoteClient, ref strerrmsg);
                if (bres == false)
                {
                    WarningAlert("GetQueue", strerrmsg);
                }
                else
                    btrueresult = true;
                WaitCursorEnabled(false);
            }
            return btrueresult;
        }

        /// <summary>
        /// Reads the refresh period in seconds from the "queueupdate" registry value and sets the
        /// timer interval in milliseconds. For example, "30" gives 30000 ms. An empty, non-numeric
        /// or zero value disables the timer.
        /// </summary>
        private void SetTimer()
        {
            int nIntValue = 0;
            int nTimerValue = 0;

            string strUpdateFrequencyValue = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\Version One\\DbCaptureAdmin\\Settings",
                                                                "queueupdate", "");
            if (int.TryParse(strUpdateFrequencyValue, out nIntValue))
            {
                nTimerValue = nIntValue;
            }
            if (nTimerValue == 0)
            {
                tmqueuerefresh.Enabled = false;
                return;
            }

            tmqueuerefresh.Enabled = true;
            tmqueuerefresh.Interval = nTimerValue * 1000;
        }

        /// <summary>
        /// Builds [docid, slot] string pairs for the selected grid rows by looking each DocId up in
        /// m_queue. Rows whose DocId does not parse, or that are no longer in the queue, are
        /// skipped, so the result can be shorter than the selection or empty.
        /// </summary>
        private List<string[]> GetSelectedRows()
        {
            List<string[]> docidlist = new List<string[]>();
            foreach (UltraGridRow rw in gvQueue.Selected.Rows)
            {
                DataRowView drw = rw.ListObject as DataRowView;
                int ndocid = 0;
                admQueueEntry qeo = null;
                // The slot comes from the queue entry, not the grid, so each pair reflects the
                // last loaded server data.
                if (int.TryParse(drw["DocId"].ToString(), out ndocid))
                    qeo = m_queue.FindQueueEntry(ndocid);
                if (null != qeo)
                {
                    string[] docarr = new string[2];
                    docarr[0] = qeo.DocId.ToString();
                    docarr[1] = qeo.Slot.ToString();
                    docidlist.Add(docarr);
                }
            }
            return docidlist;
        }

        /// <summary>
        /// Shows the current server name and port in the input dialog with its data marked read
        /// only. The value-changed handler is attached only when the dialog is not read only.
        /// </summary>
        private void ServerConnection()
        {
            frmInput frminp = new frmInput();
            frminp.ServerName = m_adminserver;
            frminp.ServerPort = m_adminport.ToString();
            frminp.DataReadOnly = true;
            if (frminp.DataReadOnly == false)
                frminp.OnServer_ValueChanged += new Server_ValueChanged(OnServer_ValueChanged);
            frminp.ShowDialog();
        }

        /// <summary>
        /// Tries to reconnect to the server named in the dialog. m_bServerReconnecting is true only
        /// for the duration of the ServerReconnect call.
        /// </summary>
        private void OnServer_ValueChanged(frmInput frmServer)
        {
            m_bServerReconnecting = true;
            bool brecon = ServerReconnect(frmServer.ServerName, frmServer.ServerPort);
            m_bServerReconnecting = false;
            // On success the data is reloaded, the TO_BE_CHECKED node is selected, and the dialog
            // closes. On failure the dialog stays up and on top with OkClicked reset, so the user
            // can enter another server.
            if (brecon)
            {
                RefreshData();
                tvQueue.ActiveNode = tvQueue.Nodes["ROOT"].Nodes[Enum.GetName(typeof(nodeTypes), nodeTypes.TO_BE_CHECKED)];
                m_selectedNodeTag = Enum.GetName(typeof(nodeTypes), nodeTypes.TO_BE_CHECKED);
                m_bServerReconnectFailed = false;
                frmServer.Close();
            }
            else
            {
                // The failure flag goes to ServerReConnectionFailed below, which locks most
                // toolbar tools until a reconnect succeeds.
                m_bServerReconnectFailed = true;
                frmServer.Show();
                frmServer.TopMost = true;
                frmServer.OkClicked = false; //  Connection failed. Specify another? 
            }
            ServerReConnectionFailed(m_bServerReconnectFailed);
            UpdateTreeView();
        }

        /// <summary>
        /// With true, enables only the File, Tools and Help menus, the server connection, exit and
        /// about tools, and disables every other tool. With false, enables all tools. In both cases
        /// it reselects the first child of the first root node and reruns the tree's after-select
        /// handler with null arguments to refresh the dependent views.
        /// </summary>
        private void ServerReConnectionFailed(bool benabled)
        {
            if (benabled)
            {
                for (int i = 0; i < this.toolbarsManager.Tools.Count; i++)
                {
                    if (toolbarsManager.Tools[i].Key == "mnFile" || toolbarsManager.Tools[i].Key == "mnTools" ||
                        toolbarsManager.Tools[i].Key == "mnHelp" || toolbarsManager.Tools[i].Key == "mniServerConnection" ||
                        toolbarsManager.Tools[i].Key == "mniExit" || toolbarsManager.Tools[i].Key == "mniAbout")
                    {
                        toolbarsManager.Tools[i].SharedProps.Enabled = benabled;
                    }
                    else
                    {
                        toolbarsManager.Tools[i].SharedProps.Enabled = !benabled;
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.toolbarsManager.Tools.Count; i++)
                {
                    toolbarsManager.Tools[i].SharedProps.Enabled = !benabled;
                }
            }
            // This assumes a tree node is active. A null ActiveNode would throw here.
            tvQueue.ActiveNode.Selected = false;
            tvQueue.Nodes[0].Nodes[0].Selected = true;
            tvQueue_AfterSelect(null, null);
        }
        
        /// <summary>
        /// Accepts the selected documents. The refresh timer is stopped first because the bulk
        /// loops call Application.DoEvents, which could otherwise let a timer tick reload the queue
        /// mid-operation. SetTimer then rearms it from the registry rather than restoring its
        /// earlier state.
        /// </summary>
        private void AcceptSelection()
        {
            tmqueuerefresh.Enabled = false;
            if (m_serverVersion >= 104)
                bulkClientAcceptSelection();
            else
                bulkServerAcceptSelection();
            SetTimer();
        }

        /// <summary>
        /// Accepts each selected document in turn with progress and cancel support, collects
        /// per-document errors, then refreshes and shows any errors together. The progress window
        /// is shown only for more than one row, and the wait cursor is toggled only for a single
        /// row. From server version 107 the locked-out overload is used, and from 111 each
        /// document's change flag is checked first.
        /// </summary>
        private void bulkClientAcceptSelection()
        {
            int ndocerrors = 0;
            string strerrmsg = "";
            string strerrmsconcatenate = "";

            List<string[]> rows = GetSelectedRows();
            if (0 == rows.Count)
                return;

            frmProgress prog = new frmProgress();
            prog.min = 0;
            prog.max = rows.Count;
            prog.Text = MessageFactory.GetString("Accept_Dialogs_Title", "Accept");
            if (rows.Count > 1)
                prog.Show();

            foreach (string[] qeoarr in rows)
            {
                int ndocid = 0;
                int nslot = 0;

                prog.value++;
                // GetSelectedRows always builds two-element arrays, so this check and
                // ExtractQueueId guard against malformed pairs. ndocid is still 0 at this point,
                // so the error is recorded under "0".
                if (qeoarr.Length != 2)
                {
                    strerrmsconcatenate = ErrorConcatenate(ndocid.ToString(), ndocerrors, "Invalid data passed", strerrmsconcatenate);
                    ndocerrors++;
                    continue;
                }
                if (ExtractQueueId(qeoarr, ref ndocid, ref nslot) == false)
                {
                    strerrmsconcatenate = ErrorConcatenate(ndocid.ToString(), ndocerrors, "Invalid data passed", strerrmsconcatenate);
                    ndocerrors++;
                    continue;
                }
                // {0} gets the literal text "[Percent]" and {1} the document id.
                prog.progtext = string.Format(MessageFactory.GetString("Admin_Progress_DocProcess", "Completed {0}%. Processing document {1}."), "[Percent]", ndocid);
                prog.Refresh();
                bool bprocessok = false;
                if (m_serverVersion >= 107)
                {
                    string strmetadata = "";
                    Array uaolockedvalues = null;
                    if (rows.Count == 1)
                        WaitCursorEnabled(true);

                    bool bprocess = false;
                    // A true change flag means the document changed on the server since it was
                    // loaded, so it is not processed. If the entry is no longer in m_queue,
                    // bprocess stays false and the document is reported as already processed.
                    if (m_serverVersion >= 111)
                    {
                        Cursor = Cursors.WaitCursor;
                        admQueueEntry adqeo = m_queue.FindQueueEntry(ndocid);
                        if (null != adqeo)
                        {
                            string strerrmessage = "";
                            bprocess = !ClientIf.TryGetDocumentChangeFlag(m_remoteClient, ndocid, adqeo.DBCState, adqeo.Reject, ref strerrmessage);
                        }
                        Cursor = Cursors.Default;
                    }
                    else
                        bprocess = true;
                    if (bprocess)
                    {
                        bprocessok = ClientIf.TryAcceptDocument(m_remoteClient, ndocid, nslot, ref uaolockedvalues, ref strmetadata);
                        if (rows.Count == 1)
                            WaitCursorEnabled(false);
                        // On failure the message is built from the locked values and metadata
                        // returned by the server, not from the call's own error text.
                        if (false == bprocessok)
                            strerrmsg = LockedOutMessage(ndocid, (String[])uaolockedvalues, strmetadata);
                    }
                    else
                    {
                        strerrmsconcatenate = ErrorConcatenate(ndocid.ToString(), ndocerrors, "Request rejected. Document has already been processed.", strerrmsconcatenate);
                        ndocerrors++;
                        continue;
                    }
                }
                else
                {
                    if (rows.Count == 1)
                        WaitCursorEnabled(true);
                    bprocessok = ClientIf.TryAcceptDocument(m_remoteClient, ndocid, nslot, ref strerrmsg);
                    if (rows.Count == 1)
                        WaitCursorEnabled(false);
                }
                if (false == bprocessok)
                {
                    strerrmsconcatenate = ErrorConcatenate(ndocid.ToString(), ndocerrors, strerrmsg, strerrmsconcatenate);
                    ndocerrors++;
                }

                // Pumps messages so the progress window repaints and its cancel click can be seen.
                // Documents already handled stay handled when the loop breaks.
                Application.DoEvents();
                if (prog.bCancelled)
                    break;
            }
            prog.Close();

            // refresh server data or it will try to re-process them
            RefreshData();
            if (0 < ndocerrors)
                WarningAlert(MessageFactory.GetString("Accept_Dialogs_Title"), strerrmsconcatenate);
        }

        /// <summary>
        /// Sends all selected pairs to the server in one call for servers older than 104. A single
        /// error message covers the whole batch, and the data is refreshed even on failure.
        /// </summary>
        private void bulkServerAcceptSelection()
        {
            string strerrmsg = "";

            List<string[]> rows = GetSelectedRows();
            if (0 == rows.Count)
                return;

            WaitCursorEnabled(true);

            bool bprocessok = ClientIf.TryAcceptDocuments(m_remoteClient, rows, ref strerrmsg);

            WaitCursorEnabled(false);
            if (false == bprocessok)
                WarningAlert(MessageFactory.GetString("Accept_Dialogs_Title"), strerrmsg);

            // refresh server data or it will try to re-process them, may have changed actually
            RefreshData();
        }

        /// <summary>
        /// Same timer handling as AcceptSelection, for placing the selected documents on hold.
        /// </summary>
        private void OnHoldOnSelection()
        {
            tmqueuerefresh.Enabled = false;
            if (m_serverVersion >= 104)
                bulkClientOnHoldSelection();
            else
                bulkServerOnHoldSelection();
            SetTimer();
        }

        /// <summary>
        /// Parses a [docid, slot] pair into integers. The outputs are reset to 0 first, and false
        /// is returned if either part does not parse. For example, ["123","2"] gives 123 and 2, and
        /// ["123","x"] returns false.
        /// </summary>
        private bool ExtractQueueId(String[] arrqeo, ref int ndocid, ref int nslot)
        {
            if (arrqeo.Length != 2)
                return false;
            string strdocres = arrqeo[0];
            string strslotres = arrqeo[1];
            ndocid = 0;
            nslot = 0;
            if (false == int.TryParse(strdocres, out ndocid))
                return false;
            if (false == int.TryParse(strslotres, out nslot))
                return false;
            return true;
        }

        /// <summary>
        /// Appends "docid: message" on a new line only while ncount is below 6, so at most six
        /// errors are listed while callers keep counting them all. For example, eight failures
        /// produce six lines, and the alert still appears because the counter is 8.
        /// </summary>
        string ErrorConcatenate(string docid, int ncount, string strerrmsg, string strerrmsconcat)
        {
            if (ncount < 6)
            {
                if (strerrmsconcat != "")
                    strerrmsconcat += "\r\n";
                strerrmsconcat += docid + ": " + strerrmsg;
            }
            return strerrmsconcat;
        }

        /// <summary>
        /// On-hold version of the per-document loop. The reason is asked for once, before any
        /// progress is shown, and applies to every selected document. Cancelling the reason dialog
        /// returns without changes or a refresh.
        /// </summary>
        private void bulkClientOnHoldSelection()
        {
            int ndocerrors = 0;
            string strerrmsg = "";
            string strerrmsconcatenate = "";

            List<string[]> rows = GetSelectedRows();
            if (0 == rows.Count)
                return;

            // The reason list offered comes from the current profile's on-hold reasons.
            frmEnterReason frmepr = new frmEnterReason(MessageFactory.GetString("OnHoldPrompt_Title"));
            frmepr.Reasons = m_profile.OnHoldReasons;
            frmepr.ShowDialog();
            if (false == frmepr.OkClicked)
                return;
            
            frmProgress prog = new frmProgress();
            prog.min = 0;
            prog.max = rows.Count;
            prog.Text = MessageFactory.GetString("ONHOLD", "Place on hold");
            if (rows.Count > 1)
                prog.Show();

            foreach (string[] qeoarr in rows)
            {
                int ndocid = 0;
                int nslot = 0;

                prog.value++;
                if (qeoarr.Length != 2)
                {
                    strerrmsconcatenate = ErrorConcatenate(ndocid.ToString(), ndocerrors, "Invalid data passed", strerrmsconcatenate);
                    ndocerrors++;
                    continue;
                }
                if (ExtractQueueId(qeoarr, ref ndocid, ref nslot) == false)
                {
                    strerrmsconcatenate = ErrorConcatenate(ndocid.ToString(), ndocerrors, "Invalid data passed", strerrmsconcatenate);
                    ndocerrors++;
                    continue;
                }
                prog.progtext = string.Format(MessageFactory.GetString("Admin_Progress_DocProcess", "Completed {0}%. Processing document {1}."), "[Percent]", ndocid);
                prog.Refresh();
                bool bres = false;
                if (m_serverVersion >= 107)
                {
                    string strmetadata = "";
                    Array uaolockedvalues = null;
                    if (rows.Count == 1)
                        WaitCursorEnabled(true);
                    bool bprocess = false;
                    if (m_serverVersion >= 111)
                    {
                        Cursor = Cursors.WaitCursor;
                        admQueueEntry adqeo = m_queue.FindQueueEntry(ndocid);
                        if (null != adqeo)
                        {
                            string strerrmessage = "";
                            bprocess = !ClientIf.TryGetDocumentChangeFlag(m_remoteClient, ndocid, adqeo.DBCState, adqeo.Reject, ref strerrmessage);
                        }
                        Cursor = Cursors.Default;
                    }
                    else
                        bprocess = true;
                    if (bprocess)
                    {
                        // From version 107 the on-hold call returns locked values and metadata,
                        // which LockedOutMessage turns into the error text for this document.
                        bres = ClientIf.TryOnHoldDocumentSet(m_remoteClient, ndocid, nslot, frmepr.Reason, ref uaolockedvalues, ref strmetadata);
                        if (rows.Count == 1)
                            WaitCursorEnabled(false);
                        if (false == bres)
                            strerrmsg = LockedOutMessage(ndocid, (String[])uaolockedvalues, strmetadata);
                    }
                    else
                    {
                        strerrmsconcatenate = ErrorConcatenate(ndocid.ToString(), ndocerrors, "Request rejected. Document has already been processed.", strerrmsconcatenate);
                        ndocerrors++;
                        continue;
                    }
                }
                else
                {
                    if (rows.Count == 1)
                        WaitCursorEnabled(true);
                    bres = ClientIf.TryOnHoldDocumentSet(m_remoteClient, ndocid, nslot, frmepr.Reason, ref strerrmsg);
                    if (rows.Count == 1)
                        WaitCursorEnabled(false);
                }
                if (false == bres)
                {
                    strerrmsconcatenate = ErrorConcatenate(ndocid.ToString(), ndocerrors, strerrmsg, strerrmsconcatenate);
                    ndocerrors++;
                }
                
                Application.DoEvents();
                if (prog.bCancelled)
                    break;
            }
            prog.Close();

            // refresh server data or it will try to re-process them
            RefreshData();
            if (0 < ndocerrors)
                WarningAlert(MessageFactory.GetString("ONHOLD"), strerrmsconcatenate);
        }

        /// <summary>
        /// Batch on-hold for servers older than 104. One reason and one call cover all selected
        /// rows, and nothing is sent or refreshed unless OK was clicked.
        /// </summary>
        private void bulkServerOnHoldSelection()
        {
            string strerrmsg = "";

            List<string[]> rows = GetSelectedRows();
            if (0 == rows.Count)
                return;
            
            frmEnterReason frmepr = new frmEnterReason(MessageFactory.GetString("OnHoldPrompt_Title"));
            frmepr.Reasons = m_profile.OnHoldReasons;
      
            frmepr.ShowDialog();
            if (true == frmepr.OkClicked)
            {
                string strres = frmepr.Reason;

                WaitCursorEnabled(true);

                bool bres = ClientIf.TryOnHoldDocumentsSet(m_remoteClient, rows, strres, ref strerrmsg);

                WaitCursorEnabled(false);
                if (false == bres)
                    WarningAlert(MessageFactory.GetString("ONHOLD"), strerrmsg);

                // refresh server data or it will try to reprocess them
                RefreshData();
            }
        }

        /// <summary>
        /// Same timer handling as AcceptSelection, for reinstating the selected documents.
        /// </summary>
        private void ReinstateSelection()
        {
            tmqueuerefresh.Enabled = false;
            if (m_serverVersion >= 104)
                bulkClientReinstateSelection();
            else
                bulkServerReinstateSelection();
            SetTimer();
        }

        /// <summary>
        /// Reinstate version of the per-document loop. It needs no reason dialog, and its
        /// change-flag rejection uses its own wording.
        /// </summary>
        private void bulkClientReinstateSelection()
        {
            int ndocerrors = 0;
            string strerrmsg = "";
            string strerrmsconcatenate = "";

            List<string[]> rows = GetSelectedRows();
            if (0 == rows.Count)
                return;

            frmProgress prog = new frmProgress();
            prog.min = 0;
            prog.max = rows.Count;
            prog.Text = MessageFactory.GetString("Prompt_Reinstate", "Reinstate");
            if (rows.Count > 1)
                prog.Show();

            foreach (string[] qeoarr in rows)
            {
                int ndocid = 0;
                int nslot = 0;

                prog.value++;
                if (qeoarr.Length != 2)
                {
                    strerrmsconcatenate = ErrorConcatenate(ndocid.ToString(), ndocerrors, "Invalid data passed", strerrmsconcatenate);
                    ndocerrors++;
                    continue;
                }
                if (ExtractQueueId(qeoarr, ref ndocid, ref nslot) == false)
                {
                    strerrmsconcatenate = ErrorConcatenate(ndocid.ToString(), ndocerrors, "Invalid data passed", strerrmsconcatenate);
                    ndocerrors++;
                    continue;
                }
                prog.progtext = string.Format(MessageFactory.GetString("Admin_Progress_DocProcess", "Completed {0}%. Processing document {1}."), "[Percent]", ndocid);
                prog.Refresh();
                bool bres = false;
                if (m_serverVersion >= 107)
                {
                    string strmetadata = "";
                    Array uaolockedvalues = null;
                    if (rows.Count == 1)
                        WaitCursorEnabled(true);
                    bool bprocess = false;
                    if (m_serverVersion >= 111)
                    {
                        Cursor = Cursors.WaitCursor;
                        admQueueEntry adqeo = m_queue.FindQueueEntry(ndocid);
                        if (null != adqeo)
                        {
                            string strerrmessage = "";
                            bprocess = !ClientIf.TryGetDocumentChangeFlag(m_remoteClient, ndocid, adqeo.DBCState, adqeo.Reject, ref strerrmessage);
                        }
                        Cursor = Cursors.Default;
                    }
                    else
                        bprocess = true;
                    if (bprocess)
                    {
                        // An empty string is passed as the reinstate text argument in both the new
                        // and the older overloads.
                        bres = ClientIf.TryReinstateDocument(m_remoteClient, ndocid, nslot, "", ref uaolockedvalues, ref strmetadata);
                        if (rows.Count == 1)
                            WaitCursorEnabled(false);
                        if (false == bres)
                            strerrmsg = LockedOutMessage(ndocid, (String[])uaolockedvalues, strmetadata);
                    }
                    else
                    {
                        strerrmsconcatenate = ErrorConcatenate(ndocid.ToString(), ndocerrors, "document state has changed, unable to process", strerrmsconcatenate);
                        ndocerrors++;
                        continue;
                    }
                }
                else
                {
                    if (rows.Count == 1)
                        WaitCursorEnabled(true);
                    bres = ClientIf.TryReinstateDocument(m_remoteClient, ndocid, nslot, "", ref strerrmsg);
                    if (rows.Count == 1)
                        WaitCursorEnabled(false);
                }
                if (false == bres)
                {
                    strerrmsconcatenate = ErrorConcatenate(ndocid.ToString(), ndocerrors, strerrmsg, strerrmsconcatenate);
                    ndocerrors++;
                }
                
                Application.DoEvents();
                if (prog.bCancelled)
                    break;
            }
            prog.Close();

            // refresh server data or it will try to re-process them
            RefreshData();
            if (0 < ndocerrors)
                WarningAlert(MessageFactory.GetString("Prompt_Reinstate", "Reinstate"), strerrmsconcatenate);
        }

        /// <summary>
        /// Batch reinstate for servers older than 104. One call covers all selected rows and
        /// returns one error message. The data is refreshed whatever the result.
        /// </summary>
        private void bulkServerReinstateSelection()
        {
            string strerrmsg = "";

            List<string[]> rows = GetSelectedRows();
            if (0 == rows.Count)
                return;

            WaitCursorEnabled(true);

            bool bres = ClientIf.TryReinstateDocuments(m_remoteClient, rows, ref strerrmsg);

            WaitCursorEnabled(false);
            if (false == bres)
                WarningAlert("Reinstate", strerrmsg);

            // refresh server data or it will try to re-process them
            RefreshData();
        }
        
    }
}
