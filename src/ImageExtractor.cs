using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Microsoft.WindowsAPICodePack.Shell;

namespace PortfolioFileProcessor
{
   /// <summary>
   /// Implemented by all mechanisms for extracting a raster image from file of any format.
   /// </summary>
   interface ImageExtractor
   {
      /// <summary>
      /// Returns an image extracted from the document at the path in inputPath.
      /// </summary>
      /// <param name="inputPath"></param>
      /// <param name="pageNum">The page of the file to extract the image from. Ignored for documents with only 1 image.</param>
      /// <param name="maxWidth">The max width in pixels of the output image.</param>
      /// <param name="maxHeight">The max height in pixels of the output image.</param>
      Image ExtractImage(String inputPath, uint pageNum, int maxWidth, int maxHeight);
   }
}
