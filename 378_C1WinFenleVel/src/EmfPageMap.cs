/*
 * Builds a map of text items on a metafile page for hit-testing by point. The constructor converts
 * the metafile to EMF and enumerates its records through ScanRecord. ScanRecord keeps text
 * alignment and the created, selected and deleted fonts in _gdiObjects, and passes ExtTextOutW
 * records to EmfExtTextOutW. Entries in _map are then sorted into reading order by
 * EmfPageMapElem's comparison, numbered, and followed by a sentinel whose record index is -1.
 * ElemAt locates items by binary search with a Point, and PixToEmf/EmfToPix convert coordinates
 * using the _qDpi ratios.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using C1.FenleVel;
using C1.Util.Win;
using SmartAssembly.Attributes;

namespace C1.Win.FenleVel
{
	internal partial class EmfPageMap
	{
		#region Private

		/// <summary>
		/// Holds EmfPageMapElem entries in reading order; the last entry is always the sentinel
		/// added in the constructor.
		/// </summary>
		ArrayList _map;
		/// <summary>
		/// Keyed by the metafile's object index; only fonts are stored, as LOGFONT values.
		/// </summary>
		Hashtable _gdiObjects;
		uint _textAlign;
		/// <summary>
		/// Ratio of EMF resolution to the caller's dpi, or exactly 1 for screen-resolution
		/// metafiles, which PixToEmf and EmfToPix then skip.
		/// </summary>
		float _qDpiX, _qDpiY;
		object _selectedFont;  // LOGFONT
		/// <summary>
		/// Index of the record being scanned during enumeration, -1 outside it.
		/// </summary>
		int _currentEmfRecordIdx;  // helper variable
		IntPtr _referenceDC;
		float _enumGraphicsDpiX, _enumGraphicsDpiY;  // the dpi of the graphics used to enumerate
		float _metafileDpiX, _metafileDpiY;  // the dpi of the graphics for which the source metafile was recorded

		void ClearObjects()
		{
			_gdiObjects.Clear();
			_selectedFont = null;
		}

		unsafe void EmfSetTextAlign(IntPtr data, int dataSize)
		{
			Win32.EMRSETTEXTALIGN* r = (Win32.EMRSETTEXTALIGN*)data.ToPointer();
			_textAlign = r->iMode;
		}

		unsafe void EmfCreateFontIndirect(IntPtr data, int dataSize)
		{
			Win32.EMREXTCREATEFONTINDIRECT_UNMANAGED* r = (Win32.EMREXTCREATEFONTINDIRECT_UNMANAGED*)data.ToPointer();
			// The first font created under an index is kept; a later creation with the same index
			// is ignored until a delete removes it.
			if (!_gdiObjects.ContainsKey(r->ihFont))
			{
				_gdiObjects.Add(r->ihFont, r->elfw.elfLogFont);
			}
		}

		unsafe void EmfSelectObject(IntPtr data, int dataSize)
		{
			Win32.EMRSELECTOBJECT* r = (Win32.EMRSELECTOBJECT*)data.ToPointer();
			// если этот флаг установлен - это не обычный объект select object
			//  в этих случай ихОбъект нельзя использовать как индекс
			if ((r->ihObject & 0x80000000u) == 0)
			{
				// Objects other than fonts are not in the table, so selecting them leaves the
				// previously selected font in place.
				if (_gdiObjects.ContainsKey(r->ihObject))
				{
					_selectedFont = (Win32.LOGFONT_UNMANAGED)_gdiObjects[r->ihObject];
				}
			}
		}

		unsafe void EmfDeleteObject(IntPtr data, int dataSize)
		{
			Win32.EMRDELETEOBJECT* r = (Win32.EMRDELETEOBJECT*)data.ToPointer();
			if (_gdiObjects.ContainsKey(r->ihObject))
			{
				_gdiObjects.Remove(r->ihObject);
			}
		}

		/// <summary>
		/// Always returns true so enumeration visits every record, and the index advances for
		/// unhandled record types too.
		/// </summary>
		bool ScanRecord(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData)
		{
			if (recordType == EmfPlusRecordType.EmfSetTextAlign)
			{
				EmfSetTextAlign(data, dataSize);
			}
			else if (recordType == EmfPlusRecordType.EmfExtCreateFontIndirect)
			{
				EmfCreateFontIndirect(data, dataSize);
			}
			else if (recordType == EmfPlusRecordType.EmfSelectObject)
			{
				EmfSelectObject(data, dataSize);
			}
			else if (recordType == EmfPlusRecordType.EmfDeleteObject)
			{
				EmfDeleteObject(data, dataSize);
			}
			else if (recordType == EmfPlusRecordType.EmfExtTextOutW)
			{
				EmfExtTextOutW(data, dataSize);
			}
			_currentEmfRecordIdx++;
			return true;
		}

		/// <summary>
		/// Both intervals are normalized and treated as half-open: [0,10) and [10,20) do not
		/// overlap, while [0,10) and [5,15) do.
		/// </summary>
		private static bool _intervalsOverlap(int a1, int a2, int b1, int b2)
		{
			if (a2 < a1) Utils.Swap(ref a1, ref a2);
			if (b2 < b1) Utils.Swap(ref b1, ref b2);

			if (
				(b1 >= a1 && b1 < a2) ||
				(b2 > a1 && b2 <= a2) ||
				(a1 >= b1 && a1 < b2) ||
				(a2 > b1 && a2 <= b2))
			{
				return true;
			}
			return false;
		}

		#endregion

		#region Public

		/// <summary>
		/// Any has all bits set, so it passes ElemAt's AND test against any non-zero flag.
		/// </summary>
		[Flags]
		public enum MapItemFlags
		{
			None = 0,
			Any = -1,
			String = 1,
			Hyperlink = 2
		}

		public EmfPageMap(Metafile metafile, float dpiX, float dpiY)
		{
			MetafileInfo mi = default(MetafileInfo);
			_map = new ArrayList();
			_gdiObjects = new Hashtable();
			_currentEmfRecordIdx = -1;
			if (metafile != null)
			{
				try
				{
					// If reading the reference DPI throws, the metafile's own resolution is used
					// instead.
					GraphicsUtils.GetMetafileInfo(metafile, ref mi);
					_metafileDpiX = mi.ReferenceGraphicsDpi.X;
					_metafileDpiY = mi.ReferenceGraphicsDpi.Y;
				}
				catch
				{
					_metafileDpiX = metafile.HorizontalResolution;
					_metafileDpiY = metafile.VerticalResolution;
				}	
				_referenceDC = Win32.GetDC(IntPtr.Zero);
				// The converted EMF may be a new object, and the finally block disposes it only in
				// that case.
				Metafile emf = GraphicsUtils.ConvertToEmf(metafile, null);  // convert in any case
				try
				{
					using (GraphicsHolder gh = GraphicsHolder.FromBitmap())
					{
						_enumGraphicsDpiX = gh.Graphics.DpiX;
						_enumGraphicsDpiY = gh.Graphics.DpiY;
						if (GraphicsUtils.IsScreenRealResolution(metafile.HorizontalResolution, metafile.VerticalResolution))
						{
							// this is like a document that is being viewed in MicroSoft Fax viewer,
							//  i.e., a metafile with scanRes == dispRes
							_qDpiX = 1;
							_qDpiY = 1;
						}
						else
						{
							// this is a general case ...
							_qDpiX = ((float)emf.HorizontalResolution) / dpiX;
							_qDpiY = ((float)emf.VerticalResolution) / dpiY;
						}
						_currentEmfRecordIdx = 0;
						gh.Graphics.EnumerateMetafile(emf, Point.Empty, new Graphics.EnumerateMetafileProc(ScanRecord), IntPtr.Zero);
						_currentEmfRecordIdx = -1;
					}
				}
				finally
				{
					if (emf != metafile) emf.Dispose();
					Win32.ReleaseDC(IntPtr.Zero, _referenceDC);
				}

				// Sorting uses the elements' CompareTo; SetIdx then makes each Idx equal to the
				// element's position.
				_map.Sort();
				int i = 0;
				foreach (EmfPageMapElem pme in _map)
				{
					pme.SetIdx(i++);
				}
			}
			// Sentinel added after sorting so it stays last even for a null metafile. Its
			// zero-size rect at int.MaxValue contains no point and compares greater than almost
			// any point, and flags Any let ElemAt's forward scan end on it.
			_map.Add(new EmfPageMapElem(-1, MapItemFlags.Any, new Rectangle(int.MaxValue, int.MaxValue, 0, 0), String.Empty, new int[1]));
			((EmfPageMapElem)_map[_map.Count - 1]).SetIdx(_map.Count - 1);
		}

		public EmfPageMapElem ElemAt(Point p)
		{
			return ElemAt(p, MapItemFlags.String);
		}

		public EmfPageMapElem ElemAt(Point p, MapItemFlags flags)
		{
			// ArrayList.BinarySearch compares each element with the point through the element's
			// CompareTo, which accepts a Point.
			int guess = _map.BinarySearch(p);
			EmfPageMapElem pme;
			if (guess < 0)
			{
				// On a miss, ~guess is the insertion point. Up to the earlier elements are checked
				// for one containing p. The search gives up after two places where an element's
				// Left exceeds the next one's, i.e. two line breaks back.
				guess = ~guess;
				int tc = 2; // trials count
				for (int i = guess - 1; i >= 0 && tc > 0; i--)
				{
					pme = (EmfPageMapElem)_map[i];
					if (pme.Rect.Contains(p))
					{
						guess = i;
						break;
					}
					else if (i + 1 < _map.Count)
					{
						if (pme.Rect.Left > ((EmfPageMapElem)_map[i + 1]).Rect.Left)
						{
							tc--;
						}
					}
				}
			}
			// Returns the first element from guess onward whose flags share a bit with flags; the
			// sentinel makes this succeed for any non-zero flags.
			for (int i = guess; i < _map.Count; i++)
			{
				pme = (EmfPageMapElem)_map[i];
				if ((pme.Flags & flags) != 0)
				{
					return pme;
				}
			}
			return null;
		}

		public EmfPageMapElem ElemAt(int idx)
		{
			return ElemAt(idx, MapItemFlags.String);
		}

		/// <summary>
		/// flags is not used; this is a plain positional lookup.
		/// </summary>
		public EmfPageMapElem ElemAt(int idx, MapItemFlags flags)
		{
			return _map[idx] as EmfPageMapElem;
		}

		public string StringAt(Metafile emf, Point p)
		{
			EmfPageMapElem pme = ElemAt(p, MapItemFlags.String);
			if (pme == null) return String.Empty;
			return pme.Text;
		}

		public Point PixToEmf(PointF ptPix)
		{
			if (_qDpiX == 1 && _qDpiY == 1)
			{
				return Point.Round(ptPix);
			}
			else return new Point(
				(int)Math.Round(ptPix.X * _qDpiX),
				(int)Math.Round(ptPix.Y * _qDpiY));
		}

		public Point PixToEmf(Point ptPix)
		{
			return PixToEmf(new PointF(ptPix.X, ptPix.Y));
		}

		public Point EmfToPix(Point ptEmf)
		{
			if (_qDpiX == 1 && _qDpiY == 1)
			{
				return ptEmf;
			}
			else return new Point(
				(int)Math.Round(ptEmf.X / _qDpiX),
				(int)Math.Round(ptEmf.Y / _qDpiY));
		}

		public Rectangle EmfToPix(Rectangle rtEmf)
		{
			if (_qDpiX == 1 && _qDpiY == 1)
			{
				return rtEmf;
			}
			else return new Rectangle(
				(int)Math.Round(rtEmf.X / _qDpiX),
				(int)Math.Round(rtEmf.Y / _qDpiY),
				(int)Math.Round(rtEmf.Width / _qDpiX),
				(int)Math.Round(rtEmf.Height / _qDpiY));
		}

		/// <summary>
		/// True only for the sentinel, the one entry with record index -1.
		/// </summary>
		public static bool IsPageEndingElem(EmfPageMapElem pme)
		{
			if (pme != null && pme.EmfRecordIndex == -1) return true;
			return false;
		}

		/// <summary>
		/// Each rect loses 15% of its height at top and bottom before the overlap test. For
		/// example, Top 0 and Height 20 gives [3,17], and Top 15 and Height 20 gives [18,32], so
		/// the two are not on the same line.
		/// </summary>
		public static bool SameLine(Rectangle r1, Rectangle r2)
		{
			int t1 = (int)Math.Round(r1.Top + r1.Height * 0.15);
			int b1 = (int)Math.Round(r1.Bottom - r1.Height * 0.15);
			int t2 = (int)Math.Round(r2.Top + r2.Height * 0.15);
			int b2 = (int)Math.Round(r2.Bottom - r2.Height * 0.15);
			return _intervalsOverlap(t1, b1, t2, b2);
		}

		public int ElemCount
		{
			get
			{
				return _map.Count;
			}
		}

		#endregion

	}

	internal class EmfPageMapElem : IComparable
	{
		public EmfPageMapElem(int emfRecordIndex, EmfPageMap.MapItemFlags flags, Rectangle rect, string text, int[] charmap)
		{
			_emfRecordIndex = emfRecordIndex;
			_flags = flags;
			_rect = rect;
			_text = text;
			_charmap = charmap;
		}

		public void SetIdx(int idx)
		{
			_idx = idx;
		}

		public int EmfRecordIndex
		{
			get
			{
				return _emfRecordIndex;
			}
		}

		public int Idx
		{
			get
			{
				return _idx;
			}
		}

		public EmfPageMap.MapItemFlags Flags
		{
			get
			{
				return _flags;
			}
		}

		public Rectangle Rect
		{
			get
			{
				return _rect;
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}
		}

		private EmfPageMap.MapItemFlags _flags;
		private Rectangle _rect;
		private string _text;
		private int[] _charmap;

		/// <summary>
		/// _charmap holds x offsets from the rect's left, one more than the characters; char i
		/// spans charmap[i] to charmap[i+1]. With offsets {0, 7, 15}, char 1 starts at X+7 with
		/// width 8.
		/// </summary>
		public Rectangle CharRect(int charIdx)
		{
			return new Rectangle(_rect.X + _charmap[charIdx], _rect.Y, _charmap[charIdx + 1] - _charmap[charIdx], _rect.Height);
		}

		public Rectangle CharRect(int charIdx, int count)
		{
			return new Rectangle(_rect.X + _charmap[charIdx], _rect.Y, _charmap[charIdx + count] - _charmap[charIdx], _rect.Height);
		}

		/// <summary>
		/// Returns -1 when p is outside the rect or in no character cell.
		/// </summary>
		public int CharIdxAt(Point p)
		{
			if (_rect.Contains(p))
			{
				for (int i = 0; i < _charmap.Length - 1; i++)
				{
					if (CharRect(i).Contains(p))
						return i;
				}
			}
			return -1;
		}

		int _idx = -1;
		int _emfRecordIndex = -1;

		/// <summary>
		/// Accepts another element (for sorting) or a Point (for BinarySearch); any other type
		/// throws ArgumentException.
		/// </summary>
		int IComparable.CompareTo(Object o)
		{
			if (o is EmfPageMapElem)
			{
				return _compareToOther((EmfPageMapElem)o);
			}
			else if (o is Point)
			{
				return _compareToPoint((Point)o);
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Equal rects compare 0. Rects on the same line are ordered by X; otherwise the lower Y
		/// comes first, with X breaking ties.
		/// </summary>
		private int _compareToOther(EmfPageMapElem other)
		{
			if (_rect == other.Rect)
			{
				return 0;
			}
			else if (EmfPageMap.SameLine(_rect, other.Rect))
			{
				if (_rect.X > other.Rect.X) return 1;
				return -1;
			}
			else
			{
				if (_rect.Y < other.Rect.Y) return -1;
				if (_rect.Y == other.Rect.Y && _rect.X <= other.Rect.X) return -1;
				return 1;
			}
		}

		/// <summary>
		/// An element sorts before p when it ends at or above p's row, or starts at or above p and
		/// ends at or left of p.
		/// </summary>
		private int _compareToPoint(Point p)
		{
			if (_rect.Contains(p))
			{
				return 0;
			}
			else
			{
				if (_rect.Bottom <= p.Y) return -1;
				if (_rect.Top <= p.Y && _rect.Right <= p.X) return -1;
				return 1;
			}
		}
	}
}
