using System;
using System.IO;
using Xunit;

namespace PortfolioFileProcessor.Tests
{
   public class CommandLineTests
   {
      /// <summary>
      /// Each error of the command line ends the program with its ErrorCode as the exit code.
      /// </summary>
      [Fact]
      public void ErrorsGiveTheirCodes()
      {
         String folder = Exe.NewFolder();
         String input = Path.Combine(folder, "in.png");
         String output = "OutputFile=" + Path.Combine(folder, "out.png");
         Exe.WritePng(input, 10, 10);
         String printed;

         // Only OutputFile is given, so both the error's name and the usage text are printed.
         Assert.Equal(102, Exe.Run(out printed, output));
         Assert.Contains("InputFileParameterWasMissing", printed);
         Assert.Contains("The expected format is", printed);
         Assert.Equal(103, Exe.Run(out printed, "InputFile=" + input));
         // Both files are named, so the negative page number alone gives 100.
         Assert.Equal(100, Exe.Run(out printed, "InputFile=" + input, output, "PageNumber=-1"));
         // The output extension decides the format; an unknown one gives 105.
         Assert.Equal(105, Exe.Run(out printed, "InputFile=" + input, "OutputFile=" + Path.Combine(folder, "out.xyz")));
         Assert.Equal(200, Exe.Run(out printed, "InputFile=" + Path.Combine(folder, "missing.png"), output));
         Assert.Contains("CantOpenInputFile", printed);
      }
   }
}
