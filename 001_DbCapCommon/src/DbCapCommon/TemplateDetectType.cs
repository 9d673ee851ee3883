/*
 * Holds the settings of one template detection type. Defaults stay in place when nothing sets a
 * property: a floating distance of 100, and 5 to 9 digits.
 */
using System.Collections.Generic;

namespace DbCapCommon
{
    /// <summary>
    /// One [TypeN] section of the template detection file, as TemplateDetectTypes reads and
    /// writes it.
    /// </summary>
    public class TemplateDetectType
    {
        /// <summary>
        /// The list object itself is fixed. Callers add and remove search strings through the
        /// SearchStrings getter.
        /// </summary>
        private List<string> m_searchstrings = new List<string>();

        public string TemplateType { get; set; } = "";
        public string Format { get; set; } = "";
        public string DisplayName { get; set; } = "";
        public int Locate { get; set; }
        public int FloatingDistanceConst { get; set; } = 100;
        public string Country { get; set; } = "";
        public int MinDigits { get; set; } = 5;
        public int MaxDigits { get; set; } = 9;
        public string DelimsAllowed { get; set; } = "";
        public bool SpacesAllowed { get; set; }
        public string CountryFormat { get; set; } = "";

        public List<string> SearchStrings
        {
            get { return m_searchstrings; }
        }
    }
}
