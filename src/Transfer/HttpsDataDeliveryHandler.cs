/*
 * Builds the data-delivery request. The document content is encoded as UTF-8 and attached as a
 * file part, compressed as the configuration says. The server's reply is wrapped in a
 * ResponseToDataDelivery.
 */
using System;
using System.Net;
using System.Text;

using De.Elranix.Core.Connect.Util;

namespace De.Elranix.Core.Connect.Transfer
{
	/// <summary>
	/// HttpsRequestHandler für DataDelivery Objekte
	/// </summary>
	/// <revision $Rev$ </revision>
	public class HttpsDataDeliveryHandler : HttpsRequestHandler 
	{
		private static ClientLogger log = new ClientLogger("HttpsDataDeliveryHandler");

		private DataDelivery request;
	
		/// <param name="request">DataDelivery-Objekt</param>
		/// <param name="config">Konfiguration</param>
		public HttpsDataDeliveryHandler(DataDelivery request, ClientConfig config) : base(config) 
		{
			this.request = request;
		}

		/// <returns>Aktion der Anfrage</returns>	
		public override string Action
		{
			get {
				return HttpsTransferConstants.ACTION_DATA_DELIVERY;
			}
		}

		/// <summary>Datenteil anlegen und zum HttpMethod-Objekt hinzufügen</summary>
		/// <param name="method">HttpMethod-Objekt</param>
		public override void AddParts(HttpMethod method) 
		{
            // GetContent is read at the moment the parts are built. The encoded bytes pass through
            // FilePart, which may compress them.
            method.AddPart(new FilePart(HttpsTransferConstants.PARAM_DATA, HttpsTransferConstants.PARAM_DATA_FILE, 
                Encoding.UTF8.GetBytes(request.Data.GetContent()), this.Config.Compression));
		}
	
		/// <summary>HTTP-Antwort auslesen</summary>
		/// <param name="webResponse">WebResponse-Objekt</param>
        /// <returns>ResponseToDataDelivery-Objekt</returns>
		public override Response GetResponse(WebResponse webResponse) 
		{
            ResponseToDataDelivery result;
			ResponseStatus status = GetResponseStatus(webResponse);
			string content = GetResponseContent(webResponse);
			// The whole body is logged at trace level before the status decides where it goes.
			log.Trace("Zurueckgelieferter Inhalt: " + content);
			// On OK the body is passed as the third argument, with null as the second. Otherwise
			// the body goes into the second argument and the third stays null.
			if (status == ResponseStatus.OK)
			{
				result = new ResponseToDataDelivery(status, null, content);
			}
			else 
			{
				result = new ResponseToDataDelivery(status, content, null);
			}
			return result;
		}		
	}
}
