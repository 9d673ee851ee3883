// Stand-in for DbLoginLib, the client of the product's sign-in service.
// The logon object: one session (user, environment, session id) checked against DbLogin.xml.
using System;
using System.Windows.Forms;
using System.Xml;

namespace DbLoginLib
{
    public class DbLILogon
    {
        private string m_user = "";
        private string m_env = "";
        private string m_sid = "";

        public event Util.UpdateStatus updateStatus;

        public string Version { get { return "1"; } }

        public string CurrLanguage { get; set; }

        // Every user of the stand-in logs on with the user name and password of the settings file.
        public Session.LoginTypes DefaultLoginType { get { return Session.LoginTypes.Login_Standard; } }

        /// <summary>
        /// Logs on with the user name and password. A null password is asked for in the logon
        /// dialog, with the user name filled in. Returns 0 when refused (the reason in error),
        /// -1 when the dialog is cancelled, 1 when the same user logged on again, 2 when logged on
        /// as another user (or as the first one). A refusal or a cancel keeps the session as it was.
        /// The stand-in asks for no passcode or out-of-band PIN and leaves both as they are.
        /// </summary>
        public int DbLIManualInterventionLogon(string user, string password, ref int passcode, ref int oobpin, ref string error)
        {
            error = "";
            if (password == null)
            {
                using (frmLogon dlg = new frmLogon(user))
                {
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return -1;
                    user = dlg.UserName;
                    password = dlg.Password;
                }
            }
            Status("Logging on as " + user);
            XmlElement el = Settings.User(user);
            if (el == null || el.GetAttribute("password") != password)
            {
                error = "Logon refused: unknown user name or wrong password.";
                Status(error);
                return 0;
            }
            string name = el.GetAttribute("name");
            bool same = name == m_user;
            m_user = name;
            if (!same)
                m_env = el.GetAttribute("defaultEnvironment");
            m_sid = Guid.NewGuid().ToString("N");
            Status("Logged on as " + m_user + " in " + m_env);
            return same ? 1 : 2;
        }

        public void EndSession()
        {
            m_user = m_env = m_sid = "";
        }

        public string GetUserName() { return m_user; }

        public string GetSID() { return m_sid; }

        public string GetCurEvn() { return m_env; }

        public string GetStartupEnvironment() { return GetCurDefaultEnv(); }

        public string GetCurDefaultEnv()
        {
            XmlElement el = Settings.User(m_user);
            return el == null ? "" : el.GetAttribute("defaultEnvironment");
        }

        // The user's language in that environment; "" (the Windows default) when none is set.
        public string GetCurLanguage(string env)
        {
            XmlElement el = Settings.UserEnvironment(m_user, env);
            return el == null ? "" : el.GetAttribute("language");
        }

        // A user data field of the settings file, cut to maxlen; "" when it is not set.
        public string GetUserDataField(string env, string app, string field, int maxlen)
        {
            XmlElement envEl = Settings.UserEnvironment(m_user, env);
            if (envEl == null)
                return "";
            foreach (XmlElement data in envEl.GetElementsByTagName("data"))
            {
                if (data.GetAttribute("app") == app && data.GetAttribute("name") == field)
                {
                    string value = data.GetAttribute("value");
                    return value.Length > maxlen ? value.Substring(0, maxlen) : value;
                }
            }
            return "";
        }

        // The stand-in counts no documents: the status bar panel stays empty.
        public string GetDocCount() { return ""; }

        // Every user of the stand-in is a named user of the settings file, none a guest.
        public bool IsGuestUser() { return false; }

        private void Status(string text)
        {
            if (updateStatus != null)
                updateStatus(text);
        }
    }
}
