// Stand-in for DbLoginLib, the client of the product's sign-in service.
// Shows the session: keys UserName, CurEnvName, DefaultEnvName, CurrLanguage, DefaultLanguage.
using System.Collections;
using System.Windows.Forms;

namespace DbLoginLib
{
    public class frmCurrentStatus : Form
    {
        public frmCurrentStatus(Hashtable param)
        {
            DialogLayout.Start(this, "Current status", 380);
            AddRow("User:", param["UserName"]);
            AddRow("Environment:", param["CurEnvName"]);
            AddRow("Default environment:", param["DefaultEnvName"]);
            AddRow("Language:", param["CurrLanguage"]);
            AddRow("Default language:", param["DefaultLanguage"]);
            DialogLayout.Buttons(this, false);
        }

        private void AddRow(string label, object value)
        {
            DialogLayout.Row(this, label, new TextBox { Text = value as string, ReadOnly = true });
        }
    }
}
