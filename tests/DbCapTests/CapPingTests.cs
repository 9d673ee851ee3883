/*
 * Runs the CapPing console program in this process by reflecting onto its non-public static Main,
 * captures everything it writes, and checks that text against the loopback capture server the
 * shared fixture provides. Run swaps Console.Out and the working directory for the call and puts
 * both back in a finally block, so a throwing Main still leaves later tests with the real console.
 * The failure test starts a second server two ports up, at version 107, and closes it afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Text.RegularExpressions;
using Xunit;

namespace DbCapTests
{
    /// <summary>
    /// CapPing's job, run through its own Main against the capture-server stand-in.
    /// </summary>
    public class CapPingTests : IClassFixture<ServerFixture>
    {
        private ServerFixture m_server;

        public CapPingTests(ServerFixture server)
        {
            m_server = server;
        }

        /// <summary>
        /// Main is found by name as a non-public static method, so a rename or a change of access
        /// breaks every test here. Any exception from Main arrives wrapped by Invoke and propagates
        /// after the finally has restored the console. Output is returned only when Main finishes.
        /// </summary>
        private static string Run(params string[] args)
        {
            TextWriter objout = Console.Out;
            string strcwd = Environment.CurrentDirectory;
            StringWriter sw = new StringWriter();
            Console.SetOut(sw);
            // Main runs with the temp folder as its working directory, so anything it writes to a
            // relative path lands there.
            Environment.CurrentDirectory = Path.GetTempPath();
            try
            {
                Assembly.Load("CapPing").GetType("CapPing.Program")
                    .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(objout);
                Environment.CurrentDirectory = strcwd;
            }
            return sw.ToString();
        }

        [Fact]
        public void CapPingTimesFiveBlocksEachWay()
        {
            string strout = Run("-s", "localhost", "-o", m_server.Port.ToString(), "-NUMBYTES", "20000");
            Assert.Contains("Connecting to localhost:" + m_server.Port, strout);
            Assert.Contains("Communicating with localhost:" + m_server.Port, strout);
            // The test needs exactly five timed sends and five timed receives of the requested
            // 20000-byte block; \d+ accepts any duration.
            Assert.Equal(5, Regex.Matches(strout, @"Sending 20000 bytes\. Time taken \d+ms").Count);
            Assert.Equal(5, Regex.Matches(strout, @"Receiving 20000 bytes\. Time taken \d+ms").Count);
        }

        [Fact]
        public void CapPingReportsWhatItCannotDo()
        {
            Assert.Contains("DbCapUtil Usage:", Run("-s", "localhost"));
            Assert.Contains("DbCapUtil Usage:", Run("-?", "-s", "localhost", "-o", "1"));
            // Port 1 is expected to have no listener, so the connect attempt fails.
            Assert.Contains("Failed to connect", Run("-s", "localhost", "-o", "1"));

            int nport = m_server.Port + 2;
            // This server is started at version 107 and with false where the fixture passes true.
            // CapPing must report the missing functionality and send nothing.
            ServiceHost objold = DbCapServer.Program.Start(nport, 107, false, m_server.DataFile);
            try
            {
                string strout = Run("-s", "localhost", "-o", nport.ToString());
                Assert.Contains("Server does not support functionality.", strout);
                Assert.DoesNotContain("Sending", strout);
            }
            finally
            {
                objold.Close();
                // Both servers run in this process, so Reset reloads CaptureData's data and sets
                // its version and database flag back to the fixture's values after the second
                // Start.
                m_server.Reset();
            }
        }
    }
}
