/*
 * Defines types that cross the WCF boundary, plus helpers for reading command-line switches. Field
 * holds the settings of one named field and can flatten itself into a string array whose length
 * depends on the client version. Candidates reads bracketed names from a text file into
 * CandidateProperties entries. RemoteFileInfo is a message contract that sends one stream with its
 * name, length and user data in headers, and DbCapWCFException carries an error text as a data
 * contract. CommandLine searches an argument array and blanks every argument it consumes, so a
 * later search cannot match it again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.IO;

namespace DbCapCommon
{
    [DataContract]
    public class Field
    {
        #region Members

        /// <summary>
        /// m_datatype and m_datalocation start at -1 and m_internalvalidatelevel at -100 only for
        /// instances built in code. DataContractSerializer does not run these initialisers, so an
        /// instance it creates from data that omits those members holds 0 instead.
        /// </summary>
        string m_name = "";
        string m_displayname  = "";
        int m_datatype = -1;
        int m_datalocation = -1;
        string m_candidate = "";
        int m_catagory = 0;
        int m_hidden = 0;
        int m_internalvalidatelevel = -100;
        string m_defaultvalue = "";
        string m_captionsearch = "";
        string m_pattern = "";
        int m_patternmode = 0;
        int m_patternallowoverride = 0;
        #endregion Members

        #region Data Members

        [DataMember(IsRequired = false)]
        public int PatternAllowOverride
        {
            get { return m_patternallowoverride; }
            set { m_patternallowoverride = value; }
        }

        /// <summary>
        /// Patternmode and Catagory carry no DataMember attribute, so they are not serialised and
        /// are 0 on a deserialised instance. Only Copy carries them between instances, and GetData
        /// reads Patternmode.
        /// </summary>
        public int Patternmode
        {
            get { return m_patternmode; }
            set { m_patternmode = value; }
        }

        [DataMember(IsRequired = false)]
        public string Pattern
        {
            get { return m_pattern; }
            set { m_pattern = value; }
        }

        [DataMember(IsRequired = false)]
        public int Hidden
        {
            get { return m_hidden; }
            set { m_hidden = value; }
        }
        
        [DataMember(IsRequired = false)]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
		
		 [DataMember(IsRequired = false)]
        public string DisplayName
        {
            get { return m_displayname; }
            set { m_displayname = value; }
        }
		
		 [DataMember(IsRequired = false)]
        public int DataType
        {
            get { return m_datatype; }
            set { m_datatype = value; }
        }
		
		 [DataMember(IsRequired = false)]
        public int DataLocation
        {
            get { return m_datalocation; }
            set { m_datalocation = value; }
        }
        
        [DataMember(IsRequired = false)]
        public string Candidate
        {
            get { return m_candidate; }
            set { m_candidate = value; }
        }

        [DataMember(IsRequired = false)]
        public int InternalValidateLevel
        {
            get { return m_internalvalidatelevel; }
            set { m_internalvalidatelevel = value; }
        }

        [DataMember(IsRequired = false)]
        public string DefaultValue
        {
            get { return m_defaultvalue; }
            set { m_defaultvalue = value; }
        }
        
        [DataMember(IsRequired = false)]
        public string CaptionSearch
        {
            get { return m_captionsearch; }
            set { m_captionsearch = value; }
        }

        public int Catagory
        {
            get { return m_catagory; }
            set { m_catagory = value; }
        }

        #endregion Data Members

        #region Methods
        /// <summary>
        /// Builds a positional string array: name, display name, data location, data type and
        /// hidden. For client version 101 or later it also adds pattern, pattern mode and pattern
        /// override. Example: clientversion 100 gives 5 entries and 101 gives 8. Data location
        /// comes before data type, the reverse of the field order.
        /// </summary>
        public string[] GetData(int clientversion)
        {
            int i = 0;
            string[] fielddata = null;
            if (clientversion >= 101)
            { fielddata = new string[8]; }
            else
            { fielddata = new string[5]; }
            fielddata[i++] = m_name;
            fielddata[i++] = m_displayname;
            fielddata[i++] = m_datalocation.ToString();
            fielddata[i++] = m_datatype.ToString();
            fielddata[i++] = m_hidden.ToString();
            if (clientversion >= 101)
            {
                fielddata[i++] = m_pattern;
                fielddata[i++] = m_patternmode.ToString();
                fielddata[i++] = m_patternallowoverride.ToString();
            }
            return fielddata;
        }
        #endregion Methods

        /// <summary>
        /// Copies all thirteen fields, including the two that are not serialised. Field holds only
        /// strings and ints, so the copy shares no changeable state with the source.
        /// </summary>
        public Field Copy()
        {
            Field objfield = new Field();
            objfield.Candidate = m_candidate;
            objfield.CaptionSearch = m_captionsearch;
            objfield.Catagory = m_catagory;
            objfield.DataLocation = m_datalocation;
            objfield.DataType = m_datatype;
            objfield.DefaultValue = m_defaultvalue;
            objfield.DisplayName = m_displayname;
            objfield.Hidden = m_hidden;
            objfield.InternalValidateLevel = m_internalvalidatelevel;
            objfield.Name = m_name;
            objfield.Pattern = m_pattern;
            objfield.PatternAllowOverride = m_patternallowoverride;
            objfield.Patternmode = m_patternmode;
            return objfield;
        }
    }

    #region Utilities
    public class CommandLine
    {
        /// <summary>
        /// Matches -help, help, -? or ? in any letter case, blanks the first match in the caller's
        /// array and stops there. Null or empty entries are skipped, and an empty array gives
        /// false.
        /// </summary>
        public static bool HelpNeeded(string[] args)
        {
            bool bhelp = false;
            string test;
            for(int x = 0; x < args.Length; x++)
            {
                if(!String.IsNullOrEmpty(args[x]))
                {
                    test = args[x].ToUpper();
                    if ((test == "-HELP") || (test == "HELP") || (test == "-?") || (test == "?"))
                    {
                        bhelp = true;
                        args[x] = "";
                        break;
                    }
                }
            }
            return bhelp;
        }
        /// <summary>
        /// Finds a switch either joined to its value or followed by it. Example with name "-o":
        /// {"-o8080"} returns "8080", and {"-o","8080"} also returns "8080" and blanks both
        /// entries. Any longer argument that begins with the name counts as a match with the rest
        /// as its value, so "-output" gives "utput". With bcasesensitive false, both sides are
        /// upper-cased before comparing. Returns null when the name is empty or nothing matches.
        /// </summary>
        public static string GetSwitch(string name, string[] args, bool bcasesensitive)
        {
            string result = null;
            string teststring = null;
            string switchstring = null;
            string testname = null;
            int lenname = 0;
            int lenswitch = 0;

            if(String.IsNullOrEmpty(name))
            { return null; }
            if (!bcasesensitive)
            {
                testname = name.ToUpper();
            }
            else
            {
                testname = name;
            }
            for(int x = 0; x < args.Length; x++)
            {
                if (!String.IsNullOrEmpty(args[x])) 
                {
                    lenname = name.Length;
                    lenswitch = args[x].Length;

                    if (lenname < lenswitch)    //the switch will have a value on the end
                    {
                        teststring = args[x].Substring(0, lenname);  //Get the first part and see if it is the right switch
                        switchstring = args[x].Substring(lenname);  //Get the value
                        if (!bcasesensitive)
                            teststring = teststring.ToUpper();
                        if (testname == teststring)
                        {
                            result = switchstring;
                            args[x] = "";
                            break;
                        }
                       
                    }
                    if (lenname == lenswitch)   //The value is in the next switch
                    {
                        teststring = args[x];
                        if (!bcasesensitive)
                            teststring = teststring.ToUpper();
                        // The bound check keeps args[x+1] inside the array. A matching switch in
                        // the last position has no value, so it is passed over and the search goes
                        // on.
                        if (testname == teststring && x < args.Length - 1)
                        {
                            result = args[x+1];
                            args[x] = ""; //We consumed both args so empty them
                            args[x+1] = "";
                            break;
                        }
                       
                    }
                        
                }
            }
            return result;
        }
    }
    #endregion Utilities

    /// <summary>
    /// In a WCF streamed message the Stream must be the only body member, so the name, length and
    /// user data travel as headers. MustUnderstand requires the receiver to process each of these
    /// headers or fault the message.
    /// </summary>
    [MessageContract]
    public class RemoteFileInfo : IDisposable
    {
        [MessageHeader(MustUnderstand = true)]
        public string FileName;

        [MessageHeader(MustUnderstand = true)]
        public long Length;

        [MessageBodyMember(Order = 1)]
        public System.IO.Stream FileByteStream;

        [MessageHeader(MustUnderstand = true)]
        public string UserData;

        /// <summary>
        /// Closes and drops the stream once; a second call finds it null and skips the close. The
        /// completion event is logged on every call.
        /// </summary>
        public void Dispose()
        {
            if (FileByteStream != null)
            {
                FileByteStream.Close();
                FileByteStream = null;
                Globals.LogServerEvent("Server file stream released", true, 1);
            }
            Globals.LogServerEvent("Server file operation complete", true, 1);
        }
    }

    [MessageContract]
    public class DocumentImageRequest
    {
        [MessageBodyMember]
        public Int32 PageIdx;

        [MessageBodyMember]
        public string DocIdx;

        [MessageBodyMember]
        public string FileName;
    }

    /// <summary>
    /// The message is kept in a private field. DataContractSerializer still serialises it because
    /// it is marked DataMember, and no property exposes it.
    /// </summary>
    [DataContract]
    public class DbCapWCFException
    {

        [DataMember]
        private string strMessage;

        public DbCapWCFException(string s)
        {
            strMessage = s;
        }
    }

    [DataContract]
    public class Candidates
    {
        List<CandidateProperties> m_candidatesproperties = new List<CandidateProperties>();

        [DataMember(IsRequired = false)]
        public List<CandidateProperties> CandidatesProperties
        {
            get { return m_candidatesproperties; }
            set { m_candidatesproperties = value; }
        }
        /// <summary>
        /// Clears the list, then adds one CandidateProperties for each line that, once trimmed, is
        /// at least three characters long, starts with '[' and ends with ']'. The name is the text
        /// between the brackets: "  [Total] " gives "Total", while "[]" is skipped. Other lines are
        /// ignored and duplicates are kept. On an exception it puts the message in strerrmsg and
        /// returns false, and entries read before the failure stay in the list.
        /// </summary>
        public bool Read(string filename, ref string strerrmsg)
        {
            StreamReader sr = null;
            string fileline = "";
            int numchars = 0;
            string candidate = "";
            CandidateProperties objcandidateproperties;

            m_candidatesproperties.Clear();
            try
            {
                // Encoding.Default is the system's active code page on .NET Framework. A
                // byte-order mark in the file still takes precedence, because this constructor
                // detects one.
                sr = new StreamReader(filename, System.Text.Encoding.Default);

                while ((fileline = sr.ReadLine()) != null)
                {
                    if (!String.IsNullOrEmpty(fileline))
                    {
                        fileline = fileline.Trim();
                        numchars = fileline.Length;
                        if (numchars > 2)
                            if (fileline.Substring(0, 1) == "[")
                                if (fileline.Substring(numchars - 1) == "]")
                                {
                                    candidate = fileline.Substring(1, numchars - 2);
                                    objcandidateproperties = new CandidateProperties();
                                    objcandidateproperties.Name = candidate;
                                    m_candidatesproperties.Add(objcandidateproperties);
                                }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                strerrmsg = ex.Message;
                return false;
            }
            finally
            {
                // The finally block closes the reader on success and on failure alike. It skips
                // the close when opening the file threw before sr was assigned.
                if (sr != null)
                    sr.Close();
            }
        }
    }

    [DataContract]
    public class CandidateProperties
    {
        #region Members
        string m_name = "";
        #endregion Members

        #region Data
        [DataMember(IsRequired = false)]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        #endregion Data
    }
}
