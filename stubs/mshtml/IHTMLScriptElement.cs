// Stand-in for Internet Explorer's mshtml DOM interop: the one interface that the program uses.
using System;

namespace mshtml
{
   /// <summary>
   /// A script element of the page, whose text can be replaced.
   /// </summary>
   public interface IHTMLScriptElement
   {
      String text { get; set; }
   }
}
