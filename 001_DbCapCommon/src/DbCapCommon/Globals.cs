using System;
using System.Diagnostics;
using System.Globalization;
using System.ServiceModel;

namespace DbCapCommon
{
    /// <summary>
    /// Helpers shared by the clients: error text, switches, the newline-separated server format,
    /// and the conversion of the server's en-GB dates and numbers to the local culture.
    /// </summary>
    public class Globals
    {
        private static readonly CultureInfo ServerCulture = new CultureInfo("en-GB");

        /// <summary>
        /// Server data-state messages that have a translated text, by their resource tag.
        /// </summary>
        private static readonly string[,] ServerMessageTags = new string[,]
        {
            { "Field value missing", "ServerMsg_FieldValueMissing" },
            { "Field value invalid", "ServerMsg_FieldValueInvalid" },
            { "DbForm export script failed", "DbFormExportFailed" },
        };

        public static string FormattedErrorMessage(Exception e)
        {
            if (e == null) { return ""; }
            string strmsg = e.Message;
            // A fault carries the server's text as its reason; other errors add their cause.
            if (!(e is FaultException) && e.InnerException != null)
            {
                strmsg += " (" + e.InnerException.Message + ")";
            }
            return strmsg;
        }

        public static string GetSwitch(string[] args, string name, bool bcasesensitive)
        {
            return CommandLine.GetSwitch(name, args, bcasesensitive);
        }

        /// <summary>
        /// Takes the text up to the next newline into value. The rest keeps what follows, and
        /// becomes null once the last value was taken. False when there is nothing left.
        /// </summary>
        public static bool NextValue(ref string strrest, ref string strvalue)
        {
            if (strrest == null) { return false; }
            int npos = strrest.IndexOf('\n');
            if (npos < 0)
            {
                strvalue = strrest;
                strrest = null;
            }
            else
            {
                strvalue = strrest.Substring(0, npos);
                strrest = strrest.Substring(npos + 1);
            }
            return true;
        }

        /// <summary>
        /// An en-GB date (time optional) to the local culture's format. Unreadable text is handed
        /// back unchanged with false.
        /// </summary>
        public static bool DateGBToLocale(string strgb, ref string strlocale)
        {
            DateTime objdate;
            if (!DateTime.TryParse(strgb, ServerCulture, DateTimeStyles.None, out objdate))
            {
                strlocale = strgb;
                return false;
            }
            strlocale = objdate.TimeOfDay == TimeSpan.Zero ? objdate.ToShortDateString() : objdate.ToString();
            return true;
        }

        public static bool NumberGBToLocale(string strgb, ref string strlocale)
        {
            double dvalue;
            if (!double.TryParse(strgb, NumberStyles.Any, ServerCulture, out dvalue))
            {
                strlocale = strgb;
                return false;
            }
            strlocale = dvalue.ToString(CultureInfo.CurrentCulture);
            return true;
        }

        /// <summary>
        /// An en-GB date as written by the server to seconds since 1970.
        /// </summary>
        public static bool DateFormattedToAbsoluteServer(string strformatted, ref string strabsolute)
        {
            DateTime objdate;
            if (!DateTime.TryParse(strformatted, ServerCulture, DateTimeStyles.None, out objdate))
            {
                strabsolute = strformatted;
                return false;
            }
            strabsolute = V1Date.ConvertDateToSeconds(objdate).ToString(CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// Seconds since 1970 to the local culture's date format.
        /// </summary>
        public static bool DateAbsoluteToFormattedClient(string strabsolute, ref string strformatted)
        {
            double dseconds;
            if (!double.TryParse(strabsolute, NumberStyles.Any, CultureInfo.InvariantCulture, out dseconds))
            {
                strformatted = strabsolute;
                return false;
            }
            DateTime objdate = V1Date.ConvertSecondsToDate(dseconds);
            strformatted = objdate.TimeOfDay == TimeSpan.Zero ? objdate.ToShortDateString() : objdate.ToString();
            return true;
        }

        /// <summary>
        /// The resource tag of a known server message, or an empty string.
        /// </summary>
        public static string ResourceTagForServerMessage(string strmessage)
        {
            for (int i = 0; i < ServerMessageTags.GetLength(0); i++)
            {
                if (ServerMessageTags[i, 0] == strmessage) { return ServerMessageTags[i, 1]; }
            }
            return "";
        }

        public static void LogServerEvent(string strmessage, bool bdebug, int nlevel)
        {
            Trace.WriteLine(String.Format("{0} [{1}] {2}", DateTime.Now.ToString("s"), nlevel, strmessage));
        }

        public static void LogClientDebugMessage(string strmessage)
        {
            Trace.WriteLine(DateTime.Now.ToString("s") + " " + strmessage);
        }
    }

    public class FileHandler
    {
        /// <summary>
        /// The named folder under the user's temp folder, created when missing. Empty when it
        /// cannot be made.
        /// </summary>
        public static string GetTempPath(string strsubfolder)
        {
            try
            {
                string strpath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), strsubfolder);
                System.IO.Directory.CreateDirectory(strpath);
                return strpath;
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static bool DeleteFile(string strfilename)
        {
            try
            {
                if (System.IO.File.Exists(strfilename)) { System.IO.File.Delete(strfilename); }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class FileTransfer
    {
        /// <summary>
        /// Downloads one page of a document through the file-transfer channel into the destination
        /// file.
        /// </summary>
        public static bool DownloadPage(object filetransfer, string strdocid, int npage, string strfilename, string strdestination, ref string strerrmsg)
        {
            DocumentImageRequest objrequest = new DocumentImageRequest();
            objrequest.DocIdx = strdocid;
            objrequest.PageIdx = npage;
            objrequest.FileName = strfilename;
            try
            {
                using (RemoteFileInfo objinfo = ((DbCapRemote.IWCFFileTransfer)filetransfer).wcfDownloadPage(objrequest))
                using (System.IO.FileStream fs = new System.IO.FileStream(strdestination, System.IO.FileMode.Create))
                {
                    objinfo.FileByteStream.CopyTo(fs);
                }
                return true;
            }
            catch (Exception e)
            {
                strerrmsg = Globals.FormattedErrorMessage(e);
                return false;
            }
        }
    }
}
