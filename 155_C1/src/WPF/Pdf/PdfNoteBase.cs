/*
 * Holds the settings shared by PDF note annotations, with thickness and opacity clamped to fixed
 * ranges. Subclasses name the annotation type and supply Prepare and DrawView, which write the
 * note into a TorveRexDocumentBase for a given PdfAnnot.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.WPF.Pdf
{
	abstract class PdfNoteBase
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected PdfNoteBase()
		{
			// Defaults are an opaque red line one unit thick; opacity stays 0 here unless a
			// subclass sets it.
			_foreColor = Color.FromArgb(255, 255, 0, 0);
			_thickness = 1;
		}

		internal string _contents;
		internal int _thickness;
		internal Color _foreColor;
		internal float _opacity;
		internal bool _popupOpen;

		/// <summary>
		/// Thickness
		/// </summary>
		public int Thickness
		{
			get
			{
				return _thickness;
			}
			set
			{
				// Clamps to 1..12, so 0 becomes 1 and 20 becomes 12.
				_thickness = Math.Max(1, Math.Min(value, 12));
			}
		}

		/// <summary>
		/// 선 및 그리기 색상
		/// </summary>
		public Color ForeColor
		{
			get
			{
				return _foreColor;
			}
			set
			{
				_foreColor = value;
			}
		}

		/// <summary>
		/// Opacity
		/// </summary>
		public virtual float Opacity
		{
			get
			{
				// Clamped again on read because internal code can set _opacity directly.
				return Math.Max(0, Math.Min(_opacity, 100));
			}
			set
			{
				_opacity = Math.Max(0, Math.Min(value, 100));
			}
		}

		/// <summary>
		/// Contents
		/// </summary>
		public virtual string Contents
		{
			get
			{
				if (_contents == null)
					return string.Empty;
				return _contents;
			}
			set
			{
				_contents = value;
			}
		}

		/// <summary>
		/// Popup open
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

		internal abstract string TextType
		{
			get;
		}

		internal virtual string Subject
		{
			get { return TextType; }
		}

		internal abstract void Prepare(TorveRexDocumentBase doc);
		internal abstract void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote);
	}
}
