/*
 * Builds a preview document in a WebBrowser, restyles the element that the styles target, and
 * renders the document body to a bitmap. CreateHtmlElement first clears the browser to
 * about:blank, then writes gray filler text around a target element chosen by PreviewType and
 * returns that target. UpdateHtmlElement later replaces the target's inline style from a property
 * table, and GetPreviewImage draws the whole body through the MSHTML IHTMLElementRender interface.
 * The same PreviewType must be passed to CreateHtmlElement and UpdateHtmlElement, because List
 * styles the children of the returned element rather than the element itself.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Provides methods for generating preview for CSS rule styles.
	/// </summary>
	/// <remarks>
	/// Methods provided by this class must be called in the UI thread.
	/// </remarks>
	internal static class RuleStylePreviewGenerator
	{
		#region Fields
		/// <summary>
		/// Names of the only style properties a SingleLine preview keeps; GetFilteredProperties
		/// drops every other key.
		/// </summary>
		private static readonly string[] singleLineStyleProperties;
		#endregion

		#region Constructors
		static RuleStylePreviewGenerator()
		{
			singleLineStyleProperties = new string[]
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
		}
		#endregion
		#region Nested types

		/// <summary>
		/// COM import of an MSHTML interface; in a ComImport IUnknown interface the method order
		/// must match the native vtable, so these two methods cannot be reordered and no others can
		/// be inserted before them.
		/// </summary>
		[ComImport()]
		[Guid("3050F669-98B5-11CF-BB82-00AA00BDCE0B")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		internal interface IHTMLElementRender
		{
			void DrawToDC([In, ComAliasName("mshtml.wireHDC")]  IntPtr hdc);

			void SetDocumentPrinter([In, MarshalAs(UnmanagedType.BStr)] string bstrPrinterName, [In, ComAliasName("mshtml.wireHDC")] IntPtr hdc);
		};

		#region Delegates

		/// <summary>
		/// Lets Control.Invoke run CreateHtmlElement on the browser's thread and hand back its
		/// result as object.
		/// </summary>
		private delegate object GenericResultProducerDelegate();

		#endregion

		#endregion

		/// <summary>
		/// Uses the default paragraph text as the repeated preview text.
		/// </summary>
		public static HtmlElement CreateHtmlElement(WebBrowser webBrowser, PreviewType previewType, int previewTextQuantity, string htmlElementTag)
		{
			return CreateHtmlElement(webBrowser, previewType, Const.Preview.ParagraphText, previewTextQuantity, htmlElementTag);
		}

		#region Том 5
		public static HtmlElement CreateHtmlElement(WebBrowser webBrowser, PreviewType previewType, string previewText, int previewTextQuantity, string htmlElementTag)
		{
			if (webBrowser == null)
			{
				throw new ArgumentNullException("webBrowser");
			}

			// Only SingleLine and Paragraph use this tag; the List and Table types build fixed ul
			// and table markup.
			if (string.IsNullOrEmpty(htmlElementTag))
			{
				htmlElementTag = "div";
			}

			if (webBrowser.InvokeRequired)
			{
				// From another thread, the same call is re-run on the browser's thread through
				// Invoke and its result cast back, so the DOM is only touched on that thread.
				return webBrowser.Invoke(new GenericResultProducerDelegate(() => { return CreateHtmlElement(webBrowser, previewType, previewText, previewTextQuantity, htmlElementTag); })) as HtmlElement;
			}

			// Repeats previewText previewTextQuantity times: text "ab" with quantity 3 gives
			// "ababab". Quantity 0 gives an empty string, and a negative quantity with non-empty
			// text gives a negative capacity, which StringBuilder rejects.
			var previewTextBuilder = new StringBuilder(previewText.Length * previewTextQuantity);
			for (var index = 0; index < previewTextQuantity; index++)
			{
				previewTextBuilder.Append(previewText);
			}

			var borderColor = "color: gray;";

			var strPreviewText = previewTextBuilder.ToString();
			HtmlElement result = null;

			// Loading about:blank discards any earlier preview markup and waits until the new
			// document is complete, so Document and Body are ready below.
			NavigateBlank(webBrowser);
			// Fixes the layout width the text wraps to, which sets the body scroll size that
			// GetPreviewImage uses for the bitmap.
			webBrowser.Width = 800;

			// With no document, null is returned, and UpdateHtmlElement then throws
			// ArgumentNullException for it.
			if (webBrowser.Document != null)
			{
				switch (previewType)
				{
					case PreviewType.SingleLine:
						HtmlElement divSingleLine = webBrowser.Document.CreateElement(htmlElementTag);
						divSingleLine.InnerText = strPreviewText;

						webBrowser.Document.Body.AppendChild(divSingleLine);
						result = divSingleLine;
						break;

					case PreviewType.Paragraph:

						// Unstyled gray filler text is placed before and after the target, so the
						// styled block is seen between ordinary neighbouring text.
						HtmlElement divParagraph = webBrowser.Document.CreateElement("div");
						divParagraph.InnerText = strPreviewText;
						divParagraph.Style = borderColor;
						webBrowser.Document.Body.AppendChild(divParagraph);

						divParagraph = webBrowser.Document.CreateElement(htmlElementTag);
						divParagraph.InnerText = strPreviewText;
						webBrowser.Document.Body.AppendChild(divParagraph);
						result = divParagraph;

						divParagraph = webBrowser.Document.CreateElement("div");
						divParagraph.InnerText = strPreviewText;
						divParagraph.Style = borderColor;
						webBrowser.Document.Body.AppendChild(divParagraph);
						break;
					case PreviewType.List:
						HtmlElement divList = webBrowser.Document.CreateElement("div");
						divList.InnerText = strPreviewText;
						divList.Style = borderColor;
						webBrowser.Document.Body.AppendChild(divList);

						// The ul itself is returned; UpdateHtmlElement styles its three li
						// children, whose text is always the default paragraph text rather than
						// previewText.
						divList = webBrowser.Document.CreateElement("ul");
						HtmlElement liListItem = webBrowser.Document.CreateElement("li");
						divList.AppendChild(liListItem);
						liListItem.InnerText = Const.Preview.ParagraphText;
						liListItem = webBrowser.Document.CreateElement("li");
						divList.AppendChild(liListItem);
						liListItem.InnerText = Const.Preview.ParagraphText;
						liListItem = webBrowser.Document.CreateElement("li");
						divList.AppendChild(liListItem);
						liListItem.InnerText = Const.Preview.ParagraphText;
						webBrowser.Document.Body.AppendChild(divList);
						result = divList;

						divList = webBrowser.Document.CreateElement("div");
						divList.InnerText = strPreviewText;
						divList.Style = borderColor;
						webBrowser.Document.Body.AppendChild(divList);
						break;
					case PreviewType.Table:
					case PreviewType.TableRow:
					case PreviewType.TableColumn:
					case PreviewType.TableCell:
						HtmlElement divTableTmp = webBrowser.Document.CreateElement("div");
						divTableTmp.InnerText = strPreviewText;
						divTableTmp.Style = borderColor;
						webBrowser.Document.Body.AppendChild(divTableTmp);

						HtmlElement table = webBrowser.Document.CreateElement("table");
						// The returned node depends on the type: the table, the first col, the
						// first tr or the first td; the result == null checks keep the first
						// match.
						if (previewType == PreviewType.Table)
						{
							result = table;
						}
						HtmlElement tableColgroup = webBrowser.Document.CreateElement("colgroup");
						table.AppendChild(tableColgroup);
						// Two columns and a two-by-two grid of cells, each cell holding the
						// default paragraph text.
						for (int i = 0; i < 2; i++)
						{
							HtmlElement colCol = webBrowser.Document.CreateElement("col");
							tableColgroup.AppendChild(colCol);

							if (previewType == PreviewType.TableColumn && result == null)
							{
								result = colCol;
							}
						}

						HtmlElement tableBody = webBrowser.Document.CreateElement("tbody");
						table.AppendChild(tableBody);

						for (int tr = 0; tr < 2; tr++)
						{
							HtmlElement tableDataRow = webBrowser.Document.CreateElement("tr");
							tableBody.AppendChild(tableDataRow);
							if (previewType == PreviewType.TableRow && result == null)
							{
								result = tableDataRow;
							}
							for (int td = 0; td < 2; td++)
							{

								HtmlElement tableCell = webBrowser.Document.CreateElement("td");
								tableDataRow.AppendChild(tableCell);
								tableCell.InnerText = Const.Preview.ParagraphText;

								if (previewType == PreviewType.TableCell && result == null)
								{
									result = tableCell;
								}
							}
						}
						webBrowser.Document.Body.AppendChild(table);

						divTableTmp = webBrowser.Document.CreateElement("div");
						divTableTmp.InnerText = strPreviewText;
						divTableTmp.Style = borderColor;
						webBrowser.Document.Body.AppendChild(divTableTmp);

						break;
					default:
						throw new ArgumentOutOfRangeException("previewType");
				}

				// Zero body margin makes the rendered image start at the document edge.
				webBrowser.Document.Body.Style = "margin:0px";
			}

			return result;
		}
		#endregion

		#region Том 4
		public static void UpdateHtmlElement(HtmlElement htmlElement, Hashtable properties, PreviewType previewType)
		{
			if (htmlElement == null)
			{
				throw new ArgumentNullException("htmlElement");
			}

			switch (previewType)
			{
				case PreviewType.SingleLine:
					// SingleLine keeps only the font, colour, background and border properties
					// listed in singleLineStyleProperties, prefixed by fixed extra declarations;
					// the other properties in the table are dropped.
					var singleLineStyleProperties1 = GetFilteredProperties(properties, singleLineStyleProperties);
					htmlElement.Style = Const.Styles.AdditionalSingleLineStylePreviewProperties + StyleParseHelper.GetStyleString(singleLineStyleProperties1);
					break;

				case PreviewType.Paragraph:
                case PreviewType.Table:
                case PreviewType.TableRow:
                case PreviewType.TableColumn:
                case PreviewType.TableCell:
					// Assigning Style replaces the whole inline style, so properties from an
					// earlier call do not linger.
					htmlElement.Style = StyleParseHelper.GetStyleString(properties);
					break;

				case PreviewType.List:
					var style = StyleParseHelper.GetStyleString(properties);
					// For List, htmlElement is expected to be the ul from CreateHtmlElement; each
					// direct child gets the same style string.
					foreach (HtmlElement liElement in htmlElement.Children)
					{
						liElement.Style = style;
					}
                    break;

				default:
					throw new ArgumentOutOfRangeException("previewType");
			}
		}
		#endregion

		#region Том 5
		/// <summary>
		/// Позволяет перейти по указанному пути и дождаться загрузки, используя заданный компонент <see cref="System.Windows.Forms.WebBrowser"/>.
		/// </summary>
		/// <param name="url">URL для перехода.</param>
		/// <param name="webBrowser">Компонент <see cref="System.Windows.Forms.WebBrowser"/>, который используется для перехода.</param>
		public static void Navigate(string url, WebBrowser webBrowser)
		{
			// Round-tripping through Uri normalises the address; a string that Uri cannot parse
			// throws UriFormatException.
			var uri = new Uri(url);
			url = uri.ToString();

			webBrowser.Navigate(url);

			// Blocks the calling thread until ReadyState is Complete, pumping messages with
			// DoEvents so the browser can keep loading.
			while (webBrowser.ReadyState != WebBrowserReadyState.Complete)
			{
				Application.DoEvents();
				// do not remove sleep operator - cpu should be given some time to complete navigating
				Thread.Sleep(1);
			}
		}

		/// <summary>
		/// Позволяет перейти на пустую страницу, используя заданный компонент <see cref="System.Windows.Forms.WebBrowser"/>.
		/// </summary>
		/// <param name="webBrowser">Компонент <see cref="System.Windows.Forms.WebBrowser"/>, который используется для перехода.</param>
		public static void NavigateBlank(WebBrowser webBrowser)
		{
			Navigate("about:blank", webBrowser);
		}

		/// <summary>
		/// Получает объект класса <see cref="Image"/> из заданного объекта класса <see cref="HtmlElement"/>.
		/// </summary>
		/// <param name="htmlElement">Объект visual HTML-элемента.</param>
		/// <returns>Объект класса <see cref="Image"/>, созданный из заданного объекта класса <see cref="HtmlElement"/>.</returns>
		public static Image GetPreviewImage(HtmlElement htmlElement)
		{
			Image image = null;

			if (htmlElement != null && htmlElement.Document != null && htmlElement.Document.Body != null)
			{
				var body = htmlElement.Document.Body;
				// The whole body is drawn, not only htmlElement, so the image includes the gray
				// filler and every other element.
				var htmlElementRenderer = body.DomElement as IHTMLElementRender;

				if (htmlElementRenderer != null)
				{
					// Bitmap size comes from the body's scroll size; a zero width or height makes
					// the Bitmap constructor throw ArgumentException, which the general catch
					// swallows, leaving the result null.
					int width = body.ScrollRectangle.Width;
					int height = body.ScrollRectangle.Height;

					// InvalidProgramException and OutOfMemoryException propagate; any other
					// failure is ignored, returning null or a bitmap drawn up to the point of
					// failure.
					try
					{
						image = new Bitmap(width, height);
						using (Graphics g = Graphics.FromImage(image))
						{
							var deviceContextHandle = g.GetHdc();
							// Sets the screen as the target device, then renders the document into
							// the bitmap through the GDI handle.
							htmlElementRenderer.SetDocumentPrinter("DISPLAY", deviceContextHandle);
							htmlElementRenderer.DrawToDC(deviceContextHandle);
						}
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
			return image;
		}
		#endregion

		#region Non-public methods

		/// <summary>
		/// Copies only the named keys present in parameters, keeping their values; a null table or
		/// absent names give an empty or smaller table, never null.
		/// </summary>
		private static Hashtable GetFilteredProperties(Hashtable parameters, params string[] propertyNames)
		{
			var result = new Hashtable();
			if (parameters != null)
			{
				foreach (var propertyName in propertyNames)
				{
					if (parameters.ContainsKey(propertyName))
					{
						result[propertyName] = parameters[propertyName];
					}
				}
			}
			return result;
		}
		#endregion
	}
}
