// Stand-in for the DevExpress RichEdit control, which is not served here: it reads the text of
// a plain-text, RTF or Open XML document, a line a paragraph.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace DevExpress.XtraRichEdit
{
   /// <summary>
   /// Holds the text of a loaded document.
   /// </summary>
   public class RichEditControl : Component
   {
      /// <summary>
      /// The document's text, its paragraphs separated by line breaks.
      /// </summary>
      public String Text { get; private set; }

      /// <summary>
      /// Reads the document at path. Binary Word documents are not supported.
      /// </summary>
      public void LoadDocument(String path)
      {
         switch (Path.GetExtension(path).ToLower())
         {
            case ".txt":
            case ".text":
               Text = File.ReadAllText(path);
               break;
            case ".rtf":
               using (RichTextBox richTextBox = new RichTextBox())
               {
                  richTextBox.Rtf = File.ReadAllText(path);
                  Text = richTextBox.Text;
               }
               break;
            case ".docx":
            case ".dotx":
            case ".docm":
            case ".dotm":
               using (WordprocessingDocument document = WordprocessingDocument.Open(path, false))
               {
                  Text = String.Join("\n", document.MainDocumentPart.Document.Body.Descendants<Paragraph>().Select(paragraph => paragraph.InnerText));
               }
               break;
            default:
               throw new NotSupportedException("This document format can't be read: " + path);
         }
      }
   }
}
