using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace PortfolioFileProcessor.Tests
{
   public class ImageTests
   {
      /// <summary>
      /// A raster image is fitted into the limits, keeping its proportions, and saved in the
      /// format of the output's extension.
      /// </summary>
      [Fact]
      public void RasterImageIsFittedAndSavedAsJpeg()
      {
         String folder = Exe.NewFolder();
         String input = Path.Combine(folder, "in.png");
         String output = Path.Combine(folder, "out.jpg");
         Exe.WritePng(input, 400, 200);
         String printed;

         Assert.Equal(0, Exe.Run(out printed, "InputFile=" + input, "OutputFile=" + output, "MaxWidth=100", "MaxHeight=100"));
         using (Image image = Image.FromFile(output))
         {
            Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
            Assert.Equal(new Size(100, 50), image.Size);
         }
      }

      /// <summary>
      /// A limit of zero, or none, leaves that side unlimited, and the image extractor itself
      /// succeeds, with no fallback to the shell.
      /// </summary>
      [Fact]
      public void MissingLimitLeavesThatSideUnlimited()
      {
         String folder = Exe.NewFolder();
         String input = Path.Combine(folder, "in.png");
         Exe.WritePng(input, 400, 200);
         String printed;

         Assert.Equal(0, Exe.Run(out printed, "InputFile=" + input, "OutputFile=" + Path.Combine(folder, "full.png")));
         Assert.Equal("Success", printed.Trim());
         Assert.Equal(0, Exe.Run(out printed, "InputFile=" + input, "OutputFile=" + Path.Combine(folder, "narrow.png"), "MaxWidth=100"));
         Assert.Equal("Success", printed.Trim());
         using (Image full = Image.FromFile(Path.Combine(folder, "full.png")))
         using (Image narrow = Image.FromFile(Path.Combine(folder, "narrow.png")))
         {
            Assert.Equal(new Size(400, 200), full.Size);
            Assert.Equal(new Size(100, 50), narrow.Size);
         }
      }

      /// <summary>
      /// With equal limits, the image is scaled by the smaller of the two ratios.
      /// </summary>
      [Fact]
      public void MetafileIsFittedIntoEqualLimits()
      {
         String folder = Exe.NewFolder();
         String input = Path.Combine(folder, "in.wmf");
         String output = Path.Combine(folder, "out.png");
         WriteWmf(input);
         String printed;

         Assert.Equal(0, Exe.Run(out printed, "InputFile=" + input, "OutputFile=" + output, "MaxWidth=50", "MaxHeight=50"));
         using (Image image = Image.FromFile(output))
         {
            Assert.Equal(new Size(50, 25), image.Size);
         }
      }

      /// <summary>
      /// A metafile is drawn onto a white background.
      /// </summary>
      [Fact]
      public void MetafileIsDrawnOnWhite()
      {
         String folder = Exe.NewFolder();
         String input = Path.Combine(folder, "in.wmf");
         String output = Path.Combine(folder, "out.png");
         WriteWmf(input);
         String printed;

         Assert.Equal(0, Exe.Run(out printed, "InputFile=" + input, "OutputFile=" + output));
         using (Bitmap bitmap = new Bitmap(output))
         {
            Assert.Equal(new Size(200, 100), bitmap.Size);
            Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(100, 50).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(10, 10).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(190, 90).ToArgb());
         }
      }

      /// <summary>
      /// Writes a placeable metafile of 200 x 100 units, 96 to the inch, with a red rectangle
      /// from (50, 25) to (150, 75) and nothing else.
      /// </summary>
      private static void WriteWmf(String path)
      {
         short[][] records =
         {
            new short[] { 0x0103, 8 },              // SetMapMode: anisotropic
            new short[] { 0x020B, 0, 0 },           // SetWindowOrg
            new short[] { 0x020C, 100, 200 },       // SetWindowExt
            new short[] { 0x02FC, 0, 0xFF, 0, 0 },  // CreateBrushIndirect: solid, red
            new short[] { 0x012D, 0 },              // SelectObject
            new short[] { 0x041B, 75, 150, 25, 50 },// Rectangle: bottom, right, top, left
            new short[] { 0 },                      // end of file
         };
         short[] placeable = { unchecked((short)0xCDD7), unchecked((short)0x9AC6), 0, 0, 0, 200, 100, 96, 0, 0 };
         using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
         {
            short checksum = 0;
            foreach (short word in placeable)
            {
               writer.Write(word);
               checksum ^= word;
            }
            writer.Write(checksum);
            int words = 9;
            foreach (short[] record in records)
            {
               words += record.Length + 2;
            }
            // Header: in memory, 9 words long, version 3, size in words, one object, largest record, no parameters.
            writer.Write((short)1);
            writer.Write((short)9);
            writer.Write((short)0x0300);
            writer.Write(words);
            writer.Write((short)1);
            writer.Write(7);
            writer.Write((short)0);
            foreach (short[] record in records)
            {
               writer.Write(record.Length + 2);
               foreach (short word in record)
               {
                  writer.Write(word);
               }
            }
         }
      }
   }
}
