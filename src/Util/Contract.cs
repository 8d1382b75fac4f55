/*
 * Guards method arguments and report-request fields: each static check tests one value and, if it
 * fails, writes an Info entry to the shared logger and then throws. The generic checks throw the
 * standard argument exceptions with the parameter name. The field checks throw
 * IncompleteRequestException, and where a value is present the message quotes it. Only the logger
 * is shared, so the checks are independent, can be called in any order, and the first failure ends
 * the caller's validation.
 */
using System;
using System.Text.RegularExpressions;

namespace De.Elranix.Core.Connect.Util
{
    public class Contract
    {

        /// <summary>
        /// One logger for all checks; every failure is written here before the exception leaves the
        /// method.
        /// </summary>
        private static ClientLogger log = new ClientLogger("Contract");

        /**
       * Allgemeine Vorbedingung.
       * @param condition boolsche Bedingung
       * @param paramName der Name des Parameters
       * @param paramDefinition die Definition des Parameters
       */
        public static void CheckArgument(bool condition, string paramName, string paramDefinition)
        {
            // The caller passes an already evaluated condition, so any rule fits here; false
            // throws ArgumentException with paramDefinition appended to the message and paramName
            // as its parameter name.
            if (!condition)
            {
                log.Info(paramName + " nicht gültig.");
                throw new ArgumentException("Der angegebene Parameter ist ungültig: " + paramDefinition, paramName);
            }
        }

        /**
       * Allgemeine Vorbedingung.
       * 
       * @param paramValue zu pr&uuml;fender Parameterwert
       * @param paramName  Name des Parameters
       */
        public static void CheckArgumentNull(string paramName, object paramValue)
        {
            // Unlike the other generic checks, the name comes first and the value second; only
            // null fails, so an empty string or zero passes.
            if (paramValue == null)
            {
                log.Info(paramName + " nicht angegeben.");
                throw new ArgumentNullException(paramName, "Der erforderlicher Parameter wurde nicht angegeben.");
            }
        }

        /**
       * Allgemeine Vorbedingung.
       * 
       * @param paramValue zu pr&uuml;fender Parameterwert
       * @param paramName  Name des Parameters
       */
        public static void CheckArgumentNullOrEmpty(string paramName, string paramValue)
        {
            // An empty string is treated like null and also raises ArgumentNullException rather
            // than ArgumentException, so callers catching by type see one exception for both
            // cases.
            if (paramValue == null || paramValue.Length == 0)
            {
                log.Info(paramName + " nicht angegeben.");
                throw new ArgumentNullException(paramName, "Der erforderlicher Parameter wurde nicht angegeben.");
            }
        }

        /**
       * Allgemeine Vorbedingung.
       * @param rangeCondition boolsche Bedingung
       * @param paramName der Name des Parameters
       * @param paramDefinition die Definition des Parameters
       */
        public static void CheckArgumentOutOfRange(bool rangeCondition, string paramName, string paramDefinition)
        {
            // Same pattern as CheckArgument, but raises ArgumentOutOfRangeException, whose message
            // carries the allowed range text from paramDefinition.
            if (!rangeCondition)
            {
                log.Info(paramName + " nicht im definiertem Bereich.");
                throw new ArgumentOutOfRangeException(paramName, "Der angegebene Parameter liegt nicht im definiertem Bereich: " + paramDefinition);
            }
        }

        /**
       * Vorbedingung des Eingangsstempels.
       * 
       * @param entryStamp der Eingangsstempel
       */
        public static void CheckEntryStamp(string entryStamp)
        {
            // The entry stamp is required; null or empty throws, while any other text passes
            // without a format check.
            if (entryStamp == null || entryStamp.Length == 0)
            {
                log.Info("Eingangsstempel nicht angegeben.");
                throw new IncompleteRequestException("Der Eingangsstempel wurde nicht angegeben.");
            }
        }

