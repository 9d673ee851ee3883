using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using DbCapCommon;
using DbCapRemote;
using DbCapServer;
using Xunit;

namespace DbCapTests
{
    /// <summary>
    /// One capture-server stand-in for all server tests, in this process on a free loopback port
    /// pair (the session port and the file-transfer port above it), answering "use database".
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public ServiceHost Host;
        public int Port;
        /// <summary>
        /// The data file is looked up beside the test assembly, so it has to be present in the
        /// output folder.
        /// </summary>
        public string DataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DbCapServer.xml");
        // Sessions stay referenced while the stand-in serves: one the collector finalizes closes
        // its connection at a random moment, and Mono's net.tcp listener loses a connection that
        // it accepts while it drops a closing one.
        private List<object> m_sessions = new List<object>();

        public ServerFixture()
        {
            // Start is retried on a fresh port pair until it succeeds. The exception is rethrown
            // once attempt reaches 10, so at most eleven tries are made. This covers a port being
            // taken between FreePortPair releasing it and Start binding it.
            for (int attempt = 0; Host == null; attempt++)
            {
                Port = FreePortPair();
                try { Host = Program.Start(Port, 111, true, DataFile); }
                catch (Exception) { if (attempt >= 10) throw; }
            }
        }

        /// <summary>
        /// Binding port 0 lets the OS pick a free port, and the method then checks that port + 1
        /// can be bound too. Both listeners are stopped before returning so the server can take the
        /// ports. When port + 1 is busy, the loop tries another pair.
        /// </summary>
        private static int FreePortPair()
        {
            while (true)
            {
                TcpListener first = new TcpListener(IPAddress.Loopback, 0);
                first.Start();
                int port = ((IPEndPoint)first.LocalEndpoint).Port;
                TcpListener second = new TcpListener(IPAddress.Loopback, port + 1);
                try { second.Start(); second.Stop(); return port; }
                catch (SocketException) { }
                finally { first.Stop(); }
            }
        }

        /// <summary>
        /// A new session, connected as the admin client does; its file channel is the session.
        /// </summary>
        public object Connect()
        {
            object session = null, filesession = null;
            int version = 0;
            string err = "";
            // The handshake is asserted here, so a failed connect or a version other than 111
            // fails the calling test at once.
            Assert.True(new wcfClientService().ConnectWcf("localhost", ref session, ref filesession, Port, ref version, ref err), err);
            Assert.Equal(111, version);
            // Each session is added to m_sessions, which keeps it referenced (see the comment on
            // that list).
            m_sessions.Add(session);
            return session;
        }

        /// <summary>
        /// Back to the shipped data and the start options, for tests that need the stand-in as
        /// started.
        /// </summary>
        public void Reset()
        {
            // CaptureData's data, version and database flag are all held by CaptureData, so tests
            // that change them call this to get back the state Start set up.
            CaptureData.Load(DataFile);
            CaptureData.Version = 111;
            CaptureData.UseDbase = true;
        }

