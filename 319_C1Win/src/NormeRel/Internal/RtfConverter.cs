/*
 * Converts between RTF and HTML by passing the content through the Windows clipboard, using a
 * RichTextBox and a WebBrowser that this control hosts. The static entry points create one shared
 * instance on first use and route every later call through it. For RTF to HTML, the RTF is loaded
 * into the rich text box and copied, then pasted into an empty editable browser document, whose
 * body markup is read back. For HTML to RTF, the markup is loaded into the browser and cleaned,
 * then selected, copied and pasted into the rich text box, whose Rtf is returned. Both directions
 * save the clipboard before they use it and restore it afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace C1.Win.NormeRel.Internal
{
    internal class RtfConverter : UserControl
    {
        /// <summary>
        /// Created lazily by the first call to either static method, then reused, so both
        /// conversions share the same two child controls.
        /// </summary>
        private static RtfConverter instance = null;
        public static string ConvertToXHTML(string text)
        {
            if (instance == null)
            {
                instance = new RtfConverter();
            }
            return instance.ConvertToXHTMLInt(text);
        }

        public static string ConvertToRTF(string text)
        {
            if (instance == null)
            {
                instance = new RtfConverter();
            }
            return instance.ConvertToRTFInt(text);
        }

        public RtfConverter()
        {
            InitializeComponent();
        }

        private void InitWebBrowser()
        {
            InitWebBrowser(null);
        }

        /// <summary>
        /// A null text loads an empty body with contenteditable set, so the paste command in
        /// ConvertToXHTMLInt has an editable target. Setting DocumentText loads the page
        /// asynchronously, so the loop pumps messages until the ready state is Complete. Only then
        /// can the DOM be read.
        /// </summary>
        private void InitWebBrowser(string text)
        {
            webBrowser.DocumentText = text ?? "<html><body contenteditable='true'></body></html>";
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
                // The Rtf setter rejects input that is not valid RTF, so such input falls back to
                // being loaded as plain text.
                richTextBox.Rtf = text;
            }
            catch
            {
                richTextBox.Text = text;
            }
            // Copy and paste below overwrite the user's clipboard, so its current contents are
            // kept here and put back after the paste.
            IDataObject objectBackup = Clipboard.GetDataObject();

            richTextBox.SelectAll();
            richTextBox.Copy();

            InitWebBrowser();


            HTML.IHTMLDocument2 doc = webBrowser.Document.DomDocument as HTML.IHTMLDocument2;

            // The paste lands in the editable body that the parameterless InitWebBrowser loaded.
            Common.ExecuteCommand(doc, HTML.MSHTML_COMMAND_IDS.IDM_PASTE, null);

            Common.RestoreClipboard(objectBackup);

            // Dropping CRLF pairs joins the markup onto one line, so "<P>a</P>\r\n<P>b</P>"
            // becomes "<P>a</P><P>b</P>".
            string result = doc.body.outerHTML.Replace("\r\n", "");
            // Each pattern in _commentBeginEnds removes DIR opening and closing tags while keeping
            // what is between them, so "<DIR x>t</DIR>" becomes "t".
            foreach (string s in _commentBeginEnds)
            {
                result = Regex.Replace(result, s, "");
            }
            return result;
        }

        private string ConvertToRTFInt(string text)
        {
            InitWebBrowser(text);


            HTML.IHTMLDocument2 doc = webBrowser.Document.DomDocument as HTML.IHTMLDocument2;

            // Comment and marker elements are stripped before the select-all, so they do not reach
            // the copied content.
            CorrectXHTMLDocument(doc);

            IDataObject objectBackup = Clipboard.GetDataObject();

            Common.ExecuteCommand(doc, HTML.MSHTML_COMMAND_IDS.IDM_SELECTALL, null);
            Common.ExecuteCommand(doc, HTML.MSHTML_COMMAND_IDS.IDM_COPY, null);

            richTextBox.Clear();
            richTextBox.Paste();

            Common.RestoreClipboard(objectBackup);

            return richTextBox.Rtf;
        }

        /// <summary>
        /// Matching elements are collected first and removed only after the loop. This keeps the
        /// live collection from changing while it is enumerated. They are then removed from last to
        /// first.
        /// </summary>
        private void CorrectXHTMLDocument(HTML.IHTMLDocument2 document)
        {
            HTML.IHTMLElement body = document.body;
            if (body != null)
            {
                HTML.IHTMLElementCollection coll = body.all as HTML.IHTMLElementCollection;
                if (coll != null)
                {
                    List<HTML.IHTMLElement> toRemove = new List<HTML.IHTMLElement>();
                    foreach (HTML.IHTMLElement element in coll)
                    {
                        if (CommentSupport.IsCommentOrMarkerElement(element))
                        {
                            toRemove.Add(element);
                            continue;
                        }

                        // Kept elements are released here; those to remove are released after
                        // removal below.
                        Common.ReleaseComObject(element);
                    }

                    for (int i = toRemove.Count - 1; i >= 0; i--)
                    {
                        Common.RemoveHTMLElement(toRemove[i]);
                        Common.ReleaseComObject(toRemove[i]);
                    }

                    Common.ReleaseComObject(coll);
                }

                Common.ReleaseComObject(body);
            }
        }

        /// <summary>
        /// Regular expressions applied in order by ConvertToXHTMLInt to the pasted markup.
        /// </summary>
        private static string[] _commentBeginEnds = new string[]
        {
            "<DIR[^>]*>",
            "</DIR>",
        };

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        System.ComponentModel.IContainer components = null;

        RichTextBox richTextBox;
        WebBrowser webBrowser;

        private void InitializeComponent()
        {
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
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