        /**
       * Vorbedingung der DatML/RES-Version. 
       *  
       * @param datMLRESVersion die Version
       */
        public static void CheckDatMLRESVersion(string datMLRESVersion)
        {
            // The version is optional: null or empty returns without a check. Otherwise it must be
            // one or two digits, a dot and one digit, so "1.0" and "12.3" pass while "1.10",
            // "123.4" and "1" throw.
            if (datMLRESVersion != null && datMLRESVersion.Length > 0)
            {
                Regex pattern = new Regex("^\\d?\\d\\.\\d$");
                if (!pattern.IsMatch(datMLRESVersion))
                {
                    log.Info("DatML/RES-Version nicht gültig.");
                    throw new IncompleteRequestException("Die DatML/RES-Versionsangabe (" + datMLRESVersion + ") ist ungültig.");
                }
            }
        }

        /**
       * Vorbedingung der Erhebungs-ID.
       *  
       * @param surveyID die ID
       */
        public static void CheckSurveyID(string surveyID)
        {
            // Required and at most 32 characters: a 33-character ID throws just as a missing one
            // does. Length counts UTF-16 characters, not bytes.
            if (surveyID == null || surveyID.Length == 0)
            {
                log.Info("Erhebungs-ID nicht angegeben.");
                throw new IncompleteRequestException("Die Erhebungs-ID wurde nicht angegeben.");
            }
            else if (surveyID.Length > 32)
            {
                log.Info("Erhebungs-ID nicht gültig.");
                throw new IncompleteRequestException("Die  Erhebungs-ID (" + surveyID + ") ist ungültig.");
            }
        }

        /**
       * Vorbedingung des Berichtszeitraums.
       * 
       * @param referencePeriod der Berichtszeitraum
       */
        public static void CheckReferencePeriod(string referencePeriod)
        {
            // Same rule as the survey ID: required, 1 to 32 characters, with no check of the
            // content.
            if (referencePeriod == null || referencePeriod.Length == 0)
            {
                log.Info("Berichtszeitraum nicht angegeben.");
                throw new IncompleteRequestException("Der Berichtszeitraum wurde nicht angegeben.");
            }
            else if (referencePeriod.Length > 32)
            {
                log.Info("Berichtszeitraum nicht gültig.");
                throw new IncompleteRequestException("Der Berichtszeitraum (" + referencePeriod + ") ist ungültig.");
            }
        }

        /**
       * Vorbedingung des Berichtsemp&uuml;ngers.
       * 
       * @param collector der Berichtsempf&auml;nger
       */
        public static void CheckCollector(string collector)
        {
            // Accepts one or two characters only: "1" and "12" pass, "123" throws. The content
            // isn't checked, so any two characters are accepted.
            if (collector == null || collector.Length == 0)
            {
                log.Info("Berichtsempfänger nicht angegeben.");
                throw new IncompleteRequestException("Der Berichtsempfänger wurde nicht angegeben.");
            }
            else if (collector.Length > 2)
            {
                log.Info("Berichtsempfänger nicht gültig.");
                throw new IncompleteRequestException("Der Berichtsempfänger (" + collector + ") ist ungültig.");
            }
        }

        /**
       * Vorbedingung der Resource-ID. 
       *  
       * @param resourceID die ID
       */
        public static void CheckResourceID(string resourceID)
        {
            // Optional, unlike the other IDs: null or empty passes, and only a value longer than
            // 32 characters throws.
            if (resourceID != null && resourceID.Length > 32)
            {
                log.Info("Resource-ID nicht gültig.");
                throw new IncompleteRequestException("Die Resource-ID (" + resourceID + ") ist ungültig.");
            }
        }

        /**
       * Vorbedingung der DatML/SDF-Version. 
       *  
       * @param datMLSDFVersion die Version
       */
        public static void CheckDatMLSDFVersion(string datMLSDFVersion)
        {
            // Same optional rule and same pattern as CheckDatMLRESVersion, applied to the SDF
            // version; only the messages differ.
            if (datMLSDFVersion != null && datMLSDFVersion.Length > 0)
            {
                Regex pattern = new Regex("^\\d?\\d\\.\\d$");
                if ( !pattern.IsMatch(datMLSDFVersion))
                {
                    log.Info("DatML/SDF-Version nicht gültig.");
                    throw new IncompleteRequestException("Die DatML/SDF-Versionsangabe (" + datMLSDFVersion + ") ist ungültig.");
                }
            }
        }
    }

}
