/*
 * Turns CSS text into tables of StyleKey values, one table per selector, and copies those tables
 * onto Style objects for HTML layout. ParseCss removes comments and loads each @import through
 * LoadImport, which calls back into ParseCss. It then splits each rule into selectors and gives
 * the rule body to ParseDeclarations, which sends every property through ApplyDeclaration to build
 * StyleKey entries. The results merge into htmlElementsMap, which the constructor fills with
 * default styles for common HTML tags, and GetTagStyle or FindTagStyle read them back.
 * CreateStyleFrom or ApplyStyleProperties then copies a table onto a Style and builds the Font
 * last. The static constructor fills the keyword maps and regexes once, and every instance shares
 * them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Framework;

/// <summary>
/// One instance holds the style tables for one document. Its static maps, regexes, converter and
/// overlay brushes are shared by all instances.
/// </summary>
internal class CssStyleParser : object
{
	/// <summary>
	/// Maps text-align and float keywords to Alignment, ignoring case. GetHorizontalAlignment
	/// returns null for a keyword that is not listed, and callers then store nothing.
	/// </summary>
	private static Hashtable alignValuesMap;

	/// <summary>
	/// Maps vertical-align keywords. text-top and text-bottom are treated the same as top and
	/// bottom.
	/// </summary>
	private static Hashtable vAlignMap;

	/// <summary>
	/// Maps absolute size keywords to point sizes. It is checked before any number is parsed, both
	/// for font-size text and for HTML size steps.
	/// </summary>
	private static Hashtable fontSizeAbsoluteMap;

	/// <summary>
	/// Read only by the font shorthand. It holds "normal", which also appears in fontWeightMap.
	/// </summary>
	private static Hashtable fontStyleMap;

	private static Hashtable fontWeightMap;

	/// <summary>
	/// Maps HTML size steps 1 to 7, keyed by boxed int. GetHtmlFontSize clamps the step into this
	/// range before the lookup, so the float cast always finds a value.
	/// </summary>
	private static Hashtable fontSizeMap;

	/// <summary>
	/// Border style words. ParseBorderBrush and ParseThickness only test membership, so these words
	/// are skipped when searching a border value for its width or color.
	/// </summary>
	private static Hashtable borderStyles;

	/// <summary>
	/// Maps width keywords to numeric text, which is then parsed as a length like any digit token.
	/// </summary>
	private static Hashtable borderWeights;

	private static Hashtable cursorMap;

	private static Hashtable borderCollapseMap;

	private static Hashtable wordBreakMap;

	private static Regex rxStripMultiComment;

	private static Regex rxImport;

	/// <summary>
	/// Created on first use by ParseBrush and returned for every later "lighter" or "darker", so
	/// all callers share one instance.
	/// </summary>
	private static Brush brightenBrush;

	private static Brush darkenBrush;

	/// <summary>
	/// Maps selector text to a table of StyleKey values. ParseCss lowercases selectors, and lookups
	/// ignore case anyway. Rules merge into the tables seeded by the constructor, and a later value
	/// for a key replaces the earlier one.
	/// </summary>
	private Hashtable htmlElementsMap;

	private string baseUri;

	private bool forPdfPrint;

	// the sheets being imported, so a sheet that imports itself again is skipped
	private Hashtable imports = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

	/// <summary>
	/// Shared converter that ParseBrush uses for named colors, #rrggbb and the inner text of
	/// rgb(...).
	/// </summary>
	private static ColorConverter converter;

	/// <summary>
	/// Seeds the default tag styles. Font sizes here are floats, while CSS sizes are stored as
	/// text; ApplyStyleProperties reads both through ToString.
	/// </summary>
	public CssStyleParser(string baseUri, bool forPdfPrint)
	{
		this.baseUri = baseUri;
		this.forPdfPrint = forPdfPrint;
		// Every tag gets its own table instance, so merging CSS into one tag leaves the others
		// unchanged. The "a" entry holds a SolidBrush of its own for each parser.
		this.htmlElementsMap = new Hashtable(StringComparer.InvariantCultureIgnoreCase)
		{
			{
				"h1",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontSize,
						24f
					},
					{
						CssStyleParser.StyleKey.Bold,
						true
					}
				}
			},
			{
				"h2",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontSize,
						18f
					},
					{
						CssStyleParser.StyleKey.Bold,
						true
					}
				}
			},
			{
				"h3",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontSize,
						14f
					},
					{
						CssStyleParser.StyleKey.Bold,
						true
					}
				}
			},
			{
				"h4",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontSize,
						12f
					},
					{
						CssStyleParser.StyleKey.Bold,
						true
					}
				}
			},
			{
				"h5",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontSize,
						10f
					},
					{
						CssStyleParser.StyleKey.Bold,
						true
					}
				}
			},
			{
				"h6",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontSize,
						8f
					},
					{
						CssStyleParser.StyleKey.Bold,
						true
					}
				}
			},
			{
				"big",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontSize,
						14f
					}
				}
			},
			{
				"small",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontSize,
						8f
					}
				}
			},
			{
				"pre",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontFamily,
						"Courier New"
					},
					{
						CssStyleParser.StyleKey.WordWrap,
						false
					}
				}
			},
			{
				"xmp",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontFamily,
						"Courier New"
					},
					{
						CssStyleParser.StyleKey.WordWrap,
						false
					}
				}
			},
			{
				"listing",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontSize,
						8f
					},
					{
						CssStyleParser.StyleKey.FontFamily,
						"Courier New"
					},
					{
						CssStyleParser.StyleKey.WordWrap,
						false
					}
				}
			},
			{
				"center",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.HorizontalAlignment,
						Alignment.Center
					}
				}
			},
			{
				"blockquote",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Margins,
						new Thickness(40, 0, 27, 0)
					}
				}
			},
			{
				"ol",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Margins,
						new Thickness(35, 0, 4, 0)
					}
				}
			},
			{
				"ul",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Margins,
						new Thickness(35, 0, 4, 0)
					}
				}
			},
			{
				"dir",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Margins,
						new Thickness(35, 0, 4, 0)
					}
				}
			},
			{
				"menu",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Margins,
						new Thickness(35, 0, 4, 0)
					}
				}
			},
			{
				"a",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Cursor,
						Cursors.Hand
					},
					{
						CssStyleParser.StyleKey.ForeColor,
						new SolidBrush(Color.Blue)
					},
					{
						CssStyleParser.StyleKey.Underline,
						true
					}
				}
			},
			{
				"dt",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Margins,
						new Thickness(0)
					}
				}
			},
			{
				"dd",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Margins,
						new Thickness(40, 0, 0, 0)
					}
				}
			},
			{
				"b",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Bold,
						true
					}
				}
			},
			{
				"strong",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Bold,
						true
					}
				}
			},
			{
				"i",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Italic,
						true
					}
				}
			},
			{
				"em",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Italic,
						true
					}
				}
			},
			{
				"address",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Italic,
						true
					}
				}
			},
			{
				"cite",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Italic,
						true
					}
				}
			},
			{
				"dfn",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Italic,
						true
					}
				}
			},
			{
				"var",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Italic,
						true
					}
				}
			},
			{
				"u",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Underline,
						true
					}
				}
			},
			{
				"ins",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Underline,
						true
					}
				}
			},
			{
				"s",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Strikethrough,
						true
					}
				}
			},
			{
				"strike",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Strikethrough,
						true
					}
				}
			},
			{
				"del",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.Strikethrough,
						true
					}
				}
			},
			{
				"code",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontFamily,
						"Courier New"
					}
				}
			},
			{
				"tt",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontFamily,
						"Courier New"
					}
				}
			},
			{
				"kbd",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontFamily,
						"Courier New"
					}
				}
			},
			{
				"samp",
				new Hashtable
				{
					{
						CssStyleParser.StyleKey.FontFamily,
						"Courier New"
					}
				}
			}
		};
	}

	/// <summary>
	/// Exact lookup only. Returns null when no rule or default exists for the selector.
	/// </summary>
	public Hashtable GetTagStyle(string selector)
	{
		return this.htmlElementsMap[selector] as Hashtable;
	}

	/// <summary>
	/// Tries an exact match first. Otherwise it returns the table of any key that ends with the
	/// selector, so "p" can match "div p". Hashtable order is not defined, so when several keys
	/// qualify, which one is returned is not fixed.
	/// </summary>
	public Hashtable FindTagStyle(Element element, string selector)
	{
		if (this.htmlElementsMap.ContainsKey(selector))
		{
			return this.htmlElementsMap[selector] as Hashtable;
		}
		foreach (string actKey in this.htmlElementsMap.Keys)
		{
			if (actKey.EndsWith(selector))
			{
				return this.htmlElementsMap[actKey] as Hashtable;
			}
		}
		return null;
	}

	/// <summary>
	/// Starting style used when there is no parent to clone. Only Clip is set; everything else
	/// keeps Style's own defaults.
	/// </summary>
	public static Style CreateDefaultStyle()
	{
		return new Style
		{
			Clip = false
		};
	}

	/// <summary>
	/// Clones the parent first, so the parent style is left unchanged while the table is laid over
	/// the copy.
	/// </summary>
	public static Style CreateStyleFrom(Style style, Element element, Hashtable attributes)
	{
		Style newStyle = ((style != null) ? style.Clone() : CssStyleParser.CreateDefaultStyle());
		CssStyleParser.ApplyStyleProperties(newStyle, element, attributes);
		return newStyle;
	}

	/// <summary>
	/// A null table leaves the style unchanged. Font changes build one running Font, which is
	/// assigned once at the end. Each step keeps the parts it does not touch: family keeps size and
	/// flags, size keeps family and flags, and each flag keeps the rest. So the order in which the
	/// Hashtable yields keys does not change the resulting font.
	/// </summary>
	public static void ApplyStyleProperties(Style style, Element element, Hashtable attributes)
	{
		if (attributes == null)
		{
			return;
		}
		bool fontChanged = false;
		// Starts from the style's own font, or from the element's font when the style has none.
		Font font = style.Font;
		if (font == null)
		{
			font = Element.GetFont(element);
		}
		float size = Style.DefaultStyle.Font.Size;
		foreach (CssStyleParser.StyleKey key in attributes.Keys)
		{
			object value = attributes[key];
			// Null values are skipped here. They come from letter-spacing: inherit and from
			// unknown border-collapse or word-break keywords.
			if (value != null)
			{
				switch (key)
				{
				// These two keys are parsed by ApplyDeclaration but are not applied to the Style.
				case CssStyleParser.StyleKey.BorderCollapse:
				case CssStyleParser.StyleKey.LetterSpacing:
					continue;
				case CssStyleParser.StyleKey.FontFamily:
					fontChanged = true;
					// A new Font with the given family, keeping the running size and style flags.
					font = new Font(value as string, font.Size, font.Style);
					continue;
				case CssStyleParser.StyleKey.FontSize:
				{
					fontChanged = true;
					// Relative sizes are resolved against the global default font size, not the
					// inherited size.
					// An unparseable size (-1) or zero is skipped and the running font is kept.
					float pointSize = CssStyleParser.ParseFontSizePoints(value.ToString(), size);
					if (pointSize > 0f)
					{
						font = new Font(font.Name, pointSize, font.Style);
					}
					continue;
				}
				case CssStyleParser.StyleKey.Bold:
					fontChanged = true;
					// SetFontStyle returns the same Font object when the flag already has the
					// requested value.
					font = CssStyleParser.SetFontStyle(font, FontStyle.Bold, (bool)value);
					continue;
				case CssStyleParser.StyleKey.Italic:
					fontChanged = true;
					font = CssStyleParser.SetFontStyle(font, FontStyle.Italic, (bool)value);
					continue;
				case CssStyleParser.StyleKey.Underline:
					fontChanged = true;
					font = CssStyleParser.SetFontStyle(font, FontStyle.Underline, (bool)value);
					continue;
				case CssStyleParser.StyleKey.Strikethrough:
					fontChanged = true;
					font = CssStyleParser.SetFontStyle(font, FontStyle.Strikeout, (bool)value);
					continue;
				case CssStyleParser.StyleKey.BackColor:
					style.BackBrush = (Brush)value;
					continue;
				case CssStyleParser.StyleKey.ForeColor:
					style.ForeBrush = (Brush)value;
					continue;
				case CssStyleParser.StyleKey.HorizontalAlignment:
					style.HorizontalAlignment = (Alignment)value;
					// Text alignment also moves the image into the matching column while keeping
					// its row.
					style.ImageAlignment = CssStyleParser.AdjustImageAlignmentHorizontal(style.ImageAlignment, (Alignment)value);
					continue;
				case CssStyleParser.StyleKey.VerticalAlignment:
					style.VerticalAlignment = (Alignment)value;
					style.ImageAlignment = CssStyleParser.AdjustImageAlignmentVertical(style.ImageAlignment, (Alignment)value);
					continue;
				case CssStyleParser.StyleKey.Indent:
					// Lengths arrive as pixels from ParseLength, or -1 when the CSS value did not
					// parse.
					style.Indent = (int)value;
					continue;
				case CssStyleParser.StyleKey.Width:
					style.Width = (int)value;
					continue;
				case CssStyleParser.StyleKey.Height:
					style.Height = (int)value;
					continue;
				case CssStyleParser.StyleKey.BorderColor:
					style.BorderBrush = (Brush)value;
					continue;
				case CssStyleParser.StyleKey.BorderWidth:
					style.Border = (Thickness)value;
					continue;
				case CssStyleParser.StyleKey.Margins:
					style.Margins = (Thickness)value;
					continue;
				case CssStyleParser.StyleKey.Padding:
					style.Padding = (Thickness)value;
					continue;
				case CssStyleParser.StyleKey.Cursor:
					style.Cursor = (Cursor)value;
					continue;
				case CssStyleParser.StyleKey.LineSpacing:
					// Line height becomes vertical spacing between children, with no horizontal
					// spacing.
					style.ChildSpacing = new Size(0, (int)value);
					continue;
				case CssStyleParser.StyleKey.PageBreakBefore:
					// A false value leaves the flag as it is, so these keys never clear a break
					// set by an earlier style.
					if (!(bool)value)
					{
						continue;
					}
					style.Flags |= StyleFlags.PageBreakBefore;
					continue;
				case CssStyleParser.StyleKey.PageBreakAfter:
					if (!(bool)value)
					{
						continue;
					}
					style.Flags |= StyleFlags.PageBreakAfter;
					continue;
				case CssStyleParser.StyleKey.RightToLeft:
					// EnforceRtl is set for an explicit ltr as well as for rtl.
					style.RightToLeft = (bool)value;
					style.EnforceRtl = true;
					continue;
				case CssStyleParser.StyleKey.ParagraphWordBreak:
				{
					CssStyleParser.WordBreakMode wordBreak = (CssStyleParser.WordBreakMode)value;
					// Word breaking is set on the element, not on the Style, so it takes effect
					// only when the element is a ParagraphElement.
					if (element is ParagraphElement)
					{
						(element as ParagraphElement).WordBreak = wordBreak;
					}
					continue;
				}
				case CssStyleParser.StyleKey.WordWrap:
					style.WordWrap = (bool)value;
					continue;
				case CssStyleParser.StyleKey.DisplayBlock:
					// DisplayBlock breaks out of the switch to the assignment below; every other
					// case continues the loop.
					break;
				default:
					continue;
				}
				style.DisplayBlock = (bool)value;
			}
		}
		// Style.Font keeps its previous value, possibly null, unless some font key was present.
		if (fontChanged)
		{
			style.Font = font;
		}
	}

	/// <summary>
	/// Moves the image to the column named by the text alignment and keeps its row; for example,
	/// LeftCenter with Far gives RightCenter. Values already in that column come back unchanged,
	/// and so does any alignment not listed, such as Spread.
	/// </summary>
	private static ImageAlignment AdjustImageAlignmentHorizontal(ImageAlignment ialign, Alignment align)
	{
		switch (align)
		{
		case Alignment.Near:
			switch (ialign)
			{
			case ImageAlignment.CenterTop:
			case ImageAlignment.RightTop:
				return ImageAlignment.LeftTop;
			case ImageAlignment.CenterCenter:
			case ImageAlignment.RightCenter:
				return ImageAlignment.LeftCenter;
			case ImageAlignment.CenterBottom:
			case ImageAlignment.RightBottom:
				return ImageAlignment.LeftBottom;
			}
			break;
		case Alignment.Center:
			switch (ialign)
			{
			case ImageAlignment.LeftTop:
			case ImageAlignment.RightTop:
				return ImageAlignment.CenterTop;
			case ImageAlignment.LeftCenter:
			case ImageAlignment.RightCenter:
				return ImageAlignment.CenterCenter;
			case ImageAlignment.LeftBottom:
			case ImageAlignment.RightBottom:
				return ImageAlignment.CenterBottom;
			}
			break;
		case Alignment.Far:
			switch (ialign)
			{
			case ImageAlignment.LeftTop:
			case ImageAlignment.CenterTop:
				return ImageAlignment.RightTop;
			case ImageAlignment.LeftCenter:
			case ImageAlignment.CenterCenter:
				return ImageAlignment.RightCenter;
			case ImageAlignment.LeftBottom:
			case ImageAlignment.CenterBottom:
				return ImageAlignment.RightBottom;
			}
			break;
		}
		return ialign;
	}

	/// <summary>
	/// Returns the image alignment with its row moved to match the given vertical alignment. Note
	/// that Center with LeftTop or LeftBottom gives LeftCenter.
	/// </summary>
	private static ImageAlignment AdjustImageAlignmentVertical(ImageAlignment ialign, Alignment align)
	{
		// Mirrors the horizontal version: moves the row and keeps the column. For example,
		// RightTop with Far gives RightBottom.
		switch (align)
		{
		case Alignment.Near:
			switch (ialign)
			{
			case ImageAlignment.LeftCenter:
			case ImageAlignment.LeftBottom:
				return ImageAlignment.LeftTop;
			case ImageAlignment.CenterCenter:
			case ImageAlignment.CenterBottom:
				return ImageAlignment.CenterTop;
			case ImageAlignment.RightCenter:
			case ImageAlignment.RightBottom:
				return ImageAlignment.RightTop;
			}
			break;
		case Alignment.Center:
			switch (ialign)
			{
			case ImageAlignment.LeftTop:
			case ImageAlignment.LeftBottom:
				return ImageAlignment.LeftCenter;
			case ImageAlignment.CenterTop:
			case ImageAlignment.CenterBottom:
				return ImageAlignment.CenterCenter;
			case ImageAlignment.RightTop:
			case ImageAlignment.RightBottom:
				return ImageAlignment.RightCenter;
			}
			break;
		case Alignment.Far:
			switch (ialign)
			{
			case ImageAlignment.LeftTop:
			case ImageAlignment.LeftCenter:
				return ImageAlignment.LeftBottom;
			case ImageAlignment.CenterTop:
			case ImageAlignment.CenterCenter:
				return ImageAlignment.CenterBottom;
			case ImageAlignment.RightTop:
			case ImageAlignment.RightCenter:
				return ImageAlignment.RightBottom;
			}
			break;
		}
		return ialign;
	}

	/// <summary>
	/// width is the container width used to resolve percent widths. At -1 they go through
	/// ParseLength instead.
	/// </summary>
	public void ParseCss(string source, float width = -1f)
	{
		if (source == null || source.Length == 0)
		{
			return;
		}
		// Comments are removed first so that braces or an "@import" inside a comment are not read
		// as rules. The pattern ends each comment at the first "*/" that follows its start.
		source = CssStyleParser.rxStripMultiComment.Replace(source, string.Empty);
		// Imports are parsed before this sheet's own rules. Where both set the same key for a
		// selector, this sheet's value wins.
		if (source.IndexOf("@import") > -1)
		{
			foreach (object obj in CssStyleParser.rxImport.Matches(source))
			{
				Match match = (Match)obj;
				// Group 1 holds the bare location, without url(), quotes or the semicolon.
				string value = match.Groups[1].Value;
				this.LoadImport(value);
			}
			// Every @import statement is removed so none of them becomes part of the first
			// selector text.
			source = CssStyleParser.rxImport.Replace(source, string.Empty);
		}
		int start = 0;
		// Each pass reads one "selectors { declarations }" block. Text after the last complete
		// block is ignored.
		while (start < source.Length)
		{
			int brace = source.IndexOf('{', start);
			if (brace < 0)
			{
				break;
			}
			// Comma-separated selectors share one body. For example, "H1, p.note {color:red}"
			// gives the selectors "h1" and "p.note".
			string[] selectors = source.Substring(start, brace - start).Split(new char[]
			{
				','
			});
			for (int i = 0; i < selectors.Length; i++)
			{
				selectors[i] = selectors[i].Trim().ToLower();
			}
			start = brace + 1;
			brace = source.IndexOf('}', start);
			if (brace < 0)
			{
				break;
			}
			// The body is parsed once and then shared out to every selector.
			Hashtable actList = CssStyleParser.ParseDeclarations(source.Substring(start, brace - start), width);
			foreach (string key in selectors)
			{
				Hashtable existing = this.htmlElementsMap[key] as Hashtable;
				if (existing == null)
				{
					// A new selector gets its own shallow copy, so a later rule that merges into
					// it does not change the other selectors of this block.
					this.htmlElementsMap[key] = actList.Clone() as Hashtable;
					continue;
				}
				// An existing table, including one seeded by the constructor, is updated key by
				// key. For example, "h1 {color:red}" adds ForeColor and keeps the seeded size and
				// bold.
				foreach (object key2 in actList.Keys)
				{
					existing[key2] = actList[key2];
				}
			}
			start = brace + 1;
		}
	}

	public void LoadImport(string uri)
	{
		// Any failure to load or parse an import is ignored and the rest of the sheet still
		// applies. A sheet already being imported is not imported again.
		if (this.imports.Contains(uri))
		{
			return;
		}
		this.imports[uri] = true;
		try
		{
			// Nested imports are resolved against the same baseUri, not the importing sheet's
			// location. They are parsed with width -1, so their percent widths are not resolved
			// against a container.
			string text = ContentLoader.LoadTextRelative(this.baseUri, uri, this.forPdfPrint);
			this.ParseCss(text, -1f);
		}
		catch (Exception)
		{
		}
		finally
		{
			// The uri is removed in finally, so only a cycle is skipped. The same sheet imported
			// twice in a row is loaded and merged twice.
			this.imports.Remove(uri);
		}
	}

	/// <summary>
	/// Parses "name: value; ..." text into a new table of StyleKey values. A later declaration
	/// replaces an earlier one for the same key, but margin, padding and border widths build on the
	/// thickness already in the table.
	/// </summary>
	public static Hashtable ParseDeclarations(string styleText, float width = -1f)
	{
		Hashtable declarations = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
		// HTML-escaped quotes are turned back so that the quote stripping below can see them.
		styleText = styleText.Replace("&quot;", "\"").Replace("&apos;", "'");
		int end;
		for (int i = 0; i < styleText.Length; i = end + 1)
		{
			// Parsing stops when no colon remains, so trailing text without a colon is dropped.
			int colon = styleText.IndexOf(':', i);
			if (colon < 0)
			{
				break;
			}
			// When the final semicolon is missing, the value runs to the end of the text.
			int semicolon = styleText.IndexOf(';', colon);
			if (semicolon < 0)
			{
				semicolon = styleText.Length;
			}
			// Names are lowercased to match the switch in ApplyDeclaration; values keep their
			// case.
			string name = styleText.Substring(i, colon - i).Trim().ToLower();
			string value = styleText.Substring(colon + 1, semicolon - colon - 1).Trim();
			// Strips one pair of matching outer quotes: "font-family: 'Times New Roman'" gives
			// Times New Roman. Mismatched quotes are kept.
			if (value.Length > 1 && (value[0] == '"' || value[0] == '\'') && value[0] == value[value.Length - 1])
			{
				value = value.Substring(1, value.Length - 2).Trim();
			}
			CssStyleParser.ApplyDeclaration(declarations, name, value, width);
			end = semicolon;
		}
		return declarations;
	}

	/// <summary>
	/// Properties not listed are ignored. Lookups through the static maps ignore case, but direct
	/// comparisons such as "auto", "always", "block" and "left" are exact.
	/// </summary>
	private static void ApplyDeclaration(Hashtable actList, string attrName, string attrVal, float containerWidth = -1f)
	{
		switch (attrName)
		{
		case "font":
			CssStyleParser.ParseFontShorthand(actList, attrVal);
			break;
		case "font-family":
			actList[CssStyleParser.StyleKey.FontFamily] = CssStyleParser.ParseFontFamily(attrVal);
			break;
		case "font-size":
		{
			// The size is stored as text and converted to points only in ApplyStyleProperties.
			// "inherit" yields empty text, and nothing is stored.
			string size = CssStyleParser.ParseFontSizeValue(attrVal);
			if (!string.IsNullOrEmpty(size))
			{
				actList[CssStyleParser.StyleKey.FontSize] = size;
				break;
			}
			break;
		}
		case "font-style":
			actList[CssStyleParser.StyleKey.Italic] = CssStyleParser.IsItalic(attrVal);
			break;
		case "font-weight":
			actList[CssStyleParser.StyleKey.Bold] = CssStyleParser.IsBold(attrVal);
			break;
		case "text-decoration":
		{
			// "underline line-through" sets both flags and "none" clears both. Other values, such
			// as "overline", store nothing.
			if (CssStyleParser.IsUnderline(attrVal))
			{
				actList[CssStyleParser.StyleKey.Underline] = true;
			}
			if (CssStyleParser.IsStrikethrough(attrVal))
			{
				actList[CssStyleParser.StyleKey.Strikethrough] = true;
			}
			if (CssStyleParser.IsNone(attrVal))
			{
				actList[CssStyleParser.StyleKey.Underline] = (actList[CssStyleParser.StyleKey.Strikethrough] = false);
			}
			break;
		}
		case "color":
		{
			// hsl values go straight to ParseHslBrush, which, unlike the path through ParseBrush,
			// also accepts a color with no closing parenthesis.
			Brush brush = (attrVal.ToLower().StartsWith("hsl") ? CssStyleParser.ParseHslBrush(attrVal) : CssStyleParser.ParseBrush(attrVal));
			if (brush != null)
			{
				actList[CssStyleParser.StyleKey.ForeColor] = brush;
				break;
			}
			break;
		}
		case "background":
		case "background-color":
		{
			// The whole value is read as one color. If it does not convert, no BackColor is
			// stored.
			Brush brush = CssStyleParser.ParseBrush(attrVal);
			if (brush != null)
			{
				actList[CssStyleParser.StyleKey.BackColor] = brush;
				break;
			}
			break;
		}
		case "text-align":
		{
			// An unknown keyword gives null, and nothing is stored.
			object alignment = CssStyleParser.GetHorizontalAlignment(attrVal);
			if (alignment != null)
			{
				actList[CssStyleParser.StyleKey.HorizontalAlignment] = (Alignment)alignment;
				break;
			}
			break;
		}
		case "vertical-align":
		{
			object alignment = CssStyleParser.GetVerticalAlignment(attrVal);
			if (alignment != null)
			{
				actList[CssStyleParser.StyleKey.VerticalAlignment] = (Alignment)alignment;
			}
			break;
		}
		case "white-space":
			// Only "pre" and "nowrap" turn wrapping off.
			actList[CssStyleParser.StyleKey.WordWrap] = CssStyleParser.IsWordWrap(attrVal);
			break;
		case "word-wrap":
		case "word-break":
			// Both properties share one map, so "word-wrap: break-word" gives BreakAll. An unknown
			// value stores null, which ApplyStyleProperties skips.
			actList[CssStyleParser.StyleKey.ParagraphWordBreak] = CssStyleParser.GetWordBreak(attrVal);
			break;
		case "margin-left":
		case "margin-top":
		case "margin":
		case "margin-right":
		case "margin-bottom":
		{
			// Builds on margins set earlier in the same text. For "margin: 10px; margin-left: 0",
			// all four sides are set first, then only Left is replaced.
			object current = actList[CssStyleParser.StyleKey.Margins];
			if (current == null)
			{
				current = Thickness.Empty;
			}
			actList[CssStyleParser.StyleKey.Margins] = CssStyleParser.ParseThickness(attrName, attrVal, current);
			break;
		}
		case "padding-top":
		case "padding-bottom":
		case "padding-left":
		case "padding-right":
		case "padding":
		{
			object current = actList[CssStyleParser.StyleKey.Padding];
			if (current == null)
			{
				current = new Thickness(0);
			}
			actList[CssStyleParser.StyleKey.Padding] = CssStyleParser.ParseThickness(attrName, attrVal, current);
			break;
		}
		case "border-left":
		case "border-top":
		case "border":
		case "border-right":
		case "border-bottom":
		{
			// For "border: 1px solid red", the width comes from "1px" on all four sides, and
			// ParseBorderBrush picks "red". "border: none" gives zero width and stores no color.
			object current = actList[CssStyleParser.StyleKey.BorderWidth];
			if (current == null)
			{
				current = new Thickness(0);
			}
			actList[CssStyleParser.StyleKey.BorderWidth] = CssStyleParser.ParseThickness(attrName, attrVal, current);
			Brush brush = CssStyleParser.ParseBorderBrush(attrVal);
			if (brush != null)
			{
				actList[CssStyleParser.StyleKey.BorderColor] = brush;
				break;
			}
			break;
		}
		case "border-top-width":
		case "border-width":
		case "border-left-width":
		case "border-right-width":
		case "border-bottom-width":
		{
			object current = actList[CssStyleParser.StyleKey.BorderWidth];
			// current can be null here; ParseThickness then starts from an empty Thickness.
			actList[CssStyleParser.StyleKey.BorderWidth] = CssStyleParser.ParseThickness(attrName, attrVal, current);
			break;
		}
		case "border-top-color":
		case "border-color":
		case "border-left-color":
		case "border-right-color":
		case "border-bottom-color":
		{
			// One brush serves all sides, so every side-specific color name writes the same
			// BorderColor key.
			Brush brush = CssStyleParser.ParseBorderBrush(attrVal);
			if (brush != null)
			{
				actList[CssStyleParser.StyleKey.BorderColor] = brush;
				break;
			}
			break;
		}
		case "text-indent":
			// ParseLength gives pixels, or -1 when the value does not parse.
			actList[CssStyleParser.StyleKey.Indent] = CssStyleParser.ParseLength(attrVal);
			break;
		case "width":
			if (attrVal != "auto")
			{
				int percent;
				// A whole-number percent is resolved against a positive container width: "50%" of
				// 300 gives 150. "12.5%" fails the int parse and goes to ParseLength, which gives
				// -1 for a percent.
				if (containerWidth > 0f && attrVal.EndsWith("%") && int.TryParse(attrVal.Split(new char[]
				{
					'%'
				})[0], out percent))
				{
					actList[CssStyleParser.StyleKey.Width] = (int)Math.Round((double)(containerWidth * (float)percent / 100f));
				}
				else
				{
					actList[CssStyleParser.StyleKey.Width] = CssStyleParser.ParseLength(attrVal);
				}
			}
			break;
		case "height":
			if (attrVal != "auto")
			{
				// Height has no percent resolution, so a percent gives -1.
				actList[CssStyleParser.StyleKey.Height] = CssStyleParser.ParseLength(attrVal);
			}
			break;
		case "cursor":
		{
			Cursor cursor = CssStyleParser.GetCursor(attrVal);
			if (cursor != null)
			{
				actList[CssStyleParser.StyleKey.Cursor] = cursor;
				break;
			}
			break;
		}
		case "line-height":
			if (attrVal != "auto")
			{
				actList[CssStyleParser.StyleKey.LineSpacing] = CssStyleParser.ParseLength(attrVal);
			}
			break;
		case "page-break-before":
			// Only "always" stores a value; "avoid" and "auto" store nothing.
			if (attrVal == "always")
			{
				actList[CssStyleParser.StyleKey.PageBreakBefore] = true;
			}
			break;
		case "page-break-after":
			if (attrVal == "always")
			{
				actList[CssStyleParser.StyleKey.PageBreakAfter] = true;
			}
			break;
		case "direction":
			if (attrVal.ToLower() == "rtl")
			{
				actList[CssStyleParser.StyleKey.RightToLeft] = true;
			}
			else if (attrVal.ToLower() == "ltr")
			{
				actList[CssStyleParser.StyleKey.RightToLeft] = false;
			}
			break;
		case "float":
			// float reuses the alignment keys: left, center and right set horizontal alignment,
			// top, middle and bottom set vertical. Any other value is ignored.
			if (!(attrVal == "left") && !(attrVal == "center") && !(attrVal == "right"))
			{
				if (attrVal == "top" || attrVal == "middle" || attrVal == "bottom")
				{
					actList[CssStyleParser.StyleKey.VerticalAlignment] = CssStyleParser.GetVerticalAlignment(attrVal);
				}
			}
			else
			{
				actList[CssStyleParser.StyleKey.HorizontalAlignment] = CssStyleParser.GetHorizontalAlignment(attrVal);
			}
			break;
		case "display":
			// Only "block" and "inline" store a value.
			if (!(attrVal == "block"))
			{
				if (attrVal == "inline")
				{
					actList[CssStyleParser.StyleKey.DisplayBlock] = false;
				}
			}
			else
			{
				actList[CssStyleParser.StyleKey.DisplayBlock] = true;
			}
			break;
		case "border-collapse":
			// An unknown keyword stores null.
			actList[CssStyleParser.StyleKey.BorderCollapse] = CssStyleParser.GetBorderCollapse(attrVal);
			break;
		case "letter-spacing":
			// inherit stores null, normal stores 0, and anything else is stored as pixels.
			if (attrVal == "inherit")
			{
				actList[CssStyleParser.StyleKey.LetterSpacing] = null;
			}
			else
			{
				actList[CssStyleParser.StyleKey.LetterSpacing] = ((attrVal == "normal") ? 0 : CssStyleParser.ParseLength(attrVal));
			}
			break;
		}
	}

	/// <summary>
	/// Reads the font shorthand word by word. For "italic 700 12px/1.5 Arial, sans-serif", it sets
	/// Italic and Bold, stores size "12px", and takes everything after the size word as the family,
	/// which gives "Arial".
	/// </summary>
	private static void ParseFontShorthand(Hashtable actList, string attrVal)
	{
		bool styleSet = false;
		bool weightSet = false;
		string[] words = attrVal.Split(new char[]
		{
			' ',
			'\t',
			'\n',
			'\r'
		});
		foreach (string word in words)
		{
			// Empty words from repeated whitespace are skipped, and so is "small-caps".
			if (word.Length >= 1 && string.Compare(word, "small-caps", true) != 0)
			{
				object value = CssStyleParser.fontStyleMap[word];
				// Only the first style keyword counts. "normal" is in both maps, so a first
				// "normal" sets the style and a second one sets the weight.
				if (value != null && !styleSet)
				{
					actList[CssStyleParser.StyleKey.Italic] = (bool)value;
					styleSet = true;
					continue;
				}
				value = CssStyleParser.fontWeightMap[word];
				if (value != null && !weightSet)
				{
					actList[CssStyleParser.StyleKey.Bold] = (bool)value;
					weightSet = true;
					continue;
				}
				// A word starting with a digit is either a bare integer weight or the size. The
				// size ends the scan. A word such as "large" before it matches nothing and is
				// ignored, and without a numeric size no family is read.
				if (char.IsDigit(word[0]))
				{
					double weight = 0.0;
					if (double.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out weight))
					{
						// 700 and above is bold, so 600 is not.
						actList[CssStyleParser.StyleKey.Bold] = weight >= 700.0;
						weightSet = true;
						continue;
					}
					string size = CssStyleParser.ParseFontSizeValue(word);
					if (!string.IsNullOrEmpty(size))
					{
						actList[CssStyleParser.StyleKey.FontSize] = size;
					}
					int position = attrVal.IndexOf(word);
					attrVal = attrVal.Substring(position + word.Length);
					actList[CssStyleParser.StyleKey.FontFamily] = CssStyleParser.ParseFontFamily(attrVal.Trim());
					break;
				}
			}
		}
	}

	/// <summary>
	/// With several words, returns the first word that is not a border style, a width keyword or a
	/// number, parsed as a color. "none" before any color gives the shared Transparent brush. A
	/// single word is parsed as a color directly, and "1px solid" gives null.
	/// </summary>
	private static Brush ParseBorderBrush(string attrVal)
	{
		if (attrVal.IndexOf(' ') > -1)
		{
			string[] words = attrVal.Split(new char[]
			{
				' '
			});
			foreach (string word in words)
			{
				if (CssStyleParser.borderStyles.Contains(word))
				{
					if (word == "none")
					{
						return Brushes.Transparent;
					}
				}
				else if (!CssStyleParser.borderWeights.Contains(word) && (word.Length <= 0 || !char.IsDigit(word, 0)))
				{
					return CssStyleParser.ParseBrush(word);
				}
			}
			return null;
		}
		return CssStyleParser.ParseBrush(attrVal);
	}

	/// <summary>
	/// Builds a Thickness from a margin, padding or border value, starting from borders, or from an
	/// empty Thickness when it is null. A name containing left, top, right or bottom sets only that
	/// side; any other name sets all four. "none" sets the chosen sides to 0.
	/// </summary>
	internal static Thickness ParseThickness(string name, string attrVal, object borders)
	{
		Thickness thickness = ((borders == null) ? new Thickness() : ((Thickness)borders));
		string[] parts = attrVal.Split(new char[]
		{
			' '
		});
		// Counts tokens that start with a digit. The multi-value form below is used only when
		// every token is numeric.
		int numericCount = 0;
		foreach (string part in parts)
		{
			if (part.Length > 0 && char.IsDigit(part, 0))
			{
				numericCount++;
			}
		}
		int length = 0;
		if (!attrVal.Equals("none"))
		{
			// For border values with mixed tokens, the width is the first numeric token, or the
			// number behind the first width keyword: "solid thin red" gives "2". If there is
			// neither, as in "solid red", the thickness is returned unchanged.
			if (name.IndexOf("border") > -1 && numericCount != parts.Length)
			{
				if (attrVal.IndexOf(' ') > -1)
				{
					foreach (string part in parts)
					{
						if (part.Length > 0 && char.IsDigit(part, 0))
						{
							attrVal = part;
							break;
						}
						if (CssStyleParser.borderWeights.Contains(part))
						{
							attrVal = (string)CssStyleParser.borderWeights[part];
							break;
						}
					}
				}
				if (attrVal.Length == 0 || !char.IsDigit(attrVal, 0))
				{
					if (CssStyleParser.borderWeights.Contains(attrVal))
					{
						return new Thickness(int.Parse((string)CssStyleParser.borderWeights[attrVal]));
					}
					return thickness;
				}
			}
			// Two to four numeric tokens follow the usual CSS box order: two mean vertical then
			// horizontal, three mean top, horizontal, bottom. A token that fails to parse falls back
			// to the side named in each second argument. A single token never reaches this branch,
			// because it contains no space.
			if (attrVal.IndexOf(' ') > -1 && numericCount == parts.Length)
			{
				int partCount = parts.Length;
				if (partCount == 1)
				{
					thickness = new Thickness(CssStyleParser.ParseLengthOr(parts[0], 0));
				}
				else if (partCount == 2)
				{
					thickness.Top = (thickness.Bottom = CssStyleParser.ParseLengthOr(parts[0], 0));
					// The fallback is the earlier side's pixel value, so a percent token is taken
					// as a percent of that side: 40 pixels on top and "50%" give 20 on left and
					// right.
					thickness.Right = (thickness.Left = CssStyleParser.ParseLengthOr(parts[1], thickness.Top));
				}
				else if (partCount == 3)
				{
					thickness.Top = CssStyleParser.ParseLengthOr(parts[0], 0);
					thickness.Right = (thickness.Left = CssStyleParser.ParseLengthOr(parts[1], thickness.Top));
					thickness.Bottom = CssStyleParser.ParseLengthOr(parts[2], thickness.Top);
				}
				else if (partCount == 4)
				{
					thickness.Top = CssStyleParser.ParseLengthOr(parts[0], 0);
					thickness.Right = CssStyleParser.ParseLengthOr(parts[1], thickness.Top);
					thickness.Bottom = CssStyleParser.ParseLengthOr(parts[2], thickness.Top);
					thickness.Left = CssStyleParser.ParseLengthOr(parts[3], thickness.Right);
				}
				return thickness;
			}
			// A single value is parsed as pixels, or -1 when it does not parse.
			length = CssStyleParser.ParseLength(attrVal);
		}
		// Side names are checked in this order: "border-top-width" sets Top, while plain "margin"
		// or "border-width" sets all four sides.
		if (name.IndexOf("left") > -1)
		{
			thickness.Left = length;
		}
		else if (name.IndexOf("top") > -1)
		{
			thickness.Top = length;
		}
		else if (name.IndexOf("right") > -1)
		{
			thickness.Right = length;
		}
		else if (name.IndexOf("bottom") > -1)
		{
			thickness.Bottom = length;
		}
		else
		{
			thickness = new Thickness(length);
		}
		return thickness;
	}

	/// <summary>
	/// Returns a boxed Alignment, or null when the keyword is not listed.
	/// </summary>
	internal static object GetHorizontalAlignment(string attrVal)
	{
		return CssStyleParser.alignValuesMap[attrVal];
	}

	internal static object GetVerticalAlignment(string attrVal)
	{
		return CssStyleParser.vAlignMap[attrVal];
	}

	/// <summary>
	/// Keeps only the first family of a list, trimmed; "Arial, sans-serif" gives "Arial".
	/// </summary>
	internal static string ParseFontFamily(string name)
	{
		int position = name.IndexOf(',');
		if (position > -1)
		{
			name = name.Substring(0, position);
		}
		position = name.IndexOf('\"');
		if (position > -1)
		{
			name = name.Replace("'", string.Empty);
		}
		return name.Trim();
	}

	/// <summary>
	/// Reads an HTML size step. Keywords give their points directly; otherwise "+2" is step 5,
	/// which is 18, "-1" is step 2, which is 10, "9" clamps to step 7, which is 36, and text with
	/// no digits clamps to step 1, which is 8.
	/// </summary>
	private static float GetHtmlFontSize(string fontSize)
	{
		object absolute = CssStyleParser.fontSizeAbsoluteMap[fontSize];
		if (absolute != null)
		{
			return (float)absolute;
		}
		char sign = ' ';
		int step = 0;
		for (int i = 0; i < fontSize.Length; i++)
		{
			char ch = fontSize[i];
			if (char.IsDigit(ch))
			{
				step = 10 * step + (ch - '0');
			}
			else
			{
				// Stops at the first non-digit, except for a sign at the start, so "3px" reads as
				// step 3.
				if (i != 0 || (ch != '+' && ch != '-'))
				{
					break;
				}
				sign = ch;
			}
		}
		// A signed value is an offset from the base step 3.
		if (sign == '+')
		{
			step += 3;
		}
		else if (sign == '-')
		{
			step = 3 - step;
		}
		if (step < 1)
		{
			step = 1;
		}
		if (step > 7)
		{
			step = 7;
		}
		return (float)CssStyleParser.fontSizeMap[step];
	}

	/// <summary>
	/// Scales the HTML step size by the current font and clamps the result to 4 through 48 points.
	/// For example, step "4" (14) with a 9-point font gives 14*9/12+3 = 13.5. Null or empty text
	/// gives -1.
	/// </summary>
	internal static float ResolveFontSize(string size, Style styleNew, Element element)
	{
		if (size == null || size.Length == 0)
		{
			return -1f;
		}
		float points = CssStyleParser.GetHtmlFontSize(size);
		Font font = null;
		if (styleNew != null)
		{
			font = styleNew.Font;
		}
		if (font == null)
		{
			font = Element.GetFont(element);
		}
		points = points * font.Size / 12f + 3f;
		points = Math.Max(4f, Math.Min(48f, points));
		return points;
	}

	/// <summary>
	/// Keywords become their point number as text, so "large" gives "18". Text after "/" is a line
	/// height and is dropped, so "12px/1.5" gives "12px". "inherit" gives empty text, which callers
	/// skip.
	/// </summary>
	private static string ParseFontSizeValue(string val)
	{
		object absolute = CssStyleParser.fontSizeAbsoluteMap[val];
		if (absolute != null)
		{
			return ((float)absolute).ToString();
		}
		int slash = val.IndexOf('/');
		if (slash > -1)
		{
			val = val.Substring(0, slash);
		}
		if (val.Equals("inherit"))
		{
			return string.Empty;
		}
		return val;
	}

	/// <summary>
	/// "bold", "bolder", or a number whose first digit is 7 to 9, so "700" and "900" are bold while
	/// "600" and "lighter" are not.
	/// </summary>
	private static bool IsBold(string val)
	{
		if (CssStyleParser.EqualsIgnoreCase(val, "bold") || CssStyleParser.EqualsIgnoreCase(val, "bolder"))
		{
			return true;
		}
		return val.Length > 0 && char.IsDigit(val, 0) && val[0] >= '7';
	}

	/// <summary>
	/// Only an exact "italic" or "oblique" is true; "normal" and anything else are false.
	/// </summary>
	private static bool IsItalic(string val)
	{
		return CssStyleParser.EqualsIgnoreCase(val, "italic") || CssStyleParser.EqualsIgnoreCase(val, "oblique");
	}

	/// <summary>
	/// A substring match, so the keyword is also found inside a list such as "underline
	/// line-through".
	/// </summary>
	private static bool IsUnderline(string val)
	{
		return val.IndexOf("underline", StringComparison.OrdinalIgnoreCase) > -1;
	}

	private static bool IsStrikethrough(string val)
	{
		return val.IndexOf("line-through", StringComparison.OrdinalIgnoreCase) > -1;
	}

	private static bool IsNone(string val)
	{
		return val.Equals("none", StringComparison.OrdinalIgnoreCase);
	}

	private static bool IsWordWrap(string val)
	{
		return !CssStyleParser.EqualsIgnoreCase(val, "pre") && !CssStyleParser.EqualsIgnoreCase(val, "nowrap");
	}

	private static object GetWordBreak(string attrVal)
	{
		return CssStyleParser.wordBreakMap[attrVal];
	}

	/// <summary>
	/// Reads the HTML body margin attributes. Each one present replaces its side with pixels, or -1
	/// if it does not parse; a side whose attribute is absent keeps the incoming value.
	/// </summary>
	internal static Thickness ApplyBodyMargins(Hashtable binds, Thickness margin)
	{
		string value = (string)binds["leftmargin"];
		if (value != null)
		{
			margin.Left = CssStyleParser.ParseLength(value);
		}
		value = (string)binds["topmargin"];
		if (value != null)
		{
			margin.Top = CssStyleParser.ParseLength(value);
		}
		value = (string)binds["rightmargin"];
		if (value != null)
		{
			margin.Right = CssStyleParser.ParseLength(value);
		}
		value = (string)binds["bottommargin"];
		if (value != null)
		{
			margin.Bottom = CssStyleParser.ParseLength(value);
		}
		return margin;
	}

	internal static object GetBorderCollapse(string attrVal)
	{
		return CssStyleParser.borderCollapseMap[attrVal];
	}

	/// <summary>
	/// Converts hue in degrees plus saturation, lightness and alpha in the range 0 to 1 into a
	/// Color. Saturation, lightness and alpha are clamped into that range first.
	/// </summary>
	public static Color HslToColor(float h, float s, float l, float a)
	{
		l = (float)Math.Max(0.0, Math.Min(1.0, (double)l));
		s = (float)Math.Max(0.0, Math.Min(1.0, (double)s));
		// Zero saturation returns an opaque grey: l = 0.5 gives 127 in each channel.
		if (s == 0f)
		{
			int grey = (int)((byte)(l * 255f));
			return Color.FromArgb(255, grey, grey, grey);
		}
		a = (float)Math.Max(0.0, Math.Min(1.0, (double)a));
		// Hue is scaled to 0 to 1. A negative hue becomes 0, and a hue above 360 wraps inside
		// HueToComponent.
		h = Math.Max(0f, h / 360f);
		// Standard HSL-to-RGB: upper and lower bound the components. For example,
		// l = 0.25 and s = 0.5 give upper = 0.375 and lower = 0.125.
		float upper = ((double)l < 0.5) ? (l * (1f + s)) : (l + s - l * s);
		float lower = l * 2f - upper;
		// Red, green and blue sample the hue a third ahead, at, and a third behind. For hue 0, s =
		// 1 and l = 0.5, upper is 1 and lower is 0, which gives 255, 0, 0.
		return Color.FromArgb((int)(255f * a), (int)(255f * CssStyleParser.HueToComponent(lower, upper, h + 0.33333334f)), (int)(255f * CssStyleParser.HueToComponent(lower, upper, h)), (int)(255f * CssStyleParser.HueToComponent(lower, upper, h - 0.33333334f)));
	}

	/// <summary>
	/// t1 is the lower bound, t2 the upper bound and t3 the channel's hue. Across the wheel the
	/// value rises over the first sixth, holds at t2 to one half, falls until two thirds, then
	/// stays at t1.
	/// </summary>
	private static float HueToComponent(float t1, float t2, float t3)
	{
		t3 = (t3 + 1f) % 1f;
		if (t3 < 0f)
		{
			t3 += 1f;
		}
		if (t3 * 6f < 1f)
		{
			return t1 + (t2 - t1) * 6f * t3;
		}
		if (t3 * 2f < 1f)
		{
			return t2;
		}
		if (t3 * 3f < 2f)
		{
			return t1 + (t2 - t1) * 6f * (0.6666667f - t3);
		}
		return t1;
	}

	/// <summary>
	/// "hsl(120, 100%, 50%)" splits into hsl, 120, 100%, 50% and empty text, giving pure green.
	/// Hue, saturation and lightness must be integers; "120.5" makes the method return null.
	/// </summary>
	internal static Brush ParseHslBrush(string value)
	{
		string[] parts = value.Split(new char[]
		{
			'(',
			',',
			')'
		});
		int hue;
		int saturation;
		int lightness;
		if (parts.Length >= 4 && int.TryParse(parts[1].Trim(), out hue) && int.TryParse(parts[2].Trim(new char[]
		{
			' ',
			'%'
		}), out saturation) && int.TryParse(parts[3].Trim(new char[]
		{
			' ',
			'%'
		}), out lightness))
		{
			float alpha;
			// This part holds the alpha when there is one. In the three-argument form it is the
			// empty text after ")", so the parse fails and the alpha becomes fully opaque. If the
			// color has no closing parenthesis there is no such part, and the alpha is opaque too.
			if (parts.Length < 5 || !float.TryParse(parts[4].Trim(), out alpha))
			{
				alpha = 1f;
			}
			return new SolidBrush(CssStyleParser.HslToColor((float)hue, (float)saturation / 100f, (float)lightness / 100f, alpha));
		}
		return null;
	}

	internal static Brush ParseBrush(string color)
	{
		if (color != null && color.Length > 0 && color != "none")
		{
			// A value that starts with a digit and ends with a letter, such as "2px", is a length,
			// not a color.
			if (char.IsDigit(color, 0) && char.IsLetter(color, color.Length - 1))
			{
				return null;
			}
			// This alias and the overlay brushes below are shared instances, not new ones, so
			// callers must not dispose them.
			if (CssStyleParser.EqualsIgnoreCase(color, "grey"))
			{
				return Brushes.Gray;
			}
			if (CssStyleParser.EqualsIgnoreCase(color, "darker"))
			{
				// Semi-transparent black for "darker", and in the next branch white for "lighter",
				// each created once.
				if (CssStyleParser.darkenBrush == null)
				{
					CssStyleParser.darkenBrush = new SolidBrush(Color.FromArgb(80, Color.Black));
				}
				return CssStyleParser.darkenBrush;
			}
			if (CssStyleParser.EqualsIgnoreCase(color, "lighter"))
			{
				if (CssStyleParser.brightenBrush == null)
				{
					CssStyleParser.brightenBrush = new SolidBrush(Color.FromArgb(80, Color.White));
				}
				return CssStyleParser.brightenBrush;
			}
			if (color.StartsWith("rgb(", StringComparison.InvariantCultureIgnoreCase) && color.EndsWith(")"))
			{
				// "rgb(255, 0, 0)" becomes "255, 0, 0", which ColorConverter reads as the red,
				// green and blue components.
				color = color.Substring(4, color.Length - 5);
				try
				{
					return new SolidBrush((Color)CssStyleParser.converter.ConvertFromInvariantString(color));
				}
				catch
				{
				}
			}
			if (color.StartsWith("hsl(", StringComparison.InvariantCultureIgnoreCase) && color.EndsWith(")"))
			{
				try
				{
					return CssStyleParser.ParseHslBrush(color);
				}
				catch
				{
				}
			}
			// Three-digit hex colors are widened by doubling each digit, so "#abc"
			// becomes "#aabbcc".
			if (color.Length == 4 && color[0] == '#')
			{
				color = string.Format("#{0}{0}{1}{1}{2}{2}", color[1], color[2], color[3]);
			}
			// Named colors and #rrggbb go through ColorConverter; any conversion failure gives
			// null.
			try
			{
				return new SolidBrush((Color)CssStyleParser.converter.ConvertFromInvariantString(color));
			}
			catch
			{
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null for a keyword not in cursorMap.
	/// </summary>
	public static Cursor GetCursor(string attrVal)
	{
		return CssStyleParser.cursorMap[attrVal] as Cursor;
	}

	/// <summary>
	/// Gives pixels, or -1 when the value does not parse. A percent also gives -1, because there is
	/// nothing to take it from.
	/// </summary>
	public static int ParseLength(string sVal)
	{
		return CssStyleParser.ParseLengthOr(sVal, -1);
	}

	/// <summary>
	/// Null, empty or "auto" gives defaultVal. Only the first space-separated token is read, and
	/// any parse failure falls back to defaultVal, which is also the base for a percent.
	/// </summary>
	public static int ParseLengthOr(string sVal, int defaultVal)
	{
		if (sVal != null && sVal.Length > 0 && sVal != "auto")
		{
			int space = sVal.IndexOf(' ');
			if (space > 0)
			{
				sVal = sVal.Substring(0, space);
			}
			try
			{
				return CssStyleParser.ToPixels(CssLength.ParseWithCulture(sVal, CultureInfo.InvariantCulture), defaultVal);
			}
			catch
			{
			}
		}
		return defaultVal;
	}

	/// <summary>
	/// Only the first token is read. It returns points, or -1 on empty or unparseable text;
	/// fontSize is the base for a percent.
	/// </summary>
	public static float ParseFontSizePoints(string lpsVal, float fontSize)
	{
		if (lpsVal != null && lpsVal.Length > 0)
		{
			try
			{
				int space = lpsVal.IndexOf(' ');
				if (space > 0)
				{
					lpsVal = lpsVal.Substring(0, space);
				}
				return CssStyleParser.ToPoints(CssLength.ParseWithCulture(lpsVal, CultureInfo.InvariantCulture), fontSize);
			}
			catch
			{
			}
		}
		return -1f;
	}

	/// <summary>
	/// Converts to points. EM and EX are a fixed 10 points, whatever the font. Relative is treated
	/// as pixels at 96 per inch. For example, 2 cm gives about 56.7 points.
	/// </summary>
	private static float ToPoints(CssLength pAttribVal, float fontSize)
	{
		switch (pAttribVal.Unit)
		{
		case ImageKind.Point:
			return (float)pAttribVal.Value;
		case ImageKind.Inch:
			return (float)(pAttribVal.Value * 72.0);
		case ImageKind.CM:
			return (float)(pAttribVal.Value * 72.0 / 2.5399999618530273);
		case ImageKind.MM:
			return (float)(pAttribVal.Value * 72.0 / 25.399999618530273);
		case ImageKind.Pica:
			return (float)(pAttribVal.Value * 72.0 / 12.0);
		case ImageKind.EM:
			return (float)(pAttribVal.Value * 10.0);
		case ImageKind.EX:
			return (float)(pAttribVal.Value * 10.0);
		case ImageKind.Relative:
			return (float)(pAttribVal.Value * 72.0 / 96.0);
		case ImageKind.Percent:
			return (float)(pAttribVal.Value * (double)fontSize / 100.0);
		default:
			return (float)pAttribVal.Value;
		}
	}

	/// <summary>
	/// Relative values are already pixels and are only truncated. A percent with defVal -1 gives
	/// -1; otherwise it is a percent of defVal: 50% of 20 becomes 15 points, then 20 pixels.
	/// </summary>
	private static int ToPixels(CssLength pAttribVal, int defVal)
	{
		if (pAttribVal.Unit == ImageKind.Relative)
		{
			return (int)pAttribVal.Value;
		}
		if (pAttribVal.Unit == ImageKind.Percent && defVal == -1)
		{
			return defVal;
		}
		// Other units go to points and then to pixels at 96 per inch, with 0.5 added before
		// truncation: 12 points gives 16, 10 points gives 13, and one inch gives 96.
		float points = CssStyleParser.ToPoints(pAttribVal, (float)defVal * 72f / 96f);
		return (int)(points * 96f / 72f + 0.5f);
	}

	/// <summary>
	/// Returns the same Font when the flag already has the requested value; otherwise it makes a
	/// new Font with the updated style.
	/// </summary>
	private static Font SetFontStyle(Font nf, FontStyle fs, bool setBit)
	{
		FontStyle fontStyle = (FontStyle)((!setBit) ? (nf.Style & ~fs) : (nf.Style | fs));
		if (fontStyle == nf.Style)
		{
			return nf;
		}
		return new Font(nf, fontStyle);
	}

	private static bool EqualsIgnoreCase(string str1, string str2)
	{
		// The length check rules out most mismatches before the case-insensitive compare.
		return str1.Length == str2.Length && string.Compare(str1, str2, true) == 0;
	}

	static CssStyleParser()
	{
		CssStyleParser.rxStripMultiComment = new Regex("/\\*.*?\\*/", RegexOptions.Compiled | RegexOptions.Singleline);
		// Both "@import url(\"a.css\");" and "@import 'a.css';" capture a.css. Parentheses, quotes
		// and semicolons cannot be part of the captured location.
		CssStyleParser.rxImport = new Regex("@import\\s*(?:url\\(\\s*)?[\"']?([^\"'();]*[^\"'()\\s;])[\"']?\\s*\\)?\\s*;?", RegexOptions.Compiled);
		CssStyleParser.converter = new ColorConverter();
		CssStyleParser.alignValuesMap = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
		CssStyleParser.alignValuesMap["left"] = Alignment.Near;
		CssStyleParser.alignValuesMap["center"] = Alignment.Center;
		CssStyleParser.alignValuesMap["middle"] = Alignment.Center;
		CssStyleParser.alignValuesMap["right"] = Alignment.Far;
		CssStyleParser.alignValuesMap["justify"] = Alignment.Spread;
		CssStyleParser.vAlignMap = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
		CssStyleParser.vAlignMap["middle"] = Alignment.Center;
		CssStyleParser.vAlignMap["top"] = Alignment.Near;
		CssStyleParser.vAlignMap["bottom"] = Alignment.Far;
		CssStyleParser.vAlignMap["text-top"] = Alignment.Near;
		CssStyleParser.vAlignMap["text-bottom"] = Alignment.Far;
		CssStyleParser.fontSizeAbsoluteMap = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
		CssStyleParser.fontSizeAbsoluteMap["xx-small"] = 8f;
		CssStyleParser.fontSizeAbsoluteMap["x-small"] = 10f;
		CssStyleParser.fontSizeAbsoluteMap["small"] = 12f;
		CssStyleParser.fontSizeAbsoluteMap["medium"] = 14f;
		CssStyleParser.fontSizeAbsoluteMap["large"] = 18f;
		CssStyleParser.fontSizeAbsoluteMap["x-large"] = 24f;
		CssStyleParser.fontSizeAbsoluteMap["xx-large"] = 36f;
		// larger and smaller are fixed sizes, not relative to the parent.
		CssStyleParser.fontSizeAbsoluteMap["larger"] = 24f;
		CssStyleParser.fontSizeAbsoluteMap["smaller"] = 10f;
		CssStyleParser.fontStyleMap = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
		CssStyleParser.fontStyleMap["normal"] = false;
		CssStyleParser.fontStyleMap["oblique"] = true;
		CssStyleParser.fontStyleMap["italic"] = true;
		CssStyleParser.fontWeightMap = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
		CssStyleParser.fontWeightMap["normal"] = false;
		CssStyleParser.fontWeightMap["bold"] = true;
		CssStyleParser.fontWeightMap["bolder"] = true;
		CssStyleParser.fontWeightMap["lighter"] = false;
		// Uses the default comparer because the keys are ints, not text.
		CssStyleParser.fontSizeMap = new Hashtable();
		CssStyleParser.fontSizeMap[1] = 8f;
		CssStyleParser.fontSizeMap[2] = 10f;
		CssStyleParser.fontSizeMap[3] = 12f;
		CssStyleParser.fontSizeMap[4] = 14f;
		CssStyleParser.fontSizeMap[5] = 18f;
		CssStyleParser.fontSizeMap[6] = 24f;
		CssStyleParser.fontSizeMap[7] = 36f;
		CssStyleParser.borderStyles = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
		CssStyleParser.borderStyles["dashed"] = 0;
		CssStyleParser.borderStyles["dotted"] = 1;
		CssStyleParser.borderStyles["double"] = 2;
		CssStyleParser.borderStyles["groove"] = 3;
		CssStyleParser.borderStyles["hidden"] = 4;
		CssStyleParser.borderStyles["inset"] = 5;
		CssStyleParser.borderStyles["none"] = 6;
		CssStyleParser.borderStyles["outset"] = 7;
		CssStyleParser.borderStyles["ridge"] = 8;
		CssStyleParser.borderStyles["solid"] = 9;
		CssStyleParser.borderStyles["inherit"] = 10;
		CssStyleParser.borderWeights = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
		// Stored as text because ParseThickness substitutes them for the keyword and parses them
		// like typed numbers.
		CssStyleParser.borderWeights["thin"] = "2";
		CssStyleParser.borderWeights["medium"] = "4";
		CssStyleParser.borderWeights["thick"] = "6";
		CssStyleParser.borderWeights["inherit"] = "1";
		CssStyleParser.cursorMap = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
		CssStyleParser.cursorMap["all-scroll"] = Cursors.NoMove2D;
		CssStyleParser.cursorMap["col-resize"] = Cursors.VSplit;
		CssStyleParser.cursorMap["crosshair"] = Cursors.Cross;
		CssStyleParser.cursorMap["default"] = Cursors.Default;
		CssStyleParser.cursorMap["e-resize"] = Cursors.SizeWE;
		CssStyleParser.cursorMap["hand"] = Cursors.Hand;
		CssStyleParser.cursorMap["help"] = Cursors.Help;
		CssStyleParser.cursorMap["move"] = Cursors.SizeAll;
		CssStyleParser.cursorMap["n-resize"] = Cursors.SizeNS;
		CssStyleParser.cursorMap["ne-resize"] = Cursors.SizeNESW;
		CssStyleParser.cursorMap["no-drop"] = Cursors.No;
		CssStyleParser.cursorMap["not-allowed"] = Cursors.No;
		CssStyleParser.cursorMap["nw-resize"] = Cursors.SizeNWSE;
		CssStyleParser.cursorMap["pointer"] = Cursors.Hand;
		CssStyleParser.cursorMap["progress"] = Cursors.WaitCursor;
		CssStyleParser.cursorMap["row-resize"] = Cursors.HSplit;
		CssStyleParser.cursorMap["s-resize"] = Cursors.SizeNS;
		CssStyleParser.cursorMap["se-resize"] = Cursors.SizeNWSE;
		CssStyleParser.cursorMap["sw-resize"] = Cursors.SizeNESW;
		CssStyleParser.cursorMap["text"] = Cursors.IBeam;
		CssStyleParser.cursorMap["vertical-text"] = Cursors.IBeam;
		CssStyleParser.cursorMap["w-resize"] = Cursors.SizeWE;
		CssStyleParser.cursorMap["wait"] = Cursors.WaitCursor;
		CssStyleParser.borderCollapseMap = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
		CssStyleParser.borderCollapseMap["separate"] = CssStyleParser.BorderCollapseMode.Separate;
		CssStyleParser.borderCollapseMap["collapse"] = CssStyleParser.BorderCollapseMode.Collapse;
		CssStyleParser.borderCollapseMap["inherit"] = CssStyleParser.BorderCollapseMode.Inherit;
		CssStyleParser.wordBreakMap = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
		CssStyleParser.wordBreakMap["normal"] = CssStyleParser.WordBreakMode.Normal;
		CssStyleParser.wordBreakMap["break-all"] = CssStyleParser.WordBreakMode.BreakAll;
		// break-word is treated the same as break-all.
		CssStyleParser.wordBreakMap["break-word"] = CssStyleParser.WordBreakMode.BreakAll;
		CssStyleParser.wordBreakMap["keep-all"] = CssStyleParser.WordBreakMode.KeepAll;
	}

	/// <summary>
	/// Keys of the declaration tables. The value type depends on the key: FontSize is text, or a
	/// float from the constructor; flags are bool; lengths are int pixels; margins, padding and
	/// border widths are Thickness; colors are Brush.
	/// </summary>
	internal enum StyleKey
	{
		FontFamily,
		FontSize,
		Italic,
		Bold,
		Underline,
		Strikethrough,
		LineSpacing,
		ForeColor,
		BackColor,
		Reserved1,
		BorderColor,
		BorderWidth,
		Margins,
		Padding,
		Reserved2,
		Reserved3,
		Cursor,
		HorizontalAlignment,
		VerticalAlignment,
		WordWrap,
		Indent,
		Width,
		Height,
		PageBreakBefore,
		PageBreakAfter,
		RightToLeft,
		ParagraphWordBreak,
		DisplayBlock,
		BorderCollapse,
		LetterSpacing
	}

	internal enum BorderCollapseMode
	{
		Separate,
		Collapse,
		Inherit
	}

	/// <summary>
	/// Applied through ParagraphElement.WordBreak, not through the Style.
	/// </summary>
	internal enum WordBreakMode
	{
		Normal,
		BreakAll,
		KeepAll
	}
}
