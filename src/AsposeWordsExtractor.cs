/*
 * Renders one page of a Word document to a JPEG that fits within maxWidth by maxHeight. It
 * measures the page at 72 dpi and scales the rendering resolution so that the tighter side just
 * fits. The licence is applied before the document is loaded.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;

namespace PortfolioFileProcessor
{
    class AsposeWordsExtractor : ImageExtractor
    {
        public Image ExtractImage(string inputPath, uint pageNum, int maxWidth, int maxHeight)
        {
            SetLicense();

            Aspose.Words.Document doc = new Aspose.Words.Document(inputPath);

            // A pageNum of 0 stays 0, so pages 0 and 1 both render the first page.
            if (pageNum > 0)
            {
                pageNum--;  // subtract one to go from 0 index notation to the Aspose API index
            }

            Single resolution = 72.0F;
            Size sizeForCurrentResolution = doc.GetPageInfo((int)pageNum).GetSizeInPixels(1.0F, resolution);
            float widthScale = (float)maxWidth / sizeForCurrentResolution.Width;
            float heightScale = (float)maxHeight / sizeForCurrentResolution.Height;

            // The smaller ratio keeps both sides within bounds; for example, a 612x792 page
            // limited to 300x300 gives 0.490 and 0.379, so 0.379 is used and the resolution
            // becomes about 27.3 dpi, giving roughly 232x300.
            float scale = widthScale < heightScale ? widthScale : heightScale;

            resolution *= scale;

            Aspose.Words.Saving.ImageSaveOptions opts = new Aspose.Words.Saving.ImageSaveOptions(Aspose.Words.SaveFormat.Jpeg);
            opts.PageIndex = (int)pageNum;
            opts.PageCount = 1;
            opts.Resolution = resolution;
            opts.JpegQuality = 94;

            // The size of the thumbnail is controlled by scaling the rendering resolution.

            MemoryStream mStream = new MemoryStream();
            doc.Save(mStream, opts);
            // Rewinds the stream so Image.FromStream reads the saved JPEG from its start.
            mStream.Position = 0;

            return System.Drawing.Image.FromStream(mStream);
        }

        Aspose.Words.License license = new Aspose.Words.License();
        private void SetLicense()
        {
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(Program.licenseText));
            license.SetLicense(stream);
        }
    }
}
