// Stand-in for DbLoginLib, the client of the product's sign-in service.
// Lists the languages of LanguageList (comma or semicolon separated, current and default marked);
// OK raises changeLanguage. Keys read: LanguageList, CurrLanguage, DefaultLanguage.
using System;
using System.Collections;
using System.Windows.Forms;

namespace DbLoginLib
{
    public class frmChangeLanguage : Form
    {
        private ListBox lstLanguages = new ListBox { Name = "lstLanguages", Height = 80 };
        private string[] m_names;

        public event Util.ChangeLanguage changeLanguage;

        public frmChangeLanguage(Hashtable param)
        {
            string curr = param["CurrLanguage"] as string;
            string def = param["DefaultLanguage"] as string;
            DialogLayout.Start(this, "Change language", 380);
            m_names = ((param["LanguageList"] as string) ?? "").Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < m_names.Length; i++)
            {
                m_names[i] = m_names[i].Trim();
                lstLanguages.Items.Add(m_names[i] + (m_names[i] == curr ? "  (current)" : "") + (m_names[i] == def ? "  (default)" : ""));
                if (m_names[i] == curr)
                    lstLanguages.SelectedIndex = i;
            }
            DialogLayout.Row(this, "Language:", lstLanguages);
            DialogLayout.Buttons(this, true);
            FormClosing += delegate
            {
                if (DialogResult == DialogResult.OK && lstLanguages.SelectedIndex >= 0 && changeLanguage != null)
                    changeLanguage(m_names[lstLanguages.SelectedIndex]);
            };
        }
    }
}
