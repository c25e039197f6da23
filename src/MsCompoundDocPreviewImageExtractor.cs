using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;

namespace PortfolioFileProcessor
{
    class MsCompoundDocPreviewImageExtractor : ImageExtractor
    {
        [DllImport("PortfolioImageExtractorSupport.dll", CharSet = CharSet.Unicode)]
        private static extern int GetThumbnailFromCompoundDoc(String inFilePath, StringBuilder outFilePath);

        public System.Drawing.Image ExtractImage(string inputPath, uint pageNum, int maxWidth, int maxHeight)
        {
            // The native call writes into this buffer the path of a temporary image file it
            // created, up to its capacity of 300 characters.
            StringBuilder outPathBuffer = new StringBuilder(300);
            int retval = GetThumbnailFromCompoundDoc(inputPath, outPathBuffer);

            // Zero means success, and any other value is taken as an ErrorCode.
            if (retval == 0)
            {
                String path = outPathBuffer.ToString();
                // The image is read from a copy of the file's bytes, so the file is not held open
                // and can be deleted once it has been loaded, leaving nothing behind.
                Image img = new Bitmap(new MemoryStream(File.ReadAllBytes(path)));
                File.Delete(path);
                return Program.PasteImageOntoWhiteBackground(img);
            }

            throw new ImagingError((ErrorCode)retval);
        }
    }
}
