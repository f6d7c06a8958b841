using System;
using System.ComponentModel;
using System.Linq;
using DrawingColor = System.Drawing.Color;


namespace C1.TorveRex
{
	/// <summary>
	/// Specifies the base class for sticky notes of the various types
	/// </summary>
	public abstract class PdfNoteBase
	{
		internal string _contents;
		internal int _thickness;
		internal DrawingColor _foreColor;
		internal float _opacity;
		internal bool _popupOpen;

		internal abstract string TextType { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected PdfNoteBase()
		{
			_foreColor = DrawingColor.Red;
			_thickness = 1;
		}

		/// <summary>
		/// Gets or sets thickness (in points) of the appearance of the note outline
		/// </summary>
		public int Thickness
		{
			get { return _thickness; }
			// Kept within 1..12 points: 0 becomes 1, 20 becomes 12.
			set { _thickness = Math.Max(1, Math.Min(value, 12)); }
		}

		/// <summary>
		/// Gets or sets the border color of the appearance of the note
		/// </summary>
		public DrawingColor ForeColor
		{
			get { return _foreColor; }
			set { _foreColor = value; }
		}

		public virtual float Opacity
		{
			get
			{
				// The field is internal and can be set without the setter, so reads clamp to
				// 0..100 again.
				return Math.Max(0.0f, Math.Min(_opacity, 100.0f));
			}
			set
			{
				// For example, 150 is stored as 100 and -5 as 0; the constructor leaves it at 0.
				_opacity = Math.Max(0.0f, Math.Min(value, 100.0f));
			}
		}

		/// <summary>
		/// Gets or sets text of the "sticky note"
		/// </summary>
		public virtual string Contents
		{
			get
			{
				// A null value is stored as given but read back as an empty string.
				return _contents ?? string.Empty;
			}
			set
			{
				_contents = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the popup window is open
		/// </summary>
		public virtual bool PopupOpen
		{
			get
			{
				return _popupOpen;
			}
			set
			{
				_popupOpen = value;
			}
		}

		/// <summary>
		/// Gets the description of the annotation content (sticky note)
		/// </summary>
		internal virtual string Subject
		{
			get
			{
				return this.TextType;
			}
		}

		internal abstract void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote);
	}
}
