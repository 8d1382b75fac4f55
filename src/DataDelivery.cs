/*
 * A data delivery: the DatML/RAW document that HttpsDataDeliveryHandler sends as the file part.
 */
using De.Elranix.Core.Connect.Document;

namespace De.Elranix.Core.Connect
{
    /// <summary>
    /// Anfrage zum Datenversand
    /// </summary>
    public class DataDelivery
    {
        private DatMLRawDocument data;

        /// <param name="data">zu versendendes DatML/RAW-Dokument</param>
        public DataDelivery(DatMLRawDocument data)
        {
            this.data = data;
        }

        /// <returns>zu versendendes DatML/RAW-Dokument</returns>
        public DatMLRawDocument Data
        {
            get
            {
                return data;
            }
        }
    }
}
