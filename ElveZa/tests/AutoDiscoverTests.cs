/*
 * Runs ElveZaLib.AutoDiscover against a local HTTPS autodiscover server started from the
 * stubs/autodiscover script, then checks the result, ResultUrl and LastError. AutodiscoverEndpoint
 * starts that server with five mailboxes and waits until port 443 on localhost accepts
 * connections. It kills the server on Dispose. Through IClassFixture, xUnit builds one endpoint
 * before the class's first test and disposes it after the last, so all tests share one server. The
 * tests cover a right and a wrong password, the redirect targets the server is given, and Cancel
 * while carol's answer is delayed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace ElveZa.Tests
{
    /// <summary>
    /// The autodiscover stand-in (stubs/autodiscover) on https://localhost with the tests' mailboxes.
    /// </summary>
    public sealed class AutodiscoverEndpoint : IDisposable
    {
        private readonly Process m_server;

        public AutodiscoverEndpoint()
        {
            // Climbs from the test binary's folder through its parents until one of them contains
            // stubs.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir);
            // The script path is wrapped in quotes so that a folder name with spaces stays one
            // bash argument.
            m_server = Process.Start(new ProcessStartInfo("bash", "\"" + Path.Combine(dir, "stubs", "autodiscover", "run") + "\"" +
                " --mailbox alice@localhost secret https://localhost/EWS/Exchange.asmx" +
                " --mailbox bob@localhost pw https://localhost/bob/EWS/Exchange.asmx --redirect bob@localhost https://localhost/moved/autodiscover.xml" +
                " --mailbox dave@localhost pw https://localhost/dave/EWS/Exchange.asmx --redirect dave@localhost http://localhost/moved/autodiscover.xml" +
                " --mailbox erin@localhost pw https://localhost/erin/EWS/Exchange.asmx --redirect erin@localhost https://autodiscover.other.example/moved/autodiscover.xml" +
                " --mailbox carol@localhost pw https://localhost/carol/EWS/Exchange.asmx --delay carol@localhost 30") { UseShellExecute = false });

            // Polls every 200 ms. The filter swallows a refused connection only within 60 s and
            // while the server still runs. Otherwise the SocketException escapes and the fixture
            // fails, and with it every test in the class.
            for (var watch = Stopwatch.StartNew(); ; Thread.Sleep(200))
            {
                try
                {
                    // A connection that opens is disposed at once, since only reachability
                    // matters.
                    using (new TcpClient("localhost", 443))
                        break;
                }
                catch (SocketException) when (watch.Elapsed.TotalSeconds < 60 && !m_server.HasExited)
                {
                }
            }
        }

        public void Dispose()
        {
            m_server.Kill();
            // Waits so that the server has ended before Dispose returns.
            m_server.WaitForExit();
        }
    }

    public class AutoDiscoverTests : IClassFixture<AutodiscoverEndpoint>
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets a fresh library
        /// object.
        /// </summary>
        private readonly IElveZaLib m_lib = new ElveZaLib();

        [Fact]
        public void KnownMailbox_GivesItsEwsUrl()
        {
            Assert.True(m_lib.AutoDiscover("alice@localhost", "alice@localhost", "secret"));
            Assert.Equal("https://localhost/EWS/Exchange.asmx", m_lib.ResultUrl);
            Assert.Null(m_lib.LastError);
        }

        [Fact]
        public void WrongPassword_GivesFalse_AndTheRefusal()
        {
            Assert.False(m_lib.AutoDiscover("alice@localhost", "alice@localhost", "wrong"));
            Assert.Null(m_lib.ResultUrl);
            Assert.Contains("(401) Unauthorized", m_lib.LastError);
        }

        [Fact]
        public void Redirection_IsFollowedToHttpsInTheAddressesDomainOnly()
        {
            Assert.True(m_lib.AutoDiscover("bob@localhost", "bob@localhost", "pw"));
            Assert.Equal("https://localhost/bob/EWS/Exchange.asmx", m_lib.ResultUrl);

            Assert.False(m_lib.AutoDiscover("dave@localhost", "dave@localhost", "pw"));
            Assert.Contains("redirection to http://localhost/moved/autodiscover.xml was refused", m_lib.LastError);

            Assert.False(m_lib.AutoDiscover("erin@localhost", "erin@localhost", "pw"));
            Assert.Contains("redirection to https://autodiscover.other.example/moved/autodiscover.xml was refused", m_lib.LastError);
        }

        [Fact]
        public void Cancel_EndsAWaitingAutoDiscover()
        {
            var watch = Stopwatch.StartNew();
            // The timer fires once, 500 ms in, on a thread-pool thread while AutoDiscover is still
            // blocking this one.
            using (new Timer(_ => m_lib.Cancel(), null, 500, Timeout.Infinite))
                Assert.False(m_lib.AutoDiscover("carol@localhost", "carol@localhost", "pw"));
            Assert.True(watch.Elapsed.TotalSeconds < 10, "cancelled after " + watch.Elapsed);
            Assert.Null(m_lib.ResultUrl);
        }
    }
}
