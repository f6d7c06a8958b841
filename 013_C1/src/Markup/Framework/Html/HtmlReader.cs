/*
 * Reads an HTML source token by token through HtmlTokenizer and turns the current tag into styles.
 * TagName, Attributes and the tag-kind tests always describe the tokenizer's current token, so
 * they change each time SkipHeadElements, ReadTextNode, ReadUntil or SkipComment moves forward.
 * SkipHeadElements consumes head content and feeds style blocks and linked stylesheets into the
 * StyleParser. The Apply methods then build an HtmlAttributes for a node from its parent style
 * plus stylesheet rules, the inline style attribute, legacy presentational attributes or font-tag
 * attributes.
 */
using System;
using System.Collections;
using System.Drawing;
using C1.Framework;

namespace Markup.Framework.Html
{
	internal class HtmlReader
	{
		/// <summary>
		/// Tokenizer over the document source; every property of this class reads its current
		/// state.
		/// </summary>
		HtmlTokenizer parser;
		/// <summary>
		/// Stylesheet rules collected from the head, resolved against the document's base path;
		/// whether it loads over HTTP follows the document's SupportHttp flag.
		/// </summary>
		StyleParser styleSheet;
		
		public HtmlReader(HtmlDocument document)
		{
			this.styleSheet = new StyleParser(document.BasePath, document.SupportHttp);
			this.parser = new HtmlTokenizer(document.Source);
		}
		
		/// <summary>
		/// Only the attribute names listed in attributes are checked, in that order. The result is
		/// a new style derived from parent, or parent itself when none of them had a value.
		/// </summary>
		public HtmlAttributes ApplyLegacyAttributes(HtmlAttributes parent, HtmlNode block, string[] attributes)
		{
			Hashtable atts = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
	
			bool	setMargin = false;
			int		hspace = 0, vspace = 0;

			foreach (string att in attributes)
			{
				string attrValue = this.Attributes[att] as string;
				// A bare border attribute with no value counts as border="1".
				if( attrValue == null && att == "border" && this.Attributes.Contains(att) )
				{
					attrValue = "1";
				}

				if( attrValue != null )
				{
					switch( att )
					{
						case "bgcolor":
							atts[StyleParser.StyleAttribute.BackColor] = StyleParser.ParseBrush(attrValue);
							break;
						case "align":
							atts[StyleParser.StyleAttribute.HorizontalAlign] = StyleParser.GetHorizontalAlign(attrValue);
							break;
						case "border":
							atts[StyleParser.StyleAttribute.BorderWidth] = new TextSize(StyleParser.ParsePixels(attrValue));
							break;
						case "bordercolor":
							atts[StyleParser.StyleAttribute.BorderColor] = StyleParser.ParseBrush(attrValue);
							break;
						case "width":
							atts[StyleParser.StyleAttribute.Width] = StyleParser.ParsePixels(attrValue);
							break;
						case "height":
							atts[StyleParser.StyleAttribute.Height] = StyleParser.ParsePixels(attrValue);
							break;
						case "leftmargin":
						case "topmargin":
						case "rightmargin":
						case "bottommargin":
							// All four margin attributes are read together by one ApplyMargins
							// call on the first one found. The base is the parent's margin, or
							// zero when there is no parent.
							if( !setMargin )
							{
								atts[StyleParser.StyleAttribute.Padding] = StyleParser.ApplyMargins(this.Attributes, (parent == null ? new TextSize(0) : parent.Margin));
								setMargin = true;
							}
							break;
						// hspace and vspace each rewrite the same entry from both running values:
						// hspace=5 then vspace=3 stores (5,0,5,0) and then (5,3,5,3). A value read
						// later in the list is absent from an entry written before it.
						case "hspace":
							hspace = StyleParser.ParsePixels(attrValue);
							atts[StyleParser.StyleAttribute.BorderStyle] = new TextSize(hspace, vspace, hspace, vspace);
							break;
						case "vspace":
							vspace = StyleParser.ParsePixels(attrValue);
							atts[StyleParser.StyleAttribute.BorderStyle] = new TextSize(hspace, vspace, hspace, vspace);
							break;
					}
				}
			}
			if( atts.Count > 0 )
			{
				return StyleParser.CreateStyle(parent, block, atts);
			} else
			{
				return parent;
			}
		}
		
