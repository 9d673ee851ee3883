using System;
using Microsoft.Win32;

namespace ZALBEREN.ProfileUtilities
{
    /// <summary>
    /// Settings of one application, kept in the registry as values under
    /// &lt;root&gt;\&lt;application&gt;\&lt;section&gt;.
    /// </summary>
    public class RegistryUtil
    {
        private RegistryKey _rootKey;
        private string _applicationName = string.Empty;

        /// <summary>
        /// A null root key (one that could not be opened) reads every setting as its default.
        /// </summary>
        public RegistryUtil(RegistryKey rootKey, string applicationName)
        {
            _rootKey = rootKey;
            _applicationName = applicationName;
        }

        #region Public Methods

        /// <summary>
        /// The default is returned when the value is absent or does not convert.
        /// </summary>
        public int GetValue(string section, string entry, int defaultValue)
        {
            object value = ReadValue(section, entry);
            try
            {
                return value == null ? defaultValue : Convert.ToInt32(value);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Reads "True"/"False" as stored by SetValue, or a number (0 is false).
        /// </summary>
        public bool GetValue(string section, string entry, bool defaultValue)
        {
            object value = ReadValue(section, entry);
            try
            {
                return value == null ? defaultValue : Convert.ToBoolean(value);
            }
            catch
            {
                return defaultValue;
            }
        }

        public string GetValue(string section, string entry, string defaultValue)
        {
            object value = ReadValue(section, entry);
            return value == null ? defaultValue : value.ToString();
        }

        /// <summary>
        /// Creates the section when absent. An int is stored as a number, anything else as the
        /// registry stores it (a bool as its text).
        /// </summary>
        public void SetValue(string section, string entry, object value)
        {
            using (RegistryKey key = _rootKey.CreateSubKey(SectionPath(section)))
            {
                key.SetValue(entry, value);
            }
        }

        /// <summary>
        /// Deletes the section with all its values; an absent section is ignored.
        /// </summary>
        public void RemoveSection(string section)
        {
            using (RegistryKey key = _rootKey.OpenSubKey(_applicationName, true))
            {
                if (key != null)
                    key.DeleteSubKeyTree(section, false);
            }
        }

        /// <summary>
        /// Deletes one value; an absent section or value is ignored.
        /// </summary>
        public void RemoveEntry(string section, string entry)
        {
            using (RegistryKey key = _rootKey.OpenSubKey(SectionPath(section), true))
            {
                if (key != null)
                    key.DeleteValue(entry, false);
            }
        }
        #endregion

        private string SectionPath(string section)
        {
            return _applicationName + "\\" + section;
        }

        private object ReadValue(string section, string entry)
        {
            if (_rootKey == null)
                return null;
            using (RegistryKey key = _rootKey.OpenSubKey(SectionPath(section)))
            {
                return key == null ? null : key.GetValue(entry);
            }
        }
    }
}
