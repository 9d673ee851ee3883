/*
 * Reads and writes application settings under a key in HKEY_LOCAL_MACHINE through a process-wide
 * singleton. Inititalize opens the key at the given path, trying for write access first and
 * falling back to read-only, and records which one worked in AdminLogin. It then builds a shared
 * RegistryUtil for the default application name. The static get, save and delete methods either
 * use that shared RegistryUtil or build a new one on the same root key for another application
 * name. Inititalize must therefore be called on Instance before any of them.
 */
using System;
using Microsoft.Win32;
using ZALBEREN.ProfileUtilities;
using System.Windows.Forms;

namespace ZALBEREN.Infrastructure.Common.RegistryUtils
{
    public class RegistryHelper
    {

        /// <summary>
        /// Created lazily by Instance; the static methods read _rootKey and _applicationName
        /// through it.
        /// </summary>
        private static RegistryHelper _instance;
        private string _registryPath = string.Empty;
        /// <summary>
        /// Lock held while Inititalize replaces the path, root key and shared RegistryUtil.
        /// </summary>
        private static object syncRoot = new Object();
        /// <summary>
        /// Shared RegistryUtil for the default application name, used by the three-argument
        /// getters, DeleteSetting and SaveSetting; it stays null until Inititalize runs.
        /// </summary>
        private static RegistryUtil _registry = null;
        /// <summary>
        /// True when the writable open succeeded, false after the read-only fallback.
        /// </summary>
        private static bool admin;
        private string _applicationName = string.Empty;

        #region Properties
        private RegistryKey _rootKey;

        public static bool AdminLogin
        {
            get { return admin; }
            set { admin = value; }
        }

        public static RegistryHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RegistryHelper();
                }
                return _instance;
            }
        }
        #endregion
        #region Public Methods

        public void Inititalize(string regPath, string appName)
        {
            lock (syncRoot)
            {
                _registryPath = regPath;
                _applicationName = appName;
                try
                {
                    // An exception from the writable open, such as denied access, sends control to
                    // the catch, which retries read-only.
                    _rootKey = Registry.LocalMachine.OpenSubKey(regPath, true);
                    AdminLogin = true;
                }
                catch
                {
                    _rootKey = Registry.LocalMachine.OpenSubKey(regPath, false);
                    AdminLogin = false;
                }
                // Rebuilt on every call, so a second Inititalize moves all shared-accessor methods
                // to the new key and application name.
                _registry = new RegistryUtil(_rootKey, appName);
            }
        }

        /// <summary>
        /// Gets the setting Int.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">The entry.</param>
        /// <param name="defaultValue">The default value.</param>
        public static int GetSettingInt(string section, string entry, int defaultValue)
        {
            // The int, bool and string getters each call the matching typed GetValue overload on
            // the shared RegistryUtil.
            return (_registry ).GetValue(section, entry, defaultValue);
        }
        public static bool GetSettingBool(string section, string entry, bool defaultValue)
        {
            return (_registry ).GetValue(section, entry, defaultValue);
        }
        public static string GetSettingString(string section, string entry, string defaultValue)
        {
            return (_registry ).GetValue(section, entry, defaultValue);

        }

        public static void SaveCustomSetting(string applicationName, string section, string entry, object value)
        {
            RegistryUtil registry = null;
            // A null or empty name falls back to the name given to Inititalize, so
            // SaveCustomSetting("", "UI", "Width", 800) writes under the default application.
            if (!String.IsNullOrEmpty(applicationName))
                registry = new RegistryUtil(RegistryHelper._instance._rootKey, applicationName);
            else
                registry = new RegistryUtil(RegistryHelper._instance._rootKey, _instance._applicationName);
            registry.SetValue(section, entry, value);
        }
        public static string GetCustomSetting(Microsoft.Win32.RegistryKey dbClientRoot, string section, string entry, string defaultValue)
        {
            // The section is also passed as the application name, and the root key comes from the
            // caller rather than from Inititalize.
            RegistryUtil registry = new RegistryUtil(dbClientRoot, section);
            return registry.GetValue(section, entry, defaultValue);
        }

        public static object GetSetting(string application, string section, string entry, object defaultValue)
        {
            object result = null;
            RegistryUtil registry = null;
            if (!String.IsNullOrEmpty(application))
                registry = new RegistryUtil(_instance._rootKey, application);
            else
                registry = new RegistryUtil(_instance._rootKey, _instance._applicationName);
            // Dispatches on the runtime type name of defaultValue, so 5 gives "INT32" and the int
            // overload. Any other type matches no case and null is returned, and defaultValue must
            // not be null.
            switch (defaultValue.GetType().Name.ToUpper())
            {
                case "INT32":
                    result = registry.GetValue(section, entry, Convert.ToInt32(defaultValue));
                    break;
                case "STRING":
                    // Concatenating with string.Empty turns the object into a string for the
                    // string overload.
                    result = registry.GetValue(section, entry, defaultValue + string.Empty);
                    break;
                case "BOOLEAN":
                    result = registry.GetValue(section, entry, Convert.ToBoolean(defaultValue));
                    break;
            }
            return result;
        }

        public static string GetSettingString(string application, string session, string entry, string defaultValue)
        {
            // Unlike GetSetting, this overload passes an empty application name to RegistryUtil
            // unchanged.
            RegistryUtil registry = new RegistryUtil(_instance._rootKey, application);
            string result = registry.GetValue(session, entry, defaultValue);
            return result;
        }
        /// <summary>
        /// Deletes the setting.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">The entry.</param>
        /// <param name="isDeleteSubKeyTree">if set to <c>true</c> [is delete sub key tree].</param>
        public static void DeleteSetting(string section, string entry, bool isDeleteSubKeyTree)
        {
            // True removes the whole section and ignores entry; false removes only that one entry.
            if (isDeleteSubKeyTree)
                _registry.RemoveSection(section);
            else
                _registry.RemoveEntry(section, entry);
        }
        public static void SaveSetting(string section, string entry, string strSetting)
        {
            // Passes the string as an object, the same way as the other SaveSetting overload.
            _registry.SetValue(section, entry, (object)strSetting);
        }
        public static void SaveSetting(string section, string entry, object value)
        {
            _registry.SetValue(section, entry, value);
        }
        #endregion
    }
}
