// Stand-in for Aspose.Words, a paid library that is not used here. Every licence is refused,
// so nothing past License.SetLicense runs; the other members are declarations alone.
using System;
using System.Drawing;
using System.IO;

namespace Aspose.Words
{
   /// <summary>
   /// Refuses every licence: no licence is on these machines.
   /// </summary>
   public class License
   {
      public void SetLicense(Stream stream)
      {
         throw new InvalidOperationException("Aspose.Words stand-in: the licence is refused.");
      }
   }

   public enum SaveFormat
   {
      Jpeg
   }

   public class Document
   {
      public Document(String path)
      {
         throw new NotSupportedException();
      }

      public PageInfo GetPageInfo(int pageIndex)
      {
         throw new NotSupportedException();
      }

      public void Save(Stream stream, Saving.ImageSaveOptions options)
      {
         throw new NotSupportedException();
      }
   }

   public class PageInfo
   {
      public Size GetSizeInPixels(float scale, float dpi)
      {
         throw new NotSupportedException();
      }
   }
}

namespace Aspose.Words.Saving
{
   public class ImageSaveOptions
   {
      public ImageSaveOptions(SaveFormat saveFormat)
      {
         throw new NotSupportedException();
      }

      public int PageIndex { get; set; }
      public int PageCount { get; set; }
      public float Resolution { get; set; }
      public int JpegQuality { get; set; }
   }
}
