/*
 * Converts between RTF and HTML by passing content through the clipboard between a hidden
 * RichTextBox and a WebBrowser. Both static entry points share one lazily created instance, so the
 * controls are built once and reused. Each conversion saves the current clipboard data object
 * before using the clipboard and puts it back afterwards. Loading a document into the browser
 * blocks, pumping messages until the browser reports Complete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using C1.Win.NormeRel.Internal.HTML;
using System.Text.RegularExpressions;

internal class RtfConverter : UserControl
{
    /// <summary>
    /// Default page used when no HTML is given: an empty body that is content-editable.
    /// </summary>
    const string s_empty = "<html><body contenteditable='true'></body></html>";

	private System.ComponentModel.IContainer components;
	private RichTextBox _richTextBox;
    private WebBrowser _webBrowser;

    /// <summary>
    /// Regex patterns removed from the HTML result. Matching is case-sensitive, so "&lt;DIR
    /// class=x&gt;a&lt;/DIR&gt;" becomes "a".
    /// </summary>
    private static string[] s_htmlTagPatterns = new string[] { "<DIR[^>]*>", "</DIR>" };
    private static RtfConverter _conv = null;
    public static string RtfToHtml(string rtf)
	{
		if (_conv == null)
			_conv = new RtfConverter();
		return _conv.DoConvert(rtf);
	}
    public static string HtmlToRtf(string html)
    {
        if (_conv == null)
            _conv = new RtfConverter();
        return _conv.DoParse(html);
    }

    public RtfConverter()
    {
        this.InitializeComponent();
    }
    private void CreateWebBrowserDocument()
    {
		DoCreateWebBrowserDocument(null);
	}
	private void DoCreateWebBrowserDocument(string html)
	{
		_webBrowser.DocumentText = html ?? s_empty;
		// Assigning DocumentText loads asynchronously, so this loop sleeps and pumps messages
		// until the document is ready; callers read DomDocument right after.
		while (_webBrowser.ReadyState != WebBrowserReadyState.Complete)
		{
			Thread.Sleep(1);
			Application.DoEvents();
		}
	}

	private string DoConvert(string rtf)
    {
		try
		{
			// Text that the Rtf setter rejects is loaded as plain text instead.
			_richTextBox.Rtf = rtf;
		}
		catch
		{
			_richTextBox.Text = rtf;
		}
        // Keeps the existing clipboard contents, because Copy below overwrites the clipboard.
        IDataObject tempDataObject = Clipboard.GetDataObject();
        _richTextBox.SelectAll();
        _richTextBox.Copy();

		this.CreateWebBrowserDocument();
        IHTMLDocument2 htmlDocument = _webBrowser.Document.DomDocument as IHTMLDocument2;

		// Runs the command StatusCode.Value26 on the empty editable document while the RichTextBox
		// content is on the clipboard, then puts the saved clipboard data back.
		ComHelper.ExecCommand(htmlDocument, StatusCode.Value26, null);
		ComHelper.RestoreDataObject(tempDataObject);
        // Line breaks are removed before the DIR tags are stripped.
        string html = htmlDocument.body.outerHTML.Replace("\r\n", "");
        foreach (string htmlTag in s_htmlTagPatterns)
        {
            html = Regex.Replace(html, htmlTag, "");
        }
        return html;
    }

    private string DoParse(string html)
    {
		this.DoCreateWebBrowserDocument(html);
		IHTMLDocument2 htmlDocument = _webBrowser.Document.DomDocument as IHTMLDocument2;
		// Marker and comment elements are removed first so they do not reach the RTF.
		CleanMarkup(htmlDocument);

		IDataObject tempDataObject = Clipboard.GetDataObject();
		ComHelper.ExecCommand(htmlDocument, StatusCode.Value31, null);
		ComHelper.ExecCommand(htmlDocument, StatusCode.Value15, null);
		_richTextBox.Clear();
        // Paste reads the clipboard after the two commands have run; the saved clipboard data is
        // put back only after it.
        _richTextBox.Paste();
		ComHelper.RestoreDataObject(tempDataObject);
		return _richTextBox.Rtf;
    }

	private void CleanMarkup(IHTMLDocument2 htmlDocument)
	{
		IHTMLElement body = htmlDocument.body;
		if (body != null)
		{
			IHTMLElementCollection all = body.all as IHTMLElementCollection;
			if (all != null)
			{
				// Removing shifts the live collection, so the elements are removed after it was
				// walked.
				List<IHTMLElement> toRemove = new List<IHTMLElement>();
				foreach (IHTMLElement el in all)
				{
					if (HtmlCommentDesigner.IsMarkerOrComment(el))
					{
						toRemove.Add(el);
						continue;
					}

					// Elements that are kept are released at once; those to remove stay referenced
					// until they are removed below.
					ComHelper.ReleaseComObject(el);
				}
				// Removes elements from the last one collected back to the first.
				for (int i = toRemove.Count - 1; i >= 0; i--)
				{
					ComHelper.RemoveAnnotation(toRemove[i]);
					ComHelper.ReleaseComObject(toRemove[i]);
				}
				ComHelper.ReleaseComObject(all);
			}
			ComHelper.ReleaseComObject(body);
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
		this._richTextBox = new System.Windows.Forms.RichTextBox();
		this._webBrowser = new System.Windows.Forms.WebBrowser();
		this.SuspendLayout();
		// 
		// richTextBox
		// 
		this._richTextBox.Location = new System.Drawing.Point(6, 4);
		this._richTextBox.Name = "richTextBox";
		this._richTextBox.Size = new System.Drawing.Size(134, 70);
		this._richTextBox.TabIndex = 0;
		this._richTextBox.Text = "";
		// 
		// webBrowser
		// 
		this._webBrowser.Location = new System.Drawing.Point(11, 80);
		this._webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
		this._webBrowser.Name = "webBrowser";
		this._webBrowser.Size = new System.Drawing.Size(128, 59);
		this._webBrowser.TabIndex = 1;
		// 
		// RtfConverter
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this._webBrowser);
		this.Controls.Add(this._richTextBox);
		this.Name = "RtfConverter";
		this.ResumeLayout(false);

	}
	#endregion
}
