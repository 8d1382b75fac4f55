using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using De.Elranix.Core.Connect.Util;
using Xunit;

// The tests share process-wide environment variables, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace De.Elranix.Core.Connect.Tests
{
    /// <summary>
    /// Resource-Directory mit Serveradressen, Protokolldatei und Port des Stand-in-Servers; wird
    /// gesetzt, bevor ClientLogger die Umgebungsvariablen einmalig liest.
    /// </summary>
    public static class TestEnvironment
    {
        public static readonly int Port = FreePort();
        public static readonly int ListenerPort = FreePort();
        public static readonly string ResDir = Path.Combine(Path.GetTempPath(), "connect-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly string LogFile = Path.Combine(ResDir, "client.log");

        [ModuleInitializer]
        internal static void Initialize()
        {
            Directory.CreateDirectory(ResDir);
            // CORE2 is reachable only through a proxy: its host name can never be resolved. CORE3 is
            // a listener of a test that answers without a valid X-Status.
            File.WriteAllText(Path.Combine(ResDir, ServerAddress.FILE_NAME), "# Testadressen\nCORE1.https=http://127.0.0.1:" + Port
                + "/\nCORE2.https=http://core2.invalid/\nCORE3.https=http://127.0.0.1:" + ListenerPort + "/\n");
            Environment.SetEnvironmentVariable(ClientConfig.RES_DIR, ResDir);
            Environment.SetEnvironmentVariable(ClientConfig.LOG_LEVEL, "2");
            Environment.SetEnvironmentVariable(ClientConfig.LOG_FILE, LogFile);
        }

        /// <returns>bisheriger Inhalt der Protokolldatei</returns>
        public static string ReadLog()
        {
            using (FileStream stream = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
