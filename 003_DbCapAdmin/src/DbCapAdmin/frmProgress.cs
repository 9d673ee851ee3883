/*
 * Shows a fixed-size, centred dialog with a caption, a progress bar and a Cancel button for a long
 * per-document run. The caller sets min and max, then writes value and progtext as the work goes
 * on, and each of those two writes rebuilds the caption by replacing the "[Percent]" marker with
 * the whole-number percentage done. Cancel only raises the public bCancelled flag, so the running
 * loop has to read it between steps and stop on its own.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZALBEREN.Globalization;

namespace DbCapAdmin
{
    /// <summary>
    /// Progress of a per-document run. "[Percent]" in the text shows the percentage done.
    /// </summary>
    public class frmProgress : BaseForm
    {
        private ProgressBar pbProgress;
        private Label lblProgress;
        private Button btnCancel;
        private string m_progtext = "";

        /// <summary>
        /// Set only by the Cancel click and never reset here, so a dialog that is reused keeps
        /// reporting a cancel.
        /// </summary>
        public bool bCancelled = false;

        public frmProgress()
        {
            ClientSize = new Size(400, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            // With no control box there is no close button, which leaves Cancel as the way to ask
            // for a stop.
            ControlBox = false;
            lblProgress = new Label();
            lblProgress.SetBounds(12, 8, 376, 20);
            pbProgress = new ProgressBar();
            pbProgress.SetBounds(12, 32, 376, 20);
            btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = MessageFactory.GetString("Cancel", "Cancel");
            btnCancel.SetBounds(313, 64, 75, 26);
            btnCancel.Click += delegate(object sender, EventArgs e) { bCancelled = true; };
            Controls.AddRange(new Control[] { lblProgress, pbProgress, btnCancel });
        }

        /// <summary>
        /// Setting min or max does not refresh the caption; the shown percentage changes only on
        /// the next value or progtext write.
        /// </summary>
        public int min
        {
            get { return pbProgress.Minimum; }
            set { pbProgress.Minimum = value; }
        }

        public int max
        {
            get { return pbProgress.Maximum; }
            set { pbProgress.Maximum = value; }
        }

        public int value
        {
            get { return pbProgress.Value; }
            set
            {
                // ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum,
                // so the value is clamped first; with min 0 and max 10, writing 12 shows 10 and
                // writing -3 shows 0.
                pbProgress.Value = Math.Max(pbProgress.Minimum, Math.Min(pbProgress.Maximum, value));
                ShowText();
            }
        }

        public string progtext
        {
            get { return m_progtext; }
            set
            {
                m_progtext = value;
                ShowText();
            }
        }

        private void ShowText()
        {
            int nrange = pbProgress.Maximum - pbProgress.Minimum;
            // Integer division truncates: with min 0, max 3 and value 2 the percentage is 200 / 3
            // = 66. An empty range gives 0 instead of dividing by zero.
            int npercent = nrange > 0 ? (pbProgress.Value - pbProgress.Minimum) * 100 / nrange : 0;
            lblProgress.Text = m_progtext.Replace("[Percent]", npercent.ToString());
        }
    }
}
