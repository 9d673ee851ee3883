/*
 * Measures transfer speed to a DbCapture server from the command line. Main reads the server
 * address, port and an optional payload size, connects through wcfClientService and requires the
 * server to report version 108 or later. It then times one ClientIf.TryDiagPutData upload and one
 * ClientIf.TryDiagGetData download of the same size in each pass and prints each duration with a
 * rate from GetSpeed. The userdata object filled by ConnectWcf is the handle for every later
 * ClientIf call and for Disconnect, which runs on each return after a successful connect.
 */
using System;
using System.ServiceModel;
using System.Diagnostics;
using DbCapCommon;
using System.Net;
using System.IO;

namespace CapPing
{
    class Program
    {
        #region Methods
        static void Main(string[] args)
        {
            bool bSuccess = false;
            string strerrmsg = "";
            int clientversion = 0;
            object userdata = null;
            object session = null;
            string strserveraddress = "";
            int iserverport = 0;
            int numbytes = 50000;
            int i = 0;
            string switchvalue = "";
            Stopwatch timer = new Stopwatch();

            // HelpNeeded and GetSwitch blank the arguments they consume, so later lookups skip
            // them.
            if(CommandLine.HelpNeeded(args))
            {
                Help();
                return;
            }

            // This lookup is case-sensitive, so "-s host" and "-shost" both give "host" but "-S
            // host" is ignored.
            switchvalue = CommandLine.GetSwitch("-s", args, true);
            if(!String.IsNullOrEmpty(switchvalue))
            {
                strserveraddress = switchvalue;
            }

            switchvalue = CommandLine.GetSwitch("-o", args, true);
            // A value that is missing, not a number, zero or negative leaves the port at 0, which
            // leads to the help text below.
            if(Int32.TryParse(switchvalue, out i))
            {
                if (i > 0) { iserverport = i; }
            }

            if(String.IsNullOrEmpty(strserveraddress) || iserverport == 0)
            {
                Help();
                return; 
            }

            // This switch is matched in any letter case; a value that is zero, negative or not a
            // number keeps the default of 50000.
            switchvalue = CommandLine.GetSwitch("-numbytes", args, false);
            if(Int32.TryParse(switchvalue, out i))
            {
                if (i > 0) { numbytes = i; }
            }

            ClientIf.ConnectionFaulted = false;
            wcfClientService wcfcommandservice = new wcfClientService();

            Console.WriteLine(String.Format("Connecting to {0}:{1}", strserveraddress, iserverport.ToString()));
            try
            {
                // The |= adds TLS 1.1 and 1.2 to the protocols already enabled. If the runtime
                // rejects a value, the error is printed and the connection is still attempted.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11;
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to add TLS 1.2 as security protocol: " + ex.Message);
            }
            bSuccess = wcfcommandservice.ConnectWcf(strserveraddress, 
                                                    ref userdata, 
                                                    ref session, 
                                                    iserverport, 
                                                    ref clientversion, 
                                                    ref strerrmsg);
            if(!bSuccess)
            {
                Console.WriteLine(String.Format("Failed to connect" ));
                return;
            }
            if (clientversion < 108)
            {
                Console.WriteLine(String.Format("Server does not support functionality."));
                Disconnect(wcfcommandservice, userdata);
                return;
            }

            // New byte arrays are zero-filled, so bytes.dat in the working directory holds
            // numbytes zero bytes, and every payload sent is all zeros.
            byte[] Patterndata = new byte[numbytes];
            byte[] resultdata = null;
            File.WriteAllBytes("bytes.dat", Patterndata);

            Console.WriteLine(String.Format("Communicating with {0}:{1}", strserveraddress, iserverport.ToString()));
            // Six passes with pass 1 skipped give five timed put/get pairs. The first failure of
            // either call ends the run.
            for (int loop = 0; loop < 6; loop++)
            {
                if(loop == 1)   //Miss one iteration because does not run consistantly
                    continue;
                Console.Write(String.Format("Sending {0} bytes.", numbytes.ToString()));
                timer.Reset();
                timer.Start();
                // The timed interval includes allocating this buffer as well as the upload.
                Patterndata = new byte[numbytes];
                bSuccess = ClientIf.TryDiagPutData(userdata, numbytes, Patterndata, ref strerrmsg);
                timer.Stop();
                if (!bSuccess)
                {
                    Console.WriteLine(strerrmsg);
                    Disconnect(wcfcommandservice, userdata);
                    return;
                }
                Console.WriteLine(String.Format(" Time taken {0}ms, Approx Speed {1}", timer.ElapsedMilliseconds.ToString(), GetSpeed(numbytes, timer)));

                Console.Write(String.Format("Receiving {0} bytes.", numbytes.ToString()));
                timer.Reset();
                timer.Start();
                resultdata = ClientIf.TryDiagGetData(userdata, numbytes, ref strerrmsg);
                timer.Stop();
                // A null result marks failure. The program then disconnects and exits.
                if (resultdata == null)
                {
                    Console.WriteLine(strerrmsg);
                    Disconnect(wcfcommandservice, userdata);
                    return;
                }
                Console.WriteLine(String.Format(" Time taken {0}ms, Approx Speed {1}", timer.ElapsedMilliseconds.ToString(), GetSpeed(numbytes, timer)));
            }

            Disconnect(wcfcommandservice, userdata);
            return;

        }
        private static void Help()
        {
            Console.WriteLine("CapturePing");
            Console.WriteLine("DbCapUtil Usage:");
            Console.WriteLine("    -s DbCapture server name");
            Console.WriteLine("    -o DbCapture server port");
        }

        /// <summary>
        /// Converts elapsed ticks to seconds through Stopwatch.Frequency, turns the bytes into
        /// bits, divides by the seconds and then by 1024000, and rounds to two places. Example:
        /// 50000 bytes in 0.1 s gives 400000 bits / 0.1 = 4000000, / 1024000 = 3.91, printed
        /// "3.91mps". A call shorter than 1 ms returns "na", which also avoids dividing by zero.
        /// </summary>
        private static string GetSpeed(int numbytes, Stopwatch timer)
        {
            double numMilliseconds = 0;
            double numseconds = 0;
            double num = 0;
            string result = "na";
            if(timer.ElapsedMilliseconds > 0 && timer.ElapsedTicks > 0)
            {
                numMilliseconds = timer.ElapsedTicks / (double)Stopwatch.Frequency;
                numseconds = (numbytes * 8.0) / numMilliseconds;
                num = Math.Round((numseconds / 1024000),2);
                result = num.ToString() + "mps";
            }
            return result;
        }

        /// <summary>
        /// Closes the session through ClientIf, discarding its error text, and then closes the WCF
        /// connection. Each step is skipped when its argument is null. Main passes the userdata
        /// handle as the session.
        /// </summary>
        private static void Disconnect(wcfClientService objwcfconnection, object session)
        {
            string strerrmsg = "";
            if (session != null)
            { ClientIf.TryCloseSession(session, ref strerrmsg); }
            if (objwcfconnection != null)
            { objwcfconnection.Close(); }
        }
        #endregion Methods
    }
}
