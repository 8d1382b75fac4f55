/*
 * Requests a survey definition. Survey ID, reference period and collector are sent as form fields,
 * plus the DatML/SDF version when set, and an OK reply is parsed into a DatMLSdfDocument. Each
 * value is logged at trace level before its part is added.
 */
using System;
using System.Net;

using De.Elranix.Core.Connect.Document;
using De.Elranix.Core.Connect.Util;

namespace De.Elranix.Core.Connect.Transfer
{
	/// <summary>
	/// HttpsRequestHandler für SurveyDefinitionRequest Objekte
	/// </summary>
	/// <revision $Rev$ </revision>
	public class HttpsSurveyDefinitionRequestHandler : HttpsRequestHandler 
	{
		private static ClientLogger log = new ClientLogger("HttpsSurveyDefinitionRequestHandler");

        private SurveyDefinitionRequest request;
	
        /// <param name="request">SurveyDefinitionRequest-Objekt</param>
        /// <param name="config">Konfiguration</param>
        public HttpsSurveyDefinitionRequestHandler(SurveyDefinitionRequest request, ClientConfig config) : base(config) 
		{
			this.request = request;
		}

		/// <returns>Aktion der Anfrage</returns>	
		public override string Action
		{
			get {
                return HttpsTransferConstants.ACTION_SURVEY_REQUEST;
            }
		}

		/// <summary>Erhebungskennung, Berichtszeitraum, Berichtsempfänger und DatML/SDF-Version als Parameterteile anlegen und zum HttpMethod-Objekt hinzufügen</summary>
		/// <param name="method">HttpMethod-Objekt</param>
		public override void AddParts(HttpMethod method) 
		{
            log.Trace(HttpsTransferConstants.PARAM_SURVEY_ID + "=" + request.SurveyID);
            // Survey ID, reference period and collector are added unconditionally, so each one
            // goes through ParameterPart's CheckArgumentNullOrEmpty.
            method.AddPart(new ParameterPart(HttpsTransferConstants.PARAM_SURVEY_ID, request.SurveyID));
            
            log.Trace(HttpsTransferConstants.PARAM_REFERENCE_PERIOD + "=" + request.ReferencePeriod);
            method.AddPart(new ParameterPart(HttpsTransferConstants.PARAM_REFERENCE_PERIOD, request.ReferencePeriod));
            log.Trace(HttpsTransferConstants.PARAM_COLLECTOR + "=" + request.Collector);
            method.AddPart(new ParameterPart(HttpsTransferConstants.PARAM_COLLECTOR, request.Collector));

			// Only the version is optional; a null or empty version leaves the field out of the
			// body.
			if (request.DatMLSDFVersion != null && request.DatMLSDFVersion.Length > 0)
			{
                log.Trace(HttpsTransferConstants.PARAM_DATML_SDF_VERSION + "=" + request.DatMLSDFVersion);
                method.AddPart(new ParameterPart(HttpsTransferConstants.PARAM_DATML_SDF_VERSION, request.DatMLSDFVersion));
			}
		}
	
		/// <summary>HTTP-Antwort auslesen</summary>
		/// <param name="webResponse">WebResponse-Objekt</param>
        /// <returns>ResponseToSurveyDefinitionRequest-Objekt</returns>
		public override Response GetResponse(WebResponse webResponse) 
		{
            ResponseToSurveyDefinitionRequest result;
			ResponseStatus status = GetResponseStatus(webResponse);
			string content = GetResponseContent(webResponse);
			// On OK the body becomes the document. Otherwise it is kept as raw text in the second
			// argument, with a null document.
			if (status == ResponseStatus.OK)
			{
				DatMLSdfDocument document = new DatMLSdfDocument();
				document.SetContent(content);
				result = new ResponseToSurveyDefinitionRequest(status, null, document);
			}
			else 
			{
				result = new ResponseToSurveyDefinitionRequest(status, content, null);
			}
			return result;
		}		
	}
}
