/*
 * Models queue entries for an admin view of a capture queue. Each QueueEntryData pairs a
 * DocumentData with a ProfileData and stores OCR results, template identification, primary and
 * secondary region values, scripts and review flags through plain accessors that do no checking.
 * dbcStates is rebuilt from a profile's list of dbcStateData by AddStates, which shows a state
 * only when its number appears in a comma-separated allow list. dbcStateData.SetData reads one
 * state record from a string array at a cursor shared with the caller, and DocumentData.FindTag
 * looks up a tag by name without regard to case.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DbCapCommon;
using System.Windows.Forms;

namespace DbCapAdmin
{
    /// <summary>
    /// One queue entry: its document and profile plus the values recorded for it during capture,
    /// OCR and review. Apart from the two references set by the constructor, every field keeps its
    /// default until a caller assigns it.
    /// </summary>
    public class QueueEntryData
    {
        private DocumentData m_document;
        private ProfileData m_profile;
        private bool m_dataextracted;
        private int m_datavalid;
        private bool m_manualcheckneeded;
        private bool m_manuallyaccepted;
        private bool m_reject;
        private int m_dbcstate;
        private int m_slot;
        private bool m_ocrperformed;
        private int m_ocrconfidence;
        private int m_ocrminconfidence;
        /// <summary>
        /// These two have no initializer, so DateScanned and DateModified return null until they
        /// are set, unlike the string fields below, which start empty.
        /// </summary>
        private string m_datescanned;
        private string m_datemodified;
        private double m_datescannedseconds;
        private double m_datemodifiedseconds;
        private bool m_templateidentified;
        private int m_pagecount;

        private int m_docid;

        public string RejectMsg
        {
            get { return m_rejectmsg; }
            set { m_rejectmsg = value; }
        }

        /// <summary>
        /// Starting these at "" means readers get an empty string instead of null before a value is
        /// assigned. Coordinates and page numbers are kept as text and are never parsed in this
        /// class.
        /// </summary>
        string m_version = "";
        string m_primarypage = "";
        string m_primarytext = "";
        string m_secondaryleft = "";
        string m_secondarytop = "";
        string m_secondarywidth = "";
        string m_secondaryheight = "";
        string m_secondarypage = "";
        string m_secondarytext = "";
        string m_secondaryidentifier = "";
        string m_rejectmsg = "";
        string m_validationscript = "";
        string m_exportscript = "";
        string m_templatedisplayname = "";
        string m_templateidformat = "";
        string m_templatecountry = "";
        string m_templatetype = "";
        string m_templatesubtype = "";
        string m_templateidentifier = "";
        string m_primaryleft = "";
        string m_primarytop = "";
        string m_primarywidth = "";
        string m_primaryheight = "";

        string m_scannerprofile = "";
        string m_dbcaptureprofile = "";

        /// <summary>
        /// Stores the two references as given without any null check, so Document and Profile may
        /// be null if the caller passes null.
        /// </summary>
        public QueueEntryData(DocumentData document, ProfileData profile)
        {
            m_document = document;
            m_profile = profile;
        }

        public ProfileData Profile   
        {
            get { return m_profile; }
            set { m_profile = value; }
        }  
 
        public DocumentData Document
        {
            get { return m_document; }
            set { m_document = value; }
        }

        public string DateScanned
        {
            get { return m_datescanned; }
            set { m_datescanned = value; }
        }

        public string DateModified
        {
            get { return m_datemodified; }
            set { m_datemodified = value; }
        }

        public string Version
        {
            get { return m_version; }
            set { m_version = value; }
        }
        public int DocId
        {
            get { return m_docid; }
            set { m_docid = value; }
        }

        public string ScannerProfile
        {
            get { return m_scannerprofile; }
            set { m_scannerprofile = value; }
        }

        public string DbCaptureProfile
        {
            get { return m_dbcaptureprofile; }
            set { m_dbcaptureprofile = value; }
        }

        public bool OCRPerformed
        {
            get { return m_ocrperformed; }
            set { m_ocrperformed = value; }
        }
        public int OCRConfidence
        {
            get { return m_ocrconfidence; }
            set { m_ocrconfidence = value; }
        }
        public int OCRMinConfidence
        {
            get { return m_ocrminconfidence; }
            set { m_ocrminconfidence = value; }
        }
        public bool TemplateIdentified
        {
            get { return m_templateidentified; }
            set { m_templateidentified = value; }
        }
        public int PageCount
        {
            get { return m_pagecount; }
            set { m_pagecount = value; }
        }
        public string ValidationScript
        {
            get { return m_validationscript; }
            set { m_validationscript = value; }
        }
        public string ExportScript
        {
            get { return m_exportscript; }
            set { m_exportscript = value; }
        }
        public string TemplateDisplayName
        {
            get { return m_templatedisplayname; }
            set { m_templatedisplayname = value; }
        }
        public string TemplateIdFormat
        {
            get { return m_templateidformat; }
            set { m_templateidformat = value; }
        }
        public string TemplateCountry
        {
            get { return m_templatecountry; }
            set { m_templatecountry = value; }
        }
        public string TemplateType
        {
            get { return m_templatetype; }
            set { m_templatetype = value; }
        }
        public string TemplateSubType
        {
            get { return m_templatesubtype; }
            set { m_templatesubtype = value; }
        }
        public string TemplateIdentifier
        {
            get { return m_templateidentifier; }
            set { m_templateidentifier = value; }
        }
        public string PrimaryLeft
        {
            get { return m_primaryleft; }
            set { m_primaryleft = value; }
        }
        public string PrimaryTop
        {
            get { return m_primarytop; }
            set { m_primarytop = value; }
        }
        public string PrimaryWidth
        {
            get { return m_primarywidth; }
            set { m_primarywidth = value; }
        }
        public string PrimaryHeight
        {
            get { return m_primaryheight; }
            set { m_primaryheight = value; }
        }
        public string PrimaryPage
        {
            get { return m_primarypage; }
            set { m_primarypage = value; }
        }
        public string PrimaryText
        {
            get { return m_primarytext; }
            set { m_primarytext = value; }
        }
        public string SecondaryLeft
        {
            get { return m_secondaryleft; }
            set { m_secondaryleft = value; }
        }
        public string SecondaryTop
        {
            get { return m_secondarytop; }
            set { m_secondarytop = value; }
        }
        public string SecondaryWidth
        {
            get { return m_secondarywidth; }
            set { m_secondarywidth = value; }
        }
        public string SecondaryHeight
        {
            get { return m_secondaryheight; }
            set { m_secondaryheight = value; }
        }
        public string SecondaryPage
        {
            get { return m_secondarypage; }
            set { m_secondarypage = value; }
        }
        public string SecondaryText
        {
            get { return m_secondarytext; }
            set { m_secondarytext = value; }
        }
        public string SecondaryIdentifier
        {
            get { return m_secondaryidentifier; }
            set { m_secondaryidentifier = value; }
        }
        public bool DataExtracted
        {
            get { return m_dataextracted; }
            set { m_dataextracted = value; }
        }
        public int DataValid
        {
            get { return m_datavalid; }
            set { m_datavalid = value; }
        }
        public bool ManualCheckNeeded
        {
            get { return m_manualcheckneeded; }
            set { m_manualcheckneeded = value; }
        }
        public bool ManuallyAccepted
        {
            get { return m_manuallyaccepted; }
            set { m_manuallyaccepted = value; }
        }
        public bool Reject
        {
            get { return m_reject; }
            set { m_reject = value; }
        }
        public int DBCState
        {
            get { return m_dbcstate; }
            set { m_dbcstate = value; }
        }
        public int Slot
        {
            get { return m_slot; }
            set { m_slot = value; }
        }
    }

    /// <summary>
    /// The states of a capture profile, together with whether each one should be shown for the
    /// current allow list.
    /// </summary>
    public class dbcStates : List<dbcStateData>
    {
        /// <summary>
        /// Replaces the list contents with every entry of profilestates, in the same order, and
        /// sets Visible on those same objects. For example, states 1, 2 and 3 with csvallowable
        /// "1,3" become visible, hidden and visible. Tokens are not trimmed, so "1, 3" yields " 3",
        /// which never matches state 3. An empty string splits into one empty token, which hides
        /// every state. A null csvallowable throws before anything is added.
        /// </summary>
        public void AddStates(List<dbcStateData> profilestates, string csvallowable)
        {
            // Clearing first makes repeated calls replace the previous set instead of appending
            // duplicates.
            this.Clear();
            string[] strstates = csvallowable.Split(new char[] { ',' });

            foreach (dbcStateData state in profilestates)
            {
                // The state number is turned into text and compared with each token, so the match
                // is on exact text. A token such as "01" does not match state 1.
                state.Visible = stateallowable(state.State.ToString(), strstates);
                this.Add(state);
            }
        }

        /// <summary>
        /// Linear scan that returns true on the first token equal to val and false when none
        /// matches, including for an empty array.
        /// </summary>
        private bool stateallowable(string val, string[] strstates)
        {
            bool val2 = false;
            foreach (string val3 in strstates)
                if (val == val3)
                    {val2 = true;break;}
            return val2;
        }

        /// <summary>
        /// Returns the first entry, in list order, whose State equals nstate, or null when there is
        /// none. FindAll collects every match before the first is taken, so duplicates do not
        /// change the result.
        /// </summary>
        public dbcStateData FindDbcStateEntry(int nstate)
        {
            
            List<dbcStateData> state = this.FindAll(delegate(dbcStateData dbctest) { return dbctest.State == nstate; });
            if (state.Count == 0)
                return null;

            return state[0];
        }
        /// <summary>
        /// Same lookup keyed by text. A string that does not parse as an int, including null or
        /// empty, gives null instead of throwing. "07" parses to 7 and therefore finds state 7.
        /// </summary>
        public dbcStateData FindDbcStateEntry(string strstate)
        {
            int nstate = 0;
            if (!Int32.TryParse(strstate,out nstate))
                return null;

            List<dbcStateData> state = this.FindAll(delegate(dbcStateData dbctest) { return dbctest.State == nstate; });
            if (state.Count == 0)
                return null;

            return state[0];
        }         
    }

    /// <summary>
    /// One capture state: its number, a message and a count for each of two categories, and the
    /// Visible flag that dbcStates.AddStates sets.
    /// </summary>
    public class dbcStateData
    {
        string m_tbcdisplaymessage = "";
        string m_onholddisplaymessage = "";
        private int m_state;
        int tcbcount;
        int onholdcount;
        bool visible;

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public int TcbCount
        {
            get { return tcbcount; }
            set { tcbcount = value; }
        }

        public int OnHoldCount
        {
            get { return onholdcount; }
            set { onholdcount = value; }
        }
        public int State
        {
            get { return m_state; }
            set { m_state = value; }
        }
        public string TbcDisplayMessage
        {
            get { return m_tbcdisplaymessage; }
            set { m_tbcdisplaymessage = value; }
        }
        public string OnHoldDisplayMessage
        {
            get { return m_onholddisplaymessage; }
            set { m_onholddisplaymessage = value; }
        }

        /// <summary>
        /// Reads exactly three consecutive items starting at dataidx: the state number, then the
        /// two messages. dataidx always advances by three, even when the number fails to parse, so
        /// the caller can read the next record from the same array. A failed parse leaves the
        /// previous State in place. For example, with {"5","a","b"} and dataidx 0, State becomes 5
        /// and dataidx becomes 3. Too few items remaining throws IndexOutOfRangeException.
        /// </summary>
        public void SetData(string[] strdata, ref int dataidx)
        {
            int nstate = 0;
            if(Int32.TryParse(strdata[dataidx++],out nstate))
                m_state = nstate;
            m_tbcdisplaymessage = strdata[dataidx++];
            m_onholddisplaymessage = strdata[dataidx++];
        }
    }

    /// <summary>
    /// A document's status code, its status message and its list of tags.
    /// </summary>
    public class DocumentData
    {
        private int m_status;
        private string m_statusmessage = "";
        /// <summary>
        /// The list starts empty rather than null. The Tags setter can replace it with any list,
        /// including null, and FindTag would then throw.
        /// </summary>
        private List<TagData> m_tags = new List<TagData>();

        public List<TagData> Tags
        {
            get { return m_tags; }
            set { m_tags = value; }
        }

        public int Status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        public string StatusMessage
        {
            get { return m_statusmessage; }
            set { m_statusmessage = value; }
        }

        /// <summary>
        /// Upper-cases both names with the current culture, so "invoice" finds a tag named
        /// "Invoice". The first match in list order wins, and the method returns null when no tag
        /// matches. A null name, or a tag whose Name is null, throws.
        /// </summary>
        public TagData FindTag(string name)
        {
            List<TagData> tag = m_tags.FindAll(delegate(TagData tagtest) { return tagtest.Name.ToUpper() == name.ToUpper(); });
            if (tag.Count == 0)
                return null;

            return tag[0];
        }
    }
}
