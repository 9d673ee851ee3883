using System.Collections.Generic;

namespace DbCapAdmin
{
    public class Constants
    {
        /// <summary>
        /// The fixed queue states. A profile's own states take other numbers.
        /// </summary>
        public enum dbcStates
        {
            BEINGPROCESSED = 0,
            TOBECHECKED = 1,
            EXPORTED = 2,
            TOBEEXPORTED = 3
        }
    }

    public class ValueFactory
    {
        /// <summary>
        /// Field data type codes: 2 and 4 are converted as numbers, 3 and 100 as dates.
        /// </summary>
        public enum FieldType
        {
            SIGNED_NUM = 2,
            DATE = 3,
            REAL_NUM = 4,
            DATETIME_TZ = 100
        }
    }

    /// <summary>
    /// The profiles the server offers, as rows of name and display name.
    /// </summary>
    public class ProfileList
    {
        private List<string[]> m_rows = new List<string[]>();

        public int Count
        {
            get { return m_rows.Count; }
        }

        public void LoadProfiles(List<string[]> rowlist)
        {
            m_rows = new List<string[]>(rowlist);
        }

        public string GetProfileName(int index)
        {
            return m_rows[index][0];
        }

        public string GetProfileDisplayName(int index)
        {
            return m_rows[index][1];
        }

        /// <summary>
        /// The row of the named profile, or null.
        /// </summary>
        public string[] FindProfile(string name)
        {
            return m_rows.Find(delegate(string[] row) { return row[0] == name; });
        }

        public string FindProfileDisplayName(string name)
        {
            string[] row = FindProfile(name);
            return row == null ? "" : row[1];
        }
    }
}
