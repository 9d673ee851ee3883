// Stands in for the product's capture server (DbCapServer): the queue it holds, loaded from its
// data file, and the answer formats the admin client parses (Queue.cs, frmQueueLockMaint.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace DbCapServer
{
    public class FieldDef
    {
        public string Name = "";
        public string Display = "";
        public int Type = 1;
        public int Location = 0;
        public int Hidden = 0;
        public string Pattern = "";
        public int PatternMode = 0;
        public int Override = 0;

        public bool IsDate { get { return Type == 3 || (Type >= 100 && Type <= 107); } }
        public bool IsNumber { get { return Type == 2 || Type == 4 || Type == 200; } }
    }

    public class StateDef
    {
        public int Number;
        public string Tbc = "";
        public string OnHold = "";
    }

    public class ProfileDef
    {
        public string Name = "";
        public string Display = "";
        public int ExtractType = 0;
        public string ValidationScript = "";
        public string ExportScript = "";
        public string MinConfidence = "0";
        public List<FieldDef> Fields = new List<FieldDef>();
        public List<StateDef> States = new List<StateDef>();
        public List<string> OnHoldReasons = new List<string>();
        public List<string> DeleteReasons = new List<string>();
    }

    public class Doc
    {
        public int Id;
        public int Slot;
        public string Profile = "";
        public int State;
        public bool Reject;
        public string RejectMsg = "";
        public int Pages;
        public int DataState;
        public string DataMsg = "";
        public string Scanned = "";
        public string Modified = "";
        public bool ManuallyAccepted;
        public Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Every attribute the data file gave the document; the template and OCR values are read
        /// from here.
        /// </summary>
        public Dictionary<string, string> Attr = new Dictionary<string, string>();

        public string Get(string name)
        {
            string value;
            return Attr.TryGetValue(name, out value) ? value : "";
        }

        public int GetInt(string name)
        {
            int n;
            return int.TryParse(Get(name), out n) ? n : 0;
        }

        public string Value(string field)
        {
            string value;
            return Values.TryGetValue(field, out value) ? value : "";
        }
    }

    public class UserDef
    {
        public string Name = "";
        public string Password = "";
        public int Level;
    }

    public class LockDef
    {
        public int Slot;
        public string Status = "";
        public int DocId;
        public string Owner = "";
        public string Time = "";
        public string Ocr = "0";
    }

    /// <summary>
    /// The one queue every session shares. Callers hold Sync while they read or change it.
    /// </summary>
    public class CaptureData
    {
        public static readonly object Sync = new object();
        public static readonly CultureInfo GB = new CultureInfo("en-GB");
        public const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";

        public static int Version = 111;
        public static bool UseDbase = false;
        public static List<ProfileDef> Profiles = new List<ProfileDef>();
        public static List<Doc> Docs = new List<Doc>();
        public static List<UserDef> Users = new List<UserDef>();
        public static List<LockDef> Locks = new List<LockDef>();
        /// <summary>
        /// Deleted documents with the reason given, "docid: reason".
        /// </summary>
        public static List<string> DeleteLog = new List<string>();

        #region Load
        private static string Att(XmlNode node, string name, string def)
        {
            XmlAttribute a = node.Attributes[name];
            return a == null ? def : a.Value;
        }

        private static int AttInt(XmlNode node, string name, int def)
        {
            int n;
            return int.TryParse(Att(node, name, ""), out n) ? n : def;
        }

        public static void Load(string filename)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(filename);
            List<ProfileDef> profiles = new List<ProfileDef>();
            List<Doc> docs = new List<Doc>();
            List<UserDef> users = new List<UserDef>();
            List<LockDef> locks = new List<LockDef>();

            foreach (XmlNode pn in xml.DocumentElement.SelectNodes("profile"))
            {
                ProfileDef p = new ProfileDef();
                p.Name = Att(pn, "name", "");
                p.Display = Att(pn, "display", p.Name);
                p.ExtractType = AttInt(pn, "extracttype", 0);
                p.ValidationScript = Att(pn, "validationscript", "");
                p.ExportScript = Att(pn, "exportscript", "");
                p.MinConfidence = Att(pn, "minconfidence", "0");
                foreach (XmlNode fn in pn.SelectNodes("field"))
                {
                    FieldDef f = new FieldDef();
                    f.Name = Att(fn, "name", "");
                    f.Display = Att(fn, "display", f.Name);
                    f.Type = AttInt(fn, "type", 1);
                    f.Location = AttInt(fn, "location", 0);
                    f.Hidden = AttInt(fn, "hidden", 0);
                    f.Pattern = Att(fn, "pattern", "");
                    f.PatternMode = AttInt(fn, "patternmode", 0);
                    f.Override = AttInt(fn, "override", 0);
                    p.Fields.Add(f);
                }
                foreach (XmlNode sn in pn.SelectNodes("state"))
                {
                    StateDef s = new StateDef();
                    s.Number = AttInt(sn, "number", 0);
                    s.Tbc = Att(sn, "tbc", "");
                    s.OnHold = Att(sn, "onhold", "");
                    p.States.Add(s);
                }
                foreach (XmlNode rn in pn.SelectNodes("onhold")) { p.OnHoldReasons.Add(rn.InnerText); }
                foreach (XmlNode rn in pn.SelectNodes("delete")) { p.DeleteReasons.Add(rn.InnerText); }
                profiles.Add(p);
            }

            foreach (XmlNode dn in xml.DocumentElement.SelectNodes("document"))
            {
                Doc d = new Doc();
                foreach (XmlAttribute a in dn.Attributes) { d.Attr[a.Name] = a.Value; }
                d.Id = AttInt(dn, "id", 0);
                d.Slot = AttInt(dn, "slot", 0);
                d.Profile = Att(dn, "profile", "");
                d.State = AttInt(dn, "state", 0);
                d.Reject = Att(dn, "reject", "0") == "1";
                d.RejectMsg = Att(dn, "rejectmsg", "");
                d.Pages = AttInt(dn, "pages", 0);
                d.DataState = AttInt(dn, "datastate", 0);
                d.DataMsg = Att(dn, "datamsg", "");
                d.Scanned = Att(dn, "scanned", "");
                d.Modified = Att(dn, "modified", d.Scanned);
                foreach (XmlNode vn in dn.SelectNodes("value")) { d.Values[Att(vn, "field", "")] = vn.InnerText; }
                if (FindProfile(profiles, d.Profile) == null)
                {
                    throw new Exception("Document " + d.Id + " names the unknown profile " + d.Profile);
                }
                docs.Add(d);
            }

            foreach (XmlNode un in xml.DocumentElement.SelectNodes("user"))
            {
                UserDef u = new UserDef();
                u.Name = Att(un, "name", "");
                u.Password = Att(un, "password", "");
                u.Level = AttInt(un, "level", 1);
                users.Add(u);
            }

            foreach (XmlNode ln in xml.DocumentElement.SelectNodes("lock"))
            {
                LockDef l = new LockDef();
                l.Slot = AttInt(ln, "slot", 0);
                l.Status = Att(ln, "status", "CL");
                l.DocId = AttInt(ln, "doc", 0);
                l.Owner = Att(ln, "owner", "");
                l.Time = Att(ln, "time", "");
                l.Ocr = Att(ln, "ocr", "0");
                locks.Add(l);
            }

            if (profiles.Count == 0) { throw new Exception("The data file holds no profile"); }

            lock (Sync)
            {
                Profiles = profiles;
                Docs = docs;
                Users = users;
                Locks = locks;
                DeleteLog = new List<string>();
            }
        }
        #endregion Load

        #region Lookups
        public static ProfileDef FindProfile(List<ProfileDef> profiles, string name)
        {
            return profiles.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public static ProfileDef FindProfile(string name)
        {
            return FindProfile(Profiles, name);
        }

        public static Doc FindDoc(int docid)
        {
            return Docs.Find(d => d.Id == docid);
        }

        public static LockDef FindLock(Doc d)
        {
            return Locks.Find(l => l.DocId == d.Id);
        }

        public static UserDef FindUser(string name)
        {
            return Users.Find(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public static string Now()
        {
            return DateTime.Now.ToString(DateTimeFormat, GB);
        }
        #endregion Lookups

        #region Validation
        /// <summary>
        /// The data check of one value: 0 OK, 1 warning when a shown field is empty, 2 error when
        /// a date or number does not read in the server's en-GB format.
        /// </summary>
        public static int CheckValue(FieldDef f, string value, ref string message)
        {
            DateTime date;
            double number;
            message = "";
            if (string.IsNullOrEmpty(value))
            {
                if (f.Hidden != 0) { return 0; }
                message = "Field value missing";
                return 1;
            }
            if ((f.IsDate && !DateTime.TryParse(value, GB, DateTimeStyles.None, out date))
                || (f.IsNumber && !double.TryParse(value, NumberStyles.Number, GB, out number)))
            {
                message = "Field value invalid";
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Recomputes the document's data state from its values: the worst field wins, its message
        /// becomes the document's.
        /// </summary>
        public static void Validate(Doc d)
        {
            ProfileDef p = FindProfile(d.Profile);
            int nstate = 0;
            string strmsg = "";
            foreach (FieldDef f in p.Fields)
            {
                string fieldmsg = "";
                int nfield = CheckValue(f, d.Value(f.Name), ref fieldmsg);
                if (nfield > nstate)
                {
                    nstate = nfield;
                    strmsg = fieldmsg;
                }
            }
            d.DataState = nstate;
            d.DataMsg = strmsg;
            d.Modified = Now();
        }
        #endregion Validation

        #region Formats
        /// <summary>
        /// The select-profile array ProfileData.SetData reads: name, display name, field count,
        /// the fields (name, display name, location, type, hidden, and from version 105 pattern,
        /// pattern mode, override), state count, the states (number, to-be-checked text, on-hold
        /// text), and from version 109 the on-hold and delete reasons, each list after its count.
        /// </summary>
        public static string[] ProfileValues(ProfileDef p, int version)
        {
            List<string> v = new List<string>();
            v.Add(p.Name);
            v.Add(p.Display);
            v.Add(p.Fields.Count.ToString());
            foreach (FieldDef f in p.Fields)
            {
                v.Add(f.Name);
                v.Add(f.Display);
                v.Add(f.Location.ToString());
                v.Add(f.Type.ToString());
                v.Add(f.Hidden.ToString());
                if (version >= 105)
                {
                    v.Add(f.Pattern);
                    v.Add(f.PatternMode.ToString());
                    v.Add(f.Override.ToString());
                }
            }
            v.Add(p.States.Count.ToString());
            foreach (StateDef s in p.States)
            {
                v.Add(s.Number.ToString());
                v.Add(s.Tbc);
                v.Add(s.OnHold);
            }
            if (version >= 109)
            {
                v.Add(p.OnHoldReasons.Count.ToString());
                v.AddRange(p.OnHoldReasons);
                v.Add(p.DeleteReasons.Count.ToString());
                v.AddRange(p.DeleteReasons);
            }
            return v.ToArray();
        }

        private static string Flag(bool b)
        {
            return b ? "1" : "0";
        }

        /// <summary>
        /// The 35 header values Queue.AddQueue reads by position.
        /// </summary>
        public static string QueueHeader(Doc d)
        {
            ProfileDef p = FindProfile(d.Profile);
            string[] v = new string[]
            {
                d.Id.ToString(),                                    // 0 document id
                d.Slot.ToString(),                                  // 1 slot
                d.Get("scannerprofile"),                            // 2 scanner profile
                d.Profile,                                          // 3 capture profile
                Flag(d.Attr.ContainsKey("ocr") ? d.Get("ocr") == "1" : d.Pages > 0), // 4 OCR performed
                d.GetInt("confidence").ToString(),                  // 5 OCR confidence
                d.Attr.ContainsKey("minconfidence") ? d.Get("minconfidence") : p.MinConfidence, // 6 OCR minimum confidence
                d.Scanned,                                          // 7 date scanned
                d.Modified,                                         // 8 date modified
                Flag(d.Attr.ContainsKey("identified") ? d.Get("identified") == "1" : d.GetInt("tpltype") > 0), // 9 template identified
                d.Pages.ToString(),                                 // 10 page count
                p.ValidationScript,                                 // 11 validation script
                p.ExportScript,                                     // 12 export script
                d.Get("tplid"),                                     // 13 template identifier
                d.GetInt("tpltype").ToString(),                     // 14 template type
                d.GetInt("tplsubtype").ToString(),                  // 15 template sub-type
                d.Get("pleft"), d.Get("ptop"), d.Get("pwidth"), d.Get("pheight"), d.Get("ppage"), // 16-20 primary region
                d.Get("tpldisplay"),                                // 21 template display name
                d.Get("idformat"),                                  // 22 template id format
                d.Get("country"),                                   // 23 template country
                d.Get("sleft"), d.Get("stop"), d.Get("swidth"), d.Get("sheight"), d.Get("spage"), // 24-28 secondary region
                Flag(d.Attr.ContainsKey("extracted") ? d.Get("extracted") == "1" : d.State != 0 || d.Pages > 0), // 29 data extracted
                d.DataState.ToString(),                             // 30 data state
                Flag(!d.Reject && (d.State == 1 || d.State > 3)),   // 31 manual check needed
                Flag(d.ManuallyAccepted),                           // 32 manually accepted
                Flag(d.Reject),                                     // 33 reject
                d.State.ToString(),                                 // 34 state
            };
            return string.Join("\n", v);
        }

        /// <summary>
        /// Queue.AddDocument: "status\nmessage" then, per field, "name\nvalue\nstatus\nmessage".
        /// </summary>
        public static string DocumentText(Doc d)
        {
            ProfileDef p = FindProfile(d.Profile);
            StringBuilder sb = new StringBuilder();
            sb.Append(d.DataState).Append('\n').Append(d.DataMsg);
            foreach (FieldDef f in p.Fields)
            {
                string fieldmsg = "";
                string value = d.Value(f.Name);
                int nstatus = CheckValue(f, value, ref fieldmsg);
                sb.Append('\n').Append(f.Name).Append('\n').Append(value).Append('\n').Append(nstatus).Append('\n').Append(fieldmsg);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Queue.AddProfile: per field "name\ndisplay name\ndata type\ndata location\nhidden".
        /// </summary>
        public static string ProfileText(ProfileDef p)
        {
            List<string> v = new List<string>();
            foreach (FieldDef f in p.Fields)
            {
                v.Add(f.Name);
                v.Add(f.Display);
                v.Add(f.Type.ToString());
                v.Add(f.Location.ToString());
                v.Add(f.Hidden.ToString());
            }
            return string.Join("\n", v.ToArray());
        }

        /// <summary>
        /// The SQL path: one string per document, the values in profile field order separated by
        /// form feeds.
        /// </summary>
        public static string SQLValues(Doc d)
        {
            ProfileDef p = FindProfile(d.Profile);
            List<string> v = new List<string>();
            foreach (FieldDef f in p.Fields) { v.Add(d.Value(f.Name)); }
            return string.Join("\f", v.ToArray());
        }

        /// <summary>
        /// frmQueueLockMaint: "value\nstatus\ndocid".
        /// </summary>
        public static string SlotText(LockDef l)
        {
            return l.Slot + "\n" + l.Status + "\n" + l.DocId;
        }

        /// <summary>
        /// A one-page blank PDF, the page a document's media download answers with.
        /// </summary>
        public static byte[] BlankPdf()
        {
            string[] objects = new string[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >>",
            };
            StringBuilder sb = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(sb.Length);
                sb.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int nxref = sb.Length;
            sb.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int n in offsets) { sb.Append(n.ToString("D10")).Append(" 00000 n \n"); }
            sb.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(nxref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(sb.ToString());
        }
        #endregion Formats
    }
}
