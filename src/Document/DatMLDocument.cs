/*
 * Holds the text of a DatML document; the RAW, RES and SDF documents differ only in their type.
 */
namespace De.Elranix.Core.Connect.Document
{
    /// <summary>
    /// Basisklasse der DatML-Dokumente
    /// </summary>
    public abstract class DatMLDocument
    {
        private string content;

        /// <param name="content">Inhalt des Dokuments</param>
        public void SetContent(string content)
        {
            this.content = content;
        }

        /// <returns>Inhalt des Dokuments</returns>
        public string GetContent()
        {
            return content;
        }
    }
}
