/*
 * Plays back EMF records through GDI+ metafile enumeration, decoding each record's bytes and
 * turning them into calls on abstract drawing methods that a subclass implements. The enumeration
 * callback copies each record into a BinaryReader, lets a subclass see it, and then dispatches on
 * the record type. Create records fill an index table, select records set the current pen, brush
 * and font, and state records update text colors, alignment, the clip rectangle and the current
 * point. Mapping, transform and save/restore records are replayed onto a native device context,
 * and TransformPoint reads coordinates back through it, applies an optional managed world matrix,
 * and converts pixels to points at the player's resolution and scale. A non-EMF metafile can be
 * redrawn into an EMF-only one, and the nested FontObject turns a logical-font record into a GDI+
 * font plus an escapement angle.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Metafile.Util
{
	internal abstract partial class MetafilePlayer
	{
		#region constants
		protected const int StrokeFlag2 = 2;
		protected const int StrokeFlag4 = 4;
		protected const int JoinBevelFlag = 8192;
		protected const int PenFlag16 = 16;
		protected const int CapFlag128 = 128;
		protected const int JoinFlag1024 = 1024;
		protected const int JoinFlag2048 = 2048;
		protected const int JoinRoundFlag = 4096;
		protected const int BrushFlag1 = 1;
		protected const int BrushFlag2 = 2;
		protected const int NoneFlag = 0;
		protected const int NoneFillFlag = 0;
		protected const int FillFlag1 = 1;
		protected const int ValueTwo = 2;
		protected const int ValueSix = 6;
		protected const int ValueEight = 8;
		protected const int ValueTwentyFour = 24;
		protected const int ValueZero = 0;
		protected const int ValueOne = 1;
		protected const int ValueTwoB = 2;
		protected const int ValueThree = 3;
		protected const int ValueFour = 4;
		protected const int ValueFive = 5;
		/// <summary>
		/// Keeps the low four bits of a pen style; ReadPen and CreatePen use it to pick the line
		/// style, e.g. a style of 0x1102 masks to 2.
		/// </summary>
		protected const int MaskLow4 = 15;
		protected const int ValueOneB = 1;
		protected const int ValueZeroB = 0;
		protected const int CapSquareFlag = 256;
		protected const int CapRoundFlag = 512;
		/// <summary>
		/// CapMask and JoinMask pick the end-cap and join fields of a pen style in CreatePen; 3840
		/// is 0xF00 and 61440 is 0xF000.
		/// </summary>
		protected const int CapMask = 3840;
		protected const int JoinMiterValue = 0;
		protected const int JoinRoundValue = 4096;
		protected const int JoinBevelValue = 8192;
		protected const int JoinMask = 61440;
		protected const int NoneValue = 0;
		protected const int ValueExt65536 = 65536;
		protected const int ColorMask = 983040;
		/// <summary>
		/// Weights at or above this make the fallback font in FontObject bold.
		/// </summary>
		protected const int BoldWeight = 700;
		protected const int ValueOneC = 1;
		protected const int ValueTwoC = 2;
		protected const int ValueOneD = 1;
		protected const int ValueTwoD = 2;
		protected const int ValueOneE = 1;
		protected const int ValueTwoE = 2;
		#endregion

		#region raster operations
		/// <summary>
		/// ColorValue1, ColorValue2 and ColorValue10 are compared with the raster-operation field
		/// of StretchBlt and BitBlt records in RecordDelegate.
		/// </summary>
		protected const int ColorValue1 = 13369376;
		protected const int ColorValue2 = 15597702;
		protected const int ColorValue3 = 8913094;
		protected const int ColorValue4 = 6684742;
		protected const int ColorValue5 = 4457256;
		protected const int ColorValue6 = 3342344;
		protected const int ColorValue7 = 1114278;
		protected const int ColorValue8 = 12583114;
		protected const int ColorValue9 = 12255782;
		protected const int ColorValue10 = 15728673;
		protected const int ColorValue11 = 16452105;
		protected const int ColorValue12 = 5898313;
		protected const int ColorValue13 = 5570569;
		protected const int ColorValue14 = 66;
		protected const int ColorValue15 = 16711778;
		#endregion

		/// <summary>
		/// Maps the object indices named in create, select and delete records to the Brush, Pen or
		/// FontObject built from the record; stock objects are looked up separately.
		/// </summary>
		private Hashtable objectTable;
		/// <summary>
		/// Clip rectangles pushed by EmfSaveDC and popped by EmfRestoreDC, created on the first
		/// save.
		/// </summary>
		private Stack clipStack;
		/// <summary>
		/// Device resolution in pixels per inch on each axis; every pixel-to-point conversion
		/// divides by it, so a zero component gives infinite float coordinates.
		/// </summary>
		protected PointF Resolution;
		protected System.Drawing.Imaging.Metafile metafile;
		protected bool clipEnabled;
		/// <summary>
		/// Six XFORM values kept only when the native DC does not apply the world transform itself;
		/// null makes TransformPoint skip the matrix step.
		/// </summary>
		protected float[] worldTransform;
		/// <summary>
		/// The enumeration callback, built once in the constructor and held here for the player's
		/// lifetime.
		/// </summary>
		private Graphics.EnumerateMetafileProc proc;
		/// <summary>
		/// Type of the most recently processed record, set after every record whether the switch
		/// handled it or not, and visible to subclasses.
		/// </summary>
		protected EmfPlusRecordType lastRecordType;
		/// <summary>
		/// Current clip rectangle in points; RectangleF.Empty stands for no clipping.
		/// </summary>
		protected RectangleF clipBounds;
		protected DeviceContext deviceContext;
		/// <summary>
		/// Objects chosen by EmfSelectObject; a select record replaces only the one matching the
		/// selected object's kind and leaves the others as they were.
		/// </summary>
		protected FontObject currentFont;
		protected Pen currentPen;
		protected Brush currentBrush;
		/// <summary>
		/// Alignment flags from EmfSetTextAlign; DrawExtTextOut tests bit 1 to draw at
		/// currentPoint.
		/// </summary>
		protected int textAlign;
		/// <summary>
		/// Text and background brushes rebuilt from COLORREF values by the color records and by
		/// EmfRestoreDC.
		/// </summary>
		protected SolidBrush textBrush;
		protected SolidBrush backBrush;
		/// <summary>
		/// Position set by EmfMoveToEx and advanced by LineTo and the poly-to records, held already
		/// converted to points.
		/// </summary>
		protected PointF currentPoint;
		/// <summary>
		/// Holds the last value read from an EmfSetStretchBltMode record.
		/// </summary>
		protected int stateFlags;
		/// <summary>
		/// Set by EmfSetArcDirection records: true only when the value read is 2.
		/// </summary>
		protected bool highQuality;
		/// <summary>
		/// Stock objects shared by all players in the process, filled lazily by GetStockObject.
		/// </summary>
		private static Hashtable stockObjects;
		/// <summary>
		/// Native device context handle used by every GDI call here, including LPtoDP in
		/// TransformPoint and Font.FromLogFont in FontObject.
		/// </summary>
		private IntPtr hdc;

		/// <summary>
		/// Multipliers applied after the pixel-to-point conversion in TransformPoint and ReadRectF;
		/// a value of 1 leaves points unscaled.
		/// </summary>
		protected abstract float ScaleX();
		protected abstract float ScaleY();
		protected abstract void SetFillMode(FillMode fillmode);
		/// <summary>
		/// The abstract members here do the actual drawing; RecordDelegate and its helpers decode
		/// each record and pass coordinates already converted to points.
		/// </summary>
		protected abstract void ApplyRecord(EmfPlusRecordType emfPlusID);
		protected abstract void DrawText(RectangleF rect, string str);
		/// <summary>
		/// refPos is the reference point, clipRect the record bounds, textRect the rectangle after
		/// DrawExtTextOut has adjusted it, and dx the per-character advances or null.
		/// </summary>
		protected abstract void DrawTextRun(PointF refPos, RectangleF clipRect, RectangleF textRect, string lpString, int textformat, int[] dx);
		/// <summary>
		/// Receives the reader, the raw record pointer and the record's bitmap offsets and sizes,
		/// so the subclass locates the bitmap data itself.
		/// </summary>
		protected abstract void DrawImageRecord(BinaryReader record, IntPtr data, RectangleF destRect, RectangleF bounds, int rop, int offBmi, int cbBmi, int offBits, int cbBits);
		protected abstract void FillRectangle(RectangleF rect);
		protected abstract void DrawLine(PointF pStart, PointF pEnd);
		protected abstract void FillEllipse(RectangleF rect);
		protected abstract void DrawRectangle(RectangleF rect);
		protected abstract void DrawImageScaled(RectangleF rect, SizeF rSize);
		protected abstract void DrawArc(RectangleF rect, PointF pStart, PointF pEnd, bool isPie, bool isClosed);
		protected abstract void DrawCurve(PointF[] points, bool isClosed);
		protected abstract void DrawBeziers(PointF[][] polygons, bool isClosed);
		protected abstract void DrawPolygon(PointF[] points);

		#region Native Method
		/// <summary>
		/// These GDI functions keep mapping mode, window and viewport settings, world transform and
		/// saved states on hdc; the player replays the matching records onto it and reads
		/// coordinates back through LPtoDP.
		/// </summary>
		[DllImport("GDI32.DLL", EntryPoint="SaveDC")]
		private static extern System.IntPtr SaveDC(System.IntPtr hdc);
		[DllImport("GDI32.DLL", EntryPoint="RestoreDC")]
		private static extern System.IntPtr RestoreDC(System.IntPtr hdc, int nSavedDC);

		[DllImport("GDI32.DLL", EntryPoint="GetTextAlign")]
		private static extern int GetTextAlign(System.IntPtr hdc);
		[DllImport("GDI32.DLL", EntryPoint="GetTextColor")]
		private static extern int GetTextColor(System.IntPtr hdc);
		[DllImport("GDI32.DLL", EntryPoint="GetBkColor")]
		private static extern int GetBkColor(System.IntPtr hdc);
		[DllImport("GDI32.DLL", EntryPoint="SetTextAlign")]
		private static extern int SetTextAlign(System.IntPtr hdc, int fMode);
		[DllImport("GDI32.DLL", EntryPoint="SetTextColor")]
		private static extern int SetTextColor(System.IntPtr hdc, int crColor);
		[DllImport("GDI32.DLL", EntryPoint="SetBkColor")]
		private static extern int SetBkColor(System.IntPtr hdc, int crColor);

		/// <summary>
		/// lpXform must hold six floats in XFORM order, as ReadTransform returns them.
		/// </summary>
		[DllImport("GDI32.DLL", EntryPoint="SetWorldTransform")]
		private static extern System.IntPtr SetWorldTransform(System.IntPtr hdc, float[] lpXform);

		[DllImport("GDI32.DLL", EntryPoint="ModifyWorldTransform")]
		private static extern System.IntPtr ModifyWorldTransform(System.IntPtr hdc, float[] lpXform, int iMode);
		[DllImport("GDI32.DLL", EntryPoint="SetGraphicsMode")]
		private static extern System.IntPtr SetGraphicsMode(System.IntPtr hdc, int iMode);
		[DllImport("GDI32.DLL", EntryPoint="GetGraphicsMode")]
		private static extern int GetGraphicsMode(System.IntPtr hdc);

		[DllImport("GDI32.DLL", EntryPoint="ScaleViewportExtEx")]
		private static extern System.IntPtr ScaleViewportExtEx(System.IntPtr hdc, int Xnum, int Xdenom, int Ynum, int Ydenom, System.IntPtr lpSize);
		[DllImport("GDI32.DLL", EntryPoint="ScaleWindowExtEx")]
		private static extern System.IntPtr ScaleWindowExtEx(System.IntPtr hdc, int Xnum, int Xdenom, int Ynum, int Ydenom, System.IntPtr lpSize);
		[DllImport("GDI32.DLL", EntryPoint="SetViewportExtEx")]
		private static extern System.IntPtr SetViewportExtEx(System.IntPtr hdc, int XExtent, int YExtent, System.IntPtr lpSize);
		[DllImport("GDI32.DLL", EntryPoint="SetWindowExtEx")]
		private static extern System.IntPtr SetWindowExtEx(System.IntPtr hdc, int XExtent, int YExtent, System.IntPtr lpSize);
		[DllImport("GDI32.DLL", EntryPoint="SetViewportOrgEx")]
		private static extern System.IntPtr SetViewportOrgEx(System.IntPtr hdc, int X, int Y, System.IntPtr lpPoint);
		[DllImport("GDI32.DLL", EntryPoint="SetWindowOrgEx")]
		private static extern System.IntPtr SetWindowOrgEx(System.IntPtr hdc, int X, int Y, System.IntPtr lpPoint);
		[DllImport("GDI32.DLL", EntryPoint="SetMapMode")]
		private static extern System.IntPtr SetMapMode(System.IntPtr hdc, int fnMapMode);
		/// <summary>
		/// Converts nCount logical points in place to device units using the DC's current mapping
		/// and, in advanced graphics mode, its world transform.
		/// </summary>
		[DllImport("GDI32.DLL", EntryPoint="LPtoDP")]
		private static extern System.IntPtr LPtoDP(System.IntPtr hdc, ref Point lpPoints, int nCount);
		#endregion

		/// <summary>
		/// Builds the enumeration callback once; clipping starts disabled.
		/// </summary>
		protected MetafilePlayer() : base()
		{
			this.proc = new Graphics.EnumerateMetafileProc(this.RecordDelegate);
			this.clipEnabled = false;
		}

		/// <summary>
		/// Uses the player's own deviceContext when one is set; otherwise plays against a temporary
		/// DeviceContext that is disposed when playback returns.
		/// </summary>
		internal void PlayMetafile(System.Drawing.Imaging.Metafile source)
		{
			if (deviceContext != null)
			{
				this.PlayMetafile(source, deviceContext);
				return;
			}
			using (DeviceContext dc = new DeviceContext(false))
			{
				this.PlayMetafile(source, dc);
			}
		}

		/// <summary>
		/// Returns the source itself when its header type is Emf; any other type, such as EMF+ or
		/// WMF, is redrawn into a new EMF-only metafile that the caller then owns.
		/// </summary>
		private System.Drawing.Imaging.Metafile ConvertToEmf(System.Drawing.Imaging.Metafile source)
		{
			if (source.GetMetafileHeader().Type == MetafileType.Emf)
			{
				return source;
			}
			if (deviceContext != null)
			{
				return this.ConvertToEmf(source, deviceContext);
			}
			using (DeviceContext dc = new DeviceContext(false))
			{
				return this.ConvertToEmf(source, dc);
			}
		}

		/// <summary>
		/// Sizes the new metafile in points from GetDocumentSize, then draws the source at its
		/// pixel size through a Graphics on the new metafile; the Graphics is disposed before the
		/// result is returned, which completes the recording.
		/// </summary>
		private System.Drawing.Imaging.Metafile ConvertToEmf(System.Drawing.Imaging.Metafile source, DeviceContext dc)
		{
			if (source.GetMetafileHeader().Type != MetafileType.Emf)
			{
				SizeF size = GetDocumentSize(source);
				RectangleF bounds = new RectangleF(PointF.Empty, size);
				System.Drawing.Imaging.Metafile result = new System.Drawing.Imaging.Metafile(dc.GetHdc(), bounds, MetafileFrameUnit.Point, EmfType.EmfOnly);
				using (Graphics g = Graphics.FromImage(result))
				{
					bounds = new RectangleF(PointF.Empty, source.Size);
					g.DrawImage(source, bounds);
				}
				source = result;
			}
			return source;
		}

		/// <summary>
		/// Converts pixel dimensions to points at the image's resolution, using 96 dpi for an axis
		/// that reports zero. For example a 960 x 480 image at 96 dpi gives 720 x 360 points;
		/// results are rounded to four decimals.
		/// </summary>
		internal static SizeF GetDocumentSize(Image image)
		{
			float dpiX = image.HorizontalResolution;
			float dpiY = image.VerticalResolution;
			if (dpiX == 0f)
			{
				dpiX = 96f;
			}
			if (dpiY == 0f)
			{
				dpiY = 96f;
			}
			float width = (float)Math.Round((double)(image.Width * 72f / dpiX), 4);
			float height = (float)Math.Round((double)(image.Height * 72f / dpiY), 4);
			return new SizeF(width, height);
		}

		#region Record handling
		/// <summary>
		/// Hook called with every record before the built-in switch; the base returns false, and
		/// the result does not stop the switch. reader is null for records without data.
		/// </summary>
		protected virtual bool TryHandleRecord(BinaryReader record, EmfPlusRecordType emfPlusType, int flags)
		{
			return false;
		}

		/// <summary>
		/// Called after EmfMoveToEx has stored the new current point; the base does nothing.
		/// </summary>
		protected virtual void OnCurrentPointSet(PointF point)
		{
		}

		/// <summary>
		/// Runs once per enumerated record. The record bytes are copied out of unmanaged memory so
		/// a BinaryReader can read them; when data is IntPtr.Zero no reader is created. Returning
		/// true keeps the enumeration going for every record.
		/// </summary>
		private bool RecordDelegate(EmfPlusRecordType emfPlusType, int flags, int dataSize, System.IntPtr data, PlayRecordCallback callbackData)
		{
			BinaryReader reader = null;
			byte[] buffer = null;
			if (data != System.IntPtr.Zero)
			{
				buffer = new byte[dataSize];
				Marshal.Copy(data, buffer, 0, dataSize);
				reader = new BinaryReader(new MemoryStream(buffer));
			}

			TryHandleRecord(reader, emfPlusType, flags);

			int index, regionSize, combineMode, rop, offBmi, cbBmi, offBits, cbBits;
			RectangleF rect, bounds, destRect;
			PointF destPoint, point;
			SizeF size;
			object selected;
			FillMode fillMode;
			switch (emfPlusType)
			{
				case EmfPlusRecordType.EmfGdiComment:
					ReadComment(reader);
					break;
				case EmfPlusRecordType.EmfIntersectClipRect:
					// Intersects with the existing clip, or takes the rectangle outright when
					// there is none. RectangleF.Intersect returns Empty for disjoint rectangles,
					// which here also means no clipping.
					if (clipBounds != RectangleF.Empty)
					{
						clipBounds = RectangleF.Intersect(clipBounds, ReadRect(reader));
					}
					else
					{
						clipBounds = ReadRect(reader);
					}
					// A clip ending left of or above the origin is treated as no clip at all.
					if (clipBounds.Bottom < 0.0f || clipBounds.Right < 0.0f)
					{
						clipBounds = RectangleF.Empty;
					}
					break;
				case EmfPlusRecordType.EmfExtSelectClipRgn:
					regionSize = reader.ReadInt32();
					combineMode = reader.ReadInt32();
					if (regionSize == 0)
					{ // no region data: clipping is reset
						clipBounds = RectangleF.Empty;
					}
					else
					{
						// Four header integers are skipped; the rectangle after them stands for
						// the whole region.
						reader.ReadInt32();
						reader.ReadInt32();
						reader.ReadInt32();
						reader.ReadInt32();
						rect = ReadRect(reader);
						// Mode 1 intersects, 2 unites and 5 replaces; any other mode leaves
						// clipBounds unchanged.
						switch (combineMode)
						{
							case 0x1:
								clipBounds = RectangleF.Intersect(rect, clipBounds);
								break;
							case 0x2:
								clipBounds = RectangleF.Union(rect, clipBounds);
								break;
							case 0x5:
								clipBounds = rect;
								break;
						}
						if (clipBounds.Bottom < 0.0f || clipBounds.Right < 0.0f)
						{
							clipBounds = RectangleF.Empty;
						}
					}
					break;
				case EmfPlusRecordType.EmfExtTextOutA:
					DrawExtTextOut(reader, false);
					break;
				case EmfPlusRecordType.EmfExtTextOutW:
					DrawExtTextOut(reader, true);
					break;
				case EmfPlusRecordType.EmfSetStretchBltMode:
					stateFlags = reader.ReadInt32();
					break;
				case EmfPlusRecordType.EmfStretchDIBits:
					// Field order: bounds, destination point, source point and size (skipped),
					// bitmap header and bits offsets and sizes, one skipped integer, raster
					// operation, destination size.
					bounds = ReadRectF(reader);
					destPoint = ReadPoint(reader);
					ReadPoint(reader);
					ReadSize(reader);
					offBmi = reader.ReadInt32();
					cbBmi = reader.ReadInt32();
					offBits = reader.ReadInt32();
					cbBits = reader.ReadInt32();
					reader.ReadInt32();
					rop = reader.ReadInt32();
					size = ReadSize(reader);
					destRect = new RectangleF(destPoint, size);
					DrawImageRecord(reader, data, destRect, bounds, rop, offBmi, cbBmi, offBits, cbBits);
					break;
				case EmfPlusRecordType.EmfStretchBlt:
					// The bounds are read with ReadRectF, without LPtoDP, while the destination
					// point and size go through TransformPoint.
					bounds = ReadRectF(reader);
					destPoint = ReadPoint(reader);
					size = ReadSize(reader);
					rop = reader.ReadInt32();
					ReadPoint(reader);
					ReadTransform(reader);
					reader.ReadInt32();
					reader.ReadInt32();
					offBmi = reader.ReadInt32();
					cbBmi = reader.ReadInt32();
					offBits = reader.ReadInt32();
					cbBits = reader.ReadInt32();
					ReadSize(reader);
					destRect = new RectangleF(destPoint, size);
					// A matching raster operation with no bitmap header fills destRect instead of
					// drawing a bitmap.
					if (rop == ColorValue10 && cbBmi == 0)
					{
						FillRectangle(destRect);
					}
					// Only these two raster operations draw a bitmap, and only when the record
					// carries a header offset.
					if (rop == ColorValue1 || rop == ColorValue2)
					{
						if (offBmi != 0)
						{
							DrawImageRecord(reader, data, destRect, bounds, rop, offBmi, cbBmi, offBits, cbBits);
						}
					}
					break;
				case EmfPlusRecordType.EmfBitBlt:
					bounds = ReadRectF(reader);
					destPoint = ReadPoint(reader);
					size = ReadSize(reader);
					rop = reader.ReadInt32();
					ReadPoint(reader);
					ReadTransform(reader);
					reader.ReadInt32();
					reader.ReadInt32();
					reader.ReadInt32();
					cbBmi = reader.ReadInt32();
					reader.ReadInt32();
					reader.ReadInt32();
					destRect = new RectangleF(destPoint, size);
					// Same fill case as EmfStretchBlt, but limited to the record bounds when they
					// are not empty.
					if (rop == ColorValue10 && cbBmi == 0)
					{
						if (!bounds.IsEmpty)
						{
							destRect = RectangleF.Intersect(bounds, destRect);
						}
						FillRectangle(destRect);
					}
					break;
				case EmfPlusRecordType.EmfCreateBrushIndirect:
					// Hashtable.Add throws on a duplicate key, so an index must be deleted before
					// a later create record reuses it.
					index = reader.ReadInt32();
					objectTable.Add(index, ReadBrush(reader));
					break;
				case EmfPlusRecordType.EmfCreatePen:
					index = reader.ReadInt32();
					objectTable.Add(index, ReadPen(reader));
					break;
				case EmfPlusRecordType.EmfExtCreatePen:
					index = reader.ReadInt32();
					objectTable.Add(index, ReadPenRecord(reader));
					break;
				case EmfPlusRecordType.EmfExtCreateFontIndirect:
					index = reader.ReadInt32();
					objectTable.Add(index, ReadFontObject(reader));
					break;
				case EmfPlusRecordType.EmfSelectObject:
					index = reader.ReadInt32();
					// A set high bit marks a stock object; otherwise the index is looked up in
					// objectTable, where an unknown index yields null and changes nothing. Stock
					// fonts are Font, not FontObject, so selecting one leaves currentFont as it
					// was.
					selected = (index & 0x80000000L) == 0L ? objectTable[index] : GetStockObject(index);
					if (selected is FontObject)
					{
						currentFont = (FontObject)selected;
					}
					if (selected is Brush)
					{
						currentBrush = (Brush)selected;
					}
					if (selected is Pen)
					{
						currentPen = (Pen)selected;
					}
					break;
				case EmfPlusRecordType.EmfDeleteObject:
					index = reader.ReadInt32();
					// Removing an index does not clear currentPen, currentBrush or currentFont if
					// that object is still selected.
					objectTable.Remove(index);
					break;
				case EmfPlusRecordType.EmfCreateMonoBrush:
				case EmfPlusRecordType.EmfCreateDibPatternBrushPt:
					// Both brush kinds are stored as a plain gray brush; their pattern data is not
					// read.
					index = reader.ReadInt32();
					objectTable.Add(index, Brushes.Gray);
					break;
				case EmfPlusRecordType.EmfSetTextColor:
					// ColorTranslator.FromWin32 reads the value as a COLORREF with red in the low
					// byte.
					textBrush = new SolidBrush(ColorTranslator.FromWin32(reader.ReadInt32()));
					break;
				case EmfPlusRecordType.EmfSetBkColor:
					backBrush = new SolidBrush(ColorTranslator.FromWin32(reader.ReadInt32()));
					break;
				case EmfPlusRecordType.EmfSetTextAlign:
					textAlign = reader.ReadInt32();
					break;
				case EmfPlusRecordType.EmfMoveToEx:
					currentPoint = ReadPoint(reader);
					OnCurrentPointSet(currentPoint);
					break;
				case EmfPlusRecordType.EmfLineTo:
					point = ReadPoint(reader);
					// Draws from the old current point, then makes the end point current for the
					// next LineTo.
					DrawLine(currentPoint, point);
					currentPoint = point;
					break;
				case EmfPlusRecordType.EmfRectangle:
					rect = ReadRect(reader);
					FillEllipse(rect);
					break;
				case EmfPlusRecordType.EmfEllipse:
					rect = ReadRect(reader);
					DrawRectangle(rect);
					break;
				case EmfPlusRecordType.EmfRoundRect:
					rect = ReadRect(reader);
					size = ReadSize(reader);
					// The corner size from the record is halved before the call, e.g. 20 x 10
					// becomes 10 x 5.
					size.Width = size.Width / 2.0f;
					size.Height = size.Height / 2.0f;
					DrawImageScaled(rect, size);
					break;
				// Pie is drawn as pie and closed, Chord as closed only, EmfRoundArc and EmfArcTo
				// as open.
				case EmfPlusRecordType.EmfPie:
					ReadArc(reader, true, true);
					break;
				case EmfPlusRecordType.EmfChord:
					ReadArc(reader, false, true);
					break;
				case EmfPlusRecordType.EmfRoundArc:
				case EmfPlusRecordType.EmfArcTo:
					ReadArc(reader, false, false);
					break;
				case EmfPlusRecordType.EmfSetArcDirection:
					highQuality = reader.ReadInt32() == 2;
					break;
				case EmfPlusRecordType.EmfBeginPath:
				case EmfPlusRecordType.EmfEndPath:
				case EmfPlusRecordType.EmfCloseFigure:
				case EmfPlusRecordType.EmfFillPath:
				case EmfPlusRecordType.EmfStrokeAndFillPath:
				case EmfPlusRecordType.EmfStrokePath:
				case EmfPlusRecordType.EmfSelectClipPath:
				case EmfPlusRecordType.EmfAbortPath:
					// No data is read for path records; the subclass receives only the record
					// type.
					ApplyRecord(emfPlusType);
					break;
				// Arguments: 16-bit points, closed, start from currentPoint.
				case EmfPlusRecordType.EmfPolygon:
					ReadPolyPoints(reader, false, true, false);
					break;
				case EmfPlusRecordType.EmfPolyline:
					ReadPolyPoints(reader, false, false, false);
					break;
				case EmfPlusRecordType.EmfPolyLineTo:
					ReadPolyPoints(reader, false, false, true);
					break;
				case EmfPlusRecordType.EmfPolygon16:
					ReadPolyPoints(reader, true, true, false);
					break;
				case EmfPlusRecordType.EmfPolyline16:
					ReadPolyPoints(reader, true, false, false);
					break;
				case EmfPlusRecordType.EmfPolylineTo16:
					ReadPolyPoints(reader, true, false, true);
					break;
				// Arguments: 16-bit points, closed.
				case EmfPlusRecordType.EmfPolyPolygon:
					ReadPolyPolyPoints(reader, false, true);
					break;
				case EmfPlusRecordType.EmfPolyPolyline:
					ReadPolyPolyPoints(reader, false, false);
					break;
				case EmfPlusRecordType.EmfPolyPolygon16:
					ReadPolyPolyPoints(reader, true, true);
					break;
				case EmfPlusRecordType.EmfPolyPolyline16:
					ReadPolyPolyPoints(reader, true, false);
					break;
				// Arguments: 16-bit points, start from currentPoint.
				case EmfPlusRecordType.EmfPolyBezier:
					ReadBezierPoints(reader, false, false);
					break;
				case EmfPlusRecordType.EmfPolyBezierTo:
					ReadBezierPoints(reader, false, true);
					break;
				case EmfPlusRecordType.EmfPolyBezier16:
					ReadBezierPoints(reader, true, false);
					break;
				case EmfPlusRecordType.EmfPolyBezierTo16:
					ReadBezierPoints(reader, true, true);
					break;
				case EmfPlusRecordType.EmfSetPolyFillMode:
					// A value of 1 selects Alternate; any other value selects Winding.
					fillMode = reader.ReadInt32() == 1 ? FillMode.Alternate : FillMode.Winding;
					SetFillMode(fillMode);
					break;
				case EmfPlusRecordType.EmfFillRgn:
					FillRegion(reader);
					break;
				case EmfPlusRecordType.EmfSaveDC:
				case EmfPlusRecordType.EmfRestoreDC:
					ApplyDcRecord(emfPlusType, reader);
					break;
				case EmfPlusRecordType.EmfSetWorldTransform:
				case EmfPlusRecordType.EmfModifyWorldTransform:
					ApplyWorldTransform(emfPlusType, reader);
					break;
				case EmfPlusRecordType.EmfSetWindowExtEx:
				case EmfPlusRecordType.EmfSetWindowOrgEx:
				case EmfPlusRecordType.EmfSetViewportExtEx:
				case EmfPlusRecordType.EmfSetViewportOrgEx:
				case EmfPlusRecordType.EmfScaleViewportExtEx:
				case EmfPlusRecordType.EmfScaleWindowExtEx:
					ApplyMapping(emfPlusType, reader);
					break;
				case EmfPlusRecordType.EmfSetMapMode:
					ApplyMapMode(reader);
					break;
			}
			// Recorded for every type, including those the switch ignores.
			lastRecordType = emfPlusType;
			return true;
		}

		/// <summary>
		/// Draws text carried in a GDI comment. The payload must be at least 20 bytes, enough for
		/// the identifier and a rectangle, and start with the expected identifier; the rectangle is
		/// followed by a character count and that many UTF-16 characters, cut to what the record
		/// holds.
		/// </summary>
		private void ReadComment(BinaryReader reader)
		{
			int dataSize = reader.ReadInt32();
			if (dataSize < 20)
				return;

			uint identifier = reader.ReadUInt32();
			if (identifier != 0x88880001u)
				return;

			RectangleF rect = ReadRect(reader);
			int strLength = reader.ReadInt32();
			byte[] lpString = ReadRecordBytes(reader, 2L * strLength);
			string str = Encoding.Unicode.GetString(lpString);

			this.DrawText(rect, str);
		}

		/// <summary>
		/// Checks that count items of itemSize bytes fit in the bytes left. Dividing remaining by
		/// itemSize instead of multiplying count avoids overflow: with 80 bytes left and 8-byte
		/// points, counts 0 to 10 pass and a negative count fails.
		/// </summary>
		private static bool FitsInRecord(BinaryReader reader, long count, int itemSize)
		{
			long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
			return count >= 0 && remaining >= 0 && count <= remaining / itemSize;
		}

		/// <summary>
		/// Reads at most the bytes left in the record, so an oversized count returns a shorter
		/// array and a negative count an empty one instead of throwing.
		/// </summary>
		private static byte[] ReadRecordBytes(BinaryReader reader, long count)
		{
			long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
			return reader.ReadBytes((int)Math.Max(0L, Math.Min(count, remaining)));
		}

		/// <summary>
		/// Decodes an ExtTextOut record: bounds, graphics mode, two skipped scale floats, then
		/// reference point, character count, string offset, options, rectangle and advance offset.
		/// It adjusts the rectangle and options, reads the string and hands everything to
		/// DrawTextRun.
		/// </summary>
		private void DrawExtTextOut(BinaryReader reader, bool unicode)
		{
			RectangleF bounds = ReadRectF(reader);
			int graphicsMode = reader.ReadInt32();
			reader.ReadSingle();
			reader.ReadSingle();
			PointF pos = ReadPoint(reader);
			int strLength = reader.ReadInt32();
			int offString = reader.ReadInt32();
			int textformat = reader.ReadInt32();
			RectangleF rect = ReadRect(reader);
			int offDx = reader.ReadInt32();
			if ((textAlign & 1) == 1)
			{
				// text is placed at the current position
				pos = currentPoint;
			}
			int[] dx = null;

			// Offsets count from the start of the record, whose 8-byte header is not in the
			// buffer, hence the subtraction. For 5 characters at offDx 76 the advances occupy
			// bytes 68 to 87, so the buffer must be at least 88 bytes long.
			if (offDx > 8 && strLength >= 0 && offDx - 8 + 4L * strLength <= reader.BaseStream.Length)
			{
				dx = new int[strLength];
				reader.BaseStream.Position = offDx - 8;

				for (int i = 0; i < strLength; i++)
				{
					dx[i] = reader.ReadInt32();
				}
			}

			// FillRectangle takes no brush, so backBrush is placed in currentBrush for the call
			// and the previous brush restored. This runs before the empty-string return, so an
			// opaque record with no text still paints its rectangle.
			if ((textformat & 0x0002) != 0) 	// background mode: OPAQUE
			{
				Brush saveBrush = currentBrush;
				currentBrush = backBrush;
				this.FillRectangle(rect);
				currentBrush = saveBrush;
			}
			if (strLength <= 0)
			{
				return;
			}
			// Value 4 in the options marks clipped text. Unclipped text in graphics mode 2 becomes
			// clipped when a clip is active: with no other options the record bounds become the
			// rectangle, which is then limited to clipBounds.
			if ((textformat & 0x0004) != 0x0004)
			{
				if (graphicsMode == 2 && (clipEnabled || clipBounds != RectangleF.Empty))
				{
					if (textformat == 0)
					{
						rect = bounds;
					}
					if (clipBounds != RectangleF.Empty)
					{
						rect = rect.IsEmpty ? clipBounds : RectangleF.Intersect(rect, clipBounds);
					}
					textformat |= 0x0004;
				}
			}
			else if (bounds.Contains(rect))
			{
				// Already clipped: a rectangle lying inside the record bounds is widened to those
				// bounds.
				rect = bounds;
			}
			else if (bounds.IsEmpty == false)
			{
				// Otherwise it is cut down to its overlap with the non-empty bounds.
				rect = RectangleF.Intersect(rect, bounds);
			}

			// An empty rectangle cannot clip, e.g. when the clip and the text rectangle do not
			// overlap, so the clipped option is cleared.
			if (rect.IsEmpty)
			{
				textformat &= ~0x0004;	// draw text not clipped
			}

			// Same 8-byte header adjustment as for the advances.
			reader.BaseStream.Position = (offString - 8);

			// strings are either Unicode or ANSI bytes
			string str = String.Empty;
			if (unicode)
			{
				byte[] lpString = ReadRecordBytes(reader, 2L * strLength);
				str = Encoding.Unicode.GetString(lpString);
			}
			else
			{
				// ANSI text has one byte per character, so strLength bytes are read.
				byte[] lpString = ReadRecordBytes(reader, strLength);
				str = Encoding.Default.GetString(lpString);
			}
			// Whitespace-only text and a missing font end here without drawing; any opaque fill
			// above has already happened.
			if (str.Trim().Length == 0 || currentFont == null) return;

			this.DrawTextRun(pos, bounds, rect, str, textformat, dx);
		}

		/// <summary>
		/// Reads the bounding rectangle and the start and end points of an arc record; the flags
		/// from RecordDelegate tell DrawArc whether to close it and whether as a pie.
		/// </summary>
		private void ReadArc(BinaryReader reader, bool isPie, bool isClosed)
		{
			RectangleF rect = ReadRect(reader);
			PointF startPoint = ReadPoint(reader);
			PointF endPoint = ReadPoint(reader);
			DrawArc(rect, startPoint, endPoint, isPie, isClosed);
		}

		/// <summary>
		/// Reads a point-list record: bounds (discarded), count, then 32-bit or 16-bit coordinates.
		/// The count is checked against the remaining bytes before it is raised by one for
		/// fromCurrent. For a PolylineTo with 3 points the array holds currentPoint plus those 3,
		/// and the last one becomes current.
		/// </summary>
		private void ReadPolyPoints(BinaryReader reader, bool shortPoints, bool isClosed, bool fromCurrent)
		{
			ReadRect(reader);
			int count = reader.ReadInt32();
			if (!FitsInRecord(reader, count, shortPoints ? 4 : 8))
			{
				return;
			}
			if (fromCurrent) // the first point is the current position
			{
				count++;
			}
			PointF[] points = new PointF[count];
			int i = 0;
			if (fromCurrent)
			{
				points[i++] = currentPoint;
			}
			for (int j = i; j < count; j++)
			{
				points[j] = shortPoints ? ReadShortPoint(reader) : ReadPoint(reader);
			}
			DrawCurve(points, isClosed);
			if (fromCurrent)
			{
				currentPoint = points[count - 1];
			}
		}

		/// <summary>
		/// Reads several point lists: bounds, number of lists, a skipped total, the per-list counts
		/// and then all points in order. Each count must be non-negative and the sum is kept in a
		/// long so the size check cannot overflow; e.g. counts 4 and 3 with 16-bit points need 28
		/// bytes left. Any failed check ends the record without drawing.
		/// </summary>
		private void ReadPolyPolyPoints(BinaryReader reader, bool shortPoints, bool isClosed)
		{
			ReadRect(reader);
			int polyCount = reader.ReadInt32();
			reader.ReadInt32();
			if (!FitsInRecord(reader, polyCount, 4))
			{
				return;
			}
			int[] counts = new int[polyCount];
			long total = 0;
			for (int i = 0; i < polyCount; i++)
			{
				counts[i] = reader.ReadInt32();
				if (counts[i] < 0)
				{
					return;
				}
				total += counts[i];
			}
			if (!FitsInRecord(reader, total, shortPoints ? 4 : 8))
			{
				return;
			}
			PointF[][] points = new PointF[polyCount][];
			for (int i = 0; i < polyCount; i++)
			{
				points[i] = new PointF[counts[i]];
			}
			for (int i = 0; i < polyCount; i++)
			{
				for (int j = 0; j < points[i].Length; j++)
				{
					points[i][j] = shortPoints ? ReadShortPoint(reader) : ReadPoint(reader);
				}
			}
			DrawBeziers(points, isClosed);
		}

		/// <summary>
		/// Same layout and checks as ReadPolyPoints; the collected points go to DrawPolygon, and
		/// for the -To variants the last point becomes current.
		/// </summary>
		private void ReadBezierPoints(BinaryReader reader, bool shortPoints, bool fromCurrent)
		{
			ReadRect(reader);
			int count = reader.ReadInt32();
			if (!FitsInRecord(reader, count, shortPoints ? 4 : 8))
			{
				return;
			}
			if (fromCurrent)  // the first point is the current position
			{
				count++;
			}
			PointF[] points = new PointF[count];
			int i = 0;
			if (fromCurrent)
			{
				points[i++] = currentPoint;
			}
			for (int j = i; j < points.Length; j++)
			{
				points[j] = shortPoints ? ReadShortPoint(reader) : ReadPoint(reader);
			}
			DrawPolygon(points);
			if (fromCurrent)
			{
				currentPoint = points[points.Length - 1];
			}
		}

		/// <summary>
		/// Reads the bounds, skips the region-data size and takes the brush index. Only a
		/// SolidBrush is used, and it fills the bounding rectangle rather than the exact region
		/// shape.
		/// </summary>
		private void FillRegion(BinaryReader reader)
		{
			RectangleF rect = ReadRectF(reader);
			reader.ReadInt32();
			int brushIndex = reader.ReadInt32();
			object selected = (brushIndex & 0x80000000L) == 0L ? objectTable[brushIndex] : GetStockObject(brushIndex);
			Brush regionBrush = (Brush)selected;
			if (regionBrush != null && regionBrush is SolidBrush)
			{
				Brush brush = currentBrush;
				currentBrush = regionBrush;
				this.FillRectangle(rect);
				currentBrush = brush;
			}
		}
		#endregion

		#region Record readers
		/// <summary>
		/// Converts four device-pixel integers to points without LPtoDP or the world matrix; used
		/// for record bounds. At Resolution 96 and scale 1, a left of 96 becomes 72.
		/// </summary>
		internal RectangleF ReadRectF(BinaryReader reader)
		{
			float left = reader.ReadInt32() * 72f / Resolution.X * ScaleX();
			float top = reader.ReadInt32() * 72f / Resolution.Y * ScaleY();
			float right = reader.ReadInt32() * 72f / Resolution.X * ScaleX();
			float bottom = reader.ReadInt32() * 72f / Resolution.Y * ScaleY();
			return new RectangleF(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// Both corners pass through TransformPoint, so width and height come out negative when the
		/// mapping flips an axis.
		/// </summary>
		internal RectangleF ReadRect(BinaryReader reader)
		{
			PointF ulCorner = ReadPoint(reader);
			PointF lrCorner = ReadPoint(reader);

			return new RectangleF(ulCorner.X, ulCorner.Y, lrCorner.X - ulCorner.X, lrCorner.Y - ulCorner.Y);
		}

		/// <summary>
		/// Reads a 32-bit logical point and converts it to points.
		/// </summary>
		internal PointF ReadPoint(BinaryReader reader)
		{
			Point pos = Point.Empty;
			pos.X = reader.ReadInt32();
			pos.Y = reader.ReadInt32();
			return this.TransformPoint(pos);
		}

		/// <summary>
		/// The 16-bit coordinates are sign-extended before the same conversion.
		/// </summary>
		internal PointF ReadShortPoint(BinaryReader reader)
		{
			Point pos = Point.Empty;
			pos.X = (int)reader.ReadInt16();
			pos.Y = (int)reader.ReadInt16();
			return this.TransformPoint(pos);
		}

		/// <summary>
		/// Transforms the value as a point and subtracts the transformed origin so window and
		/// viewport origins cancel. The result keeps its sign, unlike TransformSize, which takes
		/// absolute values.
		/// </summary>
		internal SizeF ReadSize(BinaryReader reader)
		{
			PointF emptyPos = this.TransformPoint(PointF.Empty);
			PointF sizePos = ReadPoint(reader);

			return new SizeF(sizePos.X - emptyPos.X, sizePos.Y - emptyPos.Y);
		}

		/// <summary>
		/// Reads style, color and a skipped hatch field. Style 1 gives a transparent brush; every
		/// other style becomes a solid brush of the record color.
		/// </summary>
		private Brush ReadBrush(BinaryReader reader)
		{
			int brushStyle = reader.ReadInt32();
			int color = reader.ReadInt32();
			reader.ReadInt32();
			Color c = (brushStyle == 0x0001) ? Color.Transparent : ColorTranslator.FromWin32(color);
			return new SolidBrush(c);
		}

		/// <summary>
		/// Reads style, width as a point whose x distance is used, and color. Only the low four
		/// bits of the style are passed on, so CreatePen always sees cap and join fields of 0 and
		/// gives round caps and joins.
		/// </summary>
		private Pen ReadPen(BinaryReader reader)
		{
			int penStyle = reader.ReadInt32();
			SizeF size = ReadSize(reader);
			int color = reader.ReadInt32();
			return this.CreatePen(color, size.Width, penStyle & MaskLow4);
		}

		/// <summary>
		/// Skips the four bitmap offset and size fields, reads style and width, skips one field,
		/// reads the color and skips two more. The full style is kept, so cap and join bits reach
		/// CreatePen, and the width goes through TransformLength.
		/// </summary>
		protected Pen ReadPenRecord(BinaryReader reader)
		{
			reader.ReadInt32();
			reader.ReadInt32();
			reader.ReadInt32();
			reader.ReadInt32();
			int style = reader.ReadInt32();
			int penWidth = reader.ReadInt32();
			reader.ReadInt32();
			int color = reader.ReadInt32();
			reader.ReadInt32();
			reader.ReadInt32();
			return this.CreatePen(color, this.TransformLength((float)penWidth), style);
		}

		/// <summary>
		/// Low nibble 5 gives a transparent pen; 1 to 4 pick dash styles. Cap field 0, 0x100 and
		/// 0x200 give round, square and flat caps; join field 0, 0x1000 and 0x2000 give round,
		/// bevel and miter joins; other values keep the Pen defaults. Example: 0x1201 is a dashed
		/// pen with flat caps and bevel joins.
		/// </summary>
		protected Pen CreatePen(int color, float penWidth, int style)
		{
			Color c = (style & MaskLow4) == 5 ? Color.Transparent : ColorTranslator.FromWin32(color);
			Pen pen = new Pen(c, penWidth);

			// line style
			int masked = style & MaskLow4;
			switch (masked)
			{
				case 0x1: pen.DashStyle = DashStyle.Dash; break;
				case 0x2: pen.DashStyle = DashStyle.Dot; break;
				case 0x3: pen.DashStyle = DashStyle.DashDot; break;
				case 0x4: pen.DashStyle = DashStyle.DashDotDot; break;
			}

			// end cap style
			masked = style & CapMask;
			switch (masked)
			{
				case 0x0:
					pen.StartCap = pen.EndCap = LineCap.Round;
					pen.DashCap = DashCap.Round;
					break;
				case 0x100:
					pen.StartCap = pen.EndCap = LineCap.Square;
					pen.DashCap = DashCap.Flat;
					break;
				case 0x200:
					pen.StartCap = pen.EndCap = LineCap.Flat;
					pen.DashCap = DashCap.Flat;
					break;
			}

			// join type
			masked = style & JoinMask;
			switch (masked)
			{
				case 0x0: pen.LineJoin = LineJoin.Round; break;
				case 0x1000: pen.LineJoin = LineJoin.Bevel; break;
				case 0x2000: pen.LineJoin = LineJoin.Miter; break;
			}

			return pen;
		}

		/// <summary>
		/// The FontObject constructor reads the whole logical-font record from the reader.
		/// </summary>
		protected FontObject ReadFontObject(BinaryReader reader)
		{
			return new FontObject(this, reader);
		}

		/// <summary>
		/// Reads six floats; TransformPoint weighs x and y by [0] and [2] for the new x and by [1]
		/// and [3] for the new y, and adds [4] and [5] as offsets.
		/// </summary>
		protected float[] ReadTransform(BinaryReader reader)
		{
			float[] transform = new float[6];
			for (int j = 0; j < transform.Length; j++)
			{
				transform[j] = reader.ReadSingle();
			}
			return transform;
		}

		/// <summary>
		/// Builds the shared table on first call: 0 to 5 brushes, 6 to 8 pens, 10 to 17 fonts, 18 a
		/// brush and 19 a pen, with no entry for 9. The high bit is cleared before lookup, so
		/// 0x80000004 yields the black brush; a handle without the high bit returns null.
		/// </summary>
		private object GetStockObject(int handle)
		{
			if (stockObjects == null)
			{
				Font fixedFont = new Font(FontFamily.GenericMonospace, 12f);
				Font variableFont = new Font(FontFamily.GenericSansSerif, 12f);
				stockObjects = new Hashtable();
				stockObjects.Add(0, Brushes.White);
				stockObjects.Add(1, Brushes.LightGray);
				stockObjects.Add(2, Brushes.Gray);
				stockObjects.Add(3, Brushes.DarkGray);
				stockObjects.Add(4, Brushes.Black);
				stockObjects.Add(5, Brushes.Transparent);
				stockObjects.Add(6, Pens.White);
				stockObjects.Add(7, Pens.Black);
				stockObjects.Add(8, Pens.Transparent);
				stockObjects.Add(10, fixedFont);
				stockObjects.Add(11, fixedFont);
				stockObjects.Add(12, variableFont);
				stockObjects.Add(13, variableFont);
				stockObjects.Add(14, variableFont);
				stockObjects.Add(15, variableFont);
				stockObjects.Add(16, fixedFont);
				stockObjects.Add(17, variableFont);
				stockObjects.Add(18, Brushes.White);
				stockObjects.Add(19, Pens.White);
			}
			if ((handle & 0x80000000L) != 0L)
			{
				handle &= 0x7FFFFFFF;
				return stockObjects[handle];
			}
			return null;
		}
		#endregion

		#region Device context state
		/// <summary>
		/// EmfSaveDC first writes the managed text alignment and colors into the native DC so
		/// SaveDC captures them, and pushes clipBounds on clipStack. EmfRestoreDC restores the DC
		/// at the record's level, reads those three values back, pops one clip rectangle or clears
		/// the clip when the stack is empty, and drops the managed world matrix.
		/// </summary>
		protected virtual void ApplyDcRecord(EmfPlusRecordType emfPlusType, BinaryReader reader)
		{
			System.IntPtr ptr = this.hdc;
			switch (emfPlusType)
			{
				case EmfPlusRecordType.EmfSaveDC:
					SetTextAlign(ptr, textAlign);
					SetTextColor(ptr, ColorTranslator.ToWin32(textBrush.Color));
					SetBkColor(ptr, ColorTranslator.ToWin32(backBrush.Color));
					SaveDC(ptr);
					if (clipStack == null)
					{
						clipStack = new Stack();
					}
					clipStack.Push(clipBounds);
					break;
				case EmfPlusRecordType.EmfRestoreDC:
					RestoreDC(ptr, reader.ReadInt32());
					textAlign = GetTextAlign(ptr);
					textBrush = new SolidBrush(ColorTranslator.FromWin32(GetTextColor(ptr)));
					backBrush = new SolidBrush(ColorTranslator.FromWin32(GetBkColor(ptr)));
					if (clipStack != null && clipStack.Count > 0)
					{
						clipBounds = (RectangleF)clipStack.Pop();
					}
					else
					{
						clipBounds = RectangleF.Empty;
					}
					worldTransform = null;
					break;
			}
		}

		/// <summary>
		/// The matrix is applied to the native DC; ModifyWorldTransform also reads its mode after
		/// the six floats. When the DC is not in graphics mode 2 the record's matrix is kept for
		/// TransformPoint to apply.
		/// </summary>
		private void ApplyWorldTransform(EmfPlusRecordType emfPlusType, BinaryReader reader)
		{
			System.IntPtr ptr = this.hdc;
			float[] fXform = ReadTransform(reader);
			switch (emfPlusType)
			{
				case EmfPlusRecordType.EmfSetWorldTransform:
					SetWorldTransform(ptr, fXform);
					break;
				case EmfPlusRecordType.EmfModifyWorldTransform:
					ModifyWorldTransform(ptr, fXform, reader.ReadInt32());
					break;
			}
			if (GetGraphicsMode(this.hdc) != 2)
			{
				worldTransform = fXform;
			}
		}

		/// <summary>
		/// Forwards window and viewport extent, origin and scaling records to GDI with the values
		/// as read; previous values are not requested.
		/// </summary>
		private void ApplyMapping(EmfPlusRecordType emfPlusType, BinaryReader reader)
		{
			System.IntPtr ptr = this.hdc;
			int xNum, xDenom, yNum, yDenom;
			int xExt, yExt;
			int x, y;
			switch (emfPlusType)
			{
				// scaling of the extents
				case EmfPlusRecordType.EmfScaleViewportExtEx:
				case EmfPlusRecordType.EmfScaleWindowExtEx:
					xNum = reader.ReadInt32();
					xDenom = reader.ReadInt32();
					yNum = reader.ReadInt32();
					yDenom = reader.ReadInt32();
					if (emfPlusType == EmfPlusRecordType.EmfScaleViewportExtEx)
					{
						ScaleViewportExtEx(ptr, xNum, xDenom, yNum, yDenom, IntPtr.Zero);
						return;
					}
					ScaleWindowExtEx(ptr, xNum, xDenom, yNum, yDenom, IntPtr.Zero);
					return;

				// extents
				case EmfPlusRecordType.EmfSetWindowExtEx:
				case EmfPlusRecordType.EmfSetViewportExtEx:
					xExt = reader.ReadInt32();
					yExt = reader.ReadInt32();
					if (emfPlusType == EmfPlusRecordType.EmfSetViewportExtEx)
					{
						SetViewportExtEx(ptr, xExt, yExt, IntPtr.Zero);
						return;
					}
					SetWindowExtEx(ptr, xExt, yExt, IntPtr.Zero);
					return;

				// origins
				case EmfPlusRecordType.EmfSetWindowOrgEx:
				case EmfPlusRecordType.EmfSetViewportOrgEx:
					x = reader.ReadInt32();
					y = reader.ReadInt32();
					if (emfPlusType == EmfPlusRecordType.EmfSetViewportOrgEx)
					{
						SetViewportOrgEx(ptr, x, y, IntPtr.Zero);
						return;
					}
					SetWindowOrgEx(ptr, x, y, IntPtr.Zero);
					return;
			}
		}

		/// <summary>
		/// The map mode is passed unchanged to GDI and affects every later LPtoDP result.
		/// </summary>
		private void ApplyMapMode(BinaryReader reader)
		{
			SetMapMode(this.hdc, reader.ReadInt32());
		}
		#endregion

		#region coordinate transformation
		/// <summary>
		/// Rounds to whole logical units, maps them to device pixels with LPtoDP, applies the
		/// stored world matrix if any, then converts pixels to points. With an identity mapping, no
		/// matrix, Resolution 96 and scale 1, the logical point (10, 20) becomes (7.5, 15).
		/// </summary>
		internal PointF TransformPoint(PointF pt)
		{
			Point pos = Point.Round(pt);
			LPtoDP(this.hdc, ref pos, 1);

			pt.X = pos.X;
			pt.Y = pos.Y;

			// apply the world transform when the device context does not
			if (worldTransform != null)
			{
				// x is saved first because the second line still needs its original value.
				float x = pt.X;
				pt.X = x * worldTransform[0] + pt.Y * worldTransform[2] + worldTransform[4];
				pt.Y = x * worldTransform[1] + pt.Y * worldTransform[3] + worldTransform[5];
			}

			// pixels to points
			pt.X = pt.X * 72.0f / this.Resolution.X * this.ScaleX();
			pt.Y = pt.Y * 72.0f / this.Resolution.Y * this.ScaleY();

			return pt;
		}

		/// <summary>
		/// Takes absolute differences against the transformed origin, so a flipped axis still gives
		/// a positive size.
		/// </summary>
		internal SizeF TransformSize(SizeF size)
		{
			PointF pt0 = this.TransformPoint(PointF.Empty);
			PointF pos = this.TransformPoint(new PointF(size.Width, size.Height));

			return new SizeF(Math.Abs(pos.X - pt0.X), Math.Abs(pos.Y - pt0.Y));
		}

		/// <summary>
		/// Measures a length along the y axis using the diagonal point (fl, fl) relative to the
		/// origin. Example: 96 logical units at Resolution 96 with identity mapping and scale 1
		/// give 72.
		/// </summary>
		internal float TransformLength(float fl)
		{
			PointF pt0 = this.TransformPoint(PointF.Empty);
			return (float)Math.Abs(this.TransformPoint(new PointF(fl, fl)).Y - pt0.Y);
		}
		#endregion

		/// <summary>
		/// Sequential layout mirrors the native LOGFONT so Font.FromLogFont can marshal it;
		/// ByValTStr with SizeConst 32 holds a face name of at most 32 characters including the
		/// terminator.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		internal class LogFontStruct
		{
			internal const int FaceNameLength = 32;
			internal int Height;
			internal int Width;
			internal int Escapement;
			internal int Orientation;
			internal int Weight;
			internal byte Italic;
			internal byte Underline;
			internal byte StrikeOut;
			internal byte CharSet;
			internal byte OutPrecision;
			internal byte ClipPrecision;
			internal byte Quality;
			internal byte PitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = FaceNameLength)]
			internal string FaceName;
		}

		/// <summary>
		/// Pairs a GDI+ font built from a font-creation record with its escapement.
		/// </summary>
		internal class FontObject
		{
			private System.Drawing.Font font;
			private float escapement;       // in degrees

			/// <summary>
			/// Reads the LOGFONT fields in record order, ending with a 64-byte UTF-16 face name.
			/// First it tries Font.FromLogFont on the player's DC, re-creating the font at the
			/// transformed size with the face name trimmed of trailing spaces and nulls. Any
			/// exception leaves font null, and a font is then built from height, weight and flags
			/// directly.
			/// </summary>
			internal FontObject(MetafilePlayer player, BinaryReader reader)
			{
				this.font = null;
				this.escapement = 0f;

				LogFontStruct logFont = new LogFontStruct();
				logFont.Height = reader.ReadInt32();
				logFont.Width = reader.ReadInt32();
				logFont.Escapement = reader.ReadInt32();
				logFont.Orientation = reader.ReadInt32();
				logFont.Weight = reader.ReadInt32();
				logFont.Italic = reader.ReadByte();
				logFont.Underline = reader.ReadByte();
				logFont.StrikeOut = reader.ReadByte();
				logFont.CharSet = reader.ReadByte();
				logFont.OutPrecision = reader.ReadByte();
				logFont.ClipPrecision = reader.ReadByte();
				logFont.Quality = reader.ReadByte();
				logFont.PitchAndFamily = reader.ReadByte();
				// Trailing nulls from this fixed-length field stay in FaceName until the trim
				// below.
				byte[] faceNameBytes = reader.ReadBytes(64); // 32 * 2
				logFont.FaceName = Encoding.Unicode.GetString(faceNameBytes, 0, faceNameBytes.Length);
				try
				{
					using (System.Drawing.Font logicalFont = System.Drawing.Font.FromLogFont(logFont, player.hdc))
					{
						// The System face is replaced by the name resolved for an earlier System
						// font, cached in a static field shared by all instances.
						bool isSystem = (logFont.FaceName == "System");
						if (isSystem && systemFaceName != null)
						{
							logFont.FaceName = systemFaceName;
						}
						float fontSize = player.TransformLength(logicalFont.Size);
						font = new System.Drawing.Font(logFont.FaceName.TrimEnd(new char[] { ' ', '\0' }), fontSize, logicalFont.Style, logicalFont.Unit, logicalFont.GdiCharSet, logicalFont.GdiVerticalFont);
						if (isSystem && font != null)
						{
							systemFaceName = font.Name;
						}
					}
				}
				catch
				{
				}
				if (font == null)
				{
					// Only the magnitude of the height is used, and sizes are raised to at least
					// 0.5.
					float fontSize = player.TransformLength((float)Math.Abs(logFont.Height));
					if (fontSize <= 0.5f)
					{
						fontSize = 0.5f;
					}
					FontStyle style = FontStyle.Regular;
					// Weight 700 or more counts as bold, e.g. 600 stays regular.
					if (logFont.Weight >= BoldWeight)
					{
						style |= FontStyle.Bold;
					}
					if (logFont.Italic != 0)
					{
						style |= FontStyle.Italic;
					}
					if (logFont.Underline != 0)
					{
						style |= FontStyle.Underline;
					}
					if (logFont.StrikeOut != 0)
					{
						style |= FontStyle.Strikeout;
					}
					font = new System.Drawing.Font(logFont.FaceName, fontSize, style);
				}
				// direction of the y axis decides the sign of the escapement
				if (logFont.Escapement != 0)
				{
					// If a point 100 units down maps above the origin, the y axis is flipped and
					// the angle is negated.
					PointF origin = player.TransformPoint(PointF.Empty);
					PointF down = player.TransformPoint(new PointF(0.0f, 100.0f));
					if (down.Y < origin.Y)
					{
						logFont.Escapement = -logFont.Escapement;
					}
				}
				// Escapement is in tenths of a degree; integer division truncates, so 455 becomes
				// 45 and -455 becomes -45.
				escapement = logFont.Escapement / 10;
			}

			internal System.Drawing.Font Font()
			{
				return font;
			}

			internal float Scale()
			{
				return escapement;
			}

			/// <summary>
			/// A null fontObject throws NullReferenceException.
			/// </summary>
			public static System.Drawing.Font ToFont(FontObject fontObject)
			{
				return fontObject.Font();
			}

			/// <summary>
			/// Updated each time a System font is created successfully, and read by every later
			/// FontObject.
			/// </summary>
			private static string systemFaceName = null;
		}
	}
}
