using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DbCapServer;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using ZALBEREN.Globalization;
using Xunit;

namespace DbCapTests
{
    /// <summary>
    /// The DbLogin menu: current status, change language, change environment and change user,
    /// through the DbLoginLib dialogs, on a session begun behind the licence check. A new session
    /// (new environment or user) goes through the licence check again, which refuses and closes
    /// the window; what it did before that is what is checked.
    /// </summary>
    [Collection("Windows")]
    public class AdminDbLoginTests
    {
        private ServerFixture m_server;

        public AdminDbLoginTests(ServerFixture server)
        {
            m_server = server;
            m_server.Reset();
        }

        /// <summary>
        /// A DbLogin session of root in Production, with DbLogin.xml pointing Production at the
        /// fixture's server and Test at a second server in this process (testport).
        /// </summary>
        private void Run(Action<AdminWindow, int> job)
        {
            string settings = Path.Combine(Path.GetDirectoryName(typeof(DbLoginLib.DbLILogon).Assembly.Location), "DbLogin.xml");
            string shipped = File.ReadAllText(settings);
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int testport = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            ServiceHost test = Program.Start(testport, 111, true, m_server.DataFile);
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(shipped);
                ((XmlElement)doc.SelectSingleNode("/dblogin/environment[@name='Production']")).SetAttribute("port", m_server.Port.ToString());
                ((XmlElement)doc.SelectSingleNode("/dblogin/environment[@name='Test']")).SetAttribute("port", testport.ToString());
                doc.Save(settings);
                AdminWindow.UseDbLogin(true);
                using (AdminWindow w = new AdminWindow(false, "-u", "root", "-r", "INVOICES"))
                {
                    w.Password = "rootpass";
                    w.OpenSession(m_server.Port, "4,5,6,7,8,9");
                    // As LoadSession sets them after the session steps.
                    w.SetField("m_runningEvn", "Production");
                    w.SetField("m_runningLanguage", "en-GB");
                    Panels(w)[0].Text = "Production";
                    job(w, testport);
                    // SetTimer ran after the window closed: no refresh of a closed window later.
                    w.Field<System.Windows.Forms.Timer>("tmqueuerefresh").Enabled = false;
                }
            }
            finally
            {
                AdminWindow.UseDbLogin(false);
                File.WriteAllText(settings, shipped);
                Thread.CurrentThread.CurrentUICulture = culture;
                test.Close();
            }
        }

        // As the menu item does.
        private static void Click(AdminWindow w, string key)
        {
            UltraToolbarsManager tm = w.Field<UltraToolbarsManager>("toolbarsManager");
            typeof(UltraToolbarsManager).GetMethod("Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tm, new object[] { tm.Tools[key] });
            w.Pump(300);
        }

        private static StatusPanelsCollection Panels(AdminWindow w)
        {
            return w.Field<UltraStatusBar>("sbMain").Panels;
        }

        /// <summary>
        /// Picks the item in the dialog's list for OK. With later, OK is pressed from the dialog's
        /// own loop, so that the message boxes the choice leads to are answered too.
        /// </summary>
        private static Func<Form, bool> Choose(string list, string item, bool later)
        {
            return d =>
            {
                ListBox box = d.Controls.Find(list, true).FirstOrDefault() as ListBox;
                if (box == null) { return false; }
                box.SelectedIndex = box.Items.Cast<string>().ToList().FindIndex(s => s.StartsWith(item));
                if (later) { d.BeginInvoke((Action)(() => ((Button)d.AcceptButton).PerformClick())); }
                return later;
            };
        }

        /// <summary>
        /// French is applied (its strings fall back to English) and shown in the status bar; the
        /// current status then shows the user, environments and both languages.
        /// </summary>
        [Fact]
        public void ChangeLanguageThenCurrentStatus()
        {
            Run((w, testport) =>
            {
                w.Answer = Choose("lstLanguages", "fr-FR", false);
                Click(w, "mniChangeLanguage");
                Assert.Equal("fr-FR", w.Field<string>("m_runningLanguage"));
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("New language - French (France)", Panels(w)[1].Text);
                Assert.Equal("No change", MessageFactory.GetString("NoChange"));

                string shown = null;
                w.Answer = d =>
                {
                    shown = string.Join(",", d.Controls.OfType<TextBox>().Select(t => t.Text));
                    return false;
                };
                Click(w, "btnCurrentStatus");
                Assert.Equal("root,Production,Production,fr-FR,en-GB", shown);
                Assert.False(w.Form.IsDisposed);
            });
        }

        /// <summary>
        /// Test reconnects to the Test environment's server and starts a session there, whose
        /// licence check refuses and closes the window.
        /// </summary>
        [Fact]
        public void ChangeEnvironmentReconnectsToItsServer()
        {
            Run((w, testport) =>
            {
                w.Answer = Choose("lstEnvironments", "Test", true);
                Click(w, "mniChangeEnvironment");
                w.WaitClosed(30);
                Assert.Equal("Test", w.Field<string>("m_runningEvn"));
                Assert.Equal("Test", Panels(w)[0].Text);
                Assert.Equal(testport, w.Field<int>("m_adminport"));
                Assert.Contains("No licence", w.Seen.Last());
            });
        }

        /// <summary>
        /// A wrong password keeps the session; operator logs on, and the session reloads in his
        /// default environment (Test) with his states, up to the licence refusal.
        /// </summary>
        [Fact]
        public void ChangeUserLogsOnAgainAndReconnects()
        {
            Run((w, testport) =>
            {
                w.Password = "wrong";
                Click(w, "mniChangeUser");
                Assert.Contains("Logon refused", w.Seen.Last());
                Assert.Equal(m_server.Port, w.Field<int>("m_adminport"));
                Assert.False(w.Form.IsDisposed);

                w.Password = "operpass";
                w.Answer = d =>
                {
                    Control user = d.Controls.Find("txtUserName", true).FirstOrDefault();
                    if (user != null) { user.Text = "operator"; }
                    return false;
                };
                Click(w, "mniChangeUser");
                w.WaitClosed(30);
                Assert.Equal("operator", w.Field<string>("m_username"));
                Assert.Equal("4,5", w.Field<string>("m_csvStatesAllowed"));
                Assert.Equal(testport, w.Field<int>("m_adminport"));
                Assert.Contains("No licence", w.Seen.Last());
            });
        }
    }
}
