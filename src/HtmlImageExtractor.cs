using System;

using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Runtime.InteropServices.ComTypes;

using mshtml;

namespace PortfolioFileProcessor
{
    class HtmlImageExtractor : ImageExtractor
    {
        WebBrowser browser;

        [STAThread]
        public System.Drawing.Image ExtractImage(string inputPath, uint pageNum, int maxWidth, int maxHeight)
        {
            // Zero means no limit given, so each side is capped at 2000 pixels instead.
            if (maxWidth == CliParams.FULL_SIZE) maxWidth = 2000;
            if (maxHeight == CliParams.FULL_SIZE) maxHeight = 2000;

            // The control is disposed however the extraction ends.
            using (browser = new WebBrowser())
            {
                browser.Width = 800;   // These numbers initially defined the size of the rendering, but
                browser.Height = 600;  // they are replaced by more accurate numbers below
                browser.ScriptErrorsSuppressed = true;   // Give us control over handling script errors
                browser.ScrollBarsEnabled = false;
                browser.AllowNavigation = false;       // Don't follow links to other pages.
                // Both handlers are attached before Navigate so the Navigated event cannot fire
                // unhandled.
                browser.Navigated += new WebBrowserNavigatedEventHandler(browser_Navigated);
                browser.NewWindow += new System.ComponentModel.CancelEventHandler(browser_NewWindow);          // Avoid popups being opened in another window.

                // Add path parameter as file, navigate

                String path = String.Format("file:///{0}", inputPath);

                browser.Navigate(path);

                // Wait for the file to load or timeout

                DateTime startTime = DateTime.Now;

                // The control runs on this thread, so Application.DoEvents must pump messages or
                // ReadyState would never advance. The loop polls every half second and gives up after
                // three minutes.
                while (browser.ReadyState != WebBrowserReadyState.Complete)
                {
                    Application.DoEvents();
                    Thread.Sleep(500);
                    if ((DateTime.Now - startTime).TotalSeconds > 3 * 60) // 3 minute timeout
                    {
                        browser.Stop();
                        throw new ImagingError(ErrorCode.CantOpenInputFile);
                    }
                }


                // A document URL that differs from the requested one means the file itself was not
                // what loaded.
                if (browser.Url.Equals(browser.Document.Url) == false)
                {
                    throw new ImagingError(ErrorCode.CantOpenInputFile);
                }
         

                return GetBitmapFromLoadedDocument(maxWidth, maxHeight);
            }
        }


        // Seems to prevent "Do you want to open a different file?" popup from being an issue
        private void browser_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
        }


        /*
        Script dialogs on the page would block or spoil the rendering, so once the
        page has navigated, replacement alert, confirm and prompt functions that do
        nothing are injected at the start of the head element.
        */
        private void browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            HtmlDocument currentDocument = browser.Document;

            // If no script, return
            if (currentDocument.GetElementsByTagName("script").Count == 0)
            {
                return;   // So as not to inject an unnecessary script
            }
            // Otherwise get head element
            HtmlElementCollection headElements = currentDocument.GetElementsByTagName("head");
            // If not exist, return
            if (headElements.Count == 0) return;
            HtmlElement head = headElements[0];

            // Create the script element to inject
            HtmlElement scriptNode = currentDocument.CreateElement("script");
            // Confirm returns false and prompt returns its default value, so scripts carry on
            // without waiting for input.
            IHTMLScriptElement scriptElement = (IHTMLScriptElement)scriptNode.DomElement;
            // set JavaScript function
            scriptElement.text = "function alert(a){}; function confirm(a){return false;}; function prompt(a, b){return b;};";
            // Set the element to be inserted 
            head.InsertAdjacentElement(HtmlElementInsertionOrientation.AfterBegin, scriptNode);
        }

        /// <summary>
        /// Draws the top-left part of the page at 1:1, at most maxWidth by maxHeight. Content
        /// beyond that is cropped, not scaled.
        /// </summary>
        Bitmap GetBitmapFromLoadedDocument(int maxWidth, int maxHeight)
        {
            Rectangle renderRect = browser.Document.Body.ScrollRectangle;

            int width = (renderRect.Width > maxWidth) ? maxWidth : renderRect.Width;
            int height = (renderRect.Height > maxHeight) ? maxHeight : renderRect.Height;

            Rectangle rectToRenderTo = new Rectangle(renderRect.Location, new Size(width, height));

            // The control is sized to match the bitmap so both cover the same area.
            browser.Width = rectToRenderTo.Width;
            browser.Height = rectToRenderTo.Height;

            Bitmap bitmap = new Bitmap(rectToRenderTo.Width, rectToRenderTo.Height);
            IViewObject viewObject = browser.Document.DomDocument as IViewObject;
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The device context must be released before the Graphics is used again or
                // disposed. The same rectangle serves as the draw bounds.
                IntPtr ptr = g.GetHdc();
                viewObject.Draw((uint)DVASPECT.DVASPECT_CONTENT, -1, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, ptr, ref rectToRenderTo, ref rectToRenderTo, IntPtr.Zero, 0);
                g.ReleaseHdc(ptr);
            }
            return bitmap;
        }
    }
}
