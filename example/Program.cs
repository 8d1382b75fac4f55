/*
 * The example program: runs each job of the library from the command line, with the settings of
 * App.config, against the server that serveraddress.properties in CLIENT_RES_DIR names.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;

using De.Elranix.Core.Connect.Document;
using De.Elranix.Core.Connect.Transfer;
using De.Elranix.Core.Connect.Util;

namespace De.Elranix.Core.Connect.Example
{
    /// <summary>
    /// Authentifizierer mit Benutzername und Passwort aus der Konfiguration
    /// </summary>
    public class ConfigAuthenticator : ClientAuthenticator
    {
        /// <summary>
        /// The name and password are fetched from this config each time the properties are read, so
        /// this class keeps no copies of them.
        /// </summary>
        private ClientConfig config;

        /// <param name="config">Konfiguration</param>
        public ConfigAuthenticator(ClientConfig config)
        {
            this.config = config;
        }

        /// <returns>der Benutzername</returns>
        public string UserName
        {
            get
            {
                return config.UserName;
            }
        }

        /// <returns>das Passwort</returns>
        public string Password
        {
            get
            {
                return config.Password;
            }
        }
    }

    /// <summary>
    /// Beispielprogramm: send DATEI | protocol EINGANGSSTEMPEL [RESVERSION] | survey ID ZEITRAUM EMPFAENGER [SDFVERSION]
    /// </summary>
    public class Program
    {
        /// <param name="args">Aktion und ihre Argumente</param>
        /// <returns>0 bei Erfolg, 1 bei einem Fehler, 2 bei falschem Aufruf</returns>
        public static int Main(string[] args)
        {
            // The settings come from the appSettings of App.config, and LogConfiguration writes
            // them to the log before any request is made.
            ClientConfig config = new ClientConfig(ConfigurationManager.AppSettings);
            config.LogConfiguration();
            ClientAuthenticator authenticator = new ConfigAuthenticator(config);
            // With no arguments, action is null and matches no branch below, so the call ends with
            // the usage text and exit code 2.
            string action = args.Length > 0 ? args[0] : null;
            try
            {
                // The handler is created inside the try, so an exception of a caught type thrown
                // while it is created also ends with exit code 1.
                ProtocolHandlerBase handler = ProtocolHandlerFactory.GetInstance().CreateProtocolHandler(config);
                // Each stage the handler reports is printed to standard output as "status:
                // message", mixed in with the result lines that Print writes later.
                handler.StatusChanged += (sender, statusInfo) => Console.WriteLine(statusInfo.Status + ": " + statusInfo.Message);
                // "send" needs exactly one file argument. A missing or unreadable file makes
                // ReadAllText throw an IOException, which the catch turns into exit code 1.
                if (action == "send" && args.Length == 2)
                {
                    DatMLRawDocument data = new DatMLRawDocument();
                    data.SetContent(File.ReadAllText(args[1]));
                    ResponseToDataDelivery response = handler.Send(authenticator, new DataDelivery(data), config.AddressPreselection);
                    Print(response, response.Content);
                }
                else if (action == "protocol" && (args.Length == 2 || args.Length == 3))
                {
                    // The constructor checks both fields. "protocol 4711" sends no version, while
                    // a malformed stamp or version throws IncompleteRequestException here, before
                    // anything is sent.
                    ProtocolRequest request = new ProtocolRequest(args[1], args.Length == 3 ? args[2] : null);
                    ResponseToProtocolRequest response = handler.Send(authenticator, request, config.AddressPreselection);
                    // Document can be null, for example when the status is not OK, so it is
                    // checked before GetContent is called.
                    Print(response, response.Document == null ? null : response.Document.GetContent());
                }
                else if (action == "survey" && (args.Length == 4 || args.Length == 5))
                {
                    // "survey E1 2026 01" gives a request without an SDF version, and a fifth
                    // argument is passed on as that version.
                    SurveyDefinitionRequest request = new SurveyDefinitionRequest(args[1], args[2], args[3], args.Length == 5 ? args[4] : null);
                    ResponseToSurveyDefinitionRequest response = handler.Send(authenticator, request, config.AddressPreselection);
                    Print(response, response.Document == null ? null : response.Document.GetContent());
                }
                else
                {
                    Console.Error.WriteLine("Aufruf: send DATEI | protocol EINGANGSSTEMPEL [RESVERSION] | survey ID ZEITRAUM EMPFAENGER [SDFVERSION]");
                    return 2;
                }
            }
            catch (Exception e) when (e is IncompleteRequestException || e is ArgumentException || e is NotImplementedException || e is WebException || e is IOException)
            {
                // Only the five listed exception types give exit code 1. Any other exception
                // leaves Main uncaught.
                Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
                return 1;
            }
            // The exit code is 0 even when the server's status is not OK. Only exceptions and
            // wrong calls change it.
            return 0;
        }

        /// <param name="response">Antwort des Servers</param>
        /// <param name="result">Ergebnis bei Status OK</param>
        private static void Print(Response response, string result)
        {
            // Any status other than OK prints the server's error text instead of the result. A
            // null result prints an empty line.
            Console.WriteLine("Status: " + response.Status);
            Console.WriteLine(response.Status == ResponseStatus.OK ? result : "Fehler: " + response.Error);
        }
    }
}
