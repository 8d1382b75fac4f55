/*
 * A request for the processing protocol (DatML/RES) of a delivery; the constructor checks the
 * fields, so an incomplete request throws before anything is sent.
 */
using De.Elranix.Core.Connect.Util;

namespace De.Elranix.Core.Connect
{
    /// <summary>
    /// Anfrage eines Verarbeitungsprotokolls
    /// </summary>
    public class ProtocolRequest
    {
        private string entryStamp;
        private string datMLRESVersion;

        /// <param name="entryStamp">Eingangsstempel der Lieferung</param>
        /// <param name="datMLRESVersion">DatML/RES-Version oder null</param>
        public ProtocolRequest(string entryStamp, string datMLRESVersion)
        {
            Contract.CheckEntryStamp(entryStamp);
            Contract.CheckDatMLRESVersion(datMLRESVersion);

            this.entryStamp = entryStamp;
            this.datMLRESVersion = datMLRESVersion;
        }

        /// <returns>Eingangsstempel der Lieferung</returns>
        public string EntryStamp
        {
            get
            {
                return entryStamp;
            }
        }

        /// <returns>DatML/RES-Version oder null</returns>
        public string DatMLRESVersion
        {
            get
            {
                return datMLRESVersion;
            }
        }
    }
}
