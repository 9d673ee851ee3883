// Stands in for the product's capture server (DbCapServer): every operation of the WCF contract,
// done on the shared in-memory queue. One instance per client session holds the session's
// selected profile and diagnostic block.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using DbCapCommon;
using DbCapRemote;

namespace DbCapServer
{
    // Mono passes a fault's own text to the client only for faults the operation declares, or
    // when exception details are included: the contract declares none, so details are included.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Single,
        IncludeExceptionDetailInFaults = true)]
    public class CaptureService : IWCFClient
    {
        private string m_profile = "";
        private byte[] m_diagdata = new byte[0];

        /// <summary>
        /// The result of an action on one document: null when done, else the reason it was not.
        /// </summary>
        private delegate string DocAction(Doc d);

        #region Helpers
        private static FaultException<DbCapWCFException> Fault(string text)
        {
            return new FaultException<DbCapWCFException>(new DbCapWCFException(text), text);
        }

        /// <summary>
        /// The session's profile; the first profile until one is selected.
        /// </summary>
        private ProfileDef Selected()
        {
            ProfileDef p = CaptureData.FindProfile(m_profile);
            return p ?? CaptureData.Profiles[0];
        }

        private List<Doc> SelectedDocs()
        {
            string name = Selected().Name;
            List<Doc> docs = CaptureData.Docs.FindAll(d => d.Profile == name);
            docs.Sort((a, b) => a.Id.CompareTo(b.Id));
            return docs;
        }

        private static bool ToBeChecked(Doc d)
        {
            return d.State == 1 || d.State > 3;
        }

        /// <summary>
        /// ["1","1",owner] for an interactive lock, ["1","2",""] for a background lock, ["0"]
        /// when the document is free.
        /// </summary>
        private static string[] LockedValues(LockDef l)
        {
            if (l == null) { return new string[] { "0" }; }
            if (l.Status == "PL") { return new string[] { "1", "2", "" }; }
            return new string[] { "1", "1", l.Owner };
        }

        private static string LockedText(Doc d, LockDef l)
        {
            if (l.Status == "PL") { return "Document " + d.Id + " is locked by the background processor"; }
            if (l.Owner != "") { return "Document " + d.Id + " is locked by " + l.Owner; }
            return "Document " + d.Id + " is locked";
        }

        /// <summary>
        /// One document by id (and slot when slot is positive: documents the client read from
        /// the database carry no slot, 0): unknown, moved or locked documents are refused,
        /// otherwise the action decides.
        /// </summary>
        private bool RunOne(int docid, int slot, DocAction action, out string[] lockedvalues, out string message)
        {
            lock (CaptureData.Sync)
            {
                lockedvalues = LockedValues(null);
                message = "";
                Doc d = CaptureData.FindDoc(docid);
                if (d == null)
                {
                    message = "Document " + docid + " is not in the queue";
                    return false;
                }
                if (slot > 0 && d.Slot != slot)
                {
                    message = "Document " + docid + " is not in slot " + slot;
                    return false;
                }
                LockDef l = CaptureData.FindLock(d);
                if (l != null)
                {
                    lockedvalues = LockedValues(l);
                    message = LockedText(d, l);
                    return false;
                }
                string err = action(d);
                if (err != null)
                {
                    message = err;
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Rows of [docid, slot]: each one as RunOne; the message lists "docid: reason" for every
        /// row that was not done, and the result is true only when all were.
        /// </summary>
        private bool RunRows(string[][] rows, DocAction action, out string message)
        {
            List<string> errors = new List<string>();
            foreach (string[] row in rows ?? new string[0][])
            {
                int docid = 0;
                int slot = -1;
                string[] locked;
                string err;
                if (row == null || row.Length < 1 || !int.TryParse(row[0], out docid)
                    || (row.Length > 1 && !int.TryParse(row[1], out slot)))
                {
                    errors.Add((row != null && row.Length > 0 ? row[0] : "") + ": Invalid data passed");
                }
                else if (!RunOne(docid, slot, action, out locked, out err))
                {
                    errors.Add(docid + ": " + err);
                }
            }
            message = string.Join("\r\n", errors.ToArray());
            return errors.Count == 0;
        }

        private void QueueArrays(out string[] docheaders, out string[] documents, out string[] profiles)
        {
            List<Doc> docs = SelectedDocs();
            docheaders = new string[docs.Count];
            documents = new string[docs.Count];
            profiles = new string[docs.Count];
            for (int i = 0; i < docs.Count; i++)
            {
                docheaders[i] = CaptureData.QueueHeader(docs[i]);
                documents[i] = CaptureData.DocumentText(docs[i]);
                profiles[i] = CaptureData.ProfileText(CaptureData.FindProfile(docs[i].Profile));
            }
        }

        /// <summary>
        /// Failed documents (being processed and rejected) of the session's profile go back to
        /// being processed; with all set, every document not yet exported does. Locked documents
        /// are left alone.
        /// </summary>
        private void ResetEntries(bool all)
        {
            foreach (Doc d in SelectedDocs())
            {
                if (CaptureData.FindLock(d) != null) { continue; }
                if ((all && d.State != 2) || (d.State == 0 && d.Reject))
                {
                    d.State = 0;
                    d.Reject = false;
                    d.RejectMsg = "";
                    d.Modified = CaptureData.Now();
                }
            }
        }
        #endregion Helpers

        #region Session
        public int wcfGetVersion()
        {
            return CaptureData.Version;
        }

        public void wcfCloseSession()
        {
            m_profile = "";
            m_diagdata = new byte[0];
        }

        public bool wcfEngineInit(string environment, string dbliversion, int clientversion, bool windows, string adminserver, int adminport)
        {
            return CaptureData.UseDbase;
        }

        public int wcfGetLicenceDetails(out string licencenumber, out string company, out bool ocr, out bool lineleveldata, out string message)
        {
            licencenumber = "";
            company = "";
            ocr = false;
            lineleveldata = false;
            message = "No licence is installed on this capture server";
            return 0;
        }

        public int wcffileLogin(string username, string password)
        {
            lock (CaptureData.Sync)
            {
                UserDef u = CaptureData.FindUser(username);
                return u == null || u.Password != password ? 0 : u.Level;
            }
        }

        public int wcfDbLISetLogonToken(string sid, string username)
        {
            lock (CaptureData.Sync)
            {
                UserDef u = CaptureData.FindUser(username);
                return u == null ? 0 : u.Level;
            }
        }

        public void wcfDiagPutData(int numbytes, byte[] data)
        {
            int nlength = data == null ? 0 : data.Length;
            if (numbytes != nlength) { throw Fault("Expected " + numbytes + " bytes, received " + nlength); }
            m_diagdata = data ?? new byte[0];
        }

        /// <summary>
        /// A block of the requested size, repeating the block last put (a counting pattern when
        /// none was).
        /// </summary>
        public byte[] wcfDiagGetData(int numbytes)
        {
            if (numbytes < 0 || numbytes > 100000000) { throw Fault("Cannot send a block of " + numbytes + " bytes"); }
            byte[] data = new byte[numbytes];
            for (int i = 0; i < numbytes; i++)
            {
                data[i] = m_diagdata.Length > 0 ? m_diagdata[i % m_diagdata.Length] : (byte)(i % 256);
            }
            return data;
        }

        /// <summary>
        /// This server's own assembly and the assemblies it references, "name version" a line.
        /// </summary>
        public string wcfGetFileDependancies()
        {
            Assembly own = typeof(CaptureService).Assembly;
            List<string> lines = new List<string>();
            lines.Add(own.GetName().Name + " " + own.GetName().Version);
            foreach (AssemblyName name in own.GetReferencedAssemblies())
            {
                lines.Add(name.Name + " " + name.Version);
            }
            return string.Join("\r\n", lines.ToArray());
        }

        public int wcfGetTemplateExtractType()
        {
            lock (CaptureData.Sync) { return Selected().ExtractType; }
        }
        #endregion Session

        #region Profiles
        public string[][] wcffileGetProfiles()
        {
            lock (CaptureData.Sync)
            {
                List<string[]> rows = new List<string[]>();
                foreach (ProfileDef p in CaptureData.Profiles) { rows.Add(new string[] { p.Name, p.Display }); }
                return rows.ToArray();
            }
        }

        public string[][] wcfDbLIGetProfiles()
        {
            return wcffileGetProfiles();
        }

        /// <summary>
        /// An empty name selects the first profile; an unknown one is a fault.
        /// </summary>
        public string[] wcffileSelectProfileByName(string name)
        {
            lock (CaptureData.Sync)
            {
                ProfileDef p = string.IsNullOrEmpty(name) ? CaptureData.Profiles[0] : CaptureData.FindProfile(name);
                if (p == null) { throw Fault("Profile " + name + " does not exist on this capture server"); }
                m_profile = p.Name;
                return CaptureData.ProfileValues(p, CaptureData.Version);
            }
        }

        public string[] wcfDbLISelectProfileByName(string name)
        {
            return wcffileSelectProfileByName(name);
        }
        #endregion Profiles

        #region Queue
        public void wcfGetQueue(out string[] docheaders, out string[] documents, out string[] profiles)
        {
            lock (CaptureData.Sync) { QueueArrays(out docheaders, out documents, out profiles); }
        }

        public void wcfResetQueueAllEntries(out string[] docheaders, out string[] documents, out string[] profiles)
        {
            lock (CaptureData.Sync)
            {
                ResetEntries(true);
                QueueArrays(out docheaders, out documents, out profiles);
            }
        }

        public void wcfResetQueueFailedEntries(out string[] docheaders, out string[] documents, out string[] profiles)
        {
            lock (CaptureData.Sync)
            {
                ResetEntries(false);
                QueueArrays(out docheaders, out documents, out profiles);
            }
        }

        /// <summary>
        /// The session profile's documents as parallel arrays; returns 1 when they are filled.
        /// </summary>
        public int wcfSQLGetQueue(ref int lockstate, ref bool busy, out int[] docids, out int[] dbcstates, out bool[] onholds,
            out string[] onholdmsgs, out int[] pagecounts, out int[] datastates, out string[] datastatemsgs, out string[] datesscanned,
            out string[] primarytplids, out string[] primarytpltexts, out int[] secondarytplids, out string[] secondarytpltexts,
            out int[] templatetypes, out string[] templatetypedisplays, out string[] docs)
        {
            lock (CaptureData.Sync)
            {
                List<Doc> list = SelectedDocs();
                int n = list.Count;
                docids = new int[n]; dbcstates = new int[n]; onholds = new bool[n]; onholdmsgs = new string[n];
                pagecounts = new int[n]; datastates = new int[n]; datastatemsgs = new string[n]; datesscanned = new string[n];
                primarytplids = new string[n]; primarytpltexts = new string[n]; secondarytplids = new int[n];
                secondarytpltexts = new string[n]; templatetypes = new int[n]; templatetypedisplays = new string[n]; docs = new string[n];
                for (int i = 0; i < n; i++)
                {
                    Doc d = list[i];
                    docids[i] = d.Id;
                    dbcstates[i] = d.State;
                    onholds[i] = d.Reject;
                    onholdmsgs[i] = d.RejectMsg;
                    pagecounts[i] = d.Pages;
                    datastates[i] = d.DataState;
                    datastatemsgs[i] = d.DataMsg;
                    datesscanned[i] = d.Scanned;
                    primarytplids[i] = d.Get("tplid");
                    primarytpltexts[i] = d.Get("primarytext");
                    secondarytplids[i] = d.GetInt("tplsubtype");
                    secondarytpltexts[i] = d.Get("secondarytext");
                    templatetypes[i] = d.GetInt("tpltype");
                    templatetypedisplays[i] = d.Get("tpldisplay");
                    docs[i] = CaptureData.SQLValues(d);
                }
                busy = false;
                return 1;
            }
        }

        public bool wcfSQLResetFailedEntries()
        {
            lock (CaptureData.Sync) { ResetEntries(false); }
            return true;
        }

        public string[] wcfGetLockedQueueSlots()
        {
            lock (CaptureData.Sync) { return CaptureData.Locks.ConvertAll(l => CaptureData.SlotText(l)).ToArray(); }
        }

        public void wcfGetLockedQueueEntrySlots2(out string[] slots, out string[] owners, out string[] lockedtimes, out string[] ocrlocks)
        {
            lock (CaptureData.Sync)
            {
                slots = CaptureData.Locks.ConvertAll(l => CaptureData.SlotText(l)).ToArray();
                owners = CaptureData.Locks.ConvertAll(l => l.Owner).ToArray();
                lockedtimes = CaptureData.Locks.ConvertAll(l => l.Time).ToArray();
                ocrlocks = CaptureData.Locks.ConvertAll(l => l.Ocr).ToArray();
            }
        }

        /// <summary>
        /// Rows of [docid, slot value]: each named lock is removed; a row naming no lock is
        /// reported.
        /// </summary>
        public bool wcfClearLocks(string[][] slots, out string message)
        {
            List<string> errors = new List<string>();
            lock (CaptureData.Sync)
            {
                foreach (string[] row in slots ?? new string[0][])
                {
                    int docid, slot;
                    if (row == null || row.Length != 2 || !int.TryParse(row[0], out docid) || !int.TryParse(row[1], out slot))
                    {
                        errors.Add("Invalid data passed");
                    }
                    else if (CaptureData.Locks.RemoveAll(l => l.DocId == docid && l.Slot == slot) == 0)
                    {
                        errors.Add("Document " + docid + " in slot " + slot + " is not locked");
                    }
                }
            }
            message = string.Join("\r\n", errors.ToArray());
            return errors.Count == 0;
        }
        #endregion Queue

        #region Documents
        private static string Accept(Doc d)
        {
            if (!ToBeChecked(d)) { return "Document " + d.Id + " is not waiting to be checked"; }
            d.State = 3;
            d.Reject = false;
            d.RejectMsg = "";
            d.ManuallyAccepted = true;
            d.Modified = CaptureData.Now();
            return null;
        }

        private static DocAction OnHold(string reason)
        {
            return delegate (Doc d)
            {
                if (!ToBeChecked(d)) { return "Document " + d.Id + " is not waiting to be checked"; }
                if (d.Reject) { return "Document " + d.Id + " is already on hold"; }
                d.Reject = true;
                d.RejectMsg = reason ?? "";
                d.Modified = CaptureData.Now();
                return null;
            };
        }

        private static string Reinstate(Doc d)
        {
            if (!d.Reject) { return "Document " + d.Id + " is not on hold"; }
            if (d.State == 0) { return "Document " + d.Id + " failed processing and must be reprocessed"; }
            d.Reject = false;
            d.RejectMsg = "";
            d.Modified = CaptureData.Now();
            return null;
        }

        private static string Validate(Doc d)
        {
            if (!ToBeChecked(d)) { return "Document " + d.Id + " is not waiting to be checked"; }
            CaptureData.Validate(d);
            return null;
        }

        /// <summary>
        /// Marks the template identified and the data extracted, then validates the values.
        /// </summary>
        private static string Reidentify(Doc d)
        {
            if (!ToBeChecked(d)) { return "Document " + d.Id + " is not waiting to be checked"; }
            d.Attr["identified"] = "1";
            d.Attr["extracted"] = "1";
            CaptureData.Validate(d);
            return null;
        }

        private static string Reprocess(Doc d)
        {
            if (d.State == 2) { return "Document " + d.Id + " has been exported"; }
            d.State = 0;
            d.Reject = false;
            d.RejectMsg = "";
            d.Modified = CaptureData.Now();
            return null;
        }

        private static DocAction Delete(string reason)
        {
            return delegate (Doc d)
            {
                CaptureData.Docs.Remove(d);
                CaptureData.DeleteLog.Add(d.Id + ": " + reason);
                return null;
            };
        }

        private static DocAction ChangeState(int newstate)
        {
            return delegate (Doc d)
            {
                ProfileDef p = CaptureData.FindProfile(d.Profile);
                if ((newstate < 0 || newstate > 3) && !p.States.Exists(s => s.Number == newstate))
                {
                    return "State " + newstate + " is not a state of profile " + p.Name;
                }
                d.State = newstate;
                d.Modified = CaptureData.Now();
                return null;
            };
        }

        /// <summary>
        /// True when the document's state or reject flag is no longer what the client holds, or the
        /// document is gone.
        /// </summary>
        public bool wcfGetDocumentChangeFlag(int docid, int dbcstate, bool reject)
        {
            lock (CaptureData.Sync)
            {
                Doc d = CaptureData.FindDoc(docid);
                return d == null || d.State != dbcstate || d.Reject != reject;
            }
        }

        public bool wcfAcceptDocument(int docid, int slot, out string[] lockedvalues, out string message)
        {
            return RunOne(docid, slot, Accept, out lockedvalues, out message);
        }

        public bool wcfAcceptDocuments(string[][] rows, out string message)
        {
            return RunRows(rows, Accept, out message);
        }

        public bool wcfOnHoldDocumentSet(int docid, int slot, string reason, out string[] lockedvalues, out string message)
        {
            return RunOne(docid, slot, OnHold(reason), out lockedvalues, out message);
        }

        public bool wcfOnHoldDocumentsSet(string[][] rows, string reason, out string message)
        {
            return RunRows(rows, OnHold(reason), out message);
        }

        public bool wcfReinstateDocument(int docid, int slot, string reason, out string[] lockedvalues, out string message)
        {
            return RunOne(docid, slot, Reinstate, out lockedvalues, out message);
        }

        public bool wcfReinstateDocuments(string[][] rows, out string message)
        {
            return RunRows(rows, Reinstate, out message);
        }

        /// <summary>
        /// remain is the slot the client holds for the document (its second row value); it is not
        /// checked.
        /// </summary>
        public bool wcfValidateDocument(int docid, int remain, out string[] lockedvalues, out string message)
        {
            return RunOne(docid, -1, Validate, out lockedvalues, out message);
        }

        public bool wcfValidateDocuments(string[][] rows, out string message)
        {
            return RunRows(rows, Validate, out message);
        }

        public bool wcfReidentifyAndExtractDocument(int docid, out string[] lockedvalues, out string message)
        {
            return RunOne(docid, -1, Reidentify, out lockedvalues, out message);
        }

        public bool wcfReprocessDocuments(string[][] rows, out string message)
        {
            return RunRows(rows, Reprocess, out message);
        }

        /// <summary>
        /// A deleted document answers result code 0 and specific error code -1, which the client
        /// reads as done.
        /// </summary>
        public bool wcfDeleteDocument(int docid, string reason, out string[] lockedvalues, out int resultcode, out string resultarg, out int specificerrorcode, out string message)
        {
            bool bres = RunOne(docid, -1, Delete(reason), out lockedvalues, out message);
            resultcode = bres ? 0 : 1;
            resultarg = bres ? "" : message;
            specificerrorcode = -1;
            return bres;
        }

        public bool wcfDeleteDocuments(string[][] rows, string reason, out string message)
        {
            return RunRows(rows, Delete(reason), out message);
        }

        public bool wcfChangeDocumentState(string[][] rows, int newstate, out string message)
        {
            return RunRows(rows, ChangeState(newstate), out message);
        }

        /// <summary>
        /// 1 with the message of a document on hold or failed, 0 when it has none; an unknown
        /// document is a fault.
        /// </summary>
        public int wcfGetRejectMessage(int docid, out string message)
        {
            lock (CaptureData.Sync)
            {
                Doc d = CaptureData.FindDoc(docid);
                if (d == null) { throw Fault("Document " + docid + " is not in the queue"); }
                message = d.Reject ? d.RejectMsg : "";
                return message == "" ? 0 : 1;
            }
        }
        #endregion Documents

        #region File transfer
        /// <summary>
        /// A blank one-page PDF under the requested file name, for any page of a known document
        /// (page 1 also when the document has not been unpacked).
        /// </summary>
        public RemoteFileInfo wcfDownloadPage(DocumentImageRequest request)
        {
            int docid;
            lock (CaptureData.Sync)
            {
                Doc d = int.TryParse(request.DocIdx, out docid) ? CaptureData.FindDoc(docid) : null;
                if (d == null) { throw Fault("Document " + request.DocIdx + " is not in the queue"); }
                if (request.PageIdx < 1 || request.PageIdx > Math.Max(d.Pages, 1))
                {
                    throw Fault("Document " + docid + " has no page " + request.PageIdx);
                }
            }
            byte[] data = CaptureData.BlankPdf();
            RemoteFileInfo info = new RemoteFileInfo();
            info.FileName = string.IsNullOrEmpty(request.FileName) ? docid + ".PDF" : request.FileName;
            info.Length = data.Length;
            info.UserData = docid + "\n" + request.PageIdx;
            info.FileByteStream = new MemoryStream(data);
            return info;
        }
        #endregion File transfer
    }
}
