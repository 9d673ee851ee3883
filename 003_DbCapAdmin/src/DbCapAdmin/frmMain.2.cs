/*
 * Holds the main form's commands on the queue grid's selection: re-identify and extract, validate,
 * reprocess, delete dispatch, viewing a document and showing an on-hold reason. It also covers
 * resetting queue data, the lock maintenance, about and properties menu options, and enabling
 * toolbar tools from the selection's state. Selected rows arrive from GetSelectedRows as string
 * arrays whose first element is the document id. Per-document commands parse that id, look the
 * entry up in m_queue and, from server version 111, ask the server whether the document changed
 * before acting. They then call ClientIf, gather failures into one warning and finish with
 * RefreshData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ZALBEREN.CustomControls;
using ZALBEREN.Globalization;
using ZALBEREN.Infrastructure.Common.MessageBoxEx;
using DbCapCommon;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;

using admField = DbCapAdmin.FieldData;
using admQueueEntry = DbCapAdmin.QueueEntryData;
namespace DbCapAdmin
{
    public partial class frmMain : BaseForm
    {
        #region Grid selection

        /**
         * ReidentifyAndExtractSelection
         * Always bulk, so drives the client interface directly
         * */
        private void ReidentifyAndExtractSelection()
        {
            // bsuccess lives outside the loop, but every path that reaches the success check
            // assigns it first; strlckerr is read only after a failure in the same pass has just
            // set it.
            bool bsuccess = false;
            int nerrcc = 0;
            string strerr = "";
            string strlckerr = "";
            List<string[]> objselrows = GetSelectedRows();
            // An empty selection returns before any progress form, refresh or warning.
            if (objselrows.Count == 0) return;

            var objprg = new frmProgress();
            objprg.min = 0;
            objprg.max = objselrows.Count;
            objprg.Text = ZALBEREN.Globalization.MessageFactory.GetString("Prompt_Reidentify", "Re-identify and Extract");
            // The progress form is shown only for more than one row; a single row gets a wait
            // cursor instead (see below). The form is still created and closed in both cases.
            if (objselrows.Count > 1) objprg.Show();

            foreach (string[] sselrow in objselrows)
            {
                int ndocid = 0;
                int tryCount = 0;

                // Progress advances before the row is checked, so rows skipped as invalid still
                // move the bar and it reaches max after the last row.
                objprg.value += 1;
                // Each row must have exactly two elements. ndocid is still 0 here, so the error is
                // reported against document "0".
                if (sselrow.Length != 2)
                {
                    strerr = ErrorConcatenate(ndocid.ToString(), nerrcc, "Invalid data passed", strerr);
                    nerrcc++;
                    continue;
                }
                // ExtractQueueId fills ndocid from the row; a false return is reported like a
                // malformed row.
                if (!ExtractQueueId(sselrow, ref ndocid, ref tryCount))
                {
                    strerr = ErrorConcatenate(ndocid.ToString(), nerrcc, "Invalid data passed", strerr);
                    nerrcc++;
                    continue;
                }
                // The literal text "[Percent]" goes into the first placeholder, not a number.
                objprg.progtext = string.Format(MessageFactory.GetString("Admin_Progress_DocProcess", "Completed {0}%. Processing document {1}."), "[Percent]", ndocid);
                objprg.Refresh();

                Array objlockedout=null;
                string locked = "";

                // Only a single-row run uses the wait cursor, matching the progress form being
                // hidden for that case.
                if (objselrows.Count == 1) WaitCursorEnabled(true);

                bool doit = false;
                // From server version 111 the server's change flag decides. doit is true only when
                // the entry is in m_queue and the flag says unchanged. A document missing from the
                // local queue leaves doit false and is rejected as already processed.
                if (m_serverVersion >= 111)
                {
                    this.Cursor = Cursors.WaitCursor;
                    admQueueEntry objqeo = m_queue.FindQueueEntry(ndocid);
                    if (objqeo != null)
                    {
                        string error = "";
                        doit = !ClientIf.TryGetDocumentChangeFlag(m_remoteClient, ndocid, objqeo.DBCState, objqeo.Reject,ref error);
                    }
                    this.Cursor = Cursors.Default;
                }
                else
                {
                    doit = true;
                }

                if (doit)
                {
                    // On failure the call fills objlockedout and locked, which LockedOutMessage
                    // turns into the text for this document.
                    bsuccess = ClientIf.TryReidentifyAndExtractDocument(m_remoteClient, ndocid, ref objlockedout, ref locked);
                    // objlockedout is cast to string[], so whatever the call puts there must be a
                    // string array or null.
                    if (!bsuccess) strlckerr = LockedOutMessage(ndocid, (string[])objlockedout, locked);
                    WaitCursorEnabled(false);
                }
                else
                {
                    // A rejected document counts as an error and skips the success check below
                    // through continue.
                    strerr = ErrorConcatenate(ndocid.ToString(), nerrcc, "Request rejected. Document has already been processed.", strerr);
                    nerrcc++;
                    continue;
                }

                if (!bsuccess)
                {
                    strerr = ErrorConcatenate(ndocid.ToString(), nerrcc, strlckerr, strerr);
                    nerrcc++;
                }
                // DoEvents lets the progress form handle a Cancel click. Cancel is checked only
                // after a document completes, so the one in progress is never cut short.
                Application.DoEvents();
                if (objprg.bCancelled) break;
            }
            // Close, refresh and the single combined warning run even after a cancel, so the grid
            // shows whatever was done before stopping.
            objprg.Close();
            RefreshData();
            if (nerrcc > 0) WarningAlert(ZALBEREN.Globalization.MessageFactory.GetString("Prompt_Reidentify", "Re-identify and Extract"), strerr);
        }

        /**
         * ValidateSelection
         */
        private void ValidateSelection()
        {
            // The queue refresh timer is stopped first because the per-document loop pumps
            // messages with DoEvents. A tick could otherwise refresh the queue in the middle of
            // the run. SetTimer runs afterwards.
            tmqueuerefresh.Enabled = false;
            // From server version 104 validation goes document by document through the client
            // loop; older servers get one bulk call for the whole selection.
            if (m_serverVersion >= 104)
            {
                bulkClientValidateSelection();
            }
            else
            {
                bulkServerValidateSelection();
            }
            SetTimer();
        }

        /**
         * 
         * Always bulk, so drives the client interface directly
         * */
        private void bulkClientValidateSelection()
        {
            int nerrcc = 0;
            string strlckerr = "";
            string strerr = "";
            List<string[]> objselrows = GetSelectedRows();
            if (objselrows.Count == 0) return;

            var objprg = new frmProgress();
            objprg.min = 0;
            objprg.max = objselrows.Count;
            objprg.Text = ZALBEREN.Globalization.MessageFactory.GetString("Prompt_Validate", "Validate");
            if (objselrows.Count > 1) objprg.Show();

            foreach (string[] sselrow in objselrows)
            {
                int ndocid = 0;
                // The second value ExtractQueueId returns is forwarded to TryValidateDocument as
                // nremain.
                int nremain = 0;
                objprg.value += 1;
                if (sselrow.Length != 2)
                {
                    strerr = ErrorConcatenate(ndocid.ToString(), nerrcc, "Invalid data passed", strerr);
                    nerrcc++;
                    continue;
                }
                if (!ExtractQueueId(sselrow, ref ndocid, ref nremain))
                {
                    strerr = ErrorConcatenate(ndocid.ToString(), nerrcc, "Invalid data passed", strerr);
                    nerrcc++;
                    continue;
                }
                objprg.progtext = string.Format(MessageFactory.GetString("Admin_Progress_DocProcess", "Completed {0}%. Processing document {1}."), "[Percent]", ndocid);
                objprg.Refresh();

                bool bsuccess=false;
                // From server version 107 the validate overload reports lockout details, turned
                // into text by LockedOutMessage. Older servers use the overload that writes the
                // error text straight into strlckerr.
                if (m_serverVersion >= 107)
                {
                    string locked = "";
                    Array objlockedout = null;

                    // The rest mirrors ReidentifyAndExtractSelection: single-row wait cursor, then
                    // the change-flag gate from server version 111.
                    if (objselrows.Count == 1) WaitCursorEnabled(true);
                    bool doit = false;
                    if (m_serverVersion >= 111)
                    {
                        this.Cursor = Cursors.WaitCursor;
                        admQueueEntry objqeo = m_queue.FindQueueEntry(ndocid);
                        if (objqeo != null)
                        {
                            string error = "";
                            doit = !ClientIf.TryGetDocumentChangeFlag(m_remoteClient, ndocid, objqeo.DBCState, objqeo.Reject, ref error);
                        }
                        this.Cursor = Cursors.Default;
                    }
                    else
                    {
                        doit = true;
                    }
                    if (doit)
                    {
                        bsuccess = ClientIf.TryValidateDocument(m_remoteClient, ndocid, nremain, ref objlockedout, ref locked);

                        // The wait cursor is cleared only when it was set, that is, for a single
                        // selected row.
                        if (objselrows.Count == 1) WaitCursorEnabled(false);
                        if (!bsuccess) strlckerr = LockedOutMessage(ndocid, (string[])objlockedout, locked);
                        
                    }
                    else
                    {
                        strerr = ErrorConcatenate(ndocid.ToString(), nerrcc, "Request rejected. Document has already been processed.", strerr);
                        nerrcc++;
                        continue;
                    }
                }
                else
                {
                    if (objselrows.Count == 1) WaitCursorEnabled(true);
                    bsuccess = ClientIf.TryValidateDocument(m_remoteClient, ndocid, nremain, ref strlckerr);
                    if (objselrows.Count == 1) WaitCursorEnabled(false);
                }

                if (!bsuccess)
                {
                    strerr = ErrorConcatenate(ndocid.ToString(), nerrcc, strlckerr, strerr);
                    nerrcc++;
                }
                Application.DoEvents();
                if (objprg.bCancelled) break;
            }
            objprg.Close();
            RefreshData();
            if (nerrcc > 0) WarningAlert(ZALBEREN.Globalization.MessageFactory.GetString("Prompt_Validate"), strerr);
        }

        private void bulkServerValidateSelection()
        {
            string strlckerr = "";

            List<string[]> objselrows = GetSelectedRows();
            if (objselrows.Count == 0) return;

            WaitCursorEnabled(true);
            // The whole selection goes to the server in one call, with no progress form,
            // per-document change-flag check or per-row errors. One error string covers the batch.
            bool bsuccess = ClientIf.TryValidateDocuments(m_remoteClient, objselrows, ref strlckerr);
            WaitCursorEnabled(false);

            if (!bsuccess) WarningAlert(ZALBEREN.Globalization.MessageFactory.GetString("Prompt_Validate"), strlckerr);
            RefreshData();
        }


        private void ReprocessSelection()
        {
            string strerr = "";
            List<string[]> objselrows = GetSelectedRows();
            if (objselrows.Count == 0) return;
            DialogResult res;
            // Reprocessing asks for confirmation first; a No answer leaves the queue untouched and
            // skips the refresh.
            res = MessageBox.Show(MessageFactory.GetString("Reprocess_Confirm", "Are you sure you want to reprocess selection?"), MessageFactory.GetString("Admin_Reprocess", "Reprocess"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (res == DialogResult.No) return;
            WaitCursorEnabled(true);
            // Like the server-side validate, the full selection is sent in one call without the
            // per-document change-flag check.
            bool bsuccess = ClientIf.TryReprocessDocuments(m_remoteClient, objselrows, ref strerr);
            WaitCursorEnabled(false);
            if (!bsuccess) WarningAlert(ZALBEREN.Globalization.MessageFactory.GetString("Admin_Reprocess", "Reprocess"), strerr);
            RefreshData();
        }

        #endregion

        #region ResetData

        private void RefreshResetDataOnAllEntries()
        {
            bool bsuccess = false;

            // The status bar walks through request, update and back to choose-operation. The grid
            // and tree are rebuilt only when the reset succeeded.
            UpdateStatus(MessageFactory.GetString("MainStatus_RequestingDataUpdateFromServer"));
            bsuccess = GetServerResetAllData();
            if (bsuccess)
            {
                UpdateStatus(MessageFactory.GetString("MainStatus_UpdatingDataDisplay"));
                // fullRefresh is set before UpdateGridView so the grid rebuild is a full one
                // rather than incremental.
                fullRefresh = true;
                UpdateGridView(false);
                UpdateTreeView();
            }
            UpdateStatus(MessageFactory.GetString("MainStatus_ChooseOperation"));
        }

        private bool GetServerResetAllData()
        {
            // Without a remote client there is nothing to reset; the user is warned and the caller
            // skips the display update.
            if (m_remoteClient == null)
            {
                WarningAlert(MessageFactory.GetString("Prompt_ResetQueueAll"), MessageFactory.GetString("Error_DbCapture_Server_Not_Available"));
                return false;
            }

            string strerr = "";
            bool bsuccess = false;
            WaitCursorEnabled(true);
            // In database mode this uses the same SQLResetFailedEntries call as
            // GetServerResetFailedData; only the non-database path calls ResetEntriesAll.
            if (m_usedbase)
                bsuccess = m_queue.SQLResetFailedEntries(m_remoteClient, m_profile, ref strerr);
            else
                bsuccess = m_queue.ResetEntriesAll(m_remoteClient, ref strerr);
            WaitCursorEnabled(false);
            // A failure is shown here, so the caller only needs the boolean.
            if (!bsuccess)
            {
                WarningAlert(ZALBEREN.Globalization.MessageFactory.GetString("Prompt_ResetQueueAll"), strerr);
                return false;
            }

            return true;
        }

        private void RefreshResetDataOnFailedEntries()
        {
            bool bsuccess = false;

            UpdateStatus(MessageFactory.GetString("MainStatus_RequestingDataUpdateFromServer"));
            bsuccess = GetServerResetFailedData();
            if (bsuccess)
            {
                // Same sequence as RefreshResetDataOnAllEntries, except fullRefresh is set before
                // the status text changes.
                fullRefresh = true;
                UpdateStatus(MessageFactory.GetString("MainStatus_UpdatingDataDisplay"));
                UpdateGridView(false);
                UpdateTreeView();
            }
            UpdateStatus(MessageFactory.GetString("MainStatus_ChooseOperation"));
        }

        private bool GetServerResetFailedData()
        {
            if (m_remoteClient == null)
            {
                WarningAlert(MessageFactory.GetString("Prompt_ResetQueueOnFailed"), MessageFactory.GetString("Error_DbCapture_Server_Not_Available"));
                return false;
            }

            string strerr = "";
            bool bsuccess = false;
            WaitCursorEnabled(true);
            // m_usedbase selects the SQL reset scoped to m_profile; otherwise the queue resets its
            // failed entries through the remote client.
            if (m_usedbase)
                bsuccess = m_queue.SQLResetFailedEntries(m_remoteClient, m_profile, ref strerr);
            else
                bsuccess = m_queue.ResetEntriesFailed(m_remoteClient, ref strerr);
            WaitCursorEnabled(false);
            if (!bsuccess)
            {
                WarningAlert(MessageFactory.GetString("Prompt_ResetQueueOnFailed"), strerr);
                return false;
            }

            return true;
        }

        #endregion

        #region Menu Options

        private void DocumentLockMaintenance()
        {
            // The lock maintenance dialog gets the server version and remote client before it is
            // shown modally.
            frmQueueLockMaint objfrm = new frmQueueLockMaint();
            objfrm.ServerVersion = m_serverVersion;
            objfrm.RemoteClient = m_remoteClient;
            objfrm.ShowDialog();
            // Dispose after ShowDialog releases the modal form once the user dismisses it.
            objfrm.Dispose();
        }

        private void HelpAbout()
        {
            string sservermenu = "";
            string desc = "";
            // The about text starts with the formatted license line, then one line each for the
            // OCR and line-level license flags.
            desc = string.Format(MessageFactory.GetString("About_License"), m_licenseNumber, m_companyName);
            desc += "\r\n";
            if (m_ocrlicensed)
                desc += MessageFactory.GetString("OCR_Licensed", "OCR functionality is licensed.");
            else
                desc += MessageFactory.GetString("OCR_NotLicensed", "OCR functionality is not licensed.");
            desc += "\r\n";
            if (m_linelevellicensed)
                desc += MessageFactory.GetString("LineLevel_Licensed", "Line level functionality is licensed.");
            else
                desc += MessageFactory.GetString("LineLevel_NotLicensed", "Line level functionality is not licensed.");

            // The server component list is added only with a remote client and only when it was
            // fetched; on failure FileDependances has already warned and the box opens without it.
            if (m_remoteClient != null)
            {
                sservermenu = FileDependances();
                if (sservermenu != null)
                {
                    desc += "\r\n";
                    desc += "\r\n";
                    desc += MessageFactory.GetString("About_ServerComponents");
                    desc += "\r\n";
                    desc += sservermenu;
                }
            }

            var objfrm = new frmAboutBoxAdmin();
            objfrm.Usedbase = m_usedbase;
            objfrm.Description = desc;
            objfrm.ShowDialog();
        }

        private string FileDependances()
        {
            string strerr = "";

            // A null list means failure, with strerr holding the reason; any non-null string, even
            // empty, is returned as the list.
            string sfilelist = ClientIf.TryGetFileDependancies(m_remoteClient, ref strerr);

            if (sfilelist == null)
            {
                WarningAlert("Get Remote Versions", strerr);
                return null;
            }
            return sfilelist;
        }
        #endregion


        private void Properties()
        {
            int nqueupdate = 0;

            // The refresh interval is read from the current user's settings. A missing or
            // non-numeric value leaves it at 0.
            var sqqueupdate = V1Registry.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\Version One\\DbCaptureAdmin\\Settings", "queueupdate", "");
            int nqueupdatetry;
            if (Int32.TryParse(sqqueupdate, out nqueupdatetry))
                nqueupdate = nqueupdatetry;
            var sfilter = V1Registry.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\Version One\\DbCapture\\Settings", "docfilter", "");
            var sdefaultpath = Application.StartupPath + "\\DbCapClient.exe";
            // The client executable path comes from the machine-wide settings and defaults to
            // DbCapClient.exe in this program's startup folder.
            var sdbcappath = V1Registry.RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\Version One\\DbCapture\\Settings", "ExePath", sdefaultpath);

            // If that file does not exist, the path box shows a localized text instead of a path.
            if (!File.Exists(sdbcappath)) sdbcappath = UIFactory.GetString("frmProperties.txtDbCapClient.Text");

            var objfrm = new frmPropertiesAdmin();

            objfrm.UpdateInterval = nqueupdate;
            objfrm.Filter = sfilter;
            objfrm.DbCapCliPath = sdbcappath;

            objfrm.ShowDialog();
            // Only the refresh interval and document filter are written back; the client path
            // shown in the dialog is not saved here.
            if (objfrm.OKClicked)
            {
                V1Registry.RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\Version One\\DbCaptureAdmin\\Settings", "queueupdate", objfrm.UpdateInterval.ToString());
                V1Registry.RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\Version One\\DbCapture\\Settings", "docfilter", objfrm.Filter);

                // The timer is stopped and the queue reloaded so the new filter and interval apply
                // at once.
                tmqueuerefresh.Enabled = false;
                RefreshData();
            }
        }



        private void ViewNextDocument()
        {
            string fileName = Application.StartupPath + "\\DbCapClient.exe";
            string sdbcappath = V1Registry.RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\Version One\\DbCapture\\Settings", "ExePath", fileName);
            string sparams="";

            // DbCapClientGetServer runs before the command line is built. Of the three argument
            // forms, database login passes a session id, m_runningEvn and this process's name
            // instead of credentials.
            DbCapClientGetServer();
            if(UseDbLogin())
            {
                string sid = m_dblilogon.GetSID();
                string env = Process.GetCurrentProcess().ProcessName;
                sparams = "-r" + m_profileName + " -" + "sid" + sid + " -" + "env" + m_runningEvn + " -" + "app" + env;

            }
            else if ((m_username != "") && (m_password != ""))
            {
                // Username and password are sent only when both are non-empty; otherwise only the
                // profile is passed with -r.
                sparams = "-u" + m_username + " -p" + m_password + " -r" + m_profileName;
            }
            else
            {
                sparams = "-r" + m_profileName;
            }

            // The client starts without waiting; a start failure shows as a file-not-found warning
            // from TryShellProcess.
            TryShellProcess(ZALBEREN.Globalization.MessageFactory.GetString("OpenNextPrompt_Title"), sdbcappath, sparams);
        }
        
        public bool ShellProcess(string filename)
        {
       
            try
            {
                // Process.Start with a bare file name opens the file with its associated program,
                // so a missing association ends in the catch below.
                using (Process p = Process.Start(filename))
                {
                    // A viewer already running takes the file without a new process, so there is
                    // nothing to wait for and the file is left for it.
                    if (p == null) return false;
                    // This blocks the form until the viewer closes, so the caller can delete the
                    // file afterwards.
                    p.WaitForExit();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("There is no assosciated viewer available to display unpacked document", "View Unpacked Media", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // True is returned after a normal exit and also after a start failure. False comes
            // only from a null process, which is what keeps the file from being deleted.
            return true;
        }

        private void ViewUnpackedDocument(admQueueEntry objqeo)
        {
            string strerr = "";
            // Each document gets its own temp folder under DbCapture; for DocId 42 it is
            // DbCapture\42 and the file is 42.PDF inside it.
            string field2 = DbCapCommon.FileHandler.GetTempPath(@"DbCapture\" + objqeo.DocId);

            if (string.IsNullOrEmpty(field2)) { ErrorAlert("View Unpacked Media", "Unable to create temporary file deposit folder"); return; }

            string field1 = objqeo.DocId + ".PDF";
            string field3 = Path.Combine(field2, field1);

            // Page 1 of the document is downloaded to that local path; a failed download shows
            // strerr and stops.
            if (!FileTransfer.DownloadPage(m_filetransfer, objqeo.DocId.ToString(), 1, field1, field3, ref strerr)) { ErrorAlert("View Unpacked Media", strerr); return;}

            // The file is deleted only when ShellProcess returns true, after the viewer has
            // exited.
            if (ShellProcess(field3))
                FileHandler.DeleteFile(field3);
        }
        private void ViewSelectedDocument(bool showNext)
        {
            string[] sselectedrow;
            int ndocid = 0;
            var sparams = "";
            // With showNext false the first selected row is used. With showNext true, the row
            // after the grid's active row is used.
            if (showNext == false)
            {
                List<string[]> objselrows = GetSelectedRows();
                if (objselrows.Count == 0) return;
                sselectedrow = objselrows[0];
            }
            else
            {
                List < string[] > objselrows = new List<string[]>();
                bool foundcurrentrow = false;
                // The scan sets foundcurrentrow when it meets the active row, then takes the next
                // row on the following pass and stops. With the active row at index 3 of 10, row 4
                // is chosen. With it at index 9, the last row, nothing is chosen and the method
                // returns.
                foreach (UltraGridRow sraws in gvQueue.Rows)
                {
                    if (foundcurrentrow)
                    {
                        DataRowView drv = (sraws.ListObject as System.Data.DataRowView);
                        admQueueEntry objqeo = null;
                        if (!Int32.TryParse(drv["DocId"].ToString(), out ndocid)) break;
                        objqeo = m_queue.FindQueueEntry(ndocid);
                        if (objqeo == null) break;
                        // The row is rebuilt as the same two-element shape GetSelectedRows yields,
                        // document id then slot, so both paths share the code below.
                        string[] svalues = new string[2];
                        svalues[0] = objqeo.DocId.ToString();
                        svalues[1] = objqeo.Slot.ToString();
                        objselrows.Add(svalues);
                        break;
                    }
                    else
                    {
                        if (sraws == gvQueue.ActiveRow)
                        {
                            if (sraws.Index < gvQueue.Rows.Count - 1)
                            {
                                foundcurrentrow = true;
                            }
                        }
                    }
                }
                if (objselrows.Count == 0) return;
                sselectedrow = objselrows[0];
            }

            // A non-numeric id returns here; the braced block that follows is a plain scope, not
            // part of the if.
            if (!Int32.TryParse(sselectedrow[0].ToString(), out ndocid)) return;
            {
                admQueueEntry objqeo = m_queue.FindQueueEntry(ndocid);
                if (objqeo == null) return;
                // A document with no pages cannot be opened in the capture client. The user may
                // view the original media instead, and the method returns either way.
                if (objqeo.PageCount == 0)
                {
                    string strmessage = "Document has not been unpacked, unable to provide data capturing functionality.\nDo you wish to view the original media?";

                    DialogResult res = MessageBox.Show(strmessage, "View Unpacked Media", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    if (res == DialogResult.Yes)
                    {
                        ViewUnpackedDocument(objqeo);
                    }
                    return;
                }
 
                bool doit = true;
                // From server version 111 the server's change flag can block opening; older
                // servers always open. Unlike the bulk commands, the flag here uses the entry
                // already found.
                if (m_serverVersion >= 111)
                {
                    this.Cursor = Cursors.WaitCursor;
                    string error = "";
                    doit = !ClientIf.TryGetDocumentChangeFlag(m_remoteClient, objqeo.DocId, objqeo.DBCState, objqeo.Reject, ref error);
                    this.Cursor = Cursors.Default;
                    
                }
                if (doit)
                {
                    string fileName = Application.StartupPath + "\\DbCapClient.exe";
                    string sdbcappath = V1Registry.RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\Version One\\DbCapture\\Settings", "ExePath", fileName);
                    

                    DbCapClientGetServer();
                    if (UseDbLogin())
                    {
                        string sid = m_dblilogon.GetSID();
                        string env = Process.GetCurrentProcess().ProcessName;
                        // The arguments mirror ViewNextDocument, but -d names the document and
                        // there is no -r profile.
                        sparams = "-d" + objqeo.DocId.ToString() + " -" + "sid" + sid + " -" + "env" + m_runningEvn + " -" + "app" + env;
                    }
                    else if ((m_username != "") && (m_password != ""))
                    {
                        sparams = "-u" + m_username + " -p" + m_password + " -d" + objqeo.DocId.ToString();
                    }
                    else
                    {
                        sparams = "-d" + objqeo.DocId.ToString();
                    }

                    TryShellProcess(ZALBEREN.Globalization.MessageFactory.GetString("OpenPrompt_Title"), sdbcappath, sparams);
                }
                else
                {
                    // A changed document is not opened; the user is asked to refresh the queue
                    // first.
                    MessageBox.Show("The document status has changed, please refresh the queue before you continue.");
                    return;
                }
            }

        }

        private void TryShellProcess(string title, string appname, string arguments)
        {
            Process proc = new Process();
            // The process is fire-and-forget: no Exited event and no wait.
            proc.EnableRaisingEvents = false;
            proc.StartInfo.FileName = appname;
            proc.StartInfo.Arguments = arguments;
            try
            {
                // Any start exception, whatever its cause, is reported as the localized
                // file-not-found message.
                proc.Start();
            }
            catch (Exception)
            {
                WarningAlert(title, ZALBEREN.Globalization.MessageFactory.GetString("Attempt_FileNotFound"));
                return;
            }

        }

        private void SelectAll()
        {
            // Every row in the grid's row collection is added to the selection in one AddRange
            // call.
            gvQueue.Selected.Rows.AddRange((UltraGridRow[])gvQueue.Rows.All);
        }

        private void SelectNone()
        {
            gvQueue.Selected.Rows.Clear();
            // Clearing the active row as well means setShowViewNextDocumentEnablement will find no
            // current row and disables View Next.
            gvQueue.ActiveRow = null;
        }

        private void SetAdministrationControls()
        {
            bool bonhold = false;
            bool bonholdreason = false;
            bool breinstate = false;

            bool bvalidate = false;
            bool breprocess = false;
            bool bdelete = false;
            bool baccept = false;
            bool breidentify = false;

            // The flags are worked out from the selection first, then each group is applied. Every
            // setter also requires a remote client.
            AdministratorCommandsEnabled(ref baccept, ref bonhold, ref breinstate, ref bvalidate, ref breprocess, ref bdelete, ref bonholdreason, ref breidentify);

            SetAcceptControls(baccept);
            SetOnHoldControls(bonhold);
            SetReinstateControls(breinstate);
            SetValidateControls(bvalidate);
            SetReidentifyControls(breidentify);
            SetReprocessControls(breprocess);
            SetDeleteControls(bdelete);
            SetOnHoldReasonControls(bonholdreason);
            SetShowViewDocumentControls();

        }

        private void SetShowViewDocumentControls()
        {
            // View Document needs exactly one selected row. With none or several, View Next is
            // enabled without checking the active row.
            if (gvQueue.Selected.Rows.Count == 1)
            {
                toolbarsManager.Tools["cmiViewDocument"].SharedProps.Enabled = true;
                setShowViewNextDocumentEnablement();
            }
            else
            {
                toolbarsManager.Tools["cmiViewDocument"].SharedProps.Enabled = false;
                toolbarsManager.Tools["cmiViewNextDocument"].SharedProps.Enabled = true;
            }
        }

        private void setShowViewNextDocumentEnablement()
        {
            bool foundnext = false;

            // View Next starts disabled and is enabled only when the active row exists and is not
            // the last row, the same test ViewSelectedDocument uses to find the next row.
            toolbarsManager.Tools["cmiViewNextDocument"].SharedProps.Enabled = false;
            foreach (UltraGridRow sraws in gvQueue.Rows)
            {
                if (sraws == gvQueue.ActiveRow)
                {
                    if (sraws.Index < gvQueue.Rows.Count - 1)
                    {
                        foundnext = true;
                        break;
                    }
                }
            }

            if (foundnext == true)
            {
                toolbarsManager.Tools["cmiViewNextDocument"].SharedProps.Enabled = true;
            }
        }

        private void SetShowHiddenFieldsControls()
        {
            bool bdisable = true;
            // The Show Hidden Fields menu is enabled when at least one profile field has Hidden
            // equal to 1.
            foreach (admField f in m_profile.Fields)
            {
                if (f.Hidden == 1)
                {
                    bdisable = false;
                    break;
                }
            }
            toolbarsManager.Tools["mniShowHiddenFields"].SharedProps.Enabled = !bdisable;
        }

        private void SetAcceptControls(bool benabled)
        {
            benabled = ((!(m_remoteClient == null)) && (benabled));
            toolbarsManager.Tools["cmiAccept"].SharedProps.Enabled = benabled;
            toolbarsManager.Tools["mniAccept"].SharedProps.Enabled = benabled;
        }
        private void SetOnHoldControls(bool benabled)
        {
            benabled = ((!(m_remoteClient == null)) && (benabled));
            toolbarsManager.Tools["cmiPutOnHold"].SharedProps.Enabled = benabled;
            toolbarsManager.Tools["mniPutOnHold"].SharedProps.Enabled = benabled;
        }
        private void SetReinstateControls(bool benabled)
        {
            benabled = ((!(m_remoteClient == null)) && (benabled));
            toolbarsManager.Tools["cmiReinstate"].SharedProps.Enabled = benabled;
            toolbarsManager.Tools["mniReinstate"].SharedProps.Enabled = benabled;
        }
        private void SetReprocessControls(bool benabled)
        {
            benabled = ((!(m_remoteClient == null)) && (benabled));
            toolbarsManager.Tools["cmiReprocess"].SharedProps.Enabled = benabled;
            toolbarsManager.Tools["mniReprocess"].SharedProps.Enabled = benabled;
        }
        private void SetLockMaintenanceControls(bool benabled)
        {
            // Lock maintenance also stays disabled after a failed server reconnect, not just when
            // there is no client.
            benabled = ((!(m_remoteClient == null)) && (benabled) && (!m_bServerReconnectFailed));
            toolbarsManager.Tools["mniDocumentLockMaintenance"].SharedProps.Enabled = benabled;
        }
        private void SetReprocessFailedControls(bool benabled)
        {
            // Like lock maintenance, reprocessing failed entries also needs
            // m_bServerReconnectFailed to be false.
            benabled = ((!(m_remoteClient == null)) && (benabled) && (!m_bServerReconnectFailed));
            toolbarsManager.Tools["mniReprocessFailedEntries"].SharedProps.Enabled = benabled;
        }
        private void SetDeleteControls(bool benabled)
        {
            benabled = ((!(m_remoteClient == null)) && (benabled));
            toolbarsManager.Tools["cmiDelete"].SharedProps.Enabled = benabled;
        }

        private void SetValidateControls(bool benabled)
        {
            benabled = ((!(m_remoteClient == null)) && (benabled));
            toolbarsManager.Tools["cmiRevalidate"].SharedProps.Enabled = benabled;
            toolbarsManager.Tools["mniRevalidate"].SharedProps.Enabled = benabled;
        }

        private void SetOnHoldReasonControls(bool benabled)
        {
            benabled = ((!(m_remoteClient == null)) && (benabled));
            toolbarsManager.Tools["cmiShowOnHoldReason"].SharedProps.Enabled = benabled;
        }

        private void SetReidentifyControls(bool benabled)
        {
            benabled = ((!(m_remoteClient == null)) && (benabled));
            toolbarsManager.Tools["cmiReidentify"].SharedProps.Enabled = benabled;
            toolbarsManager.Tools["mniReidentify"].SharedProps.Enabled = benabled;
        }

        private void AdministratorCommandsEnabled(ref bool baccept, ref bool bonhold, ref bool breinstate, ref bool bvalidate, ref bool breprocess, ref bool bdelete, ref bool bonholdreason, ref bool breidentify)
        {
            // All flags start true and each selected entry can only clear them. The result is what
            // every selected entry allows.
            bonhold = true;
            bonholdreason = true;
            breinstate = true;
            baccept = true;
            bvalidate = true;
            breidentify = true;
            breprocess = true;
            bdelete = true;

            // An empty queue disables every command regardless of selection.
            if (m_queue.Count <= 0)
            {
                bonhold = false;
                bonholdreason = false;
                breinstate = false;
                baccept = false;
                bvalidate = false;
                breidentify = false;
                breprocess = false;
                bdelete = false;
                return;
            }

            int ncount = 0;
            List<string[]> objselections = GetSelectedRows();
            foreach (string[] sselrow in objselections)
            {
                int ndocid = 0;
                admQueueEntry objqeo = null;
                // Rows whose id does not parse or that are not in m_queue are skipped and not
                // counted.
                if (!Int32.TryParse(sselrow[0].ToString(), out ndocid)) continue;
                objqeo = m_queue.FindQueueEntry(ndocid);
                if (objqeo == null) continue;
                // DBCState 2 leaves only delete and the on-hold reason available.
                if ((objqeo.DBCState == 2))
                {
                    bonhold = false;
                    breinstate = false;
                    baccept = false;
                    bvalidate = false;
                    breprocess = false;
                    breidentify = false;
                }
                // DBCState 0 or 3 keeps reprocess, delete and the on-hold reason, and clears the
                // rest.
                if ((objqeo.DBCState == 0) || (objqeo.DBCState == 3))
                {
                    bonhold = false;
                    breinstate = false;
                    baccept = false;
                    bvalidate = false;
                    breidentify = false;
                }
                // A rejected entry cannot be put on hold again; an entry that is not rejected has
                // no reason to show and nothing to reinstate. For example, one rejected and one
                // unrejected entry in state 1 leave only accept, validate, reidentify, reprocess
                // and delete.
                if (objqeo.Reject == true)
                {
                    bonhold = false;
                }
                else
                {
                    bonholdreason = false;
                    breinstate = false;
                }
                ncount++;
            }

            // If no selected row matched a queue entry, including an empty selection, every
            // command is disabled.
            if (ncount == 0)
            {
                bonhold = false;
                bonholdreason = false;
                breinstate = false;
                baccept = false;
                bvalidate = false;
                breidentify = false;
                breprocess = false;
                bdelete = false;
            }
        }

        private void ShowOnHoldReasonSelection()
        {
            List<string[]> objselrows = GetSelectedRows();
            if (objselrows.Count == 0) return;
            // Only the first selected row is used, and only a rejected entry has its reason shown.
            string[] sselectedrow = objselrows[0];
            int ndocid = 0;
            if (!Int32.TryParse(sselectedrow[0].ToString(), out ndocid)) return;
            admQueueEntry objqeo = m_queue.FindQueueEntry(ndocid);
            if ((objqeo == null) || (objqeo.Reject != true)) return;
            ShowOnHoldReason(ndocid);
        }

        private void ShowOnHoldReason(int ndocid)
        {
            string errmsg="";
            string sholdmsg = GetRejectMessage(ndocid, ref errmsg);
            // null means the lookup failed and errmsg says why; an empty string means the server
            // had no message.
            if (sholdmsg == null)
            {
                WarningAlert(ZALBEREN.Globalization.MessageFactory.GetString("Prompt_OnHoldReason"), errmsg);
                return;
            }
            if (sholdmsg == "")
            {
                WarningAlert(ZALBEREN.Globalization.MessageFactory.GetString("Prompt_OnHoldReason"), ZALBEREN.Globalization.MessageFactory.GetString("Error_No_Message_Available"));
                return;
            }

            // The message is shown in quotes with the on-hold prompt as the title.
            MessageBoxEx.ShowErrorMessage("\"" + sholdmsg + "\"",ZALBEREN.Globalization.MessageFactory.GetString("Prompt_OnHoldReason"));

        }

        private string GetRejectMessage(int ndocid, ref string strerrmsg)
        {
            int rtncc;
            string sholdmsg="";
            // The return code maps to three outcomes: -2 becomes null, meaning an error with
            // strerrmsg filled; any other value of 0 or below becomes an empty string; a positive
            // value returns the message.
            rtncc = ClientIf.TryGetRejectMessage(m_remoteClient, ndocid, ref sholdmsg, ref strerrmsg);
            if (rtncc == -2)
            {
                return null;
            }
            if (rtncc <= 0)
            {
                return "";
            }
            // This exact server text is replaced by its localized form; any other message is
            // returned unchanged.
            if (sholdmsg == "DbForm export script failed")
            {
                sholdmsg = ZALBEREN.Globalization.MessageFactory.GetString("DbFormExportFailed");
            }
            return sholdmsg;
        }

        private void DeleteSelection()
        {
            // Same pattern as ValidateSelection: the refresh timer is stopped, version 104 chooses
            // per-document client deletion or one bulk server call, and SetTimer runs afterwards.
            tmqueuerefresh.Enabled = false;
            if (m_serverVersion >= 104)
            {
                bulkClientDeleteSelection();
            }
            else
            {
                bulkServerDeleteSelection();
            }
            SetTimer();
        }



    }
}
