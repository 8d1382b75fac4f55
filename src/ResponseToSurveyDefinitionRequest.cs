/*
 * The answer to a survey definition request; on OK it holds the DatML/SDF document.
 */
using De.Elranix.Core.Connect.Document;

namespace De.Elranix.Core.Connect
{
    /// <summary>
    /// Antwort auf eine Anfrage einer Erhebungsdefinition
    /// </summary>
    public class ResponseToSurveyDefinitionRequest : Response
    {
        private DatMLSdfDocument document;

        /// <param name="status">Status der Antwort</param>
        /// <param name="error">Fehlertext oder null</param>
        /// <param name="document">DatML/SDF-Dokument oder null</param>
        public ResponseToSurveyDefinitionRequest(ResponseStatus status, string error, DatMLSdfDocument document) : base(status, error)
        {
            this.document = document;
        }

        /// <returns>DatML/SDF-Dokument oder null</returns>
        public DatMLSdfDocument Document
        {
            get
            {
                return document;
            }
        }
    }
}
