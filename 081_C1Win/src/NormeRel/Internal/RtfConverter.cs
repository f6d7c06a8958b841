/*
 * Converts between RTF and HTML through the clipboard, using a hidden RichTextBox and WebBrowser
 * held in one lazily created static instance. RTF to HTML loads the text into the RichTextBox,
 * copies it, pastes it into a blank browser document and returns the body's outer HTML. HTML to
 * RTF loads the markup into the browser, strips comment and marker elements, then copies
 * everything and pastes it into the RichTextBox. Both directions save the clipboard's data object
 * first and restore it after the paste.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    internal class RtfConverter : UserControl
    {
        private IContainer components;
        private RichTextBox richTextBox;
        private WebBrowser webBrowser;
        private const string _documentText = "<html><body contenteditable='true'></body></html>";
        /// <summary>
        /// Regex patterns for DIR opening tags with any attributes and for DIR closing tags.
        /// Removing them keeps the tags' content.
        /// </summary>
        private static string[] _replacements = { "<DIR[^>]*>", "</DIR>" };
        /// <summary>
        /// Created on the first conversion and reused after that.
        /// </summary>
        private static RtfConverter _converter = null;

        public static string ConvertToXHTML(string text)
        {
            if (_converter == null) _converter = new RtfConverter();
            return _converter.ConvertToXHTMLInt(text);
        }

        public static string ConvertToRTF(string text)
        {
            if (_converter == null) _converter = new RtfConverter();
            return _converter.ConvertToRTFInt(text);
        }

        public RtfConverter()
        {
            InitializeComponent();
        }

         
        private void InitWebBrowser()
        {
            InitWebBrowser(null);
        }

        private void InitWebBrowser(string text)
        {
            // Loading DocumentText is asynchronous. The loop pumps messages until ReadyState
            // reaches Complete, so Document can be used as soon as this returns.
            webBrowser.DocumentText = (text == null) ? _documentText : text;
            while (webBrowser.ReadyState != WebBrowserReadyState.Complete)
            {
                
                System.Threading.Thread.Sleep(1);
                Application.DoEvents();
            }
        }

        private string ConvertToXHTMLInt(string text)
        {
            try
            {
                // If the text isn't valid RTF, the setter throws and the text is loaded as plain
                // text instead.
                richTextBox.Rtf = text;
            }
            catch
            {
                richTextBox.Text = text;
            }

            // Saved before Copy overwrites the clipboard, and restored after the paste.
            IDataObject dataObject = Clipboard.GetDataObject();

            richTextBox.SelectAll();
            richTextBox.Copy();

            InitWebBrowser();

            IHTMLDocument2 document = webBrowser.Document.DomDocument as IHTMLDocument2;
            Common.ExecuteCommand(document, MSHTML_COMMAND_IDS.IDM_PASTE, null);
            Common.RestoreClipboard(dataObject);

            // The result includes the body tag itself; CRLF pairs are removed.
            string buffer = document.body.outerHTML.Replace("\r\n","");

            foreach (string repl in _replacements)
            {
                buffer = System.Text.RegularExpressions.Regex.Replace(buffer, repl, "");
            }
            return buffer;
        }

        
        private string ConvertToRTFInt(string text)
        {

            InitWebBrowser(text);
            IHTMLDocument2 document = webBrowser.Document.DomDocument as IHTMLDocument2;
            // Comment and marker elements are removed so they don't reach the RTF.
            CorrectXHTMLDocument(document);
            IDataObject dataObject = Clipboard.GetDataObject();

            Common.ExecuteCommand(document, MSHTML_COMMAND_IDS.IDM_SELECTALL, null);
            Common.ExecuteCommand(document, MSHTML_COMMAND_IDS.IDM_COPY, null);

            richTextBox.Clear();
            richTextBox.Paste();
            Common.RestoreClipboard(dataObject);
            return richTextBox.Rtf;
        }

        private void CorrectXHTMLDocument(IHTMLDocument2 document)
        {
            IHTMLElement body = document.body;
            if (body != null)
            {
                IHTMLElementCollection all = body.all as IHTMLElementCollection;
                if (all != null)
                {
                    // Removing shifts the live collection, so the elements are removed after it
                    // was walked.
                    List<IHTMLElement> toRemove = new List<IHTMLElement>();
                    foreach (IHTMLElement elem in all)
                    {
                        if (CommentSupport.IsCommentOrMarkerElement(elem))
                        {
                            toRemove.Add(elem);
                            continue;
                        }
                        // Elements that stay are released at once; collected ones are released
                        // after their removal.
                        Common.ReleaseComObject(elem);
                    }
                    for (int i = toRemove.Count - 1; i >= 0; i--)
                    {
                        Common.RemoveHTMLElement(toRemove[i]);
                        Common.ReleaseComObject(toRemove[i]);
                    }
                    Common.ReleaseComObject(all);
                }
                Common.ReleaseComObject(body);
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.richTextBox = new RichTextBox();
            this.webBrowser = new WebBrowser();
            this.SuspendLayout();
            // 
            // richTextBox
            // 
            this.richTextBox.Location = new System.Drawing.Point(6, 4);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.Size = new System.Drawing.Size(134, 70);
            this.richTextBox.TabIndex = 0;
            this.richTextBox.Text = "";
            // 
            // webBrowser
            // 
            this.webBrowser.Location = new System.Drawing.Point(11, 80);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(128, 59);
            this.webBrowser.TabIndex = 1;
            // 
            // RtfConverter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.richTextBox);
            this.Name = "RtfConverter";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
