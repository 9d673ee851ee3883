// Stand-in for DbLoginLib, the client of the product's sign-in service.
// The logon dialog of DbLILogon.DbLIManualInterventionLogon.
using System.Windows.Forms;

namespace DbLoginLib
{
    internal class frmLogon : Form
    {
        private TextBox txtUserName = new TextBox { Name = "txtUserName" };
        private TextBox txtPassword = new TextBox { Name = "txtPassword", UseSystemPasswordChar = true };

        public frmLogon(string user)
        {
            DialogLayout.Start(this, "DbLogin - Log on", 380);
            txtUserName.Text = user;
            DialogLayout.Row(this, "User name:", txtUserName);
            DialogLayout.Row(this, "Password:", txtPassword);
            DialogLayout.Buttons(this, true);
            ActiveControl = txtPassword;
        }

        public string UserName { get { return txtUserName.Text; } }
        public string Password { get { return txtPassword.Text; } }
    }
}
