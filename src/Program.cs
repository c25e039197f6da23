using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace PortfolioFileProcessor
{
   /// <summary>
   /// Passed-in parameters for the program. 
   /// </summary>
   public class CliParams
   {
      /// <summary>
      /// Null until the "inputfile=" argument is given; parsing fails with
      /// InputFileParameterWasMissing if it stays null.
      /// </summary>
      public string inputPath = null;
      public string outputPath = null;
      /// <summary>
      /// Zero is allowed and is clamped up to page 1 by the rich-text extractor.
      /// </summary>
      public uint pageNum = 0;
      /// <summary>
      /// Zero (FULL_SIZE) means no width limit; negative input is turned into zero while parsing.
      /// </summary>
      public int maxWidth = FULL_SIZE;
      public int maxHeight = FULL_SIZE;
      public const int FULL_SIZE = 0;
   }

   /// <summary>
   /// Main class for this app.
   /// </summary>
   public class Program
   {
      public static string licenseText =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<License>
  <Data>
    <LicensedTo>LICENSEE_PLACEHOLDER</LicensedTo>
    <LicenseType>LICENSE_TYPE_PLACEHOLDER</LicenseType>
    <LicenseNote>LICENSE_NOTE_PLACEHOLDER</LicenseNote>
    <OrderID>ORDER_ID_PLACEHOLDER</OrderID>
    <OEM>OEM_PLACEHOLDER</OEM>
    <Products>
      <Product>Aspose.Total</Product>
    </Products>
    <EditionType>EDITION_PLACEHOLDER</EditionType>
    <SerialNumber>SERIAL_NUMBER_PLACEHOLDER</SerialNumber>
    <SubscriptionExpiry>EXPIRY_PLACEHOLDER</SubscriptionExpiry>
    <LicenseVersion>LICENSE_VERSION_PLACEHOLDER</LicenseVersion>
  </Data>
  <Signature>SIGNATURE_PLACEHOLDER</Signature>
</License>";
      /// <summary>
      /// ScaleBitmap overwrites maxWidth and maxHeight in this shared instance, so later readers
      /// see filled-in values, not the user's zeros.
      /// </summary>
      private static CliParams cliParams;

      /// <summary>
      /// Entry point. Returns the ErrorCode of the run as the exit code.
      /// </summary>
      /// <param name="args"></param>
      /// <returns></returns>
      [STAThread()]
      static int Main(string[] args)
      {
         try
         {
            cliParams = ParseCommandLineParams();
            // The bitmap must exist before scaling, because ScaleBitmap fills unset limits from
            // the bitmap's own size.
            Image bitmap = DoImageExtraction();
            bitmap = ScaleBitmap(bitmap);
            try
            {
               // create tree if it doesn't already exist
               string directory = Path.GetDirectoryName(cliParams.outputPath);
               // GetDirectoryName returns an empty string for a bare file name; CreateDirectory on
               // that would throw, so it is skipped.
               if (directory != "" && directory != " " && directory != ".")
                  Directory.CreateDirectory(directory);
               // The format comes from the output extension, so an unknown extension fails here
               // after the directory is already created.
               bitmap.Save(cliParams.outputPath, GetImageFormatFromPath(cliParams.outputPath));
            }
            catch (System.Runtime.InteropServices.ExternalException exception)
            {
               // GDI+ reports a failed write only as a generic ExternalException, so both the
               // HRESULT and the message text are checked to map it to an exit code.
               if (exception.ErrorCode == -2147467259 || exception.ToString().Contains("A generic error occurred in GDI+."))
               {
                  throw new ImagingError(ErrorCode.CantWriteToOutputFileLocation);
               }
               else
               {
                  // Rethrowing with "throw exception" resets the stack trace shown by the
                  // catch-all handler below.
                  throw exception;
               }
            }
            catch (UnauthorizedAccessException)
            {
               throw new ImagingError(ErrorCode.CantWriteToOutputFileLocation);
            }
            // This dispose is skipped when Save throws; the process exits right after, so the
            // image is not reused.
            bitmap.Dispose();

            System.Console.WriteLine("Success");
            System.Console.Out.Flush();
            return (int)ErrorCode.NoError;
         }
         catch (ImagingError errorInstance)
         {
            System.Console.WriteLine(errorInstance.ToString());
            System.Console.Out.Flush();
            // The exit code is the enum value itself, so renumbering ErrorCode changes what
            // callers see.
            return (int)errorInstance.errorCode;
         }
         catch (Exception anyOtherException)
         {
            System.Console.WriteLine("Unknown exception: " + anyOtherException.ToString());
            System.Console.Out.Flush();
            // Every error that is not an ImagingError maps to 205, including bad numbers passed to
            // Int32.Parse.
            return (int)ErrorCode.UnknownErrorOccurred;
         }
      }

      /// <summary>
      /// Extracts the preview image for a file, at the full page resolution
      /// of the file, but scaled to maxWidth x maxHeight, if the image is bigger than that.
      /// </summary>
      /// <returns></returns>
      private static Image DoImageExtraction()
      {
         // Use the preferred, pure file-processing image extractor classes for the file type.
         ImageExtractor imageExtractor = GetExtractorForFile(cliParams);
         try
         {
            // The limits are passed on, but the result is still scaled again by ScaleBitmap in
            // Main.
            Image bitmap = imageExtractor.ExtractImage(cliParams.inputPath, cliParams.pageNum, cliParams.maxWidth, cliParams.maxHeight);
            // A null result is turned into an exception here so that it also reaches the shell
            // fallback below.
            if (bitmap == null)
            {
               throw new ImagingError(ErrorCode.CantOpenInputFile);
            }
            return bitmap;
         }
         catch (Exception exception)
         {
            Console.WriteLine("The preferred ImageExtractor failed with error " + exception.ToString() + ". Retrying with generic Shell Extractor...");
            Console.Out.Flush();

            // Use the generic fallback shell image extractor.
            try
            {
               ImageExtractor fallbackImageExtractor = new ShellFileThumbnailExtractor();
               // The fallback's result is not checked for null; a null would fail later in
               // ScaleBitmap.
               return fallbackImageExtractor.ExtractImage(cliParams.inputPath, cliParams.pageNum, cliParams.maxWidth, cliParams.maxHeight);
            }
            catch (Exception fallbackException)
            {
               Console.WriteLine("The Shell Extractor also failed, with the message: " + fallbackException.ToString());
               Console.Out.Flush();
               // The first extractor's error is rethrown, not the fallback's, so the exit code
               // shows the preferred extractor's failure.
               throw exception;
            }
         }
      }

      /// <summary>
      /// Proportionately resizes the input bitmap so it will fit in a rectangle of cliParams.maxWidth x maxHeight.
      /// </summary>
      /// <returns></returns>
      private static Image ScaleBitmap(Image bitmap)
      {
         // A zero side would make the scale factor below divide by zero.
         if (bitmap.Width == 0 || bitmap.Height == 0)
         {
            throw new ImagingError(ErrorCode.BadDimensionsForInputImage);
         }

         // If no size parameters were given, always preserve the original aspect ratio at normal resolution.
         if (cliParams.maxWidth == CliParams.FULL_SIZE && cliParams.maxHeight == CliParams.FULL_SIZE)
         {
            return bitmap;
         }

         // If just one parameter (e.g maxWidth) is given, set the other one (e.g. maxHeight) to its complement 
         // so that the initial dimensions won't be changed, by default.
         if (cliParams.maxWidth == CliParams.FULL_SIZE)
         {
            cliParams.maxWidth = bitmap.Width;
         }
         if (cliParams.maxHeight == CliParams.FULL_SIZE)
         {
            cliParams.maxHeight = bitmap.Height;
         }
         // else: if neither was zero, use both parameters, as the user wants.

         // Scale widely-proportioned images to fit into a div with maxWidth < maxHeight nicely.
         // Scale tall-proportioned images to fit into a div with maxWidth > maxHeight nicely.
         // The smaller of the two ratios keeps both sides inside the limits. For example, with a
         // 1000x500 image and limits 200x400, the factor is min(0.2, 0.8) = 0.2, giving 200x100.
         float scaleFactor = Math.Min((float)cliParams.maxWidth / bitmap.Width, (float)cliParams.maxHeight / bitmap.Height);

         if (scaleFactor != 1.0f)
         {
            // Each side is at least one pixel, as the Bitmap constructor rejects zero, which
            // truncation to int gives for a very small factor.
            Image dest = new Bitmap(bitmap, Math.Max(1, (int)(bitmap.Width * scaleFactor)), Math.Max(1, (int)(bitmap.Height * scaleFactor)));
            // The source is disposed only after the copy exists, because the new Bitmap reads from
            // it.
            bitmap.Dispose();
            bitmap = dest;
         }

         return bitmap;
      }

      /// <summary>
      /// Returns an initialized ImageExtractor for the type of input file.
      /// </summary>
      /// <param name="cliParams"></param>
      /// <returns></returns>
      private static ImageExtractor GetExtractorForFile(CliParams cliParams)
      {
         // Path.GetExtension includes the leading dot, and the case is folded so ".DOCX" matches.
         String lowerCaseExtension = Path.GetExtension(cliParams.inputPath).ToLower();
         if (lowerCaseExtension.Equals(".doc") || 
             lowerCaseExtension.Equals(".dot") ||
             lowerCaseExtension.Equals(".docx") || 
             lowerCaseExtension.Equals(".dotx") ||
             lowerCaseExtension.Equals(".docm") || 
             lowerCaseExtension.Equals(".dotm") ||
             lowerCaseExtension.Equals(".rtf") || 
             lowerCaseExtension.Equals(".txt") ||
             lowerCaseExtension.Equals(".text") )
         {
            return new RichTextPreviewImageExtractor();
         }
         else if (lowerCaseExtension.Equals(".xls") ||
                  lowerCaseExtension.Equals(".xlsb") ||
                  lowerCaseExtension.Equals(".xlm") ||
                  lowerCaseExtension.Equals(".xlc") ||
                  lowerCaseExtension.Equals(".xlw") ||
                  lowerCaseExtension.Equals(".xlt"))
         {
            return new AsposeCellsExtractor();
         }
         else if (lowerCaseExtension.Equals(".ppt") ||
                  lowerCaseExtension.Equals(".pot") ||
                  lowerCaseExtension.Equals(".pps") ||
                  lowerCaseExtension.Equals(".ppa"))
         {
            return new AsposeSlidesExtractor();
         }
         else if (IsPowerPointXml(lowerCaseExtension))
         {
            return new AsposeSlidesExtractor();
         }
         else if (lowerCaseExtension.Equals(".xlsx") ||
                  lowerCaseExtension.Equals(".xlsm") ||
                  lowerCaseExtension.Equals(".xltx") ||
                  lowerCaseExtension.Equals(".xlam") ||
                  lowerCaseExtension.Equals(".xltm"))
         {
            return new AsposeCellsExtractor();
         }
         else if (lowerCaseExtension.Equals(".htm") ||
                  lowerCaseExtension.Equals(".html"))
         {
            return new HtmlImageExtractor();
         }
         else if (lowerCaseExtension.Equals(".wmf"))
         {
            return new WMFExtractor();
         }
         else if (lowerCaseExtension.Equals(".bmp") ||
            lowerCaseExtension.Equals(".jpg") ||
            lowerCaseExtension.Equals(".jpeg") ||
            lowerCaseExtension.Equals(".tif") ||
            lowerCaseExtension.Equals(".tiff") ||
            lowerCaseExtension.Equals(".gif") ||
            lowerCaseExtension.Equals(".png"))
         {
            return new BitmapExtractor();
         }
      
         // default to ShellFileThumbnailExtractor()
         return new ShellFileThumbnailExtractor();
      }

      /// <summary>
      /// Gets whether the file extension is for one of the PowerPoint XML file types.
      /// </summary>
      /// <param name="extension"></param>
      /// <returns></returns>
      public static bool IsPowerPointXml(String extension)
      {
         // Callers must pass a lowercase extension with its dot, because the comparison is
         // case-sensitive.
         return (extension.Equals(".pptx") ||
            extension.Equals(".pptm") ||
            extension.Equals(".potx") ||
            extension.Equals(".potm") ||
            extension.Equals(".ppsx") ||
            extension.Equals(".ppsm") ||
            extension.Equals(".ppam"));
      }

      /// <summary>
      /// Gets the ImageFormat for the given file path extension.
      /// </summary>
      /// <param name="path"></param>
      /// <returns></returns>
      private static System.Drawing.Imaging.ImageFormat GetImageFormatFromPath(String path)
      {
         String lowerCaseExtension = Path.GetExtension(path).ToLower();
         if (lowerCaseExtension.Equals(".bmp"))
         {
            return ImageFormat.Bmp;
         }
         else if (lowerCaseExtension.Equals(".emf"))
         {
            return ImageFormat.Emf;
         }
         else if (lowerCaseExtension.Equals(".gif"))
         {
            return ImageFormat.Gif;
         }
         else if (lowerCaseExtension.Equals(".jpeg") || lowerCaseExtension.Equals(".jpg"))
         {
            return ImageFormat.Jpeg;
         }
         else if (lowerCaseExtension.Equals(".png"))
         {
            return ImageFormat.Png;
         }
         else if (lowerCaseExtension.Equals(".tif") || lowerCaseExtension.Equals(".tiff"))
         {
            return ImageFormat.Tiff;
         }
         else if (lowerCaseExtension.Equals(".wmf"))
         {
            return ImageFormat.Wmf;
         }
         else
         {
            // This throws only when Save is reached, so all extraction work is done before an
            // unknown output extension is reported.
            throw new ImagingError(ErrorCode.UnknownFileExtensionOnOutputFile);
         }
      }

      /// <summary>
      /// Parses the command line arguments, initializing the data structure that holds them.
      /// </summary>
      /// <returns></returns>
      private static CliParams ParseCommandLineParams()
      {
         cliParams = new CliParams();
         cliParams.pageNum = 0;
         cliParams.maxWidth = CliParams.FULL_SIZE;
         cliParams.maxHeight = CliParams.FULL_SIZE;

         // The values come from GetCommandLineArgs, not from Main's args; index 0 is the program
         // path, so the loop starts at 1.
         String[] args = System.Environment.GetCommandLineArgs();
         for (int k = 1; k < args.Length; k++)
         {
            String currentArg = args[k];
            int equalsIndex = currentArg.IndexOf("=");
            if (equalsIndex < 0)
            {
               System.Console.WriteLine("Skipped the parameter \"" + currentArg + "\" because it doesn't contain an \"=\".");
               continue;
            }
            // Only the name is made lowercase; values such as paths keep their case. Everything
            // after the first "=" is the value, so "outputfile=a=b.png" gives "a=b.png".
            String argName = currentArg.Substring(0, equalsIndex).ToLower();
            String value = "";
            if (currentArg.Length > equalsIndex)
            {
               value = currentArg.Substring(equalsIndex + 1);
            }

            if (argName.Equals("inputfile"))
            {
               cliParams.inputPath = value;
            }
            else if (argName.Equals("outputfile"))
            {
               cliParams.outputPath = value;
            }
            else if (argName.Equals("pagenumber"))
            {
               // A non-numeric value makes Int32.Parse throw a FormatException, which ends as
               // UnknownErrorOccurred, not BadPageNumParameter.
               int pageNum = Int32.Parse(value);
               if (pageNum < 0)
               {
                  throw new ImagingError(ErrorCode.BadPageNumParameter);
               }
               else
               {
                  cliParams.pageNum = (uint)pageNum;
               }
            }
            else if (argName.Equals("maxwidth"))
            {
               cliParams.maxWidth = Int32.Parse(value);
               // Zero or a negative number means FULL_SIZE, i.e. no limit on that side.
               if (cliParams.maxWidth <= 0)
               {
                  cliParams.maxWidth = CliParams.FULL_SIZE;
               }
            }
            else if (argName.Equals("maxheight"))
            {
               cliParams.maxHeight = Int32.Parse(value);
               if (cliParams.maxHeight <= 0)
               {
                  cliParams.maxHeight = CliParams.FULL_SIZE;
               }
            }
            else
            {
               System.Console.WriteLine("Skipped this unrecognized parameter: " + currentArg + "...");
            }
         }

         // The input check runs first, so when both paths are missing only
         // InputFileParameterWasMissing is reported.
         if (cliParams.inputPath == null)
         {
            throw new ImagingError(ErrorCode.InputFileParameterWasMissing);
         }
         else if (cliParams.outputPath == null)
         {
            throw new ImagingError(ErrorCode.OutputFileParameterWasMissing);
         }
         return cliParams;
      }

      /// <summary>
      /// Forces release of a COM object so it can be properly GC'd and does not linger.
      /// </summary>
      /// <param name="o"></param>
      public static void DeleteComObject(object o)
      {
         if (o != null)
         {
            // ReleaseComObject returns the remaining reference count; looping to zero drops every
            // runtime-callable-wrapper reference at once.
            while (Marshal.ReleaseComObject(o) > 0)
            {
            }
         }
      }

      /// <summary>
      /// Waits until the given file can be opened for reading and writing, or the timeout has passed.
      /// </summary>
      /// <param name="tempFile"></param>
      public static void WaitUntilFileIsWritable(String tempFile, uint timeoutInMsecs)
      {
         uint totalMsecs = 0;
         // The wait advances in 200 ms steps, so a 1000 ms timeout allows up to 6 attempts. When
         // the time runs out the method returns without an error.
         while (totalMsecs <= timeoutInMsecs)
         {
            try
            {
               // Try to open the file and just close it.
               FileStream f = new FileStream(tempFile, FileMode.Open, FileAccess.ReadWrite);
               f.Close();
            }
            catch (IOException)
            {
               Thread.Sleep(200);
               totalMsecs += 200;
               continue;
            }
            // Reached only when open succeeded; the loop exits as soon as the file could be opened
            // read-write.
            break;
         }
      }

      /// <summary>
      /// Extracts the Thumbnail image from an OpenXml document,
      /// pasted onto a white background.
      /// </summary>
      /// <param name="package"></param>
      /// <returns></returns>
      public static Image ExtractThumbFromOpenXmlDoc(DocumentFormat.OpenXml.Packaging.OpenXmlPackage package)
      {
         try
         {
            // Only the first thumbnail part is used; the return inside the loop runs before the
            // finally block closes the package.
            foreach (DocumentFormat.OpenXml.Packaging.ThumbnailPart thumbPart in package.GetPartsOfType<DocumentFormat.OpenXml.Packaging.ThumbnailPart>())
            {
               using (Bitmap thumbnail = new Bitmap(package.Package.GetPart(thumbPart.Uri).GetStream()))
               {
                  return Program.PasteImageOntoWhiteBackground(thumbnail);
               }
            }
         }
         finally
         {
            package.Close();
            package.Dispose();
         }
         // Reached only when the package has no thumbnail part.
         throw new ImagingError(ErrorCode.FileDoesntContainThumbnailImage);
      }

      /// <summary>
      /// Returns a copy of the image passed in with a 32bppARGB image format, with alpha channels cleared and pasted-over
      /// with white.
      /// 
      /// This can improve the display of many images, especially those with reflections,
      /// shadows of fades from 100% opacity to 0% opacity as the copy time
      /// doesn't preserve alpha blending. Instead, to prevent black, the newly-created
      /// image wants to have a white background - and no alphas.
      /// </summary>
      /// <param name="original"></param>
      /// <returns></returns>
      public static Image PasteImageOntoWhiteBackground(Image original)
      {
         // 32bpp ARGB is used so a Graphics object can be created on it, because GDI+ cannot draw
         // on indexed pixel formats.
         Bitmap newImage = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
         // Matching the DPI keeps DrawImageUnscaled from rescaling the source by a resolution
         // ratio.
         newImage.SetResolution(original.HorizontalResolution, original.VerticalResolution);
         using (Graphics gr = Graphics.FromImage(newImage))
         {
            gr.CompositingQuality = CompositingQuality.HighQuality;
            // Clearing to white first means SourceOver blending leaves white, not black, where the
            // source is transparent.
            gr.Clear(Color.White);
            gr.CompositingMode = CompositingMode.SourceOver;
            gr.SmoothingMode = SmoothingMode.AntiAlias;
            gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gr.PixelOffsetMode = PixelOffsetMode.HighQuality;
            gr.DrawImageUnscaled(original, 0, 0);
         }
         return newImage;
      }
   }
}
