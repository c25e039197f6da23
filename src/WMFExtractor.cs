/*
 * Loads a Windows metafile and passes it to Program.PasteImageOntoWhiteBackground; the page and
 * size arguments are ignored.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace PortfolioFileProcessor
{
    class WMFExtractor : ImageExtractor
    {
        public System.Drawing.Image ExtractImage(string inputPath, uint pageNum, int maxWidth, int maxHeight)
        {
            return Program.PasteImageOntoWhiteBackground(new Metafile(inputPath));
        }
    }
}
