// Stand-in for DbLoginLib, the client of the product's sign-in service.
// Places the controls of its small dialogs: labelled rows, then OK (and Cancel).
using System.Drawing;
using System.Windows.Forms;

namespace DbLoginLib
{
    internal static class DialogLayout
    {
        public static void Start(Form form, string title, int width)
        {
            form.Text = title;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MaximizeBox = form.MinimizeBox = form.ShowInTaskbar = false;
            form.ClientSize = new Size(width, 10);
        }

        // A label on the left and the control right of it, below what is already on the form.
        public static void Row(Form form, string label, Control control)
        {
            int y = form.ClientSize.Height;
            form.Controls.Add(new Label { Text = label, Location = new Point(10, y + 3), AutoSize = true });
            control.Location = new Point(150, y);
            control.Width = form.ClientSize.Width - 160;
            form.Controls.Add(control);
            form.ClientSize = new Size(form.ClientSize.Width, y + control.Height + 8);
        }

        public static void Buttons(Form form, bool cancel)
        {
            int y = form.ClientSize.Height + 4;
            int x = form.ClientSize.Width - 10;
            if (cancel)
            {
                Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
                x -= btnCancel.Width;
                btnCancel.Location = new Point(x, y);
                form.Controls.Add(btnCancel);
                form.CancelButton = btnCancel;
                x -= 8;
            }
            Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK };
            btnOK.Location = new Point(x - btnOK.Width, y);
            form.Controls.Add(btnOK);
            form.AcceptButton = btnOK;
            if (!cancel)
            {
                form.CancelButton = btnOK;
                form.ActiveControl = btnOK;
            }
            form.ClientSize = new Size(form.ClientSize.Width, y + btnOK.Height + 10);
        }
    }
}
