namespace De.Elranix.Core.Connect.Document
{
    /// <summary>
    /// DatML/RES-Dokument: Verarbeitungsprotokoll einer Lieferung
    /// </summary>
    public class DatMLResDocument : DatMLDocument
    {
    }
}
