/*
 * Tests RegistryHelper's sections and values in throw-away registry keys, and the MessageFactory
 * and UIFactory string tables DbCapAdmin ships. xunit builds a new instance for each test, so the
 * constructor copies the Strings tables beside the test assembly, adds an Italian UI table, and
 * reloads both factories before every test. RepoRoot is found once by walking up from the test
 * assembly. The culture test changes the thread's UI culture and restores it, and the last test
 * checks key literals found by a regex in DbCapAdmin's sources against the loaded tables.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ZALBEREN.Globalization;
using ZALBEREN.Infrastructure.Common.RegistryUtils;
using Xunit;

namespace DbCapTests
{
    /// <summary>
    /// The ZALBEREN infrastructure: registry settings and the string tables DbCapAdmin ships.
    /// </summary>
    public class ZalberenTests
    {
        private static readonly string RepoRoot = FindRepoRoot();
        /// <summary>
        /// BaseDirectory is the test domain's folder, where the factories look for Strings.
        /// </summary>
        private readonly string _stringsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Strings");

        /// <summary>
        /// The factories read Strings\ beside the running program: here, beside the test assembly.
        /// DbCapAdmin's tables are put there, with an Italian UI table made for the culture test.
        /// </summary>
        public ZalberenTests()
        {
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(_stringsDir);
            // Every .txt table of DbCapAdmin is copied under its own name.
            foreach (string file in Directory.GetFiles(Path.Combine(RepoRoot, "003_DbCapAdmin", "Strings"), "*.txt"))
                PutFile(Path.Combine(_stringsDir, Path.GetFileName(file)), File.ReadAllText(file));
            // The Italian table holds one key only, so the culture test can see other keys fall
            // back to English.
            PutFile(Path.Combine(_stringsDir, "UI.it-IT.txt"), "frmInput.btnOK.Text=Conferma\n");
            // The factories are reloaded only after all files are in place, so they read the
            // complete tables.
            MessageFactory.Instance.InitializeResource();
            UIFactory.Instance.InitializeResource();
        }

        /// <summary>
        /// Writes only a changed file, so that test runs sharing the build folder do not read
        /// each other's half-written tables.
        /// </summary>
        private static void PutFile(string path, string text)
        {
            // The full text is compared, so only a missing or different file is rewritten.
            if (!File.Exists(path) || File.ReadAllText(path) != text)
                File.WriteAllText(path, text);
        }

        private static string FindRepoRoot()
        {
            // CodeBase gives the assembly's original location even when a runner shadow-copies it,
            // so the walk starts in the build folder.
            string dir = Path.GetDirectoryName(new Uri(typeof(ZalberenTests).Assembly.CodeBase).LocalPath);
            // When no parent folder contains 003_DbCapAdmin, GetDirectoryName of the root returns
            // null and Path.Combine then throws.
            while (!Directory.Exists(Path.Combine(dir, "003_DbCapAdmin")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        [Fact]
        public void RegistryHelperKeepsSettingsUnderRootApplicationSection()
        {
            // Inititalize opens an existing key under HKEY_LOCAL_MACHINE.
            string regpath = "Software\\DbCapTests\\" + Guid.NewGuid().ToString("N");
            // The key is created and closed first, because Inititalize opens an existing key.
            Registry.LocalMachine.CreateSubKey(regpath).Close();
            try
            {
                RegistryHelper.Instance.Inititalize(regpath, "TestApp");
                Assert.True(RegistryHelper.AdminLogin);
                // Nothing is stored yet, so each getter returns the default it is given.
                Assert.Equal(7, RegistryHelper.GetSettingInt("Window", "Left", 7));
                Assert.True(RegistryHelper.GetSettingBool("Window", "Max", true));
                Assert.Equal("none", RegistryHelper.GetSettingString("Window", "Title", "none"));

                RegistryHelper.SaveSetting("Window", "Left", (object)120);
                RegistryHelper.SaveSetting("Window", "Max", (object)false);
                RegistryHelper.SaveSetting("Window", "Title", "Admin");
                Assert.Equal(120, RegistryHelper.GetSettingInt("Window", "Left", 7));
                Assert.False(RegistryHelper.GetSettingBool("Window", "Max", true));
                Assert.Equal("Admin", RegistryHelper.GetSettingString("Window", "Title", "none"));
                // An empty application name reads from the TestApp section passed to Inititalize.
                Assert.Equal(120, RegistryHelper.GetSetting("", "Window", "Left", 0));
                // Values land at regpath\TestApp\Window, one key for each section.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regpath + "\\TestApp\\Window"))
                    Assert.Equal("Admin", key.GetValue("Title"));

                // OtherApp is a sibling section; reading Grid from TestApp still gives the default
                // 0.
                RegistryHelper.SaveCustomSetting("OtherApp", "Grid", "Width", 45);
                Assert.Equal(45, RegistryHelper.GetSetting("OtherApp", "Grid", "Width", 0));
                Assert.Equal(0, RegistryHelper.GetSettingInt("Grid", "Width", 0));

                // Deleting one value leaves the section's other values in place.
                RegistryHelper.DeleteSetting("Window", "Title", false);
                Assert.Equal("none", RegistryHelper.GetSettingString("Window", "Title", "none"));
                Assert.Equal(120, RegistryHelper.GetSettingInt("Window", "Left", 7));
                // A null name with true removes the whole Window key, so TestApp is left with no
                // subkeys.
                RegistryHelper.DeleteSetting("Window", null, true);
                Assert.Equal(7, RegistryHelper.GetSettingInt("Window", "Left", 7));
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regpath + "\\TestApp"))
                    Assert.Empty(key.GetSubKeyNames());
            }
            finally
            {
                // With false, DeleteSubKeyTree does not throw if the key is already gone.
                Registry.LocalMachine.DeleteSubKeyTree(regpath, false);
            }

            // Any root key, here one under HKEY_CURRENT_USER; its path repeats the section.
            string userpath = "Software\\DbCapTests\\" + Guid.NewGuid().ToString("N");
            using (RegistryKey root = Registry.CurrentUser.CreateSubKey(userpath))
            {
                // GetCustomSetting looks under root\Client\Client and returns the default until
                // that key exists.
                Assert.Equal("dflt", RegistryHelper.GetCustomSetting(root, "Client", "Path", "dflt"));
                using (RegistryKey key = root.CreateSubKey("Client\\Client"))
                    key.SetValue("Path", "C:\\DbCapClient.exe");
                Assert.Equal("C:\\DbCapClient.exe", RegistryHelper.GetCustomSetting(root, "Client", "Path", "dflt"));
            }
            Registry.CurrentUser.DeleteSubKeyTree(userpath, false);
        }

        [Fact]
        public void FactoriesReturnTableTextElseDefaultElseKey()
        {
            Assert.Equal("To Be Checked", MessageFactory.GetString("TO_BE_CHECKED"));
            // The table text holds {0} and {1}; the default "x" is not used because the key
            // exists.
            Assert.Equal("Completed 50%. Processing document 12.",
                string.Format(MessageFactory.GetString("Admin_Progress_DocProcess", "x"), 50, 12));
            // A missing key without a default returns the key itself; with a default, even an
            // empty one, the default is returned.
            Assert.Equal("No_Such_Key", MessageFactory.GetString("No_Such_Key"));
            Assert.Equal("fallback", MessageFactory.GetString("No_Such_Key", "fallback"));
            Assert.Equal("", MessageFactory.GetString("No_Such_Key", ""));
            Assert.Equal("(DbCapture client not found)", UIFactory.GetString("frmProperties.txtDbCapClient.Text"));
            Assert.Equal("No_Such_Key", UIFactory.GetString("No_Such_Key"));
        }

        [Fact]
        public void ApplyCultureReappliesControlTextsOfRememberedForms()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            Form form = new Form();
            form.Name = "frmInput";
            Panel panel = new Panel();
            Button ok = new Button();
            ok.Name = "btnOK";
            ok.Text = "designer";
            Button other = new Button();
            other.Name = "btnOther";
            other.Text = "untouched";
            panel.Controls.Add(ok);
            panel.Controls.Add(other);
            form.Controls.Add(panel);
            try
            {
                UIFactory.Instance.ApplyCulture(new CultureInfo("en-GB"));
                // AddForm applies the current culture at once, so the text is replaced before any
                // further ApplyCulture call.
                UIFactory.Instance.AddForm(form);
                Assert.Equal("OK", ok.Text);

                // Re-applying reaches btnOK although it sits inside a panel, not directly on the
                // form.
                UIFactory.Instance.ApplyCulture(new CultureInfo("it-IT"));
                Assert.Equal("it-IT", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("Conferma", ok.Text);
                // Keys the culture's table lacks keep the English text.
                Assert.Equal("Port", UIFactory.GetString("frmInput.lblPort.Text"));

                UIFactory.Instance.ApplyCulture(new CultureInfo("en-GB"));
                Assert.Equal("OK", ok.Text);
                // btnOther has no key in the tables, so its text is never changed.
                Assert.Equal("untouched", other.Text);
            }
            finally
            {
                form.Dispose();
                UIFactory.Instance.ApplyCulture(saved);
            }
        }

        [Fact]
        public void EveryLiteralKeyDbCapAdminAsksWithoutDefaultIsInTheTables()
        {
            // Group 1 is the factory, group 2 the literal key; only calls with a single string
            // literal match, so MessageFactory.GetString("TO_BE_CHECKED") is checked and
            // GetString("Admin_Progress_DocProcess", "x") is skipped.
            Regex call = new Regex("(MessageFactory|UIFactory)\\s*\\.\\s*GetString\\s*\\(\\s*\"([^\"]*)\"\\s*\\)");
            List<string> missing = new List<string>();
            int count = 0;
            foreach (string file in Directory.GetFiles(Path.Combine(RepoRoot, "003_DbCapAdmin", "src"), "*.cs", SearchOption.AllDirectories))
            {
                foreach (Match m in call.Matches(File.ReadAllText(file)))
                {
                    count++;
                    // UIFactory has no default to ask with; its keys are not their own text.
                    string key = m.Groups[2].Value;
                    // With a null default, MessageFactory gives null for a missing key; UIFactory
                    // gives the key back, so equal to key means missing.
                    bool found = m.Groups[1].Value == "UIFactory" ? UIFactory.GetString(key) != key : MessageFactory.GetString(key, null) != null;
                    if (!found)
                        missing.Add(m.Groups[1].Value + ": " + key);
                }
            }
            // The count keeps an empty scan from passing only because nothing was found to be
            // missing.
            Assert.True(count > 50, "only " + count + " calls found");
            Assert.Empty(missing);
        }
    }
}
