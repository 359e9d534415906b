using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;

namespace MySchoolApp.Tests
{
    // The school API stand-in on a free loopback port; every request of the app reaches it through
    // HttpClient.DefaultProxy, whatever host its URL names.
    public sealed class SchoolServer : IDisposable
    {
        readonly Process process;

        public SchoolServer()
        {
            var bin = new DirectoryInfo(AppContext.BaseDirectory);
            var root = bin;
            while (!Directory.Exists(Path.Combine(root.FullName, "stubs")))
                root = root.Parent;
            var dll = Path.Combine(root.FullName, "stubs", "SchoolApi", "bin", bin.Parent.Name, "net10.0", "SchoolApi.dll");
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            foreach (var argument in new[] { dll, "--urls", "http://127.0.0.1:0" })
                start.ArgumentList.Add(argument);
            process = Process.Start(start);
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains("Now listening on: "))
            {
            }
            Assert.NotNull(line);
            process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
            Proxy = new WebProxy(line.Substring(line.IndexOf("http")));
            HttpClient.DefaultProxy = Proxy;
        }

        public IWebProxy Proxy { get; }

        public void Dispose()
        {
            process.Kill();
            process.Dispose();
        }
    }

    // Forms keeps its state in statics, so the tests run one at a time, all in this collection.
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<SchoolServer>
    {
    }
}
