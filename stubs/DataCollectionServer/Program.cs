/*
 * Stand-in for the data-collection server, which can't be had here. It accepts the one account
 * given at the start (--user, --password), reads the multipart/form-data POST that the library
 * writes and answers every outcome with HTTP 200, the ResponseStatus code in the X-Status header
 * and a text body. Deliveries are kept in memory under their entry stamp; survey definitions are
 * the files surveys/ID_PERIOD_COLLECTOR.xml. A request in absolute form (through a proxy) must
 * carry the same account as Basic proxy credentials.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

using De.Elranix.Core.Connect;
using De.Elranix.Core.Connect.Transfer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Configuration;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
string user = builder.Configuration["user"];
string password = builder.Configuration["password"];
string proxyCredentials = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
string surveys = Path.Combine(AppContext.BaseDirectory, "surveys");
ConcurrentDictionary<string, byte[]> deliveries = new ConcurrentDictionary<string, byte[]>();
int deliveryCount = 0;

WebApplication app = builder.Build();
app.MapPost("/{**path}", async (HttpContext context) =>
{
    if (context.Features.Get<IHttpRequestFeature>().RawTarget.StartsWith("http://")
        && context.Request.Headers.ProxyAuthorization != proxyCredentials)
    {
        context.Response.Headers.ProxyAuthenticate = "Basic realm=\"stub\"";
        return Results.StatusCode(StatusCodes.Status407ProxyAuthenticationRequired);
    }
    if (!context.Request.HasFormContentType)
    {
        return Answer(context, ResponseStatus.BadRequest, "Keine multipart/form-data-Anfrage.");
    }
    IFormCollection form = await context.Request.ReadFormAsync();
    if (form[HttpsTransferConstants.PARAM_USERNAME] != user || form[HttpsTransferConstants.PARAM_PASSWORD] != password)
    {
        return Answer(context, ResponseStatus.LoginError, "Kennung oder Passwort ist falsch.");
    }
    switch (form[HttpsTransferConstants.PARAM_ACTION])
    {
        case HttpsTransferConstants.ACTION_DATA_DELIVERY:
            return Deliver(context, form.Files[HttpsTransferConstants.PARAM_DATA]);
        case HttpsTransferConstants.ACTION_PROTOCOL_REQUEST:
            return Protocol(context, form[HttpsTransferConstants.PARAM_PROTOCOL_ID], form[HttpsTransferConstants.PARAM_DATML_RES_VERSION]);
        case HttpsTransferConstants.ACTION_SURVEY_REQUEST:
            return Survey(context, form[HttpsTransferConstants.PARAM_SURVEY_ID], form[HttpsTransferConstants.PARAM_REFERENCE_PERIOD], form[HttpsTransferConstants.PARAM_COLLECTOR]);
        default:
            return Answer(context, ResponseStatus.BadRequest, "Unbekannte Aktion: " + form[HttpsTransferConstants.PARAM_ACTION]);
    }
});
app.Run();

IResult Deliver(HttpContext context, IFormFile file)
{
    if (file == null)
    {
        return Answer(context, ResponseStatus.BadRequest, "Die Daten fehlen.");
    }
    MemoryStream data = new MemoryStream();
    using (Stream received = file.OpenReadStream())
    {
        switch (file.Headers["Content-Transfer-Encoding"].ToString())
        {
            case "deflate":
                new ZLibStream(received, CompressionMode.Decompress).CopyTo(data);
                break;
            case "gzip":
                new GZipStream(received, CompressionMode.Decompress).CopyTo(data);
                break;
            default:
                received.CopyTo(data);
                break;
        }
    }
    try
    {
        XDocument.Load(new MemoryStream(data.ToArray()));
    }
    catch (XmlException e)
    {
        return Answer(context, ResponseStatus.NoValidXML, "Kein wohlgeformtes XML: " + e.Message);
    }
    string entryStamp = DateTime.Now.ToString("yyyyMMddHHmmss") + "-" + Interlocked.Increment(ref deliveryCount);
    deliveries[entryStamp] = data.ToArray();
    return Answer(context, ResponseStatus.OK, entryStamp);
}

IResult Protocol(HttpContext context, string entryStamp, string version)
{
    if (string.IsNullOrEmpty(entryStamp))
    {
        return Answer(context, ResponseStatus.BadRequest, "Der Eingangsstempel fehlt.");
    }
    byte[] data;
    if (!deliveries.TryGetValue(entryStamp, out data))
    {
        return Answer(context, ResponseStatus.RESInvalidID, "Unbekannter Eingangsstempel: " + entryStamp);
    }
    XElement res = new XElement("DatML-RES",
        new XElement("eingangsstempel", entryStamp),
        new XElement("groesse", data.Length),
        new XElement("wurzelelement", XDocument.Load(new MemoryStream(data)).Root.Name.LocalName));
    if (!string.IsNullOrEmpty(version))
    {
        res.SetAttributeValue("version", version);
    }
    return Answer(context, ResponseStatus.OK, res.ToString());
}

IResult Survey(HttpContext context, string surveyID, string referencePeriod, string collector)
{
    if (string.IsNullOrEmpty(surveyID) || string.IsNullOrEmpty(referencePeriod) || string.IsNullOrEmpty(collector))
    {
        return Answer(context, ResponseStatus.BadRequest, "Erhebungs-ID, Berichtszeitraum oder Berichtsempfänger fehlt.");
    }
    string name = surveyID + "_" + referencePeriod + "_" + collector;
    string file = Directory.GetFiles(surveys, "*.xml").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
    if (file == null)
    {
        return Answer(context, ResponseStatus.SDFNotAvailable, "Keine Erhebungsdefinition für " + name);
    }
    return Answer(context, ResponseStatus.OK, File.ReadAllText(file));
}

IResult Answer(HttpContext context, ResponseStatus status, string body)
{
    context.Response.Headers[HttpsTransferConstants.RESPONSE_STATUS] = ((int)status).ToString();
    return Results.Text(body, "text/plain", Encoding.UTF8);
}
