using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using DevExpress.XtraRichEdit;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;

namespace PortfolioFileProcessor
{
   /// <summary>
   /// Extracts the raster preview image from .doc/.rtf/.dot/.dotx etc. documents using
   /// the DevExpress RichEditControl.
   /// </summary>
   class RichTextPreviewImageExtractor : ImageExtractor
   {
      /// <summary>
      /// Extracts the preview image for a rich-text file, rendered as a JPEG
      /// of the requested page at 300 DPI.
      /// </summary>
      public Image ExtractImage(String inputPath, uint pageNum, int maxWidth, int maxHeight)
      {
         try
         {
            // Open our file and export a preview document we can extract images out of, using a DevExpress RichEdit Control.
            // The control, the printing system and the link are disposed however the export ends.
            using (RichEditControl richEditControl = new RichEditControl())
            using (PrintingSystem printingSystem = new PrintingSystem())
            using (PrintableComponentLink previewLink = new PrintableComponentLink(printingSystem))
            {
               richEditControl.LoadDocument(inputPath);
               previewLink.Component = richEditControl;
               previewLink.CreateDocument();

               // Choose the right page in the range of available pages, falling back to the last page for
               // out-of-range user input.
               int requestedPageNum = Math.Max(1, Math.Min(previewLink.PrintingSystem.PageCount, (int)pageNum));

               // Export image of desired page to memory and load
               ImageExportOptions options = new ImageExportOptions();
               options.PageRange = requestedPageNum.ToString();
               options.Format = System.Drawing.Imaging.ImageFormat.Jpeg;
               options.ExportMode = ImageExportMode.SingleFilePageByPage;
               // At 300 DPI a US Letter page renders at about 2550x3300 pixels before ScaleBitmap
               // shrinks it.
               options.Resolution = 300;  // hardcode this DPI or we'll get jaggies

               // The stream is left open because Image.FromStream needs it for as long as the image
               // lives.
               MemoryStream backing = new MemoryStream();
               previewLink.ExportToImage(backing, options);
               backing.Position = 0;
               return System.Drawing.Image.FromStream(backing);
            }
         }
         catch (Exception errorInstance)
         {
            Console.WriteLine(String.Format("Error generating preview with XtraRichEdit control: {0}", errorInstance.Message));
            // Every load or render failure is reported as CantOpenInputFile, which sends
            // DoImageExtraction on to the shell fallback.
            throw new ImagingError(ErrorCode.CantOpenInputFile);
         }
      }
   }
}
