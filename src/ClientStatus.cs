/*
 * Names four client stages, from the completeness check to closing the connection.
 */
namespace De.Elranix.Core.Connect
{
    public enum ClientStatus
    {
        VerifyCompleteness,
        EstablishConnection,
        Send,
        ClosingConnection
    }
}
