/*
 * These tests check how ClientConfig turns a NameValueCollection into settings: the defaults for
 * an empty collection, enum values in any letter case, the fallbacks for an unparsable port and an
 * unknown address preselection, and a round trip through Properties. They also check that
 * ServerAddress is read from the directory named by the RES_DIR environment variable, or from the
 * current directory when that variable is unset. The last test checks that LogConfiguration leaves
 * passwords out of the log and that Trace lines are written while Debug lines are not. The
 * ServerAddress test changes process-wide state and restores it in a finally block.
 */
using System;
using System.Collections.Specialized;
using System.IO;

using De.Elranix.Core.Connect.Util;
using Xunit;

namespace De.Elranix.Core.Connect.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void EmptyCollectionGivesDefaults()
        {
            // With no keys at all, every setting takes its default: Https, no compression, CORE1,
            // port 80 and Auto proxy authentication, while the user name and proxy host stay null.
            ClientConfig config = new ClientConfig(new NameValueCollection());

            Assert.Equal(TransferProtocol.Https, config.Protocol);
            Assert.Equal(CompressionType.None, config.Compression);
            Assert.Equal("CORE1", config.AddressPreselectionProperty);
            Assert.Equal(80, config.ProxyPort);
            Assert.Equal(AuthenticationMethod.Auto, config.ProxyAuthMethod);
            Assert.Null(config.UserName);
            Assert.Null(config.ProxyHost);
        }

        [Fact]
        public void ValuesAreReadInAnyCase()
        {
            NameValueCollection properties = new NameValueCollection();
            // The values are given in upper and mixed case, so "OSCI" must map to Osci and "NTLM"
            // to Ntlm.
            properties[ClientConfig.PROTOCOL] = "OSCI";
            properties[ClientConfig.COMPRESSION] = "GZip";
            properties[ClientConfig.PROXY_AUTH_METHOD] = "NTLM";
            ClientConfig config = new ClientConfig(properties);

            Assert.Equal(TransferProtocol.Osci, config.Protocol);
            Assert.Equal(CompressionType.GZip, config.Compression);
            Assert.Equal(AuthenticationMethod.Ntlm, config.ProxyAuthMethod);

            // The same collection is changed and read again by a new ClientConfig, which shows
            // that a second value spelling, "Deflate", is also accepted.
            properties[ClientConfig.COMPRESSION] = "Deflate";
            Assert.Equal(CompressionType.Deflate, new ClientConfig(properties).Compression);
        }

        [Fact]
        public void UnparsablePortGives80()
        {
            NameValueCollection properties = new NameValueCollection();
            properties[ClientConfig.PROXY_PORT] = "abc";

            // "abc" is not a number, so the port falls back to 80, the same value an empty
            // collection gives.
            Assert.Equal(80, new ClientConfig(properties).ProxyPort);
        }

        [Fact]
        public void PropertiesParseBackToTheSameSettings()
        {
            NameValueCollection properties = new NameValueCollection();
            properties[ClientConfig.USERNAME] = "anna";
            properties[ClientConfig.PASSWORD] = "geheim";
            properties[ClientConfig.ADDRESS_PRESELECTION] = "CORE2";
            properties[ClientConfig.PROTOCOL] = "Osci";
            properties[ClientConfig.COMPRESSION] = "DEFLATE";
            properties[ClientConfig.PROXY_HOST] = "proxy";
            properties[ClientConfig.PROXY_PORT] = "3128";
            properties[ClientConfig.PROXY_AUTH_METHOD] = "Digest";
            // Properties writes the settings back out. Reading that output into a second
            // ClientConfig must give the same keys and values, and compression comes back in lower
            // case ("DEFLATE" becomes "deflate").
            NameValueCollection written = new ClientConfig(properties).Properties;
            NameValueCollection rewritten = new ClientConfig(written).Properties;

            Assert.Equal("CORE2", written[ClientConfig.ADDRESS_PRESELECTION]);
            Assert.Equal("deflate", written[ClientConfig.COMPRESSION]);
            Assert.Equal(written.Count, rewritten.Count);
            foreach (string key in written)
            {
                Assert.Equal(written[key], rewritten[key]);
            }
        }

        [Fact]
        public void UnknownPreselectionFallsBackToCore1()
        {
            NameValueCollection properties = new NameValueCollection();
            properties[ClientConfig.ADDRESS_PRESELECTION] = "CORE9";
            ClientConfig config = new ClientConfig(properties);

            // CORE9 is not a known preselection, so the setting falls back to CORE1, whose Https
            // URI is the local server on TestEnvironment.Port.
            Assert.Equal("CORE1", config.AddressPreselectionProperty);
            Assert.Equal(new Uri("http://127.0.0.1:" + TestEnvironment.Port + "/"), config.AddressPreselection.GetUri(TransferProtocol.Https));
        }

        [Fact]
        public void ServerAddressIsReadFromResDirElseCurrentDirectory()
        {
            // The resource file gives CORE2 an https line but no osci line, so GetUri returns null
            // for Osci, and an unknown name makes GetInstance return null.
            Assert.Equal(new Uri("http://core2.invalid/"), ServerAddress.GetInstance("CORE2").GetUri(TransferProtocol.Https));
            Assert.Null(ServerAddress.GetInstance("CORE2").GetUri(TransferProtocol.Osci));
            Assert.Null(ServerAddress.GetInstance("CORE9"));

            string currentDirectory = Environment.CurrentDirectory;
            try
            {
                // With RES_DIR cleared, the file is looked up in the current directory: it is
                // found in ResDir and raises FileNotFoundException in the temp directory.
                Environment.SetEnvironmentVariable(ClientConfig.RES_DIR, null);
                Environment.CurrentDirectory = TestEnvironment.ResDir;
                Assert.NotNull(ServerAddress.GetInstance("CORE1"));
                Environment.CurrentDirectory = Path.GetTempPath();
                Assert.Throws<FileNotFoundException>(() => ServerAddress.GetInstance("CORE1"));
            }
            finally
            {
                // Both the directory and the variable are restored, so later tests read
                // serveraddress.properties from ResDir again.
                Environment.CurrentDirectory = currentDirectory;
                Environment.SetEnvironmentVariable(ClientConfig.RES_DIR, TestEnvironment.ResDir);
            }
        }

        [Fact]
        public void LogConfigurationLeavesOutPasswordsAndLevelTwoLeavesOutDebug()
        {
            NameValueCollection properties = new NameValueCollection();
            properties[ClientConfig.USERNAME] = "log-anna";
            properties[ClientConfig.PASSWORD] = "log-geheim";
            properties[ClientConfig.PROXY_PASSWORD] = "log-proxygeheim";
            new ClientConfig(properties).LogConfiguration();
            ClientLogger log = new ClientLogger("ConfigTests");
            log.Trace("Zeile auf Trace");
            log.Debug("Zeile auf Debug");
            string written = TestEnvironment.ReadLog();

            // Log lines have the form "|LEVEL|logger: text". The user name appears, but neither of
            // the two passwords does.
            Assert.Contains("|INFO |ClientConfig: client.username=log-anna", written);
            Assert.DoesNotContain("log-geheim", written);
            Assert.DoesNotContain("log-proxygeheim", written);
            Assert.Contains("|TRACE|ConfigTests: Zeile auf Trace", written);
            Assert.DoesNotContain("Zeile auf Debug", written);
        }
    }
}
