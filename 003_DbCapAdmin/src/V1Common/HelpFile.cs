/*
 * Opens a compiled HTML help file from the shared Help folder under common program files at a
 * given topic id, with the file name chosen by the pressed key.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace V1Common
{
    public class HelpFile
    {

        /// <summary>
        /// This returns the help file based on the key presses
        /// </summary>
        public static bool GetHelp(Control ctlparent, string topic, string helpname, string key)
        {
            string sPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            string sHelpPath = Path.Combine(sPath, @"ElviRa Shared\Help\");
            string sFile = string.Empty;
            // F1 and mniHelp switch to elvira and F2 to the literal text helpname; any other key
            // keeps the name the caller passed.
            switch (key)
            {
                case "F1":
                case "mniHelp":
                    helpname = "elvira";
                    break;
                case "F2":
                    helpname = "helpname";
                    break;
            }

            // For example, helpname "elvira" gives "...\ElviRa Shared\Help\elvira.chm".
            sFile = sHelpPath + helpname + ".chm";
            Help.ShowHelp(ctlparent, sFile, HelpNavigator.TopicId, topic);
            // Returns true on every call, whatever ShowHelp finds.
            return true;
        }

    }
}
