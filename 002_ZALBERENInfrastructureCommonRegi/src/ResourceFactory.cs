using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace ZALBEREN.Globalization
{
    /// <summary>
    /// One string table, read from the folder Strings beside the program: &lt;name&gt;.txt holds
    /// the English text, &lt;name&gt;.fr.txt and &lt;name&gt;.fr-FR.txt (where present) replace
    /// its entries for French and for French (France). Each line is key=value; lines starting
    /// with # and lines without = are skipped.
    /// </summary>
    public abstract class ResourceFactory
    {
        private string _tableName;
        private Dictionary<string, string> _strings;

        protected ResourceFactory(string tableName)
        {
            _tableName = tableName;
        }

        /// <summary>
        /// Loads the table for the thread's current UI culture.
        /// </summary>
        public void InitializeResource()
        {
            Load(CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Makes the culture the thread's UI culture and loads its table.
        /// </summary>
        public virtual void ApplyCulture(CultureInfo culture)
        {
            Thread.CurrentThread.CurrentUICulture = culture;
            Load(culture);
        }

        /// <summary>
        /// The defaultValue is returned when the table lacks the key. The table is loaded on
        /// first use when InitializeResource has not run.
        /// </summary>
        protected string Lookup(string key, string defaultValue)
        {
            if (_strings == null)
                InitializeResource();
            string value;
            if (key != null && _strings.TryGetValue(key, out value))
                return value;
            return defaultValue;
        }

        private void Load(CultureInfo culture)
        {
            // English first, then the neutral culture, then the specific one.
            List<string> suffixes = new List<string>();
            for (CultureInfo c = culture; c != null && c.Name != string.Empty; c = c.Parent)
                suffixes.Insert(0, "." + c.Name);
            suffixes.Insert(0, string.Empty);

            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Strings");
            Dictionary<string, string> strings = new Dictionary<string, string>();
            foreach (string suffix in suffixes)
            {
                string path = Path.Combine(folder, _tableName + suffix + ".txt");
                if (!File.Exists(path))
                    continue;
                foreach (string line in File.ReadAllLines(path))
                {
                    int pos = line.IndexOf('=');
                    if (pos <= 0 || line.StartsWith("#"))
                        continue;
                    strings[line.Substring(0, pos).Trim()] = line.Substring(pos + 1);
                }
            }
            _strings = strings;
        }
    }
}
