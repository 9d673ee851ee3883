/*
 * Shows one profile and the template extraction type its server reports. The caller sets the
 * public fields before showing the form. Load then builds the title and the profile line from them
 * and asks the remote client, through a template proxy, for the type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DbCapCommon;
using DbCapRemote;
using ZALBEREN.Globalization;

namespace DbCapAdmin.TemplateManager
{
    /// <summary>
    /// Template manager: the profile and the template extraction type its server answers.
    /// </summary>
    public class frmdbctQuery : BaseForm
    {
        private Label lblProfile;
        private Label lblExtractType;
        private Button btnClose;

        public bool AllowDelete = false;
        /// <summary>
        /// Cast to IWCFClient at Load; an object of another type throws there, and the error fills
        /// the extraction-type label.
        /// </summary>
        public object RemoteClient = null;
        public string UserName = "";
        public string ProfileName = "";
        public string ProfileDisplayName = "";

        public frmdbctQuery()
        {
            ClientSize = new Size(400, 110);
            StartPosition = FormStartPosition.CenterParent;
            lblProfile = new Label();
            lblProfile.Name = "lblProfile";
            lblProfile.SetBounds(12, 12, 376, 20);
            lblExtractType = new Label();
            lblExtractType.Name = "lblExtractType";
            lblExtractType.SetBounds(12, 40, 376, 20);
            btnClose = new Button();
            btnClose.Text = MessageFactory.GetString("Close", "Close");
            btnClose.SetBounds(313, 72, 75, 26);
            btnClose.Click += delegate(object sender, EventArgs e) { Close(); };
            Controls.AddRange(new Control[] { lblProfile, lblExtractType, btnClose });
            // The texts are built at Load, not here, so fields set after construction are used.
            Load += new EventHandler(frmdbctQuery_Load);
        }

        private void frmdbctQuery_Load(object sender, EventArgs e)
        {
            Text = MessageFactory.GetString("TemplateManager_Title", "Template manager") + " - " + UserName;
            // For example, display name Invoices and name INV give "Profile: Invoices (INV)" when
            // the table lacks the key.
            lblProfile.Text = MessageFactory.GetString("TemplateManager_Profile", "Profile:") + " " + ProfileDisplayName + " (" + ProfileName + ")";
            try
            {
                wcfTemplateProxy objproxy = new wcfTemplateProxy((IWCFClient)RemoteClient);
                lblExtractType.Text = MessageFactory.GetString("TemplateManager_ExtractType", "Template extraction type:") + " " + objproxy.ExtractType();
            }
            catch (Exception ex)
            {
                // A failed cast or call leaves the form open, with the formatted error shown where
                // the type would be.
                lblExtractType.Text = Globals.FormattedErrorMessage(ex);
            }
        }
    }
}
