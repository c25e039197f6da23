using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace PortfolioFileProcessor.Tests
{
   public class ShellTests
   {
      /// <summary>
      /// A file of no listed kind that is an image comes out at the shell's extra-large size.
      /// </summary>
      [Fact]
      public void ImageOfAnotherKindIsFittedInto1024()
      {
         String folder = Exe.NewFolder();
         String input = Path.Combine(folder, "in.dat");
         String output = Path.Combine(folder, "out.png");
         Exe.WritePng(input, 2000, 1000);
         String printed;

         Assert.Equal(0, Exe.Run(out printed, "InputFile=" + input, "OutputFile=" + output));
         using (Image image = Image.FromFile(output))
         {
            Assert.Equal(new Size(1024, 512), image.Size);
         }
      }

      /// <summary>
      /// A file that is no image comes out as its icon.
      /// </summary>
      [Fact]
      public void OtherFileGivesItsIcon()
      {
         String folder = Exe.NewFolder();
         String input = Path.Combine(folder, "in.pdf");
         String output = Path.Combine(folder, "out.png");
         File.WriteAllText(input, "%PDF-1.4 a few bytes");
         String printed;

         Assert.Equal(0, Exe.Run(out printed, "InputFile=" + input, "OutputFile=" + output));
         using (Image image = Image.FromFile(output))
         {
            Assert.InRange(image.Width, 1, 256);
            Assert.InRange(image.Height, 1, 256);
         }
      }

      /// <summary>
      /// Spreadsheets and presentations stop at the refused licence and fall back to the shell.
      /// </summary>
      [Fact]
      public void SpreadsheetAndPresentationFallBackToTheShell()
      {
         String folder = Exe.NewFolder();
         String printed;

         foreach (String kind in new[] { "xlsx", "pptx" })
         {
            String input = Path.Combine(folder, "in." + kind);
            String output = Path.Combine(folder, kind + ".png");
            File.WriteAllText(input, "not read");
            Assert.Equal(0, Exe.Run(out printed, "InputFile=" + input, "OutputFile=" + output));
            Assert.Contains("SetLicense", printed);
            Assert.Contains("Retrying with generic Shell Extractor", printed);
            Assert.True(File.Exists(output), kind);
         }
      }
   }
}
