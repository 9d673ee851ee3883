using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DbCapAdmin;
using Xunit;

// The server stand-in's state and the window tests' registry settings are shared by the tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DbCapTests
{
    /// <summary>
    /// Window tests run one after another against one capture-server stand-in.
    /// </summary>
    [CollectionDefinition("Windows")]
    public class WindowsCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>
    /// A real administration window, shown under Xvfb. Its dialogs and message boxes are answered
    /// as a user would: the message boxes with their first button unless Answer says otherwise,
    /// the DbLogin logon dialog with Password. Every dialog seen is kept in Seen.
    /// </summary>
    public class AdminWindow : IDisposable
    {
        public frmMain Form;
        public List<string> Seen = new List<string>();
        public string Password = "";
        public Func<Form, bool> Answer;
        private Timer m_answerer = new Timer();
        private HashSet<Form> m_answered = new HashSet<Form>();

        /// <summary>
        /// With startSession the window runs its own start-up, as the program does; without it the
        /// start-up timer is held back so a test can run the steps that follow the licence check.
        /// </summary>
        public AdminWindow(bool startSession, params string[] args)
        {
            Form = new frmMain(args);
            if (!startSession) { Field<Timer>("timer").Interval = int.MaxValue; }
            m_answerer.Interval = 100;
            m_answerer.Tick += delegate { AnswerDialogs(); };
            m_answerer.Start();
            Form.Show();
        }

        public static void UseDbLogin(bool buse)
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\ElviRa\DbLogin");
            if (buse) { key.SetValue("ServerName", "localhost"); }
            else { key.DeleteValue("ServerName", false); }
            key.Close();
        }

        public ZALBEREN.CustomControls.UltraGridCustom Grid
        {
            get { return Field<ZALBEREN.CustomControls.UltraGridCustom>("gvQueue"); }
        }

        #region Reflection on the window
        public object Call(string name, params object[] args)
        {
            MethodInfo method = typeof(frmMain).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length);
            try { return method.Invoke(Form, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public T Field<T>(string name)
        {
            return (T)typeof(frmMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        public void SetField(string name, object value)
        {
            typeof(frmMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Form, value);
        }
        #endregion

        /// <summary>
        /// The session steps of InitializeSession that follow the licence check, after the
        /// window's own connection and engine start.
        /// </summary>
        public void OpenSession(int port, string statesallowed)
        {
            // As LoadSession reads it from the registry or DbLogin before connecting.
            SetField("m_csvStatesAllowed", statesallowed);
            Assert.True((bool)Call("ConnectionProcess", "localhost", port.ToString()));
            SetField("m_queue", new Queue(Field<int>("m_serverVersion")));
            Assert.True((bool)Call("EngineInit"));
            if ((bool)Call("UseDbLogin"))
            {
                Assert.True((bool)Call("DbLIAuthenticationProcess"));
                Assert.True((bool)Call("SetLogonToken"));
            }
            else
            {
                Assert.NotEqual(0, (int)Call("AuthenticationProcess"));
            }
            Assert.True((bool)Call("SelectProfileProcess"));
            Assert.True((bool)Call("DisplayProfileEnvironment"));
            Call("ViewMenuCommandsAvailabilty");
            Call("ToolsMenuCommandsAvailabilty");
            Call("ContextMenuCommandsAvailabilty");
            Call("RefreshData");
            Pump(100);
        }

        public void Pump(int milliseconds)
        {
            Stopwatch sw = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            } while (sw.ElapsedMilliseconds < milliseconds);
        }

        public void WaitClosed(int seconds)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!Form.IsDisposed && sw.Elapsed.TotalSeconds < seconds) { Pump(50); }
            Assert.True(Form.IsDisposed, "the window did not close");
        }

        public static string Describe(Form dialog)
        {
            FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return dialog.Text + "|" + (text != null ? text.GetValue(dialog) : dialog.GetType().Name);
        }

        private void AnswerDialogs()
        {
            foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
            {
                if (dialog == Form || !dialog.Visible || m_answered.Contains(dialog)) { continue; }
                m_answered.Add(dialog);
                Seen.Add(Describe(dialog));
                if (Answer != null && Answer(dialog)) { continue; }
                Control password = dialog.Controls.Find("txtPassword", true).FirstOrDefault();
                if (password != null) { password.Text = Password; }
                Button button = dialog.AcceptButton as Button
                    ?? dialog.Controls.Find("btnOK", true).FirstOrDefault() as Button
                    ?? dialog.Controls.OfType<Button>().FirstOrDefault();
                if (button != null) { button.PerformClick(); }
            }
        }

        public void Dispose()
        {
            m_answerer.Stop();
            if (!Form.IsDisposed) { Form.Close(); }
            Pump(50);
        }
    }
}
