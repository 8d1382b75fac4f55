namespace De.Elranix.Core.Connect.Document
{
    /// <summary>
    /// DatML/SDF-Dokument: Erhebungsdefinition
    /// </summary>
    public class DatMLSdfDocument : DatMLDocument
    {
    }
}
