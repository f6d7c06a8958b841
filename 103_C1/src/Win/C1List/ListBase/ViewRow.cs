/*
 * Holds the per-row display state of a view, namely a tag object, visibility, selection, size,
 * location and ordinal, all exposed through plain get/set properties.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1List.Serialization;
using C1.Win.C1List.Styles;


namespace C1.Win.C1List.ListBase
{
	/// <summary>
	/// This class is used for storing information about the View rows.
	/// </summary>
	internal class ViewRow
	{
		private object			_tag;

		private bool			_visible = true;
		private bool			_selected;

		/// <summary>
		/// Width and height start at -1 until assigned; the location starts at 0,0.
		/// </summary>
		private Size			_size = new Size(-1, -1);
		private Point			_location = new Point(0, 0);

		/// <summary>
		/// Starts at -1 and is not copied by the copy constructor.
		/// </summary>
		private int				_ordinal = -1;

		// constructor(s)
		internal ViewRow()
		{
		}

		/// <summary>
		/// Copies tag, visibility, selection and size; the copy keeps the default location and
		/// ordinal, and the tag reference is shared, not cloned.
		/// </summary>
		internal ViewRow(ViewRow other)
		{
			_tag = other._tag;
			_visible = other._visible;
			_selected = other._selected;
			_size = other._size;
		}

		internal virtual ViewRow Clone()
		{
			return new ViewRow(this);
		}

		internal object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		internal bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		internal bool Selected
		{
			get { return _selected; }
			set { _selected = value; }
		}

		internal int Height
		{
			get { return _size.Height; }
			set { _size.Height = value; }
		}

		internal int Width
		{
			get { return _size.Width; }
			set { _size.Width = value; }
		}

		internal int Left
		{
			get { return _location.X; }
			set { _location.X = value; }
		}

		internal int Top
		{
			get { return _location.Y; }
			set { _location.Y = value; }
		}

		internal int Ordinal
		{
			get { return _ordinal; }
			set { _ordinal = value;}
		}
	}
}
