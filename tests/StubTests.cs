/*
 * Runs the data delivery, protocol request and survey definition request through a handler built
 * by the factory, against the servers at the addresses TestEnvironment writes. A successful
 * delivery returns an entry stamp as its Content, and the protocol request then sends that stamp
 * back, so the two calls must happen in that order. The other tests each change one input:
 * compression, a wrong password, a proxy, or a local HttpListener that replies without a valid
 * status header.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

using De.Elranix.Core.Connect.Document;
using De.Elranix.Core.Connect.Transfer;
using De.Elranix.Core.Connect.Util;
using Xunit;

namespace De.Elranix.Core.Connect.Tests
{
    /// <summary>
    /// Die drei Transfers gegen den Stand-in-Server, so wie ein Aufrufer sie ausführt.
    /// </summary>
    [Collection("Stub")]
    public class StubTests
    {
        /// <summary>
        /// Defaults to the credentials StubServer accepts; one test sets a different Password to
        /// cause a login failure.
        /// </summary>
        private class Authenticator : ClientAuthenticator
        {
            public string UserName { get; set; } = StubServer.USER;
            public string Password { get; set; } = StubServer.PASSWORD;
        }

        /// <summary>
        /// Contains ö and ß, which take two bytes each in UTF-8, so its byte count is two more than
        /// its character count; the returned protocol must report the byte count.
        /// </summary>
        private const string DOCUMENT = "<?xml version=\"1.0\"?>\n<DatML-RAW-D><umsatz>Größe 12500</umsatz></DatML-RAW-D>";

        /// <summary>
        /// Each call builds a new handler from a new ClientConfig, so a test that changes
        /// properties must call this again for the changes to take effect.
        /// </summary>
        private static ProtocolHandlerBase Handler(NameValueCollection properties)
        {
            return ProtocolHandlerFactory.GetInstance().CreateProtocolHandler(new ClientConfig(properties));
        }

        private static ResponseToDataDelivery Deliver(ProtocolHandlerBase handler, ClientAuthenticator authenticator)
        {
            DatMLRawDocument data = new DatMLRawDocument();
            data.SetContent(DOCUMENT);
            // The handler's own config chooses the target, so the ADDRESS_PRESELECTION property
            // decides which server answers.
            return handler.Send(authenticator, new DataDelivery(data), handler.Config.AddressPreselection);
        }

        [Theory]
        [InlineData("none")]
        [InlineData("deflate")]
        [InlineData("gzip")]
        public void DeliveryBringsBackItsResDocument(string compression)
        {
            NameValueCollection properties = new NameValueCollection();
            properties[ClientConfig.COMPRESSION] = compression;
            ProtocolHandlerBase handler = Handler(properties);

            ResponseToDataDelivery delivered = Deliver(handler, new Authenticator());
            Assert.Equal(ResponseStatus.OK, delivered.Status);
            Assert.Null(delivered.Error);
            // The delivery's Content is the entry stamp, and the protocol must echo it in
            // eingangsstempel, whatever the compression.
            ResponseToProtocolRequest protocol = handler.Send(new Authenticator(), new ProtocolRequest(delivered.Content, "1.0"), handler.Config.AddressPreselection);

            Assert.Equal(ResponseStatus.OK, protocol.Status);
            string res = protocol.Document.GetContent();
            Assert.Contains("<eingangsstempel>" + delivered.Content + "</eingangsstempel>", res);
            Assert.Contains("<groesse>" + Encoding.UTF8.GetByteCount(DOCUMENT) + "</groesse>", res);
            Assert.Contains("<wurzelelement>DatML-RAW-D</wurzelelement>", res);
            Assert.Contains("version=\"1.0\"", res);
        }

        [Fact]
        public void ProtocolRequestForUnknownEntryStampGivesStatusAndError()
        {
            ProtocolHandlerBase handler = Handler(new NameValueCollection());

            // The server never issued this stamp, so the handler must return a status and an error
            // naming the stamp, not throw an exception.
            ResponseToProtocolRequest protocol = handler.Send(new Authenticator(), new ProtocolRequest("unbekannt", null), handler.Config.AddressPreselection);

            Assert.Equal(ResponseStatus.RESInvalidID, protocol.Status);
            Assert.Contains("unbekannt", protocol.Error);
            Assert.Null(protocol.Document);
        }

        [Fact]
        public void SurveyDefinitionRequestFindsTheSampleOrNothing()
        {
            ProtocolHandlerBase handler = Handler(new NameValueCollection());

            // The server knows only the 2026Q4 period; the 2025Q4 error names the id, the period
            // and the third argument joined by underscores.
            ResponseToSurveyDefinitionRequest found = handler.Send(new Authenticator(), new SurveyDefinitionRequest("MUSTER", "2026Q4", "01", "1.0"), handler.Config.AddressPreselection);
            ResponseToSurveyDefinitionRequest missing = handler.Send(new Authenticator(), new SurveyDefinitionRequest("MUSTER", "2025Q4", "01", null), handler.Config.AddressPreselection);

            Assert.Equal(ResponseStatus.OK, found.Status);
            Assert.Contains("<erhebung id=\"MUSTER\" berichtszeitraum=\"2026Q4\"", found.Document.GetContent());
            Assert.Equal(ResponseStatus.SDFNotAvailable, missing.Status);
            Assert.Contains("MUSTER_2025Q4_01", missing.Error);
            Assert.Null(missing.Document);
        }

        [Fact]
        public void WrongPasswordGivesLoginError()
        {
            // When the server rejects the password, the result is LoginError with no entry stamp,
            // not an exception.
            ResponseToDataDelivery delivered = Deliver(Handler(new NameValueCollection()), new Authenticator { Password = "falsch" });

            Assert.Equal(ResponseStatus.LoginError, delivered.Status);
            Assert.Null(delivered.Content);
        }

        [Fact]
        public void StatusChangedReportsTheStagesInOrder()
        {
            ProtocolHandlerBase handler = Handler(new NameValueCollection());
            List<ClientStatus> stages = new List<ClientStatus>();
            // The stages are collected while Deliver runs and compared after it returns, so every
            // event must be raised before Send returns.
            handler.StatusChanged += (sender, statusInfo) =>
            {
                Assert.Same(handler, sender);
                Assert.NotEmpty(statusInfo.Message);
                stages.Add(statusInfo.Status);
            };

            Deliver(handler, new Authenticator());

            Assert.Equal(new[] { ClientStatus.EstablishConnection, ClientStatus.Send, ClientStatus.ClosingConnection }, stages);
        }

        [Fact]
        public void ProxyCarriesTheRequestAndItsCredentials()
        {
            NameValueCollection properties = new NameValueCollection();
            // The CORE2 host name can never be resolved, so the request reaches a server only
            // through the proxy, which is the StubServer port.
            properties[ClientConfig.ADDRESS_PRESELECTION] = "CORE2";
            properties[ClientConfig.PROXY_HOST] = "127.0.0.1";
            properties[ClientConfig.PROXY_PORT] = Convert.ToString(TestEnvironment.Port);
            // Without proxy credentials, the proxy answers 407 and the WebException reaches the
            // caller instead of becoming a status.
            WebException refused = Assert.Throws<WebException>(() => Deliver(Handler(properties), new Authenticator()));
            Assert.Equal(HttpStatusCode.ProxyAuthenticationRequired, ((HttpWebResponse)refused.Response).StatusCode);

            properties[ClientConfig.PROXY_USER] = StubServer.USER;
            properties[ClientConfig.PROXY_PASSWORD] = StubServer.PASSWORD;
            ResponseToDataDelivery delivered = Deliver(Handler(properties), new Authenticator());

            Assert.Equal(ResponseStatus.OK, delivered.Status);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("999")]
        public async Task MissingOrUndefinedStatusGivesUnknown(string status)
        {
            NameValueCollection properties = new NameValueCollection();
            properties[ClientConfig.ADDRESS_PRESELECTION] = "CORE3";
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + TestEnvironment.ListenerPort + "/");
                listener.Start();
                // GetContext blocks until the request arrives, so the listener runs on a pool
                // thread while the test thread delivers. Disposing the writer closes the output
                // stream, which ends the response.
                Task answer = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    // A null parameter leaves the header out; "999" gives a value that is not a
                    // defined status.
                    if (status != null)
                    {
                        context.Response.Headers.Add(HttpsTransferConstants.RESPONSE_STATUS, status);
                    }
                    using (StreamWriter writer = new StreamWriter(context.Response.OutputStream))
                    {
                        writer.Write("keine Antwort");
                    }
                });
                ResponseToDataDelivery delivered = Deliver(Handler(properties), new Authenticator());
                // Awaiting after Deliver lets any exception from the listener task reach the test.
                await answer;

                // In both cases the result is Unknown, and the response body is passed through as
                // Error.
                Assert.Equal(ResponseStatus.Unknown, delivered.Status);
                Assert.Equal("keine Antwort", delivered.Error);
            }
        }
    }
}
