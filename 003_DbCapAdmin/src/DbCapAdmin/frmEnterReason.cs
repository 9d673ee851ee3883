/*
 * Asks for a reason in a modal box: the caller fills Reasons, shows the form, then reads OkClicked
 * and Reason. The combo box keeps its default editable style, so Reason is either a listed entry
 * or typed text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZALBEREN.Globalization;

namespace DbCapAdmin
{
    /// <summary>
    /// Asks for a reason: one of the profile's reasons, or typed text.
    /// </summary>
    public class frmEnterReason : BaseForm
    {
        private ComboBox cbReason;
        private Button btnOK;
        private Button btnCancel;
        private bool m_okclicked = false;

        public frmEnterReason(string title)
        {
            Text = title;
            ClientSize = new Size(380, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            cbReason = new ComboBox();
            cbReason.Name = "cbReason";
            cbReason.SetBounds(12, 12, 356, 24);
            btnOK = new Button();
            btnOK.Name = "btnOK";
            btnOK.Text = MessageFactory.GetString("OK", "OK");
            btnOK.SetBounds(212, 52, 75, 26);
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = MessageFactory.GetString("Cancel", "Cancel");
            btnCancel.SetBounds(293, 52, 75, 26);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { cbReason, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public List<string> Reasons
        {
            set
            {
                cbReason.Items.Clear();
                if (value != null) cbReason.Items.AddRange(value.ToArray());
                // The first reason is preselected, so pressing OK at once returns it; a null or
                // empty list leaves the box blank.
                if (cbReason.Items.Count > 0) cbReason.SelectedIndex = 0;
            }
        }

        public string Reason
        {
            // Text rather than SelectedItem, so typed text counts.
            get { return cbReason.Text; }
        }

        public bool OkClicked
        {
            get { return m_okclicked; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only this handler sets the flag; Cancel, Escape or closing the window leave it
            // false. Setting DialogResult closes the modal form.
            m_okclicked = true;
            DialogResult = DialogResult.OK;
        }
    }
}
