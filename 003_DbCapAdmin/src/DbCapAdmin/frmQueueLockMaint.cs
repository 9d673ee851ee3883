/*
 * Lists locked queue entries fetched from a remote DbCapture server and lets the user release
 * their locks. RefreshSlots picks GetSlotsEx or GetSlots by ServerVersion; either one refills the
 * shared m_slots list, and UpdateListView then rebuilds lvDocStats from that list. ClearLocks maps
 * the selected rows back to slots through the DocID text shown in each row, sends the qualifying
 * ones to the server, and refreshes again. RemoteClient and ServerVersion should be set before the
 * form is shown, because the Shown event runs the first refresh. Toolbar, menu and context-menu
 * clicks all go through one switch on the tool key.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DbCapAdmin
{
    public partial class frmQueueLockMaint : BaseForm
    {
        /// <summary>
        /// Slots from the last successful fetch. Each fetch clears the list only after the server
        /// call and its checks succeed, so a failed refresh leaves the previous contents in place.
        /// </summary>
        private List<Slot> m_slots = new List<Slot>();
        private object m_remoteclient = null;
        /// <summary>
        /// Chooses the fetch protocol. It defaults to 0, which selects the older GetSlots path.
        /// </summary>
        private int m_serverversion;

        public int ServerVersion
        {
            get { return m_serverversion; }
            set { m_serverversion = value; }
        }

        public object RemoteClient
        {
            get { return m_remoteclient; }
            set { m_remoteclient = value; }
        }

        public frmQueueLockMaint()
        {
            InitializeComponent();
            ZALBEREN.Globalization.UIFactory.Instance.AddForm(this);
            // Column headers are replaced with localized text. Only the User header passes a
            // fallback string.
            lvDocStats.MainColumn.Text = ZALBEREN.Globalization.MessageFactory.GetString("Column_DocId"); ;
            lvDocStats.SubItemColumns[0].Text = ZALBEREN.Globalization.MessageFactory.GetString("Column_Status"); ;
            lvDocStats.SubItemColumns[1].Text = ZALBEREN.Globalization.MessageFactory.GetString("Column_User", "User");
        }

        /// <summary>
        /// Shows both messages in one exclamation box, with a newline between them.
        /// </summary>
        public static void ErrorAlert(string title, string msg1, string msg2)
        {
            MessageBox.Show(msg1 + "\n" + msg2, title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public static void ErrorAlert(string title, string msg1)
        {
            MessageBox.Show(msg1, title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        private void WaitCursorEnabled(bool enabled)
        {
            if (enabled)
                this.Cursor = Cursors.WaitCursor;
            else
                this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Rebuilds every row from m_slots. The row text is the DocId, which ClearLocks parses back
        /// to find the slot, and the Tag holds the slot Value as a string.
        /// </summary>
        private void UpdateListView()
        {
            lvDocStats.Items.Clear();
            string strmode;
            string lockowner;
            foreach (Slot slot in m_slots)
            {
                strmode = "";
                // Status "CL" takes precedence over the OCR flag, so a CL slot that also has an
                // OCR request is still shown as interactive.
                if (slot.Status == "CL")
                {
                    strmode = ZALBEREN.Globalization.MessageFactory.GetString("StatusDesc_Interactive");
                }
                else if (slot.OCRRequest)
                {
                    strmode = "OCR server";
                }
                else
                {
                    strmode = ZALBEREN.Globalization.MessageFactory.GetString("StatusDesc_Background");
                }
                // An owner that is null or empty is displayed as "-". The legacy fetch never sets
                // an owner, so every row it produces shows "-".
                lockowner = "-";
                if (!String.IsNullOrEmpty(slot.LockedOwner))
                {
                    lockowner = slot.LockedOwner;
                }

                Infragistics.Win.UltraWinListView.UltraListViewItem item = new Infragistics.Win.UltraWinListView.UltraListViewItem(slot.DocId.ToString(), new string[] { strmode, lockowner
                                                                                                                            });
                item.Tag = slot.Value.ToString();
                lvDocStats.Items.Add(item);
            }
        }

        /// <summary>
        /// Extended fetch. The server returns four arrays that correspond by index: a slot string,
        /// the lock owner, the lock time and the OCR flag. On success it returns true even if no
        /// entries parsed.
        /// </summary>
        private bool GetSlotsEx()
        {
            string errmsg = "";
            bool success = false;

            List<string> detailedList = new List<string>();

            if (m_remoteclient == null)
            {
                ErrorAlert(ZALBEREN.Globalization.MessageFactory.GetString("Prompt_GetSlots"), ZALBEREN.Globalization.MessageFactory.GetString("Error_DbCapture_Server_Not_Available"));
                return false;
            }

            Array slotArr = Array.CreateInstance(typeof(string), 0);
            Array psswdArr = Array.CreateInstance(typeof(string), 0);
            Array lockedtime = Array.CreateInstance(typeof(string), 0);
            Array ocrlock = Array.CreateInstance(typeof(string), 0);
            success = DbCapCommon.ClientIf.TryGetLockedQueueEntrySlots2(m_remoteclient, ref slotArr, ref psswdArr, ref lockedtime, ref ocrlock, ref errmsg);

            if (!success)
            {
                ErrorAlert(ZALBEREN.Globalization.MessageFactory.GetString("Prompt_GetSlots"), errmsg);
                return false;
            }

            // The per-index lookups below depend on all four arrays having the same length, so any
            // mismatch rejects the whole result.
            if (slotArr.Length != psswdArr.Length || slotArr.Length != lockedtime.Length || slotArr.Length != ocrlock.Length)
            {
                ErrorAlert(ZALBEREN.Globalization.MessageFactory.GetString("Prompt_GetSlots"), "Illegal data reurned for document lock maintanence");
                return false;
            }

            m_slots.Clear();
            for (int index = 0; index < slotArr.Length; index++)
            {
                string strslot = (string)slotArr.GetValue(index);
                if (strslot == null)
                {
                    // A null entry ends the loop, so every entry after it is dropped, not just the
                    // null one.
                    break;
                }
                //Don't let null slot exception
                string[] slotdetail = strslot.Split('\n');
                int val = 0;
                int docid = 0;
                Slot slotnew = new Slot();
                // Each slot string must have exactly three newline-separated parts: value, status
                // and docid. For example, "12\nCL\n4031" gives Value 12, Status CL and DocId 4031.
                // Entries that do not match are skipped silently.
                if (slotdetail.Length == 3 && int.TryParse(slotdetail[0], out val) && int.TryParse(slotdetail[2], out docid))
                {
                    slotnew.Value = val;
                    slotnew.DocId = docid;
                    slotnew.Status = slotdetail[1];
                    slotnew.LockedOwner = (string)psswdArr.GetValue(index);
                    slotnew.LockedTime = (string)lockedtime.GetValue(index);


                    string strdococr = (string)ocrlock.GetValue(index);
                    int intOcrvalue = 0;
                    // Only a value that parses to exactly 1 marks an OCR request. Null, empty or
                    // other values leave the flag false.
                    if (int.TryParse(strdococr, out intOcrvalue) && intOcrvalue == 1)
                    {
                        slotnew.OCRRequest = true;
                    }

                    m_slots.Add(slotnew);
                }
            }

            return true;
        }

        /// <summary>
        /// Legacy fetch for servers older than version 110. It uses the same three-part slot string
        /// but receives no owner, lock time or OCR data.
        /// </summary>
        private bool GetSlots()
        {
            string errmsg = "";
            List<string> detailedList = new List<string>();

            if (m_remoteclient == null)
            {
                ErrorAlert(ZALBEREN.Globalization.MessageFactory.GetString("Prompt_GetSlots"), ZALBEREN.Globalization.MessageFactory.GetString("Error_DbCapture_Server_Not_Available"));
                return false;
            }

            bool success = DbCapCommon.ClientIf.TryGetLockedQueueSlots(m_remoteclient, ref detailedList, ref errmsg);
            if (!success)
            {
                ErrorAlert(ZALBEREN.Globalization.MessageFactory.GetString("Prompt_GetSlots"), errmsg);
                return false;
            }

            m_slots.Clear();

            foreach (string str in detailedList)
            {
                string[] slotdetail = str.Split('\n');
                int val = 0;
                int docid = 0;
                Slot slotnew = new Slot();
                if (slotdetail.Length == 3 && int.TryParse(slotdetail[0], out val) && int.TryParse(slotdetail[2], out docid))
                {
                    slotnew.Value = val;
                    slotnew.DocId = docid;
                    slotnew.Status = slotdetail[1];
                    m_slots.Add(slotnew);
                }
            }

            return true;

        }


        private void RefreshSlots()
        {
            WaitCursorEnabled(true);

            bool success = false;

            // Servers at version 110 or later use the four-array call.
            if (m_serverversion >= 110)
            {
                success = GetSlotsEx();
            }
            else
            {
                success = GetSlots();
            }
            // On failure the list view keeps its old rows, which still match the unchanged
            // m_slots.
            if (success)
            {
                UpdateListView();
            }

            WaitCursorEnabled(false);

        }

        /// <summary>
        /// Returns the first slot whose Value equals nslot, or null if none does.
        /// </summary>
        public Slot FindSlot(int nslot)
        {
            List<Slot> s = m_slots.FindAll(slottest => slottest.Value == nslot);

            if (s.Count == 0)
            {
                return null;
            }
            return s[0];
        }

        /// <summary>
        /// Returns the first slot with this DocId, or null if none does. If several slots share a
        /// DocId, the later ones are never reached.
        /// </summary>
        private Slot LocateSlot(int docid)
        {
            List<Slot> s = m_slots.FindAll(slottest => slottest.DocId == docid);

            if (s.Count == 0)
            {
                return null;
            }
            return s[0];
        }

        private void SelectAllSlots()
        {
            lvDocStats.SelectedItems.Clear();
            foreach (Infragistics.Win.UltraWinListView.UltraListViewItem item in lvDocStats.Items)
            {
                lvDocStats.SelectedItems.Add(item);
            }
        }

        private void SelectNoneSlots()
        {
            lvDocStats.SelectedItems.Clear();
        }

        /// <summary>
        /// Confirms with the user, then asks the server to clear the locks of the selected slots.
        /// </summary>
        private void ClearLocks()
        {
            bool forceclear = false;
            // Shift is read when the command runs, not when the form opens. Holding it also lets
            // "PL" slots through, not only "CL" ones.
            if ((Control.ModifierKeys & Keys.Shift) > 0)
            {
                forceclear = true;

            }
            if (lvDocStats.SelectedItems.Count > 0)
            {
                string infoStr = ZALBEREN.Globalization.MessageFactory.GetString("Inform_ClearLock1") + "\r\n";

                infoStr += ZALBEREN.Globalization.MessageFactory.GetString("Inform_ClearLock2");

                DialogResult dliog = MessageBox.Show(infoStr, ZALBEREN.Globalization.MessageFactory.GetString("Prompt_ClearLocks"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);

                if (dliog != DialogResult.Yes)
                {
                    return;
                }
                List<string[]> slotlist = new List<string[]>();

                foreach (Infragistics.Win.UltraWinListView.UltraListViewItem item in lvDocStats.SelectedItems)
                {
                    int docid = 0;
                    Slot slot = null;
                    // Rows whose text does not parse as a DocId, or whose DocId is no longer in
                    // m_slots, are skipped.
                    if (int.TryParse(item.Text.ToString(), out docid))
                    {
                        slot = LocateSlot(docid);
                        if (slot != null)
                        {
                            if ((slot.Status == "CL" || (forceclear && slot.Status == "PL")))
                            {
                                // Each request pair is sent as [DocId, Value].
                                string[] aryinfo = new string[2];
                                aryinfo[0] = slot.DocId.ToString();
                                aryinfo[1] = slot.Value.ToString();
                                slotlist.Add(aryinfo);
                            }
                        }
                    }
                }
                // If no selected slot qualifies, no server call is made.
                if (slotlist.Count > 0)
                {
                    string errmsg = "";
                    WaitCursorEnabled(true);
                    bool succcess = DbCapCommon.ClientIf.TryClearLocks(m_remoteclient, slotlist, ref errmsg);
                    WaitCursorEnabled(false);
                    if (!succcess)
                    {
                        ErrorAlert(ZALBEREN.Globalization.MessageFactory.GetString("Prompt_ClearLocks"), errmsg);
                    }
                }
                // Once the user confirms, the list is refetched whether the clear succeeded,
                // failed or was never sent.
                RefreshSlots();
            }
        }


        private void frmQueueLockMaint_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The first fetch runs on Shown rather than in the constructor, so RemoteClient and
        /// ServerVersion can be assigned after construction.
        /// </summary>
        private void frmQueueLockMaint_Shown(object sender, EventArgs e)
        {
            RefreshSlots();
        }

        /// <summary>
        /// Menu, toolbar and context-menu tools with different keys share one action each. Keys not
        /// listed here are ignored.
        /// </summary>
        private void toolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "mniSelectAll":
                case "tbiSelectAll":
                    SelectAllSlots();
                    break;

                case "mniNoneSelect":
                case "tbiNoneSelect":
                    SelectNoneSlots();
                    break;

                case "mniRefresh":
                case "tbiRefresh":
                    RefreshSlots();
                    break;

                case "mniClearLocks":
                case "tbiClearLocks":
                case "cmiClearLocks":
                    ClearLocks();
                    break;
            }

        }




        /// <summary>
        /// A right-click on a list row opens the context menu, and clicks on empty space are
        /// ignored. The menu's Clear Locks acts on the current selection; this handler does not
        /// select the row under the mouse.
        /// </summary>
        private void lvDocStats_MouseDown(object sender, MouseEventArgs e)
        {
            Infragistics.Win.UIElement element = lvDocStats.UIElement.ElementFromPoint(new System.Drawing.Point(e.X, e.Y));
            if (element == null)
                return;


            Infragistics.Win.UltraWinListView.UltraListViewItem row = element.GetContext(typeof(Infragistics.Win.UltraWinListView.UltraListViewItem)) as Infragistics.Win.UltraWinListView.UltraListViewItem;
            if (row == null)
                return;

            Infragistics.Win.UltraWinToolbars.UltraToolbarsManager mgr = toolbarsManager;

            if (e.Button == MouseButtons.Right)
            {

                mgr.ShowPopup("contextMenu");
                
            }

        }

  
    }

}
