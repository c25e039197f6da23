// Stand-in for Aspose.Slides, a paid library that is not used here. Every licence is refused,
// so nothing past License.SetLicense runs; the other members are declarations alone.
using System;
using System.Drawing;
using System.IO;

namespace Aspose.Slides
{
   /// <summary>
   /// Refuses every licence: no licence is on these machines.
   /// </summary>
   public class License
   {
      public void SetLicense(Stream stream)
      {
         throw new InvalidOperationException("Aspose.Slides stand-in: the licence is refused.");
      }
   }

   public class Presentation
   {
      public Presentation(String path)
      {
         throw new NotSupportedException();
      }

      public Slide GetSlideByPosition(int position)
      {
         throw new NotSupportedException();
      }
   }

   public class Slide
   {
      public Image GetThumbnail(double scaleX, double scaleY)
      {
         throw new NotSupportedException();
      }
   }
}

namespace Aspose.Slides.Pptx
{
   public class PresentationEx
   {
      public PresentationEx(String path)
      {
         throw new NotSupportedException();
      }

      public SlideEx[] Slides
      {
         get { throw new NotSupportedException(); }
      }
   }

   public class SlideEx
   {
      public Image GetThumbnail(float scaleX, float scaleY)
      {
         throw new NotSupportedException();
      }
   }
}
