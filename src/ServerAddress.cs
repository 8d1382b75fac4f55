/*
 * A named server address, read from serveraddress.properties in the resource directory
 * (ClientConfig.ResDir) on every GetInstance: one line NAME.https=URI or NAME.osci=URI per
 * protocol; lines starting with '#' are comments.
 */
using System;
using System.Collections.Generic;
using System.IO;

using De.Elranix.Core.Connect.Util;

namespace De.Elranix.Core.Connect
{
    /// <summary>
    /// Serveradresse mit je einer URI pro Transferprotokoll
    /// </summary>
    public class ServerAddress
    {
        /// <summary>Name der Datei mit den Serveradressen im Resource-Directory</summary>
        public const string FILE_NAME = "serveraddress.properties";

        private Dictionary<TransferProtocol, Uri> uris;

        private ServerAddress(Dictionary<TransferProtocol, Uri> uris)
        {
            this.uris = uris;
        }

        /// <summary>Serveradresse aus der Datei im Resource-Directory lesen</summary>
        /// <param name="name">Name der Serveradresse, z.B. CORE1</param>
        /// <returns>Serveradresse oder null, wenn die Datei den Namen nicht enthält</returns>
        public static ServerAddress GetInstance(string name)
        {
            Dictionary<TransferProtocol, Uri> uris = new Dictionary<TransferProtocol, Uri>();
            foreach (string line in File.ReadAllLines(Path.Combine(ClientConfig.ResDir, FILE_NAME)))
            {
                int separator = line.IndexOf('=');
                if (line.StartsWith("#") || separator < 0)
                {
                    continue;
                }
                string key = line.Substring(0, separator).Trim();
                foreach (TransferProtocol protocol in Enum.GetValues(typeof(TransferProtocol)))
                {
                    if (key.Equals(name + "." + protocol.ToString().ToLower()))
                    {
                        uris[protocol] = new Uri(line.Substring(separator + 1).Trim());
                    }
                }
            }
            return uris.Count > 0 ? new ServerAddress(uris) : null;
        }

        /// <param name="protocol">Transferprotokoll</param>
        /// <returns>URI des Servers für das Transferprotokoll oder null</returns>
        public Uri GetUri(TransferProtocol protocol)
        {
            Uri uri;
            uris.TryGetValue(protocol, out uri);
            return uri;
        }
    }
}
