using System;
using System.Drawing;

namespace C1.Win.C1ScrollBar.Style
{
	/// <summary>
	/// Represents a collection of <see cref="StyleBrush"/> brushes.
	/// </summary>
	public class StyleBrushSet
	{
		private static string[] s_names;
		private static int s_count;

		private ScrollBarStyle _scrollBarStyle;
		/// <summary>
		/// A slot has at most one source, either a colour or a painter, and setting one clears the
		/// other. _styleBrushes caches the brush built from that source, or holds a brush given to
		/// SetBrush.
		/// </summary>
		private Color[] _styleBrushColors;            // source of brushes
		private BrushSource[] _styleBrushPainters;    // source of brushes
		private Brush[] _styleBrushes;                // cached items for _styleBrushColors, _styleBrushPainters

		static StyleBrushSet()
		{
			s_names = Enum.GetNames(typeof(StyleBrush));
			s_count = s_names.Length;
		}

		private static bool TryGetIndex(string name, out int value)
		{
			if (!string.IsNullOrEmpty(name))
			{
				for (int i = 1; i < StyleBrushSet.s_count; i++)
				{
					if (name.Equals(StyleBrushSet.s_names[i], StringComparison.OrdinalIgnoreCase))
					{
						value = i;
						return true;
					}
				}
			}

			value = 0;
			return false;
		}

		internal StyleBrushSet(ScrollBarStyle scrollBarStyle)
		{
			_scrollBarStyle = scrollBarStyle;
			_styleBrushColors = new Color[s_count];
			_styleBrushPainters = new BrushSource[s_count];
			_styleBrushes = new Brush[s_count];
		}



		/// <summary>
		/// Gets a solid Color brush from the collection, 
		/// or Color.Empty if the specified brush was not assigned a Color previously.
		/// </summary>
		public Color GetColor(StyleBrush styleBrush)
		{
			return _styleBrushColors[(int)styleBrush];
		}

		/// <summary>
		/// Sets a solid Color brush in the collection, 
		/// overwriting any brush that was already assigned.
		/// </summary>
		public void SetColor(StyleBrush styleBrush, Color color)
		{
			int i = (int)styleBrush;

			if (_styleBrushColors[i] != color && i > 0)
			{
				_styleBrushColors[i] = color;
				// The cached brush was built from the old source, so it is dropped and disposed.
				// GetBrush rebuilds it on demand.
				_styleBrushPainters[i] = null;

				Brush brush = _styleBrushes[i];

				if (brush != null)
				{
					_styleBrushes[i] = null;
					brush.Dispose();
				}

				_scrollBarStyle.NotifyChanged();
			}
		}

		/// <summary>
		/// Sets a brush object in the collection, 
		/// overwriting any brush that was already assigned.
		/// </summary>
		public void SetBrush(StyleBrush styleBrush, Brush brush)
		{
			int i = (int)styleBrush;
			Brush oldBrush = _styleBrushes[i];

			// The comparison is against the cached brush, so passing the brush GetBrush already
			// returned changes nothing.
			if (oldBrush != brush && i > 0)
			{
				// A SolidBrush keeps GetColor in step. Any other brush, or null, reads back as
				// Color.Empty.
				var sb = brush as SolidBrush;
				_styleBrushColors[i] = sb != null ? sb.Color : Color.Empty;
				_styleBrushPainters[i] = null;
				_styleBrushes[i] = brush;

				// The set owns every brush it holds, including ones passed in here, and disposes
				// it on replacement once no other slot holds it.
				if (oldBrush != null && Array.IndexOf(_styleBrushes, oldBrush) < 0)
				{
					oldBrush.Dispose();
				}

				_scrollBarStyle.NotifyChanged();
			}
		}

		internal void SetSource(StyleBrush styleBrush, BrushSource brushPainter)
		{
			int i = (int)styleBrush;

			if (!BrushSource.m_d(_styleBrushPainters[i], brushPainter))
			{
				_styleBrushColors[i] = Color.Empty;

				Brush brush = _styleBrushes[i];

				if (brush != null)
				{
					_styleBrushes[i] = null;
					brush.Dispose();
				}

				_styleBrushPainters[i] = brushPainter;

				_scrollBarStyle.NotifyChanged();
			}
		}



		/// <summary>
		/// Gets a brush from the collection, 
		/// or null if the specified brush was not assigned previously.
		/// </summary>
		public Brush GetBrush(StyleBrush styleBrush, Rectangle brushRect)
		{
			int i = (int)styleBrush;
			Brush brush = _styleBrushes[i];

			if (brush != null)
			{
				return brush;
			}

			Color color = _styleBrushColors[i];

			if (!color.IsEmpty)
			{
				brush = new SolidBrush(color);
				_styleBrushes[i] = brush;
				return brush;
			}

			BrushSource brushPainter = _styleBrushPainters[i];

			if (brushPainter != null)
			{
				// When m_j() is false, the brush is built once with an empty rectangle and cached.
				// Otherwise a new brush is built on every call from the rectangle grown by 1 on
				// each side, so 10x4 at (0,0) becomes 12x6 at (-1,-1). That brush is not stored
				// here.
				if (brushPainter.m_j() == false)
				{
					brush = brushPainter.m_i(Rectangle.Empty);
					_styleBrushes[i] = brush;
					return brush;
				}

				brushRect.Inflate(1, 1);
				return brushPainter.m_i(brushRect);
			}

			return null;
		}

		internal void ResetAll()
		{
			// Slot 0 is skipped, as in the setters. No change notice is raised.
			for (int i = 1; i < StyleBrushSet.s_count; i++)
			{
				_styleBrushColors[i] = Color.Empty;
				_styleBrushPainters[i] = null;

				Brush brush = _styleBrushes[i];

				if (brush != null)
				{
					_styleBrushes[i] = null;
					brush.Dispose();
				}
			}
		}
	}
}
