/*
 * Opens a word-processing package read-only with the Open XML SDK and passes it to
 * Program.ExtractThumbFromOpenXmlDoc; the page and size arguments are not used.
 */
using DocumentFormat.OpenXml.Packaging;
using System.Drawing;
using DocumentFormat.OpenXml;

namespace PortfolioFileProcessor
{
    class OpenXmlWordprocessingDocImageExtractor : ImageExtractor
    {
        public System.Drawing.Image ExtractImage(string inputPath, uint pageNum, int maxWidth, int maxHeight)
        {
            return Program.ExtractThumbFromOpenXmlDoc(WordprocessingDocument.Open(inputPath, false));
        }
    }
}
