using iTextSharp.text.pdf;

namespace SyveTia.Imaging.Pdf
{
    /// <summary>
    /// Turns a link found in a PDF into the action that the rewritten PDF uses for it.
    /// </summary>
    public interface IPdfLinkResolver
    {
        /// <summary>
        /// Resolve the actionable file
        /// </summary>
        /// <param name="originalPath">Path the link was found in</param>
        /// <param name="destName">name of destination</param>
        /// <returns>the new action, or null when the link cannot be resolved</returns>
        PdfAction Resolve(string originalPath, string destName);
    }
}
