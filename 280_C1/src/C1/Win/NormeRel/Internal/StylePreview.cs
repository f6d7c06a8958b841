/*
 * Builds a sample HTML page inside a WebBrowser for a PreviewRuleStyle, applies a table of CSS
 * properties to one element of that page, and paints the page body into a bitmap through the
 * MSHTML IHTMLElementRender interface. CreatePreview has to come first: it returns the element
 * that ApplyStyle styles, and RenderToImage reaches the page through that element's document.
 * Loading the blank page blocks while pumping messages. StyleEditor is a text box for a style
 * string, with a button that edits it in a StyleEditorForm dialog. NumericEditorControl overrides
 * NumericEditorBase members to return null or false, or to do nothing.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.NormeRel.Internal
{
    internal static class StylePreview
    {
        #region Private fields
        /// <summary>
        /// The list of style names which can be applied to <see cref="PreviewRuleStyle.None"/>
        /// </summary>
        private static readonly string[] _allowedInlineStyles = {
			EditorConstants.CssPropertyNames.FontFamily,
			EditorConstants.CssPropertyNames.FontSize,
			EditorConstants.CssPropertyNames.FontStyle,
			EditorConstants.CssPropertyNames.FontVariant,
			EditorConstants.CssPropertyNames.FontWeight,
			EditorConstants.CssPropertyNames.TextDecoration,
			EditorConstants.CssPropertyNames.TextTransform,
			EditorConstants.CssPropertyNames.LetterSpacing,
			EditorConstants.CssPropertyNames.Color,
			EditorConstants.CssPropertyNames.BackgroundColor,
			EditorConstants.CssPropertyNames.BackgroundImage,
			EditorConstants.CssPropertyNames.BorderTopColor,
			EditorConstants.CssPropertyNames.BorderBottomColor,
			EditorConstants.CssPropertyNames.BorderLeftColor,
			EditorConstants.CssPropertyNames.BorderRightColor,
			EditorConstants.CssPropertyNames.BorderTopStyle,
			EditorConstants.CssPropertyNames.BorderBottomStyle,
			EditorConstants.CssPropertyNames.BorderLeftStyle,
			EditorConstants.CssPropertyNames.BorderRightStyle,
			EditorConstants.CssPropertyNames.BorderTopWidth,
			EditorConstants.CssPropertyNames.BorderBottomWidth,
			EditorConstants.CssPropertyNames.BorderLeftWidth,
			EditorConstants.CssPropertyNames.BorderRightWidth,
		};
        #endregion

        #region Public methods
        /// <summary>
        /// Uses EditorConstants.HeaderStrings.FirstHeader as the repeated text.
        /// </summary>
        public static HtmlElement CreatePreview(WebBrowser webBrowser, PreviewRuleStyle previewStyle, int nRepeatCount, string snDefaultElement)
        {
            return StylePreview.CreatePreview(webBrowser, previewStyle, EditorConstants.HeaderStrings.FirstHeader, nRepeatCount, snDefaultElement);
        }

        public static HtmlElement CreatePreview(WebBrowser webBrowser, PreviewRuleStyle previewStyle, string sText, int nRepeatCount, string snDefaultElement)
        {
            // Captures the arguments so the same call can be repeated on the browser's own thread
            // through Invoke below; the object result is cast back to HtmlElement.
            PreviewFactory delegateAction = (delegate()
            {
                return StylePreview.CreatePreview(webBrowser, previewStyle, sText, nRepeatCount, snDefaultElement);
            });

            if (webBrowser == null)
                throw new ArgumentNullException("webBrowser");

            // A null or empty tag name falls back to "div", the tag of the styled element in the
            // None and Block layouts.
            if (string.IsNullOrEmpty(snDefaultElement))
                snDefaultElement = "div";

            // The browser may only be used on the thread that created it. From any other thread,
            // the whole build runs there and its result is returned.
            if (webBrowser.InvokeRequired)
                return (HtmlElement)webBrowser.Invoke(delegateAction);

            // The text is sText repeated nRepeatCount times; for example, "Ab" three times gives
            // "AbAbAb". Zero gives empty text. A negative count with non-empty text makes the
            // capacity negative, and the StringBuilder constructor throws
            // ArgumentOutOfRangeException.
            StringBuilder sb = new StringBuilder(sText.Length * nRepeatCount);
            for (int i = 0; i < nRepeatCount; i++)
                sb.Append(sText);
            string snCompleteText = sb.ToString();

            HtmlElement retElement = null;
            // Replaces whatever page the browser held and blocks until the new one has loaded.
            // Every call therefore starts from an empty body, and an element returned earlier
            // belongs to a discarded document.
            StylePreview.NavigateBlank(webBrowser); // open new blank document

            webBrowser.Width = 800;

            // With no document the method returns null, and passing that null to ApplyStyle throws
            // ArgumentNullException.
            if (webBrowser.Document != null)
            {
                switch (previewStyle)
                {
                    // A single element holding the text; ApplyStyle limits its style to the inline
                    // property list.
                    case PreviewRuleStyle.None:
                        HtmlElement element = webBrowser.Document.CreateElement(snDefaultElement);
                        element.InnerText = snCompleteText;
                        webBrowser.Document.Body.AppendChild(element);
                        retElement = element;
                        break;
                    // Gray text before and after the styled element lets margins, borders and
                    // spacing show against neighbouring content.
                    case PreviewRuleStyle.Block:
                        //<div style="gray">maintext</div>
                        //<snDefaultElement>maintext</snDefaultElement>
                        //<div style="gray">maintext</div>
                        string sG = "color: gray;";
                        HtmlElement divGray1 = webBrowser.Document.CreateElement("div");
                        divGray1.InnerText = snCompleteText;
                        divGray1.Style = sG;
                        webBrowser.Document.Body.AppendChild(divGray1);

                        HtmlElement el = webBrowser.Document.CreateElement(snDefaultElement);
                        el.InnerText = snCompleteText;
                        webBrowser.Document.Body.AppendChild(el);
                        retElement = el;

                        HtmlElement divGray2 = webBrowser.Document.CreateElement("div");
                        divGray2.InnerText = snCompleteText;
                        divGray2.Style = sG;
                        webBrowser.Document.Body.AppendChild(divGray2);
                        break;
                    // The returned element is the ul, but ApplyStyle styles its li children rather
                    // than the list itself. The items use FirstHeader, not sText.
                    case PreviewRuleStyle.List:
                        //<div style="gray">maintext</div>
                        //<ul>
                        //   <li>text</li>
                        //   <li>text</li>
                        //   <li>text</li>
                        //</ul>
                        //<div style="gray">maintext</div>
                        string sg = "color: gray;";
                        HtmlElement divg1 = webBrowser.Document.CreateElement("div");
                        divg1.InnerText = snCompleteText;
                        divg1.Style = sg;
                        webBrowser.Document.Body.AppendChild(divg1);

                        HtmlElement divg2 = webBrowser.Document.CreateElement("ul");

                        HtmlElement li1 = webBrowser.Document.CreateElement("li");
                        divg2.AppendChild(li1);
                        li1.InnerText = EditorConstants.HeaderStrings.FirstHeader;
                        li1 = webBrowser.Document.CreateElement("li");
                        divg2.AppendChild(li1);
                        li1.InnerText = EditorConstants.HeaderStrings.FirstHeader;
                        li1 = webBrowser.Document.CreateElement("li");
                        divg2.AppendChild(li1);
                        li1.InnerText = EditorConstants.HeaderStrings.FirstHeader;

                        webBrowser.Document.Body.AppendChild(divg2);
                        retElement = divg2;

                        divg2 = webBrowser.Document.CreateElement("div");
                        divg2.InnerText = snCompleteText;
                        divg2.Style = sg;
                        webBrowser.Document.Body.AppendChild(divg2);
                        break;

                    // These four styles share one two-by-two table between gray lines, and only
                    // the returned element differs: the table for Table, the first col for Inline,
                    // the first tr for TableRow and the first td for TableCell. The null checks
                    // below keep the first match.
                    case PreviewRuleStyle.Inline:
                    case PreviewRuleStyle.TableRow:
                    case PreviewRuleStyle.TableCell:
                    case PreviewRuleStyle.Table:      
                        //<div style="gray">maintext</div>
                        //<table>
                        //  <colgroup>
                        //      <col></col>
                        //      <col></col>
                        //  </colgroup>
                        //  <tbody>
                        //      <tr>
                        //          <td>text</td>
                        //          <td>text</td>
                        //      </tr>
                        //      <tr>
                        //          <td>text</td>
                        //          <td>text</td>
                        //      </tr> 
                        //  </tbody>
                        //</table>
                        //<div style="gray">maintext</div>
                        string sGray = "color: gray;";

                        HtmlElement divGray = webBrowser.Document.CreateElement("div");
                        divGray.InnerText = snCompleteText;
                        divGray.Style = sGray;
                        webBrowser.Document.Body.AppendChild(divGray);

                        HtmlElement table = webBrowser.Document.CreateElement("table");
                        if (previewStyle == PreviewRuleStyle.Table)
                            retElement = table;

                        HtmlElement cols = webBrowser.Document.CreateElement("colgroup");
                        table.AppendChild(cols);
                        for (int i = 0; i < 2; i++)
                        {
                            HtmlElement col = webBrowser.Document.CreateElement("col");
                            cols.AppendChild(col);
                            if (previewStyle == PreviewRuleStyle.Inline && retElement == null)
                                retElement = col;
                        }

                        HtmlElement tbody = webBrowser.Document.CreateElement("tbody");
                        table.AppendChild(tbody);
                        for (int i1 = 0; i1 < 2; i1++)
                        {
                            HtmlElement tr = webBrowser.Document.CreateElement("tr");
                            tbody.AppendChild(tr);

                            if (previewStyle == PreviewRuleStyle.TableRow && retElement == null)
                                retElement = tr;

                            for (int j = 0; j < 2; j++)
                            {
                                HtmlElement td = webBrowser.Document.CreateElement("td");
                                tr.AppendChild(td);
                                td.InnerText = EditorConstants.HeaderStrings.FirstHeader;
                                if (previewStyle == PreviewRuleStyle.TableCell && retElement == null)
                                    retElement = td;
                            }
                        }
                        webBrowser.Document.Body.AppendChild(table);

                        divGray = webBrowser.Document.CreateElement("div");
                        divGray.InnerText = snCompleteText;
                        divGray.Style = sGray;
                        webBrowser.Document.Body.AppendChild(divGray);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("previewType");
                }
                // Removes the body's default margin so content starts at the top-left corner of
                // the page that RenderToImage paints.
                webBrowser.Document.Body.Style = "margin:0px";
            }
            return retElement;
        }

        /// <summary>
        /// Replaces the element's whole Style attribute on every call, so properties missing from
        /// the new table are dropped.
        /// </summary>
        public static void ApplyStyle(HtmlElement htmlElement, Hashtable styleProperties, PreviewRuleStyle previewStyle)
        {
            if (htmlElement == null)
                throw new ArgumentNullException("htmlElement");

            switch (previewStyle)
            {
                case PreviewRuleStyle.None:
                    // For None, only the font, text, color, background and per-side border
                    // properties in _allowedInlineStyles pass through; they are formatted and
                    // appended to EditorConstants.EditorCssRules.TableCellLayoutStyle.
                    Hashtable properties = GetIncludedStylePropertyKeys(styleProperties, _allowedInlineStyles);
                    htmlElement.Style = EditorConstants.EditorCssRules.TableCellLayoutStyle
                        + CssStyleHelper.FormatStyle(properties);
                    break;

                case PreviewRuleStyle.Block:
                case PreviewRuleStyle.Table:
                case PreviewRuleStyle.TableRow:
                case PreviewRuleStyle.Inline:
                case PreviewRuleStyle.TableCell:
                    // Every property in the table goes to the element returned by CreatePreview.
                    htmlElement.Style = CssStyleHelper.FormatStyle(styleProperties);
                    break;
                case PreviewRuleStyle.List:
                    string content = CssStyleHelper.FormatStyle(styleProperties);

                    // Each child gets the same style text; for the list built by CreatePreview,
                    // these are the three li items.
                    foreach (HtmlElement child in htmlElement.Children)
                        child.Style = content;

                    break;
                default:
                    throw new ArgumentOutOfRangeException("previewType");
            }
        }

        /// <summary>
        /// The Uri constructor throws UriFormatException for relative or malformed text.
        /// </summary>
        public static void Navigate(string urlString, WebBrowser webBrowser)
        {
            urlString = new Uri(urlString).ToString();
            webBrowser.Navigate(urlString);
            // Blocks the caller until the page reports Complete, pumping messages with
            // Application.DoEvents so the browser can load. Other queued UI events may run during
            // the wait.
            while (webBrowser.ReadyState != WebBrowserReadyState.Complete)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(1); // make sure we don't take up to much CPU time.
            }
        }
        public static void NavigateBlank(System.Windows.Forms.WebBrowser webBrowser)
        {
            Navigate("about:blank", webBrowser);
        }

        /// <summary>
        /// Returns null when the element, its document or its body is missing, or when the body's
        /// DOM object does not expose IHTMLElementRender.
        /// </summary>
        public static Image RenderToImage(HtmlElement htmlElement)
        {
            Image image = null;

            if (htmlElement != null && htmlElement.Document != null
                && htmlElement.Document.Body != null)
            {     
                HtmlElement body = htmlElement.Document.Body;

                IHTMLElementRender render = body.DomElement as IHTMLElementRender;
                if (render != null)
                {              
                    // ScrollRectangle covers the body's full scrollable content, so the bitmap
                    // matches the whole page rather than the visible part.
                    int nWidth = body.ScrollRectangle.Width;
                    int nHeight = body.ScrollRectangle.Height;

                    // ExecutionEngineException, InvalidProgramException and OutOfMemoryException
                    // are rethrown, and any other exception is swallowed. The image is then
                    // returned as far as it was drawn, or null if the bitmap was never created. A
                    // zero width or height, for example, makes new Bitmap throw ArgumentException
                    // and yields null.
                    try
                    {
                        image = new Bitmap(nWidth, nHeight);
                        using (Graphics g = Graphics.FromImage(image))
                        {
                            IntPtr hdc = g.GetHdc();
                            render.DrawNamedToDc("DISPLAY", hdc);
                            render.DrawToDc(hdc);
                        }                       
                    }
                    catch (System.ExecutionEngineException)
                    {
                        throw;
                    }
                    catch (System.InvalidProgramException)
                    {
                        throw;
                    }
                    catch (System.OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
            return image;

        }
        #endregion

        #region Private methods
        /// <summary>
        /// Extracts targeted Hashtable items from given source.
        /// </summary>
        /// <param name="sourceProperties">Source hashtable</param>
        /// <param name="targetPropertyKeys">List of property names to extract</param>
        /// <returns>Hashtable containing those pairs from <b>sourceProperties</b> whose key exists in
        /// <b>targetPropertyKeys</b></returns>
        private static Hashtable GetIncludedStylePropertyKeys(Hashtable sourceProperties,
            params string[] targetPropertyKeys)
        {
            // A null source gives an empty table. Keys are matched with Hashtable's default
            // comparer, which is case-sensitive for strings.
            Hashtable includedProperties = new Hashtable();
            if (sourceProperties != null)
            {
                foreach (string targetPropertyKey in targetPropertyKeys)
                    if (sourceProperties.ContainsKey(targetPropertyKey))
                        includedProperties[targetPropertyKey] = sourceProperties[targetPropertyKey];
            }
            return includedProperties;
        }

        /// <summary>
        /// With an IUnknown-based layout, the methods bind to native vtable slots in declaration
        /// order, so their order here, not their names, decides which native method each call
        /// reaches.
        /// </summary>
        [System.Runtime.InteropServices.ComImport]
        [System.Runtime.InteropServices.Guid("3050F669-98B5-11CF-BB82-00AA00BDCE0B")]
        [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IHTMLElementRender
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            void DrawToDc([System.Runtime.InteropServices.In, System.Runtime.InteropServices.ComAliasName("mshtml.wireHDC")] IntPtr nhdc);

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            void DrawNamedToDc([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsPrinterName, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.ComAliasName("mshtml.wireHDC")] IntPtr nhdcPrinter);
        }

        /// <summary>
        /// Returns object because Control.Invoke returns object.
        /// </summary>
        private delegate object PreviewFactory();
        #endregion
    }

    [C1.Win.Localization.EndUserLocalizeOptions]
    internal class StyleEditor : UserControl
    {
        #region '' FIELDS ''

        /// <summary>
        /// Created on the first click and reused for later clicks.
        /// </summary>
        private StyleEditorForm _styleEditor;
        /// <summary>
        /// Copied into the dialog only when it is first created, so later changes do not reach an
        /// existing dialog.
        /// </summary>
        private EditorMode2 _mode;

        private System.ComponentModel.IContainer components;

        #endregion

        #region '' CONSTURCTOR ''

        public StyleEditor()
        {
            InitializeComponent();			
            // Handlers are wired after InitializeComponent, which creates the button and the text
            // box.
            _btnEditStyle.Click += new System.EventHandler(_btnEditStyle_Click);
            _tbStyle.TextChanged += new System.EventHandler(_tbStyle_TextChanged);
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(StyleEditor));
        }
        #endregion

        #region '' PROPERTIES ''

        /// <summary>
        /// Reads and writes the text box, so Text is always the style string shown in it.
        /// </summary>
        public override string Text
        {
            get
            {
                return _tbStyle.Text;
            }
            set
            {
                _tbStyle.Text = value;
            }
        }
        public EditorMode2 Mode
        {
            set { _mode = value; }
            get { return _mode; }
        }
        #endregion

        #region '' METHODS ''
        private void _btnEditStyle_Click(object sender, System.EventArgs e)
        {
            if (this._styleEditor == null)
            {
                this._styleEditor = new StyleEditorForm();
                this._styleEditor.Mode = this._mode;
            }
            // The dialog starts from the current text each time. On OK the edited style is written
            // back, which raises TextChanged through _tbStyle_TextChanged; any other result leaves
            // the text unchanged.
            this._styleEditor.Style = this._tbStyle.Text;
            if (this._styleEditor.ShowDialog(this) == DialogResult.OK)
            {
                this._tbStyle.Text = this._styleEditor.Style;
            }
        }

        private void _tbStyle_TextChanged(object sender, System.EventArgs e)
        {
            // Re-raises the text box change as this control's own TextChanged, so handlers on
            // StyleEditor see both typing and dialog edits.
            this.OnTextChanged(e);
        }
        #endregion

        #region INITIALIZE COMPONENT

        /// <summary>
        /// 必要なデザイナ サポート - この部分はコード エディタで変更りしないで下さい。
        /// </summary>
        private void InitializeComponent()
        {
            _gbxStyle = new CollapsibleGroupBox();
            _btnEditStyle = new System.Windows.Forms.Button();
            _tbStyle = new System.Windows.Forms.TextBox();
            _lblValue = new System.Windows.Forms.Label();
            _gbxStyle.SuspendLayout();
            this.SuspendLayout();
            // 
            // _gbxStyle
            // 
            this._gbxStyle.AutoSizeParent = true;
            this._gbxStyle.Controls.Add(this._btnEditStyle);
            this._gbxStyle.Controls.Add(this._tbStyle);
            this._gbxStyle.Controls.Add(this._lblValue);
            this._gbxStyle.Dock = System.Windows.Forms.DockStyle.Top;
            this._gbxStyle.Location = new System.Drawing.Point(0, 0);
            this._gbxStyle.Name = "_gbxStyle";
            this._gbxStyle.Size = new System.Drawing.Size(427, 57);
            this._gbxStyle.TabIndex = 7;
            this._gbxStyle.TabStop = false;
            this._gbxStyle.Text = "Style";
            // 
            // _btnEditStyle
            // 
            this._btnEditStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnEditStyle.Location = new System.Drawing.Point(337, 22);
            this._btnEditStyle.Name = "_btnEditStyle";
            this._btnEditStyle.Size = new System.Drawing.Size(79, 23);
            this._btnEditStyle.TabIndex = 5;
            this._btnEditStyle.Text = "Edit...";
            this._btnEditStyle.UseVisualStyleBackColor = true;
            // 
            // _tbStyle
            // 
            this._tbStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._tbStyle.Location = new System.Drawing.Point(86, 22);
            this._tbStyle.Name = "_tbStyle";
            this._tbStyle.Size = new System.Drawing.Size(244, 20);
            this._tbStyle.TabIndex = 4;
            // 
            // _lblValue
            // 
            this._lblValue.AutoSize = true;
            this._lblValue.Location = new System.Drawing.Point(20, 25);
            this._lblValue.Name = "_lblValue";
            this._lblValue.Size = new System.Drawing.Size(37, 13);
            this._lblValue.TabIndex = 0;
            this._lblValue.Text = "Va&lue:";
            // 
            // StyleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gbxStyle);
            this.Name = "StyleEditor";
            this.Size = new System.Drawing.Size(427, 66);
            _gbxStyle.ResumeLayout(false);
            _gbxStyle.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region UTILITY

        /// <summary>
        /// Disposes the designer container only when disposing and only when it is set, then the
        /// base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        private CollapsibleGroupBox _gbxStyle;
        private System.Windows.Forms.Button _btnEditStyle;
        private System.Windows.Forms.TextBox _tbStyle;
        private System.Windows.Forms.Label _lblValue;
    }

    /// <summary>
    /// ToolboxItem(false) keeps the control out of the designer toolbox. Its overrides return null
    /// or false or ignore their argument, so it reports no value, no editor and not editable.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    [System.ComponentModel.DefaultValue("")]
    internal sealed class NumericEditorControl : NumericEditorBase
    {
        public override string GetRawValue()
        {
            return null;
        }

        public override void SetRawValue(string value)
        {

        }

        protected override ValueStateHost GetStateHost()
        {
            return null;
        }

        protected override UnitEditor GetUnitEditor()
        {
            return null;
        }

        public override bool GetIsEditable()
        {
            return false;
        }

        public override void SetIsEditable(bool bIsEditable)
        {

        }

        protected override System.Windows.Forms.Control GetEditorControl()
        {
            return null;
        }
    }
}
