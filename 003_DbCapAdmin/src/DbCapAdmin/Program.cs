/*
 * Starts the admin application. It loads the localized UI and message resources, applies the
 * embedded skin, and adds TLS 1.1 and 1.2 to the allowed protocols. It then runs the main form
 * with the command-line arguments.
 */
using System;
using System.Windows.Forms;
using ZALBEREN.Globalization;
using DbCapCommon;
using System.Net;
using V1Common;

namespace DbCapAdmin
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            UIFactory.SetLocalization();
            UIFactory.Instance.InitializeResource();
            MessageFactory.Instance.InitializeResource();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // CreateSubKey opens the key, or creates it under the current user if it is missing.
            // The path comes from the StyleRegistryPath app setting.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(System.Configuration.ConfigurationManager.AppSettings["StyleRegistryPath"]);
            string stylePath = (string)key.GetValue("StylePath");
            string style = (string)key.GetValue("Style");
            V1Styling.ApplyStyling("DbCapAdmin.Properties.skin", false);
            try
            {
	            // The |= adds these protocols to those already allowed rather than replacing them.
	            System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11;
	            System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            }
            catch (Exception exc)
            {
                // A failure here is only logged, and startup continues.
                Globals.LogClientDebugMessage("Failed to add TLS 1.2 as security protocol: " + exc.Message);
            }
            // Blocks until the main form closes.
            Application.Run(new frmMain(args));

        }
    }
}
