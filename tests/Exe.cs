using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace PortfolioFileProcessor.Tests
{
   /// <summary>
   /// Starts the built program with mono, as a user does, on files that the tests make.
   /// </summary>
   internal static class Exe
   {
      /// <summary>
      /// Returns a new, empty folder for one test's files.
      /// </summary>
      public static String NewFolder()
      {
         return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
      }

      /// <summary>
      /// Runs the program with the given arguments and returns its exit code, with what it printed in output.
      /// </summary>
      public static int Run(out String output, params String[] args)
      {
         // CodeBase, not Location: the test runner runs a shadow copy of the exe, away from its DLLs.
         String exe = new Uri(typeof(Program).Assembly.CodeBase).LocalPath;
         ProcessStartInfo startInfo = new ProcessStartInfo("mono", String.Join(" ", new[] { exe }.Concat(args).Select(arg => "\"" + arg + "\"")));
         startInfo.UseShellExecute = false;
         startInfo.RedirectStandardOutput = true;
         using (Process process = Process.Start(startInfo))
         {
            output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return process.ExitCode;
         }
      }

      /// <summary>
      /// Writes a PNG of the given size, filled with one colour, under the given name.
      /// </summary>
      public static void WritePng(String path, int width, int height)
      {
         using (Bitmap bitmap = new Bitmap(width, height))
         {
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
               graphics.Clear(Color.SteelBlue);
            }
            bitmap.Save(path, ImageFormat.Png);
         }
      }
   }
}
