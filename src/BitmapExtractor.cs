/*
 * Loads an image file with System.Drawing and redraws it into a new bitmap using high-quality
 * bicubic interpolation. The image is shrunk, never enlarged, to fit within the limits while
 * keeping its aspect ratio. A missing file raises ImagingError with CantOpenInputFile.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PortfolioFileProcessor
{
    class BitmapExtractor : ImageExtractor
    {
        [STAThread]
        public Image ExtractImage(string inputPath, uint pageNum, int maxWidth, int maxHeight)
        {
            // Checked first so that a missing file is reported as CantOpenInputFile rather than as
            // whatever exception Image.FromFile raises.
            if (System.IO.File.Exists(inputPath) == false) throw new ImagingError(ErrorCode.CantOpenInputFile);

            using (Image inputImage = Image.FromFile(inputPath))
            {
                int width = inputImage.Width;
                int height = inputImage.Height;
                // A zero limit (CliParams.FULL_SIZE) leaves that side unlimited.
                if (maxWidth == CliParams.FULL_SIZE) maxWidth = width;
                if (maxHeight == CliParams.FULL_SIZE) maxHeight = height;

                float scale = 1.0F;

                // Scaling happens only when a side exceeds its limit, and the smaller ratio is
                // used so that both sides fit; for example, 4000x3000 within 800x800 gives 0.2 and
                // 0.267, so 0.2 is chosen and the output is 800x600.
                if (maxWidth < width || maxHeight < height)
                {
                    float widthScale = (float)maxWidth / width;
                    float heightScale = (float)maxHeight / height;

                    if (widthScale < heightScale)
                    {
                        scale = widthScale;
                    }
                    else
                    {
                        scale = heightScale;
                    }
                }

                // At least one pixel a side, as truncation gives zero for a very small scale.
                int adjustedWidth = Math.Max(1, (int)(width * scale));
                int adjustedHeight = Math.Max(1, (int)(height * scale));

                // The pixels are drawn into a separate bitmap, so the result does not depend on
                // the input image, which is released when the using block ends.
                Bitmap outputImage = new Bitmap(adjustedWidth, adjustedHeight);
                using (Graphics gfx = Graphics.FromImage(outputImage))
                {
                    gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    gfx.DrawImage(inputImage, 0, 0, adjustedWidth, adjustedHeight);
                    gfx.Dispose();
                }

                inputImage.Dispose();

                return outputImage;
            }
        }
    }
}
