/*
 * Carries one client stage and its text to the listeners of ProtocolHandlerBase.StatusChanged.
 */
namespace De.Elranix.Core.Connect
{
    /// <summary>
    /// Statusinformation des Clients
    /// </summary>
    public class ClientStatusInfo
    {
        private ClientStatus status;
        private string message;

        /// <param name="status">aktueller Status</param>
        /// <param name="message">Beschreibung des Status</param>
        public ClientStatusInfo(ClientStatus status, string message)
        {
            this.status = status;
            this.message = message;
        }

        /// <returns>aktueller Status</returns>
        public ClientStatus Status
        {
            get
            {
                return status;
            }
        }

        /// <returns>Beschreibung des Status</returns>
        public string Message
        {
            get
            {
                return message;
            }
        }
    }
}
