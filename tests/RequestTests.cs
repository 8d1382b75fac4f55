/*
 * These tests check that the request constructors and the Contract checks throw
 * IncompleteRequestException for missing or malformed fields, so a bad request fails before it is
 * sent. They also check that other bad arguments give the standard ArgumentException types.
 */
using System;

using De.Elranix.Core.Connect.Transfer;
using De.Elranix.Core.Connect.Util;
using Xunit;

namespace De.Elranix.Core.Connect.Tests
{
    public class RequestTests
    {
        [Fact]
        public void ProtocolRequestRejectsMissingEntryStampAndMalformedVersion()
        {
            Assert.Throws<IncompleteRequestException>(() => new ProtocolRequest(null, null));
            Assert.Throws<IncompleteRequestException>(() => new ProtocolRequest("", "1.0"));
            // A version of "1.10" is rejected, while "12.3" is accepted and stored unchanged.
            Assert.Throws<IncompleteRequestException>(() => new ProtocolRequest("4711", "1.10"));
            Assert.Equal("12.3", new ProtocolRequest("4711", "12.3").DatMLRESVersion);
        }

        [Fact]
        public void SurveyDefinitionRequestRejectsMissingOrMalformedFields()
        {
            // Thirty-three characters is too long for the survey ID, the period and the resource
            // ID. A collector of "123" and an SDF version of "1" are also rejected.
            string tooLong = new string('x', 33);
            Assert.Throws<IncompleteRequestException>(() => new SurveyDefinitionRequest(null, "2026", "01", null));
            Assert.Throws<IncompleteRequestException>(() => new SurveyDefinitionRequest(tooLong, "2026", "01", null));
            Assert.Throws<IncompleteRequestException>(() => new SurveyDefinitionRequest("E1", "", "01", null));
            Assert.Throws<IncompleteRequestException>(() => new SurveyDefinitionRequest("E1", tooLong, "01", null));
            Assert.Throws<IncompleteRequestException>(() => new SurveyDefinitionRequest("E1", "2026", null, null));
            Assert.Throws<IncompleteRequestException>(() => new SurveyDefinitionRequest("E1", "2026", "123", null));
            Assert.Throws<IncompleteRequestException>(() => new SurveyDefinitionRequest("E1", "2026", "01", "1"));
            Assert.Throws<IncompleteRequestException>(() => Contract.CheckResourceID(tooLong));
            // A null resource ID passes without an exception.
            Contract.CheckResourceID(null);
        }

        [Fact]
        public void BadArgumentsGiveStandardArgumentExceptions()
        {
            // A null config and a ParameterPart with an empty value both give
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => ProtocolHandlerFactory.GetInstance().CreateProtocolHandler(null));
            Assert.Throws<ArgumentNullException>(() => new ParameterPart("kennung", ""));
            Assert.Throws<ArgumentException>(() => Contract.CheckArgument(false, "Wert", "positiv"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Contract.CheckArgumentOutOfRange(false, "Wert", "1 bis 9"));
        }
    }
}
