/*
 * Opens an administration window on the fixture's server, once on the plain path and once on the
 * DbLogin path. It checks the permissions the session got, the queue tree's captions and the rows
 * each top-level state node lists. The tree is read two levels below its ROOT node. Each node
 * selection is followed by a short pump, so the grid has reloaded before its rows are read. The
 * static DbLogin switch is turned back off in a finally block whatever the outcome.
 */
using System.Collections.Generic;
using System.Linq;
using DbCapServer;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace DbCapTests
{
    /// <summary>
    /// What the client shows once a session runs, begun behind the licence check.
    /// </summary>
    [Collection("Windows")]
    public class AdminSessionTests
    {
        private ServerFixture m_server;

        public AdminSessionTests(ServerFixture server)
        {
            m_server = server;
            // xunit builds a new instance for each test, so the server is reset before every test
            // in this class.
            m_server.Reset();
        }

        /// <summary>
        /// Takes each top-level state caption and, indented by two spaces, the captions of its
        /// children, joined by newlines; deeper levels are not read. Example: 'On Hold (3)' holding
        /// 'Approval on hold (1)' gives 'On Hold (3)\n  Approval on hold (1)'.
        /// </summary>
        private static string Captions(UltraTree tree)
        {
            List<string> captions = new List<string>();
            foreach (UltraTreeNode node in tree.Nodes["ROOT"].Nodes)
            {
                captions.Add(node.Text);
                foreach (UltraTreeNode child in node.Nodes) { captions.Add("  " + child.Text); }
            }
            return string.Join("\n", captions);
        }

        private static string Rows(AdminWindow w)
        {
            // Joins the DocId cell of every row in grid order; rows 1004, 1006 and 1007 give
            // '1004,1006,1007'.
            return string.Join(",", w.Grid.Rows.Cast<Infragistics.Win.UltraWinGrid.UltraGridRow>().Select(r => r.Cells["DocId"].Value));
        }

        private static void SelectNode(AdminWindow w, string key)
        {
            UltraTree tree = w.Field<UltraTree>("tvQueue");
            // Only direct children of ROOT are found by key here, so a sub-state node cannot be
            // selected this way.
            tree.ActiveNode = tree.Nodes["ROOT"].Nodes[key];
            // The pump lets the grid reload for the new active node before its rows are read.
            w.Pump(50);
        }

        /// <summary>
        /// Plain path with a server login and the queue from the server, and DbLogin path with a
        /// logon token and the queue from the database.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SessionShowsTheQueueTreeAndGrid(bool dblogin)
        {
            // The server's data source and the client's login path are switched together, so each
            // run checks one path end to end.
            CaptureData.UseDbase = dblogin;
            AdminWindow.UseDbLogin(dblogin);
            try
            {
                using (AdminWindow w = new AdminWindow(false, "-u", "root", "-p", "root", "-r", "INVOICES"))
                {
                    w.Password = "rootpass";
                    w.OpenSession(m_server.Port, "4,5");
                    // m_usedbase follows the DbLogin switch, while the permission value 5 is
                    // expected on both paths.
                    Assert.Equal(dblogin, w.Field<bool>("m_usedbase"));
                    Assert.Equal(5, w.Field<int>("m_permissions"));
                    Assert.Equal("To Be Checked (8)\n  Awaiting approval (1)\n  Awaiting payment query\n"
                        + "On Hold (3)\n  Approval on hold (1)\n  Payment query on hold\n"
                        + "Being Processed (1)\nTo Be Exported (2)\nExported (2)", Captions(w.Field<UltraTree>("tvQueue")));
                    SelectNode(w, "TO_BE_CHECKED");
                    Assert.Equal("1001,1002,1003,1012,1014,1016,1017,1018", Rows(w));
                    SelectNode(w, "ON_HOLD");
                    Assert.Equal("1004,1006,1007", Rows(w));
                    SelectNode(w, "EXPORTED");
                    Assert.Equal("1008,1015", Rows(w));
                    // The DbLogin path leaves exactly one entry in Seen and the plain path none.
                    Assert.Equal(dblogin ? 1 : 0, w.Seen.Count);
                }
            }
            finally
            {
                // UseDbLogin is static, so it is switched off even when an assertion above fails.
                AdminWindow.UseDbLogin(false);
            }
        }
    }
}
