/*
 * The answer to a protocol request; on OK it holds the DatML/RES document.
 */
using De.Elranix.Core.Connect.Document;

namespace De.Elranix.Core.Connect
{
    /// <summary>
    /// Antwort auf eine Protokollanfrage
    /// </summary>
    public class ResponseToProtocolRequest : Response
    {
        private DatMLResDocument document;

        /// <param name="status">Status der Antwort</param>
        /// <param name="error">Fehlertext oder null</param>
        /// <param name="document">DatML/RES-Dokument oder null</param>
        public ResponseToProtocolRequest(ResponseStatus status, string error, DatMLResDocument document) : base(status, error)
        {
            this.document = document;
        }

        /// <returns>DatML/RES-Dokument oder null</returns>
        public DatMLResDocument Document
        {
            get
            {
                return document;
            }
        }
    }
}
