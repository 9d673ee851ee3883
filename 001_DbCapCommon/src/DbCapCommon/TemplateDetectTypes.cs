/*
 * Loads and saves a template detection configuration kept as a text file of Name:Value lines
 * grouped under bracketed section headers. Read first sorts the trimmed lines into a dictionary
 * keyed by upper-cased header. It then fills the root settings from [MAIN], the numbered types
 * from [TYPE1], [TYPE2] and onward, and last an optional [TYPE256] type. Write emits the same
 * layout from the in-memory lists. Both methods report failure with a false result and a message
 * in the ref string. FindDetectType looks a type up by its type number, and Copy builds an
 * instance with its own lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace DbCapCommon
{
    public class TemplateDetectTypes
    {
        /// <summary>
        /// Keys are whole header lines upper-cased with their brackets, such as "[MAIN]" or
        /// "[TYPE3]". Each value holds that section's setting lines in file order. ReadFileSettings
        /// rebuilds it on each Read, and the Extract methods only read from it.
        /// </summary>
        private Dictionary<string, List<string>> m_tpldtfilesections = new Dictionary<string, List<string>>(); // file by section
        /// <summary>
        /// Starts at 1, the same value PopulateRoot falls back to when the file's Validate value
        /// isn't an integer.
        /// </summary>
        private int m_validate = 1;

        /// <summary>
        /// Filled from Discard1..DiscardN in [MAIN]; Write saves it back in list order.
        /// </summary>
        private List<string> m_discardindentifiers = new List<string>();
        /// <summary>
        /// Numbered types in section order, with the optional type 256 appended after them by Read.
        /// </summary>
        private List<TemplateDetectType> m_templatedetecttypes = new List<TemplateDetectType>();

        /// <summary>
        /// Returns the list itself, not a copy, so changes made through it affect what Write saves
        /// and what FindDetectType searches.
        /// </summary>
        public List<TemplateDetectType> TemplateDetecTypes
        {
            get
            {
                return m_templatedetecttypes;
            }

            set
            {
                m_templatedetecttypes = value;
            }
        }

        public List<string> DiscardIndentifiers
        {
            get
            {
                return m_discardindentifiers;
            }

            set
            {
                m_discardindentifiers = value;
            }
        }

        public int Validate
        {
            get
            {
                return m_validate;
            }

            set
            {
                m_validate = value;
            }
        }

        /// <summary>
        /// Writes the body of one type; the caller writes the section header. Locate is left out
        /// when it is 0, which is also the value read back when the line is absent. Country is
        /// skipped for type 256 and for a REG format. The length, delimiter and space settings are
        /// written only when Country is ##CUSTOM## in any case. Search strings follow their count
        /// and are numbered from 1, matching what PopulateTemplateDetectType reads back.
        /// </summary>
        private void WriteTemplateDetectType(StreamWriter sw, TemplateDetectType objtemplatedetecttype)
        {
            sw.WriteLine("Format:" + objtemplatedetecttype.Format);
            sw.WriteLine("DisplayName:" + objtemplatedetecttype.DisplayName);

            if (objtemplatedetecttype.Locate != 0)
                sw.WriteLine("Locate:" + objtemplatedetecttype.Locate);

            sw.WriteLine("DistanceConst:" + objtemplatedetecttype.FloatingDistanceConst);

            if (objtemplatedetecttype.TemplateType != "256" && objtemplatedetecttype.Format.ToUpper() != "REG")
                sw.WriteLine("Country:" + objtemplatedetecttype.Country);

            if (objtemplatedetecttype.Country.ToUpper() == "##CUSTOM##")
            {
                sw.WriteLine("MinLength:" + objtemplatedetecttype.MinDigits);
                sw.WriteLine("MaxLength:" + objtemplatedetecttype.MaxDigits);

                if (!string.IsNullOrEmpty(objtemplatedetecttype.DelimsAllowed))
                    sw.WriteLine("DelimitersAllowed:" + objtemplatedetecttype.DelimsAllowed);

                // The bool is written as True or False. On reading, only 1 or TRUE in any case
                // sets SpacesAllowed, so False leaves the reader's value as it was.
                sw.WriteLine("SuppressSpaces:" + objtemplatedetecttype.SpacesAllowed);
            }

            if (!string.IsNullOrEmpty(objtemplatedetecttype.CountryFormat))
                sw.WriteLine("CountryFormat:" + objtemplatedetecttype.CountryFormat);

            sw.WriteLine("SearchCount:" + objtemplatedetecttype.SearchStrings.Count);
            for (int i = 0; i < objtemplatedetecttype.SearchStrings.Count; i++)
            {
                sw.WriteLine("Search" + (i + 1) + ":" + objtemplatedetecttype.SearchStrings[i]);
            }
        }

        /// <summary>
        /// Writes the [MAIN] body: the Validate number, then DiscardCount followed by
        /// Discard1..DiscardN.
        /// </summary>
        private void WriteRoot(StreamWriter sw)
        {
            sw.WriteLine("Validate:" + m_validate);

            sw.WriteLine("DiscardCount:" + m_discardindentifiers.Count);
            for (int i = 0; i < m_discardindentifiers.Count; i++)
            {
                sw.WriteLine("Discard" + (i + 1) + ":" + m_discardindentifiers[i]);
            }
        }

        // write the detect types into a text file
        public bool Write(string filename, ref string strerrmsg)
        {
            // Overwrites any existing file and uses the platform default encoding, which is the
            // same encoding ReadFileSettings reads with. The layout is a version line, then
            // [Main], then one [TypeN] section per list entry in list order, each section followed
            // by a blank line. Header case does not matter because Read upper-cases headers. Any
            // exception becomes false with its message in strerrmsg. The finally block closes the
            // writer, which flushes the buffered text.
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filename, false, System.Text.Encoding.Default);

                // The version line comes before any header. On reading it ends up in the first
                // section's list, but it has no colon, so the parsers skip it.
                sw.WriteLine("ver0.946");
                sw.WriteLine("");
                sw.WriteLine("[Main]");
                WriteRoot(sw);
                sw.WriteLine("");

                for (int i = 0; i < m_templatedetecttypes.Count; i++)
                {
                    // The floating type is written as [Type256] wherever it sits in the list; Read
                    // still loads it last.
                    sw.WriteLine("[Type" + m_templatedetecttypes[i].TemplateType + "]");
                    WriteTemplateDetectType(sw, m_templatedetecttypes[i]);
                    sw.WriteLine("");
                }

                return true;
            }
            catch (Exception e)
            {
                strerrmsg = e.Message;
                return false;
            }
            finally
            {
                if (sw != null) sw.Close();
            }
        }

        /// <summary>
        /// The steps must run in this order, because ReadFileSettings fills the dictionary that
        /// every Extract method reads. The first failing step stops the read and leaves its message
        /// in strerrmsg; types added before the failure stay in the list. Validate and the discard
        /// list are replaced only when the file sets them, so reading into a used instance can keep
        /// older values.
        /// </summary>
        public bool Read(string filename, ref string strerrmsg)
        {
            if (String.IsNullOrEmpty(filename))
            {
                strerrmsg = "Invalid template detection configuration file name";
                return false;
            }

            if (!ReadFileSettings(filename, ref strerrmsg))
                return false;  // invalid or missing tpl detection file

            if (!ExtractRoot(ref strerrmsg)) // mandatory section
                return false;

            if (!ExtractTemplateDetectTypes(ref strerrmsg)) // load all types 1, 2, 3, 4, 5, 6 etc..
                return false;

            if (!ExtractFloatingTemplateDetectType(ref strerrmsg))
                return false;
            return true;
        }

        // Template detect type 256 is a custom section only sent if required by server
        private bool ExtractFloatingTemplateDetectType(ref string strerrmsg)
        {
            // A missing [TYPE256] makes the dictionary indexer throw KeyNotFoundException, and the
            // catch swallows it, so the section is optional and its absence still returns true.
            // When present, it is populated like a numbered type and appended after them: sections
            // TYPE1, TYPE2 and TYPE256 give the list 1, 2, 256.
            List<string> lsttemplatedetecttype = null;

            try
            {
                lsttemplatedetecttype = m_tpldtfilesections["[TYPE256]"];
                if (lsttemplatedetecttype != null)
                {
                    TemplateDetectType objtemplatedetecttype = new TemplateDetectType();

                    objtemplatedetecttype.TemplateType = "256";
                    // A type 256 section without a Format value fails the whole Read even though
                    // the section itself is optional.
                    if (!PopulateTemplateDetectType(objtemplatedetecttype, lsttemplatedetecttype, ref strerrmsg))
                        return false;

                    m_templatedetecttypes.Add(objtemplatedetecttype);
                }
            }
            catch
            {
                // fail silently
            }
            return true;
        }

        /// <summary>
        /// Clears the list, then loads [TYPE1], [TYPE2] and so on until the first number with no
        /// stored section; the indexer throws for a missing key, and the catch turns that into the
        /// loop's exit. The numbering must be contiguous: with TYPE1, TYPE2 and TYPE4, only types 1
        /// and 2 are loaded. A header with no setting lines is never stored, so it also ends the
        /// sequence.
        /// </summary>
        private bool ExtractTemplateDetectTypes(ref string strerrmsg)
        {
            int i = 0;
            List<string> lsttemplatedetecttype = null;

            m_templatedetecttypes.Clear();
            while (true)
            {
                try
                {
                    lsttemplatedetecttype = m_tpldtfilesections["[TYPE" + (i + 1) + "]"];
                }
                catch
                {
                    break; // properties of one template detect
                }

                if (lsttemplatedetecttype == null)
                    break;

                TemplateDetectType objtemplatedetecttype = new TemplateDetectType();

                // The section number is stored as text, which is what FindDetectType compares
                // against.
                objtemplatedetecttype.TemplateType = (i + 1).ToString();
                if (!PopulateTemplateDetectType(objtemplatedetecttype, lsttemplatedetecttype, ref strerrmsg))
                    return false;

                m_templatedetecttypes.Add(objtemplatedetecttype);
                i++;
            }
            return true;
        }

        /// <summary>
        /// [MAIN] is required. The catch maps the missing-key exception, and any exception thrown
        /// inside PopulateRoot, to the "Main section missing" message.
        /// </summary>
        private bool ExtractRoot(ref string strerrmsg)
        {
            List<string> lstrootdata = null;

            try
            {
                lstrootdata = m_tpldtfilesections["[MAIN]"];
                PopulateRoot(lstrootdata, ref strerrmsg);
                return true;
            }
            catch
            {
                strerrmsg = "Main section missing";
                return false;
            }
        }

        /// <summary>
        /// Scans every line for a name before the first colon and compares names without regard to
        /// case. Lines with no colon or a leading colon are ignored, as are unknown names. The
        /// value is everything after the first colon, so it may contain colons itself. DiscardCount
        /// clears the list and then fetches Discard1..DiscardN from the same section, skipping
        /// missing or empty entries: DiscardCount:3 with Discard1:A and Discard3:C yields A, C.
        /// </summary>
        private void PopulateRoot(List<string> lstrootdata, ref string strerrmsg)
        {
            foreach (string finfo in lstrootdata)
            {
                int pos = finfo.IndexOf(':');
                if (pos > 0)
                {
                    string name = finfo.Substring(0, pos);
                    string value = "";

                    // A line that ends at its colon, such as "Validate:", keeps an empty value,
                    // and the numeric parse turns that into the default.
                    if (pos < finfo.Length - 1)
                        value = finfo.Substring(pos + 1);

                    if (name.ToUpper() == "VALIDATE")
                        m_validate = ApplySettingToNumeric(value, 1);
                    else if (name.ToUpper() == "DISCARDCOUNT")
                    {
                        m_discardindentifiers.Clear();
                        int ndiscardcount = ApplySettingToNumeric(value, 0);

                        for (int j = 0; j < ndiscardcount; j++)
                        {
                            // FindValue needs the upper-case name and returns the first matching
                            // line, so a repeated DiscardN keeps its first value.
                            string strdiscard = FindValue("DISCARD" + (j + 1), lstrootdata);
                            if (!string.IsNullOrEmpty(strdiscard))
                                m_discardindentifiers.Add(strdiscard);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies each recognised setting to the type in line order. Search1..SearchN lines are
        /// used only through the SearchCount lookup. A numeric setting falls back to its default
        /// when its text isn't an integer: DistanceConst:abc gives 100, and Locate:x gives 0. Only
        /// Format is checked at the end. A missing or empty Format fails the section, prints the
        /// message to the console and returns false.
        /// </summary>
        private bool PopulateTemplateDetectType(TemplateDetectType objtemplatedetecttype, List<string> lsttemplatedetecttype, ref string strerrmsg)
        {
            string tmpvalue = "";

            foreach (string finfo in lsttemplatedetecttype)
            {
                int pos = finfo.IndexOf(':');
                if (pos > 0)
                {
                    string name = finfo.Substring(0, pos);
                    string value = "";
                    if (pos < finfo.Length - 1)
                        value = finfo.Substring(pos + 1);

                    if (name.ToUpper() == "FORMAT")    // mandatory
                        objtemplatedetecttype.Format = ApplySettingToString(value, "");
                    else if (name.ToUpper() == "DISPLAYNAME")    // mandatory
                        objtemplatedetecttype.DisplayName = ApplySettingToString(value, "");
                    else if (name.ToUpper() == "LOCATE")
                        objtemplatedetecttype.Locate = ApplySettingToNumeric(value, 0);
                    else if (name.ToUpper() == "DISTANCECONST") // optional, default is 100
                        objtemplatedetecttype.FloatingDistanceConst = ApplySettingToNumeric(value, 100);
                    else if (name.ToUpper() == "COUNTRY")
                        objtemplatedetecttype.Country = ApplySettingToString(value, "");
                    else if (name.ToUpper() == "MINLENGTH")
                    {
                        // A negative minimum is reset to 5, the same value used for non-numeric
                        // text.
                        objtemplatedetecttype.MinDigits = ApplySettingToNumeric(value, 5);
                        if (objtemplatedetecttype.MinDigits < 0)
                            objtemplatedetecttype.MinDigits = 5;
                    }
                    else if (name.ToUpper() == "MAXLENGTH")
                    {
                        // The maximum is raised to at least the minimum held at that moment, so
                        // line order matters. MinLength:8 followed by MaxLength:6 gives 8..8, but
                        // MaxLength placed before MinLength is compared with whatever minimum the
                        // type held before MinLength was read.
                        objtemplatedetecttype.MaxDigits = ApplySettingToNumeric(value, 9);
                        if (objtemplatedetecttype.MaxDigits < objtemplatedetecttype.MinDigits)
                            objtemplatedetecttype.MaxDigits = objtemplatedetecttype.MinDigits;
                    }
                    else if (name.ToUpper() == "DELIMITERSALLOWED")
                        objtemplatedetecttype.DelimsAllowed = ApplySettingToString(value, "");
                    else if (name.ToUpper() == "SUPPRESSSPACES")
                    {
                        tmpvalue = ApplySettingToString(value, "");
                        // Only 1 or TRUE in any case sets the flag; any other value leaves
                        // SpacesAllowed unchanged rather than clearing it.
                        if (tmpvalue == "1" || tmpvalue.ToUpper() == "TRUE") objtemplatedetecttype.SpacesAllowed = true;

                    }
                    else if (name.ToUpper() == "COUNTRYFORMAT")
                        objtemplatedetecttype.CountryFormat = ApplySettingToString(value, "");
                    else if (name.ToUpper() == "SEARCHCOUNT")
                    {
                        // Works like DiscardCount: looks up Search1..SearchN in this section and
                        // appends only the non-empty values, so SearchCount:2 with only Search2
                        // present adds one string. Each further SearchCount line appends the found
                        // strings again.
                        int nSearchstrCount = ApplySettingToNumeric(value, 0);
                        for (int i = 0; i < nSearchstrCount; i++)
                        {
                            tmpvalue = FindValue("SEARCH" + (i + 1), lsttemplatedetecttype);
                            if (!string.IsNullOrEmpty(tmpvalue))
                                objtemplatedetecttype.SearchStrings.Add(tmpvalue);
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(objtemplatedetecttype.Format))
            {
                strerrmsg = "Data format error in template detection type section.";
                Console.WriteLine(strerrmsg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the default for null or empty text and otherwise returns the text unchanged;
        /// with a default of "", callers get an empty string instead of null.
        /// </summary>
        private string ApplySettingToString(string value, string strdefault)
        {
            if (String.IsNullOrEmpty(value)) return strdefault;
            return value;
        }

        /// <summary>
        /// Int32.TryParse accepts surrounding whitespace, so "Validate: 2" gives 2. Empty text,
        /// non-digits and out-of-range numbers such as 99999999999 all give the default.
        /// </summary>
        private int ApplySettingToNumeric(string value, int ndefault)
        {
            int retvalue = 0;

            if (!Int32.TryParse(value, out retvalue))
                return ndefault;

            return retvalue;
        }

        /// <summary>
        /// Returns the value from the first line whose upper-cased name equals name exactly, or an
        /// empty string when no line matches, so a missing key and an empty value look the same.
        /// The caller must pass the name in upper case: "SEARCH2" matches "Search2:foo" and returns
        /// "foo".
        /// </summary>
        private string FindValue(string name, List<string> objsection)
        {
            string strname = "";
            string strvalue = "";

            int pos = 0;
            foreach (string finfo in objsection)
            {
                pos = finfo.IndexOf(':');
                if (pos > 0)
                {
                    strname = finfo.Substring(0, pos);
                    strvalue = "";

                    if (pos < finfo.Length - 1)
                        strvalue = finfo.Substring(pos + 1);

                    if (strname.ToUpper() == name)
                        return strvalue;
                }
            }

            return "";
        }

        //
        // This just groups the settings into the particular pieces allowing for quick lookup and updates
        // At the end I have all settings in a collection of dictionaries.
        //
        private bool ReadFileSettings(string filename, ref string strerrmsg)
        {
            // Each non-blank line is trimmed. A line that both starts with [ and ends with ] opens
            // a new section, keyed by its upper-cased text, so [Type1] and [TYPE1] are the same
            // key. Every other line goes into the current section's list.
            StreamReader tr = null;
            string strdata = "";
            string strcurrentsection = "";

            List<string> objsection = new List<string>();

            // Cleared before the existence check, so a failed Read leaves no sections from an
            // earlier one.
            m_tpldtfilesections.Clear();

            if (!File.Exists(filename))
            {
                strerrmsg = "Template detection configuration does not exist";
                return false;
            }
            try
            {
                tr = new StreamReader(filename, System.Text.Encoding.Default);
                while ((strdata = tr.ReadLine()) != null)
                {
                    if (!string.IsNullOrEmpty(strdata))
                    {
                        strdata = strdata.Trim();
                        int datalen = strdata.Length;
                        if (datalen == 0)
                            continue;

                        //
                        // look for the start of a section 
                        // if currentsection is blank then it's the first section so no dictionary to complete
                        // if current section is not blank then this is for a new section so add the dictionary 
                        //
                        if (strdata.Substring(0, 1) == "[" && strdata.Substring(datalen - 1) == "]")
                        {
                            // A section is stored only when it has at least one line, so an empty
                            // section counts as absent. The list is replaced only after a store,
                            // so lines before the first header stay in it and join the first
                            // section. A repeated header with content makes Add throw
                            // ArgumentException, which the catch reports as a failure.
                            if (!string.IsNullOrEmpty(strcurrentsection) && objsection.Count > 0)
                            {
                                m_tpldtfilesections.Add(strcurrentsection, objsection);
                                objsection = new System.Collections.Generic.List<string>();
                            }
                            strcurrentsection = strdata.ToUpper();
                        }
                        else // add settings to the existing section
                        {
                            objsection.Add(strdata);
                        }
                    }
                }
                // The last section has no following header to trigger storing it, so it is stored
                // here.
                if (!string.IsNullOrEmpty(strcurrentsection) && objsection.Count > 0)
                {
                    m_tpldtfilesections.Add(strcurrentsection, objsection);  // catch the last one
                }
                return true;
            }
            catch (Exception e)
            {
                strerrmsg = e.Message;
                return false;
            }
            finally
            {
                if (tr != null) tr.Close();
            }
        }

        /// <summary>
        /// Returns the first type whose TemplateType equals name ignoring case, or null when none
        /// matches; for example, "256" finds the type loaded from [TYPE256].
        /// </summary>
        public TemplateDetectType FindDetectType(string name)
        {
            for (int i = 0; i < m_templatedetecttypes.Count; i++)
            {
                if (name.ToUpper() == m_templatedetecttypes[i].TemplateType.ToUpper())
                    return m_templatedetecttypes[i];
            }

            return null;
        }
        
        // deep copy!
        public TemplateDetectTypes Copy()
        {
            // Builds a new instance whose discard list, type list and each type's SearchStrings
            // are new lists, so adding or removing entries on the copy leaves this instance
            // unchanged. The strings themselves are shared, and strings are immutable.
            return Copy(this);
        }

        private TemplateDetectTypes Copy(TemplateDetectTypes objtpldetecttypes)
        {
            // Every field is copied by name. A field added to TemplateDetectType must also be
            // added here, or the copy will carry that field's default value.
            TemplateDetectTypes detecttplinfo = new TemplateDetectTypes();

            detecttplinfo.Validate = m_validate;

            foreach (string discard in m_discardindentifiers)
            {
                detecttplinfo.DiscardIndentifiers.Add(discard);
            }

            foreach (TemplateDetectType detecttype in m_templatedetecttypes)
            {
                TemplateDetectType copytype = new TemplateDetectType();

                copytype.Country = detecttype.Country;
                copytype.CountryFormat = detecttype.CountryFormat;
                copytype.DelimsAllowed = detecttype.DelimsAllowed;
                copytype.DisplayName = detecttype.DisplayName;
                copytype.FloatingDistanceConst = detecttype.FloatingDistanceConst;
                copytype.Format = detecttype.Format;
                copytype.Locate = detecttype.Locate;
                copytype.MaxDigits = detecttype.MaxDigits;
                copytype.MinDigits = detecttype.MinDigits;
                foreach (string searchstr in detecttype.SearchStrings)
                {
                    copytype.SearchStrings.Add(searchstr);
                }
                copytype.SpacesAllowed = detecttype.SpacesAllowed;
                copytype.TemplateType = detecttype.TemplateType;

                detecttplinfo.TemplateDetecTypes.Add(copytype);
            }

            return detecttplinfo;
        }
    }
}
