using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace C1.Util
{
	/// <summary>
	/// GDI メタファイルのレコードを列挙し、各レコードを解釈して、
	/// 図形の描画を派生クラスに委ねるための抽象基底クラスです。
	/// </summary>
	internal abstract class MetafileConverterBase
	{
		#region Constants

		// Text options
		protected const int ETO_OPAQUE = 0x2;
		protected const int ETO_CLIPPED = 0x4;
		protected const int ETO_PDY = 0x2000;

		protected const int TRANSPARENT = 1;
		protected const int OPAQUE = 2;

		// Text alignments
		protected const int TA_LEFT = 0;
		protected const int TA_TOP = 0;
		protected const int TA_UPDATECP = 1;
		protected const int TA_RIGHT = 2;
		protected const int TA_CENTER = 6;
		protected const int TA_BOTTOM = 8;
		protected const int TA_BASELINE = 24;

		// Pen style
		protected const int PS_STYLE_MASK = 0x0000000F;
		protected const int PS_SOLID = 0;
		protected const int PS_DASH = 1;
		protected const int PS_DOT = 2;
		protected const int PS_DASHDOT = 3;
		protected const int PS_DASHDOTDOT = 4;
		protected const int PS_NULL = 5;

		// Brush styles
		protected const int BS_NULL = 1;

		// Font weight
		protected const int FW_BOLD = 700;

		// Graphics modes
		protected const int GM_COMPATIBLE = 1;
		protected const int GM_ADVANCED = 2;

		// Arc direction
		protected const int AD_COUNTERCLOCKWISE = 0x00000001;
		protected const int AD_CLOCKWISE = 0x00000002;

		// Poly fill mode
		protected const int ALTERNATE = 1;
	 
        protected const int WINDING = 2;
		#endregion

        #region Raster-operation codes; BitBlt
        // The following raster-operation codes define the order in which brush, source, and destination bitmaps are to be combined using Boolean operators.
        protected const int SRCCOPY = 0x00CC0020; // dest = source
        protected const int SRCPAINT = 0x00EE0086; // dest = source OR dest
        protected const int SRCAND = 0x008800C6; // dest = source AND dest
        protected const int SRCINVERT = 0x00660046; // dest = source XOR dest
		protected const int SRCERASE = 0x00440328; // dest = source AND (NOT dest )
		protected const int NOTSRCCOPY = 0x00330008; // dest = (NOT source)
		protected const int NOTSRCERASE = 0x001100A6; // dest = (NOT src) AND (NOT dest)
		protected const int MERGECOPY = 0x00C000CA; // dest = (source AND pattern)
		protected const int MERGEPAINT = 0x00BB0226; // dest = (NOT source) OR dest
		protected const int PATCOPY = 0x00F00021; // dest = pattern
		protected const int PATPAINT = 0x00FB0A09; // dest = DPSnoo
		protected const int PATINVERT = 0x005A0049; // dest = pattern XOR dest
		protected const int DSTINVERT = 0x00550009; // dest = (NOT dest)
		protected const int BLACKNESS = 0x00000042; // dest = BLACK
		protected const int WHITENESS = 0x00FF0062; // dest = WHITE
		#endregion

		#region Variable initialisation

		private Hashtable _gdiHandles;

		protected PointF _dpi;
		protected Metafile _meta;
		protected bool _clipAllStrings;
		protected float[] _xform9x;
		private Graphics.EnumerateMetafileProc _callBack;

		protected EmfPlusRecordType _previousRecord;
		protected RectangleF _clipRect;

		protected MetaFont _font;
		protected Pen _pen;
		protected Brush _brush;

		protected int _textAlign;
		protected SolidBrush _textBrush;
		protected SolidBrush _bkBrush;

		protected PointF _currPoint;
		protected int _stretchBltMode;

		protected bool _clockWiseArcs;

		private static Hashtable _sysObjects;
		private IntPtr _hdcXform;
		#endregion

		protected abstract float XFactor { get; }
		protected abstract float YFactor { get; }
        protected abstract void EmfSetFillMode(FillMode mode);
        protected abstract void EmfPathCommand(EmfPlusRecordType recordType);
        protected abstract void EmfGdiComment(RectangleF rc, string comment);
        protected abstract void EmfExtTextOut(PointF pt,
					   RectangleF rc, RectangleF rcl, string text, int fOptions, int[] lpdx);
        protected abstract void EmfStretchDIBBits(BinaryReader br, IntPtr data,
						   RectangleF rcImage, RectangleF rcClip, int dwRop, int offBmiSrc, int cbBmiSrc, int offBitsSrc, int cbBitsSrc);
        protected abstract void EmfFillRectangle(RectangleF rc);
		protected abstract void EmfDrawLine(PointF pt1, PointF pt2);  
		protected abstract void EmfDrawRectangle(RectangleF rc);
		protected abstract void EmfDrawEllipse(RectangleF rc);
		protected abstract void EmfDrawRoundRectangle(RectangleF rc, SizeF corner);
		protected abstract void EmfPieArc(RectangleF rc, PointF ptlStart,
					   PointF ptlEnd, bool pie, bool fill);
		protected abstract void EmfPolygon(PointF[] points, bool close);
		protected abstract void EmfPolyPolygon(PointF[][] points, bool close);
		protected abstract void EmfPolyBezier(PointF[] points);

		#region unsafe Read Line

		#region メモリの保護...

		#region SaveDC / RestoreDC

		[DllImport("GDI32.DLL", EntryPoint = "SaveDC")]
		private static extern IntPtr SaveDC(IntPtr hdc);

		[DllImport("GDI32.DLL", EntryPoint = "RestoreDC")]
		private static extern IntPtr RestoreDC(IntPtr hdc, int nSavedDC);

		#endregion

		#region GetText~

		[DllImport("GDI32.DLL", EntryPoint = "GetTextAlign")]
		private static extern int GetTextAlign(IntPtr hdc);

		[DllImport("GDI32.DLL", EntryPoint = "GetTextColor")]
		private static extern int GetTextColor(IntPtr hdc);

		[DllImport("GDI32.DLL", EntryPoint = "GetBkColor")]
		private static extern int GetBkColor(IntPtr hdc);

		#endregion

		#region SetText~

		[DllImport("GDI32.DLL", EntryPoint = "SetTextAlign")]
		private static extern int SetTextAlign(IntPtr hdc, int ta);

		[DllImport("GDI32.DLL", EntryPoint = "SetTextColor")]
		private static extern int SetTextColor(IntPtr hdc, int color);

		[DllImport("GDI32.DLL", EntryPoint = "SetBkColor")]
		private static extern int SetBkColor(IntPtr hdc, int color);

		#endregion

		#endregion

		#region SetWorldTransform / ModifyWorldTransform

		/// <summary>
		/// Sets a two-dimensional linear transformation between world space and page space for the specified device context (DC).
		/// </summary>
		/// <param name="hdc">
		/// Handle to the DC.
		/// </param>
		/// <param name="xform">
		/// Pointer to an XFORM structure that contains the transformation data. This transformation is used to transform world-space coordinates into page-space coordinates.
		/// </param>
		/// <returns>
		///If the function succeeds, the return value is nonzero.
		///If the function fails, the return value is zero.
		///To get extended error information, call GetLastError.
		/// </returns>
		[DllImport("GDI32.DLL", EntryPoint = "SetWorldTransform")]
		private static extern IntPtr SetWorldTransform(IntPtr hdc, float[] xform);

		/// <summary>
		/// Modifies the current world-space to page-space transformation for the specified device context (DC) using the specified mode.
		/// </summary>
		/// <param name="hdc">
		/// Handle to the DC.
		/// </param>
		/// <param name="xform">
		/// Pointer to an XFORM structure that the function uses to modify the current transformation.
		/// This transformation is used to transform world-space coordinates into page space coordinates.
		/// </param>
		/// <param name="iMode">
		/// Specifies how the function is to modify the current transformation.
		/// </param>
		/// <returns>
		///If the function succeeds, the return value is nonzero.
		///If the function fails, the return value is zero.
		///To get extended error information, call GetLastError.
		/// </returns>
		[DllImport("GDI32.DLL", EntryPoint = "ModifyWorldTransform")]
		private static extern IntPtr ModifyWorldTransform(IntPtr hdc,
			float[] xform, int iMode);

		#endregion

		#region GraphicsMode Read/Write

		/// <summary>
		/// Sets the current graphics mode for the specified device context (DC).
		/// </summary>
		/// <param name="hdc">
		/// Handle to the DC.
		/// </param>
		/// <param name="iMode">
		/// GM_COMPATIBLE
		///The world-to-device transformation for the DC is set to default. This mode is
		///provided for compatibility with 16-bit versions of Microsoft Windows that do
		///not support world-to-device space transformations.
		///GM_ADVANCED
		///World-to-device space transformations are enabled for the DC.
		/// </param>
		/// <returns>
		///If the function succeeds, the return value is the previous graphics mode.
		///If the function fails, the return value is zero.
		/// </returns>
		[DllImport("GDI32.DLL", EntryPoint = "SetGraphicsMode")]
		private static extern IntPtr SetGraphicsMode(IntPtr hdc, int iMode);

		/// <summary>
		/// Retrieves the current graphics mode for the specified device context (DC).
		/// </summary>
		/// <param name="hdc">
		/// Handle to the DC.
		/// </param>
		/// <returns>
		/// If the function succeeds, the return value is the current graphics mode.
		/// If the function fails, the return value is zero.
		/// </returns>
		[DllImport("GDI32.DLL", EntryPoint = "GetGraphicsMode")]
		private static extern int GetGraphicsMode(IntPtr hdc);

		#endregion

		#region ScaleViewportExtEx / ScaleWindowExtEx

		/// <summary>
		/// Modifies the viewport for a device context (DC) using the ratios formed by the specified multiplicands and divisors.
		/// </summary>
		/// <param name="hdc"></param>
		/// <param name="nXnum">Specifies the amount by which to multiply the current horizontal extent.</param>
		/// <param name="nXdenom">Specifies the amount by which to divide the current horizontal extent.</param>
		/// <param name="nYnum">Specifies the amount by which to multiply the current vertical extent.</param>
		/// <param name="nYdenom">Specifies the amount by which to divide the current vertical extent.</param>
		/// <param name="lpZero"></param>
		/// <returns>
		/// If the function succeeds, the return value is nonzero.
		/// If the function fails, the return value is zero.
		/// </returns>
		[DllImport("GDI32.DLL", EntryPoint = "ScaleViewportExtEx")]
		private static extern IntPtr ScaleViewportExtEx(IntPtr hdc, int nXnum,
			int nXdenom, int nYnum, int nYdenom, IntPtr lpZero);

		/// <summary>
		/// Modifies the window for a device context (DC) using the ratios formed by the specified multiplicands and divisors.
		/// </summary>
		/// <param name="hdc"></param>
		/// <param name="nXnum">Specifies the amount by which to multiply the current horizontal extent.</param>
		/// <param name="nXdenom">Specifies the amount by which to divide the current horizontal extent.</param>
		/// <param name="nYnum">Specifies the amount by which to multiply the current vertical extent.</param>
		/// <param name="nYdenom">Specifies the amount by which to divide the current vertical extent.</param>
		/// <param name="lpZero"></param>
		/// <returns>
		/// If the function succeeds, the return value is nonzero.
		/// If the function fails, the return value is zero.
		/// </returns>
		[DllImport("GDI32.DLL", EntryPoint = "ScaleWindowExtEx")]
		private static extern IntPtr ScaleWindowExtEx(IntPtr hdc, int nXnum,
			int nXdenom, int nYnum, int nYdenom, IntPtr lpZero);

		#endregion

		#region Set__ExtEx

		/// <summary>
		/// Sets the horizontal and vertical extents of the viewport for a device context (DC) by using the specified values.
		/// </summary>
		/// <param name="hdc"></param>
		/// <param name="nX">Specifies the horizontal extent, in device units, of the viewport.</param>
		/// <param name="nY">Specifies the vertical extent, in device units, of the viewport.</param>
		/// <param name="lpZero"></param>
		/// <returns>
		/// If the function succeeds, the return value is nonzero.
		/// If the function fails, the return value is zero.
		/// </returns>
		[DllImport("GDI32.DLL", EntryPoint = "SetViewportExtEx")]
		private static extern IntPtr SetViewportExtEx(IntPtr hdc,
			int nX, int nY, IntPtr lpZero);

		/// <summary>
		/// Sets the horizontal and vertical extents of the window for a device context (DC) by using the specified values.
		/// </summary>
		/// <param name="hdc"></param>
		/// <param name="nX">Specifies the horizontal extent, in logical units, of the window.</param>
		/// <param name="nY">Specifies the vertical extent, in logical units, of the window.</param>
		/// <param name="lpZero"></param>
		/// <returns>
		/// If the function succeeds, the return value is nonzero.
		/// If the function fails, the return value is zero.
		/// </returns>
		[DllImport("GDI32.DLL", EntryPoint = "SetWindowExtEx")]
		private static extern IntPtr SetWindowExtEx(IntPtr hdc,
			int nX, int nY, IntPtr lpZero);

		#endregion

		#region Set__OrgEx

		/// <summary>
		/// Specifies which device point maps to the window origin (0,0).
		/// </summary>
		/// <param name="hdc"></param>
		/// <param name="nX">Specifies the new x-coordinate of the viewport origin.</param>
		/// <param name="nY">Specifies the new y-coordinate of the viewport origin.</param>
		/// <param name="lpZero"></param>
		/// <returns>
		/// If the function succeeds, the return value is nonzero.
		/// If the function fails, the return value is zero.
		/// </returns>
		[DllImport("GDI32.DLL", EntryPoint = "SetViewportOrgEx")]
		private static extern IntPtr SetViewportOrgEx(IntPtr hdc,
			int nX, int nY, IntPtr lpZero);

		/// <summary>
		/// Specifies which window point maps to the viewport origin (0,0).
		/// </summary>
		/// <param name="hdc"></param>
		/// <param name="nX">Specifies the new x-coordinate of the window origin.</param>
		/// <param name="nY">Specifies the new y-coordinate of the window origin.</param>
		/// <param name="lpZero"></param>
		/// <returns>
		/// If the function succeeds, the return value is nonzero.
		/// If the function fails, the return value is zero.
		/// </returns>
		[DllImport("GDI32.DLL", EntryPoint = "SetWindowOrgEx")]
		private static extern IntPtr SetWindowOrgEx(IntPtr hdc,
			int nX, int nY, IntPtr lpZero);

		#endregion

		[DllImport("GDI32.DLL", EntryPoint = "SetMapMode")]
		private static extern IntPtr SetMapMode(IntPtr hdc, int nMapMode);

		[DllImport("GDI32.DLL", EntryPoint = "LPtoDP")]
		private static extern IntPtr LPtoDP(IntPtr hdc, ref Point lpPoint, int nCount);
		#endregion

		#region .ctor

		/// <summary>
		/// Constructs a new instance of the <see cref="MetafileConverterBase" /> class.
		/// </summary>
		protected MetafileConverterBase()
		{
			this._callBack = new Graphics.EnumerateMetafileProc(this.MetafileCallback);
			this._clipAllStrings = false;
		}
		#endregion

		#region Conversion methods

		private Metafile ConvertToEmf(Metafile meta)
		{
			// convert metafile to EMF

			if (meta.GetMetafileHeader().Type != MetafileType.Emf)
			{
				// A non-EMF picture is drawn into a new EMF-only metafile of the same size in
				// points, so the callback only ever sees EMF records.
				SizeF ptfSize = GetImageSizeInPoints(meta);
				RectangleF rcf = new RectangleF(PointF.Empty, ptfSize);

				using (ReferenceDC rdc = new ReferenceDC(false))
				{
					Metafile meta0 = new Metafile(rdc.Hdc, rcf,
							  MetafileFrameUnit.Point, EmfType.EmfOnly);

					using (Graphics g = Graphics.FromImage(meta0))
					{
						rcf = new RectangleF(PointF.Empty, meta.Size);
						g.DrawImage(meta, rcf);
					}

					meta = meta0;
				}
			}

			return meta;
		}

		internal static SizeF GetImageSizeInPoints(Image img)
		{
			float dpix = img.HorizontalResolution;
			float dpiy = img.VerticalResolution;

			// A resolution of 0 falls back to 96 dpi. For example, 192 pixels at 96 dpi is 144
			// points.
			if (dpix == 0) dpix = 96;
			if (dpiy == 0) dpiy = 96;

			float dx = (float)Math.Round((double)(img.Width * 72 / dpix), 4);
			float dy = (float)Math.Round((double)(img.Height * 72 / dpiy), 4);

			return new SizeF(dx, dy);
		}

		#endregion

		#region Metafile callback & support

        protected virtual bool CustomCallback(BinaryReader br,
			EmfPlusRecordType recordType, int flags)
		{
			return false;
		}

        private bool MetafileCallback(EmfPlusRecordType recordType, int flags,
			int dataSize, IntPtr data, PlayRecordCallback callbackData)
		{
			BinaryReader br = null;
			byte[] dataBytes = null;

			if (data != IntPtr.Zero)
			{
				dataBytes = new byte[dataSize];
				Marshal.Copy(data, dataBytes, 0, dataSize);
				br = new BinaryReader(new MemoryStream(dataBytes));
			}

			// Derived classes see every record before the built-in handling runs. Its return value
			// is ignored, so a record is still processed here even if the override handles it.
			CustomCallback(br, recordType, flags);

			RectangleF rc;

			switch (recordType)
			{
                case EmfPlusRecordType.EmfGdiComment:
					EmfGdiComment(br);
					break;

                case EmfPlusRecordType.EmfIntersectClipRect:
					_clipRect = ReadRectangle(br);
					break;

                case EmfPlusRecordType.EmfExtSelectClipRgn:
				{
					int combineMode = br.ReadInt32();
					br.ReadInt32();     // ignored

					// A combine mode of 0 removes the clip. Otherwise only the first rectangle of
					// the region is kept, after the four header fields are skipped.
					if (combineMode == 0)
					{
						_clipRect = RectangleF.Empty;
					}
					else
					{
						br.ReadInt32(); // size of header
						br.ReadInt32(); // region type
						br.ReadInt32(); // number of rectangles
						br.ReadInt32(); // size of region data
						_clipRect = ReadRectangle(br);
					}
					break;
				}
                case EmfPlusRecordType.EmfExtTextOutA:
					EmfExtTextOut(br, false);
					break;

                case EmfPlusRecordType.EmfExtTextOutW:
					EmfExtTextOut(br, true);
					break;

                case EmfPlusRecordType.EmfSetStretchBltMode:
					_stretchBltMode = br.ReadInt32();
					break;

                case EmfPlusRecordType.EmfStretchDIBits:
				{
					RectangleF rcClip = ReadDeviceRect(br);
					PointF ptlDest = ReadPoint(br);
					ReadPoint(br);  // ignore source origin
					ReadSize(br);   // ignore source size
					int offBmiSrc = br.ReadInt32();
					int cbBmiSrc = br.ReadInt32();
					int offBitsSrc = br.ReadInt32();
					int cbBitsSrc = br.ReadInt32();
					br.ReadInt32(); // ignore iUsageSrc
					int dwRop = br.ReadInt32();
					SizeF szfDest = ReadSize(br);
					RectangleF rcImage = new RectangleF(ptlDest, szfDest);
					EmfStretchDIBBits(br, data, rcImage, rcClip, dwRop,
						offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc);
					break;
				}
                case EmfPlusRecordType.EmfStretchBlt:
				{
					RectangleF rcClip = ReadDeviceRect(br);
					PointF ptlDest = ReadPoint(br);
					SizeF szlDest = ReadSize(br);
					int dwRop = br.ReadInt32();
					ReadPoint(br);  // ignore source origin
					ReadTransform(br);
					br.ReadInt32(); // ignore background color
					br.ReadInt32(); // ignore usage
					int offBmiSrc = br.ReadInt32();
					int cbBmiSrc = br.ReadInt32();
					int offBitsSrc = br.ReadInt32();
					int cbBitsSrc = br.ReadInt32();
					ReadSize(br);               // ignore size of source DIB
					RectangleF rcImage = new RectangleF(ptlDest, szlDest);

					// A pattern copy with no bitmap paints a rectangle with the current brush.
					// Only plain and OR copies that carry a bitmap are passed on as images; other
					// raster operations are dropped.
					if (dwRop == PATCOPY && cbBmiSrc == 0)
					{
						EmfFillRectangle(rcImage);
					}
					if (dwRop == SRCCOPY || dwRop == SRCPAINT)
					{
						if (offBmiSrc != 0)
						{
							EmfStretchDIBBits(br, data, rcImage, rcClip, dwRop,
								  offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc);
						}
					}
					break;
				}
                case EmfPlusRecordType.EmfBitBlt:
				{
					ReadDeviceRect(br); // ignore clipping rectangle
					PointF ptlDest = ReadPoint(br);
					SizeF szlDest = ReadSize(br);
					int dwRop = br.ReadInt32();
					ReadPoint(br);  // ignore source origin
					ReadTransform(br);
					br.ReadInt32(); // ignore background color
					br.ReadInt32(); // ignore usage
					br.ReadInt32(); // ignore offBmiSrc
					int cbBmiSrc = br.ReadInt32();
					br.ReadInt32(); // ignore offBitsSrc
					br.ReadInt32(); // ignore cbBitsSrc
					RectangleF rcImage = new RectangleF(ptlDest, szlDest);

					if (dwRop == PATCOPY && cbBmiSrc == 0)
					{
						EmfFillRectangle(rcImage);
					}
					break;
				}
                case EmfPlusRecordType.EmfCreateBrushIndirect:
					int handleBrush = br.ReadInt32();
					// Hashtable.Add throws if a handle is reused before its delete record has
					// removed the old entry.
					_gdiHandles.Add(handleBrush, ReadBrush(br));
					break;

                case EmfPlusRecordType.EmfCreatePen:
					int handlePen = br.ReadInt32();
					_gdiHandles.Add(handlePen, ReadPen(br));
					break;

                case EmfPlusRecordType.EmfExtCreatePen:
					int handleExtPen = br.ReadInt32();
					_gdiHandles.Add(handleExtPen, ReadExtPen(br));
					break;

                case EmfPlusRecordType.EmfExtCreateFontIndirect:
					int iHandleFont = br.ReadInt32();
					_gdiHandles.Add(iHandleFont, ReadFont(br));
					break;

                case EmfPlusRecordType.EmfCreateMonoBrush:
                case EmfPlusRecordType.EmfCreateDibPatternBrushPt:
					int handleDIBPtn = br.ReadInt32();
					// Pattern and mono brushes are not decoded. The handle is mapped to the brush
					// that is current now, so a later select still finds an object.
					_gdiHandles.Add(handleDIBPtn, _brush);  // fake it
					break;

                case EmfPlusRecordType.EmfSelectObject:
					int iHandle = br.ReadInt32();
					// A handle with the high bit set names a stock object; any other handle is
					// looked up in the table filled by the create records. A handle that is not
					// found gives null and leaves the current objects unchanged.
					object o = (iHandle & 0x80000000) == 0 ?
					  _gdiHandles[iHandle] : GetStockObject(iHandle);

					if (o is MetaFont) _font = (MetaFont)o;
					if (o is Brush) _brush = (Brush)o;
					if (o is Pen) _pen = (Pen)o;
					break;

                case EmfPlusRecordType.EmfDeleteObject:
					int handle = br.ReadInt32();
					_gdiHandles.Remove(handle);
					break;

                case EmfPlusRecordType.EmfSetTextColor:
					_textBrush = new SolidBrush(
						  ColorTranslator.FromWin32(br.ReadInt32()));
					break;

                case EmfPlusRecordType.EmfSetBkColor:
					_bkBrush = new SolidBrush(
						  ColorTranslator.FromWin32(br.ReadInt32()));
					break;

                case EmfPlusRecordType.EmfSetTextAlign:
					_textAlign = br.ReadInt32();
					break;

                case EmfPlusRecordType.EmfMoveToEx:
					_currPoint = ReadPoint(br);
					break;

                case EmfPlusRecordType.EmfLineTo:
				{
					PointF ptlLine = ReadPoint(br);
					EmfDrawLine(_currPoint, ptlLine);
					_currPoint = ptlLine;
					break;
				}
                case EmfPlusRecordType.EmfRectangle:
					rc = ReadRectangle(br);
					EmfDrawRectangle(rc);
					break;

                case EmfPlusRecordType.EmfEllipse:
					rc = ReadRectangle(br);
					EmfDrawEllipse(rc);
					break;

                case EmfPlusRecordType.EmfRoundRect:
				{
					rc = ReadRectangle(br);
					SizeF corner = ReadSize(br);
					// The record stores the full corner width and height; halving them gives the
					// radius-style size passed to the drawing call.
					corner.Width /= 2;
					corner.Height /= 2;
					EmfDrawRoundRectangle(rc, corner);
					break;
				}
                case EmfPlusRecordType.EmfPie:
					EmfPieArc(br, true, true);
					break;

                case EmfPlusRecordType.EmfChord:
					EmfPieArc(br, false, true);
					break;

                case EmfPlusRecordType.EmfRoundArc:
                case EmfPlusRecordType.EmfArcTo:
					EmfPieArc(br, false, false);
					break;

                case EmfPlusRecordType.EmfSetArcDirection:
                    _clockWiseArcs = (br.ReadInt32() == AD_CLOCKWISE);
					break;

                case EmfPlusRecordType.EmfBeginPath:
                case EmfPlusRecordType.EmfEndPath:
                case EmfPlusRecordType.EmfCloseFigure:
                case EmfPlusRecordType.EmfFillPath:
                case EmfPlusRecordType.EmfStrokeAndFillPath:
                case EmfPlusRecordType.EmfStrokePath:
                case EmfPlusRecordType.EmfAbortPath:
					EmfPathCommand(recordType);
					break;

                case EmfPlusRecordType.EmfPolygon:
					EmfPolygon(br, false, true, false);
					break;

                case EmfPlusRecordType.EmfPolyline:
					EmfPolygon(br, false, false, false);
					break;

                case EmfPlusRecordType.EmfPolyLineTo:
					EmfPolygon(br, false, false, true);
					break;

                case EmfPlusRecordType.EmfPolygon16:
					EmfPolygon(br, true, true, false);
					break;

                case EmfPlusRecordType.EmfPolyline16:
					EmfPolygon(br, true, false, false);
					break;

                case EmfPlusRecordType.EmfPolylineTo16:
					EmfPolygon(br, true, false, true);
					break;

                case EmfPlusRecordType.EmfPolyPolygon:
					EmfPolyPolygon(br, false, true);
					break;

                case EmfPlusRecordType.EmfPolyPolyline:
					EmfPolyPolygon(br, false, false);
					break;

                case EmfPlusRecordType.EmfPolyPolygon16:
					EmfPolyPolygon(br, true, true);
					break;

                case EmfPlusRecordType.EmfPolyPolyline16:
					EmfPolyPolygon(br, true, false);
					break;

                case EmfPlusRecordType.EmfPolyBezier:
					EmfPolyBezier(br, false, false);
					break;

                case EmfPlusRecordType.EmfPolyBezierTo:
					EmfPolyBezier(br, false, true);
					break;

                case EmfPlusRecordType.EmfPolyBezier16:
					EmfPolyBezier(br, true, false);
					break;

                case EmfPlusRecordType.EmfPolyBezierTo16:
					EmfPolyBezier(br, true, true);
					break;

                case EmfPlusRecordType.EmfSetPolyFillMode:
					// A value of 1 means alternate; every other value, including invalid ones, is
					// treated as winding.
					FillMode mode = (br.ReadInt32() == 1) ?
                          FillMode.Alternate : FillMode.Winding;
					EmfSetFillMode(mode);
					break;

                case EmfPlusRecordType.EmfSaveDC:
                case EmfPlusRecordType.EmfRestoreDC:
					EmfPlusSaveRestoreDC(recordType, br);
					// Any save or restore drops the current clip, because the clip is tracked only
					// as one rectangle and not as part of the saved state.
					_clipRect = RectangleF.Empty;   // reset clipping
					break;

                case EmfPlusRecordType.EmfSetWorldTransform:
                case EmfPlusRecordType.EmfModifyWorldTransform:
					EmfPlusWorldTransform(recordType, br);
					break;

                case EmfPlusRecordType.EmfSetWindowExtEx:
                case EmfPlusRecordType.EmfSetWindowOrgEx:
                case EmfPlusRecordType.EmfSetViewportExtEx:
                case EmfPlusRecordType.EmfSetViewportOrgEx:
                case EmfPlusRecordType.EmfScaleViewportExtEx:
                case EmfPlusRecordType.EmfScaleWindowExtEx:
					EmfPlusSetWindowViewPort(recordType, br);
					break;

                case EmfPlusRecordType.EmfSetMapMode:
					EmfSetMapMode(br);
					break;
			}

			// Text output checks this to see whether the record just before was an intersect clip.
			_previousRecord = recordType;
			return true;
		}

		private void EmfGdiComment(BinaryReader br)
		{
			int size = br.ReadInt32();

			if (size < 20) return;

			uint identifier = br.ReadUInt32();

			// Only comments with this identifier and at least 20 bytes are decoded; all other
			// comments are skipped.
			if (identifier != 0x88880001) return;

			RectangleF rc = ReadRectangle(br);
			int consumed = br.ReadInt32();

			// The count is doubled to get bytes of UTF-16 text and is limited to the bytes left,
			// so a count that is too large cannot read past the record.
			byte[] comment = br.ReadBytes(ClampToRemaining(br, 2L * consumed));

			string sComment = Encoding.Unicode.GetString(comment);

			EmfGdiComment(rc, sComment);
		}

		private void EmfExtTextOut(BinaryReader br, bool unicode)
		{
			RectangleF rc = ReadDeviceRect(br);             // bounding rectangle
			br.ReadInt32();                                 // iGraphicsMode
			br.ReadSingle();                                // exScale
			br.ReadSingle();                                // eyScale
			PointF pt = ReadPoint(br);                      // x and y of string

			int cch = br.ReadInt32();                       // string length
			int offString = br.ReadInt32();                 // string offset
			int fOptions = br.ReadInt32();                  // options
			RectangleF rcl = ReadRectangle(br);             // clipping and/or opaquing
			int offDx = br.ReadInt32();                     // offset to the inter-character spacing array

			if ((_textAlign & TA_UPDATECP) == TA_UPDATECP)
			{
				pt = _currPoint;
			}

			int[] lpdx = null;

			// Read the spacing array only when its offset lies past the header and all cch entries
			// fit in the data; otherwise lpdx stays null. The 4L keeps the size check from
			// overflowing for large counts.
			if (cch >= 0 && offDx > 8 && ((offDx - 8 + 4L * cch) <= br.BaseStream.Length))
			{
				lpdx = new int[cch];

				// Record offsets count from the start of the record, but this stream starts after
				// the 8-byte type and size header, so 8 is subtracted from each offset.
				br.BaseStream.Position = offDx - 8;

				for (int i = 0; i < cch; i++)
				{
					lpdx[i] = br.ReadInt32();
				}
			}

			if ((fOptions & ETO_OPAQUE) != 0)   // draw background
			{
				// The opaque background is filled through EmfFillRectangle, which draws with
				// _brush, so the background brush is swapped in and the current brush is put back
				// afterwards.
				Brush b = _brush;
				_brush = _bkBrush;
				EmfFillRectangle(rcl);
				_brush = b;
			}

			// This check comes after the opaque fill because an empty string can still paint its
			// background rectangle.
			if (cch == 0) return;

			if ((fOptions & ETO_CLIPPED) != ETO_CLIPPED)    // clip string
			{
				// Strings are clipped here only when every string must be clipped or when the
				// record just before set an intersect clip. In that case the saved clip rectangle
				// replaces rcl.
				if (_clipAllStrings ||
					_previousRecord == EmfPlusRecordType.EmfIntersectClipRect)
				{
					// When no options are set, rcl has no meaning of its own, so the bounding
					// rectangle is used as the clip.
					if (fOptions == 0) rcl = rc;
					if (_previousRecord == EmfPlusRecordType.EmfIntersectClipRect) rcl = _clipRect;

					fOptions |= ETO_CLIPPED;
				}
			}
			else    // was explicitly set, use it
			{
				// An explicit clip that lies fully inside the bounding rectangle is widened to the
				// bounding rectangle.
				if (rc.Contains(rcl)) rcl = rc;
			}

			// offString is also taken from the record start, so it needs the same 8-byte
			// adjustment as offDx.
			br.BaseStream.Position = offString - 8;

			string text = string.Empty;

			if (unicode)
			{
				byte[] textBytes = br.ReadBytes(ClampToRemaining(br, 2L * cch));

				for (int i = 1; i < textBytes.Length; i += 2)
				{
					// A high byte of 0xF0 marks a UTF-16 code unit in the U+F000 block,
					// often used by symbol fonts; the high byte is zeroed so it decodes as the
					// plain character (0xF041 becomes 0x0041).
					if (textBytes[i] == 0xf0)
					{
						textBytes[i] = 0x0;
					}
				}
				text = Encoding.Unicode.GetString(textBytes);
			}
			else
			{
				byte[] textBytes = br.ReadBytes(ClampToRemaining(br, cch));
				text = Encoding.Default.GetString(textBytes);
			}

			// Strings made only of whitespace are always skipped, because MetaFont fails on them.
			if (text.Trim().Length == 0) return;    // 常に空白文字列は処理対象から外す（MetaFontにエラーが起こるため）
			if (_font == null) return;

			EmfExtTextOut(pt, rc, rcl, text, fOptions, lpdx);
		}

		private void EmfPieArc(BinaryReader br, bool pie, bool fill)
		{
			RectangleF rc = ReadRectangle(br);
			PointF ptlStart = ReadPoint(br);
			PointF ptlEnd = ReadPoint(br);

			EmfPieArc(rc, ptlStart, ptlEnd, pie, fill);
		}

		private void EmfPolygon(BinaryReader br, bool shortPoints,
			bool close, bool useCurrent)
		{
			ReadRectangle(br);
			int nPoints = br.ReadInt32();
			// Checking before the array is allocated means a negative or oversized count throws
			// EndOfStreamException instead of allocating a large array.
			CheckCount(br, nPoints, shortPoints ? 4 : 8);

			if (useCurrent)
			{
				// The To variants start at the current point, which takes slot 0; the last point
				// becomes the new current point.
				nPoints++;
			}

			PointF[] points = new PointF[nPoints];

			int offset = 0;

			if (useCurrent)
			{
				points[offset++] = _currPoint;
			}

			for (int i = offset; i < nPoints; i++)
			{
				points[i] = shortPoints ? ReadPointShort(br) : ReadPoint(br);
			}

			EmfPolygon(points, close);

			if (useCurrent)
			{
				_currPoint = points[nPoints - 1];
			}
		}

		private void EmfPolyPolygon(BinaryReader br, bool shortPoints, bool close)
		{
			ReadRectangle(br);
			int nPolys = br.ReadInt32();
			br.ReadInt32();         // total number of points
			CheckCount(br, nPolys, 4);

			PointF[][] polys = new PointF[nPolys][];
			int[] counts = new int[nPolys];
			long totalPoints = 0;

			for (int i = 0; i < nPolys; i++)
			{
				counts[i] = br.ReadInt32();
				// Each count must be non-negative. Their total is kept as a long so that the
				// combined size check below cannot overflow an int.
				if (counts[i] < 0) throw new EndOfStreamException();
				totalPoints += counts[i];
			}

			CheckCount(br, totalPoints, shortPoints ? 4 : 8);

			for (int i = 0; i < nPolys; i++)
			{
				polys[i] = new PointF[counts[i]];
			}

			for (int i = 0; i < nPolys; i++)
			{
				for (int j = 0; j < polys[i].Length; j++)
				{
					polys[i][j] = shortPoints ? ReadPointShort(br) : ReadPoint(br);
				}
			}

			EmfPolyPolygon(polys, close);
		}

		private void EmfPolyBezier(BinaryReader br, bool shortPoints, bool useCurrent)
		{
			ReadRectangle(br);
			int nPoints = br.ReadInt32();
			CheckCount(br, nPoints, shortPoints ? 4 : 8);

			if (useCurrent)
			{
				nPoints++;
			}

			PointF[] points = new PointF[nPoints];

			int offset = 0;

			if (useCurrent)
			{
				points[offset++] = _currPoint;
			}

			for (int i = offset; i < points.Length; i++)
			{
				points[i] = shortPoints ? ReadPointShort(br) : ReadPoint(br);
			}

			EmfPolyBezier(points);

			if (useCurrent)
			{
				_currPoint = points[points.Length - 1];
			}
		}
		#endregion

		#region Utility methods

		private static void CheckCount(BinaryReader br, long count, int itemSize)
		{
			long remaining = br.BaseStream.Length - br.BaseStream.Position;
			// Dividing the bytes left by the item size avoids overflow in count * itemSize. For
			// example, 100 bytes left with 8-byte points allows at most 12 points.
			if (count < 0 || count > remaining / itemSize)
			{
				throw new EndOfStreamException();
			}
		}

		private static int ClampToRemaining(BinaryReader br, long count)
		{
			long remaining = Math.Max(0L, br.BaseStream.Length - br.BaseStream.Position);
			// The result is between zero and the bytes left, so the cast to int is in range and
			// ReadBytes never gets a negative count.
			return (int)Math.Max(0L, Math.Min(count, remaining));
		}

		internal RectangleF ReadDeviceRect(BinaryReader br)
		{
			// The value is already in device pixels, so it is scaled to points and then by the
			// renderer factor. For example, 96 pixels at 96 dpi is 72 points before the factor.
			float x1 = br.ReadInt32() * 72.0F / _dpi.X * XFactor;
			float y1 = br.ReadInt32() * 72.0F / _dpi.Y * YFactor;
			float x2 = br.ReadInt32() * 72.0F / _dpi.X * XFactor;
			float y2 = br.ReadInt32() * 72.0F / _dpi.Y * YFactor;
			// The +1 makes the device rectangle include its right and bottom edges.
			return new RectangleF(x1, y1, x2 - x1 + 1, y2 - y1 + 1);
		}

		internal RectangleF ReadRectangle(BinaryReader br)
		{
			PointF pt1 = ReadPoint(br);
			PointF pt2 = ReadPoint(br);
			return new RectangleF(pt1.X, pt1.Y, pt2.X - pt1.X, pt2.Y - pt1.Y);
		}

		internal PointF ReadPoint(BinaryReader br)
		{
			Point pt = Point.Empty;
			pt.X = br.ReadInt32();
			pt.Y = br.ReadInt32();

			return ConvertPoint(pt);
		}

		internal PointF ReadPointShort(BinaryReader br)
		{
			Point pt = Point.Empty;
			pt.X = br.ReadInt16();
			pt.Y = br.ReadInt16();

			return ConvertPoint(pt);
		}

		internal SizeF ReadSize(BinaryReader br)
		{
			// The size is measured from the converted origin so that window and viewport origins
			// cancel out and only the scale remains.
			PointF pt1 = ConvertPoint(PointF.Empty);
			PointF pt2 = ReadPoint(br);
			return new SizeF(pt2.X - pt1.X, pt2.Y - pt1.Y);
		}

		private Brush ReadBrush(BinaryReader br)
		{
			int style = br.ReadInt32();
			int color = br.ReadInt32();
			br.ReadInt32(); //ignore hatch or unused

            Color c = style == BS_NULL ? Color.Transparent : ColorTranslator.FromWin32(color);

			return new SolidBrush(c);
		}

		private Pen ReadPen(BinaryReader br)
		{
			int style = br.ReadInt32();
			SizeF szf = ReadSize(br);
			int color = br.ReadInt32();

			return CreatePen(color, szf.Width, style);
		}

		protected Pen ReadExtPen(BinaryReader br)
		{
			br.ReadInt32();     // skip offset to bitmap info
			br.ReadInt32();     // skip size of bitmap info
			br.ReadInt32();     // skip offset to bitmap bits
			br.ReadInt32();     // skip size of bitmap bits
			int style = br.ReadInt32();
			int brushWidth = br.ReadInt32();
			br.ReadInt32();     // skip brush style
			int color = br.ReadInt32();
			br.ReadInt32();     // skip brush hatch
			br.ReadInt32();     // number of style array entries (0 = not styled)

			// The width goes through ConvertSize, which takes the vertical distance, so the pen
			// width follows the Y scale.
			return CreatePen(color, ConvertSize(brushWidth), style);
		}

		protected Pen CreatePen(int color, float width, int style)
		{
            Color col = (style & PS_STYLE_MASK) == PS_NULL ?
                Color.Transparent : ColorTranslator.FromWin32(color);
			Pen p = new Pen(col, width);

			// PS_NULL sets the colour to transparent rather than setting a dash style; solid and
			// unknown styles keep the default solid line.
			switch (style & PS_STYLE_MASK)
			{
				case PS_DASH:
					p.DashStyle = DashStyle.Dash;
					break;

				case PS_DOT:
					p.DashStyle = DashStyle.Dot;
					break;

				case PS_DASHDOT:
					p.DashStyle = DashStyle.DashDot;
					break;

				case PS_DASHDOTDOT:
					p.DashStyle = DashStyle.DashDotDot;
					break;
			}

			return p;
		}

		protected MetaFont ReadFont(BinaryReader br)
		{
			return new MetaFont(this, br);
		}

		protected float[] ReadTransform(BinaryReader br)
		{
			float[] xform = new float[6];

			for (int i = 0; i < xform.Length; i++)
			{
				xform[i] = br.ReadSingle();
			}

			return xform;
		}

		// based on GDI object handle defs
		private object GetStockObject(int handle)
		{
			// The stock table is static, built once and shared by all instances. The keys are the
			// stock indices with the high bit cleared.
			if (_sysObjects == null)
			{
				Font fixedSys = new Font(FontFamily.GenericMonospace, 12);      // OEM
				Font defaultSys = new Font(FontFamily.GenericSansSerif, 12);    // ANSI, SYSTEM, DEVICE (1/3/20)

				// They are the same when returned by GetStockObject()
				// but will display differently on an actual DC          

				// NOTE: n equals x if handle = x | 0x80000000
				_sysObjects = new Hashtable();
				_sysObjects.Add(0,      Brushes.White);
				_sysObjects.Add(1,      Brushes.LightGray);
				_sysObjects.Add(2,      Brushes.Gray);
				_sysObjects.Add(3,      Brushes.DarkGray);
				_sysObjects.Add(4,      Brushes.Black);
				_sysObjects.Add(5,      Brushes.Transparent);

				_sysObjects.Add(6,      Pens.White);
				_sysObjects.Add(7,      Pens.Black);
				_sysObjects.Add(8,      Pens.Transparent);

				_sysObjects.Add(10,      fixedSys);
				_sysObjects.Add(11,      fixedSys);

				_sysObjects.Add(12,      defaultSys);
				_sysObjects.Add(13,      defaultSys);
				_sysObjects.Add(14,      defaultSys);
				_sysObjects.Add(15,      defaultSys);

				_sysObjects.Add(16,      fixedSys);
				_sysObjects.Add(17,      defaultSys);
				_sysObjects.Add(18,      Brushes.White);    // DC
				_sysObjects.Add(19,      Pens.White);       // DC
			}

			if ((handle & 0x80000000) != 0)
			{
				// Clearing the high bit turns 0x80000004 into 4, the black brush. Indices that are
				// not in the table give null.
				handle &= int.MaxValue;
				return _sysObjects[handle];
			}

			return null;
		}

		/// SaveDC / RestoreDC 
		/// if you need to save XForm implements them by yourself
		///
		private void EmfPlusSaveRestoreDC(EmfPlusRecordType recordType, BinaryReader br)
		{
			IntPtr hdc = _hdcXform;

			switch (recordType)
			{
                case EmfPlusRecordType.EmfSaveDC:
					// Save current attributes. These changes to the device context
					// appear to be needed on Windows 98

					SetTextAlign(hdc, _textAlign);
					// Text alignment and colours are written into the DC before SaveDC so that
					// RestoreDC can bring them back.
					SetTextColor(hdc, ColorTranslator.ToWin32(_textBrush.Color));
					SetBkColor(hdc, ColorTranslator.ToWin32(_bkBrush.Color));

					SaveDC(hdc);
					break;

                case EmfPlusRecordType.EmfRestoreDC:
					// After a restore, the text state is read back from the DC and the manual
					// transform is cleared, so that nested saves restore the right values.
					RestoreDC(hdc, br.ReadInt32());

					// Restore current attributes. These changes to the device context
					// appear to be needed on Windows 98
					_textAlign = GetTextAlign(hdc);
					_textBrush = new SolidBrush(
						ColorTranslator.FromWin32(GetTextColor(hdc)));
					_bkBrush = new SolidBrush(
						ColorTranslator.FromWin32(GetBkColor(hdc)));
					_clipRect = RectangleF.Empty;
					_xform9x = null;
					break;
			}
		}

		private void EmfPlusWorldTransform(EmfPlusRecordType recordType, BinaryReader br)
		{
			IntPtr hdc = _hdcXform;
			float[] xform = ReadTransform(br);

			switch (recordType)
			{
                case EmfPlusRecordType.EmfSetWorldTransform:
					SetWorldTransform(hdc, xform);
					break;

                case EmfPlusRecordType.EmfModifyWorldTransform:
					ModifyWorldTransform(hdc, xform, br.ReadInt32());
					break;
			}

            // When the DC does not use advanced graphics mode, the transform is kept here and
            // applied by hand in ConvertPoint instead of by the DC.
            if (GetGraphicsMode(_hdcXform) != GM_ADVANCED)
			{
				_xform9x = xform;
			}
		}

		private void EmfPlusSetWindowViewPort(EmfPlusRecordType recordType, BinaryReader br)
		{
			IntPtr hdc = _hdcXform;

			switch (recordType)
			{
                case EmfPlusRecordType.EmfScaleWindowExtEx:
                case EmfPlusRecordType.EmfScaleViewportExtEx:
					int xNum = br.ReadInt32();
					int xDenom = br.ReadInt32();
					int yNum = br.ReadInt32();
					int yDenom = br.ReadInt32();

                    if (recordType == EmfPlusRecordType.EmfScaleViewportExtEx)
					{
						ScaleViewportExtEx(hdc, xNum, xDenom, yNum, yDenom, IntPtr.Zero);
					}
					else
					{
						ScaleWindowExtEx(hdc, xNum, xDenom, yNum, yDenom, IntPtr.Zero);
					}
					break;

                case EmfPlusRecordType.EmfSetViewportExtEx:
                case EmfPlusRecordType.EmfSetWindowExtEx:
					int x = br.ReadInt32();
					int y = br.ReadInt32();

                    if (recordType == EmfPlusRecordType.EmfSetViewportExtEx)
					{
						SetViewportExtEx(hdc, x, y, IntPtr.Zero);
					}
					else
					{
						SetWindowExtEx(hdc, x, y, IntPtr.Zero);
					}
					break;

                case EmfPlusRecordType.EmfSetViewportOrgEx:
                case EmfPlusRecordType.EmfSetWindowOrgEx:
					int xOrg = br.ReadInt32();
					int yOrg = br.ReadInt32();

                    if (recordType == EmfPlusRecordType.EmfSetViewportOrgEx)
					{
						SetViewportOrgEx(hdc, xOrg, yOrg, IntPtr.Zero);
					}
					else
					{
						SetWindowOrgEx(hdc, xOrg, yOrg, IntPtr.Zero);
					}
					break;
			}
		}

		private void EmfSetMapMode(BinaryReader br)
		{
			SetMapMode(_hdcXform, br.ReadInt32());
		}
		#endregion

		#region Unit conversion

		internal PointF ConvertPoint(PointF ptf)
		{
			// LPtoDP works on whole numbers, so fractional logical coordinates are truncated
			// before mapping.
			Point pt = Point.Truncate(ptf);
			LPtoDP(_hdcXform, ref pt, 1);

			ptf.X = pt.X;
			ptf.Y = pt.Y;

			if (_xform9x != null)
			{
				float x = ptf.X;
				// This is the XFORM affine map: x' = x*eM11 + y*eM21 + eDx and y' = x*eM12 +
				// y*eM22 + eDy.
				ptf.X = x * _xform9x[0] + ptf.Y * _xform9x[2] + _xform9x[4];
				ptf.Y = x * _xform9x[1] + ptf.Y * _xform9x[3] + _xform9x[5];
			}

			// at this point, units are in device pixels
			ptf.X = ptf.X * 72.0F / _dpi.X * XFactor;
			// The result is in device pixels, so it is converted to points at 72 per inch and then
			// scaled by the renderer factor.
			ptf.Y = ptf.Y * 72.0F / _dpi.Y * YFactor;

			return ptf;
		}

		internal SizeF ConvertSize(SizeF szf)
		{
			PointF ptf1 = ConvertPoint(PointF.Empty);
			PointF ptf2 = ConvertPoint(new PointF(szf.Width, szf.Height));

			// note these are margins since they can vary for Point-directed rect
			return new SizeF(Math.Abs(ptf2.X - ptf1.X), Math.Abs(ptf2.Y - ptf1.Y));
		}

		internal float ConvertSize(float size)
		{
			PointF ptf1 = ConvertPoint(PointF.Empty);

			// note these are margins since they can vary for Point-directed rect
			return (float)Math.Abs(ConvertPoint(new PointF(size, size)).Y - ptf1.Y);
		}
		#endregion

		#region For get HFONT (MetaFont)...
		/// <summary>
		/// Font read from a metafile font record, with its rotation angle.
		/// </summary>
		internal class MetaFont
		{
			private Font _font = null;
			private float _angle = 0f;

			internal MetaFont(MetafileConverterBase mf, BinaryReader br)
			{
				LOGFONT lf = new LOGFONT();
				lf.lfHeight = br.ReadInt32();
				lf.lfWidth = br.ReadInt32();
				lf.lfEscapement = br.ReadInt32();
				lf.lfOrientation = br.ReadInt32();
				lf.lfWeight = br.ReadInt32();
				lf.lfItalic = br.ReadByte();
				lf.lfUnderline = br.ReadByte();
				lf.lfStrikeOut = br.ReadByte();
				lf.lfCharSet = br.ReadByte();
				lf.lfOutPrecision = br.ReadByte();
				lf.lfClipPrecision = br.ReadByte();
				lf.lfQuality = br.ReadByte();
				lf.lfPitchAndFamily = br.ReadByte();
				// The face name is a fixed block of 32 UTF-16 characters, which is 64 bytes,
				// including NUL padding.
				byte[] bytes = br.ReadBytes(LOGFONT.LF_FACESIZE * 2);
				lf.lfFaceName = Encoding.Unicode.GetString(bytes, 0, bytes.Length);

				try
				{
					// The font is built from the LOGFONT using this DC's mapping, and its size is
					// converted to output units. The face name then has trailing NUL padding and
					// spaces trimmed.
					using (Font font = Font.FromLogFont(lf, mf._hdcXform))
					{
						float size = mf.ConvertSize(font.Size);

						// Trim trailing nulls and spaces from the face name.
						_font = new Font(lf.lfFaceName.TrimEnd('\0', ' '), size, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
					}
				}
				// catch External Exception
				// (for strange-named fonts)
				catch
				{
					// If building the font from the LOGFONT fails, the font is built directly from
					// the absolute cell height and the style flags, with a minimum size of 0.5
					// points.
					float height = mf.ConvertSize((float)Math.Abs(lf.lfHeight));

					// enough to 0.5pt
					if (height <= 0.5F) height = 0.5F;

					FontStyle style = FontStyle.Regular;
					if (lf.lfWeight >= FW_BOLD)
						style |= FontStyle.Bold;

					if (lf.lfItalic != 0)
						style |= FontStyle.Italic;

					if (lf.lfUnderline != 0)
						style |= FontStyle.Underline;

					if (lf.lfStrikeOut != 0)
						style |= FontStyle.Strikeout;

					_font = new Font(lf.lfFaceName, height, style);
				}

				// Process for angeled-font
				{
					{
						if (lf.lfEscapement != 0)
						{

							// Right Hand
							PointF p0 = mf.ConvertPoint(PointF.Empty);
							PointF p1 = mf.ConvertPoint(new PointF(0, 100));

							// Flip the escapement when a point 100 units lower in logical space
							// maps higher on the device, so the stored angle matches the direction
							// the page is drawn in.
							if (p1.Y < p0.Y)	// Left Hand
							{
								lf.lfEscapement = -lf.lfEscapement;
							}
						}

						// lfEscapement is in tenths of a degree and the division is by an int, so
						// 455 gives 45, not 45.5, before it is stored as a float.
						_angle = lf.lfEscapement / 10;
					}
				}
			}

			internal Font Font
			{
				get { return this._font; }
			}

			internal float FontAngle
			{
				get { return this._angle; }
			}

			/// <summary>
			/// The conversion reads mf.Font directly, so a null MetaFont throws here.
			/// </summary>
			public static implicit operator Font(MetaFont mf)
			{
				return mf.Font;
			}
		}

		[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		internal class LOGFONT
		{
			internal const int LF_FACESIZE = 32;

			internal int         lfHeight;
			internal int         lfWidth;
			internal int         lfEscapement;
			internal int         lfOrientation;
			internal int         lfWeight;
			internal byte        lfItalic;
			internal byte        lfUnderline;
			internal byte        lfStrikeOut;
			internal byte        lfCharSet;
			internal byte        lfOutPrecision;
			internal byte        lfClipPrecision;
			internal byte        lfQuality;
			internal byte        lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = LF_FACESIZE)]
			internal string lfFaceName;
		}
		#endregion

	}
}
