/*
 * Starts DataCollectionServer.dll as a separate dotnet process on TestEnvironment.Port with the
 * test account, then waits until the port accepts a TCP connection. xUnit shares one instance
 * among the tests of the "Stub" collection and disposes it afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

using Xunit;

namespace De.Elranix.Core.Connect.Tests
{
    /// <summary>
    /// Startet den Stand-in-Server aus stubs/ auf TestEnvironment.Port und beendet ihn danach.
    /// </summary>
    public class StubServer : IDisposable
    {
        public const string USER = "anna";
        public const string PASSWORD = "geheim";

        private Process process;

        public StubServer()
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            foreach (string argument in new[] { Path.Combine(AppContext.BaseDirectory, "DataCollectionServer.dll"),
                "--urls", "http://127.0.0.1:" + TestEnvironment.Port, "--user", USER, "--password", PASSWORD })
            {
                start.ArgumentList.Add(argument);
            }
            process = Process.Start(start);
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // The port is polled every 100 ms. After 300 attempts (about 30 seconds), or once the
            // process has exited, the filter stops matching and the SocketException fails the
            // fixture.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", TestEnvironment.Port))
                    {
                        return;
                    }
                }
                catch (SocketException) when (attempt < 300 && !process.HasExited)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree, and WaitForExit waits until it is gone.
            process.Kill(true);
            process.WaitForExit();
        }
    }

    [CollectionDefinition("Stub")]
    public class StubCollection : ICollectionFixture<StubServer>
    {
    }
}
