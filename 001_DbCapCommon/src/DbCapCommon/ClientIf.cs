/*
 * Wraps each capture server call in a Try method that returns success as a bool, or as a sentinel
 * number, instead of throwing. The session object is cast to IWCFClient inside each try, so a
 * session of the wrong type also ends in the catch. Every catch goes through Failed, which returns
 * the error text and may set ConnectionFaulted. ConnectionFaulted is static, so one broken call
 * marks it for every session in the process. The shorter overloads fill in defaults or drop extra
 * results, then call the fuller form.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using DbCapRemote;

namespace DbCapCommon
{
    /// <summary>
    /// Client side of every capture server call. Each method casts the session object to the
    /// contract, turns an exception into the error text and flags a faulted channel. The forms for
    /// older server versions call the same operation as the newer form.
    /// </summary>
    public class ClientIf
    {
        /// <summary>
        /// Set once a call found the channel broken; callers then skip closing the session.
        /// </summary>
        public static bool ConnectionFaulted = false;

        #region Helpers
        /// <summary>
        /// This is a plain cast, so an object that is not an IWCFClient throws
        /// InvalidCastException. Every caller makes this cast inside its try, so a bad session ends
        /// as an ordinary failed call rather than escaping to the caller.
        /// </summary>
        private static IWCFClient Server(object session)
        {
            return (IWCFClient)session;
        }

        /// <summary>
        /// Records a failed call. It decides whether the channel can still be used and returns the
        /// text that the caller stores as its error message.
        /// </summary>
        private static string Failed(object session, Exception e)
        {
            // The session may not be a communication object at all. In that case only the
            // exception type decides whether the channel is treated as broken.
            ICommunicationObject channel = session as ICommunicationObject;
            // FaultException derives from CommunicationException, so it has to be excluded first:
            // a fault is an error the server reported, and the channel stays usable after it. A
            // timeout, a disposed channel or any other communication error counts as broken. A
            // channel already in the Faulted state counts as broken whatever the exception was.
            if ((channel != null && channel.State == CommunicationState.Faulted)
                || (!(e is FaultException) && (e is CommunicationException || e is TimeoutException || e is ObjectDisposedException)))
            {
                // Nothing in this class sets the flag back to false, so a later successful call
                // does not clear it.
                ConnectionFaulted = true;
            }
            return Globals.FormattedErrorMessage(e);
        }

        private static string[][] Rows(List<string[]> rows)
        {
            // Turns the row list into the jagged array that the batch operations take. A null list
            // becomes an empty array, so the server is sent zero rows instead of null.
            return rows == null ? new string[0][] : rows.ToArray();
        }
        #endregion Helpers

        #region Session
        /// <summary>
        /// version is written only when the call returns. On failure it keeps its old value and the
        /// error text goes to strerrmsg.
        /// </summary>
        public static bool TryGetVersion(object session, ref int version, ref string strerrmsg)
        {
            try { version = Server(session).wcfGetVersion(); return true; }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        /// <summary>
        /// A failed close can itself set ConnectionFaulted, for example when the close times out.
        /// </summary>
        public static bool TryCloseSession(object session, ref string strerrmsg)
        {
            try { Server(session).wcfCloseSession(); return true; }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryEngineInitEx(object session, string environment, string dbliversion, int clientversion, bool windows, string adminserver, int adminport, ref bool usedbase, ref string strerrmsg)
        {
            // usedbase carries the server's own bool answer. The method's return only says that
            // the call completed, so a server answer of false still returns true here.
            try { usedbase = Server(session).wcfEngineInit(environment, dbliversion, clientversion, windows, adminserver, adminport); return true; }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryEngineInit(object session, string environment, string dbliversion, int clientversion, bool windows, string adminserver, int adminport, ref string strerrmsg)
        {
            bool usedbase = false;
            // The server's usedbase answer is read into a local and then thrown away.
            return TryEngineInitEx(session, environment, dbliversion, clientversion, windows, adminserver, adminport, ref usedbase, ref strerrmsg);
        }

        public static bool TryEngineInit(object session, int clientversion, bool windows, string adminserver, int adminport, ref string strerrmsg)
        {
            // Older form: it sends empty strings for the environment and the DbLI version.
            return TryEngineInit(session, "", "", clientversion, windows, adminserver, adminport, ref strerrmsg);
        }

        /// <summary>
        /// Returns the server's licence result: above 0 when licensed. A failed call returns -1.
        /// </summary>
        public static int TryGetLicenceDetails(object session, ref string licencenumber, ref string company, ref bool ocr, ref bool lineleveldata, ref string strerrmsg)
        {
            // The server's message is written straight into strerrmsg, so a call that succeeds can
            // also leave text there. On an exception, Failed overwrites that text with the error.
            try { return Server(session).wcfGetLicenceDetails(out licencenumber, out company, out ocr, out lineleveldata, out strerrmsg); }
            catch (Exception e) { strerrmsg = Failed(session, e); return -1; }
        }

        public static bool TryfileLogin(object session, string username, string password, ref int permissions, ref string strerrmsg)
        {
            // The bool reports only that no exception came back. The server's answer to the login
            // is the number put into permissions.
            try { permissions = Server(session).wcffileLogin(username, password); return true; }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryDbLISetLogonToken(object session, string sid, string username, ref int permissions, ref string strerrmsg)
        {
            // Same pattern as TryfileLogin, but it sends a sid and a user name instead of a
            // password.
            try { permissions = Server(session).wcfDbLISetLogonToken(sid, username); return true; }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryDiagPutData(object session, int numbytes, byte[] data, ref string strerrmsg)
        {
            try { Server(session).wcfDiagPutData(numbytes, data); return true; }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static byte[] TryDiagGetData(object session, int numbytes, ref string strerrmsg)
        {
            // On failure it returns null and the error text is in strerrmsg.
            try { return Server(session).wcfDiagGetData(numbytes); }
            catch (Exception e) { strerrmsg = Failed(session, e); return null; }
        }

        /// <summary>
        /// Returns the server's components, one a line, or null when the call failed.
        /// </summary>
        public static string TryGetFileDependancies(object session, ref string strerrmsg)
        {
            try { return Server(session).wcfGetFileDependancies(); }
            catch (Exception e) { strerrmsg = Failed(session, e); return null; }
        }
        #endregion Session

        #region Profiles
        public static bool TryfileGetProfiles(object session, ref List<string[]> rowlist, ref string strerrmsg)
        {
            // The List constructor throws ArgumentNullException for a null array, so a null reply
            // from the server ends in the catch and returns false. rowlist is replaced only on
            // success.
            try { rowlist = new List<string[]>(Server(session).wcffileGetProfiles()); return true; }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryDbLIGetProfiles(object session, ref List<string[]> rowlist, ref string strerrmsg)
        {
            // Same handling as TryfileGetProfiles, for the DbLI profile list.
            try { rowlist = new List<string[]>(Server(session).wcfDbLIGetProfiles()); return true; }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryfileSelectProfileByName(object session, string name, ref string[] values, ref string strerrmsg)
        {
            // values receives the server's array as returned, null included.
            try { values = Server(session).wcffileSelectProfileByName(name); return true; }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryDbLISelectProfileByName(object session, string name, ref string[] values, ref string strerrmsg)
        {
            try { values = Server(session).wcfDbLISelectProfileByName(name); return true; }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }
        #endregion Profiles

        #region Queue
        /// <summary>
        /// The three out arrays are handed back as untyped Array references. If the call fails, the
        /// caller's arrays are left as they were.
        /// </summary>
        public static bool TryGetQueue(object session, ref Array docheaders, ref Array documents, ref Array profiles, ref string strerrmsg)
        {
            try
            {
                string[] h, d, p;
                // Typed local arrays are needed because an out argument of type string[] cannot
                // bind to a ref Array parameter.
                Server(session).wcfGetQueue(out h, out d, out p);
                docheaders = h; documents = d; profiles = p;
                return true;
            }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryResetQueueAllEntries(object session, ref Array docheaders, ref Array documents, ref Array profiles, ref string strerrmsg)
        {
            try
            {
                string[] h, d, p;
                // Same shape as TryGetQueue: the three arrays are copied out only after the server
                // call returns.
                Server(session).wcfResetQueueAllEntries(out h, out d, out p);
                docheaders = h; documents = d; profiles = p;
                return true;
            }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryResetQueueFailedEntries(object session, ref Array docheaders, ref Array documents, ref Array profiles, ref string strerrmsg)
        {
            try
            {
                string[] h, d, p;
                // Same shape as TryGetQueue, for the server's wcfResetQueueFailedEntries
                // operation.
                Server(session).wcfResetQueueFailedEntries(out h, out d, out p);
                docheaders = h; documents = d; profiles = p;
                return true;
            }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        /// <summary>
        /// The queue as parallel arrays, with the template columns. Returns the server's result,
        /// above 0 when the arrays were filled, or -1 when the call failed.
        /// </summary>
        public static int TrySQLGetQueue2(object session, ref int lockstate, ref bool busy,
            ref Array docids, ref Array dbcstates, ref Array onholds, ref Array onholdmsgs, ref Array pagecounts, ref Array datastates,
            ref Array datastatemsgs, ref Array datesscanned,
            ref Array primarytplids, ref Array primarytpltexts, ref Array secondarytplids, ref Array secondarytpltexts,
            ref Array templatetypes, ref Array templatetypedisplays, ref Array docs, ref string strerrmsg)
        {
            try
            {
                int[] ids, states, pages, datast, sectplids, tpltypes;
                bool[] holds;
                string[] holdmsgs, datamsgs, scanned, primids, primtexts, sectexts, tpldisplays, docdata;
                // lockstate and busy are sent to the server and may come back changed. The fifteen
                // arrays arrive as out values and are copied to the caller only after the call
                // returns, so a failure leaves the caller's arrays untouched.
                int nrv = Server(session).wcfSQLGetQueue(ref lockstate, ref busy, out ids, out states, out holds, out holdmsgs, out pages,
                    out datast, out datamsgs, out scanned, out primids, out primtexts, out sectplids, out sectexts, out tpltypes,
                    out tpldisplays, out docdata);
                // Each typed array is widened to Array here, so callers must cast it back, for
                // example (int[])docids or (bool[])onholds.
                docids = ids; dbcstates = states; onholds = holds; onholdmsgs = holdmsgs; pagecounts = pages;
                datastates = datast; datastatemsgs = datamsgs; datesscanned = scanned; docs = docdata;
                primarytplids = primids; primarytpltexts = primtexts; secondarytplids = sectplids;
                secondarytpltexts = sectexts; templatetypes = tpltypes; templatetypedisplays = tpldisplays;
                return nrv;
            }
            catch (Exception e) { strerrmsg = Failed(session, e); return -1; }
        }

        public static int TrySQLGetQueue(object session, ref int lockstate, ref bool busy,
            ref Array docids, ref Array dbcstates, ref Array onholds, ref Array onholdmsgs, ref Array pagecounts, ref Array datastates,
            ref Array datastatemsgs, ref Array datesscanned, ref Array docs, ref string strerrmsg)
        {
            // Older form without the template columns. The six template arrays are locals, so
            // their contents are thrown away.
            Array primarytplids = null, primarytpltexts = null, secondarytplids = null, secondarytpltexts = null, templatetypes = null, templatetypedisplays = null;
            return TrySQLGetQueue2(session, ref lockstate, ref busy, ref docids, ref dbcstates, ref onholds, ref onholdmsgs, ref pagecounts,
                ref datastates, ref datastatemsgs, ref datesscanned, ref primarytplids, ref primarytpltexts, ref secondarytplids,
                ref secondarytpltexts, ref templatetypes, ref templatetypedisplays, ref docs, ref strerrmsg);
        }

        public static bool TrySQLResetFailedEntries(object session, ref string strerrmsg)
        {
            // Unlike most methods here, the bool is the server's own answer. False can therefore
            // mean either that the server refused the reset or that the call failed, and only the
            // second case writes strerrmsg.
            try { return Server(session).wcfSQLResetFailedEntries(); }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        /// <summary>
        /// Each entry is "value\nstatus\ndocid".
        /// </summary>
        public static bool TryGetLockedQueueSlots(object session, ref List<string> detailedList, ref string strerrmsg)
        {
            // Each entry can be split into its three parts by calling Globals.NextValue three
            // times on it. A null reply makes the List constructor throw, so the method returns
            // false.
            try { detailedList = new List<string>(Server(session).wcfGetLockedQueueSlots()); return true; }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryGetLockedQueueEntrySlots2(object session, ref Array slots, ref Array owners, ref Array lockedtimes, ref Array ocrlocks, ref string strerrmsg)
        {
            try
            {
                string[] s, o, t, r;
                // The four arrays are copied to the caller together, and only once the call has
                // returned.
                Server(session).wcfGetLockedQueueEntrySlots2(out s, out o, out t, out r);
                slots = s; owners = o; lockedtimes = t; ocrlocks = r;
                return true;
            }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryClearLocks(object session, List<string[]> slotlist, ref string strerrmsg)
        {
            // The bool is the server's own result. strerrmsg receives the server's message even
            // when the call succeeds.
            try { return Server(session).wcfClearLocks(Rows(slotlist), out strerrmsg); }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }
        #endregion Queue

        #region Documents
        /// <summary>
        /// True when the server's document no longer has the state and reject flag the client
        /// holds, or is gone. A failed call also answers true, so nothing is done to the document.
        /// </summary>
        public static bool TryGetDocumentChangeFlag(object session, int docid, int dbcstate, bool reject, ref string strerrmsg)
        {
            try { return Server(session).wcfGetDocumentChangeFlag(docid, dbcstate, reject); }
            catch (Exception e) { strerrmsg = Failed(session, e); return true; }
        }

        public static bool TryAcceptDocument(object session, int docid, int slot, ref Array lockedvalues, ref string strmetadata)
        {
            // The local stays null until the call returns. It is needed because an out string[]
            // argument cannot bind to a ref Array parameter.
            string[] locked = null;
            // lockedvalues and the message are written from the server's out values. On an
            // exception, lockedvalues becomes a one-element array holding "0" and strmetadata
            // holds the error text. Callers therefore read both from the same variables whether or
            // not the call worked.
            try { bool bres = Server(session).wcfAcceptDocument(docid, slot, out locked, out strmetadata); lockedvalues = locked; return bres; }
            catch (Exception e) { strmetadata = Failed(session, e); lockedvalues = new string[] { "0" }; return false; }
        }

        public static bool TryAcceptDocument(object session, int docid, int slot, ref string strerrmsg)
        {
            Array locked = null;
            // The server's message reaches strerrmsg through the strmetadata parameter, on success
            // as well as on failure. The locked values are dropped.
            return TryAcceptDocument(session, docid, slot, ref locked, ref strerrmsg);
        }

        public static bool TryAcceptDocuments(object session, List<string[]> rows, ref string strerrmsg)
        {
            // Batch form: the bool and the message come from the server. A null list sends zero
            // rows.
            try { return Server(session).wcfAcceptDocuments(Rows(rows), out strerrmsg); }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryOnHoldDocumentSet(object session, int docid, int slot, string reason, ref Array lockedvalues, ref string strmetadata)
        {
            string[] locked = null;
            // Failure leaves the same values as TryAcceptDocument: lockedvalues holds {"0"} and
            // strmetadata holds the error text.
            try { bool bres = Server(session).wcfOnHoldDocumentSet(docid, slot, reason, out locked, out strmetadata); lockedvalues = locked; return bres; }
            catch (Exception e) { strmetadata = Failed(session, e); lockedvalues = new string[] { "0" }; return false; }
        }

        public static bool TryOnHoldDocumentSet(object session, int docid, int slot, string reason, ref string strerrmsg)
        {
            Array locked = null;
            // reason is passed through unchanged and the locked values are discarded.
            return TryOnHoldDocumentSet(session, docid, slot, reason, ref locked, ref strerrmsg);
        }

        public static bool TryOnHoldDocumentsSet(object session, List<string[]> rows, string reason, ref string strerrmsg)
        {
            // The one reason is sent for the whole batch of rows.
            try { return Server(session).wcfOnHoldDocumentsSet(Rows(rows), reason, out strerrmsg); }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryReinstateDocument(object session, int docid, int slot, string reason, ref Array lockedvalues, ref string strmetadata)
        {
            string[] locked = null;
            // Same handling as the hold form: reason is sent with the single document, and the
            // same failure values are written.
            try { bool bres = Server(session).wcfReinstateDocument(docid, slot, reason, out locked, out strmetadata); lockedvalues = locked; return bres; }
            catch (Exception e) { strmetadata = Failed(session, e); lockedvalues = new string[] { "0" }; return false; }
        }

        public static bool TryReinstateDocument(object session, int docid, int slot, string reason, ref string strerrmsg)
        {
            Array locked = null;
            // The server's message lands in strerrmsg, and the locked values are discarded.
            return TryReinstateDocument(session, docid, slot, reason, ref locked, ref strerrmsg);
        }

        public static bool TryReinstateDocuments(object session, List<string[]> rows, ref string strerrmsg)
        {
            // Unlike the batch hold, this batch sends no reason.
            try { return Server(session).wcfReinstateDocuments(Rows(rows), out strerrmsg); }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryValidateDocument(object session, int docid, int remain, ref Array lockedvalues, ref string strmetadata)
        {
            string[] locked = null;
            // remain is passed to the server as it is. Results and failure values follow
            // TryAcceptDocument.
            try { bool bres = Server(session).wcfValidateDocument(docid, remain, out locked, out strmetadata); lockedvalues = locked; return bres; }
            catch (Exception e) { strmetadata = Failed(session, e); lockedvalues = new string[] { "0" }; return false; }
        }

        public static bool TryValidateDocument(object session, int docid, int remain, ref string strerrmsg)
        {
            Array locked = null;
            // The locked values are dropped and the server's message is returned in strerrmsg.
            return TryValidateDocument(session, docid, remain, ref locked, ref strerrmsg);
        }

        public static bool TryValidateDocuments(object session, List<string[]> rows, ref string strerrmsg)
        {
            try { return Server(session).wcfValidateDocuments(Rows(rows), out strerrmsg); }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryReidentifyAndExtractDocument(object session, int docid, ref Array lockedvalues, ref string strmetadata)
        {
            string[] locked = null;
            // Unlike accept, hold and reinstate, this call takes no slot.
            try { bool bres = Server(session).wcfReidentifyAndExtractDocument(docid, out locked, out strmetadata); lockedvalues = locked; return bres; }
            catch (Exception e) { strmetadata = Failed(session, e); lockedvalues = new string[] { "0" }; return false; }
        }

        public static bool TryReprocessDocuments(object session, List<string[]> rows, ref string strerrmsg)
        {
            // Batch call: the server's result and message are passed straight through.
            try { return Server(session).wcfReprocessDocuments(Rows(rows), out strerrmsg); }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryDeleteDocument(object session, int docid, string reason, ref Array lockedvalues, ref int resultcode, ref string resultarg, ref int specificerrorcode, ref string strmetadata)
        {
            string[] locked = null;
            try
            {
                // resultcode, resultarg and specificerrorcode are bound directly to the server
                // call's out values. The catch assigns only lockedvalues and strmetadata, so it
                // does not reset those three values.
                bool bres = Server(session).wcfDeleteDocument(docid, reason, out locked, out resultcode, out resultarg, out specificerrorcode, out strmetadata);
                lockedvalues = locked;
                return bres;
            }
            catch (Exception e) { strmetadata = Failed(session, e); lockedvalues = new string[] { "0" }; return false; }
        }

        public static bool TryDeleteDocument(object session, int docid, string reason, ref int resultcode, ref string resultarg, ref int specificerrorcode, ref string strerrmsg)
        {
            Array locked = null;
            // Older form that discards the locked values and returns the server's message in
            // strerrmsg.
            return TryDeleteDocument(session, docid, reason, ref locked, ref resultcode, ref resultarg, ref specificerrorcode, ref strerrmsg);
        }

        public static bool TryDeleteDocuments(object session, List<string[]> rows, string reason, ref string strerrmsg)
        {
            // The one reason is sent for every row in the batch.
            try { return Server(session).wcfDeleteDocuments(Rows(rows), reason, out strerrmsg); }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        public static bool TryChangeDocumentState(object session, List<string[]> rows, int newstate, ref string strerrmsg)
        {
            // A single newstate value is sent for all the rows.
            try { return Server(session).wcfChangeDocumentState(Rows(rows), newstate, out strerrmsg); }
            catch (Exception e) { strerrmsg = Failed(session, e); return false; }
        }

        /// <summary>
        /// Returns -2 when the call failed, 0 when the document has no reject message, 1 with one.
        /// </summary>
        public static int TryGetRejectMessage(object session, int docid, ref string strmessage, ref string strerrmsg)
        {
            // strmessage is bound to the server's out value. The catch leaves it as it was and
            // writes the error text to strerrmsg instead.
            try { return Server(session).wcfGetRejectMessage(docid, out strmessage); }
            catch (Exception e) { strerrmsg = Failed(session, e); return -2; }
        }
        #endregion Documents
    }
}
