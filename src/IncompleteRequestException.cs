/*
 * Thrown by the field checks in Util/Contract.cs when a request field is missing or malformed.
 */
using System;

namespace De.Elranix.Core.Connect
{
    /// <summary>
    /// Ausnahme für eine unvollständige oder ungültige Anfrage
    /// </summary>
    public class IncompleteRequestException : Exception
    {
        /// <param name="message">Fehlermeldung</param>
        public IncompleteRequestException(string message) : base(message)
        {
        }
    }
}
