using De.Elranix.Core.Connect.Util;

namespace De.Elranix.Core.Connect.Transfer
{
	/// <summary>
	/// Basisklasse für die Protokollsteuerung
	/// </summary>
	/// <revision $Rev$ </revision>
	public abstract class ProtocolHandlerBase
	{
		/// <summary>
		/// Raised synchronously on the sending thread; a handler that throws aborts the transfer in
		/// progress.
		/// </summary>
		public event ClientStatusHandler StatusChanged;
		private ClientConfig config;
		private TransferProtocol protocol;
		
		/// <param name="config">Konfiguration</param>
		/// <param name="protocol">Transferprotokoll</param>
		public ProtocolHandlerBase(ClientConfig config, TransferProtocol protocol) 
		{
			// Both must be non-null, so subclasses may use Config and Protocol without checks.
			Contract.CheckArgumentNull("Konfiguration", config);
			Contract.CheckArgumentNull("Transferprotokoll", protocol);
			
			this.config = config;
			this.protocol = protocol;
		}

		/// <returns>Konfiguration</returns>
		public ClientConfig Config 
		{
			get {
				return config;
			}
		}
		
		/// <returns>Transferprotokoll</returns>
		public TransferProtocol Protocol 
		{
			get {
				return protocol;
			}
		}
		
		/// <summary>Daten versenden</summary>
		/// <param name="authenticator">Benutzername und Passwort</param>
		/// <param name="request">DataDelivery-Objekt</param>
		/// <param name="address">Serveradresse</param>
		/// <returns>DataDelivery-Antwort</returns>
		public abstract ResponseToDataDelivery Send(ClientAuthenticator authenticator, DataDelivery request, ServerAddress address);
		
		/// <summary>Protokoll abfragen</summary>
		/// <param name="authenticator">Benutzername und Passwort</param>
		/// <param name="request">ProtocolRequest-Objekt</param>
		/// <param name="address">Serveradresse</param>
		/// <returns>ProtocolRequest-Antwort</returns>
		public abstract ResponseToProtocolRequest Send(ClientAuthenticator authenticator, ProtocolRequest request, ServerAddress address);
	
		/// <summary>Erhebungsdefinition abfragen</summary>
		/// <param name="authenticator">Benutzername und Passwort</param>
		/// <param name="request">SurveyDefinitionRequest-Objekt</param>
		/// <param name="address">Serveradresse</param>
		/// <returns>SurveyDefinitionRequest-Antwort</returns>
		public abstract ResponseToSurveyDefinitionRequest Send(ClientAuthenticator authenticator, SurveyDefinitionRequest request, ServerAddress address);
		
		/// <summary>
		/// Listeners receive the handler that changed status, so one listener can serve several
		/// handlers.
		/// </summary>
		public delegate void ClientStatusHandler(ProtocolHandlerBase sender, ClientStatusInfo statusInfo);
	
		/// <param name="sender">Absender</param>
		/// <param name="statusInfo">aktueller Status</param>
		protected void FireStatusChanged(ProtocolHandlerBase sender, ClientStatusInfo statusInfo)
		{
			// Copied to a local first so a listener that unsubscribes between the null check and
			// the call cannot cause a null invocation.
			ClientStatusHandler handler = StatusChanged;
			if (handler != null)
			{
				handler(sender, statusInfo);
			}
		}
	}
}
