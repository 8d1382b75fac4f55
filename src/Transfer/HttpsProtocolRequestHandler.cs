/*
 * Asks the server for a protocol document. The entry stamp and, when set, the DatML/RES version
 * are sent as form fields, and an OK reply is parsed into a DatMLResDocument.
 */
using System;
using System.Net;

using De.Elranix.Core.Connect.Document;
using De.Elranix.Core.Connect.Util;

namespace De.Elranix.Core.Connect.Transfer
{
	/// <summary>
	/// HttpsRequestHandler für ProtocolRequest Objekte
	/// </summary>
	/// <revision $Rev$ </revision>
	public class HttpsProtocolRequestHandler : HttpsRequestHandler 
	{
		private static ClientLogger log = new ClientLogger("HttpsProtocolRequestHandler");

		private ProtocolRequest request;
	
		/// <param name="request">ProtocolRequest-Objekt</param>
		/// <param name="config">Konfiguration</param>
		public HttpsProtocolRequestHandler(ProtocolRequest request, ClientConfig config) : base(config) 
		{
			this.request = request;
		}

		/// <returns>Aktion der Anfrage</returns>	
		public override string Action
		{
			get {
				return HttpsTransferConstants.ACTION_PROTOCOL_REQUEST;
			}
		}

		/// <summary>Protokollkennung und DatML/DatRes-Version als Parameterteile anlegen und zum HttpMethod-Objekt hinzufügen</summary>
		/// <param name="method">HttpMethod-Objekt</param>
		public override void AddParts(HttpMethod method) 
		{
		    log.Trace(HttpsTransferConstants.PARAM_PROTOCOL_ID + "=" + request.EntryStamp);
			// The entry stamp is always added and goes through ParameterPart's
			// CheckArgumentNullOrEmpty.
			method.AddPart(new ParameterPart(HttpsTransferConstants.PARAM_PROTOCOL_ID, request.EntryStamp));

			// The version is optional and skipped when null or empty, so such a value never
			// reaches ParameterPart's check.
			if (request.DatMLRESVersion != null && request.DatMLRESVersion.Length > 0)
			{
                log.Trace(HttpsTransferConstants.PARAM_DATML_RES_VERSION + "=" + request.DatMLRESVersion);
				method.AddPart(new ParameterPart(HttpsTransferConstants.PARAM_DATML_RES_VERSION, request.DatMLRESVersion));
			}
		}
	
		/// <summary>HTTP-Antwort auslesen</summary>
		/// <param name="webResponse">WebResponse-Objekt</param>
        /// <returns>ResponseToProtocolRequest-Objekt</returns>
		public override Response GetResponse(WebResponse webResponse) 
		{
            ResponseToProtocolRequest result;
			ResponseStatus status = GetResponseStatus(webResponse);
			string content = GetResponseContent(webResponse);
			// The body is parsed only on OK. Any other status keeps the raw text as the second
			// argument and leaves the document null.
			if (status == ResponseStatus.OK)
			{
				DatMLResDocument document = new DatMLResDocument();
				document.SetContent(content);
				result = new ResponseToProtocolRequest(status, null, document);
			}
			else 
			{
				result = new ResponseToProtocolRequest(status, content, null);
			}
			return result;
		}		
	}
}
