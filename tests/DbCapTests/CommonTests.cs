/*
 * Unit tests of the shared library that need no server. They cover command-line switch parsing,
 * seconds-since-1970 dates, access-level presets, field and profile-file serialization, newline
 * value walking, culture conversions, registry settings, and what client wrappers return when no
 * session exists. Each test builds its own inputs. The culture test saves and restores the thread
 * culture, and the file test writes a temp file and deletes it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using DbCapCommon;
using Xunit;

namespace DbCapTests
{
    /// <summary>
    /// The rules the shared library's callers rest on.
    /// </summary>
    public class CommonTests
    {
        [Fact]
        public void CommandLineFindsSwitchesInBothFormsAndConsumesThem()
        {
            // Switches come both joined ("-sHost") and split ("-o", "31450"). Each consuming call
            // changes this array, so later lookups see what earlier ones left.
            string[] args = { "-sHost", "-o", "31450", "-NUMBYTES", "10", "help" };
            Assert.Equal("Host", CommandLine.GetSwitch("-s", args, true));
            // A second lookup of -s gives null, so a consumed switch is blanked in the array.
            Assert.Null(CommandLine.GetSwitch("-s", args, true));
            // -O does not find -o here, while Globals.GetSwitch below finds -NUMBYTES from the
            // lowercase "-numbytes".
            Assert.Null(CommandLine.GetSwitch("-O", args, true));
            Assert.Equal("31450", CommandLine.GetSwitch("-o", args, true));
            // Consuming a split switch empties both its name slot and its value slot.
            Assert.Equal("", args[1] + args[2]);
            Assert.Equal("10", Globals.GetSwitch(args, "-numbytes", false));
            // HelpNeeded finds the leftover "help" entry once and returns false on the next call,
            // so it consumes what it finds.
            Assert.True(CommandLine.HelpNeeded(args));
            Assert.False(CommandLine.HelpNeeded(args));
            // A switch in the last place has no value.
            Assert.Null(CommandLine.GetSwitch("-r", new string[] { "-r" }, true));
        }

        [Fact]
        public void V1DateCountsWholeSecondsFrom1970()
        {
            // 86401 is one day (86400 seconds) plus one second. The 900 ms are dropped, while the
            // reverse conversion keeps the half second of 2.5.
            Assert.Equal(86401, V1Date.ConvertDateToSeconds(new DateTime(1970, 1, 2, 0, 0, 1, 900)));
            Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 2, 500), V1Date.ConvertSecondsToDate(2.5));
            DateTime objdate;
            // TryCreate accepts the 2024 leap day and rejects month 13 by returning false rather
            // than throwing.
            Assert.True(V1Date.TryCreate(2024, 2, 29, 1, 2, 3, out objdate));
            Assert.False(V1Date.TryCreate(2024, 13, 1, 0, 0, 0, out objdate));
        }

        [Fact]
        public void AccessLevelsSetTheirPermissions()
        {
            AccessLevel objlevel = new AccessLevel();
            // Each Apply call sets the whole permission set. Level 3 clears the
            // ModifyTemplateExtraction that level 2 set, and full control clears ReadOnlyAccess.
            objlevel.ApplyLevel1();
            Assert.Equal(0, objlevel.PermissionCatagory());
            objlevel.ApplyLevel2();
            Assert.True(objlevel.OnHoldDocument && !objlevel.AcceptDocument && objlevel.ModifyTemplateExtraction);
            objlevel.ApplyLevel3();
            Assert.True(objlevel.AcceptDocument && !objlevel.ModifyTemplateExtraction && !objlevel.ReprocessDocument);
            objlevel.ApplyLevel4();
            Assert.True(objlevel.ReprocessDocument && objlevel.EditTemplate && !objlevel.DeleteDocument);
            // PermissionCatagory gives 0 for level 1 and read-only, 2 for level 4, and 1 for level
            // 5 and full control.
            Assert.Equal(2, objlevel.PermissionCatagory());
            objlevel.ApplyLevel5();
            Assert.Equal(1, objlevel.PermissionCatagory());
            objlevel.ApplyReadOnly();
            Assert.True(objlevel.ReadOnlyAccess);
            Assert.Equal(0, objlevel.PermissionCatagory());
            objlevel.ApplyFullControl();
            Assert.False(objlevel.ReadOnlyAccess);
            Assert.Equal(1, objlevel.PermissionCatagory());

            objlevel.Name = "full";
            // Copy() returns a new object with the same name and permissions. Copy(target) fills
            // target and returns the source object, not target.
            AccessLevel objcopy = objlevel.Copy();
            Assert.NotSame(objlevel, objcopy);
            Assert.Equal("full", objcopy.Name);
            Assert.Equal(1, objcopy.PermissionCatagory());
            AccessLevel objtarget = new AccessLevel();
            Assert.Same(objlevel, objlevel.Copy(objtarget));
            Assert.True(objtarget.DeleteDocument);
        }

        [Fact]
        public void FieldDataGrowsWithClientVersion()
        {
            Field objfield = new Field();
            objfield.Name = "Amount";
            objfield.DataType = 2;
            objfield.Pattern = "#";
            // At client version 100 a field is five values: the name, an empty value, -1, the data
            // type and 0. Version 101 adds three more, with the pattern at index 5.
            Assert.Equal(new string[] { "Amount", "", "-1", "2", "0" }, objfield.GetData(100));
            string[] arrdata = objfield.GetData(101);
            Assert.Equal(8, arrdata.Length);
            Assert.Equal("#", arrdata[5]);
        }

        [Fact]
        public void CandidatesAndTemplateDetectTypesReadWhatIsWritten()
        {
            string strerrmsg = "";
            string strfile = Path.GetTempFileName();
            // Only bracketed, non-empty names become candidates: "[]" and "Amount=1" are skipped
            // and " [Credit] " is trimmed, which gives two entries.
            File.WriteAllLines(strfile, new string[] { "[Invoice]", "[]", "Amount=1", " [Credit] " });
            Candidates objcandidates = new Candidates();
            Assert.True(objcandidates.Read(strfile, ref strerrmsg));
            Assert.Equal(2, objcandidates.CandidatesProperties.Count);
            Assert.Equal("Credit", objcandidates.CandidatesProperties[1].Name);
            // A missing file makes Read return false.
            Assert.False(objcandidates.Read(strfile + ".missing", ref strerrmsg));

            TemplateDetectTypes objtypes = new TemplateDetectTypes();
            TemplateDetectType objtype = new TemplateDetectType();
            objtype.TemplateType = "1";
            objtype.Format = "VAT";
            objtype.DisplayName = "VAT number";
            objtype.Country = "GB";
            objtype.SearchStrings.Add("VAT Reg");
            objtype.FloatingDistanceConst = 250;
            objtypes.TemplateDetecTypes.Add(objtype);
            objtypes.DiscardIndentifiers.Add("Page");
            // Every property set above must survive Write followed by Read. The message is passed
            // to each assert so that a failure shows it.
            Assert.True(objtypes.Write(strfile, ref strerrmsg), strerrmsg);

            TemplateDetectTypes objread = new TemplateDetectTypes();
            Assert.True(objread.Read(strfile, ref strerrmsg), strerrmsg);
            // FindDetectType looks the entry up by its TemplateType, here "1".
            TemplateDetectType objfound = objread.FindDetectType("1");
            Assert.NotNull(objfound);
            Assert.Equal("VAT number", objfound.DisplayName);
            Assert.Equal("GB", objfound.Country);
            Assert.Equal(250, objfound.FloatingDistanceConst);
            Assert.Equal(new List<string> { "VAT Reg" }, objfound.SearchStrings);
            Assert.Equal("Page", objread.DiscardIndentifiers[0]);
            // An empty path makes Read fail.
            Assert.False(objread.Read("", ref strerrmsg));
            File.Delete(strfile);
        }

        [Fact]
        public void NextValueTakesLinesUntilNothingIsLeft()
        {
            // Each call moves the first newline-delimited line into strvalue and shortens strrest.
            // After the last line strrest is null, and the next call returns false.
            string strrest = "0\nok\nAmount";
            string strvalue = "";
            Assert.True(Globals.NextValue(ref strrest, ref strvalue));
            Assert.Equal("0", strvalue);
            Assert.True(Globals.NextValue(ref strrest, ref strvalue));
            Assert.Equal("ok", strvalue);
            Assert.True(Globals.NextValue(ref strrest, ref strvalue));
            Assert.Equal("Amount", strvalue);
            Assert.Null(strrest);
            Assert.False(Globals.NextValue(ref strrest, ref strvalue));
        }

        [Fact]
        public void ServerDatesAndNumbersBecomeLocal()
        {
            CultureInfo objsaved = Thread.CurrentThread.CurrentCulture;
            // The expected strings are those of en-US and then de-DE, so the thread culture is
            // forced and then restored in finally for the tests that follow on this thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                string strout = "";
                // Server dates are day/month/year, so 25/12/2024 becomes the en-US 12/25/2024. An
                // unreadable date returns false and passes the input through unchanged.
                Assert.True(Globals.DateGBToLocale("25/12/2024", ref strout));
                Assert.Equal("12/25/2024", strout);
                Assert.False(Globals.DateGBToLocale("not a date", ref strout));
                Assert.Equal("not a date", strout);
                Assert.True(Globals.NumberGBToLocale("1234.5", ref strout));
                Assert.Equal("1234.5", strout);

                string strabsolute = "";
                // 02/01/1970 is 2 January, one day after the epoch, so the absolute form is 86400
                // seconds. The client form prints that back in en-US as 1/2/1970.
                Assert.True(Globals.DateFormattedToAbsoluteServer("02/01/1970", ref strabsolute));
                Assert.Equal("86400", strabsolute);
                Assert.True(Globals.DateAbsoluteToFormattedClient(strabsolute, ref strout));
                Assert.Equal("1/2/1970", strout);
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // Server numbers use a point; de-DE turns 1234.5 into 1234,5 with no group
                // separator.
                Assert.True(Globals.NumberGBToLocale("1234.5", ref strout));
                Assert.Equal("1234,5", strout);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = objsaved;
            }
        }

        [Fact]
        public void RegEditKeepsStringsAndNumbers()
        {
            string strpath = @"HKEY_CURRENT_USER\Software\DbCapTests\RegEdit";
            // The values go into the current user's registry hive, so this test needs the Windows
            // registry.
            V1Registry.RegEdit.SaveSetting(strpath, "name", "value");
            V1Registry.RegEdit.SaveSetting(strpath, "width", 120);
            Assert.Equal("value", V1Registry.RegEdit.GetSetting(strpath, "name", "x"));
            Assert.Equal(120, V1Registry.RegEdit.GetSetting(strpath, "width", 0));
            // The typed GetSetting returns the default when the value is missing, when the stored
            // value is a string but an int is asked for, and when the key does not exist.
            Assert.Equal(7, V1Registry.RegEdit.GetSetting(strpath, "missing", 7));
            Assert.Equal(7, V1Registry.RegEdit.GetSetting(strpath, "name", 7));
            Assert.Equal("d", V1Registry.RegEdit.GetSetting(strpath + @"\none", "name", "d"));
        }

        [Fact]
        public void ClientCallsToAGoneServerReportTheError()
        {
            object session = null;
            object filesession = null;
            int nversion = 0;
            string strerrmsg = "";
            // Port 1 is expected to refuse the connection, so ConnectWcf returns false, fills the
            // message and leaves session null.
            Assert.False(new wcfClientService().ConnectWcf("localhost", ref session, ref filesession, 1, ref nversion, ref strerrmsg));
            Assert.NotEqual("", strerrmsg);
            Assert.Null(session);

            strerrmsg = "";
            List<string[]> rows = new List<string[]>();
            // With a null session each wrapper reports rather than throws. TryAcceptDocument still
            // sets locked to {"0"}, TryGetRejectMessage returns -2, and TryGetDocumentChangeFlag
            // returns true.
            Assert.False(ClientIf.TryfileGetProfiles(null, ref rows, ref strerrmsg));
            Assert.NotEqual("", strerrmsg);
            Array arrlocked = null;
            Assert.False(ClientIf.TryAcceptDocument(null, 1, 1, ref arrlocked, ref strerrmsg));
            Assert.Equal(new string[] { "0" }, (string[])arrlocked);
            Assert.Equal(-2, ClientIf.TryGetRejectMessage(null, 1, ref strerrmsg, ref strerrmsg));
            Assert.True(ClientIf.TryGetDocumentChangeFlag(null, 1, 1, false, ref strerrmsg));
        }
    }
}
