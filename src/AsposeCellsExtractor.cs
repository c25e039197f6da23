/*
 * Renders the first worksheet of a workbook to a JPEG at 150 dpi using Aspose.Cells and returns it
 * as an Image. The licence is applied from Program.licenseText before each load. The page number
 * and size limits are not used, so the output size follows the sheet's first rendered page.
 */
using System.Text;
using System.Drawing.Imaging;
using System.IO;
using Aspose.Cells.Rendering;
using Aspose.Cells;
using System.Drawing;

namespace PortfolioFileProcessor
{
    class AsposeCellsExtractor : ImageExtractor
    {
        public System.Drawing.Image ExtractImage(string inputPath, uint pageNum, int maxWidth, int maxHeight)
        {
            SetLicense();

            Worksheet worksheet = new Workbook(inputPath).Worksheets[0];

            ImageOrPrintOptions imageOptions = new ImageOrPrintOptions();
            
            imageOptions.HorizontalResolution = 150;
            imageOptions.VerticalResolution = 150;
            imageOptions.ImageFormat = ImageFormat.Jpeg;
            SheetRender sr = new Aspose.Cells.Rendering.SheetRender(worksheet, imageOptions);
            MemoryStream stream = new MemoryStream();
            // Page index 0 of the sheet render, which is the first page of the worksheet only.
            sr.ToImage(0, stream);
            // Rewinds the stream, because writing left the position at the end and
            // Image.FromStream reads from the current position.
            stream.Position = 0;
            return Image.FromStream(stream);
        }

        Aspose.Cells.License license = new Aspose.Cells.License();
        private void SetLicense()
        {
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(Program.licenseText));
            license.SetLicense(stream);
        }
    }
}