        public void Dispose()
        {
            Host.Close();
        }
    }

    public class ServerTests : IClassFixture<ServerFixture>
    {
        private ServerFixture m_server;

        public ServerTests(ServerFixture server)
        {
            m_server = server;
        }

        #region Helpers
        /// <summary>
        /// Selects a profile for the session by name. The tests expect "" to select INVOICES.
        /// </summary>
        private static string[] Select(object session, string profile)
        {
            string[] values = null;
            string err = "";
            Assert.True(ClientIf.TryfileSelectProfileByName(session, profile, ref values, ref err), err);
            return values;
        }

        /// <summary>
        /// The plain queue of the session's profile: header values, document text and profile
        /// text by document id.
        /// </summary>
        private static Dictionary<int, string[]> Queue(object session)
        {
            Array headers = null, docs = null, profiles = null;
            string err = "";
            Assert.True(ClientIf.TryGetQueue(session, ref headers, ref docs, ref profiles, ref err), err);
            Dictionary<int, string[]> queue = new Dictionary<int, string[]>();
            for (int i = 0; i < headers.Length; i++)
            {
                // Each header is 35 newline-separated values with the id at index 0. The entry
                // keeps values 30, 33 and 34, the document and profile texts, then values 9, 29
                // and 32, in the order DATA to ACCEPTED.
                string[] v = ((string)headers.GetValue(i)).Split('\n');
                Assert.Equal(35, v.Length);
                queue[int.Parse(v[0])] = new string[] { v[30], v[33], v[34], (string)docs.GetValue(i), (string)profiles.GetValue(i), v[9], v[29], v[32] };
            }
            return queue;
        }

        // Indexes into a Queue() entry.
        private const int DATA = 0, REJECT = 1, STATE = 2, DOC = 3, PROFILE = 4, IDENTIFIED = 5, EXTRACTED = 6, ACCEPTED = 7;

        /// <summary>
        /// Builds rows of document id and slot for the bulk calls. Invoices 1001 and up map to
        /// slots 1 and up; orders 2001 and up map to slots 21 and up (2001 - 1980 = 21).
        /// </summary>
        private static List<string[]> Rows(params int[] docids)
        {
            List<string[]> rows = new List<string[]>();
            foreach (int docid in docids) { rows.Add(new string[] { docid.ToString(), (docid < 2000 ? docid - 1000 : docid - 1980).ToString() }); }
            return rows;
        }
        /// <summary>
        /// The end index is exclusive, so Sub(v, 0, 11) gives 11 values.
        /// </summary>
        private static string[] Sub(string[] values, int from, int to)
        {
            string[] part = new string[to - from];
            Array.Copy(values, from, part, 0, to - from);
            return part;
        }
        #endregion Helpers

        [Fact]
        public void SessionLoginsAndLicenceRefusal()
        {
            object s = m_server.Connect();
            string err = "", number = "x", company = "x";
            bool ocr = true, lines = true, usedbase = false;
            int version = 0, level = -1;
            Assert.True(ClientIf.TryGetVersion(s, ref version, ref err) && version == 111);
            // EngineInitEx reports the database flag the fixture started with, which is true.
            Assert.True(ClientIf.TryEngineInitEx(s, "Production", "1.0", 111, false, "localhost", m_server.Port, ref usedbase, ref err));
            Assert.True(usedbase);
            Assert.True(ClientIf.TryEngineInit(s, 100, false, "localhost", m_server.Port, ref err));
            // With no licence, the call returns 0, sets the message and clears every output,
            // including the booleans set true above.
            Assert.Equal(0, ClientIf.TryGetLicenceDetails(s, ref number, ref company, ref ocr, ref lines, ref err));
            Assert.Equal("No licence is installed on this capture server", err);
            Assert.True(number == "" && company == "" && !ocr && !lines);

            // A login answers with a level rather than failing: root gets 5, clerk 1, and a wrong
            // password or an unknown user 0.
            Assert.True(ClientIf.TryfileLogin(s, "root", "root", ref level, ref err) && level == 5);
            Assert.True(ClientIf.TryfileLogin(s, "clerk", "clerk", ref level, ref err) && level == 1);
            Assert.True(ClientIf.TryfileLogin(s, "admin", "wrong", ref level, ref err) && level == 0);
            Assert.True(ClientIf.TryfileLogin(s, "nobody", "", ref level, ref err) && level == 0);
            // The token login takes a security-identifier string and a user name; operator maps to
            // level 3.
            Assert.True(ClientIf.TryDbLISetLogonToken(s, "S-1-5-21", "operator", ref level, ref err) && level == 3);
            Assert.True(ClientIf.TryDbLISetLogonToken(s, "S-1-5-21", "nobody", ref level, ref err) && level == 0);

            // 20000 bytes go up with a marker at index 1. A 30000-byte read must show the marker
            // at 1 and again at 20001, so the stored block repeats to fill the length asked for.
            byte[] block = new byte[20000];
            block[1] = 7;
            Assert.True(ClientIf.TryDiagPutData(s, 20000, block, ref err), err);
            byte[] back = ClientIf.TryDiagGetData(s, 30000, ref err);
            Assert.True(back.Length == 30000 && back[1] == 7 && back[20001] == 7);
            // A length of 10 that does not match the 20000-byte block is refused, and the message
            // names 20000.
            Assert.False(ClientIf.TryDiagPutData(s, 10, block, ref err));
            Assert.Contains("20000", err);
            Assert.True(ClientIf.TryCloseSession(s, ref err), err);
        }

        [Fact]
        public void ProfilesListAndSelectByVersionLayout()
        {
            object s = m_server.Connect();
            List<string[]> rows = null, dblirows = null;
            string err = "";
            Assert.True(ClientIf.TryfileGetProfiles(s, ref rows, ref err), err);
            Assert.True(ClientIf.TryDbLIGetProfiles(s, ref dblirows, ref err), err);
            // Both profile lists give pairs of name and description; ORDERS is second in the DbLI
            // list.
            Assert.Equal(new[] { "INVOICES", "Supplier invoices" }, rows[0]);
            Assert.Equal(new[] { "ORDERS", "Purchase orders" }, dblirows[1]);

            // Version 111: fields of 8 values (location before type), states, then both reason lists.
            string[] v = Select(s, "");
            // Three header values (name, description, field count 5), then five fields of 8 values
            // that end at index 43. After that come the state count 2 with two states of 3 values,
            // then the on-hold reasons (count 3 at index 50) and the delete reasons (count 3 at
            // index 54): 3 + 40 + 1 + 6 + 4 + 4 = 58.
            Assert.Equal(new[] { "INVOICES", "Supplier invoices", "5", "InvoiceNo", "Invoice number", "1", "1", "0", "INV-#####", "1", "1" }, Sub(v, 0, 11));
            Assert.Equal(new[] { "BatchRef", "Batch reference", "5", "1", "1" }, Sub(v, 35, 40));
            Assert.Equal(new[] { "2", "4", "Awaiting approval", "Approval on hold" }, Sub(v, 43, 47));
            Assert.Equal(new[] { "3", "Supplier query" }, Sub(v, 50, 52));
            Assert.Equal("3", v[54]);
            Assert.Equal(58, v.Length);
            // The session implements IWCFClient, and ExtractType follows the profile selected: 1
            // for INVOICES and 256 after ORDERS.
            Assert.Equal(1, new wcfTemplateProxy((IWCFClient)s).ExtractType());

            string[] dbli = null;
            // "orders" finds ORDERS, so the lookup is expected to ignore case.
            Assert.True(ClientIf.TryDbLISelectProfileByName(s, "orders", ref dbli, ref err), err);
            Assert.Equal("ORDERS", dbli[0]);
            Assert.Equal(256, new wcfTemplateProxy((IWCFClient)s).ExtractType());
            // Below 105 fields have 5 values, below 109 no reason lists.
            ProfileDef p = CaptureData.FindProfile("INVOICES");
            // At 108 the length is 3 header values, 40 field values, the state count and 6 state
            // values. At 104 each field shrinks to 5 values, giving 25.
            Assert.Equal(3 + 40 + 1 + 6, CaptureData.ProfileValues(p, 108).Length);
            Assert.Equal(3 + 25 + 1 + 6, CaptureData.ProfileValues(p, 104).Length);
        }

        [Fact]
        public void QueueReadsThePlainAndTheSQLPathForTheSessionProfile()
        {
            object s = m_server.Connect();
            object other = m_server.Connect();
            // Selecting ORDERS on other leaves s on INVOICES, since each session keeps its own
            // profile. So 2001 appears only in other's queue.
            Select(other, "ORDERS");

            Dictionary<int, string[]> q = Queue(s);
            Assert.True(q.ContainsKey(1002) && !q.ContainsKey(2001));
            Assert.Equal(new[] { "1", "0", "1" }, Sub(q[1002], 0, 3));
            // The document text holds the data state and message, then the name, value, state and
            // message of each field: 2 + 5 * 4 = 22 values.
            string[] doc = q[1002][DOC].Split('\n');
            Assert.Equal(new[] { "1", "Field value missing", "InvoiceNo", "INV-10002", "0", "" }, Sub(doc, 0, 6));
            Assert.Equal(2 + 5 * 4, doc.Length);
            Assert.Equal(new[] { "Supplier", "", "1", "Field value missing" }, Sub(doc, 14, 18));
            Assert.Equal(new[] { "InvoiceDate", "Invoice date", "3", "2", "0" }, Sub(q[1002][PROFILE].Split('\n'), 5, 10));
            Assert.True(Queue(other).ContainsKey(2001));

            int lockstate = 1, n;
            bool busy = true;
            string err = "";
            Array ids = null, states = null, holds = null, holdmsgs = null, pages = null, datast = null, datamsgs = null, scanned = null,
                tplids = null, tpltexts = null, secids = null, sectexts = null, tpltypes = null, tpldisplays = null, docs = null;
            // The SQL call returns the document count and fills parallel arrays indexed alike. The
            // queue must not be reported busy.
            n = ClientIf.TrySQLGetQueue2(s, ref lockstate, ref busy, ref ids, ref states, ref holds, ref holdmsgs, ref pages, ref datast,
                ref datamsgs, ref scanned, ref tplids, ref tpltexts, ref secids, ref sectexts, ref tpltypes, ref tpldisplays, ref docs, ref err);
            Assert.True(n > 0, err);
            Assert.False(busy);
            // ids holds boxed ints, and IndexOf compares by value, so 1002 is found.
            int i = Array.IndexOf(ids, 1002);
            Assert.Equal(q.Count, ids.Length);
            Assert.True((int)states.GetValue(i) == 1 && (int)datast.GetValue(i) == 1 && (string)datamsgs.GetValue(i) == "Field value missing");
            // In the SQL path the document column joins the field values with form feeds, with an
            // empty value where a field has none.
            Assert.Equal("INV-10002\f02/02/2024\f87.20\f\fB7", docs.GetValue(i));
            Assert.True((string)tplids.GetValue(i) == "GB987654321" && (int)secids.GetValue(i) == 2 && (string)sectexts.GetValue(i) == "Branch 2");
            i = Array.IndexOf(ids, 1004);
            Assert.True((bool)holds.GetValue(i) && (string)holdmsgs.GetValue(i) == "Supplier query");
            // The older call fills the same columns without the template and section arrays; here
            // it reads the ORDERS session's queue.
            Assert.True(ClientIf.TrySQLGetQueue(other, ref lockstate, ref busy, ref ids, ref states, ref holds, ref holdmsgs, ref pages,
                ref datast, ref datamsgs, ref scanned, ref docs, ref err) > 0, err);
            Assert.Equal("PO-4711\f06/02/2024\f12\fNorthwind Traders", docs.GetValue(Array.IndexOf(ids, 2001)));
        }

        [Fact]
        public void AcceptOnHoldAndReinstateShowOnTheNextRead()
        {
            object s = m_server.Connect();
            Array locked = null;
            string msg = "", err = "";
            // Accepting 1016 in slot 16 moves it to state 3 and sets ACCEPTED; locked is {"0"}
            // when nothing blocks the call.
            Assert.True(ClientIf.TryAcceptDocument(s, 1016, 16, ref locked, ref msg), msg);
            Assert.Equal(new[] { "0" }, (string[])locked);
            Assert.Equal(new[] { "3", "0", "1" }, new[] { Queue(s)[1016][STATE], Queue(s)[1016][REJECT], Queue(s)[1016][ACCEPTED] });
            // Once accepted, the flag is true for the earlier state 1 and false for the current
            // state 3.
            Assert.True(ClientIf.TryGetDocumentChangeFlag(s, 1016, 1, false, ref err));
            Assert.False(ClientIf.TryGetDocumentChangeFlag(s, 1016, 3, false, ref err));
            Assert.False(ClientIf.TryAcceptDocument(s, 1005, 5, ref locked, ref msg));
            Assert.Equal("Document 1005 is not waiting to be checked", msg);

            // Putting 1017 on hold sets REJECT and stores the message, which TryGetRejectMessage
            // returns with code 1. A second on-hold call is refused, and reinstating clears
            // REJECT, after which the code is 0.
            Assert.True(ClientIf.TryOnHoldDocumentSet(s, 1017, 17, "Illegible scan", ref locked, ref msg), msg);
            Assert.Equal("1", Queue(s)[1017][REJECT]);
            Assert.Equal(1, ClientIf.TryGetRejectMessage(s, 1017, ref msg, ref err));
            Assert.Equal("Illegible scan", msg);
            Assert.False(ClientIf.TryOnHoldDocumentSet(s, 1017, 17, "again", ref msg));
            Assert.True(ClientIf.TryReinstateDocument(s, 1017, 17, "", ref locked, ref msg), msg);
            Assert.Equal("0", Queue(s)[1017][REJECT]);
            Assert.Equal(0, ClientIf.TryGetRejectMessage(s, 1017, ref msg, ref err));

            // Bulk forms: one row locked by clerk fails, the other is done.
            Assert.False(ClientIf.TryAcceptDocuments(s, Rows(1001, 1003), ref msg));
            // Bulk errors are prefixed with the document id, and 1001 still moves to state 3
            // although the call returns false.
            Assert.Equal("1003: Document 1003 is locked by clerk", msg);
            Assert.Equal("3", Queue(s)[1001][STATE]);
            Assert.True(ClientIf.TryOnHoldDocumentsSet(s, Rows(1002), "Supplier query", ref msg), msg);
            Assert.Equal("1", Queue(s)[1002][REJECT]);
            Assert.True(ClientIf.TryReinstateDocuments(s, Rows(1002), ref msg), msg);
            Assert.Equal("0", Queue(s)[1002][REJECT]);
        }

        [Fact]
        public void ValidateReidentifyReprocessDeleteAndChangeState()
        {
            object s = m_server.Connect();
            object orders = m_server.Connect();
            Select(orders, "ORDERS");
            Array locked = null;
            string msg = "", resultarg = "x";
            int resultcode = 9, specific = 9;

            Assert.True(ClientIf.TryValidateDocument(s, 1018, 18, ref locked, ref msg), msg);
            // Validating 1018 leaves its data state at 0, while validating 2008 sets state 2 with
            // an invalid-value message.
            Assert.Equal("0\n", Queue(s)[1018][DOC].Substring(0, 2));
            Assert.True(ClientIf.TryValidateDocuments(orders, Rows(2008), ref msg), msg);
            Assert.StartsWith("2\nField value invalid\n", Queue(orders)[2008][DOC]);
            Assert.True(ClientIf.TryReidentifyAndExtractDocument(orders, 2002, ref locked, ref msg), msg);
            // Reidentifying 2002 sets IDENTIFIED, EXTRACTED and DATA to 1.
            Assert.Equal(new[] { "1", "1", "1" }, new[] { Queue(orders)[2002][IDENTIFIED], Queue(orders)[2002][EXTRACTED], Queue(orders)[2002][DATA] });

            Assert.True(ClientIf.TryReprocessDocuments(s, Rows(1007, 1012), ref msg), msg);
            // Reprocessing puts REJECT and STATE back to 0; the exported document 1015 is refused.
            Assert.Equal(new[] { "0", "0" }, Sub(Queue(s)[1007], REJECT, STATE + 1));
            Assert.Equal("0", Queue(s)[1012][STATE]);
            Assert.False(ClientIf.TryReprocessDocuments(s, Rows(1015), ref msg));
            Assert.Equal("1015: Document 1015 has been exported", msg);

            Assert.True(ClientIf.TryDeleteDocument(s, 1013, "Duplicate document", ref locked, ref resultcode, ref resultarg, ref specific, ref msg), msg);
            // A successful delete gives result code 0, specific -1 and an empty argument. The
            // document leaves the queue, and its change flag reads true.
            Assert.True(resultcode == 0 && specific == -1 && resultarg == "");
            Assert.False(Queue(s).ContainsKey(1013));
            Assert.True(ClientIf.TryGetDocumentChangeFlag(s, 1013, 3, false, ref msg));
            Assert.True(ClientIf.TryDeleteDocuments(orders, Rows(2006), "Cancelled order", ref msg), msg);
            Assert.False(Queue(orders).ContainsKey(2006));

            Assert.True(ClientIf.TryChangeDocumentState(s, Rows(1010), 5, ref msg), msg);
            Assert.Equal("5", Queue(s)[1010][STATE]);
            // State 5 is accepted for INVOICES; state 9 is not one of its states.
            Assert.False(ClientIf.TryChangeDocumentState(s, Rows(1010), 9, ref msg));
            Assert.Equal("1010: State 9 is not a state of profile INVOICES", msg);
        }

        [Fact]
        public void ResetsPutFailedOrAllDocumentsBackToBeingProcessed()
        {
            object s = m_server.Connect();
            object orders = m_server.Connect();
            Select(orders, "ORDERS");
            Array headers = null, docs = null, profiles = null;
            string err = "";
            // Both reset calls change shared documents, so the finally block reloads the data even
            // when an assert fails.
            try
            {
                Assert.True(ClientIf.TryResetQueueFailedEntries(s, ref headers, ref docs, ref profiles, ref err), err);
                // The reset call also returns new queue arrays; header values 33 and 34 (reject
                // and state) for 1006 are 0 and 0, while 1011 keeps 1 and 4.
                Assert.Equal(new[] { "0", "0" }, Sub(Array.Find((string[])headers, h => h.StartsWith("1006\n")).Split('\n'), 33, 35));
                Assert.Equal(new[] { "0", "0" }, Sub(Queue(s)[1006], REJECT, STATE + 1));
                Assert.Equal(new[] { "1", "4" }, Sub(Queue(s)[1011], REJECT, STATE + 1));
                Assert.True(ClientIf.TrySQLResetFailedEntries(orders, ref err), err);
                Assert.Equal("0", Queue(orders)[2004][REJECT]);

                Assert.True(ClientIf.TryResetQueueAllEntries(s, ref headers, ref docs, ref profiles, ref err), err);
                Dictionary<int, string[]> q = Queue(s);
                // After the full reset 1011 is at 0 and 0, while 1008 stays at 2, 1003 at 1 and
                // the ORDERS document 2001 at 1.
                Assert.Equal(new[] { "0", "0" }, Sub(q[1011], REJECT, STATE + 1));
                Assert.Equal("2", q[1008][STATE]);
                Assert.Equal("1", q[1003][STATE]);
                Assert.Equal("1", Queue(orders)[2001][STATE]);
            }
            finally
            {
                // The other tests expect the shipped state of the documents they use.
                CaptureData.Load(m_server.DataFile);
            }
        }

        [Fact]
        public void LocksListRefuseAndClear()
        {
            object s = m_server.Connect();
            List<string> slots = null;
            Array slots2 = null, owners = null, times = null, ocr = null, locked = null;
            string err = "", msg = "";
            int resultcode = 0, specific = 0;
            Assert.True(ClientIf.TryGetLockedQueueSlots(s, ref slots, ref err), err);
            // Lock entries read slot, lock kind and id; 1003 is held under CL and 1009 under PL.
            Assert.Contains("3\nCL\n1003", slots);
            Assert.Contains("9\nPL\n1009", slots);
            Assert.True(ClientIf.TryGetLockedQueueEntrySlots2(s, ref slots2, ref owners, ref times, ref ocr, ref err), err);
            int i = Array.IndexOf(slots2, "14\nCL\n1014");
            // 1014 has a CL lock with no owner, an OCR flag of 1 and a server-formatted lock time.
            Assert.True((string)owners.GetValue(i) == "" && (string)ocr.GetValue(i) == "1" && (string)times.GetValue(i) == "08/02/2024 09:14:00");
            Assert.Equal("clerk", owners.GetValue(Array.IndexOf(slots2, "3\nCL\n1003")));

            Assert.False(ClientIf.TryValidateDocument(s, 1003, 3, ref locked, ref msg));
            // A refusal fills locked with three values: "1", a lock kind of 1 or 2, and the owner,
            // which is empty for the background processor and for the unowned lock on 1014.
            Assert.Equal(new[] { "1", "1", "clerk" }, (string[])locked);
            Assert.False(ClientIf.TryDeleteDocument(s, 1009, "Scanned in error", ref locked, ref resultcode, ref msg, ref specific, ref err));
            Assert.Equal(new[] { "1", "2", "" }, (string[])locked);
            Assert.Equal("Document 1009 is locked by the background processor", err);
            Assert.False(ClientIf.TryReidentifyAndExtractDocument(s, 1014, ref locked, ref msg));
            Assert.Equal(new[] { "1", "1", "" }, (string[])locked);

            // Clearing the lock on 1014 in slot 14 frees it for reidentification; clearing it a
            // second time fails.
            Assert.True(ClientIf.TryClearLocks(s, new List<string[]> { new[] { "1014", "14" } }, ref err), err);
            Assert.True(ClientIf.TryGetLockedQueueSlots(s, ref slots, ref err) && !slots.Contains("14\nCL\n1014"));
            Assert.True(ClientIf.TryReidentifyAndExtractDocument(s, 1014, ref locked, ref msg), msg);
            Assert.False(ClientIf.TryClearLocks(s, new List<string[]> { new[] { "1014", "14" } }, ref err));
            Assert.Equal("Document 1014 in slot 14 is not locked", err);
        }

        [Fact]
        public void FileDependenciesTemplateTypeAndPageDownload()
        {
            object s = m_server.Connect();
            string err = "";
            string deps = ClientIf.TryGetFileDependancies(s, ref err);
            // The dependency list is lines separated by CR LF, each starting with an assembly name
            // and a space.
            Assert.Contains("DbCapServer ", deps);
            Assert.Contains("\r\nDbCapCommon ", deps);

            // The port in the file name keeps the file distinct for each fixture instance.
            string dest = Path.Combine(Path.GetTempPath(), "DbCapServerTest-" + m_server.Port + ".PDF");
            Assert.True(FileTransfer.DownloadPage(s, "1001", 1, "1001.PDF", dest, ref err), err);
            Assert.StartsWith("%PDF-1.4", File.ReadAllText(dest));
            RemoteFileInfo info = ((IWCFFileTransfer)s).wcfDownloadPage(new DocumentImageRequest { DocIdx = "1001", PageIdx = 2, FileName = "page2.pdf" });
            // The reply to the page-2 request carries the requested name and the same length as
            // page 1 of 1001.
            Assert.True(info.FileName == "page2.pdf" && info.Length == new FileInfo(dest).Length);

            // The separate file-transfer endpoint one port up; a document not unpacked still has page 1.
            ChannelFactory<IWCFFileTransfer> factory = new ChannelFactory<IWCFFileTransfer>("DbCaptureLib.WCFFileTransfer",
                new EndpointAddress("net.tcp://localhost:" + (m_server.Port + 1) + "/DbCaptureWCF"));
            IWCFFileTransfer files = factory.CreateChannel();
            // The second endpoint serves the same queue, so the same error messages appear there.
            Assert.True(FileTransfer.DownloadPage(files, "1012", 1, "1012.PDF", dest, ref err), err);
            Assert.False(FileTransfer.DownloadPage(files, "1001", 3, "1001.PDF", dest, ref err));
            Assert.Equal("Document 1001 has no page 3", err);
            Assert.False(FileTransfer.DownloadPage(files, "9999", 1, "9999.PDF", dest, ref err));
            Assert.Equal("Document 9999 is not in the queue", err);
            // The factory is closed and the downloaded file is deleted.
            factory.Close();
            File.Delete(dest);
        }

        [Fact]
        public void ErrorsUnknownDocumentAndUnknownProfileKeepTheSession()
        {
            object s = m_server.Connect();
            Array locked = null;
            string msg = "", err = "";
            string[] values = null;
            int version = 0;
            Assert.False(ClientIf.TryAcceptDocument(s, 9999, 1, ref locked, ref msg));
            Assert.Equal("Document 9999 is not in the queue", msg);
            Assert.Equal(new[] { "0" }, (string[])locked);
            // A known document in the wrong slot is refused with its own message.
            Assert.False(ClientIf.TryAcceptDocument(s, 1018, 3, ref locked, ref msg));
            Assert.Equal("Document 1018 is not in slot 3", msg);
            Assert.False(ClientIf.TryChangeDocumentState(s, Rows(9999), 1, ref msg));
            Assert.Equal("9999: Document 9999 is not in the queue", msg);
            // For an unknown document the change flag reads true and the reject-message code is
            // -2.
            Assert.True(ClientIf.TryGetDocumentChangeFlag(s, 9999, 1, false, ref err));
            Assert.Equal(-2, ClientIf.TryGetRejectMessage(s, 9999, ref msg, ref err));
            Assert.Equal("Document 9999 is not in the queue", err);

            Assert.False(ClientIf.TryfileSelectProfileByName(s, "PAYROLL", ref values, ref err));
            Assert.Equal("Profile PAYROLL does not exist on this capture server", err);
            // A fault leaves the session usable, still on its profile.
            Assert.True(ClientIf.TryGetVersion(s, ref version, ref err), err);
            // 1001 is still listed, so s is still on INVOICES.
            Assert.True(Queue(s).ContainsKey(1001));
        }
    }

}
