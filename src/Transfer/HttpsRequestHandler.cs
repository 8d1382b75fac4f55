/*
 * Base for the per-request handlers. Each subclass names its action, adds its own parts to the
 * HttpMethod and converts the reply. It uses the shared helpers here to read the X-Status header
 * and the body text.
 */
using System;
using System.Net;
using System.IO;

using De.Elranix.Core.Connect.Util;

namespace De.Elranix.Core.Connect.Transfer
{
	/// <summary>
	/// Basisklasse für die Request-Behandlung
	/// </summary>
	/// <revision $Rev$ </revision>
	public abstract class HttpsRequestHandler 
	{
		private static ClientLogger log = new ClientLogger("HttpsRequestHandler");
	
		private ClientConfig config;
		
		/// <returns>Aktion (Datenversand, Protokoll- oder Erhebungsdefinitionsabfrage)</returns>
		public abstract string Action
		{
			get;
		}

		/// <param name="config">Konfiguration</param>
		public HttpsRequestHandler(ClientConfig config) : base() 
		{
			this.config = config;
		}
	
		/// <returns>Konfiguration</returns>
		public ClientConfig Config 
		{
			get {
				return config;
			}
		}
		
		/// <summary>Teile anlegen und zum HttpMethod-Objekt hinzufügen</summary>
		/// <param name="httpMethod">HttpMethod-Objekt</param>
		public abstract void AddParts(HttpMethod httpMethod);
		
		/// <summary>HTTP-Antwort auslesen</summary>
		/// <param name="webResponse">WebResponse-Objekt</param>
		public abstract Response GetResponse(WebResponse webResponse);

		/// <param name="webResponse">WebResponse-Objekt</param>
		/// <returns>Statuscode</returns>
		protected ResponseStatus GetResponseStatus(WebResponse webResponse) 
		{
			// Stays Unknown when the header is missing or holds a number that no enum member
			// defines.
			ResponseStatus responseStatus = ResponseStatus.Unknown;
			string statusText = webResponse.Headers.Get(HttpsTransferConstants.RESPONSE_STATUS);
			if (statusText != null) 
			{
				// A non-numeric header makes Convert.ToInt32 throw a FormatException, which is not
				// caught here.
				int value = Convert.ToInt32(statusText);
				if (Enum.IsDefined(typeof(ResponseStatus), value)) 
				{
					responseStatus = (ResponseStatus)value;
					log.Info("Antwort vom Server: " + responseStatus);
				} else {
					log.Info("Antwort vom Server enthält einen unbekannten Statuscode: " + value);
				}
			}
			else 
			{
				log.Info("Antwort vom Server enthält keinen Statuscode");
			}
			return responseStatus;
		}

		/// <param name="webResponse">WebResponse-Objekt</param>
		/// <returns>Ergebnis als String</returns>
		protected string GetResponseContent(WebResponse webResponse) 
		{
			string result = null;
			// The reader decodes UTF-8, with byte-order-mark detection, and closes the response
			// stream when disposed, so the body can be read only once per response.
			using(StreamReader r = new StreamReader(webResponse.GetResponseStream()))
			{
				result = r.ReadToEnd();
			}
			return result;
		}
	}
}
