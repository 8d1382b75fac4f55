/*
 * Supplies handlers for the configured transfer protocol through one lazily created factory
 * instance. Each call to CreateProtocolHandler returns a new handler.
 */
using De.Elranix.Core.Connect.Transfer;
using De.Elranix.Core.Connect.Util;

namespace De.Elranix.Core.Connect.Transfer
{
	/// <summary>
	/// Factory-Klasse für die ProtokollHandler
	/// </summary>
	/// <revision $Rev$ </revision>
	public class ProtocolHandlerFactory 
	{
		private static ProtocolHandlerFactory instance = null;

		private ProtocolHandlerFactory()
		{
		}

		/// <returns>Singleton-Instanz des ProtocolHandlerFactory-Objekts</returns>
		public static ProtocolHandlerFactory GetInstance() 
		{
			// The instance is created on the first call and reused after that.
			if (instance == null) 
			{
				instance = new ProtocolHandlerFactory();
			}
			return instance;
		}

		/// <param name="config">Konfiguration</param>
		/// <returns>Passendes ProtocolHandler-Objekt für die Konfiguration</returns>
		public ProtocolHandlerBase CreateProtocolHandler(ClientConfig config)
		{
			Contract.CheckArgumentNull("Konfiguration", config);
			Contract.CheckArgumentNull("Transferprotokoll", config.Protocol);
				
			ProtocolHandlerBase protocolHandler;
			// Https yields the working handler, and Osci one whose Send methods all throw
			// NotImplementedException. Any other value raises ArgumentException.
			switch (config.Protocol) 
			{
				case TransferProtocol.Https:
					protocolHandler = new HttpsProtocolHandler(config);
                    break;
				case TransferProtocol.Osci:
					protocolHandler = new OsciProtocolHandler(config);
                    break;
				default :
					throw new System.ArgumentException("Der angegebene Transferprotokoll ist ungültig", "Transferprotokoll");
			}
			return protocolHandler;
		}
	}
}
