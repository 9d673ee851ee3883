// Stand-in for DbLoginLib, the client of the product's sign-in service.
// Lists the user's environments (current and default marked); OK raises changeEnvironment once
// the dialog is gone, so that a main window the new session closes can close (Mono ignores Close
// on a window while a modal dialog is up).
// Keys read: UserName, CurrEnv, DefaultEnv, AppName.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace DbLoginLib
{
    public class frmChangeEnvironment : Form
    {
        private ListBox lstEnvironments = new ListBox { Name = "lstEnvironments", Height = 80 };
        private List<string> m_names = new List<string>();

        public event Util.ChangeEnvironment changeEnvironment;

        public frmChangeEnvironment(Hashtable param)
        {
            string curr = param["CurrEnv"] as string;
            string def = param["DefaultEnv"] as string;
            DialogLayout.Start(this, "Change environment - " + param["AppName"], 380);
            XmlElement user = Settings.User(param["UserName"] as string);
            if (user != null)
            {
                foreach (XmlElement env in user.GetElementsByTagName("environment"))
                {
                    string name = env.GetAttribute("name");
                    m_names.Add(name);
                    lstEnvironments.Items.Add(name + (name == curr ? "  (current)" : "") + (name == def ? "  (default)" : ""));
                    if (name == curr)
                        lstEnvironments.SelectedIndex = m_names.Count - 1;
                }
            }
            DialogLayout.Row(this, "Environment:", lstEnvironments);
            DialogLayout.Buttons(this, true);
            HandleDestroyed += delegate
            {
                if (DialogResult == DialogResult.OK && lstEnvironments.SelectedIndex >= 0 && changeEnvironment != null)
                    changeEnvironment(m_names[lstEnvironments.SelectedIndex]);
            };
        }
    }
}
