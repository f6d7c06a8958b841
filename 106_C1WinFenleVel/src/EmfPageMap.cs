using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using C1.Util.Win;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
	internal class EmfPageMap
	{
		// Page ending marker
		private static object s_pageEndingElem = new object();


		[Flags]
		public enum MapItemFlags
		{
			None = 0,
			Any = -1,
			String = 0x01,
			Hyperlink = 0x02,
		}

		// map member
		ArrayList _map = new ArrayList();
		Hashtable _gdiObjects = new Hashtable();
		uint _textAlign;
		float _qDpiX;
		float _qDpiY;
		object _selectedFont;
		IntPtr _referenceDC;
		float _enumGraphicsDpiX = 0f;
		float _enumGraphicsDpiY = 0f;
		float _metafileDpiX = 0f;
		float _metafileDpiY = 0f;

		public EmfPageMap(Metafile metafile, float dpiX, float dpiY)
		{
			if (metafile != null)
			{
				_referenceDC = Win32.GetDC(IntPtr.Zero);

				// String in the EMF objects use page coordinates.
				// In Windows XP ClearType is ON when drawing on screen device
				// but it is off when drawing to the metafile being recorded.
				// Windows Vista behaves correctly - ClearType is on on
				// either device.
				// In Vista there is no difference, but in XP converting to
				// EMF provides correct coordinates (no difference to Vista);
				// Metafile converted to EMF has ClearType enabled.
				// 
				// Workaround: determine needed enum aparameters
				// from size that would be used in 'normal' (C1BaseControl.OnPaint)
				// drawing.

				Metafile emfMetafile = GraphicsUtils.ConvertToEmf(metafile, null);

				try
				{
					using (Bitmap enumBitmap = new Bitmap(1, 1))
					using (Graphics enumGraphics = Graphics.FromImage(enumBitmap))
					{
						_enumGraphicsDpiX = enumGraphics.DpiX;
						_enumGraphicsDpiY = enumGraphics.DpiY;

						_metafileDpiX = metafile.HorizontalResolution;
						_metafileDpiY = metafile.VerticalResolution;

						if ((int)metafile.HorizontalResolution == (int)GraphicsUtils.RealDpiX &&
							(int)metafile.VerticalResolution == (int)GraphicsUtils.RealDpiY)
						{
							// if no correction needed - just make sure it's 1 exactly
							_qDpiX = 1f;
							_qDpiY = 1f;
						}
						else
						{
							// Correction factor between the EMF resolution and the caller's dpi;
							// it is used only when the metafile resolution differs from the real
							// screen dpi.
							_qDpiX = emfMetafile.HorizontalResolution / dpiX;
							_qDpiY = emfMetafile.VerticalResolution / dpiY;
						}

						enumGraphics.EnumerateMetafile(emfMetafile,
							Point.Empty, ScanRecord, IntPtr.Zero);
					}
				}
				finally
				{
					// ConvertToEmf may return the same instance, which belongs to the caller and
					// must not be disposed.
					if ((object)emfMetafile != (object)metafile)
						emfMetafile.Dispose();
					Win32.ReleaseDC(IntPtr.Zero, _referenceDC);
				}
				// Sort map
				_map.Sort();
				int idx = 0;
				foreach (EmfPageMapElem pme in _map)
					pme.Idx = idx++;
			}
			// Normally will always be added - metafile with no strings
			// is an unlikely case
			_map.Add(new EmfPageMapElem((MapItemFlags)(-1),
				new Rectangle(int.MaxValue, int.MaxValue, 0, 0), string.Empty, new int[1], s_pageEndingElem));
			((EmfPageMapElem)_map[_map.Count - 1]).Idx = _map.Count - 1;
		}

		unsafe private void EmfSetTextAlign(IntPtr data, int dataSize)
		{
			Win32.EMRSETTEXTALIGN* psa =
				(Win32.EMRSETTEXTALIGN*)data.ToPointer();
			_textAlign = psa->iMode;
		}

		private void ClearObjects()
		{
			_gdiObjects.Clear();
			_selectedFont = null;
		}

		unsafe private void EmfCreateFontIndirect(IntPtr data, int dataSize)
		{
			// NB: The structure is fixed-size, but we always receive more data
			// at its end (not sure what it represents) - so use enlarged size
			Win32.EMREXTCREATEFONTINDIRECT_UNMANAGED* pci =
				(Win32.EMREXTCREATEFONTINDIRECT_UNMANAGED*)data.ToPointer();
			// The first object stored under a handle wins; a later create reuses the slot only
			// after EmfDeleteObject removes it.
			if (!_gdiObjects.ContainsKey(pci->ihFont))
			{
				// store LOGFONT
				_gdiObjects.Add(pci->ihFont, pci->elfw.elfLogFont);
			}
		}

		unsafe private void EmfSelectObject(IntPtr data, int dataSize)
		{
			Win32.EMRSELECTOBJECT* peso = (Win32.EMRSELECTOBJECT*)data.ToPointer();
			// Handles with the high bit set are stock objects and never come from a create record
			// here.
			if ((peso->ihObject & 0x80000000) == 0)
			{
				// stock object (like DEFAULT_GUI_FONT) shouldn't be looked up
				if (_gdiObjects.ContainsKey(peso->ihObject))
				{
					_selectedFont = (Win32.LOGFONT_UNMANAGED)_gdiObjects[peso->ihObject];
				}
			}
		}

		unsafe private void EmfDeleteObject(IntPtr data, int dataSize)
		{
			Win32.EMRDELETEOBJECT* peo = (Win32.EMRDELETEOBJECT*)data.ToPointer();
			if (_gdiObjects.ContainsKey(peo->ihObject))
			{
				_gdiObjects.Remove(peo->ihObject);
			}
		}

		unsafe private void EmfExtTextOutW(IntPtr data, int dataSize)
		{
			// Rotated or escaped text is skipped, because an axis-aligned box would not match what
			// is drawn.
			if (_selectedFont != null && 
				(((Win32.LOGFONT_UNMANAGED)_selectedFont).lfOrientation != 0 || 
				((Win32.LOGFONT_UNMANAGED)_selectedFont).lfEscapement != 0)) return;

			if (data == IntPtr.Zero || dataSize < sizeof(Win32.EMREXTTEXTOUTW))
				return;
			byte* pData = (byte*)data.ToPointer();
			// find nChars
			var emr = (Win32.EMREXTTEXTOUTW*)pData;
			if (emr->emrtext.nChars <= 0)
				return;
			// string and width array must lie within the record
			// (record size is dataSize plus the 8 byte record header)
			long recordSize = (long)dataSize + 8;
			long nChars = (long)emr->emrtext.nChars;
			long offString = (long)emr->emrtext.offString;
			long offDx = (long)emr->emrtext.offDx;
			// Any count or offset that would read past the record drops the run rather than
			// reading beyond the buffer.
			if (nChars <= 0 || nChars > int.MaxValue ||
				offString < 0 || offString + nChars * sizeof(char) > recordSize ||
				offDx < 0 || offDx + nChars * sizeof(int) > recordSize)
				return;
			// char* are relative to beginning of EMR record
			string s = new string((char*)((byte*)(pData - 8) + (int)emr->emrtext.offString), 0, (int)emr->emrtext.nChars);

			// rgidx[i] is the cumulative advance before character i, so "ab" with widths 5 and 7
			// gives {0, 5, 12}; the last entry is the run width.
			int[] rgidx = new int[s.Length + 1];
			rgidx[0] = 0;
			// Both arrays were bounds-checked against the record above; offsets count from the
			// record start, 8 bytes before data.
			int* pWidth = (int*)((byte*)(pData - 8) + (int)emr->emrtext.offDx);
			for (int i = 1; i < rgidx.Length; i++)
				rgidx[i] = rgidx[i - 1] + pWidth[i - 1];
			int nWidth = rgidx[rgidx.Length - 1];

			// WordPad sometimes gives flat bounds
			bool bDivring = emr->rclBounds.right - emr->rclBounds.left <= 0 ||
				!(emr->rclBounds.bottom - emr->rclBounds.top > 0);
			Rectangle rc = new Rectangle(emr->rclBounds.left, emr->rclBounds.top,
				emr->rclBounds.right - emr->rclBounds.left,
				emr->rclBounds.bottom - emr->rclBounds.top);
			if (bDivring)
			{
				// Scales metafile units to enumeration-graphics units, then applies the same
				// correction that PixToEmf uses.
				rc.X = Utils.Round(emr->emrtext.ptlReference.x *
					_enumGraphicsDpiX / _metafileDpiX * _qDpiX);
				rc.Y = Utils.Round(emr->emrtext.ptlReference.y *
					_enumGraphicsDpiY / _metafileDpiY * _qDpiY);
				rc.Width = Utils.Round(nWidth *
					_enumGraphicsDpiX / _metafileDpiX * _qDpiX);
				// fill height
				if (_selectedFont == null)
				{
					rc.Height = emr->rclBounds.bottom - emr->rclBounds.top;
				}
				else
				{
					// create font to measure
					Win32.LOGFONT_UNMANAGED lf = (Win32.LOGFONT_UNMANAGED)_selectedFont;
					IntPtr hFont = Win32.CreateFontIndirect(ref lf);
					if (hFont != IntPtr.Zero)
					{
						// select wf into reference DC
						IntPtr hOrig = Win32.SelectObject(_referenceDC, hFont);
						// NB: scale workaround is not used for deriving metrics:
						// real size and metrics are used.
						Win32.TEXTMETRIC tm = new Win32.TEXTMETRIC();
						Win32.GetTextMetrics(_referenceDC, ref tm);
						// restore old
						Win32.SelectObject(_referenceDC, hOrig);
						Win32.DeleteObject(hFont);
						// use height + internal leading
						rc.Height = Utils.Round(tm.tmHeight *
							_enumGraphicsDpiY / _metafileDpiY * _qDpiY);
					}
					else
					{
						rc.Height = Math.Abs(Utils.Round(
							((Win32.LOGFONT_UNMANAGED)_selectedFont).lfHeight *
							_enumGraphicsDpiY / _metafileDpiY * _qDpiY));
					}
				}
			}
			else
			{
				// if bigger - WordPad 'normalized' coordinates
				rc.Offset(0, 1);
			}

			// NB: compute indices in 'pixels' and not using _qDpiX
			double nRatio = (double)nWidth / (double)(rc.Width + 1);
			for (int i = 1; i < rgidx.Length; i++)
				rgidx[i] = Utils.Round(rgidx[i] / nRatio);

			// Reference-point boxes are moved by text alignment; rclBounds boxes only get this on
			// non-NT platforms.
			if (bDivring || (int)Environment.OSVersion.Platform < (int)PlatformID.Win32NT)
			{
				// adjust for text align. Necessary on XP
				// when drawing to Emf and WordPad etc.,
				// always needed on 9x.
				int nYRefAdjust = 0;
				if ((_textAlign & (uint)Win32.TextAlignMask.TA_BASELINE) ==
					(uint)Win32.TextAlignMask.TA_BASELINE)
				{
					// Baseline is taken as 1/1.2 of the box height below the top; e.g. height 24
					// moves the box up 20.
					nYRefAdjust = -(int)Math.Round(rc.Height / 1.2);
				}
				else if ((_textAlign & (uint)Win32.TextAlignMask.TA_BOTTOM) ==
					(uint)Win32.TextAlignMask.TA_BOTTOM)
				{
					nYRefAdjust = -rc.Height;
				}

				rc.Offset(0, nYRefAdjust);
				int nXRefAdjust = 0;
				if ((_textAlign & (uint)Win32.TextAlignMask.TA_CENTER) ==
					(uint)Win32.TextAlignMask.TA_CENTER)
				{
					nXRefAdjust = -rc.Width / 2;
				}
				else if ((_textAlign & (uint)Win32.TextAlignMask.TA_RIGHT) ==
					(uint)Win32.TextAlignMask.TA_RIGHT)
				{
					nXRefAdjust = -rc.Width;
				}
				rc.Offset(nXRefAdjust, 0);
			}
			// Entries are added in record order; the constructor sorts them afterwards.
			_map.Add(new EmfPageMapElem(MapItemFlags.String, rc, s, rgidx, null));
		}

		private bool ScanRecord(EmfPlusRecordType recordType, int flags,
			int dataSize, IntPtr data, PlayRecordCallback callbackData)
		{
			if (recordType == EmfPlusRecordType.EmfSetTextAlign)
				EmfSetTextAlign(data, dataSize);
			else if (recordType == EmfPlusRecordType.EmfExtCreateFontIndirect)
				EmfCreateFontIndirect(data, dataSize);
			else if (recordType == EmfPlusRecordType.EmfSelectObject)
				EmfSelectObject(data, dataSize);
			else if (recordType == EmfPlusRecordType.EmfDeleteObject)
				EmfDeleteObject(data, dataSize);
			else if (recordType == EmfPlusRecordType.EmfExtTextOutW)
				EmfExtTextOutW(data, dataSize);
			// Returning true keeps enumeration going over all records.
			return true;
		}

		// Overlap of two intervals - [a1, a2] and [b1, b2]
		private static bool _intervalsOverlap(int a1, int a2, int b1, int b2)
		{
			// order ranges
			if (a2 < a1)
				Utils.Swap(ref a1, ref a2);
			if (b2 < b1)
				Utils.Swap(ref b1, ref b2);
			// check for any symatic possible
			return (b1 >= a1 && b1 < a2) || (b2 > a1 && b2 <= a2) ||
				(a1 >= b1 && a1 < b2) || (a2 > b1 && a2 <= b2);
		}

		public EmfPageMapElem ElemAt(Point p)
		{
			return ElemAt(p, MapItemFlags.String);
		}

		public EmfPageMapElem ElemAt(Point p, MapItemFlags flags)
		{
			EmfPageMapElem pme;
			// do a binary search first
			int idx = _map.BinarySearch(p);
			if (idx < 0)
			{
				// there may be several entries containing p,
				// return first, confirmed with rightmost
				// entry being strictly to right of other entries
				idx = ~idx;
				// Walks left to find an entry containing p, stopping after two drops in Left so
				// reversed runs are covered without a full scan.
				for (int chk = 2, curr = idx - 1; curr >= 0 && chk > 0; curr--)
				{
					pme = (EmfPageMapElem)_map[curr];
					if (pme.Rect.Contains(p))
					{
						idx = curr;
						break;
					}
					else if (curr + 1 < _map.Count &&
						pme.Rect.Left > ((EmfPageMapElem)_map[curr + 1]).Rect.Left)
					{
						// check two left - there may be text [] reversed
						chk--;
					}
				}
			}
			// Returns the first entry at or after idx whose flags match, even one that does not
			// contain p.
			for (int i = idx; i < _map.Count; i++)
			{
				pme = (EmfPageMapElem)_map[i];
				if ((pme.Flags & flags) != 0) return pme;
			}
			// nothing found
			return null;
		}

		public EmfPageMapElem ElemAt(int idx)
		{
			return ElemAt(idx, MapItemFlags.String);
		}

		public EmfPageMapElem ElemAt(int idx, MapItemFlags flags)
		{
			// The flags are ignored; idx must be in range or ArrayList throws.
			return _map[idx] as EmfPageMapElem;
		}

		public string StringAt(Metafile emf, Point p)
		{
			EmfPageMapElem pme = ElemAt(p, MapItemFlags.String);
			if (pme == null)
				return String.Empty;
			return pme.Text;
		}

		// NB: fixing behavior on Windows XP and earlier without ClearType
		// moved PtFromEmf/RcFromEmf up in hierarchy from
		// GraphicsMetafile<->GraphicsEmf
		public Point PixToEmf(PointF ptPix)
		{
			// Exact 1 is set when no correction is needed, so the point is only rounded.
			if (_qDpiX == 1f && _qDpiY == 1f)
				return Point.Round(ptPix);
			//
			// NB: We do not care about multiplying accuracy for coordinates
			// (mapping is inverted when displayinge EMF to EMF) but we want
			// to avoid huge width or height - because of different Y-axis
			// directions.
			//
			return new Point((int)Math.Round(ptPix.X * _qDpiX),
				(int)Math.Round(ptPix.Y * _qDpiY));
		}

		public Point PixToEmf(Point ptPix)
		{
			return PixToEmf(new PointF(ptPix.X, ptPix.Y));
		}

		public Point EmfToPix(Point ptEmf)
		{
			if (_qDpiX == 1f && _qDpiY == 1f)
				return ptEmf;
			return new Point((int)Math.Round(ptEmf.X / _qDpiX),
				(int)Math.Round(ptEmf.Y / _qDpiY));
		}

		public Rectangle EmfToPix(Rectangle rtEmf)
		{
			if (_qDpiX == 1f && _qDpiY == 1f)
				return rtEmf;
			return new Rectangle((int)Math.Round(rtEmf.X / _qDpiX),
				(int)Math.Round(rtEmf.Y / _qDpiY),
				(int)Math.Round(rtEmf.Width / _qDpiX),
				(int)Math.Round(rtEmf.Height / _qDpiY));
		}


		public int ElemCount { get { return _map.Count; } }

		/// <summary>
		/// Compares by reference with the private marker, so only the sentinel matches.
		/// </summary>
		public static bool IsPageEndingElem(EmfPageMapElem pme)
		{
			return (pme != null && pme.Data == EmfPageMap.s_pageEndingElem);
		}

		public static bool SameLine(Rectangle r1, Rectangle r2)
		{
			// 15% 'chop off' on either side
			int r1top = (int)Math.Round(r1.Top + r1.Height * .15);
			int r1bot = (int)Math.Round(r1.Bottom - r1.Height * .15);
			int r2top = (int)Math.Round(r2.Top + r2.Height * .15);
			int r2bot = (int)Math.Round(r2.Bottom - r2.Height * .15);
			return _intervalsOverlap(r1top, r1bot, r2top, r2bot);
		}
	}
}
