/*
 * Holds the document queue as a list of entries and keeps per-state tallies alongside it. Entries
 * come either from the SQL calls, where GetSQLServerData gets parallel typed arrays that
 * BuildQueueFromSQLData decodes against one shared profile, or from the string calls in GetData
 * and the two reset methods, where BuildData parses header, document and profile strings through
 * AddDocument, AddProfile and AddQueue. Each build clears the list and counters first, then adds
 * each entry and tallies it with UpdateCounters, so the counters describe only the current
 * contents. Date and number tag values are converted for display after parsing, and the server
 * version given to the constructor chooses both the SQL call and the date conversion path.
 * IsMember and the Find methods let callers group entries by state node and look them up by
 * document id or state.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Windows.Forms;


namespace DbCapAdmin
{
    /// <summary>
    /// The entries are the list's own elements, so callers can enumerate, index and FindAll on the
    /// queue directly; the private counter fields are kept in step only by the build methods, not
    /// by direct Add or Remove calls.
    /// </summary>
    public class Queue : List<QueueEntryData>
    {
        /// <summary>
        /// Extra state definitions beyond the named states. It starts empty, so until DbcStates is
        /// assigned FindDbcState returns null for every state and entries in such states fall into
        /// the general to-be-checked and rejected counts.
        /// </summary>
        private dbcStates m_dbcstates = new dbcStates();

        /// <summary>
        /// Tallies filled by UpdateCounters during a build and zeroed by ResetCounters at its
        /// start; per-state tallies for the extra states live on the dbcStateData objects instead.
        /// </summary>
        private int m_tobecheckedcount = 0;
        private int m_rejectedcount = 0;
        private int m_beingprocessedcount = 0;
        private int m_tobeexportedcount = 0;
        private int m_exportedcount = 0;
        /// <summary>
        /// The default of 100 is always replaced by the constructor. It is compared with 99999 to
        /// choose the SQL queue call and with 106 to choose the date conversion.
        /// </summary>
        private int m_serverversion = 100;

        /// <summary>
        /// The version is fixed for the life of the queue, since no other member writes
        /// m_serverversion.
        /// </summary>
        public Queue(int serverversion)
        {//constructor
            m_serverversion = serverversion;

        }//constructor

        /// <summary>
        /// Replacing the state set does not recount; existing tallies stay until the next build
        /// calls ResetCounters, which then zeroes the counts on the new set.
        /// </summary>
        public dbcStates DbcStates
        {
            get { return m_dbcstates; }
            set { m_dbcstates = value; }
        }//DbcStates

        /// <summary>
        /// The setters let callers overwrite a count, but the next build zeroes it and recounts
        /// from the entries.
        /// </summary>
        public int ToBeCheckedCount
        {
            get { return m_tobecheckedcount; }
            set { m_tobecheckedcount = value; }
        }

        public int RejectedCount
        {
            get { return m_rejectedcount; }
            set { m_rejectedcount = value; }
        }

        public int BeingProcessedCount
        {
            get { return m_beingprocessedcount; }
            set { m_beingprocessedcount = value; }
        }

        public int ToBeExportedCount
        {
            get { return m_tobeexportedcount; }
            set { m_tobeexportedcount = value; }
        }

        public int ExportedCount
        {
            get { return m_exportedcount; }
            set { m_exportedcount = value; }
        }

        /// <summary>
        /// Loads the queue from the SQL interface and rebuilds the list from the returned arrays. A
        /// positive result from the call leads to a build, and the call's own result is returned if
        /// the build succeeds. If the build fails, -1 is returned and strerrmsg holds the reason.
        /// Zero or a negative result is passed back unchanged with the queue left empty.
        /// </summary>
        public long GetSQLServerData(Object clidef, ProfileData objprofiledata, ref string strerrmsg)
        {//GetSQLServerData
            int nlockstate = 1;
            bool bbusy = false;
            // Each array starts empty and is passed by ref for the call to fill; the length of
            // arrdocids later decides how many entries are built.
            Array arrdocids = Array.CreateInstance(typeof(System.Int32), 0);
            Array arrdbcstates = Array.CreateInstance(typeof(System.Int32), 0);
            Array arronholds = Array.CreateInstance(typeof(System.Boolean), 0);
            Array arronholdmsgs = Array.CreateInstance(typeof(System.String), 0);
            Array arrpagecounts = Array.CreateInstance(typeof(System.Int32), 0);
            Array arrdatastates = Array.CreateInstance(typeof(System.Int32), 0);
            Array arrdatastatemsgs = Array.CreateInstance(typeof(System.String), 0);
            Array arrdatesscanned = Array.CreateInstance(typeof(System.String), 0);
            Array arrdocs = Array.CreateInstance(typeof(System.String), 0);

            // These stay null unless the newer call is used, and null tells BuildQueueFromSQLData
            // to leave the template properties unset.
            Array arrprimarytplids = null;
            Array arrprimarytpltexts = null;
            Array arrsecondarytplids = null;
            Array arrsecondarytpltexts = null;
            Array arrtemplatetypes = null;
            Array arrtemplatetypedisplays = null;

            int nrv = 0;

            // Clearing before the call means that a failed or empty result leaves an empty queue
            // with zeroed counters, not stale entries.
            Clear();
            ResetCounters();

            // Only this version threshold selects the call that also returns primary and secondary
            // template data; lower versions get the shorter call without those six arrays.
            if (m_serverversion >= 99999)
            {
                arrprimarytplids = Array.CreateInstance(typeof(System.String), 0);
                arrprimarytpltexts = Array.CreateInstance(typeof(System.String), 0);
                arrsecondarytplids = Array.CreateInstance(typeof(System.Int32), 0);
                arrsecondarytpltexts = Array.CreateInstance(typeof(System.String), 0);
                arrtemplatetypes = Array.CreateInstance(typeof(System.Int32), 0);
                arrtemplatetypedisplays = Array.CreateInstance(typeof(System.String), 0);

                nrv = DbCapCommon.ClientIf.TrySQLGetQueue2(clidef, ref nlockstate, ref bbusy,
                    ref arrdocids, ref arrdbcstates, ref arronholds, ref arronholdmsgs, ref arrpagecounts, ref arrdatastates,
                    ref arrdatastatemsgs, ref arrdatesscanned,
                    ref arrprimarytplids, ref arrprimarytpltexts, ref arrsecondarytplids, ref arrsecondarytpltexts,
                    ref arrtemplatetypes, ref arrtemplatetypedisplays, ref arrdocs, ref strerrmsg);

            }
            else
            {
                nrv = DbCapCommon.ClientIf.TrySQLGetQueue(clidef, ref nlockstate, ref bbusy,
                    ref arrdocids, ref arrdbcstates, ref arronholds, ref arronholdmsgs, ref arrpagecounts, ref arrdatastates,
                    ref arrdatastatemsgs, ref arrdatesscanned, ref arrdocs, ref strerrmsg);
            }

            // A build failure replaces the call's positive result with -1, and any entries added
            // before the failing record stay in the list.
            if (nrv > 0)
            {//retrieved
                if (!BuildQueueFromSQLData(objprofiledata, arrdocids, arrdbcstates, arronholds, 
                    arronholdmsgs, arrpagecounts, arrdatastates, arrdatastatemsgs, arrdatesscanned, 
                    arrprimarytplids, arrprimarytpltexts, arrsecondarytplids, arrsecondarytpltexts,
                    arrtemplatetypes, arrtemplatetypedisplays, arrdocs, ref strerrmsg))
                {
                    return -1;
                }
            }//retrieved

            return nrv;
        }//GetSQLServerData

        /// <summary>
        /// Asks the server to reset its failed entries, then reloads the whole queue so the list
        /// matches the table. It returns false if either step fails, with the reason in strerrmsg.
        /// A reload result of zero counts as success, leaving an empty queue.
        /// </summary>
        public bool SQLResetFailedEntries(Object clidef, ProfileData objprofiledata, ref string strerrmsg)
        {//SQLResetFailedEntries
            bool bres = false;

            //reset failed transactions in table
            bres = DbCapCommon.ClientIf.TrySQLResetFailedEntries(clidef, ref strerrmsg);
            if (!bres) { return false; }

            //refresh data store
            if (GetSQLServerData(clidef, objprofiledata, ref strerrmsg) < 0) { return false; }

            //ok
            return true;
        }//SQLResetFailedEntries

        /// <summary>
        /// Turns the parallel arrays into entries: index i in every array describes the same
        /// document. All entries share the one ProfileData given, and its field list decides how
        /// each document string splits into tags.
        /// </summary>
        private bool BuildQueueFromSQLData(ProfileData objprofiledata, Array arrdocids, Array arrdbcstates, 
            Array arronholds, Array arronholdmsgs, Array arrpagecounts, Array arrdatastates, Array arrdatastatemsgs,
            Array arrdatesscanned,
            Array arrprimarytplids, Array arrprimarytpltexts, Array arrsecondarytplids, Array arrsecondarytpltexts,
            Array arrtemplatetypes, Array arrtemplatetypedisplays,
            Array arrdocs, ref string strerrmsg)
        {//BuildQueueFromSQLData
            // Repeats the clear done by GetSQLServerData so the build always starts from an empty
            // list whatever calls it.
            Clear();
            ResetCounters();

            // Every other non-null array must hold at least as many elements as arrdocids, or
            // GetValue throws. There is no try here, so the exception reaches the caller of
            // GetSQLServerData.
            for (int i = 0; i < arrdocids.Length; i++)
            {//records
                DocumentData docd = new DocumentData();
                // A new DocumentData is made per record and attached to the entry before its tags
                // are filled, so the entry sees the tags added below.
                QueueEntryData entry = new QueueEntryData(docd, objprofiledata);

                // These casts require the element types created in GetSQLServerData; an element of
                // another type throws InvalidCastException.
                entry.DocId = (int)arrdocids.GetValue(i);
                entry.DBCState = (int)arrdbcstates.GetValue(i);
                entry.Reject = (bool)arronholds.GetValue(i);
                entry.RejectMsg = (string)arronholdmsgs.GetValue(i);
                entry.PageCount = (int)arrpagecounts.GetValue(i);
                // The same data state value is stored both as the entry's DataValid and as the
                // document's Status.
                entry.DataValid = (int)arrdatastates.GetValue(i);
                docd.Status = (int)arrdatastates.GetValue(i);
                if (arrprimarytplids != null)
                {
                    entry.TemplateIdentifier = (string)arrprimarytplids.GetValue(i);
                }
                if (arrprimarytpltexts != null)
                {
                    entry.PrimaryText = (string)arrprimarytpltexts.GetValue(i);
                }
                if (arrsecondarytplids != null)
                {
                    // The secondary ids arrive as Int32 and are stored as text, and the same text
                    // is also used as the template subtype.
                    entry.SecondaryIdentifier = arrsecondarytplids.GetValue(i).ToString();
                    entry.TemplateSubType = entry.SecondaryIdentifier;
                }
                if (arrsecondarytpltexts != null)
                {
                    entry.SecondaryText = (string)arrsecondarytpltexts.GetValue(i);
                }
                if (arrtemplatetypes != null)
                {
                    entry.TemplateType = arrtemplatetypes.GetValue(i).ToString();
                }
                if (arrtemplatetypedisplays != null)
                {
                    entry.TemplateDisplayName = (string)arrtemplatetypedisplays.GetValue(i);
                }

                docd.StatusMessage = (string)arrdatastatemsgs.GetValue(i);
                entry.DateScanned = (string)arrdatesscanned.GetValue(i);


                // The document string holds one value per profile field, separated by form feeds
                // and in field order; for example "A\fB\fC" gives three values for a three-field
                // profile.
                string strdocdat = (string)arrdocs.GetValue(i);
                string[] arrtags = strdocdat.Split('\f');
                int ntagct = arrtags.Length;

                // A profile with no fields is rejected even if the document string is empty,
                // because an empty string still splits into one element.
                if (objprofiledata.Fields.Count == 0)
                {
                    strerrmsg = "Incorrect document data format, tags error, zero fields";
                    return false;
                }
                else
                {
                    // The value count must match exactly: a two-field profile with "A\fB\fC" fails
                    // here, and the whole build stops at this record.
                    if (objprofiledata.Fields.Count != ntagct)
                    {
                        strerrmsg = "Incorrect document data format, tags error";
                        return false;
                    }
                }

                // These buffers are shared by all fields of the record, so each conversion writes
                // its result into them before the tag takes it.
                string strinvariant = "";
                string strlocale = "";
                string strnumlocale = "";
                for (int j = 0; j < objprofiledata.Fields.Count; j++)
                {
                    TagData tag = new TagData();
                    tag.Name = objprofiledata.Fields[j].Name;
                    tag.Value = arrtags[j];
                    // Field types 3 and 100 to 107 are handled as dates, and their text is
                    // converted for display.
                    if (objprofiledata.Fields[j].DataType == 3 
                        || objprofiledata.Fields[j].DataType == 100 
                        || objprofiledata.Fields[j].DataType == 101
                        || objprofiledata.Fields[j].DataType == 102
                        || objprofiledata.Fields[j].DataType == 103
                        || objprofiledata.Fields[j].DataType == 104
                        || objprofiledata.Fields[j].DataType == 105
                        || objprofiledata.Fields[j].DataType == 106
                        || objprofiledata.Fields[j].DataType == 107
                        )
                    {//date
                        // From version 106 one call converts the date directly; older versions go
                        // through an absolute form, server to absolute and then absolute to
                        // client.
                        if (m_serverversion >= 106)
                        {
                            DbCapCommon.Globals.DateGBToLocale(tag.Value, ref strlocale);
                        }
                        else
                        {
                            DbCapCommon.Globals.DateFormattedToAbsoluteServer(tag.Value, ref strinvariant);
                            DbCapCommon.Globals.DateAbsoluteToFormattedClient(strinvariant, ref strlocale);
                        }

                        tag.Value = strlocale;
                    }//date
                    else if (objprofiledata.Fields[j].DataType == 2 
                        || objprofiledata.Fields[j].DataType == 4
                        || objprofiledata.Fields[j].DataType == 200)
                    {//number
                        // Field types 2, 4 and 200 are handled as numbers on this path and
                        // converted with the number conversion.
                        DbCapCommon.Globals.NumberGBToLocale(tag.Value, ref strnumlocale);
                        tag.Value = strnumlocale;
                    }//number

                    // Tags are appended in field order, so tag j always belongs to profile field
                    // j.
                    docd.Tags.Add(tag);


                }//fields

                // An entry is added and tallied only after all its tags are built, so a format
                // error never leaves a half-built entry, though earlier records stay in the list.
                this.Add(entry);
                UpdateCounters(entry);
            }//records




            return true;
        }//BuildQueueFromSQLData

        /// <summary>
        /// Loads the queue through the string interface and rebuilds the list with BuildData. If
        /// the call itself fails, the list is not touched and keeps its previous entries. Any
        /// exception during the call or the build is caught, turned into strerrmsg and leaves an
        /// empty list.
        /// </summary>
        public bool GetData(Object clidef, ref string strerrmsg)
        {//GetData
            Array arrdocheaders = Array.CreateInstance(typeof(System.String), 0);
            Array arrdocuments = Array.CreateInstance(typeof(System.String), 0);
            Array arrprofiles = Array.CreateInstance(typeof(System.String), 0);

            try
            {//try
                bool bres = DbCapCommon.ClientIf.TryGetQueue(clidef, ref arrdocheaders, ref arrdocuments, ref arrprofiles, ref strerrmsg);

                if (!bres)
                {
                    return false;
                }

                //build
                if (!BuildData(arrdocheaders, arrdocuments, arrprofiles, ref strerrmsg))
                {
                    return false;
                }

                return true;
            }//try
            catch (Exception ex)
            {
                // The list is emptied here but the counters are not reset, so they may still hold
                // the tallies of the partial build.
                strerrmsg = DbCapCommon.Globals.FormattedErrorMessage(ex);
                this.Clear();
                return false;
            }
        }//GetData

        /// <summary>
        /// Asks the server to reset every queue entry and rebuilds the list from the queue data
        /// returned, in the same way as GetData.
        /// </summary>
        public bool ResetEntriesAll(Object clidef, ref string strerrmsg)
        {//ResetEntriesAll
            Array arrdocheaders = Array.CreateInstance(typeof(System.String), 0);
            Array arrdocuments = Array.CreateInstance(typeof(System.String), 0);
            Array arrprofiles = Array.CreateInstance(typeof(System.String), 0);

            try
            {//try
                bool bres = DbCapCommon.ClientIf.TryResetQueueAllEntries(clidef, ref arrdocheaders, ref arrdocuments, ref arrprofiles, ref strerrmsg);

                if (!bres)
                {
                    return false;
                }

                //build
                if (!BuildData(arrdocheaders, arrdocuments, arrprofiles, ref strerrmsg))
                {
                    return false;
                }

                return true;
            }//try
            catch (Exception ex)
            {
                strerrmsg = DbCapCommon.Globals.FormattedErrorMessage(ex);
                this.Clear();
                return false;
            }

        }//ResetEntriesAll

        /// <summary>
        /// Asks the server to reset only failed entries, then rebuilds the list from the returned
        /// queue data, in the same way as GetData.
        /// </summary>
        public bool ResetEntriesFailed(Object clidef, ref string strerrmsg)
        {//ResetEntriesFailed
            Array arrdocheaders = Array.CreateInstance(typeof(System.String), 0);
            Array arrdocuments = Array.CreateInstance(typeof(System.String), 0);
            Array arrprofiles = Array.CreateInstance(typeof(System.String), 0);

            try
            {//try
                bool bres = DbCapCommon.ClientIf.TryResetQueueFailedEntries(clidef, ref arrdocheaders, ref arrdocuments, ref arrprofiles, ref strerrmsg);

                if (!bres)
                {
                    return false;
                }

                //build
                if (!BuildData(arrdocheaders, arrdocuments, arrprofiles, ref strerrmsg))
                {
                    return false;
                }

                return true;
            }//try
            catch (Exception ex)
            {
                strerrmsg = DbCapCommon.Globals.FormattedErrorMessage(ex);
                this.Clear();
                return false;
            }

        }//ResetEntriesFailed

        /// <summary>
        /// Zeroes the five named tallies and the to-be-checked and on-hold counts of each
        /// configured state, so that UpdateCounters can count from scratch.
        /// </summary>
        private void ResetCounters()
        {//ResetCounters
            m_rejectedcount = 0;
            m_tobecheckedcount = 0;
            m_tobeexportedcount = 0;
            m_beingprocessedcount = 0;
            m_exportedcount = 0;
            foreach (dbcStateData statedatum in m_dbcstates)
            {
                statedatum.TcbCount = 0;
                statedatum.OnHoldCount = 0;
            }
            
        }//ResetCounters

        /// <summary>
        /// Builds entries from three parallel string arrays: queue headers, documents and profiles,
        /// with the same index in each describing one document. Each header needs its matching
        /// document and profile string. Parsing stops at the first failing helper, whose message is
        /// left in strerrmsg, with earlier entries kept.
        /// </summary>
        private bool BuildData(Array arrqueuehdrs, Array arrdocs, Array arrprofiles, ref string strerrmsg)
        {//BuildData
            Clear();
            ResetCounters();

            // A length mismatch is rejected before any entry is built, which also guarantees that
            // the GetValue calls below stay in range.
            if (arrqueuehdrs.Length != arrdocs.Length || arrqueuehdrs.Length != arrprofiles.Length)
            {
                strerrmsg = "Incorrect document data format, inconsistant collection sizes";
                return false;
            }

            int nindex = 0;
            foreach (String strqueue in arrqueuehdrs)
            {
                // A null header ends the build early and still returns true, so every later
                // element is ignored even if it is non-null.
                if (strqueue == null)
                {
                    break;
                }

                string strdoc = (string)arrdocs.GetValue(nindex);
                string strprofile = (string)arrprofiles.GetValue(nindex);


                DocumentData docdata = new DocumentData();
                // Unlike the SQL path, each entry gets its own profile parsed from its own string.
                ProfileData profiledata = new ProfileData();
                QueueEntryData qeo = new QueueEntryData(docdata, profiledata);

                // The document must be parsed before ApplyLocale can convert its tag values, and
                // the profile before ApplyLocale can read the field types, so these three steps
                // come first.
                if (!AddDocument(ref docdata, strdoc, ref strerrmsg))
                {
                    goto ERROR;
                }

                if (!AddProfile(ref profiledata, strprofile, ref strerrmsg))
                {
                    goto ERROR;
                }

                if (!AddQueue(ref qeo, strqueue, ref strerrmsg))
                {
                    goto ERROR;
                }

                // Conversion runs only after all three parts have parsed, so a failed record never
                // has its values converted.
                ApplyLocale(profiledata, ref docdata);

                //update collection and counters
                this.Add(qeo);
                UpdateCounters(qeo);


                // foreach gives no index, so nindex tracks the position used to read the matching
                // document and profile strings.
                nindex++;
            }

            return true;

        ERROR:

            return false;
        }//BuildData

        /// <summary>
        /// Converts tag values for display, matching tag and field by position: the tag at index n
        /// is converted by the type of profile field n. This requires at least as many tags as
        /// fields, in the same order.
        /// </summary>
        private void ApplyLocale(ProfileData objprofiledata, ref DocumentData objdocdata)
        {//ApplyLocale
            int nidx = 0;
            string strinvariant = "";
            string strlocal = "";
            string strnumlocale = "";
            foreach (FieldData fld in objprofiledata.Fields)
            {
                if (fld.DataType == 3
                        || fld.DataType == 100
                        || fld.DataType == 101
                        || fld.DataType == 102
                        || fld.DataType == 103
                        || fld.DataType == 104
                        || fld.DataType == 105
                        || fld.DataType == 106
                        || fld.DataType == 107
                        )
                {//date
                    // TagData is a class, so changing td.Value updates the tag held in the
                    // document's list.
                    TagData td = objdocdata.Tags[nidx];
                    if (m_serverversion >= 106)
                    {
                        DbCapCommon.Globals.DateGBToLocale(td.Value, ref strlocal);
                    }
                    else
                    {
                        DbCapCommon.Globals.DateFormattedToAbsoluteServer(td.Value, ref strinvariant);
                        DbCapCommon.Globals.DateAbsoluteToFormattedClient(strinvariant, ref strlocal);
                    }

                    td.Value = strlocal;
                }//date
                else if (fld.DataType == 2 || fld.DataType == 4 
                    || fld.DataType == 200
                    || fld.DataType == 300)
                {//number
                    // On this path type 300 is also treated as a number, next to 2, 4 and 200.
                    TagData td = objdocdata.Tags[nidx];
                    DbCapCommon.Globals.NumberGBToLocale(td.Value, ref strnumlocale);
                    td.Value = strnumlocale;
                }//number
                nidx++;
            }
        }//ApplyLocale

        /// <summary>
        /// Tells whether an entry belongs under a grouping node key. The fixed keys ON_HOLD,
        /// BEING_PROCESSED, TO_BE_CHECKED, EXPORTED and TO_BE_EXPORTED match the four named states,
        /// with rejected entries in any of them going to ON_HOLD. Keys TBC&lt;n&gt; and
        /// ONHOLD&lt;n&gt; match configured state n. Any other key returns false.
        /// </summary>
        public bool IsMember(string nodekey, QueueEntryData objqeo)
        {//IsMember
            int i = 0;

            // For the four named states the Reject flag decides between the state's own node and
            // ON_HOLD, so each such entry matches exactly one fixed key.
            if (objqeo.DBCState == (int)Constants.dbcStates.BEINGPROCESSED && objqeo.Reject == true)
            {
                if (nodekey == "ON_HOLD")
                {//onhold
                    return true;
                }//onhold
            }

            if (objqeo.DBCState == (int)Constants.dbcStates.BEINGPROCESSED && objqeo.Reject == false)
            {
                if (nodekey == "BEING_PROCESSED")
                {//beingprocessed
                    return true;
                }//beingprocessed
            }

            if (objqeo.DBCState == (int)Constants.dbcStates.TOBECHECKED && objqeo.Reject == true)
            {
                if (nodekey == "ON_HOLD")
                {//onhold
                    return true;
                }//onhold
            }

            if (objqeo.DBCState == (int)Constants.dbcStates.TOBECHECKED && objqeo.Reject == false)
            {
                if (nodekey == "TO_BE_CHECKED")
                {//tobechecked
                    return true;
                }//tobechecked
            }

            if (objqeo.DBCState == (int)Constants.dbcStates.EXPORTED && objqeo.Reject == true)
            {
                if (nodekey == "ON_HOLD")
                {//onhold
                    return true;
                }//onhold
            }

            if (objqeo.DBCState == (int)Constants.dbcStates.EXPORTED && objqeo.Reject == false)
            {
                if (nodekey == "EXPORTED")
                {//exported
                    return true;
                }//exported
            }

            if (objqeo.DBCState == (int)Constants.dbcStates.TOBEEXPORTED && objqeo.Reject == true)
            {
                if (nodekey == "ON_HOLD")
                {//onhold
                    return true;
                }//onhold
            }

            if (objqeo.DBCState == (int)Constants.dbcStates.TOBEEXPORTED && objqeo.Reject == false)
            {
                if (nodekey == "TO_BE_EXPORTED")
                {//tobeexported
                    return true;
                }//tobeexported
            }

            // For example "TBC7" gives state 7, which matches a non-rejected entry with DBCState
            // 7, but only when state 7 is among the configured states.
            if (nodekey.Length > 3 && nodekey.Substring(0, 3) == "TBC")
            {//tbc
                string strstate = nodekey.Substring(3);
                i = 0;
                if (int.TryParse(strstate, out i))
                {//i
                    dbcStateData statedata = FindDbcState(i);
                    if (statedata != null)
                    {//statedata
                        if (i == objqeo.DBCState && objqeo.Reject == false)
                        {//state
                            return true;
                        }//state
                    }//statedata
                }//i
            }//tbc

            // "ON_HOLD" does not match this prefix, since its first six characters are "ON_HOL",
            // so the fixed key and the numbered keys never overlap.
            if (nodekey.Length > 6 && nodekey.Substring(0, 6) == "ONHOLD")
            {//onhold
                string strstate = nodekey.Substring(6);
                i = 0;
                if (int.TryParse(strstate, out i))
                {//i
                    dbcStateData statedata = FindDbcState(i);
                    if (statedata != null)
                    {//statedata
                        if (i == objqeo.DBCState && objqeo.Reject == true)
                        {//state
                            return true;
                        }//state
                    }//statedata
                }//i
            }//onhold

            //enforce rules
            if (nodekey == "TO_BE_CHECKED"
                && objqeo.Reject == false && objqeo.DBCState >= 0
                && objqeo.DBCState != (int)Constants.dbcStates.BEINGPROCESSED
                && objqeo.DBCState != (int)Constants.dbcStates.TOBECHECKED
                && objqeo.DBCState != (int)Constants.dbcStates.EXPORTED
                && objqeo.DBCState != (int)Constants.dbcStates.TOBEEXPORTED)
            {//tbcnodef
                // Fallback: a non-rejected entry whose non-negative state is neither a named state
                // nor a configured one is listed under TO_BE_CHECKED, matching how UpdateCounters
                // counts such entries.
                dbcStateData objstatedata = FindDbcState(objqeo.DBCState);
                if (objstatedata == null)
                {//objstatedata
                    return true;
                }//objstatedata
            }//tbcnodef

            if (nodekey == "ON_HOLD"
                && objqeo.Reject == true && objqeo.DBCState >= 0
                && objqeo.DBCState != (int)Constants.dbcStates.BEINGPROCESSED
                && objqeo.DBCState != (int)Constants.dbcStates.TOBECHECKED
                && objqeo.DBCState != (int)Constants.dbcStates.EXPORTED
                && objqeo.DBCState != (int)Constants.dbcStates.TOBEEXPORTED)
            {//holdnodef
                // The same fallback for rejected entries places them under ON_HOLD.
                dbcStateData objstatedata = FindDbcState(objqeo.DBCState);
                if (objstatedata == null)
                {//objstatedata
                    return true;
                }//objstatedata
            }//holdnodef

            return false;
        }//IsMember

        /// <summary>
        /// Adds one entry to exactly one tally, or to none when its state is negative. For a state
        /// from 0 to 3, a rejected entry counts as rejected and any other is counted under its
        /// named state. For higher states the configured state's own counts are used, or the
        /// general counts if no configuration exists. For example, a rejected entry with state 7
        /// and state 7 configured raises that state's OnHoldCount.
        /// </summary>
        private void UpdateCounters(QueueEntryData objqeo)
        {
            // An entry in this range that is not rejected and whose state matches none of the four
            // named constants raises no count.
            if (objqeo.DBCState >= 0 && objqeo.DBCState <= 3)
            {//state
                if (objqeo.Reject == true)
                {//onHold
                    m_rejectedcount++;
                }//onHold
                else if (objqeo.DBCState == (int)Constants.dbcStates.BEINGPROCESSED)
                {//beingProcessed
                    m_beingprocessedcount++;
                }//beingProcessed
                else if (objqeo.DBCState == (int)Constants.dbcStates.TOBECHECKED)
                {//toBeChecked
                    m_tobecheckedcount++;
                }//toBeChecked
                else if (objqeo.DBCState == (int)Constants.dbcStates.EXPORTED)
                {//exported
                    m_exportedcount++;
                }//exported
                else if (objqeo.DBCState == (int)Constants.dbcStates.TOBEEXPORTED)
                {//toBeExported
                    m_tobeexportedcount++;
                }//toBeExported
            }//state
            else if (objqeo.DBCState > 0)
            {//tobechecked state
                // Reached only for states above 3, because the first branch has already taken 0 to
                // 3.
                dbcStateData objstate = FindDbcState(objqeo.DBCState);
                if (objstate != null)
                {//state
                    if (objqeo.Reject == true)
                    {//onhold
                        objstate.OnHoldCount++;
                    }//onhold
                    else
                    {//tobechecked
                        objstate.TcbCount++;
                    }//tobechecked
                }//state
                else
                {//nostate
                    // An unconfigured higher state is counted like an ordinary to-be-checked or
                    // rejected entry, consistent with the IsMember fallback.
                    if (objqeo.Reject == true)
                    {//onhold
                        m_rejectedcount++;
                    }//onhold
                    else
                    {//tobechecked
                        m_tobecheckedcount++;
                    }//tobechecked
                }//nostate



            }//tobechecked state
        }

        /// <summary>
        /// Parses one document string: first a status and a status message taken with NextValue,
        /// then the remainder as tags of four newline-separated items each. On a format error it
        /// returns false with strerrmsg set, and tags parsed so far stay on the document.
        /// </summary>
        private bool AddDocument(ref DocumentData objdocdata, string strdocdat, ref string strerrmsg)
        {//AddDocument
            bool bres = false;
            string strstatus = "";
            string strstatusmsg = "";

            string strparse = strdocdat;
            string[] arrtags;
            int ncolumns;

            int nstatus = 0;
            TagData objtd = new TagData();

            // NextValue consumes from the front of strparse by ref, so after these two calls
            // strparse holds only the tag section.
            bres = DbCapCommon.Globals.NextValue(ref strparse, ref strstatus);
            if (!bres)
            {
                strerrmsg = "Incorrect document data format, status error";
                goto ERROR;
            }

            bres = DbCapCommon.Globals.NextValue(ref strparse, ref strstatusmsg);
            if (!bres)
            {
                strerrmsg = "Incorrect document data format, status message error";
                goto ERROR;
            }

            // A status that is not a number leaves the document's Status unchanged; the message is
            // always stored.
            if (int.TryParse(strstatus, out nstatus))
            {
                objdocdata.Status = nstatus;
            }
            objdocdata.StatusMessage = strstatusmsg;

            // A null remainder means no tags and is accepted, while an empty string splits into
            // one element and fails the multiple-of-four check.
            if (strparse != null)
            {//doc
                arrtags = strparse.Split('\n');
                ncolumns = arrtags.Length;

                // For example "Amount\n12.5\n0\n" splits into four items and gives one tag; five
                // items would be rejected here.
                if (ncolumns % 4 != 0)
                {
                    strerrmsg = "Incorrect document data format, tags error";
                    goto ERROR;
                }
                else
                {
                    int j = 0;
                    foreach (string strtag in arrtags)
                    {//doctags
                        // Positions cycle through name, value, status and status message, and a
                        // new TagData starts at every name.
                        if (j % 4 == 0)
                        {//tagname
                            objtd = new TagData();
                            objtd.Name = strtag;
                        }//tagname
                        else if (j % 4 == 1)
                        {//tagvalue
                            objtd.Value = strtag;
                        }//tagvalue
                        else if (j % 4 == 2)
                        {//tagstatus
                            // If the tag status is not a number, the tag keeps its default status
                            // of 0.
                            if (int.TryParse(strtag, out nstatus))
                            {
                                objtd.Status = nstatus;
                            }
                        }//tagstatus
                        else
                        {//tagstatusmsg
                            objtd.StatusMessage = strtag;
                            // A tag is added only when its fourth item is read, so each added tag
                            // has all four parts set.
                            objdocdata.Tags.Add(objtd);
                        }//tagstatusmsg

                        j++;
                    }//doctags
                }//records
            }//doc



            return true;

        ERROR:

            return false;

        }//AddDocument

        /// <summary>
        /// Fills an entry from one queue header: exactly 35 newline-separated values, each position
        /// mapped to a fixed property. Only nulls and wrong counts are rejected; bad numbers are
        /// skipped rather than reported.
        /// </summary>
        private bool AddQueue(ref QueueEntryData objqeo, string strqueue, ref string strerrmsg)
        {//AddQueue
            string strparse = strqueue;
            string[] arrvalues;
            int nvaluecount = 0;
            int nval = 0;

            if (strparse == null)
            {
                strerrmsg = "Expected queue data is empty";
                return false;
            }

            arrvalues = strparse.Split('\n');
            nvaluecount = arrvalues.Length;

            // Any other count is rejected before a property is set, so a failed header leaves the
            // entry untouched.
            if (nvaluecount != 35)
            {
                strerrmsg = "Incorrect queue data format, incorrect number of records";
                return false;
            }

            // A value that does not parse as an integer leaves the property at its earlier value
            // instead of failing the header; the same holds for each TryParse below.
            if (int.TryParse(arrvalues[0], out nval))
            {
                objqeo.DocId = nval;
            }

            if (int.TryParse(arrvalues[1], out nval))
            {
                objqeo.Slot = nval;
            }

            objqeo.ScannerProfile = arrvalues[2];
            objqeo.DbCaptureProfile = arrvalues[3];

            // Only the exact text "1" gives true; "true", "01" or an empty value all give false,
            // and the same rule applies to each flag below.
            if (arrvalues[4] == "1")
            {
                objqeo.OCRPerformed = true;
            }
            else
            {
                objqeo.OCRPerformed = false;
            }

            if (int.TryParse(arrvalues[5], out nval))
            {
                objqeo.OCRConfidence = nval;
            }

            if (int.TryParse(arrvalues[6], out nval))
            {
                objqeo.OCRMinConfidence = nval;
            }

            objqeo.DateScanned = arrvalues[7];
            objqeo.DateModified = arrvalues[8];

            if (arrvalues[9] == "1")
            {
                objqeo.TemplateIdentified = true;
            }
            else
            {
                objqeo.TemplateIdentified = false;
            }

            if (int.TryParse(arrvalues[10], out nval))
            {
                objqeo.PageCount = nval;
            }

            objqeo.ValidationScript = arrvalues[11];
            objqeo.ExportScript = arrvalues[12];



            // Positions 13 to 28 are stored as raw text without any checking or conversion.
            objqeo.TemplateIdentifier = arrvalues[13];
            objqeo.TemplateType = arrvalues[14];
            objqeo.TemplateSubType = arrvalues[15];
            objqeo.PrimaryLeft = arrvalues[16];
            objqeo.PrimaryTop = arrvalues[17];
            objqeo.PrimaryWidth = arrvalues[18];
            objqeo.PrimaryHeight = arrvalues[19];
            objqeo.PrimaryPage = arrvalues[20];
            objqeo.TemplateDisplayName = arrvalues[21];
            objqeo.TemplateIdFormat = arrvalues[22];
            objqeo.TemplateCountry = arrvalues[23];
            objqeo.SecondaryLeft = arrvalues[24];
            objqeo.SecondaryTop = arrvalues[25];
            objqeo.SecondaryWidth = arrvalues[26];
            objqeo.SecondaryHeight = arrvalues[27];
            objqeo.SecondaryPage = arrvalues[28];

            if (arrvalues[29] == "1")
            {
                objqeo.DataExtracted = true;
            }
            else
            {
                objqeo.DataExtracted = false;
            }

            if (int.TryParse(arrvalues[30], out nval))
            {
                objqeo.DataValid = nval;
            }

            if (arrvalues[31] == "1")
            {
                objqeo.ManualCheckNeeded = true;
            }
            else
            {
                objqeo.ManualCheckNeeded = false;
            }

            if (arrvalues[32] == "1")
            {
                objqeo.ManuallyAccepted = true;
            }
            else
            {
                objqeo.ManuallyAccepted = false;
            }

            if (arrvalues[33] == "1")
            {
                objqeo.Reject = true;
            }
            else
            {
                objqeo.Reject = false;
            }

            // The state comes last, and together with the reject flag at position 33 it decides
            // the entry's tally and grouping.
            if (int.TryParse(arrvalues[34], out nval))
            {
                objqeo.DBCState = nval;
            }

            return true;
        }//AddQueue

        /// <summary>
        /// Parses a profile string of fields, each made of five newline-separated items: name,
        /// display name, data type, data location and hidden. On a format error it returns false
        /// with strerrmsg set, and fields added so far stay on the profile.
        /// </summary>
        private bool AddProfile(ref ProfileData objprofile, string strprofile, ref string strerrmsg)
        {//AddProfile
            string[] arrfields;
            int nfieldcount;

            int nval = 0;

            string strparse = strprofile;

            // A null profile gives no fields and is accepted; ApplyLocale then converts nothing
            // for that entry.
            if (strparse != null)
            {//profile
                arrfields = strparse.Split('\n');
                nfieldcount = arrfields.Length;

                // For example ten items give two fields, while eleven are rejected; an empty
                // string splits into one item and is rejected too.
                if (nfieldcount % 5 != 0)
                {
                    strerrmsg = "Incorrect profile format, field error";
                    goto ERROR;
                }
                else
                {
                    // Here the data type comes before the data location, while FieldData.SetData
                    // reads location first, so the two formats are not interchangeable.
                    FieldData objfield = new FieldData();

                    int k = 0;
                    foreach (string strfield in arrfields)
                    {//fields
                        if (k % 5 == 0)
                        {//name
                            objfield = new FieldData();
                            objfield.Name = strfield;
                        }//name
                        else if (k % 5 == 1)
                        {//displayname
                            objfield.DisplayName = strfield;
                        }//displayname
                        else if (k % 5 == 2)
                        {//datatype
                            if (int.TryParse(strfield, out nval))
                            {
                                objfield.DataType = nval;
                            }
                        }//datatype
                        else if (k % 5 == 3)
                        {//datalocation
                            if (int.TryParse(strfield, out nval))
                            {
                                objfield.DataLocation = nval;
                            }
                        }//datalocation
                        else
                        {//hidden
                            if (int.TryParse(strfield, out nval))
                            {
                                objfield.Hidden = nval;
                            }
                            // A field is added only after its fifth item, so every added field has
                            // all five positions read.
                            objprofile.Fields.Add(objfield);
                        }//hidden

                        k++;
                    }//fields
                }//records
            }//profile

            return true;

        ERROR:
            return false;
        }//AddProfile

        /// <summary>
        /// Returns the first entry in list order with the given document id, or null if there is
        /// none. FindAll collects every match first, so a duplicated id still gives the earliest
        /// entry.
        /// </summary>
        public QueueEntryData FindQueueEntry(int ndocid)
        {//FindQueueEntry
            List<QueueEntryData> fnddoclist = FindAll(delegate(QueueEntryData qeotest) { return qeotest.DocId == ndocid; });
            if (fnddoclist.Count == 0)
            {//nofind
                return null;
            }//nofind

            return fnddoclist[0];
        }//FindQueueEntry

        /// <summary>
        /// Looks up a configured state definition by number and returns the first match, or null.
        /// The result decides whether the numbered node keys and the per-state counts apply to a
        /// state.
        /// </summary>
        public dbcStateData FindDbcState(int nstate)
        {//FindDbcState
            List<dbcStateData> lstlook = m_dbcstates.FindAll(delegate(dbcStateData statetest) { return statetest.State == nstate; });

            if (lstlook.Count == 0)
            {//nofind
                return null;
            }//nofind

            return lstlook[0];
        }//FindDbcState




    }//Queue

    /// <summary>
    /// One named value of a document, with a per-tag status and status message, as read by
    /// AddDocument or built from the SQL arrays. Value holds the display form once dates and
    /// numbers have been converted.
    /// </summary>
    public class TagData
    {//TagData
        private string m_name = "";
        private string m_value = "";

        private int m_status = 0;
        private string m_statusmessage = "";

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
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
    }//TagData

    /// <summary>
    /// Describes a document profile: its ordered fields, state definitions and reason lists. The
    /// order of Fields defines how tag positions map to fields in both the SQL and the string
    /// parsing paths.
    /// </summary>
    public class ProfileData
    {//ProfileData
        private List<FieldData> m_fields = new List<FieldData>();

        private List<dbcStateData> m_dbcstates = new List<dbcStateData>();

        private string m_name = "";
        private string m_displayname = "";
        /// <summary>
        /// These lists are only read from server data by SetData for version 109 and above;
        /// otherwise they keep whatever they held.
        /// </summary>
        private List<string> m_onholdreasons = new List<string>();
        private List<string> m_deletereasons = new List<string>();

        public List<string> OnHoldReasons
        {
            get { return m_onholdreasons; }
            set { m_onholdreasons = value; }
        }
        public List<string> DeleteReasons
        {
            get { return m_deletereasons; }
            set { m_deletereasons = value; }
        }

        
        
        public List<dbcStateData> DbcStates
        {
            get { return m_dbcstates; }
            set { m_dbcstates = value; }
        }//DbcStates

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public string DisplayName
        {
            get { return m_displayname; }
            set { m_displayname = value; }
        }
        public List<FieldData> Fields
        {
            get { return m_fields; }
            set { m_fields = value; }
        }

        /// <summary>
        /// Reads the profile from a flat string array with a moving cursor: name, display name, a
        /// field count followed by the fields, then a state count followed by the states, and from
        /// version 109 two counted reason lists. For example at version 109, ["P", "Prof", "0",
        /// "0", "1", "Damaged", "0"] gives no fields, no states, one on-hold reason and no delete
        /// reasons. A short array throws IndexOutOfRangeException.
        /// </summary>
        public void SetData(int serverversion, string[] strdata)
        {//SetData
            int i = 0;
            int nval = 0;
            int nfieldcount = 0;
            int ndbcstatecount = 0;
            int nonholdreasoncount = 0;
            int ndeletereasoncount = 0;
            m_name = strdata[i++];
            m_displayname = strdata[i++];
            m_fields.Clear();
            // A count that is not a number means zero items, but its slot is still consumed by
            // i++, so the cursor stays aligned.
            if (int.TryParse(strdata[i++], out nval))
            {
                nfieldcount = nval;
            }
            for (int j = 0; j < nfieldcount; j++)
            {
                FieldData objfield = new FieldData();
                // FieldData.SetData advances i by ref past the items it reads, which is what lets
                // the next field and the state count start at the right position.
                objfield.SetData(serverversion, strdata, ref i);
                m_fields.Add(objfield);

            }
            m_dbcstates.Clear();
            if (int.TryParse(strdata[i++], out nval))
            {
                ndbcstatecount = nval;
            }
            for (int j = 0; j < ndbcstatecount; j++)
            {
                dbcStateData objstate = new dbcStateData();
                objstate.SetData(strdata, ref i);
                m_dbcstates.Add(objstate);
            }

            // Below version 109 the reason lists are neither read nor cleared, so earlier contents
            // survive a reload.
            if (serverversion >= 109)
            {
                nonholdreasoncount = 0;
                m_onholdreasons.Clear();
                if (int.TryParse(strdata[i++], out nval))
                {
                    nonholdreasoncount = nval;
                }
                for (int j = 0; j < nonholdreasoncount; j++)
                {
                    m_onholdreasons.Add(strdata[i++]);
                }
                ndeletereasoncount = 0;
                m_deletereasons.Clear();
                if (int.TryParse(strdata[i++], out nval))
                {
                    ndeletereasoncount = nval;
                }
                for (int j = 0; j < ndeletereasoncount; j++)
                {
                    m_deletereasons.Add(strdata[i++]);
                }
            }
        }//SetData

    }//Profile

    /// <summary>
    /// One profile field: name, display name, data type code, location, hidden flag and, from
    /// version 105, a template pattern with its mode and override setting. The data type code picks
    /// the date or number conversion in Queue.
    /// </summary>
    public class FieldData
    {
        private string m_name = "";
        private string m_displayname = "";
        private int m_datatype = 0;
        private int m_datalocation = 0;
        private int m_hidden = 0;

        //Template Pattern
        private string m_pattern = "";
        /// <summary>
        /// Set only by SetData at version 105 or higher; otherwise it stays at 0.
        /// </summary>
        private int m_patternmode = 0;
        private int m_patternallowoverride = 0;


        public string Pattern
        {
            get { return m_pattern; }
            set { m_pattern = value; }
        }
        public int PatternMode
        {
            get { return m_patternmode; }
            set { m_patternmode = value; }
        }
        public int PatternAllowOverride
        {
            get { return m_patternallowoverride; }
            set { m_patternallowoverride = value; }
        }

        public int Hidden
        {
            get { return m_hidden; }
            set { m_hidden = value; }
        }
        public int DataType
        {
            get { return m_datatype; }
            set { m_datatype = value; }
        }
        public int DataLocation
        {
            get { return m_datalocation; }
            set { m_datalocation = value; }
        }
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public string DisplayName
        {
            get { return m_displayname; }
            set { m_displayname = value; }
        }



        /// <summary>
        /// Reads one field starting at dataidx and leaves dataidx on the first item after it. That
        /// is five items below version 105 and eight from version 105, so at version 105 a field
        /// starting at index 3 leaves the cursor at 11.
        /// </summary>
        public void SetData(int serverversion, string[] strdata, ref int dataidx)
        {//SetData
            int nval = 0;
            m_name = strdata[dataidx++];
            m_displayname = strdata[dataidx++];
            // In this format the location comes before the type, the reverse of the string profile
            // read by Queue.AddProfile.
            if (int.TryParse(strdata[dataidx++], out nval))
            {
                m_datalocation = nval;
            }
            if (int.TryParse(strdata[dataidx++], out nval))
            {
                m_datatype = nval;
            }
            if (int.TryParse(strdata[dataidx++], out nval))
            {
                m_hidden = nval;
            }
            // The pattern items exist only from version 105, and reading them for an older server
            // would misalign every later item in the array.
            if (serverversion >= 105)
            {//pattern
                m_pattern = strdata[dataidx++];
                if (int.TryParse(strdata[dataidx++], out nval))
                {
                    m_patternmode = nval;
                }
                if (int.TryParse(strdata[dataidx++], out nval))
                {
                    m_patternallowoverride = nval;
                }
            }//pattern
        }//SetData


    }//Field
}//DbCapAdmin
