/*
 * Created on 27.05.2005
 *
 */
using System;

namespace De.Elranix.Core.Connect.Transfer
{
	/// <summary>
	/// Form field names and action values sent to the server; they must match what the server
	/// expects, so changing a string here changes the wire protocol for every request type.
	/// </summary>
	public class HttpsTransferConstants
	{
		/**
		 * User name parameter 
		 */		
		public const string PARAM_USERNAME = "kennung";
		
		/**
		 * Password parameter
		 */		
		public const string PARAM_PASSWORD = "passwort";
		
		/**
		 * Action parameter
		 */
		public const string PARAM_ACTION = "aktion";
	
		/**
		 * Parameter value of action for data delivery
		 */
		public const string ACTION_DATA_DELIVERY = "daten_senden";
		
		/**
		 * Parameter value of action for protocol request
		 */
		public const string ACTION_PROTOCOL_REQUEST = "protokoll_holen";
	
		/**
		 * Parameter value of action for survey request
		 */
		public const string ACTION_SURVEY_REQUEST = "erhebung_holen";
	
		/**
		 * Data parameter
		 */		
		public const string PARAM_DATA = "daten";
	
		/**
		 * File name of the data parameter
		 */		
		public const string PARAM_DATA_FILE = "connect-datmlraw.xml";
	
		/**
		 * Protocol identification parameter
		 */
		public const string PARAM_PROTOCOL_ID = "protokoll_id";
	
		/**
		 * DatML/Res version parameter
		 */
		public const string PARAM_DATML_RES_VERSION = "datml_res_version";
	
		/**
		 * Survey identification parameter
		 */
		public const string PARAM_SURVEY_ID = "erhebung_id";
	
		/**
		 * Reference period paramter
		 */
		public const string PARAM_REFERENCE_PERIOD = "berichtszeitraum";
		
		/**
		 * Collector parameter
		 */
		public const string PARAM_COLLECTOR = "berichtsempfaenger";
		
		/**
		 * Resource identification parameter
		 */
		public const string PARAM_RESOURCE_ID = "ressource_id";
		
		/**
		 * DatML/SDF version parameter
		 */		
		public const string PARAM_DATML_SDF_VERSION = "datml_sdf_version";
	
		/**
		 * HTTP header parameter for status information
		 */
		public const string RESPONSE_STATUS = "X-Status";
	}
}