		public HtmlAttributes ApplyTagAttributes(HtmlAttributes parent, HtmlNode block)
		{
			return ApplyStyleRules(parent, block, this.TagName);
		}
		
		
		/// <summary>
		/// Applies rules in rising priority: tag rules, then ".class" rules, then "#id" rules, then
		/// the inline style attribute. Each later set overrides the keys it shares with earlier
		/// ones.
		/// </summary>
		public HtmlAttributes ApplyStyleRules(HtmlAttributes parent, HtmlNode block, string tagName)
		{
			Hashtable atts = this.styleSheet.GetRules(tagName);
			Hashtable atts2;
			string classAttr = this.Attributes["class"] as string;
			if( classAttr != null && classAttr.Length > 0 )
			{
				atts2 = this.styleSheet.GetRules("." + classAttr);
				if( atts2 != null && atts2.Count > 0 )
				{
					atts = CombineStyles(atts, atts2);
				}
			}

			string idAttr = this.Attributes["id"] as string;
			if( idAttr != null && idAttr.Length > 0 )
			{
				atts2 = this.styleSheet.GetRules("#" + idAttr);
				if( atts2 != null && atts2.Count > 0 )
				{
					atts = CombineStyles(atts, atts2);
				}
			}

			string styleAttr = this.Attributes["style"] as string;
			if( styleAttr != null && styleAttr.Length > 0 )
			{
				atts2 = StyleParser.ParseDeclarations(styleAttr);
				if( atts2 != null && atts2.Count > 0 )
				{
					atts = CombineStyles(atts, atts2);
				}
			}

			// With no rules from any source, the parent style is returned unchanged and the node
			// inherits it.
			if( atts!= null && atts.Count > 0 )
			{
				return StyleParser.CreateStyle(parent, block, atts);
			}
			return parent;
			
		}

		/// <summary>
		/// Works on a clone, so the stylesheet's own table is never altered; a null first table
		/// starts empty. Tag rules {FontSize:10} plus class rules {FontSize:12, ForeColor} give
		/// {FontSize:12, ForeColor}.
		/// </summary>
		private static Hashtable CombineStyles(Hashtable atts, Hashtable atts2)
		{
			atts = atts == null ? new Hashtable(StringComparer.InvariantCultureIgnoreCase) : (Hashtable)atts.Clone();
			foreach( StyleParser.StyleAttribute key in atts2.Keys )
			{
				atts[key] = atts2[key];
			}
			return atts;
		}
		
		/// <summary>
		/// Returns parent only when none of face, size and color exists. Once one exists, a new
		/// style is created even if every value is empty or rejected; sizes at or below zero and
		/// colors that parse to null are left out.
		/// </summary>
		public HtmlAttributes ApplyFontAttributes(HtmlAttributes parent, HtmlNode block)
		{
			string fontFace = this.Attributes["face"] as string;
			string fontSize = this.Attributes["size"] as string;
			string fontColor = this.Attributes["color"] as string;
			if( fontFace == null && fontSize == null && fontColor == null )
			{
				return parent;
			}
			Hashtable atts = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			if( fontFace != null && fontFace.Length > 0 )
			{
				atts[StyleParser.StyleAttribute.FontFamily] = StyleParser.ParseFontFamily(fontFace);
			}
			if( fontSize != null && fontSize.Length > 0 )
			{
				float fntSize = StyleParser.ParseFontSize(fontSize, parent, block);
				if( fntSize > 0 )
				{
					atts[StyleParser.StyleAttribute.FontSize] = fntSize;
				}
			}
			if( fontColor != null && fontColor.Length > 0 )
			{
				Brush brush = StyleParser.ParseBrush(fontColor);
				if( brush != null )
				{
					atts[StyleParser.StyleAttribute.ForeColor] = brush;
				}
			}
			return StyleParser.CreateStyle(parent, block, atts);
		}

