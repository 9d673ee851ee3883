/*
 * Starts the administration window as the program does, with true as the first constructor
 * argument and command-line options, then waits up to 60 seconds for it to close. It then checks
 * the messages recorded in Seen and some fields left behind. The plain start and the DbLogin start
 * both end at the licence refusal. A wrong DbLogin password stops before any licence message, and
 * a port with no server gives one not-available message. The DbLogin tests switch the static
 * setting back off in finally blocks.
 */
using System.Linq;
using Xunit;

namespace DbCapTests
{
    /// <summary>
    /// The administration client started as the program starts it: each path ends at the
    /// capture server's licence refusal, or earlier where the session cannot go on.
    /// </summary>
    [Collection("Windows")]
    public class AdminStartTests
    {
        private ServerFixture m_server;

        public AdminStartTests(ServerFixture server)
        {
            m_server = server;
            m_server.Reset();
        }

        [Fact]
        public void PlainStartEndsAtTheLicenceRefusal()
        {
            AdminWindow.UseDbLogin(false);
            // The user and password come from -u and -p here, and permissions are still 0 when the
            // refusal closes the window.
            using (AdminWindow w = new AdminWindow(true, "-s", "localhost", "-o", m_server.Port.ToString(), "-u", "root", "-p", "root"))
            {
                w.WaitClosed(60);
                Assert.Contains(w.Seen, s => s.Contains("No licence"));
                Assert.Equal(0, w.Field<int>("m_permissions"));
            }
        }

        [Fact]
        public void DbLoginStartLogsOnThenEndsAtTheLicenceRefusal()
        {
            AdminWindow.UseDbLogin(true);
            try
            {
                // No -u or -p is given: the DbLogin logon supplies the user, with the password set
                // on w before the wait.
                using (AdminWindow w = new AdminWindow(true, "-s", "localhost", "-o", m_server.Port.ToString()))
                {
                    w.Password = "rootpass";
                    w.WaitClosed(60);
                    // Exactly two entries are expected, and the refusal is the second.
                    Assert.Equal(2, w.Seen.Count);
                    Assert.Contains("No licence", w.Seen[1]);
                    // The DbLogin logon leaves Production as the running environment.
                    Assert.Equal("Production", w.Field<string>("m_runningEvn"));
                }
            }
            finally
            {
                AdminWindow.UseDbLogin(false);
            }
        }

        [Fact]
        public void StartStopsAtAWrongPasswordOrAMissingServer()
        {
            AdminWindow.UseDbLogin(true);
            try
            {
                using (AdminWindow w = new AdminWindow(true, "-s", "localhost", "-o", m_server.Port.ToString()))
                {
                    w.Password = "wrong";
                    w.WaitClosed(60);
                    Assert.Contains(w.Seen, s => s.Contains("Logon refused"));
                    // The wrong password ends the start before the session reaches the licence
                    // check.
                    Assert.DoesNotContain(w.Seen, s => s.Contains("No licence"));
                }
            }
            finally
            {
                AdminWindow.UseDbLogin(false);
            }
            // Port 1 on localhost has no capture server, and this plain start records exactly one
            // message.
            using (AdminWindow w = new AdminWindow(true, "-s", "localhost", "-o", "1", "-u", "root", "-p", "root"))
            {
                w.WaitClosed(60);
                Assert.Single(w.Seen);
                Assert.Contains("not available", w.Seen[0]);
            }
        }
    }
}
