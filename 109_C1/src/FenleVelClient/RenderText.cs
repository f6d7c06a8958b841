 /*
  * A render object that holds a text string and adjusts its own Style when it is built. Every
  * document-less constructor passes a null document to the matching document-taking constructor.
  * Those constructors chain as text, then font, then color, then alignment, each step adding one
  * Style change. The Text setter turns null into an empty string, and ShouldSerializeText, HasText
  * and TextLength all treat null and empty text as having no text. Copy runs the base copy first
  * and then takes the text from a RenderText source.
  */
 namespace C1.FenleVelClient
{
using System;
using System.Drawing;
using System.Collections;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;

    using CollectionBase = System.Collections.CollectionBase;
	using C1.FenleVelClient;
		/// <summary>
		/// The field initializer gives an empty string, so an object built without text starts with
		/// empty text rather than null.
		/// </summary>
		internal class RenderText : RenderTextBase
		{
			/// <summary>
			///	<note type="caution">
			///		<para>For serialization.</para>
			///	</note>
			/// </summary>
			[
				XmlAttribute( "Text" )
			]
			private string _Text = string.Empty;

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Text/Normal/*' />
			public RenderText() : this((C1PrintDocument)null)
			{
			}	

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Styles/*' />
			public RenderText(string text, Style style) : this(null, text, style)
			{
			}		

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Text/TextSet/*' />
			public RenderText(string text) : this(null, text)
			{
			}		

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Font/Set/*' />
			public RenderText(string text, Font font) : this(null, text, font)
			{
			}		

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Font/Set/*' />
			public RenderText(string text, Font font, Color textColor) : this(null, text, font, textColor)
			{
			}		

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Align/Set/*' />
			public RenderText(string text, Font font, Color textColor, AlignHorzEnum alignHorz) : this(null, text, font, textColor, alignHorz)
			{
			}		

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Font/Set/*' />
			public RenderText(string text, Font font, AlignHorzEnum alignHorz) : this(null, text, font, alignHorz)
			{
			}		

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Align/Set/*' />
			public RenderText(string text, AlignHorzEnum alignHorz) : this(null, text, alignHorz)
			{
			}		

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Styles/*' />
			public RenderText(string text, Style style, Style ambientStyle) : this(null, text, style, ambientStyle)
			{
			}		

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Text/Add/*' />
			[EditorBrowsable(EditorBrowsableState.Never)]
			public RenderText(C1PrintDocument document) : base(document)
			{
			}

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Styles/*' />
			[EditorBrowsable(EditorBrowsableState.Never)]
			public RenderText(C1PrintDocument document, string text, Style style) : this(document)
			{
				// The constructors store the text as given, without the setter's null check, so
				// _Text can be null here; that is why the readers below test for null.
				_Text = text;
				if (style != null)
				{
					// A null style leaves the object's own Style as it was; otherwise that Style
					// is filled through CopyFrom rather than replaced.
					Style.CopyFrom(style);
				}
			}

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Text/Add/*' />
			[EditorBrowsable(EditorBrowsableState.Never)]
			public RenderText(C1PrintDocument document, string text) : this(document)
			{
				_Text = text;
			}

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Font/Add/*' />
			[EditorBrowsable(EditorBrowsableState.Never)]
			public RenderText(C1PrintDocument document, string text, Font font) : this(document, text)
			{
				// A null font keeps whatever font the Style already has, while the text is still
				// set by the chained constructor.
				if (font != null)
				{
					Style.Font = font;
				}
			}
			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Font/Add/*' />
			[EditorBrowsable(EditorBrowsableState.Never)]
			public RenderText(C1PrintDocument document, string text, Font font, Color textColor) : this(document, text, font)
			{
				// The color is applied even when the font argument was null, because the font
				// constructor runs first and simply skips its own step.
				Style.TextColor = textColor;
			}

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Align/Add/*' />
			[EditorBrowsable(EditorBrowsableState.Never)]
			public RenderText(C1PrintDocument document, string text, Font font, Color textColor, AlignHorzEnum alignHorz) : this(document, text, font, textColor)
			{
				// By this point the text, font and color are already set, so alignment is the last
				// change made to the Style.
				Style.TextAlignHorz = alignHorz;
			}

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Font/Add/*' />
			[EditorBrowsable(EditorBrowsableState.Never)]
			public RenderText(C1PrintDocument document, string text, Font font, AlignHorzEnum alignHorz) : this(document, text, font)
			{
				Style.TextAlignHorz = alignHorz;
			}

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Align/Add/*' />
			[EditorBrowsable(EditorBrowsableState.Never)]
			public RenderText(C1PrintDocument document, string text, AlignHorzEnum alignHorz) : this(document, text)
			{
				Style.TextAlignHorz = alignHorz;
			}


			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Styles/*' />
			[EditorBrowsable(EditorBrowsableState.Never)]
			public RenderText(C1PrintDocument document, string text, Style style, Style ambientStyle) : this(document, text)
			{
				// Here the passed styles become the Style's parent and ambient parent instead of
				// being applied through CopyFrom, and null values are stored as they are.
				Style.Parent = style;
				Style.AmbientParent = ambientStyle;
			}

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Text/Normal/*' />
			protected bool ShouldSerializeText()
			{
				// Null or empty text is left out of serialization, which matches the initial empty
				// value.
				return (_Text != null && _Text.Length > 0);
			}

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Text/Normal/*' />
			public override void Copy(RenderObject renderObj, bool convertChildren, bool convertSiblings, bool shareParent, bool shareSibling, bool clearFirst, bool newGuid)
			{
				// The base copy runs first; the text is then taken only when the source is a
				// RenderText, and otherwise the current text is kept.
				base.Copy (renderObj, convertChildren, convertSiblings, shareParent, shareSibling, clearFirst, newGuid);

				RenderText Text = renderObj as RenderText;
				if (Text != null)
				{
					_Text = Text._Text;
				}
			}
			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Text/Normal/*' />
			public string Text
			{
				get
				{
					return(_Text);
				}
				set
				{
					// Null becomes the empty string, so after any set the getter never returns
					// null.
					_Text = value ?? String.Empty;
				}
			}
			
			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Text/Normal/*' />
			public override bool HasText
			{
				get
				{
					// Uses the same null-or-empty rule as ShouldSerializeText.
					return(_Text != null && _Text.Length > 0);
				}
			}

			/// <include file='Doc/RenderText.xml' path='RenderText/Test/Text/Normal/*' />
			public override int TextLength
			{
				get
				{
					// A null text is reported as length 0 instead of throwing.
					if (_Text != null)
					{
						return(_Text.Length);
					}
					else
					{
						return(0);
					}
				}
			}
		}
}
