/*
 * TextRunInfo describes a run of text drawn in a rectangle, with per-character horizontal offsets,
 * so individual characters and spans can be located and hit-tested. It also compares runs with
 * other runs or with points in line-then-left-to-right order. GraphicsState bundles a saved
 * graphics container with the transform and page unit that go with it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.C1PrintDocument.Util;
using System.Xml.Schema;

using Interop.Win32;
using C1.Util;
using C1.C1PrintDocument;
using C1.Util.Xml.Serialization;
using C1.Util.Win;


namespace C1.Win.C1PrintPreview
{
	internal class TextRunInfo : IComparable
	{
		private Geometry.CellFlags _flags;
		private System.Drawing.Rectangle _rect;
		private string _text;
		/// <summary>
		/// Offsets from _rect.X of character boundaries: character i spans _charMap[i] to
		/// _charMap[i + 1], so n characters need n + 1 entries.
		/// </summary>
		private int[] _charMap;
		private object _data;
		private int _id = -1;

		public int Index
		{
			get { return _id; }
			set { _id = value; }
		}

		public Geometry.CellFlags Flags
		{
			get { return _flags; }
		}
		public System.Drawing.Rectangle Bounds
		{
			get { return _rect; }
		}
		public string Text
		{
			get { return _text; }
		}
		public object Data
		{
			get { return _data; }
		}

		public TextRunInfo(Geometry.CellFlags flags, System.Drawing.Rectangle rect,
			string text, int[] charmap, object data)
		{
			_flags = flags;
			_rect = rect;
			_text = text;
			_charMap = charmap;
			_data = data;
		}

		public System.Drawing.Rectangle GetCellBounds(int index)
		{
			// With _rect.X = 100 and _charMap {0, 5, 12}, cell 1 starts at X = 105 and is 7 wide;
			// the height is the whole run's.
			System.Drawing.Rectangle split
				= new System.Drawing.Rectangle(_rect.X + _charMap[index], _rect.Y,
				_charMap[index + 1] - _charMap[index], _rect.Height);
			return split;
		}

		public System.Drawing.Rectangle GetSpanBounds(int startIndex, int length)
		{
			// Covers characters startIndex through startIndex + length - 1, so startIndex + length
			// must still be a valid map entry.
			System.Drawing.Rectangle split =
				new System.Drawing.Rectangle(_rect.X + _charMap[startIndex], _rect.Y,
				_charMap[startIndex + length] - _charMap[startIndex], _rect.Height);
			return split;
		}

		/// <summary>
		/// Returns -1 when the point lies outside the run, or inside it but in no character cell;
		/// otherwise it returns the first cell that contains the point.
		/// </summary>
		public int CellAt(System.Drawing.Point pt)
		{
			if (_rect.Contains(pt))
			{
				for (int i = 0; i < _charMap.Length - 1; i++)
				{
					if (GetCellBounds(i).Contains(pt))
						return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Accepts either another run or a Point, so runs can be ordered among themselves and also
		/// compared against a location; any other argument throws.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			if (obj is TextRunInfo)
				return CompareTo((TextRunInfo)obj);
			else if (obj is Point)
				return CompareTo((Point)obj);
			throw new ArgumentException();
		}

		private int CompareTo(TextRunInfo obj)
		{
			if (_rect == obj.Bounds)
				return 0;

			// Runs on the same line (per Geometry.IsOnLine) are ordered by X. Otherwise the run
			// with the smaller Y comes first, with X breaking ties.
			if (Geometry.IsOnLine(_rect, obj.Bounds))
			{
				if (_rect.X > obj.Bounds.X)
					return 1;
				else
					return -1;
			}

			else if ((_rect.Y < obj.Bounds.Y ||
				_rect.Y == obj.Bounds.Y && _rect.X <= obj.Bounds.X))
				return -1;

			return 1;
		}
		private int CompareTo(System.Drawing.Point pt)
		{
			if (_rect.Contains(pt))
				return 0;

			// The run sorts before the point if it ends above the point, or starts at or above it
			// and ends to its left. For example, a run at (0,0,10,10) against point (20,5) gives
			// -1.
			if (_rect.Bottom <= pt.Y ||
				_rect.Top <= pt.Y && _rect.Right <= pt.X)
				return -1;

			return 1;
		}
	}
	/// <summary>
	/// Keeps a saved graphics container with its transform and page unit
	/// </summary>
	internal class GraphicsState
	{
		/// <summary>
		/// Stores the given matrix reference as is; no copy is taken.
		/// </summary>
		public GraphicsState(Matrix matrix, GraphicsUnit pageUnit, System.Drawing.Drawing2D.GraphicsContainer container)
		{
			_mySavedMatrix = matrix;
			_myPageUnit = pageUnit;
			_myContainer = container;
		}

		public System.Drawing.Drawing2D.GraphicsContainer Container
		{
			get { return _myContainer; }
		}

		public Matrix Transform
		{
			get { return _mySavedMatrix; }
		}

		public GraphicsUnit PageUnit
		{
			get { return _myPageUnit; }
		}
		private Matrix _mySavedMatrix = null;
		private System.Drawing.Drawing2D.GraphicsContainer _myContainer = null;
		private GraphicsUnit _myPageUnit = GraphicsUnit.Display;
	}
}
