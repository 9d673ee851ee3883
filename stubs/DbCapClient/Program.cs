// Stand-in for DbCapClient.exe, the product's separate document-capture program that the
// administration client starts for "view document", "view next document" and "open next
// document". It shows the arguments it was started with and the capture server the
// administration client left for it under HKEY_CURRENT_USER\Software\Version One\DbCapture\Settings.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DbCapClient
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string server = "", port = "";
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Version One\DbCapture\Settings"))
            {
                if (key != null)
                {
                    server = Convert.ToString(key.GetValue("server", ""));
                    port = Convert.ToString(key.GetValue("port", ""));
                }
            }

            Form form = new Form();
            form.Text = "DbCapClient (stand-in)";
            form.ClientSize = new Size(420, 220);
            TextBox text = new TextBox();
            text.Multiline = true;
            text.ReadOnly = true;
            text.Dock = DockStyle.Fill;
            text.Text = "DbCapClient stand-in started with:\r\n  " + string.Join("\r\n  ", args)
                + "\r\n\r\nCapture server: " + server + ":" + port;
            Button close = new Button();
            close.Text = "Close";
            close.Dock = DockStyle.Bottom;
            close.Click += delegate { form.Close(); };
            form.Shown += delegate { text.Select(0, 0); };
            form.Controls.Add(text);
            form.Controls.Add(close);
            Application.Run(form);
        }
    }
}
