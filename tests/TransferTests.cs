/*
 * Checks two parts of the transfer layer without a server: an HttpMethod's Length must match the
 * bytes its parts write, and the factory must choose the handler type from the PROTOCOL property.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;

using De.Elranix.Core.Connect.Document;
using De.Elranix.Core.Connect.Transfer;
using De.Elranix.Core.Connect.Util;
using Xunit;

namespace De.Elranix.Core.Connect.Tests
{
    public class TransferTests
    {
        [Theory]
        [InlineData(CompressionType.None)]
        [InlineData(CompressionType.Deflate)]
        [InlineData(CompressionType.GZip)]
        public void LengthEqualsTheBytesSendPartsWrites(CompressionType compression)
        {
            // Holds one parameter part and one non-ASCII file part, compressed with each type in
            // turn. Length must equal the bytes SendParts writes, compression included.
            HttpMethod method = new HttpMethod();
            method.AddPart(new ParameterPart(HttpsTransferConstants.PARAM_USERNAME, "anna"));
            method.AddPart(new FilePart(HttpsTransferConstants.PARAM_DATA, HttpsTransferConstants.PARAM_DATA_FILE,
                Encoding.UTF8.GetBytes("<DatML-RAW-D>Größe</DatML-RAW-D>"), compression));
            MemoryStream stream = new MemoryStream();
            method.SendParts(stream);

            Assert.Equal(method.Length, stream.Length);
        }

        [Fact]
        public void FactoryChoosesHandlerByProtocol()
        {
            NameValueCollection properties = new NameValueCollection();
            ProtocolHandlerFactory factory = ProtocolHandlerFactory.GetInstance();
            // An empty collection and "https" both produce the HTTPS handler.
            Assert.IsType<HttpsProtocolHandler>(factory.CreateProtocolHandler(new ClientConfig(properties)));
            properties[ClientConfig.PROTOCOL] = "https";
            Assert.IsType<HttpsProtocolHandler>(factory.CreateProtocolHandler(new ClientConfig(properties)));
            properties[ClientConfig.PROTOCOL] = "osci";
            ProtocolHandlerBase osci = factory.CreateProtocolHandler(new ClientConfig(properties));

            Assert.IsType<OsciProtocolHandler>(osci);
            // CORE1 is one of the addresses TestEnvironment writes to the resource directory.
            ServerAddress address = ServerAddress.GetInstance("CORE1");
            // Each of the three Send overloads of the OSCI handler throws NotImplementedException,
            // even with a null authenticator.
            Assert.Throws<NotImplementedException>(() => osci.Send(null, new DataDelivery(new DatMLRawDocument()), address));
            Assert.Throws<NotImplementedException>(() => osci.Send(null, new ProtocolRequest("4711", null), address));
            Assert.Throws<NotImplementedException>(() => osci.Send(null, new SurveyDefinitionRequest("E1", "2026", "01", null), address));
        }
    }
}
