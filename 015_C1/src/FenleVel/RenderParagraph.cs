/*
 * Provides a paragraph render object whose content is a ParagraphObjectCollection created on first
 * access to Content. Its Text is built by joining the ParagraphText items, and assigning Text
 * replaces all the content. Font gathering, clearing and resolving of calculated values, and font
 * handling are passed on to each content item. Layout uses a RenderParagraphFragment. HasContent
 * is checked before Content so that reading an empty paragraph does not create the collection.
 */
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using C1.FenleVel.Serialization;

namespace C1.FenleVel
{
	#region RenderParagraph class
	/// <summary>
	/// <c>RenderParagraph</c> represent one rendered paragraph of the text which can be filled with any <see cref="ParagraphObject"></see>.
	/// </summary>
	public class RenderParagraph : RenderTextBase
	{
		#region Fields
		/// <summary>
		/// The collection is serialized as a Content element, and it stays null until Content is
		/// first read.
		/// </summary>
		[XmlElement("Content")]
		[C1CollectionSerialization(false, true)]
		[C1TypeSerializationAttribute(C1TypeSerializationEnum.None)]
		private ParagraphObjectCollection _content;
		#endregion

		#region Constructors
		public RenderParagraph()
			: this((C1PrintDocument)null)
		{
		}
		public RenderParagraph(Style style)
			: this((C1PrintDocument)null, style)
		{
		}
		public RenderParagraph(Font font)
			: this((C1PrintDocument)null, font)
		{
		}
		public RenderParagraph(Font font, Color textColor)
			: this((C1PrintDocument)null, font, textColor)
		{
		}
		public RenderParagraph(Font font, Color textColor, AlignHorzEnum horzAlign)
			: this((C1PrintDocument)null, font, textColor, horzAlign)
		{
		}
		public RenderParagraph(Font font, AlignHorzEnum horzAlign)
			: this((C1PrintDocument)null, font, horzAlign)
		{
		}
		public RenderParagraph(AlignHorzEnum horzAlign)
			: this((C1PrintDocument)null, horzAlign)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document)
			: base(document)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Style style)
			: this(document)
		{
			// A null style leaves the defaults in place, and only non-inherited style values are
			// copied.
			if (style != null)
			{
				this.Style.AssignNonInheritedFrom(style);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Font font)
			: this(document)
		{
			// A null font keeps the inherited font. The constructors that chain through this one
			// still set their color or alignment.
			if (font != null)
			{
				this.Style.Font = font;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Font font, Color textColor)
			: this(document, font)
		{
			this.Style.TextColor = textColor;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Font font, Color textColor, AlignHorzEnum horzAlign)
			: this(document, font, textColor)
		{
			this.Style.TextAlignHorz = horzAlign;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Font font, AlignHorzEnum horzAlign)
			: this(document, font)
		{
			this.Style.TextAlignHorz = horzAlign;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, AlignHorzEnum horzAlign)
			: this(document)
		{
			this.Style.TextAlignHorz = horzAlign;
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Fonts from the base class are gathered first, followed by the fonts each content item
		/// uses.
		/// </summary>
		internal override void GetFonts(C1PrintDocument.UniqueFonts fonts)
		{
			base.GetFonts (fonts);

			if (this.HasContent)
			{
				foreach (ParagraphObject poItem in this.Content)
				{
					poItem.GetFonts(fonts);
				}
			}
		}
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			RenderParagraph dup = source as RenderParagraph;
			if (dup != null)
			{
				// When the source has items they are assigned into this collection, creating it if
				// needed; an empty source drops the collection so this paragraph becomes empty as
				// well.
				if (dup.HasContent)
				{
					this.Content.AssignFrom(dup.Content);
				}
				else
				{
					_content = null;
				}
			}
		}
		/// <summary>
		/// Gets collection of objects for current paragraph.
		/// </summary>
		public ParagraphObjectCollection Content
		{
			get
			{
				// The first read allocates the collection even when nothing is ever added to it.
				if (_content == null)
				{
					_content = new ParagraphObjectCollection(this);
				}
				return _content;
			}
		}
		/// <summary>
		/// Gets a value indicates whether a paragraph contains any objects.
		/// </summary>
		public bool HasContent
		{
			get
			{
				// This is false both for a collection that was never created and for one that is
				// empty.
				return (_content != null && _content.Count > 0);
			}
		}
		public override bool HasText
		{
			get
			{
				// Any item counts, including items that are not ParagraphText.
				return this.HasContent;
			}
		}
		public override int TextLength
		{
			get
			{
				// The lengths of all items are summed, while Text joins only the ParagraphText
				// items, so the two values can differ.
				int len = 0;
				if (this.HasContent)
				{
					foreach (ParagraphObject po in _content)
					{
						len += po.TextLength;
					}
				}
				return len;
			}
		}
		public string Text
		{
			get
			{
				if (!this.HasContent)
				{
					return string.Empty;
				}
				StringBuilder sb = new StringBuilder();
				foreach (ParagraphObject po in _content)
				{
					ParagraphText poText = po as ParagraphText;
					if (poText != null)
					{
						sb.Append(poText.Text);
					}
				}
				return sb.ToString();
			}
			set
			{
				// Null or "" discards the collection; any other value clears the content and adds
				// the string through AddText.
				if (value == null || value.Length == 0)
				{
					_content = null;
				}
				else
				{
					Content.Clear();
					Content.AddText(value);
				}
			}
		}
		#endregion

		#region Internal overrides
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalResolvingFinished()
		{
			// This is skipped when the document's font handling is None. Otherwise the rendered
			// text of each text item is passed with its font name, character set and style.
			if (this.Document.FontHandling != FontHandling.None && this.HasContent)
			{
				foreach (ParagraphObject po in this.Content)
				{
					ParagraphText poText = po as ParagraphText;
					if (poText != null)
					{
						using (Style.FontRef f = poText.Style.GetFont())
						{
							this.Document.HandleFont(poText.GetRenderedText(), f.Font.Name, f.Font.GdiCharSet, f.Font.Style);
						}
					}
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalClearCalculatedValues(bool clearDataBindingDependent)
		{
			// The items are cleared before the paragraph's own values, and on resolve the items
			// are also processed before the base call.
			if (this.HasContent)
			{
				foreach (ParagraphObject po in this.Content)
				{
					po.ClearCalculatedValues(clearDataBindingDependent);
				}
			}
			base.InternalClearCalculatedValues(clearDataBindingDependent);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalResolveCalculatedValues()
		{
			if (this.HasContent)
			{
				foreach (ParagraphObject po in this.Content)
				{
					po.ResolveCalculatedValues();
				}
			}
			base.InternalResolveCalculatedValues();
		}
		/// <summary>
		/// The layout fragment for this paragraph is a RenderParagraphFragment created around this
		/// object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override RenderFragment CreateFragment()
		{
			return new RenderParagraphFragment(this);
		}
		#endregion
	}
	#endregion
}
