/*
 * Defines the WCF contracts between the capture client and the server. The small page-download
 * contract is extended by the full client contract, so one session channel can also download
 * pages. ClientIf wraps the client operations through a proxy cast to IWCFClient, while
 * FileTransfer.DownloadPage casts to IWCFFileTransfer. SessionMode.Allowed leaves it to the
 * binding whether calls share a server session. Out and ref values travel back in the reply
 * message, so callers see them only when a call returns.
 */
using System.ServiceModel;
using DbCapCommon;

namespace DbCapRemote
{
    /// <summary>
    /// Page download contract. The session channel serves it too, and so does the separate
    /// file-transfer endpoint one port up.
    /// </summary>
    [ServiceContract]
    public interface IWCFFileTransfer
    {
        /// <summary>
        /// The reply's FileByteStream is copied to a file by FileTransfer.DownloadPage, which
        /// disposes the reply afterwards.
        /// </summary>
        [OperationContract]
        RemoteFileInfo wcfDownloadPage(DocumentImageRequest request);
    }

    /// <summary>
    /// Capture server contract: one operation per server action. Errors come back as
    /// FaultException&lt;DbCapWCFException&gt; whose reason is the error text.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed)]
    public interface IWCFClient : IWCFFileTransfer
    {
        #region Session
        [OperationContract]
        int wcfGetVersion();

        [OperationContract]
        void wcfCloseSession();

        /// <summary>
        /// The bool result is what ClientIf hands back to callers as usedbase.
        /// </summary>
        [OperationContract]
        bool wcfEngineInit(string environment, string dbliversion, int clientversion, bool windows, string adminserver, int adminport);

        /// <summary>
        /// The int is the licence result. The message out value fills the client's error text
        /// directly.
        /// </summary>
        [OperationContract]
        int wcfGetLicenceDetails(out string licencenumber, out string company, out bool ocr, out bool lineleveldata, out string message);

        [OperationContract]
        int wcffileLogin(string username, string password);

        [OperationContract]
        int wcfDbLISetLogonToken(string sid, string username);

        [OperationContract]
        void wcfDiagPutData(int numbytes, byte[] data);

        [OperationContract]
        byte[] wcfDiagGetData(int numbytes);

        [OperationContract]
        string wcfGetFileDependancies();

        [OperationContract]
        int wcfGetTemplateExtractType();
        #endregion Session

        #region Profiles
        [OperationContract]
        string[][] wcffileGetProfiles();

        [OperationContract]
        string[][] wcfDbLIGetProfiles();

        [OperationContract]
        string[] wcffileSelectProfileByName(string name);

        [OperationContract]
        string[] wcfDbLISelectProfileByName(string name);
        #endregion Profiles

        #region Queue
        [OperationContract]
        void wcfGetQueue(out string[] docheaders, out string[] documents, out string[] profiles);

        [OperationContract]
        void wcfResetQueueAllEntries(out string[] docheaders, out string[] documents, out string[] profiles);

        [OperationContract]
        void wcfResetQueueFailedEntries(out string[] docheaders, out string[] documents, out string[] profiles);

        /// <summary>
        /// lockstate and busy are ref, so their values go to the server and come back in the reply.
        /// The int result is returned unchanged by TrySQLGetQueue2.
        /// </summary>
        [OperationContract]
        int wcfSQLGetQueue(ref int lockstate, ref bool busy, out int[] docids, out int[] dbcstates, out bool[] onholds,
            out string[] onholdmsgs, out int[] pagecounts, out int[] datastates, out string[] datastatemsgs, out string[] datesscanned,
            out string[] primarytplids, out string[] primarytpltexts, out int[] secondarytplids, out string[] secondarytpltexts,
            out int[] templatetypes, out string[] templatetypedisplays, out string[] docs);

        [OperationContract]
        bool wcfSQLResetFailedEntries();

        [OperationContract]
        string[] wcfGetLockedQueueSlots();

        [OperationContract]
        void wcfGetLockedQueueEntrySlots2(out string[] slots, out string[] owners, out string[] lockedtimes, out string[] ocrlocks);

        /// <summary>
        /// ClientIf's Rows helper turns a null row list into an empty array before calling this or
        /// any other batch operation.
        /// </summary>
        [OperationContract]
        bool wcfClearLocks(string[][] slots, out string message);
        #endregion Queue

        #region Documents
        [OperationContract]
        bool wcfGetDocumentChangeFlag(int docid, int dbcstate, bool reject);

        /// <summary>
        /// Single-document actions return the locked values alongside a message. ClientIf
        /// substitutes {"0"} for the locked values when a call throws.
        /// </summary>
        [OperationContract]
        bool wcfAcceptDocument(int docid, int slot, out string[] lockedvalues, out string message);

        [OperationContract]
        bool wcfAcceptDocuments(string[][] rows, out string message);

        [OperationContract]
        bool wcfOnHoldDocumentSet(int docid, int slot, string reason, out string[] lockedvalues, out string message);

        [OperationContract]
        bool wcfOnHoldDocumentsSet(string[][] rows, string reason, out string message);

        [OperationContract]
        bool wcfReinstateDocument(int docid, int slot, string reason, out string[] lockedvalues, out string message);

        [OperationContract]
        bool wcfReinstateDocuments(string[][] rows, out string message);

        /// <summary>
        /// remain is an int sent as it stands. No slot is passed for validation.
        /// </summary>
        [OperationContract]
        bool wcfValidateDocument(int docid, int remain, out string[] lockedvalues, out string message);

        [OperationContract]
        bool wcfValidateDocuments(string[][] rows, out string message);

        [OperationContract]
        bool wcfReidentifyAndExtractDocument(int docid, out string[] lockedvalues, out string message);

        [OperationContract]
        bool wcfReprocessDocuments(string[][] rows, out string message);

        /// <summary>
        /// Besides the locked values, this returns a result code, its argument and a specific error
        /// code. ClientIf passes all three to the caller unchanged.
        /// </summary>
        [OperationContract]
        bool wcfDeleteDocument(int docid, string reason, out string[] lockedvalues, out int resultcode, out string resultarg, out int specificerrorcode, out string message);

        [OperationContract]
        bool wcfDeleteDocuments(string[][] rows, string reason, out string message);

        [OperationContract]
        bool wcfChangeDocumentState(string[][] rows, int newstate, out string message);

        /// <summary>
        /// ClientIf passes the result through and uses -2 as its own failure value.
        /// </summary>
        [OperationContract]
        int wcfGetRejectMessage(int docid, out string message);
        #endregion Documents
    }
}
