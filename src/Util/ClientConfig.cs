/*
 * Turns a name/value collection of client settings into typed values, and reads process-wide
 * settings from environment variables. Each instance getter reads its key from a private copy on
 * every call. If the key is absent or not recognised, the getter falls back to a fixed default, so
 * an unset or mistyped value never throws. Properties and LogConfiguration go the other way: they
 * write the resolved values back as lower-case strings through the GetEnumProperty overloads, so a
 * collection from Properties parses back to the same settings. The environment members are static
 * and need no instance.
 */
using System;
using System.Collections.Specialized;

namespace De.Elranix.Core.Connect.Util
{
    public class ClientConfig
    {
        /** Name der Umgebungsvariablen f&uuml;r das Resource-Directory. */
        public const string RES_DIR = "CLIENT_RES_DIR";

        /** Name der Umgebungsvariablen f&uuml;r die Protokollierung. */
        public const string LOG_LEVEL = "CLIENT_LOG_LEVEL";

        /** Name der Umgebungsvariablen f&uuml;r die Protokoll-Datei. */
        public const string LOG_FILE = "CLIENT_LOG_FILE";

        /** Name der Eigenschaft f&uuml;r den Benutzernamen. */
        public const string USERNAME = "client.username";

        /** Name der Eigenschaft f&uuml;r das Passwort. */
        public const string PASSWORD = "client.password";

        /** Name der Eigenschaft f&uuml;r das Transferprotokoll. */
        public const string PROTOCOL = "client.protocol";

        /** Name der Eigenschaft f&uuml;r die Datenkompression. */
        public const string COMPRESSION = "client.compression";

        /** Name der Eigenschaft f&uuml;r die Adressvorauswahl. */
        public const string ADDRESS_PRESELECTION = "client.address.preselection";

        /** Name der Proxyeigenschaft f&uuml;r den Hostnamen. */
        public const string PROXY_HOST = "client.proxy.host";

        /** Name der Proxyeigenschaft f&uuml;r den Port. */
        public const string PROXY_PORT = "client.proxy.port";

        /** Name der Proxyeigenschaft f&uuml;r den Benutzernamen. */
        public const string PROXY_USER = "client.proxy.user";

        /** Name der Proxyeigenschaft f&uuml;r das Passwort. */
        public const string PROXY_PASSWORD = "client.proxy.password";

        /** Name der Proxyeigenschaft f&uuml;r die Proxy-Dom&auml;ne. */
        public const string PROXY_DOMAIN = "client.proxy.domain";

        /** Name der Proxyeigenschaft f&uuml;r die Authentifizierungsmethode. */
        public const string PROXY_AUTH_METHOD = "client.proxy.authmethod";

        /// <summary>
        /// Raw settings; no code in this class changes them after construction, so repeated reads
        /// give the same result.
        /// </summary>
        private NameValueCollection properties;
        private static ClientLogger log = new ClientLogger("ClientConfig");

        /// <summary>
        /// With an empty collection every getter returns its default: HTTPS, no compression,
        /// address "CORE1", proxy port 80, Auto authentication, and null for the plain strings.
        /// </summary>
        public ClientConfig()
        {
             properties = new NameValueCollection();
        }
        /**
       * Konstruiert eine Client-Konfiguration.
       *  
       * @param properties die Konfigurations-Eigenschaften
       */
        public ClientConfig(NameValueCollection properties)
        {
            // Copies the caller's entries, so later changes to the passed collection do not affect
            // this configuration.
            this.properties = new NameValueCollection(properties);
        }

        /**
       * Liefert alle Eigenschaften des Steuerdokuments, die eine Konfiguration besitzen kann.
       * 
       * @return die Konfigurations-Eigenschaften
       */
        public NameValueCollection Properties
        {
            get
            {
                // Builds a fresh collection rather than exposing the stored one, so callers can't
                // change the configuration through it. SetProperty leaves out null strings.
                // Address, protocol, compression, port and authentication method always have a
                // value, so they are always present; an empty configuration yields
                // client.proxy.port=80 and client.protocol=https. Passwords are included here,
                // unlike in LogConfiguration.
                NameValueCollection properties = new NameValueCollection();
                SetProperty(properties, USERNAME, UserName);
                SetProperty(properties, PASSWORD, Password);
                SetProperty(properties, ADDRESS_PRESELECTION, AddressPreselectionProperty);
                SetProperty(properties, PROTOCOL, GetEnumProperty(Protocol));
                SetProperty(properties, COMPRESSION, GetEnumProperty(Compression));
                SetProperty(properties, PROXY_HOST, ProxyHost);
                SetProperty(properties, PROXY_PORT, Convert.ToString(ProxyPort));
                SetProperty(properties, PROXY_USER, ProxyUser);
                SetProperty(properties, PROXY_PASSWORD, ProxyPassword);
                SetProperty(properties, PROXY_DOMAIN, ProxyDomain);
                SetProperty(properties, PROXY_AUTH_METHOD, GetEnumProperty(ProxyAuthMethod));
                return properties;
            }
        }


