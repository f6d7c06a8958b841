/*
 * Represents a render object that holds one text string, which is kept as an empty string instead
 * of null whenever it is set from a constructor or the Text setter. The constructors that take no
 * document pass a null document to the document-taking ones. Those build on each other: the text
 * is set first, then the font, the color and the horizontal alignment are written into Style.
 * WriteProperties saves the text under its own property id, and NS_DeserializeProp reads it back.
 * AssignFrom copies the text after the base class has copied the shared state.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;

using App.Attributes;
using App.Serialization;

namespace C1.FenleVelClient
{
	[ClassOnly]
	internal class RenderText : RenderTextBase
	{
		#region Fields
		/// <summary>
		/// The text property's id is this value, so writing and reading use the same constant and
		/// the text round-trips.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 2001;
		private const int c_pidText = c_pidFirst;

		[XmlAttribute("Text")]
		private string _text = String.Empty;
		#endregion

		#region Constructors & Finalizer
		public RenderText() : this((C1PrintDocument)null) {}
		public RenderText(String text) : this((C1PrintDocument)null, text) {}
		public RenderText(String text, Style style) : this((C1PrintDocument)null, text, style) {}
		public RenderText(String text, Font font) : this((C1PrintDocument)null, text, font) {}
		public RenderText(String text, Font font, Color textColor) : this((C1PrintDocument)null, text, font, textColor) {}
		public RenderText(String text, Font font, Color textColor, AlignHorzEnum horzAlign) : this((C1PrintDocument)null, text, font, textColor, horzAlign) {}
		public RenderText(String text, Font font, AlignHorzEnum horzAlign) : this((C1PrintDocument)null, text, font, horzAlign) {}
		public RenderText(String text, AlignHorzEnum horzAlign) : this((C1PrintDocument)null, text, horzAlign) {}
		public RenderText(String text, Style parentStyle, Style ambientParentStyle) : this((C1PrintDocument)null, text, parentStyle, ambientParentStyle) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderText(C1PrintDocument document) : base(document) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderText(C1PrintDocument document, String text, Style style) : this(document)
		{
			// A null text is stored as an empty string, so Text, HasText and TextLength do not see
			// null from here.
			_text = (text == null ? String.Empty : text);
			// Only the non-inherited values of the given style are copied, and a null style leaves
			// the defaults in place.
			if (style != null)
				Style.AssignNonInheritedFrom(style);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderText(C1PrintDocument document, String text) : this(document)
		{
			_text = (text == null ? String.Empty : text);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderText(C1PrintDocument document, String text, Font font) : this(document, text)
		{
			if (font != null)
				Style.Font = font;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderText(C1PrintDocument document, String text, Font font, Color textColor) : this(document, text, font)
		{
			// This runs after the font constructor, so the font and the color both end up on
			// Style. A null font still lets the color be set.
			Style.TextColor = textColor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderText(C1PrintDocument document, String text, Font font, Color textColor, AlignHorzEnum horzAlign) : this(document, text, font, textColor)
		{
			Style.TextAlignHorz = horzAlign;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderText(C1PrintDocument document, String text, Font font, AlignHorzEnum horzAlign) : this(document, text, font)
		{
			Style.TextAlignHorz = horzAlign;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderText(C1PrintDocument document, String text, AlignHorzEnum horzAlign) : this(document, text)
		{
			Style.TextAlignHorz = horzAlign;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderText(C1PrintDocument document, String text, Style parentStyle, Style ambientParentStyle) : this(document, text)
		{
			// The given styles become the parent and ambient parent links instead of having their
			// values copied.
			Style.Parent = parentStyle;
			Style.AmbientParent = ambientParentStyle;
		}
		#endregion

		#region Name space routines

		#region NS_Serialize
		internal override void WriteProperties(ObjectWriter writer)
		{
			base.WriteProperties(writer);
			// Empty text is not written, so when the object is read back the field keeps its
			// default empty string.
			writer.WriteFieldIfNotEmpty(c_pidText, _text);
		}
		#endregion

		#region NS_Deserialize
		internal override void NS_DeserializeProp(ReaderBase reader)
		{
			// The value read here selects the property, and ids this class does not handle go to
			// the base class so inherited properties still load.
			int pid = reader.Flags();
			switch (pid)
			{
				case c_pidText:
					_text = reader.ReadString();
					break;

				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}
		#endregion

		#region NS_serialization
		[Singleton]
		protected bool ShouldSerializeText()
		{
			// Gives the same answer as HasText, so text is serialized only when it is non-empty.
			return (_text != null && _text.Length > 0);
		}
		#endregion

		#endregion

		#region ICloneableEX overridables
		protected override RenderObject CreateInstance()
		{
			// Creates a blank instance tied to the same document, which still holds no text from
			// the source.
			return new RenderText(Document);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			// The text is copied only when the source is a RenderText, and any other source leaves
			// _text unchanged.
			RenderText renderText = source as RenderText;
			if (renderText != null)
			{
				_text = renderText._text;
			}
		}
		#endregion

		#region Public members

		#region Text
		public String Text
		{
			get { return _text; }
			// For example, after Text = null the getter returns an empty string and TextLength is
			// 0.
			set { _text = (value == null ? String.Empty : value); }
		}
		#endregion

		#region HasText
		public override bool HasText { get { return (_text != null && _text.Length > 0); } }
		#endregion

		#region TextLength
		public override int TextLength { get { return (_text != null ? _text.Length : 0); } }
		#endregion
		#endregion
	}
}
