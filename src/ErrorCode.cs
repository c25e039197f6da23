/*
 * Defines the exit codes that Main returns: NoError after a successful save, the code carried by a
 * thrown ImagingError, or UnknownErrorOccurred for any other exception.
 */
namespace PortfolioFileProcessor
{
   /// <summary>
   /// Exit codes returned by the program.
   /// </summary>
   public enum ErrorCode : int
   {
      /// <summary>
      /// Zero is the only success value.
      /// </summary>
      NoError = 0,
      BadPageNumParameter = 100,
      BadMaxWeightHeightParameters = 101,
      InputFileParameterWasMissing = 102,
      OutputFileParameterWasMissing = 103,
      UnknownFileExtensionOnInputFile = 104,
      UnknownFileExtensionOnOutputFile = 105,
      /// <summary>
      /// Thrown when an extractor returns null, and by the rich-text extractor for any failure
      /// while rendering.
      /// </summary>
      CantOpenInputFile = 200,
      CantGetRequestedPageNum = 201,
      CouldntGetDataFromClipboard = 202,
      ExtractedDataWasntAnImage = 203,
      BadDimensionsForInputImage = 204,
      UnknownErrorOccurred = 205,
      CantLoadImagingHostApp = 206,
      CantWriteToOutputFileLocation = 207,
      WaitedTooLongForClipboard = 208,
      CouldntCopyImageToClipboard = 209,
      FileDoesntContainThumbnailImage = 210,
   }
}
