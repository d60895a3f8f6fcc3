/*
 * Starts the stub host as a mono child process on a free loopback port and polls its WSDL until it
 * answers, so the tests can call a live service; Dispose kills the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace WebServiceCall.Tests
{
    /// <summary>Runs the stub web service (stubs/) on a free 127.0.0.1 port for the tests.</summary>
    public class StubService : IDisposable
    {
        readonly Process process;
        public readonly string Url;

        public StubService()
        {
            // Binding to port 0 makes the system choose a free port, which is read back and
            // released for the host to bind.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The folder four levels above the test output folder is taken as the root that holds
            // stubs/bin.
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
            process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(root, "stubs/bin/StubHost.exe") + "\" " + port)
            { UseShellExecute = false });
            Url = "http://127.0.0.1:" + port + "/Sample.asmx";
            // A failed fetch is retried every 300 ms; the failure at i == 100 is rethrown, so
            // startup gets about 30 seconds.
            for (int i = 0; ; i++)
            {
                try { new WebClient().DownloadString(Url + "?WSDL"); return; }
                catch (WebException) { if (i == 100) throw; Thread.Sleep(300); }
            }
        }

        public void Dispose()
        {
            process.Kill();
        }
    }
}
