using System;
using System.Drawing;

namespace C1.Win.C1ScrollBar.Style
{
	/// <summary>
	/// Represents a collection of <see cref="StyleColor"/> colors.
	/// </summary>
	public class StyleColorSet
	{
		private static string[] s_names;
		private static int s_count;

		private ScrollBarStyle _scrollBarStyle;
		/// <summary>
		/// Pens and brushes are built lazily from _styleColorColors and cached per slot. They
		/// belong to this set.
		/// </summary>
		private Color[] _styleColorColors;
		private Brush[] _styleColorBrushes;
		private Pen[] _styleColorPens;

		static StyleColorSet()
		{
			s_names = Enum.GetNames(typeof(StyleColor));
			s_count = s_names.Length;
		}

		private static bool TryGetIndex(string name, out int value)
		{
			if (!string.IsNullOrEmpty(name))
			{
				for (int i = 1; i < StyleColorSet.s_count; i++)
				{
					if (name.Equals(StyleColorSet.s_names[i], StringComparison.OrdinalIgnoreCase))
					{
						value = i;
						return true;
					}
				}
			}

			value = 0;
			return false;
		}

		internal StyleColorSet(ScrollBarStyle scrollBarStyle)
		{
			_scrollBarStyle = scrollBarStyle;
			_styleColorColors = new Color[s_count];
			_styleColorBrushes = new Brush[s_count];
			_styleColorPens = new Pen[s_count];
		}

		/// <summary>
		/// Gets or sets a color from the collection.
		/// </summary>
		public Color this[StyleColor styleColor]
		{
			get { return _styleColorColors[(int)styleColor]; }
			set
			{
				int i = (int)styleColor;

				if (_styleColorColors[i] != value && i > 0)
				{
					_styleColorColors[i] = value;

					// The cached objects still carry the old colour, so they are disposed here and
					// rebuilt on the next GetPen or GetBrush.
					Brush brush = _styleColorBrushes[i];
					if (brush != null)
					{
						_styleColorBrushes[i] = null;
						brush.Dispose();
					}

					Pen pen = _styleColorPens[i];
					if (pen != null)
					{
						_styleColorPens[i] = null;
						pen.Dispose();
					}

					_scrollBarStyle.NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Gets a solid pen from the collection, 
		/// or null if the specified color was not assigned a value previously.
		/// </summary>
		public Pen GetPen(StyleColor styleColor)
		{
			int i = (int)styleColor;
			Pen pen = _styleColorPens[i];

			// Returned pens stay owned by this set and are disposed when the colour changes or the
			// set is cleared. Callers should not dispose them or keep them past that point.
			if (pen == null)
			{
				Color color = _styleColorColors[i];

				// An Empty colour yields null and nothing is cached, so every call checks again.
				if (!color.IsEmpty)
				{
					pen = new Pen(color);
					_styleColorPens[i] = pen;
				}
			}

			return pen;
		}

		/// <summary>
		/// Gets a solid brush from the collection, 
		/// or null if the specified color was not assigned a value previously.
		/// </summary>
		public Brush GetBrush(StyleColor styleColor)
		{
			int i = (int)styleColor;
			Brush brush = _styleColorBrushes[i];

			if (brush == null)
			{
				Color color = _styleColorColors[i];

				if (!color.IsEmpty)
				{
					brush = new SolidBrush(color);
					_styleColorBrushes[i] = brush;
				}
			}

			return brush;
		}

		internal void ClearAll()
		{
			// Slot 0 is skipped. No change notice is raised.
			for (int i = 1; i < StyleColorSet.s_count; i++)
			{
				_styleColorColors[i] = Color.Empty;

				Brush brush = _styleColorBrushes[i];

				if (brush != null)
				{
					_styleColorBrushes[i] = null;
					brush.Dispose();
				}

				Pen pen = _styleColorPens[i];

				if (pen != null)
				{
					_styleColorPens[i] = null;
					pen.Dispose();
				}
			}
		}
	}
}
