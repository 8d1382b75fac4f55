/*
 * Enumerations behind the configuration: ClientConfig maps its setting strings onto these values,
 * and the first member of each (Auto, None, Off, Https) is the default it falls back to.
 */
namespace De.Elranix.Core.Connect.Util
{
    public enum AuthenticationMethod
    {
        Auto,
        Basic,
        Digest,
        Ntlm
    }

    /**
 * Enumerationstyp der Kompressionsalgorithmen.
 */
    public enum CompressionType
    {
        None,
        Deflate,
        GZip
    }

    /**
 * Enumerationstyp des Protokollierungsgrades.
 */
    public enum LoggerLevel
    {
        Off,
        Info,
        Trace,
        Debug
    }

    /**
  * Enumerationstyp des Transferprotokolls.
  */
    public enum TransferProtocol
    {
        Https,
        Osci
    }
}
