// Stand-in for Aspose.Cells, a paid library that is not used here. Every licence is refused,
// so nothing past License.SetLicense runs; the other members are declarations alone.
using System;
using System.Drawing.Imaging;
using System.IO;

namespace Aspose.Cells
{
   /// <summary>
   /// Refuses every licence: no licence is on these machines.
   /// </summary>
   public class License
   {
      public void SetLicense(Stream stream)
      {
         throw new InvalidOperationException("Aspose.Cells stand-in: the licence is refused.");
      }
   }

   public class Workbook
   {
      public Workbook(String path)
      {
         throw new NotSupportedException();
      }

      public Worksheet[] Worksheets
      {
         get { throw new NotSupportedException(); }
      }
   }

   public class Worksheet
   {
   }
}

namespace Aspose.Cells.Rendering
{
   public class ImageOrPrintOptions
   {
      public int HorizontalResolution { get; set; }
      public int VerticalResolution { get; set; }
      public ImageFormat ImageFormat { get; set; }
   }

   public class SheetRender
   {
      public SheetRender(Worksheet worksheet, ImageOrPrintOptions options)
      {
         throw new NotSupportedException();
      }

      public void ToImage(int pageIndex, Stream stream)
      {
         throw new NotSupportedException();
      }
   }
}
