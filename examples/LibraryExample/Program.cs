/*
 * Runs a fixed sequence of library calls from Main and prints each result to the console, so the
 * output can be checked line by line. Registry settings go to a section of the example's own, and
 * that section is deleted from both hives once the registry part is done. The detection and
 * candidates files are made in the temp folder, read back and then deleted. The date and field
 * calls work only on values built in memory. Two locals carry the success flag and the error text
 * for every file call.
 */
using System;
using System.IO;
using Microsoft.Win32;
using DbCapCommon;
using ZALBEREN.Infrastructure.Common.RegistryUtils;

namespace LibraryExample
{
    /// <summary>
    /// Shows the library calls that neither CapPing nor the administration client makes: the
    /// registry helper, the template detection file, the candidates file, the date helpers and a
    /// field's data. Makes its own input and prints what each call returns; needs no server.
    /// </summary>
    class Program
    {
        #region Methods
        static void Main(string[] args)
        {
            bool bSuccess = false;
            // Passed by ref to each Read and Write below, so each printed message is whatever text
            // the latest call left in it.
            string strerrmsg = "";
            string regpath = "SOFTWARE\\DbCapLibraryExample";
            // Both files sit in the user's temp folder and are removed once they have been read
            // back.
            string detectfile = Path.Combine(Path.GetTempPath(), "LibraryExample.tpldetect");
            string candidatesfile = Path.Combine(Path.GetTempPath(), "LibraryExample.candidates");

            // RegistryHelper opens its path under HKEY_LOCAL_MACHINE and does not make it, so the
            // example makes it first. GetCustomSetting takes its root key from the caller: the
            // example hands it a section of its own under HKEY_CURRENT_USER.
            Registry.LocalMachine.CreateSubKey(regpath).Close();
            // Called before any of the static setting calls below, with the same path that was
            // just created under HKEY_LOCAL_MACHINE.
            RegistryHelper.Instance.Inititalize(regpath, "Example");
            Console.WriteLine("RegistryHelper.AdminLogin: " + RegistryHelper.AdminLogin);
            // The cast makes the compiler choose an overload whose value parameter is object.
            RegistryHelper.SaveSetting("Window", "Left", (object)120);
            Console.WriteLine("GetSettingInt(Window, Left): " + RegistryHelper.GetSettingInt("Window", "Left", 0));
            RegistryHelper.SaveSetting("Window", "Title", "Admin");
            Console.WriteLine("GetSettingString(Window, Title): " + RegistryHelper.GetSettingString("Window", "Title", "none"));
            // Maximized is never saved, so this line prints what the helper gives for a missing
            // value when the default passed is true.
            Console.WriteLine("GetSettingBool(Window, Maximized), not set: " + RegistryHelper.GetSettingBool("Window", "Maximized", true));
            // The custom form names another application's section first, and the four-argument
            // GetSetting on the next line reads it back.
            RegistryHelper.SaveCustomSetting("OtherApp", "Grid", "Width", 45);
            Console.WriteLine("GetSetting(OtherApp, Grid, Width): " + RegistryHelper.GetSetting("OtherApp", "Grid", "Width", 0));
            Console.WriteLine("GetSettingString(OtherApp, Grid, Caption), not set: " + RegistryHelper.GetSettingString("OtherApp", "Grid", "Caption", "none"));
            RegistryHelper.DeleteSetting("Window", "Title", false);
            Console.WriteLine("GetSettingString(Window, Title) after DeleteSetting: " + RegistryHelper.GetSettingString("Window", "Title", "none"));
            // A null value name together with true asks for the whole Window section, and the next
            // line reads Left from it again with a default of 0.
            RegistryHelper.DeleteSetting("Window", null, true);
            Console.WriteLine("GetSettingInt(Window, Left) after deleting the section: " + RegistryHelper.GetSettingInt("Window", "Left", 0));
            using (RegistryKey userroot = Registry.CurrentUser.CreateSubKey(regpath))
            {
                // The value is written in the subkey Client\Client of the example's section, while
                // the call below names only the section Client and the value Path.
                using (RegistryKey key = userroot.CreateSubKey("Client\\Client"))
                { key.SetValue("Path", "/opt/DbCapture/DbCapClient.exe"); }
                Console.WriteLine("GetCustomSetting(HKEY_CURRENT_USER, Client, Path): " + RegistryHelper.GetCustomSetting(userroot, "Client", "Path", "none"));
            }
            // With throwOnMissingSubKey false, DeleteSubKeyTree does not throw when the key is
            // already gone.
            Registry.LocalMachine.DeleteSubKeyTree(regpath, false);
            Registry.CurrentUser.DeleteSubKeyTree(regpath, false);

            // A detect-types file written and read back.
            TemplateDetectTypes objdetecttypes = new TemplateDetectTypes();
            TemplateDetectType objdetecttype = new TemplateDetectType();
            // Identifiers in this list are stored in the file alongside the types and are printed
            // back after the read.
            objdetecttypes.DiscardIndentifiers.Add("VOID");
            objdetecttype.TemplateType = "1";
            objdetecttype.Format = "INV";
            objdetecttype.DisplayName = "Invoice number";
            objdetecttype.Country = "GB";
            objdetecttype.SearchStrings.Add("Invoice No");
            objdetecttypes.TemplateDetecTypes.Add(objdetecttype);
            // Write reports success as its return value and puts any error text into strerrmsg.
            bSuccess = objdetecttypes.Write(detectfile, ref strerrmsg);
            Console.WriteLine(String.Format("TemplateDetectTypes.Write: {0} {1}", bSuccess, strerrmsg));

            TemplateDetectTypes objreadtypes = new TemplateDetectTypes();
            bSuccess = objreadtypes.Read(detectfile, ref strerrmsg);
            Console.WriteLine(String.Format("TemplateDetectTypes.Read: {0}, {1} type(s), discard {2}", bSuccess, objreadtypes.TemplateDetecTypes.Count, String.Join(",", objreadtypes.DiscardIndentifiers)));
            // Looked up by the TemplateType string "1" set above, so the fields printed next are
            // the ones written before.
            objdetecttype = objreadtypes.FindDetectType("1");
            Console.WriteLine(String.Format("FindDetectType(1): {0} {1} {2} search \"{3}\"", objdetecttype.Format, objdetecttype.DisplayName, objdetecttype.Country, String.Join(",", objdetecttype.SearchStrings)));

            // The harmless mistake: a file that does not exist.
            bSuccess = new TemplateDetectTypes().Read(detectfile + ".missing", ref strerrmsg);
            Console.WriteLine(String.Format("TemplateDetectTypes.Read of a missing file: {0} {1}", bSuccess, strerrmsg));

            // Candidate names are lines of the form [Name]; other lines are skipped.
            File.WriteAllLines(candidatesfile, new string[] { "[Supplier]", "not a candidate", "[Invoice Number]" });
            Candidates objcandidates = new Candidates();
            bSuccess = objcandidates.Read(candidatesfile, ref strerrmsg);
            Console.Write(String.Format("Candidates.Read: {0}", bSuccess));
            // Each name read is printed in brackets on one line, so a skipped line shows up as a
            // missing entry.
            foreach (CandidateProperties objcandidate in objcandidates.CandidatesProperties)
            { Console.Write(" [" + objcandidate.Name + "]"); }
            Console.WriteLine();
            File.Delete(detectfile);
            File.Delete(candidatesfile);

            // The text is in yyyy-MM-dd HH:mm:ss order, and each result is printed in that same
            // format so the round trip through seconds can be compared by eye.
            DateTime objdate = V1Date.SetDateTime("2026-12-13 09:30:15");
            Console.WriteLine("V1Date.SetDateTime: " + objdate.ToString("yyyy-MM-dd HH:mm:ss"));
            double dateseconds = V1Date.ConvertDateToSeconds(objdate);
            Console.WriteLine("V1Date.ConvertDateToSeconds: " + dateseconds);
            Console.WriteLine("V1Date.ConvertSecondsToDate: " + V1Date.ConvertSecondsToDate(dateseconds).ToString("yyyy-MM-dd HH:mm:ss"));
            // 31 December at 23:59:59 is a valid moment, so this call should set bSuccess and fill
            // objdate through the out argument.
            bSuccess = V1Date.TryCreate(2026, 12, 31, 23, 59, 59, out objdate);
            Console.WriteLine(String.Format("V1Date.TryCreate: {0} {1}", bSuccess, objdate.ToString("yyyy-MM-dd HH:mm:ss")));

            Field objfield = new Field();
            objfield.Name = "INVNO";
            objfield.DisplayName = "Invoice number";
            objfield.DataLocation = 2;
            objfield.DataType = 1;
            objfield.Pattern = "INV-#####";
            // Joining with "|" keeps empty elements visible in the printed result.
            Console.WriteLine("Field.GetData(101): " + String.Join("|", objfield.GetData(101)));
        }
        #endregion Methods
    }
}