        public static string ResDir
        {
            get
            {
                // Read on every access, so a changed variable or working directory is seen by the
                // next call.
                string resDir = Environment.GetEnvironmentVariable(RES_DIR);
                if (resDir == null || resDir.Length == 0)
                {
                    // auf aktuelles Verzeichnis setzen
                    resDir = Environment.CurrentDirectory;
                }

                return resDir;
            }
        }

        public static LoggerLevel LogLevel
        {
            get
            {
                // Only the exact strings "1", "2" and "3" select Info, Trace and Debug. An unset
                // variable, "0", " 1" or any other text leaves logging Off.
                LoggerLevel level = LoggerLevel.Off;

                string logLevel = Environment.GetEnvironmentVariable(LOG_LEVEL);
                if (logLevel != null)
                {
                    if ("1".Equals(logLevel))
                    {
                        level = LoggerLevel.Info;
                    }
                    else if ("2".Equals(logLevel))
                    {
                        level = LoggerLevel.Trace;
                    }
                    else if ("3".Equals(logLevel))
                    {
                        level = LoggerLevel.Debug;
                    }
                }

                return level;
            }
        }

        public static string LogFile
        {
            get
            {
                // Returns null when the variable is unset; no default file is chosen here.
                return Environment.GetEnvironmentVariable(LOG_FILE);
            }
        }

        public string UserName
        {
            get
            {
                return properties[USERNAME];
            }
        }

        public string Password
        {
            get
            {
                return properties[PASSWORD];
            }
        }

        public string AddressPreselectionProperty
        {
            get
            {
                // Fallback used when the key is missing, empty, or rejected by
                // ServerAddress.GetInstance.
                string addressPreselectionProperty = "CORE1";

                string property = properties[ADDRESS_PRESELECTION];
                if (property != null && property.Length > 0)
                {
                    try
                    {
                        // The configured value is kept only if GetInstance returns non-null
                        // without throwing. A null result or any exception leaves "CORE1".
                        ServerAddress address = ServerAddress.GetInstance(property);
                        if (address != null)
                        {
                            addressPreselectionProperty = property;
                        }
                    }
                    catch (Exception)
                    {
                        // ignorieren
                    }
                }
                return addressPreselectionProperty;
            }
        }


        public ServerAddress AddressPreselection
        {
            get
            {
                // Goes through AddressPreselectionProperty, so the lookup uses either a value
                // GetInstance already accepted or "CORE1".
                return ServerAddress.GetInstance(this.AddressPreselectionProperty);
            }
        }


        public TransferProtocol Protocol
        {
            get
            {
                // Protokoll HTTPS ist der Standardwert
                TransferProtocol protocol = TransferProtocol.Https;

                // Matching is case-insensitive through ToLower: "OSCI" or "Osci" select Osci, and
                // any other text, such as "http", leaves HTTPS.
                string property = properties[PROTOCOL];
                if (property != null)
                {
                    property = property.ToLower();
                    if ("osci".Equals(property))
                    {
                        protocol = TransferProtocol.Osci;
                    }
                }

                return protocol;
            }
        }

        public CompressionType Compression
        {
            get
            {
                // Daten nicht komprimieren ist der Standardwert
                CompressionType compression = CompressionType.None;

                // "GZIP" gives GZip and "Deflate" gives Deflate. Both "none" and unknown text such
                // as "zip" give None.
                string property = properties[COMPRESSION];
                if (property != null)
                {
                    property = property.ToLower();
                    if ("deflate".Equals(property))
                    {
                        compression = CompressionType.Deflate;
                    }
                    else if ("gzip".Equals(property))
                    {
                        compression = CompressionType.GZip;
                    }
                    else if ("none".Equals(property))
                    {
                        compression = CompressionType.None;
                    }
                }

                return compression;
            }
        }

        public string ProxyHost
        {
            get
            {
                return properties[PROXY_HOST];
            }
        }

        public int ProxyPort
        {
            get
            {
                // 80 is used when the key is absent and also when the text can't be converted.
                int port = 80;

                string property = properties[PROXY_PORT];
                if (property != null)
                {
                    try
                    {
                        // Convert.ToInt32 throws FormatException for text such as "abc" or an
                        // empty string, and OverflowException for "99999999999"; both are caught
                        // below.
                        port = Convert.ToInt32(property);
                    }
                    catch (Exception e)
                    {
                        // The failure goes to standard error as a stack trace, not to the client
                        // logger.
                        Console.Error.Write(e.StackTrace);
                        port = 80;
                    }
                }

                return port;
            }
        }

