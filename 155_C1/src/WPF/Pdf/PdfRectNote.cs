/*
 * Adds a fill colour to the note base for notes drawn as rectangles.
 */
using System.ComponentModel;
using System.Drawing;


namespace C1.WPF.Pdf
{
	abstract class PdfRectNote : PdfNoteBase
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected PdfRectNote()
		{
			// Alpha 0 makes the default fill invisible, while opacity starts at the full 100.
			_fillColor = Color.FromArgb(00, 255, 255, 255);
			_opacity = 100.0f;
		}

		internal Color _fillColor;

		/// <summary>
		/// 주석 색상
		/// </summary>
		public Color FillColor
		{
			get
			{
				return _fillColor;
			}
			set
			{
				_fillColor = value;
			}
		}
	}
}
