// Stands in for the product's capture server (DbCapServer): a console program hosting the WCF
// contract on net.tcp, PORT for IWCFClient and PORT+1 for IWCFFileTransfer.
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using DbCapCommon;
using DbCapRemote;

namespace DbCapServer
{
    public class Program
    {
        public const string Alias = "DbCaptureWCF";

        static int Main(string[] args)
        {
            int nport = 31450;
            int nversion = 111;
            bool busedbase = false;
            bool bwait = false;
            string strdata = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DbCapServer.xml");

            if (CommandLine.HelpNeeded(args))
            {
                Help();
                return 0;
            }
            // Flags first: GetSwitch would take the argument after a bare switch as its value.
            for (int i = 0; i < args.Length; i++)
            {
                if (string.Equals(args[i], "-usedbase", StringComparison.OrdinalIgnoreCase)) { busedbase = true; args[i] = ""; }
                else if (string.Equals(args[i], "-wait", StringComparison.OrdinalIgnoreCase)) { bwait = true; args[i] = ""; }
            }
            string strport = CommandLine.GetSwitch("-o", args, true);
            string strversion = CommandLine.GetSwitch("-v", args, true);
            string strfile = CommandLine.GetSwitch("-data", args, false);
            if ((strport != null && (!int.TryParse(strport, out nport) || nport <= 0 || nport >= 65535))
                || (strversion != null && !int.TryParse(strversion, out nversion)))
            {
                Help();
                return 1;
            }
            foreach (string arg in args)
            {
                if (!string.IsNullOrEmpty(arg))
                {
                    Console.Error.WriteLine("Unknown argument " + arg);
                    Help();
                    return 1;
                }
            }
            if (strfile != null) { strdata = strfile; }

            ServiceHost host;
            try
            {
                host = Start(nport, nversion, busedbase, strdata);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("DbCapServer failed to start: " + Globals.FormattedErrorMessage(e));
                return 1;
            }

            Console.WriteLine(string.Format("DbCapServer (capture server stand-in) version {0}, {1} documents, {2} queue, listening on net.tcp://localhost:{3}/{4} and file transfer on port {5}; {6}",
                nversion, CaptureData.Docs.Count, busedbase ? "database" : "file", nport, Alias, nport + 1,
                bwait ? "press Enter to stop" : "stop it with Ctrl+C or kill"));

            if (bwait)
            {
                // Enter or the end of the input stops the server.
                Console.ReadLine();
            }
            else
            {
                // Never reads the console, so it runs in the background (stdin /dev/null, or a
                // shell's &) until it is killed.
                Thread.Sleep(Timeout.Infinite);
            }
            host.Close();
            return 0;
        }

        private static void Help()
        {
            Console.WriteLine("DbCapServer: stands in for the capture server");
            Console.WriteLine("Usage: DbCapServer [-o PORT] [-v VERSION] [-usedbase] [-data FILE] [-wait]");
            Console.WriteLine("    -o PORT      port of the session endpoint (default 31450); file transfer listens on PORT+1");
            Console.WriteLine("    -v VERSION   server version reported to clients (default 111)");
            Console.WriteLine("    -usedbase    engine init answers \"use database\" (the client's SQL queue path)");
            Console.WriteLine("    -data FILE   queue data file (default DbCapServer.xml beside the program)");
            Console.WriteLine("    -wait        stop when Enter is pressed or input ends (default: run until killed)");
        }

        private static NetTcpBinding Binding()
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            binding.MaxReceivedMessageSize = 100000000;
            binding.MaxBufferSize = 100000000;
            binding.ReaderQuotas.MaxArrayLength = 100000000;
            binding.ReaderQuotas.MaxStringContentLength = 100000000;
            binding.ReaderQuotas.MaxBytesPerRead = 100000000;
            binding.MaxConnections = 1000;
            return binding;
        }

        /// <summary>
        /// Loads the data file and opens both endpoints. The caller closes the returned host.
        /// </summary>
        public static ServiceHost Start(int port, int version, bool usedbase, string datafile)
        {
            CaptureData.Load(datafile);
            CaptureData.Version = version;
            CaptureData.UseDbase = usedbase;

            ServiceHost host = new ServiceHost(typeof(CaptureService));
            // Every client window keeps its session open; Mono's default limits would let the
            // eleventh wait for ever.
            System.ServiceModel.Description.ServiceThrottlingBehavior throttle = new System.ServiceModel.Description.ServiceThrottlingBehavior();
            throttle.MaxConcurrentSessions = 1000;
            throttle.MaxConcurrentInstances = 1000;
            throttle.MaxConcurrentCalls = 100;
            host.Description.Behaviors.Add(throttle);
            host.AddServiceEndpoint(typeof(IWCFClient), Binding(), "net.tcp://localhost:" + port + "/" + Alias);
            host.AddServiceEndpoint(typeof(IWCFFileTransfer), Binding(), "net.tcp://localhost:" + (port + 1) + "/" + Alias);
            host.Open();
            return host;
        }
    }
}
