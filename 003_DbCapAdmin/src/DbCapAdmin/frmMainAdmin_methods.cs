/*
 * Partial members of the main admin form that run the document queue view. Rows dropped on a tree
 * node go through a target-state check and then a bulk state change. Selecting a tree node reloads
 * or redraws the grid. A timer refreshes the queue, and it is paused while the grid is being
 * edited and while several rows are selected. Profile selection, environment and language switches
 * and re-logon go through the remote client and the login library and then rebuild the session.
 * Menu and context-menu items are shown or hidden from the user's access-level flags. The fields
 * m_selectedNode and m_selectedNodeTag are shared between tree selection and drag and drop, and a
 * set of boolean flags stops AfterSelect from reloading during programmatic changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Security.Principal;
using Infragistics.Win;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using ZALBEREN.Globalization;
using ZALBEREN.Infrastructure.Common.MessageBoxEx;
using DbCapCommon;
using DbCapRemote;
using DbLoginLib;
using System.Threading;
using System.ServiceModel;

using admProfile = DbCapAdmin.ProfileData;
using admQueueEntry = DbCapAdmin.QueueEntryData;
namespace DbCapAdmin
{
    public partial class frmMain : BaseForm
    {
        /// <summary>
        /// Hit-tests the node under the cursor and stops early when there is no node, or when
        /// GetTargetDbcState gives 0 for the selected node's tag paired with the target node's tag.
        /// </summary>
        private void tvQueue_DragOver(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
            Infragistics.Win.UltraWinTree.UltraTree uTree = sender as Infragistics.Win.UltraWinTree.UltraTree;
            // DragEventArgs gives screen coordinates, so they are converted to the tree's client
            // space before GetNodeFromPoint.
            System.Drawing.Point p = uTree.PointToClient(new Point(e.X, e.Y));
            Infragistics.Win.UltraWinTree.UltraTreeNode uTreeNode = tvQueue.GetNodeFromPoint(p);

            if (uTreeNode == null)
            {
                return;
            }

            // ToString is called on the node's Tag, so every node that can be under the cursor
            // needs a Tag.
            string strTargetDbcStateTag = uTreeNode.Tag.ToString();
            // The source tag is the one stored at the last tree selection, not anything carried by
            // the drag data.
            string strDbcStateTag = m_selectedNodeTag;

            // A result of 0 is treated as "no valid target state" for this pair of tags.
            int iDbcState = GetTargetDbcState(strDbcStateTag, strTargetDbcStateTag);
            if (iDbcState == 0)
            {
                return;
            }

            m_lockLVUpdateFromNode = true;
            m_lockLVUpdateFromNode = false;
        }
        /// <summary>
        /// Stops the refresh timer first so a tick cannot run RefreshData while the state change is
        /// in progress, then calls SetTimer, the same call used when grid editing ends.
        /// </summary>
        private void tvQueue_DragDrop(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
            tmqueuerefresh.Enabled = false;

            ChangeDbcStateSelection(sender, e);
            SetTimer();
        }
        /// <summary>
        /// Performs the drop. When the drop is on empty space or on a target that GetTargetDbcState
        /// rejects, the tree's active node is set back to m_selectedNode. Dropping on the node that
        /// is already selected does nothing. Any other drop passes the computed state and the
        /// target node to bulkChangeDbcStateSelection.
        /// </summary>
        private void ChangeDbcStateSelection(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
            Infragistics.Win.UltraWinTree.UltraTree uTree = sender as Infragistics.Win.UltraWinTree.UltraTree;
            System.Drawing.Point p = uTree.PointToClient(new Point(e.X, e.Y));
            Infragistics.Win.UltraWinTree.UltraTreeNode uTreeNode = tvQueue.GetNodeFromPoint(p);

            if (uTreeNode == null)
            {
                if (m_selectedNode != null)
                {
                    tvQueue.ActiveNode = m_selectedNode;
                }
                return;
            }

            string strTargetDbcStateTag = uTreeNode.Tag.ToString();
            string strDbcStateTag = m_selectedNodeTag;

            // Same tag for source and target means the rows are already in that node, so there is
            // nothing to change.
            if (strDbcStateTag == strTargetDbcStateTag)
            {
                return;
            }

            // A result of 0 restores the previous active node, like a drop outside the tree.
            int iDbcState = GetTargetDbcState(strDbcStateTag, strTargetDbcStateTag);
            if (iDbcState == 0)
            {
                if (m_selectedNode != null)
                {
                    tvQueue.ActiveNode = m_selectedNode;
                }
                return;
            }

            bulkChangeDbcStateSelection(iDbcState, uTreeNode);
        }
        /// <summary>
        /// Reloads the grid for the newly selected tree node unless one of the suppression flags is
        /// set.
        /// </summary>
        private void tvQueue_AfterSelect(object sender, SelectEventArgs e)
        {
            // A mouse-click flag swallows exactly one AfterSelect and is cleared here. It is
            // checked before the other flags, so it is reset even when those flags would also have
            // blocked the event.
            if (m_nodeMouseClicked)
            {
                m_nodeMouseClicked = false;
                return;
            }

            // No reload during programmatic tree updates, while the form is loading its session,
            // during a server reconnect, while the profile list changes, or when there is no
            // remote client. Each of these returns before m_selectedNode is updated.
            if (m_lockLVUpdateFromNode) { return; }
            if (m_bFormShowing) { return; }
            if (m_bServerReconnecting) { return; }
            if (m_profileListChanging) { return; }
            if (m_remoteClient == null) { return; }

            // These two fields are the source side for the drag-and-drop comparisons above.
            m_selectedNode = tvQueue.ActiveNode;
            m_selectedNodeTag = tvQueue.ActiveNode.Tag.ToString();

            // With an empty local queue a full RefreshData runs. Otherwise UpdateGridView(true)
            // runs over the queue already held.
            if (m_queue.Count == 0)
            { RefreshData(); }
            else
            {
                // INC515626     Do not suspend the layout updates to redraw the table
                // because it cause the GridView to turn grayed sometimes.
                UpdateGridView(true);
            }

            // The first row is selected whenever rows exist, so the grid has a selection after
            // every node change.
            if (gvQueue.Rows.Count > 0)
            {
                gvQueue.Rows[0].Selected = true;
            }
        }
        /// <summary>
        /// The refresh is skipped while the grid has focus or more than one row is selected, so a
        /// tick does not reload the grid under the user's selection or work.
        /// </summary>
        private void tmqueuerefresh_Tick(System.Object sender, System.EventArgs e)
        {
            if (this.ActiveControl == gvQueue) return;
            if (gvQueue.Selected.Rows.Count > 1) return;
            // The flag is cleared around RefreshData and set back afterwards, so code that checks
            // it can tell resizes caused by the refresh from other resizes. If RefreshData throws,
            // the flag stays false.
            _isRaiseColSizeChanged = false;
            RefreshData();
            _isRaiseColSizeChanged = true;
        }
        /// <summary>
        /// One-shot startup timer: it disables itself before OnFormShowing, so the session is
        /// loaded only once.
        /// </summary>
        private void timer1_Tick(System.Object sender, System.EventArgs e)
        {
            _isRaiseColSizeChanged = false;
            timer.Enabled = false;
            OnFormShowing();
            _isRaiseColSizeChanged = true;
        }
        /// <summary>
        /// If LoadSession throws, m_bFormShowing stays true, and tvQueue_AfterSelect keeps
        /// returning early.
        /// </summary>
        private void OnFormShowing()
        {
            m_bFormShowing = true;  //because we set Checked property for Preferences, we inhibit click action
            LoadSession();
            m_bFormShowing = false;
        }
        /// <summary>
        /// Maps the toolbar combo's selected index to a profile name, selects that profile on the
        /// server, stores it for the next start, and refreshes the queue. A missing client or an
        /// unmapped name shows a warning and changes nothing.
        /// </summary>
        private void ProfileComboChange()
        {
            if (m_remoteClient == null)
            {
                WarningAlert(MessageFactory.GetString("Prompt_SelectProfile"), MessageFactory.GetString("Error_DbCapture_Server_Not_Available"));
                return;
            }
            ComboBoxTool cbProfile = toolbarsManager.Tools["tbcbProfiles"] as ComboBoxTool;

            string strprofilename = m_profiles.GetProfileName(cbProfile.SelectedIndex);
            if (strprofilename == null)
            {
                WarningAlert(MessageFactory.GetString("Prompt_SelectProfile"), MessageFactory.GetString("Error_Unexpected_Error"));
                return;
            }
            if (SelectProfileByName(strprofilename) == false)
            { return; }

            // The stored value is m_profileName, which SelectProfileByName takes from the profile
            // data returned by the server, not from the combo text.
            V1Registry.RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCaptureAdmin\\Settings", "profile", m_profileName);

            RefreshData();
            return;
        }
        /// <summary>
        /// Asks the server for the profile's values, using the login-library call when UseDbLogin
        /// is true and the file-based call otherwise. It loads them into m_profile together with
        /// the server version, then rebuilds the state filter, the tree and the grid columns.
        /// Returns false, after a warning, when there is no client or the call fails.
        /// </summary>
        private bool SelectProfileByName(string name)
        {
            bool bcallsuccessful = false;
            string strerrmsg = "";

            if (m_remoteClient == null)
            {
                WarningAlert(MessageFactory.GetString("Prompt_SelectProfile"), MessageFactory.GetString("Error_DbCapture_Server_Not_Available"));
                return false;
            }
            WaitCursorEnabled(true);

            string[] values = null;
            if (UseDbLogin())
            {
                bcallsuccessful = ClientIf.TryDbLISelectProfileByName(m_remoteClient, name,
                    ref values, ref strerrmsg);
            }
            else
            {
                bcallsuccessful = ClientIf.TryfileSelectProfileByName(m_remoteClient, name,
                    ref values, ref strerrmsg);
            }

            // There is no try/finally here, so an exception from the ClientIf call would leave the
            // wait cursor on.
            WaitCursorEnabled(false);

            if (bcallsuccessful == false)
            {
                WarningAlert(MessageFactory.GetString("Prompt_SelectProfile"), strerrmsg);
                return false;
            }

            // m_profile is created on the first successful selection and reused afterwards.
            // SetData overwrites its contents each time.
            if (m_profile == null)
            { m_profile = new admProfile(); }

            m_profile.SetData(m_serverVersion, values);

            m_profileName = m_profile.Name;
            // The state list is cleared on every selection. With view-all on it stays empty.
            // Otherwise it is filled with the profile's states, filtered by m_csvStatesAllowed.
            m_queue.DbcStates.Clear();

            if (m_bviewalldocuments == false)
            {
                m_queue.DbcStates.AddStates(m_profile.DbcStates, m_csvStatesAllowed);
            }

            // The tree and the grid columns are rebuilt only after m_queue.DbcStates has been
            // refilled.
            UpdateTreeViewWithDbcStates();

            // INC524626
            CreateGridViewColumns();

            return bcallsuccessful;
        }
        /// <summary>
        /// Runs TryGetQueue on the remote client and reports only success and, on failure, the
        /// error text through strerrmsg. With no client it fails with the server-not-available
        /// message and no call is made.
        /// </summary>
        private bool UpdateQueue(ref string strerrmsg)
        {
            bool bcallsuccessful = false;

            // Three zero-length string arrays are passed by ref, so the call can replace them.
            Array dts = Array.CreateInstance(typeof(string), 0);
            Array pts = Array.CreateInstance(typeof(string), 0);
            Array keywds = Array.CreateInstance(typeof(string), 0);

            if (m_remoteClient == null)
            {
                strerrmsg = MessageFactory.GetString("Error_DbCapture_Server_Not_Available");
                return false;
            }
            WaitCursorEnabled(true);

            bcallsuccessful = ClientIf.TryGetQueue(m_remoteClient, ref dts, ref pts, ref keywds, ref strerrmsg);

            WaitCursorEnabled(false);

            return bcallsuccessful;
        }
        /// <summary>
        /// Decision table over the entry's DBCState and Reject flag. Example: DBCState 1 with
        /// Reject false qualifies for on-hold, revalidate, reprocess and reidentify but not
        /// reinstate. DBCState 0 qualifies only for reprocess, delete and any operation without its
        /// own branch. Delete, and every operation not listed, always returns true.
        /// </summary>
        private bool RowIsCandidateForAction(admQueueEntry objqeo, AdminEnum op)
        {
            bool isCandidate = false;

            if (op == AdminEnum.ADMIN_ONHOLD)
            {
                if ((objqeo.DBCState == 1) && (objqeo.Reject == false))
                { isCandidate = true; }
            }
            else if (op == AdminEnum.ADMIN_REINSTATE)
            {
                if ((objqeo.DBCState == 1) && objqeo.Reject)
                { isCandidate = true; }
            }
            else if (op == AdminEnum.ADMIN_REVALIDATE)
            {
                if (objqeo.DBCState == 1)
                {
                    isCandidate = true;
                }
            }
            else if (op == AdminEnum.ADMIN_REPROCESS)
            {
                if ((objqeo.DBCState == 0) || (objqeo.DBCState == 1))
                { isCandidate = true; }
            }
            else if (op == AdminEnum.ADMIN_REIDENTIFY)
            {
                if (objqeo.DBCState == 1)
                { isCandidate = true; }
            }
            else if (op == AdminEnum.ADMIN_DELETE)
            { isCandidate = true; }
            else
            {
                isCandidate = true;
            }
            return isCandidate;
        }
        /// <summary>
        /// Picking the current environment only posts "NoChange". Otherwise the new name goes to
        /// status panel 0, the WCF connection is closed before LoadSessionNew rebuilds the session,
        /// and the language stored for the new environment is applied last.
        /// </summary>
        protected void ChangeEnvironment(string EvnName)
        {
            if (EvnName == m_runningEvn)
            {
                UpdateStatus(MessageFactory.GetString("NoChange"));
                return;
            }

            m_runningEvn = EvnName;
            sbMain.Panels[0].Text = m_runningEvn;

            CloseWCFConnection(m_wcfconnection);
            LoadSessionNew();

            ChangeLanguage(m_dblilogon.GetCurLanguage(m_runningEvn));
        }
        /// <summary>
        /// The culture is applied to both factories before the equality check, so choosing the
        /// current language still re-applies it. An unknown culture name makes the CultureInfo
        /// constructor throw before anything else runs.
        /// </summary>
        protected void ChangeLanguage(string LanguageName)
        {
            UIFactory.Instance.ApplyCulture(new System.Globalization.CultureInfo(LanguageName));
            MessageFactory.Instance.ApplyCulture(new System.Globalization.CultureInfo(LanguageName));

            if (LanguageName == m_runningLanguage)
            {
                // The "NewUser" text is looked up after ApplyCulture, so the comparison uses the
                // newly applied culture's string.
                if (sbMain.Panels[1].Text != MessageFactory.GetString("NewUser"))
                {
                    UpdateStatus(MessageFactory.GetString("NoChange"));
                }
                return;
            }

            m_runningLanguage = LanguageName;

            // While panel 1 shows "NewUser", the language is stored but the status, tree and grid
            // are not refreshed.
            if (sbMain.Panels[1].Text != MessageFactory.GetString("NewUser"))
            {
                UpdateStatus(MessageFactory.GetString("NewLanguage") + " - " + MessageFactory.GetString(m_runningLanguage));
                UpdateTreeView();
                UpdateGridView(false);
            }
        }
        /// <summary>
        /// Runs a manual-intervention logon for the current user through the login library and acts
        /// on its integer result. The host and port read here, with defaults "localhost" and
        /// "32000", are used only in the status message.
        /// </summary>
        protected void LogbackInSelection()
        {
            string strdbloginerrorinfo = "";
            int ipasscode = 0;
            int ioobpin = 0;

            try
            {
                string strDbloginip = V1Registry.RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\Software\\ElviRa\\DbLogin", "ServerName", "localhost");
                string strDbloginport = V1Registry.RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\Software\\ElviRa\\DbLogin", "ServerPort", "32000");

                UpdateStatus(string.Format(MessageFactory.GetString("MainStatus_DbLoginAuthenticateOn"), strDbloginip, strDbloginport));
                WaitCursorEnabled(true);

                m_dblilogon.CurrLanguage = m_runningLanguage;

                // Results: 0 shows the returned error, 1 posts "NoChange", -1 shows any error text
                // and closes the form. Any other value, for example 2, is treated as a new login:
                // user, environment, document count and language are re-read, m_permissions is
                // reset to 0, the connection is closed and the session reloaded.
                int iretstatus = m_dblilogon.DbLIManualInterventionLogon(m_username,
                    null, ref ipasscode, ref ioobpin, ref strdbloginerrorinfo);

                if (iretstatus == 0)
                {
                    MessageBoxEx.ShowErrorMessage(strdbloginerrorinfo, MessageFactory.GetString("LoginLib_AuthenticateFail_Title"));
                }
                else if (iretstatus == 1)
                {
                    UpdateStatus(MessageFactory.GetString("NoChange"));
                }
                else if (iretstatus == -1)
                {
                    if (strdbloginerrorinfo != "")
                    {
                        MessageBoxEx.ShowErrorMessage(strdbloginerrorinfo, MessageFactory.GetString("LoginLib_AuthenticateFail_Title"));
                    }
                    // Close is called inside the try block, so the wait-cursor reset below still
                    // runs afterwards.
                    Close();
                }
                else if (iretstatus != 0)
                {
                    m_username = m_dblilogon.GetUserName();

                    m_runningEvn = m_dblilogon.GetCurEvn();
                    sbMain.Panels[0].Text = m_runningEvn;
                    sbMain.Panels[2].Text = m_dblilogon.GetDocCount();

                    m_runningLanguage = m_dblilogon.GetCurLanguage(m_runningEvn);

                    m_permissions = 0;

                    CloseWCFConnection(m_wcfconnection);
                    LoadSessionNew();
                }
                WaitCursorEnabled(false);
            }
            catch (Exception ex)
            {
                // Any exception, including one from a registry read or the logon call, resets the
                // cursor, shows the cannot-connect message and is handed to ExceptionHelper under
                // the "Presentation" category.
                WaitCursorEnabled(false);
                MessageBoxEx.ShowErrorMessage(MessageFactory.GetString("CANNOT_CONNECT_SERVER"), "DbLogin");
                ZALBEREN.Infrastructure.Common.Exceptions.ExceptionHelper.ProcessException(ex, "Presentation");
            }
        }
        private void SetWindowsCaption()
        {
            // The second argument to GetString is fallback text, used when the resource key is
            // missing.
            this.Text = MessageFactory.GetString("App_Title", "DbCapture Administration Client") + " " + GetUserConnectionString();
        }
        private string GetUserConnectionString()
        {
            string userconnectioninfo = "";
            userconnectioninfo = string.Format(MessageFactory.GetString("App_Connection_Main_Caption", "User:-{0} Environment:-{1}"), m_username, m_runningEvn);
            return userconnectioninfo;
        }
        /// <summary>
        /// Builds a four-line block in the fixed order user, environment, profile, server, whatever
        /// the parameter order. Each part becomes "-" when its input is null or empty. The port
        /// appears only inside the server part and is dropped when server is empty. Example with
        /// the fallback templates: profile "P1", server "", username "u", env "" gives "User:-u",
        /// "-", "Profile:-P1", "-" joined by CRLF.
        /// </summary>
        private string GetConnectionString(string profile, string server, string port, string username, string env)
        {
            string connectioninfo;
            string profileinfo = "-";
            string serverinfo = "-";
            string userinfo = "-";
            string envinfo = "-";

            if (!String.IsNullOrEmpty(profile))
            {
                profileinfo = string.Format(MessageFactory.GetString("Profile_Connection_String", "Profile:-{0}"), profile);
            }
            if (!String.IsNullOrEmpty(server))
            {
                serverinfo = string.Format(MessageFactory.GetString("Server_Connection_String", "Server:-{0}:{1}"), server, port);
            }
            if (!String.IsNullOrEmpty(username))
            {
                userinfo = string.Format(MessageFactory.GetString("User_Connection_String", "User:-{0}"), username);
            }
            if (!String.IsNullOrEmpty(env))
            {
                envinfo = string.Format(MessageFactory.GetString("Env_Connection_String", "Environment:-{0}"), env);
            }

            connectioninfo = string.Format("{0}\r\n{1}\r\n{2}\r\n{3}", userinfo, envinfo, profileinfo, serverinfo);

            return connectioninfo;
        }
        protected void EnableChangePassword()
        {
            //set invisible by default
            toolbarsManager.Tools["mniChangePassword"].SharedProps.Visible = false;
            // Both items are hidden first. Enabled is then true only for a non-guest user whose
            // default login type is neither NT nor LDAP.
            toolbarsManager.Tools["btnChangePassword"].SharedProps.Visible = false;

            if ((m_dblilogon.IsGuestUser() == true) || (m_dblilogon.DefaultLoginType == Session.LoginTypes.Login_NT) || (m_dblilogon.DefaultLoginType == Session.LoginTypes.Login_LDAP))
            {
                //adfs login will always require same password provided by user; change password of window or v1 account not allowd
                //user not belonging to v1_users id group and logged in as guest will be showed message box in change password
                toolbarsManager.Tools["mniChangePassword"].SharedProps.Enabled = false;
                toolbarsManager.Tools["btnChangePassword"].SharedProps.Enabled = false;
            }
            else
            {
                toolbarsManager.Tools["mniChangePassword"].SharedProps.Enabled = true;
                toolbarsManager.Tools["btnChangePassword"].SharedProps.Enabled = true;
            }
        }
        /// <summary>
        /// The Console output in these edit-mode handlers is trace only and has no effect on the
        /// form.
        /// </summary>
        private void gvQueue_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Console.WriteLine("gvQueue_BeforeEnterEditMode");
        }
        private void gvQueue_AfterEnterEditMode(object sender, System.EventArgs e)
        {
            System.Console.WriteLine("gvQueue_AfterEnterEditMode");

            // Auto-refresh stops while a cell is being edited, so a tick cannot reload the rows
            // under the editor.
            tmqueuerefresh.Enabled = false;
            m_gvqueueentermode = true;
        }
        private void gvQueue_AfterExitEditMode(object sender, System.EventArgs e)
        {
            System.Console.WriteLine("gvQueue_AfterExitEditMode");
            // Refresh is re-armed and the edit flag cleared when editing ends, whichever way it
            // ends.
            SetTimer();

            m_gvqueueentermode = false;
        }
        private void gvQueue_BeforeExitEditMode(object sender, Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventArgs e)
        {
            System.Console.WriteLine("gvQueue_BeforeExitEditMode");
        }
        /// <summary>
        /// Acts only while a cell is in edit mode. Enter arrives as character 13, which equals
        /// (int)Keys.Enter, and it leaves edit mode.
        /// </summary>
        private void gvQueue_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!m_gvqueueentermode)
            { return; }

            if (((int)e.KeyChar) == ((int)Keys.Enter))
            {
                ExitQueueGridEnterMode();
            }

            System.Console.WriteLine(e.KeyChar);
        }
        /// <summary>
        /// Leaves edit mode, gives the grid focus and activates the first row. m_gvqueueentermode
        /// is not cleared here but by AfterExitEditMode. Any exception is swallowed, leaving the
        /// grid as it was.
        /// </summary>
        private void ExitQueueGridEnterMode()
        {
            if (!m_gvqueueentermode)
            { return; }

            try
            {
                gvQueue.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode, false, false);

                this.ActiveControl = gvQueue;

                if (gvQueue.Rows.Count > 0)
                {
                    gvQueue.ActiveRow = gvQueue.Rows[0];
                }
            }
            catch (Exception)
            {
            }
        }
        private void gvQueue_BeforeRowActivate(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
        }
        private void frmMain_Load(object sender, System.EventArgs e)
        {
            // Window bounds come from HKEY_CURRENT_USER with defaults of left 155, top 50 and a
            // size of 1070 by 660.
            this.Left = V1Registry.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCaptureAdmin\\MainForm", "Left", 155);
            this.Top = V1Registry.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCaptureAdmin\\MainForm", "Top", 50);
            this.Width = V1Registry.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCaptureAdmin\\MainForm", "Width", 1070);
            this.Height = V1Registry.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCaptureAdmin\\MainForm", "Height", 660);

            // The window state is stored as an int and cast back to FormWindowState, with Normal
            // as the default.
            System.Windows.Forms.FormWindowState state = (FormWindowState)V1Registry.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCaptureAdmin\\MainForm", "State", (int)(FormWindowState.Normal));
            this.WindowState = state;

            // The tree panel width is restored (default 200) before BuildNodeTree fills the tree.
            int itreewidth = V1Registry.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCaptureAdmin\\MainForm", "TreeWidth", 200);
            ultraPanelLeft.Width = itreewidth;
            BuildNodeTree();
        }
        /// <summary>
        /// Opens the template query window modelessly with the current client, user and profile.
        /// m_profile is dereferenced, so a profile must have been selected first. Delete is allowed
        /// from the access level.
        /// </summary>
        private void TMGui()
        {
            TemplateManager.frmdbctQuery frmdbctQuery = new TemplateManager.frmdbctQuery();
            frmdbctQuery.AllowDelete = EditTemplateInAccessLevel();
            frmdbctQuery.RemoteClient = m_remoteClient;
            frmdbctQuery.UserName = m_username;
            frmdbctQuery.ProfileName = m_profile.Name;
            frmdbctQuery.ProfileDisplayName = m_profile.DisplayName;
            frmdbctQuery.Show();
        }
        private void ViewMenuCommandsAvailabilty()
        {
            // "Show all" is visible only to users allowed to view every state.
            toolbarsManager.Tools["mniShowAll"].SharedProps.Visible = AdminViewAllDbcStatesAllowedInAccessLevel();
        }
        /// <summary>
        /// Shows each Tools item from its permission. The first visible item, checked in the order
        /// Accept, Put on hold, Reinstate, Revalidate, Reprocess, Reidentify, starts a separator
        /// group. Template Manager always starts its own group when visible. A second group is
        /// tracked for the failed-entries and lock-maintenance items. Reidentify and failed-entries
        /// reprocessing both read the reprocess permission. Example: a user with only revalidate
        /// and reprocess rights gets the separator above Revalidate.
        /// </summary>
        private void ToolsMenuCommandsAvailabilty()
        {
            bool atleastonemenuitem_visible = false;
            bool atleastonemenuitem_visible2 = false;

            bool btoolsmenu_accept = AdminAcceptAllowedInAccessLevel();
            bool btoolsmenu_puthold = AdminOnHoldAllowedInAccessLevel();
            bool btoolsmenu_reinstate = AdminReinstateAllowedInAccessLevel();
            bool btoolsmenu_revalidate = AdminCheckAllowedInAccessLevel();
            bool btoolsmenu_reprocess = AdminReprocessAllowedInAccessLevel();
            bool btoolsmenu_reidentify = AdminReprocessAllowedInAccessLevel();
            bool btoolsmenu_templatemanager = AdminTemplateManagerAllowedInAccessLevel();
            bool btoolsmenu_reprocessFailedEntries = AdminReprocessAllowedInAccessLevel();
            bool btoolsmenu_DocumentLockMaintenance = AdminDocumentLockMaintenanceAllowedInAccessLevel();

            PopupMenuTool ptoolsmenu = (PopupMenuTool)toolbarsManager.Toolbars["mainMenubar"].Tools["mnTools"];
            ptoolsmenu.Tools["mniAccept"].InstanceProps.IsFirstInGroup = true;
            ptoolsmenu.Tools["mniAccept"].InstanceProps.IsFirstInGroup = false;
            ptoolsmenu.Tools["mniPutOnHold"].InstanceProps.IsFirstInGroup = false;
            ptoolsmenu.Tools["mniReinstate"].InstanceProps.IsFirstInGroup = false;
            ptoolsmenu.Tools["mniRevalidate"].InstanceProps.IsFirstInGroup = false;
            ptoolsmenu.Tools["mniReprocess"].InstanceProps.IsFirstInGroup = false;
            ptoolsmenu.Tools["mniReidentify"].InstanceProps.IsFirstInGroup = false;
            ptoolsmenu.Tools["mniTemplateManager"].InstanceProps.IsFirstInGroup = false;
            ptoolsmenu.Tools["mniReprocessFailedEntries"].InstanceProps.IsFirstInGroup = false;
            ptoolsmenu.Tools["mniDocumentLockMaintenance"].InstanceProps.IsFirstInGroup = false;

            // The server-connection item is shown whatever the access level.
            toolbarsManager.Tools["mniServerConnection"].SharedProps.Visible = true;
            toolbarsManager.Tools["mniAccept"].SharedProps.Visible = btoolsmenu_accept;
            if (atleastonemenuitem_visible == false)
            {
                if (btoolsmenu_accept)
                {
                    ptoolsmenu.Tools["mniAccept"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible = true;
                }
            }
            toolbarsManager.Tools["mniPutOnHold"].SharedProps.Visible = btoolsmenu_puthold;
            if (atleastonemenuitem_visible == false)
            {
                if (btoolsmenu_puthold)
                {
                    ptoolsmenu.Tools["mniPutOnHold"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible = true;
                }
            }
            toolbarsManager.Tools["mniReinstate"].SharedProps.Visible = btoolsmenu_reinstate;
            if (atleastonemenuitem_visible == false)
            {
                if (btoolsmenu_reinstate)
                {
                    ptoolsmenu.Tools["mniReinstate"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible = true;
                }
            }
            toolbarsManager.Tools["mniRevalidate"].SharedProps.Visible = btoolsmenu_revalidate;
            if (atleastonemenuitem_visible == false)
            {
                if (btoolsmenu_revalidate)
                {
                    ptoolsmenu.Tools["mniRevalidate"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible = true;
                }
            }
            toolbarsManager.Tools["mniReprocess"].SharedProps.Visible = btoolsmenu_reprocess;
            if (atleastonemenuitem_visible == false)
            {
                if (btoolsmenu_reprocess)
                {
                    ptoolsmenu.Tools["mniReprocess"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible = true;
                }
            }
            toolbarsManager.Tools["mniReidentify"].SharedProps.Visible = btoolsmenu_reidentify;
            if (atleastonemenuitem_visible == false)
            {
                if (btoolsmenu_reidentify)
                {
                    ptoolsmenu.Tools["mniReidentify"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible = true;
                }
            }
            toolbarsManager.Tools["mniTemplateManager"].SharedProps.Visible = btoolsmenu_templatemanager;
            if (btoolsmenu_templatemanager)
            {
                ptoolsmenu.Tools["mniTemplateManager"].InstanceProps.IsFirstInGroup = true;
            }

            // INC539738    Add the option to reprocess queue entries with reprocess flag stuck to 2 (reprocess failed)
            toolbarsManager.Tools["mniReprocessFailedEntries"].SharedProps.Visible = btoolsmenu_reprocessFailedEntries;
            if (!atleastonemenuitem_visible2)
            {
                if (btoolsmenu_reidentify)
                {
                    ptoolsmenu.Tools["mniReprocessFailedEntries"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible2 = true;
                }
            }

            // #717  Document Lock Maintenance Tool 
            toolbarsManager.Tools["mniDocumentLockMaintenance"].SharedProps.Visible = btoolsmenu_DocumentLockMaintenance;
            if (!atleastonemenuitem_visible2)
            {
                if (btoolsmenu_DocumentLockMaintenance)
                {
                    ptoolsmenu.Tools["mniDocumentLockMaintenance"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible2 = true;
                }
            }
        }
        /// <summary>
        /// Same grouping pattern for the grid's context menu. The first visible item, checked in
        /// the order Accept, Put on hold, Reinstate, Revalidate, Reidentify, Reprocess, starts the
        /// group. Delete always starts its own group when visible. Reidentify is gated by the
        /// reprocess permission.
        /// </summary>
        private void ContextMenuCommandsAvailabilty()
        {
            bool atleastonemenuitem_visible = false;

            bool bctxmenu_accept = AdminAcceptAllowedInAccessLevel();
            bool bctxmenu_puthold = AdminOnHoldAllowedInAccessLevel();
            bool bctxmenu_reinstate = AdminReinstateAllowedInAccessLevel();
            bool bctxmenu_revalidate = AdminCheckAllowedInAccessLevel();
            bool bctxmenu_reprocess = AdminReprocessAllowedInAccessLevel();
            bool bctxmenu_reidentify = AdminReprocessAllowedInAccessLevel();
            bool bctxmenu_delete = AdminDeleteAllowedInAccessLevel();

            PopupMenuTool pctxmenu = (PopupMenuTool)toolbarsManager.Toolbars["contextMenu"].Tools[0];
            pctxmenu.Tools["cmiAccept"].InstanceProps.IsFirstInGroup = false;
            pctxmenu.Tools["cmiReidentify"].InstanceProps.IsFirstInGroup = false;
            pctxmenu.Tools["cmiReprocess"].InstanceProps.IsFirstInGroup = false;
            pctxmenu.Tools["cmiRevalidate"].InstanceProps.IsFirstInGroup = false;
            pctxmenu.Tools["cmiReinstate"].InstanceProps.IsFirstInGroup = false;
            pctxmenu.Tools["cmiPutOnHold"].InstanceProps.IsFirstInGroup = false;
            pctxmenu.Tools["cmiDelete"].InstanceProps.IsFirstInGroup = false;

            toolbarsManager.Tools["cmiAccept"].SharedProps.Visible = bctxmenu_accept;
            if (atleastonemenuitem_visible == false)
            {
                if (bctxmenu_accept)
                {
                    pctxmenu.Tools["cmiAccept"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible = true;
                }
            }
            toolbarsManager.Tools["cmiPutOnHold"].SharedProps.Visible = bctxmenu_puthold;
            if (atleastonemenuitem_visible == false)
            {
                if (bctxmenu_puthold)
                {
                    pctxmenu.Tools["cmiPutOnHold"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible = true;
                }
            }
            toolbarsManager.Tools["cmiReinstate"].SharedProps.Visible = bctxmenu_reinstate;
            if (atleastonemenuitem_visible == false)
            {
                if (bctxmenu_reinstate)
                {
                    pctxmenu.Tools["cmiReinstate"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible = true;
                }
            }
            toolbarsManager.Tools["cmiRevalidate"].SharedProps.Visible = bctxmenu_revalidate;
            if (atleastonemenuitem_visible == false)
            {
                if (bctxmenu_revalidate)
                {
                    pctxmenu.Tools["cmiRevalidate"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible = true;
                }
            }
            toolbarsManager.Tools["cmiReidentify"].SharedProps.Visible = bctxmenu_reidentify;   // #643 Reidentify use Reprocess
            if (atleastonemenuitem_visible == false)
            {
                if (bctxmenu_reidentify) // #643 Reidentify use Reprocess
                {
                    pctxmenu.Tools["cmiReidentify"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible = true;
                }
            }
            toolbarsManager.Tools["cmiReprocess"].SharedProps.Visible = bctxmenu_reprocess;
            if (atleastonemenuitem_visible == false)
            {
                if (bctxmenu_reprocess)
                {
                    pctxmenu.Tools["cmiReprocess"].InstanceProps.IsFirstInGroup = true;
                    atleastonemenuitem_visible = true;
                }
            }
            toolbarsManager.Tools["cmiDelete"].SharedProps.Visible = bctxmenu_delete;
            if (bctxmenu_delete)
            {
                pctxmenu.Tools["cmiDelete"].InstanceProps.IsFirstInGroup = true;
            }
        }
        /// <summary>
        /// Each of the following checks requires non-read-only access and administration access
        /// plus one specific document right.
        /// </summary>
        private bool AdminAcceptAllowedInAccessLevel()
        {
            return (m_accesslevel.ReadOnlyAccess == false) && (m_accesslevel.AdministrationAccess) && (m_accesslevel.AcceptDocument);
        }
        private bool AdminOnHoldAllowedInAccessLevel()
        {
            return (m_accesslevel.ReadOnlyAccess == false) && (m_accesslevel.AdministrationAccess) && (m_accesslevel.OnHoldDocument);
        }
        private bool AdminReinstateAllowedInAccessLevel()
        {
            return (m_accesslevel.ReadOnlyAccess == false) && (m_accesslevel.AdministrationAccess) && (m_accesslevel.ReinstateDocument);
        }
        private bool AdminDeleteAllowedInAccessLevel()
        {
            return (m_accesslevel.ReadOnlyAccess == false) && (m_accesslevel.AdministrationAccess) && (m_accesslevel.DeleteDocument);
        }
        private bool AdminReprocessAllowedInAccessLevel()
        {
            return (m_accesslevel.ReadOnlyAccess == false) && (m_accesslevel.AdministrationAccess) && (m_accesslevel.ReprocessDocument);
        }
        /// <summary>
        /// Revalidation is allowed when any one of the four header or line editing rights is
        /// granted.
        /// </summary>
        private bool AdminCheckAllowedInAccessLevel()
        {
            return (m_accesslevel.ReadOnlyAccess == false) && (m_accesslevel.AdministrationAccess) && (
                (m_accesslevel.ModifyHeaderData == true) ||
                (m_accesslevel.ModifyLineData == true) ||
                (m_accesslevel.AddLines == true) ||
                (m_accesslevel.DeleteLines == true)
                );
        }
        private bool AdminChangeDbcStateAllowedInAccessLevel()
        {
            return (m_accesslevel.ReadOnlyAccess == false) && (m_accesslevel.AdministrationAccess) && (m_accesslevel.ChangeDBCState);
        }
        /// <summary>
        /// Unlike the checks above, this one does not require AdministrationAccess, only
        /// non-read-only access and the lock-maintenance right.
        /// </summary>
        private bool AdminDocumentLockMaintenanceAllowedInAccessLevel()
        {
            return (m_accesslevel.ReadOnlyAccess == false) && m_accesslevel.DocumentLockMaintenance;
        }
    }
}
