/*
 * Converts between RTF or plain text and XHTML with a hidden RichTextBox and WebBrowser, moving
 * content between them through the system clipboard. The clipboard content present before each
 * conversion is read first and put back after the browser commands, so the user's clipboard is
 * kept. Both static entry points share one instance, created on first use, whose two controls are
 * reused for every call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;


namespace C1.Win.NormeRel.Internal
{
    internal class RtfConverter : UserControl
    {
        /// <summary>
        /// Loaded when no text is given, so the browser always has an editable body to work on.
        /// </summary>
        private const string EmptyDocument = "<html><body contenteditable='true'></body></html>";

        /// <summary>
        /// Case-sensitive patterns that strip DIR tags but keep their content, so
        /// "&lt;DIR&gt;&lt;P&gt;a&lt;/P&gt;&lt;/DIR&gt;" becomes "&lt;P&gt;a&lt;/P&gt;"; lowercase
        /// "&lt;dir&gt;" is not matched.
        /// </summary>
        private static string[] _removePatterns = new string[] { "<DIR[^>]*>", "</DIR>" };
        private static RtfConverter _instance = null;

        private IContainer components;
        private RichTextBox richTextBox;
        private WebBrowser webBrowser;

        /// <summary>
        /// Converts RTF (or plain text) to XHTML.
        /// </summary>
        public static string ConvertToXHTML(string text)
        {
            // Later calls reuse this instance and its controls.
            if (_instance == null)
            {
                _instance = new RtfConverter();
            }
            return _instance.ConvertToXHTMLInt(text);
        }

        /// <summary>
        /// Converts XHTML to RTF.
        /// </summary>
        public static string ConvertToRTF(string text)
        {
            if (_instance == null)
            {
                _instance = new RtfConverter();
            }
            return _instance.ConvertToRTFInt(text);
        }

        /// <summary>
        /// Initialize a new instance of RtfConverter form.
        /// </summary>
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
            // DocumentText loads asynchronously, so the loop pumps messages until loading is
            // complete; without DoEvents ReadyState would not advance on this thread.
            webBrowser.DocumentText = text ?? EmptyDocument;
            while (webBrowser.ReadyState != WebBrowserReadyState.Complete)
            {
                Thread.Sleep(1);
                Application.DoEvents();
            }
        }

        private string ConvertToXHTMLInt(string text)
        {
            try
            {
                // Setting Rtf throws on text that is not valid RTF, and the catch then loads it as
                // plain text.
                richTextBox.Rtf = text;
            }
            catch
            {
                richTextBox.Text = text;
            }

            // Saved before Copy replaces the clipboard content, and restored once the browser
            // command has run.
            System.Windows.Forms.IDataObject clipboardData = Clipboard.GetDataObject();
            richTextBox.SelectAll();
            richTextBox.Copy();
            InitWebBrowser();

            IHTMLDocument2 document = webBrowser.Document.DomDocument as IHTMLDocument2;
            ComHelper.ExecCommand(document, ResourceId.V26, null);
            ComHelper.RestoreClipboard(clipboardData);

            // Line breaks are removed from the body markup before the DIR tags are stripped.
            string html = document.body.outerHTML.Replace("\r\n", "");
            foreach (string pattern in _removePatterns)
            {
                html = Regex.Replace(html, pattern, "");
            }
            return html;
        }

        private string ConvertToRTFInt(string text)
        {
            // The given XHTML becomes the browser document, after the load has completed.
            InitWebBrowser(text);

            IHTMLDocument2 document = webBrowser.Document.DomDocument as IHTMLDocument2;
            CorrectXHTMLDocument(document);

            System.Windows.Forms.IDataObject clipboardData = Clipboard.GetDataObject();
            ComHelper.ExecCommand(document, ResourceId.V31, null);
            ComHelper.ExecCommand(document, ResourceId.V15, null);
            // Clearing first means the pasted content alone makes up the returned RTF.
            richTextBox.Clear();
            richTextBox.Paste();
            ComHelper.RestoreClipboard(clipboardData);

            return richTextBox.Rtf;
        }

        // removes comment elements before the document is converted
        private void CorrectXHTMLDocument(IHTMLDocument2 document)
        {
            IHTMLElement body = document.body;
            if (body != null)
            {
                IHTMLElementCollection all = body.all as IHTMLElementCollection;
                if (all != null)
                {
                    // Every enumerated element is released, whether or not it was removed. Removing
                    // shifts the live collection, so the elements are removed after it was walked.
                    List<IHTMLElement> toRemove = new List<IHTMLElement>();
                    foreach (IHTMLElement element in all)
                    {
                        if (CommentDesigner.IsCommentPart(element))
                        {
                            toRemove.Add(element);
                            continue;
                        }
                        ComHelper.ReleaseComObject(element);
                    }
                    // all lists elements in document order, so walking backwards removes
                    // descendants before their ancestors.
                    for (int i = toRemove.Count - 1; i >= 0; i--)
                    {
                        ComHelper.RemoveElement(toRemove[i]);
                        ComHelper.ReleaseComObject(toRemove[i]);
                    }
                    ComHelper.ReleaseComObject(all);
                }
                ComHelper.ReleaseComObject(body);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only creates the two controls and sets their layout; they are never shown to the user.
        /// </summary>
        private void InitializeComponent()
        {
            this.richTextBox = new RichTextBox();
            this.webBrowser = new WebBrowser();
            this.SuspendLayout();
            // 
            // richTextBox
            // 
            this.richTextBox.Location = new Point(6, 4);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.Size = new Size(134, 70);
            this.richTextBox.TabIndex = 0;
            this.richTextBox.Text = "";
            // 
            // webBrowser
            // 
            this.webBrowser.Location = new Point(11, 80);
            this.webBrowser.MinimumSize = new Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new Size(128, 59);
            this.webBrowser.TabIndex = 1;
            // 
            // RtfConverter
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.richTextBox);
            this.Name = "RtfConverter";
            this.ResumeLayout(false);
        }
    }
}
