// Stand-in for Microsoft.WindowsAPICodePack.Shell, the Windows shell's thumbnails, which are not
// on these machines: a file that System.Drawing reads as an image is its own thumbnail, scaled
// down to the shell's extra-large size; any other file shows its associated icon.
using System;
using System.Drawing;

namespace Microsoft.WindowsAPICodePack.Shell
{
   /// <summary>
   /// A file as the shell sees it.
   /// </summary>
   public class ShellFile : IDisposable
   {
      private ShellFile(String path)
      {
         Thumbnail = new ShellThumbnail(path);
      }

      public static ShellFile FromFilePath(String path)
      {
         return new ShellFile(path);
      }

      public ShellThumbnail Thumbnail { get; private set; }

      /// <summary>
      /// Holds nothing to release: each thumbnail opens and closes the file itself.
      /// </summary>
      public void Dispose()
      {
      }
   }

   /// <summary>
   /// The thumbnail of a file.
   /// </summary>
   public class ShellThumbnail
   {
      /// <summary>
      /// The longest side of the shell's extra-large thumbnail, in pixels.
      /// </summary>
      private const int ExtraLargeSize = 1024;
      private readonly String path;

      internal ShellThumbnail(String path)
      {
         this.path = path;
      }

      /// <summary>
      /// The image of the file, fitted into 1024 x 1024, or its associated icon.
      /// </summary>
      public Bitmap ExtraLargeBitmap
      {
         get
         {
            Image image;
            try
            {
               image = Image.FromFile(path);
            }
            catch (OutOfMemoryException)
            {
               // GDI+ reports a file that is not an image it knows as out of memory.
               return Icon.ExtractAssociatedIcon(path).ToBitmap();
            }
            using (image)
            {
               int longestSide = Math.Max(image.Width, image.Height);
               if (longestSide <= ExtraLargeSize)
               {
                  return new Bitmap(image);
               }
               return new Bitmap(image, image.Width * ExtraLargeSize / longestSide, image.Height * ExtraLargeSize / longestSide);
            }
         }
      }
   }
}
