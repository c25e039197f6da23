/*
 * Produces a full-scale slide thumbnail through Aspose.Slides after applying the licence. It uses
 * the PresentationEx API for PowerPoint XML extensions and the older Presentation API otherwise.
 * The size limits are ignored.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;

using Aspose.Slides;
using Aspose.Slides.Pptx;

namespace PortfolioFileProcessor
{
    class AsposeSlidesExtractor : ImageExtractor
    {
        public System.Drawing.Image ExtractImage(string inputPath, uint pageNum, int maxWidth, int maxHeight)
        {
            SetLicense();

            // The extension is lowercased, so the test does not depend on its case.
            if (Program.IsPowerPointXml(Path.GetExtension(inputPath).ToLower()))
            {
                PresentationEx pptPres = new PresentationEx(inputPath);
                if (pptPres == null) return null;
                // Here pageNum is treated as 1-based: page 1 maps to Slides[0].
                return pptPres.Slides[(int)pageNum - 1].GetThumbnail(1.0F, 1.0F);
            }
            else
            {
                Presentation pres = new Presentation(inputPath);
                if (pres == null) return null;
                // GetSlideByPosition takes the 1-based position as it is, so nothing is
                // subtracted; a null slide makes the method return null.
                Slide slide = pres.GetSlideByPosition((int)pageNum);
                if (slide == null) return null;
                return slide.GetThumbnail(1.0D, 1.0D);
            }
        }

        Aspose.Slides.License license = new Aspose.Slides.License();
        private void SetLicense()
        {
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(Program.licenseText));
            license.SetLicense(stream);
        }
    }
}
