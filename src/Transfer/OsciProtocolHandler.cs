using System;

using De.Elranix.Core.Connect.Util;

namespace De.Elranix.Core.Connect.Transfer
{
	/// <summary>
	/// Protokollsteuerung für das OSCI-Protokoll
	/// </summary>
	/// <revision $Rev$ </revision>
	public class OsciProtocolHandler : ProtocolHandlerBase
	{
		/// <summary>
		/// Can be created through the factory, but every Send throws NotImplementedException.
		/// </summary>
		public OsciProtocolHandler(ClientConfig config) : base(config, TransferProtocol.Osci)
		{}
	
		/// <summary>Daten versenden</summary>
		/// <param name="authenticator">Benutzername und Passwort</param>
		/// <param name="req">DataDelivery-Objekt</param>
		/// <param name="address">Serveradresse</param>
		/// <returns>DataDelivery-Antwort</returns>
		public override ResponseToDataDelivery Send(ClientAuthenticator authenticator, DataDelivery req, ServerAddress address)
		{
			// Callers must be ready for NotImplementedException when the OSCI protocol is
			// configured.
			throw new NotImplementedException("Das OSCI-Protokoll wird zur Zeit noch nicht unterstützt.");
		}
		
		/// <summary>Protokoll abfragen</summary>
		/// <param name="authenticator">Benutzername und Passwort</param>
		/// <param name="req">ProtocolRequest-Objekt</param>
		/// <param name="address">Serveradresse</param>
		/// <returns>ProtocolRequest-Antwort</returns>
		public override ResponseToProtocolRequest Send(ClientAuthenticator authenticator, ProtocolRequest req, ServerAddress address)
		{
			throw new NotImplementedException("Das OSCI-Protokoll wird zur Zeit noch nicht unterstützt.");
		}

		/// <summary>Erhebungsdefinition abfragen</summary>
		/// <param name="authenticator">Benutzername und Passwort</param>
		/// <param name="req">SurveyDefinitionRequest-Objekt</param>
		/// <param name="address">Serveradresse</param>
		/// <returns>SurveyDefinitionRequest-Antwort</returns>
        public override ResponseToSurveyDefinitionRequest Send(ClientAuthenticator authenticator, SurveyDefinitionRequest req, ServerAddress address)
		{
			throw new NotImplementedException("Das OSCI-Protokoll wird zur Zeit noch nicht unterstützt.");
		}
	}
}
