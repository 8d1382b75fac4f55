/*
 * Read-only user name and password that implementers provide; the interface says nothing about
 * where the values come from or when they are read.
 */
namespace De.Elranix.Core.Connect
{
    /**
 * Klasse eines Client-Authenizierers f&uuml;r OSCI-basierte Transfers.
 */
    public interface ClientAuthenticator
    {
        /**
       * Liefert den Benutzernamen des Authentifizierers.
       * 
       * @return der Benutzername
       */
        string UserName
        {
            get;
        }

        /**
       * Liefert das Passwort des Authentifizierers.
       * 
       * @return das Passwort
       */
        string Password
        {
            get;
        }
    }
}
