/*
 * Checks that the file exists, then asks the Windows shell for its extra-large thumbnail bitmap
 * through the Windows API Code Pack; the page and size arguments are ignored.
 */
using System;
using System.IO;
using System.Drawing;

using Microsoft.WindowsAPICodePack.Shell;

namespace PortfolioFileProcessor
{
    class ShellFileThumbnailExtractor : ImageExtractor
    {
        [STAThread]
        public System.Drawing.Image ExtractImage(string inputPath, uint pageNum, int maxWidth, int maxHeight)
        {
            if (File.Exists(inputPath) == false) throw new ImagingError(ErrorCode.CantOpenInputFile);

            using (ShellFile shellFile = ShellFile.FromFilePath(inputPath))
            {
                return shellFile.Thumbnail.ExtraLargeBitmap;
            }
        }
    }
}
