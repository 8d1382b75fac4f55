namespace De.Elranix.Core.Connect.Document
{
    /// <summary>
    /// DatML/RAW-Dokument: zu versendende Meldedaten
    /// </summary>
    public class DatMLRawDocument : DatMLDocument
    {
    }
}
