/*
 * Builds an About dialog in code. The caller sets Usedbase and Description before showing it. Load
 * then takes the name and version of the assembly that holds this form and picks one of two queue
 * lines by Usedbase.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ZALBEREN.Globalization;

namespace DbCapAdmin
{
    /// <summary>
    /// About box: this program's name and version, the queue mode, then the description (licence
    /// and server components).
    /// </summary>
    public class frmAboutBoxAdmin : BaseForm
    {
        private Label lblProduct;
        private TextBox txtDescription;
        private Button btnOK;

        /// <summary>
        /// True selects the database queue line, false the capture-server line.
        /// </summary>
        public bool Usedbase = false;
        public string Description = "";

        public frmAboutBoxAdmin()
        {
            ClientSize = new Size(440, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            lblProduct = new Label();
            lblProduct.SetBounds(12, 12, 416, 36);
            txtDescription = new TextBox();
            txtDescription.Name = "txtDescription";
            txtDescription.Multiline = true;
            txtDescription.ReadOnly = true;
            txtDescription.ScrollBars = ScrollBars.Vertical;
            txtDescription.SetBounds(12, 52, 416, 200);
            btnOK = new Button();
            btnOK.Name = "btnOK";
            btnOK.Text = MessageFactory.GetString("OK", "OK");
            btnOK.SetBounds(353, 262, 75, 26);
            // OK closes the modal form through its DialogResult alone, and AcceptButton lets Enter
            // press it.
            btnOK.DialogResult = DialogResult.OK;
            Controls.AddRange(new Control[] { lblProduct, txtDescription, btnOK });
            AcceptButton = btnOK;
            Load += new EventHandler(frmAboutBoxAdmin_Load);
        }

        private void frmAboutBoxAdmin_Load(object sender, EventArgs e)
        {
            // GetExecutingAssembly is the assembly that contains this form, so the name shown is
            // this assembly's even when another program hosts the form.
            AssemblyName objname = Assembly.GetExecutingAssembly().GetName();
            Text = MessageFactory.GetString("About_Title", "About") + " " + objname.Name;
            // The label's first line is the name and version; the queue line follows the line
            // break.
            lblProduct.Text = objname.Name + " " + objname.Version + "\r\n"
                + (Usedbase ? MessageFactory.GetString("About_QueueDatabase", "Queue held in the database.")
                            : MessageFactory.GetString("About_QueueServer", "Queue held by the capture server."));
            // Shown as given; the read-only box scrolls vertically for long text.
            txtDescription.Text = Description;
        }
    }
}