        public string ProxyUser
        {
            get
            {
                return properties[PROXY_USER];
            }
        }

        public string ProxyPassword
        {
            get
            {
                return properties[PROXY_PASSWORD];
            }
        }

        public string ProxyDomain
        {
            get
            {
                return properties[PROXY_DOMAIN];
            }
        }

        public AuthenticationMethod ProxyAuthMethod
        {
            get
            {
                // Auto stays for a missing key, for "auto" and for any unrecognised text; "NTLM"
                // and "ntlm" both give Ntlm.
                AuthenticationMethod proxyAuthMethod = AuthenticationMethod.Auto;

                string property = properties[PROXY_AUTH_METHOD];
                if (property != null)
                {
                    property = property.ToLower();
                    if ("basic".Equals(property))
                    {
                        proxyAuthMethod = AuthenticationMethod.Basic;
                    }
                    else if ("digest".Equals(property))
                    {
                        proxyAuthMethod = AuthenticationMethod.Digest;
                    }
                    else if ("ntlm".Equals(property))
                    {
                        proxyAuthMethod = AuthenticationMethod.Ntlm;
                    }
                }

                return proxyAuthMethod;
            }
        }

        /// <summary>
        /// Writes each resolved setting as name=value at Info level, leaving out both passwords.
        /// LogProperty skips null values, so an unset user, host or domain produces no line. The
        /// port is an int and is therefore always logged, as 80 if unset.
        /// </summary>
        public void LogConfiguration()
        {
            log.Info("Konfiguration des aktuellen Clients:");

            LogProperty(USERNAME, this.UserName);
            LogProperty(ADDRESS_PRESELECTION, this.AddressPreselectionProperty);
            LogProperty(PROTOCOL, GetEnumProperty(this.Protocol));
            LogProperty(COMPRESSION, GetEnumProperty(this.Compression));
            LogProperty(PROXY_HOST, this.ProxyHost);
            LogProperty(PROXY_PORT, this.ProxyPort);
            LogProperty(PROXY_USER, this.ProxyUser);
            LogProperty(PROXY_DOMAIN, this.ProxyDomain);
            LogProperty(PROXY_AUTH_METHOD, GetEnumProperty(this.ProxyAuthMethod));
        }

        /// <summary>
        /// Liefert zum gegeben Transferprotol den Property String
        /// </summary>
        private static string GetEnumProperty(TransferProtocol protocol)
        {
            // Inverse of the Protocol getter: every value other than Osci maps to "https",
            // matching that getter's default.
            string property = "https";

            if (protocol == TransferProtocol.Osci)
            {
                property = "osci";
            }

            return property;
        }

        /// <summary>
        /// Liefert zum gegeben Compression Type den Property String
        /// </summary>
        private static string GetEnumProperty(CompressionType compression)
        {
            // Produces the lower-case strings the Compression getter accepts, so GZip gives
            // "gzip", which parses back to GZip; None and any unlisted value give "none".
            string property = "none";

            switch (compression)
            {
                case CompressionType.Deflate:
                    property = "deflate";
                    break;
                case CompressionType.GZip:
                    property = "gzip";
                    break;
            }
            return property;
        }

        /// <summary>
        /// Liefert zum gegeben Authentifizierungstype den Property String
        /// </summary>
        private static string GetEnumProperty(AuthenticationMethod proxyAuthMethod)
        {
            // Mirror of the ProxyAuthMethod getter: Auto and any unlisted value give "auto", which
            // that getter reads back as Auto.
            string property = "auto";

            switch (proxyAuthMethod)
            {
                case AuthenticationMethod.Basic:
                    property = "basic";
                    break;
                case AuthenticationMethod.Digest:
                    property = "digest";
                    break;
                case AuthenticationMethod.Ntlm:
                    property = "ntlm";
                    break;
            }
            return property;
        }

        private void SetProperty(NameValueCollection properties, string propertyName, string propertyValue)
        {
            // Null values are skipped, so the key stays absent; Set replaces an existing value
            // rather than adding a second one under the same key.
            if (propertyValue != null)
            {
                properties.Set(propertyName, propertyValue);
            }
        }

        private void LogProperty(string propertyName, object propertyValue)
        {
            if (propertyValue != null)
            {
                log.Info(propertyName + "=" + propertyValue);
            }
        }
    }
}
