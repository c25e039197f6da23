using System;
using System.Drawing;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Xunit;

namespace PortfolioFileProcessor.Tests
{
   public class DocumentTests
   {
      /// <summary>
      /// A document is laid out on US Letter pages at 300 DPI, and PageNumber picks the page,
      /// the last one for a number past the end.
      /// </summary>
      [Fact]
      public void PageNumberPicksThePage()
      {
         String folder = Exe.NewFolder();
         String input = Path.Combine(folder, "in.txt");
         // A hundred lines fill two pages and part of a third.
         File.WriteAllLines(input, Enumerable.Range(1, 100).Select(k => "Line " + k));
         String printed;

         foreach (String page in new[] { "2", "3", "99" })
         {
            Assert.Equal(0, Exe.Run(out printed, "InputFile=" + input, "OutputFile=" + Path.Combine(folder, page + ".png"), "PageNumber=" + page));
            Assert.Equal("Success", printed.Trim());
         }
         using (Image image = Image.FromFile(Path.Combine(folder, "2.png")))
         {
            Assert.Equal(new Size(2550, 3300), image.Size);
         }
         byte[] third = File.ReadAllBytes(Path.Combine(folder, "3.png"));
         Assert.NotEqual(File.ReadAllBytes(Path.Combine(folder, "2.png")), third);
         Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "99.png")), third);
      }

      /// <summary>
      /// The text of an RTF and of a DOCX document is drawn inside the page's margins.
      /// </summary>
      [Fact]
      public void RtfAndDocxAreDrawnInsideTheMargins()
      {
         String folder = Exe.NewFolder();
         File.WriteAllText(Path.Combine(folder, "in.rtf"), @"{\rtf1\ansi{\fonttbl{\f0 Times;}}\f0 An {\b RTF} document\par with two paragraphs\par}");
         using (WordprocessingDocument document = WordprocessingDocument.Create(Path.Combine(folder, "in.docx"), DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
         {
            document.AddMainDocumentPart().Document = new Document(new Body(new Paragraph(new Run(new Text("A DOCX document")))));
         }
         String printed;

         foreach (String kind in new[] { "rtf", "docx" })
         {
            String output = Path.Combine(folder, kind + ".png");
            Assert.Equal(0, Exe.Run(out printed, "InputFile=" + Path.Combine(folder, "in." + kind), "OutputFile=" + output, "MaxWidth=850"));
            Assert.Equal("Success", printed.Trim());
            using (Bitmap page = new Bitmap(output))
            {
               // At 850 x 1100 pixels the 1 inch margins are 100 pixels wide.
               Assert.Equal(new Size(850, 1100), page.Size);
               bool darkInside = false;
               for (int x = 0; x < page.Width; x++)
               {
                  for (int y = 0; y < page.Height; y++)
                  {
                     float brightness = page.GetPixel(x, y).GetBrightness();
                     if (x < 95 || y < 95 || x > 755 || y > 1005)
                     {
                        Assert.True(brightness > 0.9f, kind + ": not white at " + x + ", " + y);
                     }
                     darkInside |= brightness < 0.3f;
                  }
               }
               Assert.True(darkInside, kind + ": no text");
            }
         }
      }
   }
}
