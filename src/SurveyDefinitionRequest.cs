/*
 * A request for a survey definition (DatML/SDF); the constructor checks the fields, so an
 * incomplete request throws before anything is sent.
 */
using De.Elranix.Core.Connect.Util;

namespace De.Elranix.Core.Connect
{
    /// <summary>
    /// Anfrage einer Erhebungsdefinition
    /// </summary>
    public class SurveyDefinitionRequest
    {
        private string surveyID;
        private string referencePeriod;
        private string collector;
        private string datMLSDFVersion;

        /// <param name="surveyID">Erhebungs-ID</param>
        /// <param name="referencePeriod">Berichtszeitraum</param>
        /// <param name="collector">Berichtsempfänger</param>
        /// <param name="datMLSDFVersion">DatML/SDF-Version oder null</param>
        public SurveyDefinitionRequest(string surveyID, string referencePeriod, string collector, string datMLSDFVersion)
        {
            Contract.CheckSurveyID(surveyID);
            Contract.CheckReferencePeriod(referencePeriod);
            Contract.CheckCollector(collector);
            Contract.CheckDatMLSDFVersion(datMLSDFVersion);

            this.surveyID = surveyID;
            this.referencePeriod = referencePeriod;
            this.collector = collector;
            this.datMLSDFVersion = datMLSDFVersion;
        }

        /// <returns>Erhebungs-ID</returns>
        public string SurveyID
        {
            get
            {
                return surveyID;
            }
        }

        /// <returns>Berichtszeitraum</returns>
        public string ReferencePeriod
        {
            get
            {
                return referencePeriod;
            }
        }

        /// <returns>Berichtsempfänger</returns>
        public string Collector
        {
            get
            {
                return collector;
            }
        }

        /// <returns>DatML/SDF-Version oder null</returns>
        public string DatMLSDFVersion
        {
            get
            {
                return datMLSDFVersion;
            }
        }
    }
}
