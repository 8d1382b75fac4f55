/*
 * Carries out each request as one multipart POST over HTTPS. Each public Send wraps its request in
 * the matching handler. The private Send builds the body from user name, password and action plus
 * the handler's own parts, sets any proxy, and writes the body. It then lets the handler turn the
 * reply into a Response. Status events mark connecting, sending and closing.
 */
using System;
using System.Net;
using System.IO;

using De.Elranix.Core.Connect.Document;
using De.Elranix.Core.Connect.Util;

using AuthenticationMethod = De.Elranix.Core.Connect.Util.AuthenticationMethod;

namespace De.Elranix.Core.Connect.Transfer
{
	/// <summary>
	/// Protokollsteuerung für das HTTPS-Protokoll
	/// </summary>
	/// <revision $Rev$ </revision>
	public class HttpsProtocolHandler : ProtocolHandlerBase 
	{
		private static ClientLogger log = new ClientLogger("HttpsProtocolHandler");

		/// <param name="config">Konfiguration</param>
		public HttpsProtocolHandler(ClientConfig config) : base(config, TransferProtocol.Https) 
		{
		}
	
		/// <summary>Daten versenden</summary>
		/// <param name="authenticator">Benutzername und Passwort</param>
		/// <param name="request">DataDelivery-Objekt</param>
		/// <param name="address">Serveradresse</param>
		/// <returns>DataDelivery-Antwort</returns>
        public override ResponseToDataDelivery Send(ClientAuthenticator authenticator, DataDelivery request, ServerAddress address)
        {
            // The cast holds because HttpsDataDeliveryHandler.GetResponse creates a
            // ResponseToDataDelivery.
            return (ResponseToDataDelivery)Send(authenticator, new HttpsDataDeliveryHandler(request, Config), address);
		}
		
		/// <summary>Protokoll abfragen</summary>
		/// <param name="authenticator">Benutzername und Passwort</param>
		/// <param name="request">ProtocolRequest-Objekt</param>
		/// <param name="address">Serveradresse</param>
		/// <returns>ProtocolRequest-Antwort</returns>
		public override ResponseToProtocolRequest Send(ClientAuthenticator authenticator, ProtocolRequest request, ServerAddress address)
		{
		    return (ResponseToProtocolRequest)Send(authenticator, new HttpsProtocolRequestHandler(request, Config), address);
		}
	
		/// <summary>Erhebungsdefinition abfragen</summary>
		/// <param name="authenticator">Benutzername und Passwort</param>
		/// <param name="request">SurveyDefinitionRequest-Objekt</param>
		/// <param name="address">Serveradresse</param>
		/// <returns>SurveyDefinitionRequest-Antwort</returns>
		public override ResponseToSurveyDefinitionRequest Send(ClientAuthenticator authenticator, SurveyDefinitionRequest request, ServerAddress address)
		{
		    return (ResponseToSurveyDefinitionRequest)Send(authenticator, new HttpsSurveyDefinitionRequestHandler(request, Config), address);
		}
		
		/// <summary>Verarbeitung zentralisieren</summary>
		/// <param name="authenticator">Benutzername und Passwort</param>
		/// <param name="requestHandler">RequestHandler-Objekt</param>
		/// <param name="address">Serveradresse</param>
		/// <returns>Antwort</returns>
		private Response Send(ClientAuthenticator authenticator, HttpsRequestHandler requestHandler, ServerAddress address)
		{
			FireStatusChanged(this, new ClientStatusInfo(ClientStatus.EstablishConnection, "Vorbereiten und Aufbauen der Verbindung"));

			Response response = null;
		
			HttpMethod method = new HttpMethod();
			// Credentials and action always come first in the body, and each passes through
			// ParameterPart's CheckArgumentNullOrEmpty.
			method.AddPart(new ParameterPart(HttpsTransferConstants.PARAM_USERNAME, authenticator.UserName));
			method.AddPart(new ParameterPart(HttpsTransferConstants.PARAM_PASSWORD, authenticator.Password));
			method.AddPart(new ParameterPart(HttpsTransferConstants.PARAM_ACTION, requestHandler.Action));

			// Handler parts are added after the three common fields, so they follow them in the
			// body.
			requestHandler.AddParts(method);
			
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(address.GetUri(Protocol));
			// A proxy is used only when a host is configured, and credentials only when a proxy
			// user is also set. A missing proxy password becomes an empty string.
			if (Config.ProxyHost != null) 
			{
				webRequest.Proxy = new WebProxy(Config.ProxyHost, Config.ProxyPort);
				if (Config.ProxyUser != null) 
				{
					string proxyPassword = "";
					if (Config.ProxyPassword != null) 
					{
						proxyPassword = Config.ProxyPassword;
					}
					// NTLM only triggers a log message; the same NetworkCredential is built
					// whatever method is configured.
					if (Config.ProxyAuthMethod == AuthenticationMethod.Ntlm) 
					{
						log.Info("Zur Zeit wird nur die automatische Autentifizierungsmethode fuer den Zugriff auf den Proxy-Server verwendet.");
					}
					if (Config.ProxyDomain != null)
					{
						webRequest.Proxy.Credentials = new NetworkCredential(Config.ProxyUser, proxyPassword, Config.ProxyDomain);
					}
					else
					{
						webRequest.Proxy.Credentials = new NetworkCredential(Config.ProxyUser, proxyPassword);
					}
				}
			}
			// The boundary here must equal the one Http writes between parts.
			webRequest.ContentType = "multipart/form-data; boundary=" + Http.BoundaryString;
			webRequest.Method = "POST";
			// ContentLength must be set before GetRequestStream, and the bytes SendParts writes
			// have to match it exactly.
			webRequest.ContentLength = method.Length;
			
			FireStatusChanged(this, new ClientStatusInfo(ClientStatus.Send, "Senden der Anfrage an den Server"));

			// Disposing the request stream completes the body before the response is requested.
			using (Stream stream = webRequest.GetRequestStream())
			{
				method.SendParts(stream);
			}
			
			// HttpWebRequest.GetResponse throws a WebException for HTTP error statuses, so such
			// replies never reach the handler. The application outcome comes from the X-Status
			// header.
			WebResponse webResponse = webRequest.GetResponse();
			try
			{
				response = requestHandler.GetResponse(webResponse);
				FireStatusChanged(this, new ClientStatusInfo(ClientStatus.ClosingConnection, "Abbauen der Verbindung"));
			}
			finally
			{
				// Closes the response even when the handler throws. The closing status event is
				// raised only after a successful read.
				webResponse.Close();
			}

			return response;
		}
	}
}
