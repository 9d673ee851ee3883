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
    public class UltraGridCustomTests : IDisposable
    {
        private static readonly string EntryAssemblyName = GiveDomainAnEntryAssembly();
        private readonly string _layoutFile = "UltraGridCustomTests." + Guid.NewGuid().ToString("N") + ".xml";

        private string LayoutPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ElviRa",
                    EntryAssemblyName, _layoutFile);
            }
        }

        // xunit runs the tests in an AppDomain of its own, which has no entry assembly, and the grid
        // names its layout folder after the entry assembly. Running an empty program in this
        // AppDomain once makes that program its entry assembly, as for a started program.
        private static string GiveDomainAnEntryAssembly()
        {
            if (Assembly.GetEntryAssembly() == null)
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                AssemblyName name = new AssemblyName("GridLayoutHost");
                AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, dir);
                TypeBuilder type = builder.DefineDynamicModule(name.Name, name.Name + ".exe").DefineType("Program");
                MethodBuilder main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), new[] { typeof(string[]) });
                main.GetILGenerator().Emit(OpCodes.Ret);
                type.CreateType();
                builder.SetEntryPoint(main, PEFileKinds.ConsoleApplication);
                builder.Save(name.Name + ".exe");
                AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(dir, name.Name + ".exe"));
            }
            return Assembly.GetEntryAssembly().GetName().Name;
        }

        public void Dispose()
        {
            if (File.Exists(LayoutPath))
                File.Delete(LayoutPath);
        }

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
        private UltraGridCustom ShowGrid(Form form, DataTable table)
        {
            UltraGridCustom grid = new UltraGridCustom { LayoutFile = _layoutFile, Dock = DockStyle.Fill };
            grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            form.Controls.Add(grid);
            form.Show();
            grid.DataSource = table;
            Application.DoEvents();
            return grid;
        }

        [Fact]
        public void SavedLayoutComesBackInANewGrid()
        {
            using (Form first = new Form(), second = new Form())
            {
                UltraGridCustom grid = ShowGrid(first, Documents("Status"));
                ColumnsCollection columns = grid.DisplayLayout.Bands[0].Columns;
                columns["DocId"].Width = 150;
                columns["Pages"].Header.VisiblePosition = 0;
                columns["QueueName"].Hidden = true;
                grid.SaveLayout();
                Assert.True(File.Exists(LayoutPath));

                UltraGridCustom copy = ShowGrid(second, Documents("Status"));
                ColumnsCollection loaded = copy.DisplayLayout.Bands[0].Columns;
                Assert.Equal(new[] { "Pages", "DocId", "Status", "QueueName" },
                    loaded.OrderBy(c => c.Header.VisiblePosition).Select(c => c.Key).ToArray());
                Assert.Equal(150, loaded["DocId"].Width);
                Assert.True(loaded["QueueName"].Hidden);
                Assert.False(loaded["DocId"].Hidden);
                Assert.Equal(2, copy.Rows.Count);
            }
        }

        [Fact]
        public void CaptionsSetInCodeWinOverTheFile()
        {
            using (Form first = new Form(), second = new Form())
            {
                UltraGridCustom grid = ShowGrid(first, Documents("Status"));
                grid.DisplayLayout.Bands[0].Columns["Status"].Header.Caption = "Saved caption";
                grid.DisplayLayout.Bands[0].Columns["DocId"].Width = 90;
                grid.SaveLayout();
                Assert.Contains("Saved caption", File.ReadAllText(LayoutPath));

                UltraGridCustom copy = ShowGrid(second, Documents("Document status"));
                Assert.Equal("Document status", copy.DisplayLayout.Bands[0].Columns["Status"].Header.Caption);
                Assert.Equal(90, copy.DisplayLayout.Bands[0].Columns["DocId"].Width);
            }
        }
    }
}
