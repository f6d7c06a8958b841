using System;
using System.Drawing;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Provides data for the OwnerDrawCell event.
	/// </summary>
	public class OwnerDrawCellEventArgs : EventArgs
	{
		/// <summary>
		/// The area of the cell
		/// </summary>
		private Rectangle _cellRect;

		/// <summary>
		/// The row of the cell
		/// </summary>
		private int _row;

		/// <summary>
		/// The split of the cell
		/// </summary>
		private int _split;

		/// <summary>
		/// The column of the cell
		/// </summary>
		private int _col;

		/// <summary>
		/// The Grahics object on which to draw
		/// </summary>
		private Graphics _graphics;

		/// <summary>
		/// The text content of the cell
		/// </summary>
		private string _text;
		
		/// <summary>
		/// The Style to use when drawing
		/// </summary>
		private Style _style;

		/// <summary>
		/// Value indicating whether the grid should handle drawing the cell
		/// </summary>
		private bool _handled;

		/// <summary>
		/// The display column that has the cell being drawn
		/// </summary>
		private C1DisplayColumn _dc;

		/// <summary>
		/// The display flags for drawing the cell
		/// </summary>
		private C1.Win.C1TrueDBGrid.Styles.DrawCellFlags _flags;

		/// <summary>
		/// DrawCellFlags is not set here, so it stays at the enum's default until a handler assigns
		/// it.
		/// </summary>
		internal OwnerDrawCellEventArgs(Graphics g, Rectangle r, int split, int row, int col, string text, Style style, C1DisplayColumn dc)
		{
			// The Graphics belongs to the caller's paint pass; handlers draw on it but should not
			// dispose it.
			_graphics = g;
			_cellRect = r;
			_split = split;
			_row = row;
			_col = col;
			_text = text;
			_style = style;
			_dc = dc;
		}

		/// <summary>
		/// Gets the area of the cell.
		/// </summary>
		public Rectangle CellRect
		{
			get
			{
				return _cellRect;
			}
		}

		/// <summary>
		/// Gets the row index of the cell.
		/// </summary>
		public int Row
		{
			get
			{
				return _row;
			}
		}

		/// <summary>
		/// Gets the split index of the cell.
		/// </summary>
		public int Split
		{
			get
			{
				return _split;
			}
		}

		/// <summary>
		/// Gets the column index of the cell.
		/// </summary>
		public int Col
		{
			get
			{
				return _col;
			}
		}

		/// <summary>
		/// Gets the <see cref="System.Drawing.Graphics">Graphics</see> 
		/// object to perform drawing on.
		/// </summary>
		public Graphics Graphics
		{
			get
			{
				return _graphics;
			}
		}

		/// <summary>
		/// Gets the text value of the cell before formatting is applied.
		/// </summary>
		public string Text
		{
			get
			{
				return _text;
			}
		}

		/// <summary>
		/// Gets or sets the cell <see cref="C1TrueDBGrid.Style">style</see>.
		/// </summary>
		public Style Style
		{
			get
			{
				return _style;
			}
			set
			{
				_style = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the cell has been drawn 
		/// by your code in the OwnerDrawCell event handler.
		/// </summary>
		public bool Handled
		{
			get
			{
				return _handled;
			}
			set
			{
				_handled = value;
			}
		}

		/// <summary>
		/// Gets the display column object that contains the cell being drawn.
		/// </summary>
		public C1DisplayColumn Column 
		{
			get
			{
				return _dc;
			}
		}

		/// <summary>
		/// Provides the ability to access or override the properties to determine which parts
		/// of the cell are being drawn in a OwnerDrawCell event.
		/// </summary>
		public C1.Win.C1TrueDBGrid.Styles.DrawCellFlags DrawCellFlags
		{
			get
			{
				return _flags;
			}
			set
			{
				_flags = value;
			}
		}
	}
}
