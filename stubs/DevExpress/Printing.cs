// Stand-in for DevExpress printing, which is not served here: it word-wraps the text of a
// RichEditControl onto US Letter pages and draws a page, black on white, as an image.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;

namespace DevExpress.XtraPrinting
{
   /// <summary>
   /// The document that a link creates.
   /// </summary>
   public class PrintingSystem : Component
   {
      public int PageCount { get; internal set; }
   }

   public enum ImageExportMode
   {
      SingleFilePageByPage
   }

   /// <summary>
   /// Which page to export, and how.
   /// </summary>
   public class ImageExportOptions
   {
      /// <summary>
      /// The 1-based number of the page.
      /// </summary>
      public String PageRange { get; set; }
      public ImageFormat Format { get; set; }
      public ImageExportMode ExportMode { get; set; }
      /// <summary>
      /// Dots per inch.
      /// </summary>
      public int Resolution { get; set; }
   }
}

namespace DevExpress.XtraPrintingLinks
{
   /// <summary>
   /// Lays out the text of a RichEditControl on pages.
   /// </summary>
   public class PrintableComponentLink : System.ComponentModel.Component
   {
      // US Letter with 1 inch margins, in inches, and a 12 pt font with 1.2 line spacing.
      private const float PageWidth = 8.5f;
      private const float PageHeight = 11f;
      private const float Margin = 1f;
      private const float FontPoints = 12f;
      private const float LineSpacing = 1.2f;
      // The resolution at which the lines are measured; ExportToImage draws them at its own.
      private const int LayoutResolution = 300;

      private List<List<String>> pages;

      public PrintableComponentLink(PrintingSystem printingSystem)
      {
         PrintingSystem = printingSystem;
      }

      public PrintingSystem PrintingSystem { get; private set; }
      public RichEditControl Component { get; set; }

      /// <summary>
      /// Word-wraps the text into lines and the lines into pages, at least one page.
      /// </summary>
      public void CreateDocument()
      {
         int linesPerPage = (int)((PageHeight - 2 * Margin) * LayoutResolution / LineHeight(LayoutResolution));
         float lineWidth = (PageWidth - 2 * Margin) * LayoutResolution;
         pages = new List<List<String>> { new List<String>() };
         using (Bitmap scratch = new Bitmap(1, 1))
         using (Graphics graphics = Graphics.FromImage(scratch))
         using (Font font = CreateFont(LayoutResolution))
         {
            foreach (String paragraph in Component.Text.Split('\n'))
            {
               String line = "";
               foreach (String word in paragraph.TrimEnd('\r').Split(' '))
               {
                  String longer = line.Length == 0 ? word : line + " " + word;
                  if (line.Length > 0 && graphics.MeasureString(longer, font, PointF.Empty, StringFormat.GenericTypographic).Width > lineWidth)
                  {
                     AddLine(line, linesPerPage);
                     longer = word;
                  }
                  line = longer;
               }
               AddLine(line, linesPerPage);
            }
         }
         PrintingSystem.PageCount = pages.Count;
      }

      /// <summary>
      /// Draws page PageRange at Resolution dots per inch and writes it to stream in Format.
      /// </summary>
      public void ExportToImage(Stream stream, ImageExportOptions options)
      {
         int resolution = options.Resolution;
         List<String> page = pages[Int32.Parse(options.PageRange) - 1];
         using (Bitmap bitmap = new Bitmap((int)(PageWidth * resolution), (int)(PageHeight * resolution)))
         {
            bitmap.SetResolution(resolution, resolution);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Font font = CreateFont(resolution))
            {
               graphics.Clear(Color.White);
               graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
               for (int k = 0; k < page.Count; k++)
               {
                  graphics.DrawString(page[k], font, Brushes.Black, Margin * resolution, Margin * resolution + k * LineHeight(resolution), StringFormat.GenericTypographic);
               }
            }
            bitmap.Save(stream, options.Format);
         }
      }

      private void AddLine(String line, int linesPerPage)
      {
         if (pages[pages.Count - 1].Count == linesPerPage)
         {
            pages.Add(new List<String>());
         }
         pages[pages.Count - 1].Add(line);
      }

      // Sized in pixels: libgdiplus mishandles Graphics.PageUnit for text.
      private static Font CreateFont(int resolution)
      {
         return new Font(FontFamily.GenericSerif, FontPoints * resolution / 72, GraphicsUnit.Pixel);
      }

      private static float LineHeight(int resolution)
      {
         return FontPoints * LineSpacing * resolution / 72;
      }
   }
}
