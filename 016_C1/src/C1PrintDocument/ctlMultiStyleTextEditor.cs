/*
 * Holds the styled pieces of a multi-style text block and reports their formatting through
 * ITextRangeFormat and ITextRangeFormats. Each TextRun keeps its text and its own C1DocStyle built
 * from the given style. TextRunCollection belongs to a RenderMultiStyleText and gives runs access
 * to its hyperlinks.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using C1.C1PrintDocument.Util;
using C1.Util.Localization;

namespace C1.C1PrintDocument
{
	internal class TextRun : CollectionItem, ITextRangeFormat
	{
		private string text;
		private C1DocStyle style;
		
		public TextRun( string text, C1DocStyle style )
		{
			this.text = text;
			// Keeps a new C1DocStyle made from the argument, not the passed instance itself.
			this.style = new C1DocStyle(style, 0);
		}

		public TextRun( TextRun other ) : this( other.Text, other.Style )
		{
		}

		internal void SetText( string value )
		{
			text = value;
			// Notifies the owning collection, by index, that the "Text" property changed.
			Collection.NotifyItemPropertyChange(true, Index, new PropertyChangeEventArgs( "Text", true ));
		}

		public RenderMultiStyleText Owner
		{
			get
			{
				return ((TextRunCollection)Collection).Owner;
			}
		}

		public string Text
		{
			get
			{
				return text;
			}
		}

		public C1DocStyle Style
		{
			get
			{
				return style;
			}
		}

		#region ITextRangeFormat Members

		int ITextRangeFormat.Length
		{
			get
			{
				return text.Length;
			}
		}

		Color ITextRangeFormat.ForeColor
		{
			get
			{
				return style.TextColor;
			}
		}

		Color ITextRangeFormat.BackColor
		{
			get
			{
				return style.BackColor;
			}
		}

		Font ITextRangeFormat.Font
		{
			get
			{
				return style.Font;
			}
		}

		TextPositionEnum ITextRangeFormat.TextPosition
		{
			get
			{
				return style.TextPosition;
			}
		}
		/// <summary>
		/// The run's offset is the total length of the runs before it. A text hyperlink matches
		/// only if its Position equals that offset and its Length equals the run's length. Example:
		/// with runs "ab" and "cde", the second run matches Position 2, Length 3.
		/// </summary>
		IC1HighlightInfo ITextRangeFormat.HighlightInfo
		{
			get
			{
				if (Owner.Hyperlinks == null)
					return null;
				int ofs = 0;
				foreach( TextRun run in Collection )
				{
					if (run == this)
						break;
					ofs += run.Text.Length;
				}
				foreach (C1Hyperlink link in Owner.Hyperlinks)
				{
					C1HyperlinkText tx = link as C1HyperlinkText;
					if (tx != null && tx.Position == ofs && tx.Length == Text.Length)
						return tx;
				}
				return null;
			}
		}
		#endregion
	}

	internal class TextRunCollection : GeneralCollection, ITextRangeFormats
	{
		readonly RenderMultiStyleText owner;

		public TextRunCollection( RenderMultiStyleText owner )
		{
			this.owner = owner;
		}

		override protected Type GetItemTypeInternal()
		{
			return typeof(TextRun);
		}

		/// <summary>
		/// The parameterless Add always throws.
		/// </summary>
		override public int Add()
		{
			throw new Exception(Localizer.GetString("Method is not supported."));
		}

		public RenderMultiStyleText Owner
		{
			get
			{
				return owner;
			}
		}

		public new TextRun this[int index]
		{
			get
			{
				return (TextRun)base[index];
			}
		}

		#region ITextRangeFormats Members

		int ITextRangeFormats.Count
		{
			get{return this.Count;}
		}

		ITextRangeFormat ITextRangeFormats.this[int i]
		{
			get{return this[i];}
		}

		#endregion
	}
}
