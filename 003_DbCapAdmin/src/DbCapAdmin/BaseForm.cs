/*
 * A base window for the program's forms: its constructor gives each derived form the icon of the
 * running executable.
 */
using System;
using System.Windows.Forms;

namespace DbCapAdmin
{
    public class BaseForm : System.Windows.Forms.Form
    {
        public BaseForm()
        {
            // required when InitializeComponent is not used

            try
            {
                // Any failure to read that icon is swallowed, so the form still opens with the
                // standard icon.
                this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            }
            catch
            {
                //ignore
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseForm
            // 
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Name = "BaseForm";
            this.Load += new System.EventHandler(this.BaseForm_Load);
            this.ResumeLayout(false);

        }

      
       

        private void BaseForm_Load(object sender, System.EventArgs e)
        {
        }
    }


}
