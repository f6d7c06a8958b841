/*
 * Builds a throwaway HTML page inside a WinForms WebBrowser to preview a style rule, restyles one
 * chosen element on it, and renders the page body to a bitmap. CreateHtmlElement loads a blank
 * page, fills the body with gray filler text around one target element whose kind depends on
 * PreviewType, and returns that target. UpdateHtmlElement then writes a style string onto the
 * target, and GetPreviewImage paints the whole body through the MSHTML render interface.
 * CreateHtmlElement moves itself onto the browser's thread with Invoke. Each call loads a new
 * blank page, so an element returned by an earlier call belongs to a replaced document.
 */
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System;
using System.Security.Permissions;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Provides static methods to getting and updating data for live previews.
	/// </summary>
	internal static class RuleStylePreviewGenerator
	{
		#region Public static methods

		/// <summary>
		/// Gets the set of tags that used in HTML rule preview.
		/// </summary>
		/// <param name="webBrowser">WebBrowser to use.</param>
		/// <param name="previewType">Type of the preview.</param>
		/// <param name="previewTextQuantity">Count of the word repetition.</param>
		/// <param name="htmlElementTag">The HTML element tag.</param>
		/// <returns>The preview element.</returns>
		public static HtmlElement CreateHtmlElement(WebBrowser webBrowser, PreviewType previewType, int previewTextQuantity, string htmlElementTag)
		{
			// Uses the shared filler text Const.Preview.ParagraphText as previewText.
			return CreateHtmlElement(webBrowser, previewType, Const.Preview.ParagraphText, previewTextQuantity, htmlElementTag);
		}

		/// <summary>
		/// Gets the set of tags that used in HTML rule preview.
		/// </summary>
		/// <param name="webBrowser">WebBrowser to use.</param>
		/// <param name="previewType">Type of the preview.</param>
		/// <param name="previewText">Text for preview.</param>
		/// <param name="previewTextQuantity">Count of the word repetition.</param>
		/// <param name="htmlElementTag">The HTML element tag.</param>
		/// <returns>The preview element.</returns>
		public static HtmlElement CreateHtmlElement(WebBrowser webBrowser, PreviewType previewType, string previewText, int previewTextQuantity, string htmlElementTag)
		{
			// previewText must not be null either, because its Length is read when the text buffer
			// is sized.
			if (webBrowser == null)
				throw new ArgumentNullException("webBrowser");

			// A null or empty tag falls back to a div, so SingleLine, Paragraph and the middle
			// Paragraph block always get an element to create.
			if ( String.IsNullOrEmpty(htmlElementTag) )
				htmlElementTag = "div";

			// Off the UI thread the method re-enters itself on the browser's thread through Invoke
			// and casts the object result back; the delegate captures the tag after the div
			// default has been applied.
			if (webBrowser.InvokeRequired)
				return (HtmlElement)webBrowser.Invoke(new GenericResultProducerDelegate(delegate()
								{ return CreateHtmlElement(webBrowser, previewType, previewText, previewTextQuantity, htmlElementTag); }));

			// Capacity is exact: a 20-character text repeated 3 times preallocates 60 characters.
			// A quantity of zero gives empty text; a negative one makes the StringBuilder
			// constructor throw ArgumentOutOfRangeException.
			StringBuilder strBuilder = new StringBuilder(previewText.Length * previewTextQuantity);
			for (int i = 0; i < previewTextQuantity; i++)
			{
				strBuilder.Append(previewText);
			}
			string text = strBuilder.ToString();

			HtmlElement htmlElementPreview = null;

			// NavigateBlank blocks until the blank page reports Complete, so Document and Body can
			// be read right after it.
			NavigateBlank(webBrowser);
			
			// The fixed 800-pixel width is the layout width the filler text wraps in, which in
			// turn shapes the body's scroll rectangle used for the image size.
			webBrowser.Width = 800;

            // Without a document nothing is built and the method returns null.
            if (webBrowser.Document != null)
            {
                switch (previewType)
                {
                    // SingleLine puts the target element alone in the body, holding the repeated
                    // text.
                    case PreviewType.SingleLine:
                        {
                            HtmlElement paragraphElement = webBrowser.Document.CreateElement(htmlElementTag);
                            paragraphElement.InnerText = text;
                            webBrowser.Document.Body.AppendChild(paragraphElement);
                            htmlElementPreview = paragraphElement;
                        }
                        break;
                    // Paragraph builds three blocks with the same text: a gray div, the target,
                    // and another gray div. Only the middle one is returned and later styled.
                    case PreviewType.Paragraph:
                        {
                            string paragraphStyle = "color: gray;";

                            HtmlElement previewUnStylableElement = webBrowser.Document.CreateElement("div");
                            previewUnStylableElement.InnerText = text;
                            previewUnStylableElement.Style = paragraphStyle;
                            webBrowser.Document.Body.AppendChild(previewUnStylableElement);

                            // The variable is reused; this middle element is created with the
                            // caller's tag and is the one kept as the result.
                            previewUnStylableElement = webBrowser.Document.CreateElement(htmlElementTag);
                            previewUnStylableElement.InnerText = text;
                            webBrowser.Document.Body.AppendChild(previewUnStylableElement);
                            htmlElementPreview = previewUnStylableElement;

                            previewUnStylableElement = webBrowser.Document.CreateElement("div");
                            previewUnStylableElement.InnerText = text;
                            previewUnStylableElement.Style = paragraphStyle;
                            webBrowser.Document.Body.AppendChild(previewUnStylableElement);
                        }
                        break;
                    // List builds a gray div, a three-item ul, and a gray div. The ul is returned,
                    // but UpdateHtmlElement styles its li children, not the ul itself.
                    case PreviewType.List:
                        {
                            string unStylableElementsStyle = "color: gray;";

                            HtmlElement previewUnStylableElement = webBrowser.Document.CreateElement("div");
                            previewUnStylableElement.InnerText = text;
                            previewUnStylableElement.Style = unStylableElementsStyle;
                            webBrowser.Document.Body.AppendChild(previewUnStylableElement);

                            HtmlElement htmlElementPreviewList = webBrowser.Document.CreateElement("ul");
                            HtmlElement listItem = webBrowser.Document.CreateElement("li");
                            htmlElementPreviewList.AppendChild(listItem);

                            // Each list item holds the fixed ParagraphText once, ignoring
                            // previewText and previewTextQuantity.
                            listItem.InnerText = Const.Preview.ParagraphText;

                            listItem = webBrowser.Document.CreateElement("li");
                            htmlElementPreviewList.AppendChild(listItem);

                            listItem.InnerText = Const.Preview.ParagraphText;

                            listItem = webBrowser.Document.CreateElement("li");
                            htmlElementPreviewList.AppendChild(listItem);

                            listItem.InnerText = Const.Preview.ParagraphText;

                            webBrowser.Document.Body.AppendChild(htmlElementPreviewList);
                            htmlElementPreview = htmlElementPreviewList;
                            previewUnStylableElement = webBrowser.Document.CreateElement("div");
                            previewUnStylableElement.InnerText = text;
                            previewUnStylableElement.Style = unStylableElementsStyle;
                            webBrowser.Document.Body.AppendChild(previewUnStylableElement);
                        }
                        break;
                    // All four table types share one 2x2 table with a two-column colgroup; the
                    // type only decides which node becomes the target.
                    case PreviewType.Table:
                    case PreviewType.TableRow:
                    case PreviewType.TableColumn:
                    case PreviewType.TableCell:
                        { 
                            string unStylableElementsStyle = "color: gray;";

                            HtmlElement previewUnStylableElement = webBrowser.Document.CreateElement("div");
                            previewUnStylableElement.InnerText = text;
                            previewUnStylableElement.Style = unStylableElementsStyle;
                            webBrowser.Document.Body.AppendChild(previewUnStylableElement);

                            // Table structure
                            HtmlElement table = webBrowser.Document.CreateElement("table");
                            // For Table the target is set before any children exist, so every
                            // later null check skips and the table stays the target.
                            if (previewType == PreviewType.Table)
                                htmlElementPreview = table;

                            HtmlElement colGroupElement = webBrowser.Document.CreateElement("colgroup");
                            table.AppendChild(colGroupElement);

                            for (int i = 0; i < 2; i++)
                            {
                                HtmlElement column = webBrowser.Document.CreateElement("col");
                                colGroupElement.AppendChild(column);

                                // The null check keeps the first col as the target, not the
                                // second.
                                if (previewType == PreviewType.TableColumn && htmlElementPreview == null)
                                    htmlElementPreview = column;
                            }

                            HtmlElement tbodyElement = webBrowser.Document.CreateElement("tbody");
                            table.AppendChild(tbodyElement);

                            for (int r = 0; r < 2; r++)
                            {
                                HtmlElement row = webBrowser.Document.CreateElement("tr");
                                tbodyElement.AppendChild(row);
                                // Only the first row becomes the target for TableRow.
                                if (previewType == PreviewType.TableRow && htmlElementPreview == null)
                                    htmlElementPreview = row;

                                for (int c = 0; c < 2; c++)
                                {
                                    HtmlElement cell = webBrowser.Document.CreateElement("td");
                                    row.AppendChild(cell);
                                    cell.InnerText = Const.Preview.ParagraphText;

                                    // For TableCell the top-left cell is the target, since later
                                    // cells see a non-null result.
                                    if (previewType == PreviewType.TableCell && htmlElementPreview == null)
                                        htmlElementPreview = cell;
                                }
                            }

                            // The table is attached to the body only after its whole structure is
                            // built.
                            webBrowser.Document.Body.AppendChild(table);

                            // Unstylable text
                            previewUnStylableElement = webBrowser.Document.CreateElement("div");
                            previewUnStylableElement.InnerText = text;
                            previewUnStylableElement.Style = unStylableElementsStyle;
                            webBrowser.Document.Body.AppendChild(previewUnStylableElement);
                        }
                        break;
                    default:
                        // An unknown preview type throws before anything is appended or the body
                        // margin is set.
                        throw new ArgumentOutOfRangeException("previewType");
                }

                // A zero body margin makes the content start at the top-left corner of the
                // rendered image.
                webBrowser.Document.Body.Style = "margin:0px";
            }

			return htmlElementPreview;
		}
		/// <summary>
		/// Gets the set of <see cref="HtmlElement"/> that used in HTML rules preview.
		/// </summary>
		/// <param name="htmlElement">Preview html element.</param>
		/// <param name="properties">The HTML rule's properties.</param>
		/// <param name="previewType">Type of the preview.</param>
		public static void UpdateHtmlElement(HtmlElement htmlElement, Hashtable properties, PreviewType previewType)
		{
			// The target element is required; a null from CreateHtmlElement, when no document
			// existed, ends up here as ArgumentNullException.
			if (htmlElement == null)
				throw new ArgumentNullException("htmlElement");

			switch (previewType)
			{
				case PreviewType.SingleLine:
					{
						// SingleLine keeps only the keys listed in PreviewStyleNames; a null
						// properties table yields an empty set, leaving just the additional
						// single-line properties.
						Hashtable previewProperties = GetPreviewProperties(properties, PreviewStyleNames);
						htmlElement.Style = Const.Styles.AdditionalSingleLineStylePreviewProperties +
							StyleParseHelper.GetStyleString(previewProperties);
					}
					break;
				case PreviewType.Paragraph:
				case PreviewType.Table:
				case PreviewType.TableRow:
				case PreviewType.TableColumn:
				case PreviewType.TableCell:
					// The whole property set replaces the target's previous inline style.
					htmlElement.Style = StyleParseHelper.GetStyleString(properties);
					break;
				case PreviewType.List:
                    // The style string is built once and assigned to each child, that is each li
                    // of the list built in CreateHtmlElement; the ul gets no style.
                    var str = StyleParseHelper.GetStyleString(properties);
					foreach (HtmlElement ctrl in htmlElement.Children)
					{
						ctrl.Style = str;
					}
					break;
				default:
					throw new ArgumentOutOfRangeException("previewType");
			}
		}

		/// <summary>
		/// Loads the specified URL into control.
		/// </summary>
		/// <param name="url">URL to load</param>
		/// <param name="webBrowser">WebBrowser to use</param>
		public static void Navigate(string url, WebBrowser webBrowser)
		{
			// prepare URL          
			url = new Uri(url).ToString();             
			// navigate synchronously
			webBrowser.Navigate(url);
			// Navigation completes through the message loop, so DoEvents pumps messages on this
			// thread while polling, with a 1 ms sleep between checks.
			while (webBrowser.ReadyState != WebBrowserReadyState.Complete)
			{
                Application.DoEvents();    // do not lock up...
				Thread.Sleep(1);
			}
		}

		/// <summary>
		/// Loads blank page into to control.
		/// </summary>
		/// <param name="webBrowser">WebBrowser to use</param>
		public static void NavigateBlank( WebBrowser webBrowser)
		{
			// Loads about:blank, giving an empty document with a Body for CreateHtmlElement to
			// fill.
			Navigate("about:blank", webBrowser);
		}
		#endregion Public static methods

		#region Private helper methods

		/// <summary>
		/// Lets Invoke in CreateHtmlElement return a value from the browser's thread as an object.
		/// </summary>
		delegate object GenericResultProducerDelegate();

		/// <summary>
		/// Returns preview image.
		/// </summary>
		/// <param name="htmlElement">Preview html element.</param>
		/// <returns>Preview image.</returns>
		public static Image GetPreviewImage(HtmlElement htmlElement)
		{
			Image img = null;
			// The image is null when the element, its document or its body is missing, or when the
			// body does not expose the render interface.
			if (htmlElement != null && htmlElement.Document != null && htmlElement.Document.Body != null)
			{
				HtmlElement htmlBody = htmlElement.Document.Body;
				IHTMLElementRender iHtmlElementRender = htmlBody.DomElement as IHTMLElementRender;

				if (iHtmlElementRender != null)
				{
						
					// The bitmap is sized to the body's full scroll area, not only the visible
					// client area.
					int width = htmlBody.ScrollRectangle.Width;
					int height = htmlBody.ScrollRectangle.Height;
					try
					{
						// A zero width or height makes the Bitmap constructor throw
						// ArgumentException, which the general catch absorbs, so the result stays
						// null.
						img = new Bitmap(width, height);
						using (Graphics g = Graphics.FromImage(img))
						{
								
							IntPtr hdc = g.GetHdc();
							// The display DC of the bitmap is set as the document's printer
							// target, and DrawToDC then paints the body into it.
							iHtmlElementRender.SetDocumentPrinter("DISPLAY", hdc);
							iHtmlElementRender.DrawToDC(hdc);
						}
					}
					catch (ExecutionEngineException)
					{
						// These three exception types propagate; any other is swallowed, and if it
						// comes after the Bitmap was created, that bitmap is returned with
						// whatever was drawn.
						throw;
					}
					catch (InvalidProgramException)
					{
						throw;
					}
					catch (OutOfMemoryException)
					{
						throw;
					}
					catch (Exception)
					{
					}
				}
			}
			return img;
		}

		/// <summary>
		/// Builds a new table holding only those named keys that exist in elementStyle; missing
		/// keys are skipped rather than added as null.
		/// </summary>
		static Hashtable GetPreviewProperties(Hashtable elementStyle, params string[] attributeNames)
		{
			Hashtable previewProperties = new Hashtable();
			if (elementStyle != null)
			{
				foreach (string attributeName in attributeNames)
				{
					if (elementStyle.ContainsKey(attributeName))
						previewProperties[attributeName] = elementStyle[attributeName];
				}
			}
			return previewProperties;
		}

		/// <summary>
		/// The interface derives from IUnknown, so its methods must be declared in the same order
		/// as the native vtable for the calls to reach the right entries.
		/// </summary>
		[ComImport, Guid("3050F669-98B5-11CF-BB82-00AA00BDCE0B"),
		 InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		interface IHTMLElementRender
		{
			void DrawToDC([In] IntPtr hdc);
			void SetDocumentPrinter([In, MarshalAs(UnmanagedType.BStr)] string bstrPrinterName, [In] IntPtr hdc);
		}

		/// <summary>
		/// Names allowed through for SingleLine previews: font and text settings, colors,
		/// background, and the four border colors, styles and widths.
		/// </summary>
		static readonly string[] PreviewStyleNames = new string[] 
		{ 
			Const.HTMLStyleAttributes.FontFamily,
			Const.HTMLStyleAttributes.FontSize,
			Const.HTMLStyleAttributes.FontStyle,
			Const.HTMLStyleAttributes.FontVariant,
			Const.HTMLStyleAttributes.FontWeight,
			Const.HTMLStyleAttributes.TextDecoration,
			Const.HTMLStyleAttributes.TextTransform,
			Const.HTMLStyleAttributes.LetterSpacing,   
          
			Const.HTMLStyleAttributes.Color,
			Const.HTMLStyleAttributes.BackgroundColor,
			Const.HTMLStyleAttributes.BackgroundImage,
			Const.HTMLStyleAttributes.BorderTopColor,
			Const.HTMLStyleAttributes.BorderBottomColor,
			Const.HTMLStyleAttributes.BorderLeftColor,
			Const.HTMLStyleAttributes.BorderRightColor,
			Const.HTMLStyleAttributes.BorderTopStyle,
			Const.HTMLStyleAttributes.BorderBottomStyle,
			Const.HTMLStyleAttributes.BorderLeftStyle,
			Const.HTMLStyleAttributes.BorderRightStyle,
			Const.HTMLStyleAttributes.BorderTopWidth,
			Const.HTMLStyleAttributes.BorderBottomWidth,
			Const.HTMLStyleAttributes.BorderLeftWidth,
			Const.HTMLStyleAttributes.BorderRightWidth
		};

		#endregion Private helper methods
	}
}
