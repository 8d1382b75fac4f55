/*
 * What the server answered: the status from the X-Status header and, unless it is OK, the body
 * as the error text.
 */
namespace De.Elranix.Core.Connect
{
    /// <summary>
    /// Basisklasse der Serverantworten
    /// </summary>
    public class Response
    {
        private ResponseStatus status;
        private string error;

        /// <param name="status">Status der Antwort</param>
        /// <param name="error">Fehlertext oder null</param>
        public Response(ResponseStatus status, string error)
        {
            this.status = status;
            this.error = error;
        }

        /// <returns>Status der Antwort</returns>
        public ResponseStatus Status
        {
            get
            {
                return status;
            }
        }

        /// <returns>Fehlertext oder null</returns>
        public string Error
        {
            get
            {
                return error;
            }
        }
    }
}