		public bool IsVoidTag
		{
			// An empty tag name counts as void, alongside hr and br.
			get { return TagName == string.Empty || TagName == "hr" || TagName == "br"; }
		}

		public bool IsInlineTag 
		{
			get { return ((IList)HtmlControl.InlineTags).IndexOf(this.TagName) > -1; }
		}

		public bool IsBlockTag
		{
			get { return ((IList)HtmlContext.BlockTags).IndexOf(this.TagName) > -1; }
		}

		public bool IsClosingInlineTag
		{
			// The closing form drops its leading "/" before the lookup, so "/b" matches an inline
			// "b".
			get { return this.TagName.StartsWith("/") && ((IList)HtmlControl.InlineTags).IndexOf(this.TagName.Substring(1)) > -1; }
		}

		public bool IsClosingBlockTag
		{
			get { return this.TagName.StartsWith("/") && ((IList)HtmlContext.BlockTags).IndexOf(this.TagName.Substring(1)) > -1; }
		}

		/// <summary>
		/// Skips head content recursively, one element per call. It returns true with the reader on
		/// the first tag it doesn't handle, or false when tokens run out.
		/// </summary>
		public bool SkipHeadElements()
		{
			if( !parser.DoNextToken() )
			{
				return false;
			}
			// The token after a style tag is its text, parsed as a stylesheet; the reader then
			// moves past the end tag and the rest of that tag.
			if( parser.TagName == "style")
			{
				parser.DoNextToken();
				this.styleSheet.ParseStyleSheet(parser.CurrentTextToken);
				parser.ForwardToEndTag("/style>");

				SkipComment();
				return SkipHeadElements();
			}
			else if ( parser.TagName == "link" )
			{
				string ltype = this.Attributes["rel"] as string;
				// Only links whose rel is "stylesheet" in any case, and whose type is absent or
				// mentions css, are imported from their href.
				if( ltype != null && string.Compare(ltype, "stylesheet", true) == 0 )
				{
					string type = this.Attributes["type"] as string;
					if( type == null || type.ToLower().IndexOf("css") > -1 )
					{
						string href = this.Attributes["href"] as string;

						this.styleSheet.ImportStyleSheet(href);
					}
				}
				return SkipHeadElements();
			}
			else if ( parser.TagName == "script" || parser.TagName == "title" )
			{
				// Script and title elements go to the tokenizer's CommentInterpreter before the
				// next head element is read.
				parser.CommentInterpreter();

				return SkipHeadElements();
			} 
			else if( parser.TagName == "!--" || parser.TagName == "meta")
			{
				parser.ForwardUntilTagEnds();

				return SkipHeadElements();
			}
			return true;
		}

		public string TagName 
		{
			get { return parser.TagName; }
		}

		public Hashtable Attributes 
		{
			get { return parser.Attributes; }
		}

		public string CurrentText 
		{
			get { return parser.CurrentTextToken; }
		}

		public string ReadContent(bool trim)
		{
			return parser.GetEscapedUnicodeValue(trim);
		}
		
		public int Position 
		{
			get { return parser.CurrentIndex; }
		}

		public bool HasMoreTokens()
		{
			return parser.HasMoreTokens();
		}

		public bool ReadTextNode()
		{
			return parser.ForwardToEndTag(null);
		}

		public bool ReadUntil(string endTag)
		{
			return parser.ForwardToEndTag(endTag);
		}

		public void SkipComment()
		{
			parser.ForwardUntilTagEnds();
		}

		public void OnOpeningTag(string tagName)
		{
		}

		public void OnClosingTag(string tagName)
		{
		}
	}
}
