/*
 * Opens registry keys from full paths and reads or writes one named value in them. OpenKey splits
 * the path into a hive and a subkey. The readers open without creating and turn any failure into
 * the default, while the writers create the key and let errors reach the caller.
 */
using System;
using Microsoft.Win32;

namespace V1Registry
{
    /// <summary>
    /// Reads and writes registry values on full paths that start with the hive's name, such as
    /// HKEY_CURRENT_USER\Software\... A missing or unreadable value gives the default.
    /// </summary>
    public class RegEdit
    {
        private static RegistryKey OpenKey(string strpath, bool bcreate)
        {
            // Only the first backslash splits the path, so HKEY_CURRENT_USER\A\B gives the hive
            // HKEY_CURRENT_USER and the subkey A\B.
            int npos = strpath.IndexOf('\\');
            string strhive = npos < 0 ? strpath : strpath.Substring(0, npos);
            string strsubkey = npos < 0 ? "" : strpath.Substring(npos + 1);
            RegistryKey objhive;
            // Hive names match in any letter case; any other name throws.
            switch (strhive.ToUpper())
            {
                case "HKEY_LOCAL_MACHINE": objhive = Registry.LocalMachine; break;
                case "HKEY_CURRENT_USER": objhive = Registry.CurrentUser; break;
                case "HKEY_CLASSES_ROOT": objhive = Registry.ClassesRoot; break;
                case "HKEY_USERS": objhive = Registry.Users; break;
                default: throw new ArgumentException("Unknown registry hive: " + strhive);
            }
            // OpenSubKey gives null for a missing key, while CreateSubKey makes each missing key
            // on the path.
            return bcreate ? objhive.CreateSubKey(strsubkey) : objhive.OpenSubKey(strsubkey);
        }

        public static string GetSetting(string strpath, string strname, string strdefault)
        {
            try
            {
                using (RegistryKey objkey = OpenKey(strpath, false))
                {
                    object objvalue = objkey == null ? null : objkey.GetValue(strname);
                    return objvalue == null ? strdefault : objvalue.ToString();
                }
            }
            catch (Exception)
            {
                return strdefault;
            }
        }

        public static int GetSetting(string strpath, string strname, int ndefault)
        {
            int nvalue;
            // The default goes in as text, so an absent value parses back to it. A saved DWord 42
            // comes back as "42" and then 42, while text such as "abc" gives ndefault.
            return Int32.TryParse(GetSetting(strpath, strname, ndefault.ToString()), out nvalue) ? nvalue : ndefault;
        }

        public static void SaveSetting(string strpath, string strname, string strvalue)
        {
            using (RegistryKey objkey = OpenKey(strpath, true))
            {
                // A null value is stored as an empty string, so a later GetSetting returns ""
                // rather than the default.
                objkey.SetValue(strname, strvalue ?? "");
            }
        }

        public static void SaveSetting(string strpath, string strname, int nvalue)
        {
            using (RegistryKey objkey = OpenKey(strpath, true))
            {
                objkey.SetValue(strname, nvalue, RegistryValueKind.DWord);
            }
        }
    }
}
