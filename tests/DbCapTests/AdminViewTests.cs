/*
 * Each test drives a real administration window against the shared capture-server fixture, opened
 * past the licence check, and acts on it through reflection. It clicks toolbar tools, raises key
 * presses, sets the tree's active node, and reads the grid back as comma-joined DocId and
 * column-name strings. After every action the helpers pump messages so the window's handlers run
 * before anything is asserted. Tests that change a registry setting read the old value first and
 * write it back in a finally block, so later tests and later starts see it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DbCapServer;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using V1Registry;
using Xunit;

namespace DbCapTests
{
    /// <summary>
    /// The queue view: tree, grid, profile choice, view menu, refresh, selection and the menus of
    /// each access level, begun behind the licence check.
    /// </summary>
    [Collection("Windows")]
    public class AdminViewTests
    {
        /// <summary>
        /// Registry key whose queueupdate value the refresh test reads, checks after the Properties
        /// dialog and restores.
        /// </summary>
        private const string SETTINGS = "HKEY_CURRENT_USER\\Software\\Version One\\DbCaptureAdmin\\Settings";
        private ServerFixture m_server;

        /// <summary>
        /// xUnit builds a new instance for every test, so the fixture is reset before each one and
        /// documents moved by an earlier test start back in their queues.
        /// </summary>
        public AdminViewTests(ServerFixture server)
        {
            m_server = server;
            m_server.Reset();
        }

        private AdminWindow Open(string user, params string[] args)
        {
            // False holds back the window's start-up timer, so OpenSession alone runs the session
            // steps. The password equals the user name, and extra arguments follow, e.g.
            // Open("root", "-r", "INVOICES") passes -u root -p root -r INVOICES.
            AdminWindow w = new AdminWindow(false, new[] { "-u", user, "-p", user }.Concat(args).ToArray());
            // Allowed states "4,5" are set before connecting, as the window would read them before
            // logon.
            w.OpenSession(m_server.Port, "4,5");
            return w;
        }

        private static UltraToolbarsManager Tools(AdminWindow w)
        {
            return w.Field<UltraToolbarsManager>("toolbarsManager");
        }

        /// <summary>A click on the tool, as its menu item or toolbar button makes it.</summary>
        private static void Click(AdminWindow w, string key)
        {
            UltraToolbarsManager tools = Tools(w);
            // Calling the manager's non-public Click with the tool raises the same tool-click
            // handling as a menu item or button press, with no menu open. The 50 ms pump lets the
            // handler and any grid refresh finish.
            typeof(UltraToolbarsManager).GetMethod("Click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(tools, new object[] { tools.Tools[key] });
            w.Pump(50);
        }

        /// <summary>A key pressed in the window.</summary>
        private static void Press(AdminWindow w, Keys keys)
        {
            // OnKeyDown is raised on the form itself, so the window's shortcut handling runs
            // without keyboard focus or real input.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(w.Form, new object[] { new KeyEventArgs(keys) });
            w.Pump(50);
        }

        private static UltraTreeNode Node(AdminWindow w, string key)
        {
            // Only the root's children and grandchildren are searched. A missing key gives null,
            // which the tests use to check that a node is absent.
            UltraTreeNodesCollection top = w.Field<UltraTree>("tvQueue").Nodes["ROOT"].Nodes;
            return top.Concat(top.SelectMany(n => n.Nodes)).FirstOrDefault(n => n.Name == key);
        }

        private static void SelectNode(AdminWindow w, string key)
        {
            // A key that matches no node sets the active node to null.
            w.Field<UltraTree>("tvQueue").ActiveNode = Node(w, key);
            w.Pump(50);
        }

        private static string Rows(AdminWindow w)
        {
            // DocIds in grid order, e.g. "1001,1002,1003", so one string comparison checks both
            // content and order.
            return string.Join(",", ((DataGridView)w.Grid).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["DocId"].Value));
        }

        private static string Columns(AdminWindow w)
        {
            // Hidden columns are skipped, and the order is the on-screen display order rather than
            // collection order.
            return string.Join(",", ((DataGridView)w.Grid).Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.Name));
        }

        private static Color StatusColour(AdminWindow w, int docid)
        {
            // First throws when the DocId is not in the grid, so a missing row fails the test
            // here.
            DataGridViewRow row = ((DataGridView)w.Grid).Rows.Cast<DataGridViewRow>().First(r => (int)r.Cells["DocId"].Value == docid);
            return row.Cells["Status"].Style.ForeColor;
        }

        private static void SelectRows(AdminWindow w, params int[] docids)
        {
            // Selection is cleared through the window first. With no DocIds given, no row is left
            // selected.
            w.Call("SelectNone");
            foreach (DataGridViewRow row in ((DataGridView)w.Grid).Rows)
                row.Selected = docids.Contains((int)row.Cells["DocId"].Value);
        }

        private static int SelectedCount(AdminWindow w)
        {
            return ((DataGridView)w.Grid).SelectedRows.Count;
        }

        /// <summary>
        /// Job 1: fixed and profile state nodes, bold when they hold documents; a node fills the
        /// grid, warnings orange, errors and holds red; template columns from server version 108.
        /// </summary>
        [Theory]
        [InlineData(111)]
        [InlineData(107)]
        public void TreeNodesFillTheGridWithColouredStatus(int version)
        {
            // The static version is set before the window connects. Here 111 and 107 lie either
            // side of 108, where the template columns appear.
            CaptureData.Version = version;
            using (AdminWindow w = Open("root", "-r", "INVOICES"))
            {
                // TBC4 holds 1010 and is bold, while TBC5 holds nothing and is not.
                Assert.Equal(DefaultableBoolean.True, Node(w, "TBC4").Override.NodeAppearance.FontData.Bold);
                Assert.Equal(DefaultableBoolean.False, Node(w, "TBC5").Override.NodeAppearance.FontData.Bold);
                Assert.Equal(DefaultableBoolean.True, Node(w, "EXPORTED").Override.NodeAppearance.FontData.Bold);
                SelectNode(w, "TO_BE_CHECKED");
                // 1010 is missing from this list because it sits in the TBC4 queue, which is
                // checked further on.
                Assert.Equal("1001,1002,1003,1012,1014,1016,1017,1018", Rows(w));
                Assert.Equal(Color.Empty, StatusColour(w, 1001));
                Assert.Equal(Color.Orange, StatusColour(w, 1002));
                Assert.Equal(Color.Red, StatusColour(w, 1003));
                // The three template columns fall between Pages and the profile's own fields only
                // from version 108.
                Assert.Equal((version >= 108 ? "DocId,Status,Pages,Primary_Template_Refs,Secondary_Template_Refs,Template_Type_Descriptions,"
                    : "DocId,Status,Pages,") + "Invoice number,Invoice date,Amount,Supplier", Columns(w));
                SelectNode(w, "ON_HOLD");
                Assert.Equal("1004,1006,1007", Rows(w));
                Assert.Equal(Color.Red, StatusColour(w, 1004));
                SelectNode(w, "TBC4");
                Assert.Equal("1010", Rows(w));
            }
        }

        /// <summary>
        /// Job 2: another profile reloads tree and columns and is the one taken at the next start.
        /// </summary>
        [Fact]
        public void ProfileChoiceReloadsAndIsKeptForTheNextStart()
        {
            const string PROFILEKEY = "HKEY_CURRENT_USER\\Software\\ElviRa\\DbCaptureAdmin\\Settings";
            // The old profile value is kept so the finally block can put it back.
            string saved = RegEdit.GetSetting(PROFILEKEY, "profile", "");
            try
            {
                using (AdminWindow w = Open("root", "-r", "INVOICES"))
                {
                    SelectNode(w, "TO_BE_CHECKED");
                    ((ComboBoxTool)Tools(w).Tools["tbcbProfiles"]).SelectedIndex = 1;
                    w.Pump(50);
                    Assert.Equal("ORDERS", w.Field<string>("m_profileName"));
                    Assert.Null(Node(w, "TBC4"));
                    Assert.Equal("To Be Checked (3)", Node(w, "TO_BE_CHECKED").Text);
                    Assert.Equal("2001,2002,2008", Rows(w));
                    Assert.EndsWith("Order number,Order date,Quantity,Customer", Columns(w));
                }
                // No -r argument, so the profile can only come from the choice saved by the first
                // window.
                using (AdminWindow w = Open("root"))
                {
                    Assert.Equal("ORDERS", w.Field<string>("m_profileName"));
                    Assert.Equal("Purchase orders", ((ComboBoxTool)Tools(w).Tools["tbcbProfiles"]).Text);
                }
            }
            finally
            {
                RegEdit.SaveSetting(PROFILEKEY, "profile", saved);
            }
        }

        /// <summary>
        /// Job 3: hidden fields add the profile's hidden column; all documents shows every state
        /// under the fixed nodes with the queue name column, and both go back.
        /// </summary>
        [Fact]
        public void ViewMenuShowsHiddenFieldsAndAllDocuments()
        {
            using (AdminWindow w = Open("root", "-r", "INVOICES"))
            {
                SelectNode(w, "TO_BE_CHECKED");
                Click(w, "mniShowHiddenFields");
                Assert.EndsWith("Supplier,Batch reference", Columns(w));
                Click(w, "mniShowHiddenFields");
                Assert.EndsWith("Supplier", Columns(w));

                // Ctrl+Shift+V turns on all documents. The count becomes 9 because 1010 from TBC4
                // joins the eight, and its row, index 3, names its queue.
                Press(w, Keys.Control | Keys.Shift | Keys.V);
                Assert.Null(Node(w, "TBC4"));
                Assert.Equal("To Be Checked (9)", Node(w, "TO_BE_CHECKED").Text);
                Assert.Equal("1001,1002,1003,1010,1012,1014,1016,1017,1018", Rows(w));
                Assert.StartsWith("QueueName,DocId", Columns(w));
                Assert.Equal("Awaiting approval", ((DataGridView)w.Grid).Rows[3].Cells["QueueName"].Value);
                // The menu item turns the view off again, bringing back TBC4 and the eight-row
                // list without the queue column.
                Click(w, "mniShowAll");
                Assert.NotNull(Node(w, "TBC4"));
                Assert.Equal("1001,1002,1003,1012,1014,1016,1017,1018", Rows(w));
                Assert.StartsWith("DocId", Columns(w));
            }
        }

        /// <summary>
        /// Job 4: menu, toolbar and F5 fetch the queue again; the interval chosen in Properties
        /// starts the timed refresh, and the window is usable again after the dialog.
        /// </summary>
        [Fact]
        public void RefreshByMenuToolbarKeyAndTimer()
        {
            string saved = RegEdit.GetSetting(SETTINGS, "queueupdate", "");
            try
            {
                using (AdminWindow w = Open("root", "-r", "INVOICES"))
                {
                    SelectNode(w, "TO_BE_CHECKED");
                    // The count starts at 8. Each pass moves 1001, then 1002, then 1003 to state
                    // 3, and the pre-decrement expects 7, 6 and 5 after each way of refreshing.
                    int count = 8;
                    foreach (Action refresh in new Action[] { () => Click(w, "mniRefresh"), () => Click(w, "tbiRefresh"), () => Press(w, Keys.F5) })
                    {
                        CaptureData.FindDoc(1001 + 8 - count).State = 3;
                        refresh();
                        Assert.Equal("To Be Checked (" + --count + ")", Node(w, "TO_BE_CHECKED").Text);
                    }

                    // The handler picks the second interval and returns false, so the default
                    // answering still clicks the dialog's accept button and the choice is saved as
                    // 15.
                    w.Answer = dialog =>
                    {
                        ((ComboBox)dialog.Controls.Find("cbUpdateInt", true)[0]).SelectedIndex = 1;
                        return false;
                    };
                    Click(w, "tbiProperties");
                    Assert.Equal("15", RegEdit.GetSetting(SETTINGS, "queueupdate", ""));
                    Assert.True(w.Form.Enabled);
                    Timer timer = w.Field<Timer>("tmqueuerefresh");
                    Assert.True(timer.Enabled);
                    Assert.Equal(15000, timer.Interval);
                    CaptureData.FindDoc(1012).State = 3;
                    // The tick handler is called directly instead of waiting 15 seconds. 1012
                    // leaves, along with 1001 to 1003, so four remain.
                    w.Call("tmqueuerefresh_Tick", timer, EventArgs.Empty);
                    Assert.Equal("To Be Checked (4)", Node(w, "TO_BE_CHECKED").Text);
                    Assert.Equal("1014,1016,1017,1018", Rows(w));
                }
            }
            finally
            {
                RegEdit.SaveSetting(SETTINGS, "queueupdate", saved);
            }
        }

        /// <summary>
        /// Job 5: select all and select none from the menu, the toolbar and their shortcuts.
        /// </summary>
        [Fact]
        public void SelectAllAndNone()
        {
            using (AdminWindow w = Open("root", "-r", "INVOICES"))
            {
                SelectNode(w, "TO_BE_CHECKED");
                // Each pair is select-all then select-none, checked against the eight
                // TO_BE_CHECKED rows.
                foreach (Action[] pair in new[]
                {
                    new Action[] { () => Click(w, "mniSelectAll"), () => Click(w, "btnDeselectAll") },
                    new Action[] { () => Click(w, "tbiSelectAll"), () => Click(w, "tbiSelectNone") },
                    new Action[] { () => Press(w, Keys.Control | Keys.A), () => Press(w, Keys.Control | Keys.Shift | Keys.D) },
                })
                {
                    pair[0]();
                    Assert.Equal(8, SelectedCount(w));
                    pair[1]();
                    Assert.Equal(0, SelectedCount(w));
                    // Select-none must also clear the active row, not just the selection.
                    Assert.Null(w.Grid.ActiveRow);
                }
            }
        }

        /// <summary>
        /// Job 21: only level 5 (administration access) shows the administration items, show all
        /// documents and the exported node; the items are enabled for the selection's states.
        /// </summary>
        [Theory]
        [InlineData("clerk", 1)]
        [InlineData("verifier", 2)]
        [InlineData("operator", 3)]
        [InlineData("supervisor", 4)]
        [InlineData("root", 5)]
        public void MenusFollowTheAccessLevel(string user, int level)
        {
            string[] admin = { "mniAccept", "mniPutOnHold", "mniReinstate", "mniRevalidate", "mniReprocess", "mniReidentify",
                "mniTemplateManager", "mniReprocessFailedEntries", "mniDocumentLockMaintenance", "mniShowAll",
                "cmiAccept", "cmiPutOnHold", "cmiReinstate", "cmiRevalidate", "cmiReprocess", "cmiReidentify", "cmiDelete" };
            using (AdminWindow w = Open(user, "-r", "INVOICES"))
            {
                Assert.Equal(level, w.Field<int>("m_permissions"));
                UltraToolbarsManager tools = Tools(w);
                // Where keeps the array's order, so the result equals the whole list only when
                // every admin item is visible, and is empty when none is.
                Assert.Equal(level == 5 ? admin : new string[0], admin.Where(k => tools.Tools[k].SharedProps.Visible).ToArray());
                // Connection and refresh are visible at every level.
                Assert.True(tools.Tools["mniServerConnection"].SharedProps.Visible && tools.Tools["mniRefresh"].SharedProps.Visible);
                Assert.Equal(level == 5, Node(w, "EXPORTED").Visible);
                // Below level 5 the items are hidden, so their enabled states are not checked.
                if (level < 5) { return; }

                string[] actions = { "Accept", "PutOnHold", "Reinstate", "Revalidate", "Reprocess", "Reidentify" };
                Func<string> enabled = () =>
                {
                    // The dropdown handler sets each item's Enabled from the current selection.
                    // The string names menu actions without their prefix and context items by key.
                    w.Call("toolbarsManager_BeforeToolDropdown", tools, new BeforeToolDropdownEventArgs());
                    return string.Join(",", actions.Where(a => tools.Tools["mni" + a].SharedProps.Enabled)
                        .Concat(new[] { "cmiShowOnHoldReason", "cmiDelete" }.Where(k => tools.Tools[k].SharedProps.Enabled)));
                };
                SelectNode(w, "TO_BE_CHECKED");
                SelectRows(w, 1001);
                Assert.Equal("Accept,PutOnHold,Revalidate,Reprocess,Reidentify,cmiDelete", enabled());
                SelectNode(w, "ON_HOLD");
                SelectRows(w, 1004);
                // 1004 on hold allows Reinstate and the on-hold reason, unlike 1001.
                Assert.Equal("Accept,Reinstate,Revalidate,Reprocess,Reidentify,cmiShowOnHoldReason,cmiDelete", enabled());
                SelectRows(w, 1006);
                // 1006 is also on hold but allows only Reprocess besides the context items.
                Assert.Equal("Reprocess,cmiShowOnHoldReason,cmiDelete", enabled());
                SelectNode(w, "EXPORTED");
                SelectRows(w, 1008);
                Assert.Equal("cmiDelete", enabled());
                // With nothing selected, no item is enabled and the string is empty.
                SelectRows(w);
                Assert.Equal("", enabled());
            }
        }
    }
}
