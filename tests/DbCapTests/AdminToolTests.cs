/*
 * Opens sessions on the fixture's server and drives the main window's tools by invoking the
 * toolbars manager's non-public Click with the tool. Results are read through the window's Answer
 * callback, the registry, /proc and the grid's layout file. A dialog that must be worked while it
 * is open gets its steps queued with BeginInvoke, so they run in its own message loop, and the
 * callback returns true for it; the other callbacks only read and return false. Registry values
 * and the layout file a test changes are saved first, then restored or deleted in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DbCapAdmin;
using DbCapServer;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Microsoft.Win32;
using Xunit;

namespace DbCapTests
{
    /// <summary>
    /// The tools, help and layout jobs of the client, begun behind the licence check: lock
    /// maintenance, viewing documents in the capture client, properties, about, session and server
    /// details, template manager, tree and column menus, and what a restart keeps.
    /// </summary>
    [Collection("Windows")]
    public class AdminToolTests
    {
        /// <summary>
        /// The capture client's machine-wide settings key; its ExePath value names the executable
        /// that the view tools start.
        /// </summary>
        private const string DbCaptureSettings = @"HKEY_LOCAL_MACHINE\SOFTWARE\Version One\DbCapture\Settings";
        private ServerFixture m_server;

        public AdminToolTests(ServerFixture server)
        {
            m_server = server;
            m_server.Reset();
            AdminWindow.UseDbLogin(false);
        }

        /// <summary>
        /// The window is disposed if opening the session throws, so a failed start leaves no open
        /// form behind.
        /// </summary>
        private AdminWindow Open()
        {
            AdminWindow w = new AdminWindow(false, "-u", "root", "-p", "root", "-r", "INVOICES");
            try { w.OpenSession(m_server.Port, "4,5"); }
            catch (Exception) { w.Dispose(); throw; }
            return w;
        }

        /// <summary>As the menu, toolbar or shortcut does: the manager raises ToolClick for the tool.</summary>
        private static void Click(Form form, string key)
        {
            // This works on any form with a toolbarsManager field, so it drives the lock
            // maintenance dialog as well as the main window; no pump follows the click.
            UltraToolbarsManager tools = (UltraToolbarsManager)form.GetType()
                .GetField("toolbarsManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            typeof(UltraToolbarsManager).GetMethod("Click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(tools, new object[] { tools.Tools[key] });
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Single throws unless exactly one control with that name exists anywhere under the
            // form, so a renamed or duplicated control fails the test.
            return (T)form.Controls.Find(name, true).Single();
        }

        private static void SelectRow(AdminWindow w, string node, int row)
        {
            UltraTree tree = w.Field<UltraTree>("tvQueue");
            // Only top-level state nodes are found by key; the pump lets the grid load that node's
            // rows before a row is picked by index.
            tree.ActiveNode = tree.Nodes["ROOT"].Nodes[node];
            w.Pump(50);
            // Earlier selections are cleared so that the tools act on the one row chosen.
            w.Grid.Selected.Rows.Clear();
            w.Grid.Rows[row].Selected = true;
            w.Grid.ActiveRow = w.Grid.Rows[row];
        }

        /// <summary>
        /// Mono keeps the keyboard state in its X11 keyboard's key table: Shift is held there as a
        /// key press would hold it.
        /// </summary>
        private static void HoldShift(bool held)
        {
            // Both members are reached by reflection on the Windows Forms assembly's X11 driver
            // type; the static Keyboard field is read with a null target.
            object keyboard = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11")
                .GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            byte[] keys = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(keyboard);
            // The table is indexed by the ShiftKey value, and false writes zero so the key reads
            // as released again.
            keys[(int)Keys.ShiftKey] = held ? (byte)0x80 : (byte)0;
        }

        private static string Locks(Form form)
        {
            // Each item becomes its text and its next two sub-items, as in '1009 Background -',
            // joined by commas; an empty list gives an empty string.
            return string.Join(",", Find<ListView>(form, "lvDocStats").Items.Cast<ListViewItem>()
                .Select(i => i.Text + " " + i.SubItems[1].Text + " " + i.SubItems[2].Text));
        }

        /// <summary>
        /// Lock maintenance lists the locked slots (owners from version 110 on), clears the selected
        /// interactive locks, and the background ones only with Shift held.
        /// </summary>
        [Theory]
        [InlineData(111, "1003 Interactive clerk,1009 Background -,1014 Interactive -,2001 Interactive operator")]
        [InlineData(109, "1003 Interactive -,1009 Background -,1014 Interactive -,2001 Interactive -")]
        public void LockMaintenanceListsAndClearsLocks(int version, string listed)
        {
            // This is set before Open so that the session sees this server version.
            CaptureData.Version = version;
            List<string> seen = new List<string>();
            using (AdminWindow w = Open())
            {
                w.Answer = d =>
                {
                    // Only the lock maintenance dialog is driven; any other form gets false.
                    if (!(d is frmQueueLockMaint)) { return false; }
                    // The steps are queued to the dialog's own loop, so they run while it is open
                    // and are done before the assertions that follow Click.
                    d.BeginInvoke(new Action(() =>
                    {
                        seen.Add(Locks(d));
                        Click(d, "tbiSelectAll");
                        // Select all, then the toolbar clear: only the background lock stays,
                        // which is the second entry of listed.
                        Click(d, "tbiClearLocks");
                        seen.Add(Locks(d));
                        Find<ListView>(d, "lvDocStats").Items[0].Selected = true;
                        // The context-menu clear on the selected background item, with Shift not
                        // held, leaves that item in place.
                        Click(d, "cmiClearLocks");
                        seen.Add(Locks(d));
                        Find<ListView>(d, "lvDocStats").Items[0].Selected = true;
                        // With Shift held, the same clear removes the background lock and empties
                        // the list; Shift is released straight after so that later input is not
                        // affected.
                        HoldShift(true);
                        Click(d, "cmiClearLocks");
                        HoldShift(false);
                        seen.Add(Locks(d));
                        d.Close();
                    }));
                    return true;
                };
                Click(w.Form, "mniDocumentLockMaintenance");
                // For 111 the four snapshots are the full list, '1009 Background -' twice, then an
                // empty string.
                Assert.Equal(new[] { listed, listed.Split(',')[1], listed.Split(',')[1], "" }, seen);
                // One 'Clear Document Locks' entry is counted for each of the three clears,
                // including the one that left the lock in place.
                Assert.Equal(3, w.Seen.Count(s => s.StartsWith("Clear Document Locks|")));
            }
        }

        /// <summary>The arguments of the capture client started since the last call, which is ended.</summary>
        private static string ClientArgs()
        {
            // Polls the /proc entries for up to ten seconds, every 100 ms, for a process with an
            // argument ending in DbCapClient.exe.
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < 10000)
            {
                foreach (string dir in Directory.GetDirectories("/proc"))
                {
                    string[] cmd;
                    // cmdline holds the arguments separated by NUL bytes; an entry that cannot be
                    // read, such as one whose process has just ended, is skipped.
                    try { cmd = File.ReadAllText(Path.Combine(dir, "cmdline")).TrimEnd('\0').Split('\0'); }
                    catch (Exception) { continue; }
                    int exe = Array.FindIndex(cmd, a => a.EndsWith("DbCapClient.exe"));
                    if (exe < 0) { continue; }
                    // The client is killed and awaited, so the next call finds only the client
                    // started after it.
                    using (Process p = Process.GetProcessById(int.Parse(Path.GetFileName(dir)))) { p.Kill(); p.WaitForExit(); }
                    // Only the arguments after the executable are returned, joined by spaces; null
                    // means none was found within ten seconds.
                    return string.Join(" ", cmd.Skip(exe + 1));
                }
                System.Threading.Thread.Sleep(100);
            }
            return null;
        }

        /// <summary>
        /// View document, view next document and open next document start the capture client
        /// (ExePath) with the login and the document or profile; a document not unpacked offers
        /// its original media, downloaded and opened (Mono opens no PDF, so: no viewer); a document
        /// changed on the server is refused.
        /// </summary>
        [Fact]
        public void ViewDocumentStartsTheCaptureClient()
        {
            // The old ExePath, or null when there is none, is kept so that the finally block can
            // put it back or remove it.
            object exepath = Registry.GetValue(DbCaptureSettings, "ExePath", null);
            Registry.SetValue(DbCaptureSettings, "ExePath", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DbCapClient.exe"));
            try
            {
                using (AdminWindow w = Open())
                {
                    SelectRow(w, "TO_BE_CHECKED", 0);
                    Click(w.Form, "cmiViewDocument");
                    // Row 0 of To Be Checked is document 1001, so view passes -d1001 after the
                    // login.
                    Assert.Equal("-uroot -proot -d1001", ClientArgs());
                    Click(w.Form, "cmiViewNextDocument");
                    // View next goes on to the following document, 1002.
                    Assert.Equal("-uroot -proot -d1002", ClientArgs());
                    Click(w.Form, "tbiOpenNextDocument");
                    // Open next passes the profile, -rINVOICES, instead of a document.
                    Assert.Equal("-uroot -proot -rINVOICES", ClientArgs());
                    Assert.Empty(w.Seen);

                    // Row 3 starts no client: it yields the two messages below.
                    SelectRow(w, "TO_BE_CHECKED", 3);
                    Click(w.Form, "cmiViewDocument");
                    Assert.Equal(new[] { "View Unpacked Media|Document has not been unpacked, unable to provide data capturing functionality.\nDo you wish to view the original media?",
                        "View Unpacked Media|There is no assosciated viewer available to display unpacked document" }, w.Seen);

                    // With the document's state changed on the server, the view tool refuses
                    // before starting the client, and Seen grows from two entries to three.
                    CaptureData.FindDoc(1001).State = 3;
                    SelectRow(w, "TO_BE_CHECKED", 0);
                    Click(w.Form, "cmiViewDocument");
                    Assert.Equal("|The document status has changed, please refresh the queue before you continue.", w.Seen.Last());
                    Assert.Equal(3, w.Seen.Count);
                }
            }
            finally
            {
                // Puts the old value back, or deletes the value when there was none before.
                if (exepath != null) { Registry.SetValue(DbCaptureSettings, "ExePath", exepath); }
                else { using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Version One\DbCapture\Settings", true)) { key.DeleteValue("ExePath", false); } }
            }
        }

        /// <summary>
        /// Properties saves the update interval and the viewing priority and shows them again; OK
        /// gives the main window back.
        /// </summary>
        [Fact]
        public void PropertiesAreSavedAndReadBack()
        {
            // Per-user settings keys of the administration client and of the capture client.
            const string admin = @"HKEY_CURRENT_USER\Software\Version One\DbCaptureAdmin\Settings";
            const string capture = @"HKEY_CURRENT_USER\Software\Version One\DbCapture\Settings";
            // The old values are read with defaults, so the finally block has something to write
            // back even when they were absent.
            object interval = Registry.GetValue(admin, "queueupdate", "0"), filter = Registry.GetValue(capture, "docfilter", "");
            string shown = null;
            try
            {
                using (AdminWindow w = Open())
                {
                    w.Answer = d =>
                    {
                        if (!(d is frmPropertiesAdmin)) { return false; }
                        d.BeginInvoke(new Action(() =>
                        {
                            // The texts are recorded before the choices change; the second open
                            // overwrites shown, so it ends up holding the values read back after
                            // the save.
                            ComboBox update = Find<ComboBox>(d, "cbUpdateInt"), priority = Find<ComboBox>(d, "cbViewingPriority");
                            shown = update.Text + "|" + priority.Text;
                            // Per the registry asserts below, interval index 4 is saved as 600 and
                            // priority index 3 as 101.
                            update.SelectedIndex = 4;
                            priority.SelectedIndex = 3;
                            ((Button)d.AcceptButton).PerformClick();
                        }));
                        return true;
                    };
                    Click(w.Form, "mniOptions");
                    Assert.Equal("600", Registry.GetValue(admin, "queueupdate", null));
                    Assert.Equal("101", Registry.GetValue(capture, "docfilter", null));
                    // The main window is enabled again once the dialog has been accepted.
                    Assert.True(w.Form.Enabled);
                    Click(w.Form, "tbiProperties");
                    Assert.Equal("10 min|Errors, Warnings only", shown);
                }
            }
            finally
            {
                // A null from GetValue is replaced by the default, since SetValue cannot store
                // null.
                Registry.SetValue(admin, "queueupdate", interval ?? "0");
                Registry.SetValue(capture, "docfilter", filter ?? "");
            }
        }

        /// <summary>
        /// About shows the licence (refused here, so its fields are empty) and the server's
        /// components; session properties and the read-only server details show the connection;
        /// Help hands the help file to Help.ShowHelp, which shows nothing under Mono.
        /// </summary>
        [Fact]
        public void AboutSessionServerAndHelp()
        {
            using (AdminWindow w = Open())
            {
                string about = null, server = null;
                w.Answer = d =>
                {
                    if (d is frmAboutBoxAdmin) { about = Find<TextBox>(d, "txtDescription").Text; }
                    if (d is frmInput)
                    {
                        Control name = Find<Control>(d, "txtServer");
                        // Records server:port, whether the server name can be edited and whether
                        // Cancel is visible; the read-only view is expected to give False for
                        // both.
                        server = name.Text + ":" + Find<Control>(d, "txtPort").Text + " " + name.Enabled + " " + Find<Control>(d, "btnCancel").Visible;
                    }
                    return false;
                };
                Click(w.Form, "mniAbout");
                Assert.StartsWith("Licence number , licensed to .\r\nOCR functionality is not licensed.\r\n"
                    + "Line level functionality is not licensed.\r\n\r\nServer components:\r\nDbCapServer ", about);
                Click(w.Form, "mnihelpSessionProperties");
                // Session details are recorded as a message that carries the fixture's port.
                Assert.Equal("Session Details|User:-root\r\n-\r\nProfile:-INVOICES\r\nServer:-localhost:" + m_server.Port, w.Seen.Last());
                Click(w.Form, "mniServerConnection");
                Assert.Equal("localhost:" + m_server.Port + " False False", server);
                Assert.True(w.Form.Enabled);
                Click(w.Form, "mniHelp");
                Assert.Equal(3, w.Seen.Count);
            }
        }

        /// <summary>The template manager shows the profile and its extraction type from server 107 on.</summary>
        [Theory]
        [InlineData(111, "Template manager - root|frmdbctQuery|Profile: Supplier invoices (INVOICES)|Template extraction type: 1")]
        [InlineData(106, "Template Manager|DbCapComms server version does not support functionality.")]
        public void TemplateManagerShowsTheExtractionType(int version, string expected)
        {
            // This is set before Open; at 106 the tool shows its unsupported message instead of
            // the query dialog.
            CaptureData.Version = version;
            using (AdminWindow w = Open())
            {
                string shown = "";
                w.Answer = d =>
                {
                    if (d is DbCapAdmin.TemplateManager.frmdbctQuery)
                    {
                        // shown stays empty unless the query dialog opens, so at 106 the expected
                        // text is the message alone.
                        shown = "|" + Find<Label>(d, "lblProfile").Text + "|" + Find<Label>(d, "lblExtractType").Text;
                    }
                    return false;
                };
                Click(w.Form, "mniTemplateManager");
                // The longer pump gives the tool time to show its dialog or message before Seen is
                // read.
                w.Pump(300);
                // The Seen entries are joined by '|', then the two labels follow; at 111 this
                // gives the title, the dialog name, the profile and the extraction type.
                Assert.Equal(expected, string.Join("|", w.Seen) + shown);
            }
        }

        private static string States(AdminWindow w)
        {
            UltraTreeNodesCollection nodes = w.Field<UltraTree>("tvQueue").Nodes["ROOT"].Nodes;
            // Lists only the visible sub-states of To Be Checked and On Hold, so empty sub-folders
            // drop out while they are hidden.
            return string.Join(",", nodes["TO_BE_CHECKED"].Nodes.Cast<UltraTreeNode>().Concat(nodes["ON_HOLD"].Nodes.Cast<UltraTreeNode>())
                .Where(n => n.Visible).Select(n => n.Text));
        }

        private static string Columns(AdminWindow w)
        {
            // The visible columns of the first band, by key, in their display order.
            return string.Join(",", w.Grid.DisplayLayout.Bands[0].Columns.Cast<Infragistics.Win.UltraWinGrid.UltraGridColumn>()
                .Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePosition).Select(c => c.Key));
        }

        /// <summary>
        /// The grid keeps its layout in a file named after the entry assembly, which xunit's
        /// AppDomain lacks: the empty program of UltraGridCustomTests, started here, gives it one.
        /// </summary>
        private static string LayoutFile()
        {
            // The empty program runs only while there is no entry assembly; afterwards
            // GetEntryAssembly returns it.
            if (Assembly.GetEntryAssembly() == null)
            {
                AppDomain.CurrentDomain.ExecuteAssembly(((Lazy<string>)typeof(UltraGridCustomTests)
                    .GetField("EmptyProgram", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Value);
            }
            // The file sits under ApplicationData, in a fixed folder and then a folder named after
            // the entry assembly.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ElviRa",
                Assembly.GetEntryAssembly().GetName().Name, "frmMain.gvQueue.xml");
        }

        /// <summary>
        /// The tree menu (Ctrl+Shift+F) hides and shows the empty sub-folders; the column-header
        /// menu puts the columns back in their first order.
        /// </summary>
        [Fact]
        public void EmptySubFoldersAndDefaultColumns()
        {
            // The path is taken first so that the finally block can delete whatever layout the
            // test saved.
            string layout = LayoutFile();
            try
            {
                using (AdminWindow w = Open())
                {
                    Click(w.Form, "cmiShowHideEmptySubFolders");
                    // After the first call only the two sub-folders holding one document each stay
                    // visible; the second call shows all four again.
                    Assert.Equal("Awaiting approval (1),Approval on hold (1)", States(w));
                    Click(w.Form, "cmiShowHideEmptySubFolders");
                    Assert.Equal("Awaiting approval (1),Awaiting payment query,Approval on hold (1),Payment query on hold", States(w));
                    SelectRow(w, "TO_BE_CHECKED", 0);
                    // Moving Pages to the front gives restore an order to undo; afterwards Pages
                    // is back after Status.
                    w.Grid.DisplayLayout.Bands[0].Columns["Pages"].Header.VisiblePosition = 0;
                    Click(w.Form, "mniRestoreDefaultColumns");
                    Assert.Equal("QueueName,DocId,Status,Pages,Primary_Template_Refs,Secondary_Template_Refs,Template_Type_Descriptions,"
                        + "Invoice number,Invoice date,Amount,Supplier", Columns(w));
                }
            }
            finally
            {
                // Deleting the file keeps the changed layout from reaching later tests.
                File.Delete(layout);
            }
        }

        /// <summary>Column order and widths and the window's place and size are kept for the next start.</summary>
        [Fact]
        public void LayoutAndPlacementAreKeptAcrossARestart()
        {
            string layout = LayoutFile();
            // The window placement values under this key are saved first and restored in finally.
            const string placement = @"HKEY_CURRENT_USER\Software\ElviRa\DbCaptureAdmin\MainForm";
            string[] names = { "Left", "Top", "Width", "Height", "State", "TreeWidth" };
            object[] saved = names.Select(n => Registry.GetValue(placement, n, null)).ToArray();
            try
            {
                using (AdminWindow w = Open())
                {
                    SelectRow(w, "TO_BE_CHECKED", 0);
                    // Pages is moved, Status is widened and the window is moved; the second window
                    // expects all three back after this one is disposed.
                    w.Grid.DisplayLayout.Bands[0].Columns["Pages"].Header.VisiblePosition = 1;
                    w.Grid.DisplayLayout.Bands[0].Columns["Status"].Width = 160;
                    w.Form.SetBounds(90, 45, 1000, 600);
                }
                using (AdminWindow w = Open())
                {
                    SelectRow(w, "TO_BE_CHECKED", 0);
                    // The new window reads them back: Pages leads the listed columns, Status is
                    // 160 wide and the bounds are as set.
                    Assert.StartsWith("Pages,DocId,Status,", Columns(w));
                    Assert.Equal(160, w.Grid.DisplayLayout.Bands[0].Columns["Status"].Width);
                    Assert.Equal(new System.Drawing.Rectangle(90, 45, 1000, 600), w.Form.Bounds);
                }
            }
            finally
            {
                File.Delete(layout);
                // Only the values that existed before the test are written back.
                for (int i = 0; i < names.Length; i++) { if (saved[i] != null) { Registry.SetValue(placement, names[i], saved[i]); } }
            }
        }
    }
}
