/*
 * An exception that carries an ErrorCode. Its ToString gives the code's name and, for a missing
 * input or output file parameter, also the expected command-line usage.
 */
using System;

namespace PortfolioFileProcessor
{
    public class ImagingError : Exception
    {
        public ErrorCode errorCode;

        public ImagingError(ErrorCode errorCode)
        {
            this.errorCode = errorCode;
        }
        public override string ToString()
        {
            String description = errorCode.ToString();

            // Only the two missing-parameter codes add usage text; every other code yields just
            // its enum name.
            switch (errorCode)
            {
                case ErrorCode.InputFileParameterWasMissing:
                case ErrorCode.OutputFileParameterWasMissing:
                    description += "\nBad command line parameters. The expected format is:\n";
                    description += @"PortfolioImageExtractor.exe ""InputFile=C:\Folder Name\using quotes for grouping\FileName.pdf"" OutputFile=C:\Tmp\TempFile.jpg [PageNumber=0-BasedNumber] [MaxWidth=FullSize] [MaxHeight=FullSize]" + "\n";
                    break;
                default:
                    break;
            }

            return description;
        }
    }
}
