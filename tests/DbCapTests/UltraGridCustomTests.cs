/*
 * Tests that a column layout saved by one UltraGridCustom is restored into a new grid bound to the
 * same table, and that a DataTable column caption overrides the caption stored in the layout file.
 * Each [Fact] passes a private static method to RunAsProgram, which runs it in a fresh AppDomain
 * where an emitted, empty exe was executed first, so that domain has an entry assembly to name the
 * layout folder after. Failures come back from that domain as exception text. Each test uses its
 * own layout file name, and the file is deleted in a finally block.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ZALBEREN.CustomControls;
using Xunit;

namespace DbCapTests
{
    /// <summary>
    /// UltraGridCustom keeps its column layout in %APPDATA%\ElviRa\(entry assembly)\(LayoutFile)
    /// and loads it when a table is bound. The grids are shown in windows: run under xvfb-run.
    /// </summary>
    public class UltraGridCustomTests
    {
        [Fact]
        public void SavedLayoutComesBackInANewGrid()
        {
            // Static methods are passed, so the delegate carries no instance target into the other
            // AppDomain.
            RunAsProgram(SavedLayoutComesBack);
        }

        [Fact]
        public void CaptionsSetInCodeWinOverTheFile()
        {
            RunAsProgram(CaptionsInCodeWin);
        }

        private static void SavedLayoutComesBack()
        {
            // A GUID-based name keeps runs and leftover files from reading each other's layouts.
            string layoutFile = NewLayoutFile();
            // Two forms, so the second grid is a new control that can only get the changes from
            // the file.
            using (Form first = new Form(), second = new Form())
            {
                try
                {
                    UltraGridCustom grid = ShowGrid(first, Documents("Status"), layoutFile);
                    ColumnsCollection columns = grid.DisplayLayout.Bands[0].Columns;
                    // Width, position and visibility are changed here, and each is checked again
                    // after the reload.
                    columns["DocId"].Width = 150;
                    columns["Pages"].Header.VisiblePosition = 0;
                    columns["QueueName"].Hidden = true;
                    // The file must be written before the second grid is bound, because binding is
                    // when the layout is read.
                    grid.SaveLayout();
                    Assert.True(File.Exists(LayoutPath(layoutFile)));

                    UltraGridCustom copy = ShowGrid(second, Documents("Status"), layoutFile);
                    ColumnsCollection loaded = copy.DisplayLayout.Bands[0].Columns;
                    // The table's order is DocId 0, Status 1, Pages 2, QueueName 3; moving Pages
                    // to position 0 shifts the others to give Pages, DocId, Status, QueueName, and
                    // the hidden QueueName keeps its place.
                    Assert.Equal(new[] { "Pages", "DocId", "Status", "QueueName" },
                        loaded.OrderBy(c => c.Header.VisiblePosition).Select(c => c.Key).ToArray());
                    Assert.Equal(150, loaded["DocId"].Width);
                    Assert.True(loaded["QueueName"].Hidden);
                    Assert.False(loaded["DocId"].Hidden);
                    // Loading a layout must not change the data: both rows of the table are still
                    // shown.
                    Assert.Equal(2, copy.Rows.Count);
                }
                finally
                {
                    File.Delete(LayoutPath(layoutFile));
                }
            }
        }

        private static void CaptionsInCodeWin()
        {
            string layoutFile = NewLayoutFile();
            using (Form first = new Form(), second = new Form())
            {
                try
                {
                    UltraGridCustom grid = ShowGrid(first, Documents("Status"), layoutFile);
                    grid.DisplayLayout.Bands[0].Columns["Status"].Header.Caption = "Saved caption";
                    grid.DisplayLayout.Bands[0].Columns["DocId"].Width = 90;
                    grid.SaveLayout();
                    Assert.Contains("Saved caption", File.ReadAllText(LayoutPath(layoutFile)));

                    // The second table gives Status a different DataColumn caption; the test
                    // expects that caption to win over the saved one, while the saved width of 90
                    // still applies.
                    UltraGridCustom copy = ShowGrid(second, Documents("Document status"), layoutFile);
                    Assert.Equal("Document status", copy.DisplayLayout.Bands[0].Columns["Status"].Header.Caption);
                    Assert.Equal(90, copy.DisplayLayout.Bands[0].Columns["DocId"].Width);
                }
                finally
                {
                    File.Delete(LayoutPath(layoutFile));
                }
            }
        }

        /// <summary>
        /// The column order DocId, Status, Pages, QueueName is what the position assertions are
        /// based on; only the Status caption varies between calls.
        /// </summary>
        private static DataTable Documents(string statusCaption)
        {
            DataTable table = new DataTable("Documents");
            table.Columns.Add("DocId", typeof(int));
            table.Columns.Add("Status", typeof(string)).Caption = statusCaption;
            table.Columns.Add("Pages", typeof(int));
            table.Columns.Add("QueueName", typeof(string));
            table.Rows.Add(1, "OK", 3, "Main");
            table.Rows.Add(2, "Warn: field missing", 1, "Main");
            return table;
        }

        // A grid on a shown form, bound to the table; binding loads the saved layout. Like frmMain's
        // grid, the last column shown takes the rest of the width.
        private static UltraGridCustom ShowGrid(Form form, DataTable table, string layoutFile)
        {
            UltraGridCustom grid = new UltraGridCustom { LayoutFile = layoutFile, Dock = DockStyle.Fill };
            // With ExtendLastColumn the last shown column is stretched; DocId is never last, so
            // the widths the tests check are not the stretched ones.
            grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            form.Controls.Add(grid);
            // The form is shown before the table is bound, so binding, and with it the layout
            // load, happens on a visible, laid-out grid.
            form.Show();
            grid.DataSource = table;
            // Pending window messages are processed so the grid has settled before the test reads
            // it.
            Application.DoEvents();
            return grid;
        }

        private static string NewLayoutFile()
        {
            // The "N" format gives the GUID as 32 hex digits with no hyphens.
            return "UltraGridCustomTests." + Guid.NewGuid().ToString("N") + ".xml";
        }

        private static string LayoutPath(string layoutFile)
        {
            // In a domain with no entry assembly, GetEntryAssembly returns null and this line
            // throws; under RunAsProgram it names GridLayoutHost.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ElviRa",
                Assembly.GetEntryAssembly().GetName().Name, layoutFile);
        }

        // xunit runs the tests in an AppDomain without an entry assembly, and the grid names its
        // layout folder after the entry assembly. So each test runs in an AppDomain of its own in
        // which an empty program (GridLayoutHost) was started first, as a started program would
        // be; the AppDomain of the other tests stays as it is.
        private static readonly Lazy<string> EmptyProgram = new Lazy<string>(WriteEmptyProgram);

        private static void RunAsProgram(CrossAppDomainDelegate test)
        {
            // The new domain gets the test domain's setup, so it loads assemblies from the same
            // base directory.
            AppDomain domain = AppDomain.CreateDomain("UltraGridCustomTests", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // The Lazy emits the exe once per test domain, and both tests reuse it.
                domain.SetData("program", EmptyProgram.Value);
                domain.SetData("test", test);
                domain.DoCallBack(RunInProgramDomain);
                string failure = (string)domain.GetData("failure");
                // A null failure means the test passed; otherwise the message is the full
                // exception text from the other domain.
                Assert.True(failure == null, failure);
            }
            finally
            {
                // Unloading in finally removes the domain and its forms even when the test fails.
                AppDomain.Unload(domain);
            }
        }

        // Runs in the new AppDomain; a failure comes back as text.
        private static void RunInProgramDomain()
        {
            AppDomain self = AppDomain.CurrentDomain;
            try
            {
                // GridLayoutHost's Main returns at once; running it makes GridLayoutHost the entry
                // assembly of this domain.
                self.ExecuteAssembly((string)self.GetData("program"));
                ((CrossAppDomainDelegate)self.GetData("test"))();
            }
            catch (Exception e)
            {
                // The exception is passed back as a string, which crosses AppDomains even when the
                // exception type does not.
                self.SetData("failure", e.ToString());
            }
        }

        private static string WriteEmptyProgram()
        {
            string dir = Path.Combine(Path.GetTempPath(), "UltraGridCustomTests");
            Directory.CreateDirectory(dir);
            AssemblyName name = new AssemblyName("GridLayoutHost");
            // Save access builds the assembly only to write it to disk in dir.
            AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, dir);
            TypeBuilder type = builder.DefineDynamicModule(name.Name, name.Name + ".exe").DefineType("Program");
            MethodBuilder main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), new[] { typeof(string[]) });
            // Main's body is a single return.
            main.GetILGenerator().Emit(OpCodes.Ret);
            type.CreateType();
            // With an entry point and the console file kind, ExecuteAssembly can start the saved
            // exe.
            builder.SetEntryPoint(main, PEFileKinds.ConsoleApplication);
            builder.Save(name.Name + ".exe");
            return Path.Combine(dir, name.Name + ".exe");
        }
    }
}
