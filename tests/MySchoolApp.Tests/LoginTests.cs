/*
 * These tests cover the login page and each login outcome: a missing field, wrong credentials, a
 * server that cannot be reached, and the student and admin landing pages. The class receives the
 * shared SchoolServer from the App collection. One test points the process-wide HttpClient proxy
 * at a closed port and afterwards restores the server's proxy, so later tests in the collection
 * still reach the server.
 */
using System.Net;
using System.Net.Http;
using System.Net.Sockets;

namespace MySchoolApp.Tests
{
    [Collection("App")]
    public class LoginTests
    {
        /// <summary>
        /// Held only so the proxy can be restored after the test that breaks it.
        /// </summary>
        readonly SchoolServer server;

        public LoginTests(SchoolServer server)
        {
            this.server = server;
        }

        [Fact]
        public void Launch_ShowsTheLoginPage_WhichAsksForUserNameThenPassword()
        {
            var phone = new Phone();
            Assert.StartsWith("== Login ==", phone.Shown);

            Assert.Contains("Enter Username", phone.Tap("Log In"));
            // A username of only spaces counts as empty, so the app asks for it again.
            phone.Type("Username", "   ");
            Assert.Contains("Enter Username", phone.Tap("Log In"));
            phone.Type("Username", "S101");
            Assert.Contains("Enter Password", phone.Tap("Log In"));
        }

        [Fact]
        public void LogIn_WhenNoServerAnswers_IsDenied()
        {
            // Port 0 lets the OS choose a free port, and stopping the listener frees it again, so
            // nothing answers there.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + closedPort);
            try
            {
                Assert.Contains("Login Denied", new Phone().LogIn("S101", "maple7"));
                Assert.Contains("Login Denied", new Phone().LogIn("admin", "office1"));
            }
            finally
            {
                // DefaultProxy is shared by the whole process, so it is restored even if an
                // assertion fails.
                HttpClient.DefaultProxy = server.Proxy;
            }
        }

        [Fact]
        public void LogIn_AsStudent_OpensTheirHomeAndMenu_AndWrongCredentialsAreInvalid()
        {
            var phone = new Phone();
            Assert.Contains("Invalid Login", phone.LogIn("S101", "birch8"));
            Assert.Contains("Invalid Login", phone.LogIn("S999", "maple7"));
            // A valid password with extra characters on the end is rejected, so the match must be
            // exact and not by prefix.
            Assert.Contains("Invalid Login", phone.LogIn("S101", "maple7#2"));

            Assert.StartsWith("== Sample International School, Northtown ==", phone.LogIn("S101", "maple7"));
            Assert.Contains("Asha Verma, 7A", phone.Do("menu"));
        }

        [Fact]
        public void LogIn_AsAdmin_OpensTheAdminPanel_AndAWrongPasswordIsInvalid()
        {
            var phone = new Phone();
            Assert.Contains("Invalid Login", phone.LogIn("admin", "maple7"));
            // The same exact-match check applies to the admin password.
            Assert.Contains("Invalid Login", phone.LogIn("admin", "office1/2"));

            Assert.Contains("Admin Panel", phone.LogIn("admin", "office1"));
        }
    }
}
