using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DbCapAdmin;
using DbCapServer;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace DbCapTests
{
    /// <summary>
    /// The actions on the selected documents, each through the window's own tool click, shortcut
    /// or drop, then seen on the queue read that follows. Below server version 104 a bulk action
    /// is one server call for the whole selection, from 104 one call per document (the older
    /// call forms below 107), and the file queue path is taken below 104.
    /// </summary>
    [Collection("Windows")]
    public class AdminActionTests : IDisposable
    {
        private ServerFixture m_server;

        public AdminActionTests(ServerFixture server)
        {
            m_server = server;
            m_server.Reset();
            AdminWindow.UseDbLogin(false);
        }

        public void Dispose()
        {
            m_server.Reset();
        }

        #region Helpers
        /// <summary>
        /// A session on INVOICES with the server reporting version; progress windows run to the
        /// end unless a test answers them.
        /// </summary>
        private AdminWindow Open(int version, string user = "root")
        {
            CaptureData.Version = version;
            AdminWindow w = new AdminWindow(false, "-u", user, "-p", user, "-r", "INVOICES");
            w.Answer = d => d is frmProgress;
            try { w.OpenSession(m_server.Port, "4,5"); }
            catch (Exception) { w.Dispose(); throw; }
            return w;
        }

        private static UltraTreeNode Node(AdminWindow w, string key)
        {
            UltraTreeNode root = w.Field<UltraTree>("tvQueue").Nodes["ROOT"];
            return root.Nodes.Concat(root.Nodes.SelectMany(n => n.Nodes)).First(n => n.Tag.ToString() == key);
        }

        private static void Show(AdminWindow w, string key)
        {
            w.Field<UltraTree>("tvQueue").ActiveNode = Node(w, key);
            w.Pump(50);
        }

        private static string Rows(AdminWindow w)
        {
            return string.Join(",", w.Grid.Rows.Select(r => r.Cells["DocId"].Value));
        }

        private static void Select(AdminWindow w, params int[] docids)
        {
            w.Grid.Selected.Rows.Clear();
            w.Grid.Selected.Rows.AddRange(w.Grid.Rows.Where(r => docids.Contains(int.Parse(r.Cells["DocId"].Value.ToString()))).ToArray());
        }

        /// <summary>
        /// A click on the tool, as its menu item raises it.
        /// </summary>
        private static void Tool(AdminWindow w, string key)
        {
            UltraToolbarsManager tm = w.Field<UltraToolbarsManager>("toolbarsManager");
            typeof(UltraToolbarsManager).GetMethod("Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tm, new object[] { tm.Tools[key] });
            w.Pump(50);
        }

        /// <summary>
        /// A key pressed in the window, as the toolbars manager takes it for the tools' shortcuts.
        /// </summary>
        private static void Key(AdminWindow w, Keys keys)
        {
            UltraToolbarsManager tm = w.Field<UltraToolbarsManager>("toolbarsManager");
            typeof(UltraToolbarsManager).GetMethod("OnFormKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tm, new object[] { w.Form, new KeyEventArgs(keys) });
            w.Pump(50);
        }

        /// <summary>
        /// The selected rows dropped on the node, at its place on the screen.
        /// </summary>
        private static void Drop(AdminWindow w, string key)
        {
            UltraTree tree = w.Field<UltraTree>("tvQueue");
            Rectangle b = Node(w, key).Bounds;
            Point p = tree.PointToScreen(new Point(b.X + b.Width / 2, b.Y + b.Height / 2));
            w.Call("tvQueue_DragDrop", tree, new DragEventArgs(null, 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move));
            w.Pump(50);
        }

        /// <summary>
        /// Presses the dialog's button with that text; false when it has none.
        /// </summary>
        private static bool Press(Form dialog, string text)
        {
            Button button = Buttons(dialog).FirstOrDefault(b => b.Text.Replace("&", "") == text);
            if (button == null) { return false; }
            button.PerformClick();
            return true;
        }

        private static System.Collections.Generic.IEnumerable<Button> Buttons(Control c)
        {
            return c.Controls.OfType<Button>().Concat(c.Controls.Cast<Control>().SelectMany(Buttons));
        }

        /// <summary>
        /// Answers the reason dialog: the reason at index when the profile's reasons are offered,
        /// else the typed text; offered gets the reasons listed.
        /// </summary>
        private static Func<Form, bool> Reason(int index, string typed, Action<string> offered)
        {
            return d =>
            {
                ComboBox cb = d.Controls.Find("cbReason", true).FirstOrDefault() as ComboBox;
                if (cb == null) { return d is frmProgress; }
                offered(string.Join(",", cb.Items.Cast<string>()));
                if (cb.Items.Count > 0) { cb.SelectedIndex = index; } else { cb.Text = typed; }
                return false;
            };
        }

        /// <summary>
        /// The server's queue held busy for a while, as a slow server is, from another thread.
        /// </summary>
        private static void HoldServer(int milliseconds)
        {
            ManualResetEvent held = new ManualResetEvent(false);
            new Thread(() => { lock (CaptureData.Sync) { held.Set(); Thread.Sleep(milliseconds); } }).Start();
            held.WaitOne();
        }
        #endregion

        /// <summary>
        /// One document, then "Accept all 'OK' in list" by Ctrl+Shift+K (rows not red-marked; the
        /// locked one reported), then two on a slow server whose progress window is cancelled after
        /// the first: below 104 one call takes both and there is no progress window.
        /// </summary>
        [Theory]
        [InlineData(103)]
        [InlineData(105)]
        [InlineData(111)]
        public void AcceptMovesDocumentsToBeExported(int version)
        {
            using (AdminWindow w = Open(version))
            {
                Show(w, "TO_BE_CHECKED");
                Select(w, 1002);
                Tool(w, "mniAccept");
                Assert.Equal("1001,1003,1012,1014,1016,1017,1018", Rows(w));
                Assert.Equal("To Be Exported (3)", Node(w, "TO_BE_EXPORTED").Text);

                Key(w, Keys.Control | Keys.Shift | Keys.K);
                Assert.Equal("1003,1012,1014,1018", Rows(w));
                Assert.Contains(w.Seen, s => s.StartsWith("Accept|1014: "));

                w.Answer = null;
                Select(w, 1012, 1018);
                HoldServer(400);
                Tool(w, "mniAccept");
                Assert.Equal(version < 104 ? 2 : 3, Rows(w).Split(',').Length);
                Assert.Equal(version >= 104, w.Seen.Contains("Accept|frmProgress"));
                Show(w, "TO_BE_EXPORTED");
                Assert.Equal(version < 104 ? 8 : 7, w.Grid.Rows.Count);
            }
        }

        /// <summary>
        /// Put on hold: cancel sends nothing; the reason is one of the profile's (the server sends
        /// them from 109; below, typed); the reason is shown; reinstate brings them back.
        /// </summary>
        [Theory]
        [InlineData(103)]
        [InlineData(105)]
        [InlineData(111)]
        public void PutOnHoldShowReasonAndReinstate(int version)
        {
            using (AdminWindow w = Open(version))
            {
                Show(w, "TO_BE_CHECKED");
                Select(w, 1016, 1017);
                w.Answer = d => d is frmProgress || Press(d, "Cancel");
                Tool(w, "mniPutOnHold");
                Assert.Equal("On Hold (3)", Node(w, "ON_HOLD").Text);

                string offered = null;
                w.Answer = Reason(1, "Typed reason", s => offered = s);
                Tool(w, "mniPutOnHold");
                Assert.Equal(version >= 109 ? "Supplier query,Missing purchase order,Illegible scan" : "", offered);
                Assert.Equal("On Hold (5)", Node(w, "ON_HOLD").Text);
                Show(w, "ON_HOLD");
                Assert.Equal("1004,1006,1007,1016,1017", Rows(w));

                Select(w, 1016);
                Tool(w, "cmiShowOnHoldReason");
                Assert.Contains("On-Hold Reason|\"" + (version >= 109 ? "Missing purchase order" : "Typed reason") + "\"", w.Seen);

                Select(w, 1016, 1017);
                Tool(w, "mniReinstate");
                Assert.Equal("1004,1006,1007", Rows(w));
                Assert.Equal("To Be Checked (8)", Node(w, "TO_BE_CHECKED").Text);
            }
        }

        /// <summary>
        /// Revalidating clears the warning of a document whose values were completed, and keeps
        /// the warning of one still missing a value.
        /// </summary>
        [Theory]
        [InlineData(103)]
        [InlineData(105)]
        [InlineData(111)]
        public void RevalidateRechecksTheData(int version)
        {
            using (AdminWindow w = Open(version))
            {
                Show(w, "TO_BE_CHECKED");
                Select(w, 1002, 1018);
                Tool(w, "mniRevalidate");
                Func<int, string> status = id => w.Grid.Rows.First(r => r.Cells["DocId"].Value.ToString() == id + "").Cells["Status"].Value.ToString();
                Assert.Equal("OK", status(1018));
                Assert.StartsWith("Warning:", status(1002));
            }
        }

        /// <summary>
        /// Re-identify and extract; reprocess asks first, and only Yes sends it.
        /// </summary>
        [Fact]
        public void ReidentifyAndReprocess()
        {
            using (AdminWindow w = Open(111))
            {
                Show(w, "TO_BE_CHECKED");
                Select(w, 1012);
                Tool(w, "mniReidentify");
                Assert.Equal("1", CaptureData.FindDoc(1012).Get("extracted"));

                Select(w, 1012, 1018);
                w.Answer = d => Press(d, "No");
                Tool(w, "mniReprocess");
                Assert.Equal("Being Processed (1)", Node(w, "BEING_PROCESSED").Text);
                w.Answer = null;
                Tool(w, "mniReprocess");
                Assert.Equal("1001,1002,1003,1014,1016,1017", Rows(w));
                Show(w, "BEING_PROCESSED");
                Assert.Equal("1005,1012,1018", Rows(w));
            }
        }

        /// <summary>
        /// Delete with one of the profile's delete reasons (typed below 109).
        /// </summary>
        [Theory]
        [InlineData(103)]
        [InlineData(105)]
        [InlineData(111)]
        public void DeleteWithAReason(int version)
        {
            using (AdminWindow w = Open(version))
            {
                Show(w, "TO_BE_CHECKED");
                Select(w, 1012, 1018);
                string offered = null;
                w.Answer = Reason(1, "Blank page", s => offered = s);
                Tool(w, "cmiDelete");
                Assert.Equal(version >= 109 ? "Duplicate document,Not an invoice,Scanned in error" : "", offered);
                Assert.Equal("1001,1002,1003,1014,1016,1017", Rows(w));
                string reason = version >= 109 ? "Not an invoice" : "Blank page";
                Assert.Equal(new[] { "1012: " + reason, "1018: " + reason }, CaptureData.DeleteLog.OrderBy(s => s));

                // From 111 a document changed on the server is refused; the locked one before it
                // stays in the list.
                if (version >= 111)
                {
                    CaptureData.FindDoc(1016).State = 3;
                    Select(w, 1014, 1016);
                    Tool(w, "cmiDelete");
                    Assert.StartsWith("Delete|1014: ", w.Seen.Last());
                    Assert.EndsWith("\r\n1016: Request rejected. Document has already been processed.", w.Seen.Last());
                }
            }
        }

        /// <summary>
        /// Rows dropped on a state node of their branch change state after Yes; a drop on the
        /// other branch does nothing; a user without the change-state right cannot drag.
        /// </summary>
        [Fact]
        public void DragRowsOntoAStateNode()
        {
            using (AdminWindow w = Open(111))
            {
                Assert.True((bool)w.Call("AdminChangeDbcStateAllowedInAccessLevel"));
                Show(w, "TO_BE_CHECKED");
                Select(w, 1016, 1018);
                Drop(w, "TBC4");
                Assert.Equal("1010,1016,1018", Rows(w));
                Assert.Equal("Awaiting approval (3)", Node(w, "TBC4").Text);
                Assert.Equal("To Be Checked (6)", Node(w, "TO_BE_CHECKED").Text);

                int seen = w.Seen.Count;
                Drop(w, "ON_HOLD");
                Assert.Equal(seen, w.Seen.Count);

                Show(w, "ON_HOLD");
                Select(w, 1004);
                w.Answer = d => Press(d, "No");
                Drop(w, "ONHOLD4");
                Assert.Equal("Approval on hold (1)", Node(w, "ONHOLD4").Text);
                w.Answer = null;
                Drop(w, "ONHOLD4");
                Assert.Equal("1004,1011", Rows(w));
                Assert.Contains("Change Document State|", w.Seen.Last());
            }
            using (AdminWindow w = Open(111, "operator"))
            {
                Assert.False((bool)w.Call("AdminChangeDbcStateAllowedInAccessLevel"));
            }
        }

        /// <summary>
        /// Ctrl+F12: failed documents (being processed and rejected) go back to being processed,
        /// on the file queue (below 104) and on the database queue.
        /// </summary>
        [Theory]
        [InlineData(103)]
        [InlineData(111)]
        public void ReprocessFailedEntries(int version)
        {
            using (AdminWindow w = Open(version))
            {
                Key(w, Keys.Control | Keys.F12);
                Assert.Equal("On Hold (1)", Node(w, "ON_HOLD").Text);
                Show(w, "BEING_PROCESSED");
                Assert.Equal("1005,1006,1007", Rows(w));
            }
        }
    }
}
