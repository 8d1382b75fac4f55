/*
 * Gives each server response outcome an explicit integer; casting an unnamed integer to this enum
 * does not throw, and Unknown holds -1.
 */
namespace De.Elranix.Core.Connect
{
    public enum ResponseStatus
    {
        OK = 0,
        BadRequest = 10,
        LoginError = 20,
        BadResponse = 30,
        FileRecieveError = 100,
        NoValidXML = 110,
        RESNotAvailable = 200,
        RESFormatError = 210,
        RESInvalidID = 220,
        RESDeleted = 230,
        SDFNotAvailable = 300,
        SDFFormatError = 310,
        SDFUptodate = 320,
        Unknown = -1
    }
}
