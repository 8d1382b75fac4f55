/*
 * The answer to a data delivery; on OK its content is the body the server sent back.
 */
namespace De.Elranix.Core.Connect
{
    /// <summary>
    /// Antwort auf einen Datenversand
    /// </summary>
    public class ResponseToDataDelivery : Response
    {
        private string content;

        /// <param name="status">Status der Antwort</param>
        /// <param name="error">Fehlertext oder null</param>
        /// <param name="content">Inhalt der Antwort oder null</param>
        public ResponseToDataDelivery(ResponseStatus status, string error, string content) : base(status, error)
        {
            this.content = content;
        }

        /// <returns>Inhalt der Antwort oder null</returns>
        public string Content
        {
            get
            {
                return content;
            }
        }
    }
}
