using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;


namespace Rendering.Util
{
	#region MetafileRenderer
	/// <summary>
	/// Turns EMF records into drawing calls. Coordinates pass through a real GDI device context so
	/// window, viewport, map mode and world transform follow GDI's own rules, then are scaled to
	/// points.
	/// </summary>
	internal abstract class MetafileRenderer
	{
		/// <summary>
		/// Laid out to match LOGFONT for Font.FromLogFont. With automatic character set the face
		/// name is marshalled as wide characters.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
			internal class LogFontData
		{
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
			/// <summary>
			/// Holds at most 32 characters, including the terminating NUL.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=SizeBytes)]
			internal string FaceName;
			internal const int SizeBytes = 32;
		}

		#region ** constants
		protected const int PenTypeAlternate = 2;
		protected const int PenTypeSolidFlag = 4;
		protected const int ClipBoxMask = 8192;
		protected const int DashCapFlat = 16;
		protected const int BrushStyleNull = 128;
		protected const int LineJoinRoundFlag = 1024;
		protected const int ShapeFilledFlag = 2048;
		protected const int TextOptionsFlag = 4096;
		protected const int BrushSolidFlag = 1;
		protected const int BrushHatchFlag = 2;
		protected const int DrawModeNone = 0;
		protected const int DrawModeDefault = 0;
		protected const int DrawModeOne = 1;
		protected const int GraphicsModeAdvanced = 2;
		protected const int ArcCodeSix = 6;
		protected const int PathCodeEight = 8;
		protected const int TextAlignMaskCombo = 24;
		protected const int ZeroCode = 0;
		protected const int OneCode = 1;
		protected const int TwoCode = 2;
		protected const int ThreeCode = 3;
		protected const int FourCode = 4;
		protected const int FiveCode = 5;
		protected const int SevenCode = 7;
		protected const int PenStyleMask = 15;
		protected const int OneCodeAlt = 1;
		protected const int ZeroCodeAlt = 0;
		protected const int LineCapFlatCode = 256;
		protected const int LineCapRoundCode = 512;
		protected const int LineCapMask = 3840;
		protected const int ZeroCodeB = 0;
		protected const int LineJoinBevelCode = 4096;
		protected const int LineJoinMiterCode = 8192;
		protected const int LineJoinMask = 61440;
		protected const int ZeroCodeC = 0;
		protected const int PolyFillWindingFlag = 65536;
		protected const int PenRasterMask = 983040;
		protected const int FontBoldWeight = 700;
		protected const int OneCodeB = 1;
		protected const int TwoCodeB = 2;
		protected const int OneCodeC = 1;
		protected const int TwoCodeC = 2;
		protected const int OneCodeD = 1;
		protected const int TwoCodeD = 2;
		protected const int RopSrcCopy = 13369376;
		protected const int RopSrcPaint = 15597702;
		protected const int RopSrcAnd = 8913094;
		protected const int RopSrcInvert = 6684742;
		protected const int RopDstInvert = 4457256;
		protected const int RopPatInvert = 3342344;
		protected const int RopNotSrcErase = 1114278;
		protected const int RopMergeCopy = 12583114;
		protected const int RopMergePaint = 12255782;
		protected const int RopPatCopy = 15728673;
		protected const int RopPatPaint = 16452105;
		protected const int RopSrcErase = 5898313;
		protected const int RopOther = 5570569;
		protected const int RopBlackness = 66;
		protected const int RopWhiteness = 16711778;
		#endregion

		private static readonly Bitmap _empty = new Bitmap(10, 10);
		#region ** fields
		private Dictionary<int, object> _objects;
		/// <summary>
		/// Static, so it is shared by every instance; see GetStockObject.
		/// </summary>
		private static Dictionary<int, object> _stockObjects;

		/// <summary>
		/// Created on the first save and kept across playbacks.
		/// </summary>
		private Stack<RectangleF> _clipstack;

		protected PointF resolution = PointF.Empty;
		protected PointF currentPosition;
		protected Metafile metafile;
		protected bool useClipBounds = false;
		protected float[] worldTransform = null;
		private Graphics.EnumerateMetafileProc _enumMethod;
		protected EmfPlusRecordType lastRecordType;
		protected RectangleF clipRect = RectangleF.Empty;
		protected PointF[] clipPolygon = null;
		protected DeviceContext deviceContext;
		protected FontObject currentFont = null;
		protected Pen currentPen;
		protected Brush currentBrush;
		protected int textAlign;
		protected SolidBrush textBrush;
		protected SolidBrush backgroundBrush;
		protected bool arcClockwise;
		private IntPtr _hdc;
		protected int stretchMode;
		#endregion
		
		protected MetafileRenderer()
		{
			// The delegate is held in a field so it stays alive while GDI+ calls back into it
			// during enumeration.
			_enumMethod = new Graphics.EnumerateMetafileProc(EnumerateMetafile);
			useClipBounds = false;
		}

		#region ** public members
		/// <summary>
		/// Uses the renderer's own device context when one is set; otherwise a temporary one is
		/// created and disposed after playback.
		/// </summary>
		internal void PlayMetafile(Metafile inputMetafile)
		{
			// render into dummy device context if device context is not initialized
			if (deviceContext != null)
			{
				PlayMetafile(inputMetafile, deviceContext);
			}
			else
			{
				using (DeviceContext dummyDc = new DeviceContext(false))
				{
					PlayMetafile(inputMetafile, dummyDc);
				}
			}
		}
		#endregion

		#region ** private methods
		/// <summary>
		/// Gets Metafile resolution and enumerates
		/// metafile records, drawing them through Graphics.
		/// </summary>
		/// <param name="inputMetafile">Metafile to be rendered.</param>
		/// <param name="dc">Device context providing the handle used for playback.</param>
		private void PlayMetafile(Metafile inputMetafile, DeviceContext dc)
		{
			// Handles, colors, brush, pen and arc direction are reset for every playback. The
			// shared system brushes and pens used here must never be disposed.
			_objects = new Dictionary<int, object>();
			textBrush = (SolidBrush)Brushes.Black;
			backgroundBrush = (SolidBrush)Brushes.Transparent;
			currentBrush = Brushes.Black;
			currentPen = Pens.Black;
			arcClockwise = true;

			resolution = PointF.Empty;
			try
			{
				resolution = new PointF(inputMetafile.HorizontalResolution, inputMetafile.VerticalResolution);
			}
			catch (Exception exc)
			{
				throw new ApplicationException("Cannot get metafile resolution: " + exc.Message);
			}

			// A resolution of zero would divide by zero in every conversion to points, so 96 dpi
			// is assumed.
			if (resolution.X == 0)
			{
				resolution.X = 96;
			}
			if (resolution.Y == 0)
			{
				resolution.Y = 96;
			}

			metafile = GetEmfMetafile(inputMetafile);
			_hdc = dc.GetHdc();

			// Advanced mode is needed for the world transform records to take effect on the
			// context.
			SetGraphicsMode(_hdc, GraphicsModeAdvanced);

			// Nothing is drawn onto this shared bitmap, since the callback never plays records
			// back; it only gives EnumerateMetafile a Graphics to run on. The lock makes
			// concurrent playbacks take turns on it.
			lock (_empty)
			{
				using (Graphics g = Graphics.FromImage(_empty))
				{
					g.EnumerateMetafile(metafile, PointF.Empty, _enumMethod);
				}
			}

			// The handle is only valid while the caller's device context is open, so it is cleared
			// once enumeration ends.
			_hdc = IntPtr.Zero;
			_objects.Clear();
		}

		private Metafile GetEmfMetafile(Metafile inputMetafile)
		{
			if (inputMetafile.GetMetafileHeader().Type == MetafileType.Emf)
			{
				return inputMetafile;
			}
			else
			{
				// convert wmf to emf
				if (deviceContext != null)
				{
					return GetEmfMetafile(inputMetafile, deviceContext);
				}
				else
				{
					// render into dummy device context if device context is not initialized
					using (DeviceContext dummyDc = new DeviceContext(false))
					{
						return GetEmfMetafile(inputMetafile, dummyDc);
					}
				}
			}
		}

		/// <summary>
		/// Converts Wmf-formatted metafile into Emf-formatted metafile.
		/// If inputMetafil is an Emf metafile, doesn't touch it.
		/// </summary>
		/// <param name="inputMetafile">Input Metafile.</param>
		/// <returns>Emf-formatted Metafile.</returns>
		private Metafile GetEmfMetafile(Metafile inputMetafile, DeviceContext dc)
		{
			// if it is an Emf metafile, it needs not to be converted
			if (inputMetafile.GetMetafileHeader().Type != MetafileType.Emf)
			{
				SizeF size = GetPageSizeInPoints(inputMetafile);
				RectangleF bounds = new RectangleF(PointF.Empty, size);
				// A non-EMF picture is converted by drawing it into a new EMF framed in points,
				// the same page size GetPageSizeInPoints gives.
				Metafile z = new Metafile(dc.GetHdc(), bounds, MetafileFrameUnit.Point, EmfType.EmfOnly);
				using (Graphics g = Graphics.FromImage(z))
				{
					bounds = new RectangleF(PointF.Empty, new SizeF(inputMetafile.Size));
					g.DrawImage(inputMetafile, bounds);
				}
				inputMetafile = z;
			}

			return inputMetafile;
		}

		internal static SizeF GetPageSizeInPoints(Image img)
		{
			// Metafile.PhysicalDimension seems to be wrong; it gives size in HIMETRIC units
			// (that wouldn't be so wrong, if MSDN wasn't claiming that
			// "The physical dimensions of a Metafile are specified in .01 millimeter units.")
				
			// float units per inch
			float fux = img.HorizontalResolution;
			float fuy = img.VerticalResolution;
			if (fux == 0)
			{
				fux = 96;
			}
			if (fuy == 0)
			{
				fuy = 96;
			}
			// Pixels become points at the image resolution, rounded to 4 decimals. For example,
			// 960 pixels at 96 dpi gives 720 points.
			float fx = (float)Math.Round(img.Width * 72f / fux, 4);
			float fy = (float)Math.Round(img.Height * 72f / fuy, 4);

			return new SizeF(fx, fy);
		}

		protected abstract float GetScaleX();
		protected abstract float GetScaleY();

		/// <summary>
		/// Called for every record before the built-in handling; see EnumerateMetafile.
		/// </summary>
		protected virtual bool ReadRecordData(BinaryReader readStream, EmfPlusRecordType type, int flags)
		{
			return false;
		}

		protected virtual void MoveToPoint(PointF point)
		{
		}

		/// <summary>
		/// Callback for enumeration of metafile records
		/// </summary>
		/// <param name="recordType">Type of the record.</param>
		/// <param name="flags">Record flags.</param>
		/// <param name="dataSize">Size of data.</param>
		/// <param name="data">Pointer to the record data.</param>
		/// <param name="callbackData">Playback callback.</param>
		/// <returns></returns>
		private bool EnumerateMetafile(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData)
		{
			BinaryReader readStream = null;
			byte[] dataArray = null;

			// Records without data give a null reader here.
			if (data != IntPtr.Zero)
			{
				// Copy the unmanaged record to a managed byte buffer.
				dataArray = new byte[dataSize];
				Marshal.Copy(data, dataArray, 0, dataSize);

				// pass memory data to stream reader
				readStream = new BinaryReader(new MemoryStream(dataArray));
			}

			// Any override of ReadRecordData reads from this same stream, so whatever it consumes
			// moves the position that the handlers below start reading from. The return value is
			// not used; the built-in handling always runs afterwards.
			ReadRecordData(readStream, recordType, flags);

			switch (recordType)
			{
				case EmfPlusRecordType.EmfGdiComment:
					DoGdiComment(readStream);
					break;
				case EmfPlusRecordType.EmfIntersectClipRect:
					// An empty clip rectangle means no clipping, so the first rectangle is taken
					// as it is.
					if (clipRect != RectangleF.Empty)
					{
						clipRect = RectangleF.Intersect(clipRect, ReadRectangle(readStream));
					}
					else
					{
						clipRect = ReadRectangle(readStream);
					}
					// A rectangle lying entirely left of or above the origin resets clipping.
					if (clipRect.Bottom < 0 || clipRect.Right < 0)
					{
						clipRect = RectangleF.Empty;
					}
					break;
				case EmfPlusRecordType.EmfExtSelectClipRgn:
					// read clipping region: an empty region resets clipping
					int cbRgnData = readStream.ReadInt32();
					int iMode = readStream.ReadInt32();

					// A region with no data removes both the rectangle and the polygon.
					if(cbRgnData == 0) 
					{
						clipRect = RectangleF.Empty;
						clipPolygon = null;
					}
					else
					{
						// These are the region header's size, type, rectangle count and buffer
						// size, followed by its bounds.
						readStream.ReadInt32();
						readStream.ReadInt32();
						int count = readStream.ReadInt32();
						readStream.ReadInt32();
                        RectangleF rcBounds = ReadRectangle(readStream);

						clipPolygon = null;
						// treat complex regions
						if (count > 1) 
						{
							// EmfExtSelectClipRgn has no vector information, only rectangles
							// to scan over. This is too slow for us, so we use an approximation
							// by filling between center left and center right.

							List<PointF> _lastclip = new List<PointF>();
							List<PointF> _lastclip2 = new List<PointF>();

							float centerY = rcBounds.Top + rcBounds.Height / 2;

							for (int ix = 0; ix < count; ix++)
							{
								var r = ReadRectangle(readStream);
								if (r.Top <= centerY)
								{
									_lastclip.Add(new PointF(r.Left, r.Top));
									_lastclip2.Add(new PointF(r.Right, r.Top));
								}
								if (r.Bottom > centerY)
								{
									_lastclip.Add(new PointF(r.Left, r.Bottom));
									_lastclip2.Add(new PointF(r.Right, r.Bottom));
								}
							}
							// The right-hand points are appended in reverse so the polygon runs
							// down the left side and back up the right. The example above becomes
							// (0,0), (0,60), (10,60), (10,0).
							for (int kx = _lastclip2.Count - 1; kx >= 0; kx--)
							{
								_lastclip.Add(_lastclip2[kx]);
							}
							clipPolygon = _lastclip.ToArray();
						}
						
                        // Intersect, union and copy are applied to the bounding rectangle. Other
                        // modes leave the clip rectangle unchanged.
                        switch (iMode) 
						{
                            case 1: // RGN_AND
                                clipRect = RectangleF.Intersect(rcBounds, clipRect);
                                break;
                            case 2: // RGN_OR
                                clipRect = RectangleF.Union(rcBounds, clipRect);
                                break;
                            case 5: // RGN_COPY
                                clipRect = rcBounds;
                                break;
						}

						if (clipRect.Bottom < 0 || clipRect.Right < 0)
						{
							clipRect = RectangleF.Empty;
						}
					}
					break;
				case EmfPlusRecordType.EmfExtTextOutA:
					DoTextOut(readStream, false);
					break;
				case EmfPlusRecordType.EmfExtTextOutW:
					DoTextOut(readStream, true);
					break;
                case EmfPlusRecordType.EmfSetStretchBltMode:
                    stretchMode = readStream.ReadInt32();
                    break;
                // ex: appears in inserted bitmaps generated by GDI
				case EmfPlusRecordType.EmfStretchDIBits: 
					{
						// The rectangles only follow here. The reads must keep this exact order
						// because the record fields are positional.
						RectangleF rSrc = ReadBoundsRect(readStream);

						PointF pDst = ReadPoint(readStream);
						ReadPoint(readStream);	// source origin
						ReadSize(readStream);	// source extents

						int offBmiSrc = readStream.ReadInt32();
						int cbBmiSrc = readStream.ReadInt32();
						int offBitsSrc = readStream.ReadInt32(); 
						int cbBitsSrc = readStream.ReadInt32();
						readStream.ReadInt32();	// UsageSrc
						int dwRop = readStream.ReadInt32();		// BitBlt raster operation

						// The destination size comes after the raster operation in this record, so
						// it is read last.
						SizeF sDst = ReadSize(readStream);

						// set destination rectangle
						RectangleF rDst = new RectangleF(pDst, sDst);

						// The bitmap offsets count from the start of the record, which is why the
						// raw record pointer is passed along with the stream.
						DrawDibBits(readStream, data, rDst, rSrc, dwRop, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc);
					}						
					break;
				case EmfPlusRecordType.EmfStretchBlt :
					{
						// retrieve bounds
						RectangleF rSrc = ReadBoundsRect(readStream);
						// retrieve destination point
						PointF pDst = ReadPoint(readStream);
						// retrieve destination size
						SizeF sDst = ReadSize(readStream);

						int dwRop = readStream.ReadInt32();		// BitBlt raster operation
						ReadPoint(readStream);	// source origin

						ReadTransform(readStream);	// source transform
						readStream.ReadInt32();	// background color
						readStream.ReadInt32();	// usage

						int offBmiSrc = readStream.ReadInt32();
						int cbBmiSrc = readStream.ReadInt32();
						int offBitsSrc = readStream.ReadInt32();	
						int cbBitsSrc = readStream.ReadInt32();

						ReadSize(readStream);	// source extents

						// set destination rectangle
						RectangleF rDst = new RectangleF(pDst, sDst);

						// StretchBlt erasing is not supported, fills the rectangle with the current brush instead
						if (dwRop == RopPatCopy && cbBmiSrc == 0)
						{
							FillRect(rDst);
						}
						else if (dwRop == RopSrcCopy || dwRop == RopSrcPaint)
						{
							if (offBmiSrc != 0) 
							{
								DrawDibBits(readStream, data, rDst, rSrc, dwRop, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc);
							}
						}
					}
					break;
				case EmfPlusRecordType.EmfBitBlt :
					{
						// retrieve bounds and destination
						RectangleF rSrc = ReadBoundsRect(readStream);
						PointF pDst = ReadPoint(readStream);
						SizeF sDst = ReadSize(readStream);

						int dwRop = readStream.ReadInt32();		// BitBlt raster operation

						ReadPoint(readStream);	// source origin
						ReadTransform(readStream);	// source transform
						readStream.ReadInt32();	// background color
						readStream.ReadInt32();	// usage
						readStream.ReadInt32();	// offset source bitmap info
						int cbBmiSrc = readStream.ReadInt32();
						readStream.ReadInt32();	// offset source bits
						readStream.ReadInt32();	// size source bits

						// set destination rectangle
						RectangleF rDst = new RectangleF(pDst, sDst);

						// BitBlt erasing is not supported, fills the rectangle with the current brush instead
						if (dwRop == RopPatCopy && cbBmiSrc == 0)
						{
							// Here the fill is limited to the record bounds when they are present.
							// Other raster operations draw nothing.
							if (!rSrc.IsEmpty)
							{
								rDst = RectangleF.Intersect(rSrc, rDst);
							}
							FillRect(rDst);
						}
					}
					break;
				case EmfPlusRecordType.EmfCreateBrushIndirect:
					{
						uint idObj = readStream.ReadUInt32();
						// Handles are keyed by their record id. Dictionary.Add throws if an id is
						// created again before it has been deleted.
						_objects.Add((int)idObj, ReadLogBrush(readStream));
					}
					break;
				case EmfPlusRecordType.EmfCreatePen:
					{
						uint idObj = readStream.ReadUInt32();
						_objects.Add((int)idObj, ReadLogPen(readStream));
					}
					break;

				case EmfPlusRecordType.EmfExtCreatePen:
					{
						uint idObj = readStream.ReadUInt32();
						_objects.Add((int)idObj, CreateExtPenObject(readStream));
					}
					break;

				case EmfPlusRecordType.EmfExtCreateFontIndirect:
					{
						uint idObj = readStream.ReadUInt32();
						_objects.Add((int)idObj, ReadFontObject(readStream));
					}
					break;

				case EmfPlusRecordType.EmfSelectObject:
					{
						uint idObj = readStream.ReadUInt32();

						// get object from dictionary or from stock objects
						object o = ((idObj & 0x80000000) == 0) ? _objects[(int)idObj] : GetStockObject((int)idObj); 

						// Selected objects that are not a font, brush or pen leave the current
						// selection as it is.
						if (o is FontObject) currentFont = (FontObject)o;
						if (o is Brush) currentBrush = (Brush)o;
						if (o is Pen) currentPen = (Pen)o;
					}
					break;

				case EmfPlusRecordType.EmfDeleteObject:
					// Delete the object with the specified handle. The object can be any 
					// graphics object — pen, brush, font, palette, region, or device 
					// independent bitmap.
					_objects.Remove((int)readStream.ReadUInt32());
					break;

				case EmfPlusRecordType.EmfCreateMonoBrush:
				case EmfPlusRecordType.EmfCreateDibPatternBrushPt:
					{
						uint idObj = readStream.ReadUInt32();
						// Monochrome and pattern brushes are kept under their handle as a plain
						// gray brush, so selecting them fills with gray.
						_objects.Add((int)idObj, Brushes.Gray);
					}
					break;
				case EmfPlusRecordType.EmfSetTextColor:
					// Sets the text color for the specified device context to the specified color.
					textBrush = new SolidBrush(ColorTranslator.FromWin32(readStream.ReadInt32()));
					break;
				case EmfPlusRecordType.EmfSetBkColor:
					// Sets the background color for the specified device context to the specified color.
					backgroundBrush = new SolidBrush(ColorTranslator.FromWin32(readStream.ReadInt32()));
					break;
				case EmfPlusRecordType.EmfSetTextAlign:
					// Sets text alignment for a specified device context.
					textAlign = readStream.ReadInt32();
					break;
				case EmfPlusRecordType.EmfMoveToEx:
					// Updates the current position for the specified device context.
					currentPosition = ReadPoint(readStream);
					MoveToPoint(currentPosition);
					break;
				case EmfPlusRecordType.EmfLineTo:
					// Draws a line from the current position up to, but not including, 
					// the specified point.
					PointF newCurrentPos = ReadPoint(readStream);

					// Besides drawing the line, the end point becomes the current position.
					DrawLine(currentPosition, newCurrentPos);

					// Updates current position to newCurrentPos
					currentPosition = newCurrentPos;
					break;
				case EmfPlusRecordType.EmfRectangle:
					// Draws a rectangle.
					DrawRectangle(ReadRectangle(readStream));					
					break;
				case EmfPlusRecordType.EmfEllipse:
					// Draws an ellipse.
					DrawEllipse(ReadRectangle(readStream));
					break;
				case EmfPlusRecordType.EmfRoundRect:
					// Draws a rectangle with rounded corners.
					RectangleF rect = ReadRectangle(readStream);
					SizeF size = ReadSize(readStream);
					// The record gives the full width and height of the corner ellipse, and these
					// become radii, e.g. 20 x 10 gives 10 x 5.
					size.Width /= 2;
					size.Height /= 2;

					DrawRoundedRect(rect, size);
					break;
				case EmfPlusRecordType.EmfPie:
					// Draws a pie-shaped wedge bounded by the intersection of an 
					// ellipse and two radials.
					DrawArc(readStream, true, true);
					break;
				case EmfPlusRecordType.EmfChord:
					// Draws a chord (a region bounded by the intersection of an ellipse 
					// and a line segment, called a secant).
					DrawArc(readStream, false, true);
					break;
				case EmfPlusRecordType.EmfRoundArc:
				case EmfPlusRecordType.EmfArcTo:
					// Draws an arc.
					DrawArc(readStream, false, false);
					break;
				case EmfPlusRecordType.EmfSetArcDirection:
					// Sets the drawing direction to be used for arc and rectangle 
					// functions.
					arcClockwise = readStream.ReadInt32() == 2;
					break;
				case EmfPlusRecordType.EmfBeginPath:
				case EmfPlusRecordType.EmfEndPath:
				case EmfPlusRecordType.EmfCloseFigure:
				case EmfPlusRecordType.EmfFillPath:
				case EmfPlusRecordType.EmfStrokeAndFillPath:
				case EmfPlusRecordType.EmfStrokePath:
				case EmfPlusRecordType.EmfSelectClipPath: 
				case EmfPlusRecordType.EmfAbortPath:
					HandlePathRecord(recordType);
					break;
				case EmfPlusRecordType.EmfPolygon:
					// Draws a polygon consisting of two or more vertices connected by 
					// straight lines.
					DrawPoly(readStream, false, true, false);
					break;
				case EmfPlusRecordType.EmfPolyline:
					// Draws a series of line segments by connecting the points in the 
					// specified array.
					DrawPoly(readStream, false, false, false);
					break;
				case EmfPlusRecordType.EmfPolyLineTo:
					// Draws one or more line segments.
					DrawPoly(readStream, false, false, true);
					break;
				case EmfPlusRecordType.EmfPolygon16:
					// Draws a polygon consisting of two or more vertices connected by 
					// straight lines.
					DrawPoly(readStream, true, true, false);
					break;
				case EmfPlusRecordType.EmfPolyline16:
					// Draws a series of line segments by connecting the points in the 
					// specified array.
					DrawPoly(readStream, true, false, false);
					break;
				case EmfPlusRecordType.EmfPolylineTo16:
					// Draws one or more line segments.
					DrawPoly(readStream, true, false, true);
					break;
				case EmfPlusRecordType.EmfPolyPolygon:
					// Draws a series of closed polygons. Each polygon is outlined by 
					// using the current pen and filled by using the current polygon 
					// fill mode. The polygons drawn by this function can overlap.
					DrawPolyPoly(readStream, false, true);
					break;
				case EmfPlusRecordType.EmfPolyPolyline:
					// Draws a series of line segments. Each line segment is drawn by 
					// using the current pen. The line segments can overlap.
					DrawPolyPoly(readStream, false, false);
					break;
				case EmfPlusRecordType.EmfPolyPolygon16:
					// Draws a series of closed polygons. Each polygon is outlined by 
					// using the current pen and filled by using the current polygon 
					// fill mode. The polygons drawn by this function can overlap.
					DrawPolyPoly(readStream, true, true);
					break;
				case EmfPlusRecordType.EmfPolyPolyline16:
					// Draws a series of line segments. Each line segment is drawn by 
					// using the current pen. The line segments can overlap.
					DrawPolyPoly(readStream, true, false);
					break;
				case EmfPlusRecordType.EmfPolyBezier:
					// Draws one or more Bezier curves.
					DrawPolyBezier(readStream, false, false);
					break;
				case EmfPlusRecordType.EmfPolyBezierTo:
					// Draws one or more Bezier curves.
					DrawPolyBezier(readStream, false, true);
					break;
				case EmfPlusRecordType.EmfPolyBezier16:
					// Draws one or more Bezier curves.
					DrawPolyBezier(readStream, true, false);
					break;
				case EmfPlusRecordType.EmfPolyBezierTo16:
					DrawPolyBezier(readStream, true, true);
					break;
				case EmfPlusRecordType.EmfSetPolyFillMode:
					{
						// Only 1 selects alternate filling; every other value selects winding.
						FillMode mode= (readStream.ReadInt32() == 1) ? FillMode.Alternate : FillMode.Winding;
						SetPolyFillMode(mode);
					}
                    break;
                case EmfPlusRecordType.EmfFillRgn:
                    DrawRegion(readStream);
                    break;
				case EmfPlusRecordType.EmfSaveDC:
				case EmfPlusRecordType.EmfRestoreDC:
					SaveOrRestoreState(recordType, readStream);
					break;
				case EmfPlusRecordType.EmfSetWorldTransform:
				case EmfPlusRecordType.EmfModifyWorldTransform:
					DoSetWorldTransform(recordType, readStream);
					break;
				case EmfPlusRecordType.EmfSetWindowExtEx:
				case EmfPlusRecordType.EmfSetWindowOrgEx:
				case EmfPlusRecordType.EmfSetViewportExtEx:
				case EmfPlusRecordType.EmfSetViewportOrgEx:
				case EmfPlusRecordType.EmfScaleViewportExtEx:
				case EmfPlusRecordType.EmfScaleWindowExtEx:
					DoExtents(recordType, readStream);
					break;
				case EmfPlusRecordType.EmfSetMapMode:
					DoSetMapMode(readStream);
					break;
			}

			// While a record is being handled, this still holds the type of the previous record.
			lastRecordType = recordType;

			return true;
		}
		#endregion

		/// <summary>
		/// Processes GDI comment records. Following data structure for comments is supported:
		/// 1) u_int32 size = data size of the record in bytes (excluding padding)
		/// 2) u_int32 identifier == 2290614273u
		/// 3) RECTL rect
		/// 4) u_int32 string length
		/// 5) Unicode string, padded to 4-byte boundary
		/// </summary>
		/// <param name="readStream"></param>
		private void DoGdiComment(BinaryReader readStream) 
		{
			int recordSize = readStream.ReadInt32();
			// too short to be our record
			if (recordSize < 20) 
			{
				return;
			}

			uint identifier = readStream.ReadUInt32();
			// not our record
			if (identifier != 2290614273u) 
			{
				return;
			}

			RectangleF textRect = ReadRectangle(readStream);
			int length = readStream.ReadInt32();

			// reading padded string
			byte[] data = readStream.ReadBytes(ClampToRemaining(readStream, 2L * length));
			string text = System.Text.Encoding.Unicode.GetString(data);

			DrawTextRect(textRect, text);
		}


		/// <summary>
		/// Prepare text information and draws it using the 
		/// specified font and brush.
		/// </summary>
		/// <param name="readStream">Binary Data with text settings.</param>
		/// <param name="isUnicode">Specifies whether unicode functions are used.</param>
		private void DoTextOut(BinaryReader readStream, bool isUnicode)
		{
			// Recreate the bounding rectangle and starting point 
			// for the string.
			RectangleF bounds = ReadBoundsRect(readStream);
			int graphicsMode = readStream.ReadInt32();
			// Skip the scale factors
			readStream.ReadSingle();
			readStream.ReadSingle();
			PointF point = ReadPoint(readStream);
			int charsCount = readStream.ReadInt32();
			int offString = readStream.ReadInt32();
			int optionFlags = readStream.ReadInt32();

			// create clipping area from extTextRectangle
			RectangleF rect = ReadRectangle(readStream);
			int offDx = readStream.ReadInt32();

			// TA_UPDATECP: text starts at the current position
			if ((textAlign & 1) == 1)
			{
				point = currentPosition;
			}

			// read character spacing array
			int[] dx = null;
			// The spacing array is read only when the whole of it lies inside the record.
			// Otherwise dx stays null and the glyphs are drawn without per-character advances.
			if((offDx > 8) && charsCount >= 0 && (offDx - 8 + 4L * charsCount <= readStream.BaseStream.Length))
			{
				dx = new int[charsCount];
				readStream.BaseStream.Position = offDx - 8;
				for (int i = 0;  i < charsCount; i++)
				{
					dx[i] = readStream.ReadInt32();
				}
			}

			// draw text background
			if ((optionFlags & 0x0002) != 0)
			{
				Brush oldBrush = currentBrush;
				currentBrush = backgroundBrush;
				FillRect(rect);
				currentBrush = oldBrush;
			}

			if(charsCount == 0) return;

			//~~~ TEXT CLIPPING
			// check if flag ETO_CLIPPED is on
			PointF[] arSt = null;
			// When the record carries no clip flag, a clipping area is derived from the current
			// state, and the flag is set whenever one is found.
			if ((optionFlags & 4) != 4)
			{
				if (graphicsMode == GraphicsModeAdvanced && useClipBounds)
				{
					// In advanced mode with clip bounds enabled, a record with no options at all
					// is clipped to its bounds, then to the current clip rectangle. The polygon is
					// used only when no rectangle is left.
					if (optionFlags == 0)
					{
						rect = bounds;
						optionFlags |= 4;
					}

					if (clipRect != RectangleF.Empty)
					{
						rect = rect.IsEmpty ? clipRect : RectangleF.Intersect(rect, clipRect);
						optionFlags |= 4;
					}

					if (rect.IsEmpty && clipPolygon != null && clipPolygon.Length > 2)
					{
						arSt = clipPolygon;
						optionFlags |= 4;
					}
				}
				else if (graphicsMode == 1 && optionFlags == 0 && rect.IsEmpty)
				{
					if (clipPolygon != null && clipPolygon.Length > 2)
					{
						arSt = clipPolygon;
						optionFlags |= 4;
					}
					else if (clipRect != RectangleF.Empty)
					{
						rect = clipRect;
						optionFlags |= 4;
					}
				}
			}
			else if (bounds.Contains(rect))
			{
				rect = bounds;
			}
			else if (!bounds.IsEmpty)
			{
				rect = RectangleF.Intersect(rect, bounds);
			}

			// remove clipping flag if no clipping rectangle
			if (rect.IsEmpty && arSt == null)
			{
				optionFlags &= ~4;
			}

			// go to string offset in stream, calculated from the beginning of the record
			readStream.BaseStream.Position = offString - 8;
			string text = string.Empty;

			if (isUnicode)
			{
				byte[] bytes = readStream.ReadBytes(ClampToRemaining(readStream, 2L * charsCount));
				text = System.Text.Encoding.Unicode.GetString(bytes);
			}
			else 
			{
				byte[] bytes = readStream.ReadBytes(ClampToRemaining(readStream, charsCount));
				// Single-byte text is decoded with the system's default code page.
				text = System.Text.Encoding.Default.GetString(bytes);
			}

			// Blank text or a missing font skips drawing, although the background may already have
			// been filled.
			if (text.Trim().Length == 0 || currentFont == null) return;

			DrawGlyphs(point, bounds, rect, text, optionFlags, dx, arSt);
		}

		/// <summary>
		/// Processes Arc, Pie and Chord records.
		/// </summary>
		/// <param name="readStream">Binary Data with arc settings.</param>
		/// <param name="pie">True for Pie record, false for others.</param>
		private void DrawArc(BinaryReader readStream, bool pie, bool chord)
		{
			RectangleF arcRect = ReadRectangle(readStream);

			PointF start = ReadPoint(readStream);
			PointF end = ReadPoint(readStream);

			DrawArcShape(arcRect, start, end, pie, chord);
		}

		/// <summary>
		/// Draws polygon.
		/// </summary>
		/// <param name="readStream">Binary Data with polygon settings.</param>
		/// <param name="int16PointCount">True for Int16 coordinates, false for Int32.</param>
		private void DrawPoly(BinaryReader readStream, bool int16PointCount, bool close, bool addPoint)
		{
			ReadRectangle(readStream);	// apparently ignored
			int pointCount = ReadItemCount(readStream, int16PointCount ? 4 : 8);
			if(addPoint) 
			{
				// The "To" variants start at the current position, so 3 points in the record give
				// a 4-point figure that begins there.
				pointCount++;
			}

			PointF [] points = new PointF[pointCount];
			int firstPos = 0;
			if (addPoint)
			{
				points[firstPos++] = currentPosition;
			}

			for (int i = firstPos; i < pointCount; i++)
			{
				points[i] = int16PointCount ? ReadPointShort(readStream) : ReadPoint(readStream);
			}

			DrawPointsShape(points, close);
			if (addPoint)
			{
				// The last point becomes the current position for the next "To" record or LineTo.
				currentPosition = points[pointCount - 1];
			}
		}

		/// <summary>
		/// Draws PolyPolygon.
		/// </summary>
		/// <param name="readStream">Binary Data with poygon settings.</param>
		/// <param name="int16PointCount">True for Int16 coordinates, false for Int32.</param>
		private void DrawPolyPoly(BinaryReader readStream, bool int16PointCount, bool close)
		{
			ReadRectangle(readStream);	// bounds, apparently ignored
			int polynum = ReadItemCount(readStream, 4);
			readStream.ReadInt32();		// points count, apparently ignored

			int[] counts = new int[polynum];
			long totalPoints = 0;
			for(int pi = 0; pi < polynum; pi++)
			{
				counts[pi] = readStream.ReadInt32();
				if (counts[pi] < 0)
				{
					throw new EndOfStreamException();
				}
				totalPoints += counts[pi];
			}
			long remaining = readStream.BaseStream.Length - readStream.BaseStream.Position;
			// Counts are summed as a long so that several large counts cannot wrap around. The
			// total must fit in the bytes that are left, 4 per 16-bit point and 8 per 32-bit
			// point, before any array is allocated.
			if (totalPoints > remaining / (int16PointCount ? 4 : 8))
			{
				throw new EndOfStreamException();
			}

			PointF[][] points = new PointF[polynum][];
			for(int pi = 0; pi < polynum; pi++)
			{
				points[pi] = new PointF[counts[pi]];
			}

			for(int pi = 0; pi < polynum; pi++)
			{
				for(int ppi = 0; ppi < points[pi].Length; ppi++)
				{
					points[pi][ppi] = int16PointCount ? ReadPointShort(readStream) : ReadPoint(readStream);
				}
			}

			DrawMultiPolygon(points, close);
		}

		/// <summary>
		/// Draws Poly Bezier curve.
		/// </summary>
		/// <param name="readStream">Binary Data with curve settings.</param>
		/// <param name="int16PointCount">True for Int16 coordinates, false for Int32.</param>
		private void DrawPolyBezier(BinaryReader readStream, bool int16PointCount, bool addPoint)
		{
			ReadRectangle(readStream);	// ignored?
			int pointCount = ReadItemCount(readStream, int16PointCount ? 4 : 8);
			if(addPoint) 
			{
				pointCount++;
			}

			PointF[] points = new PointF[pointCount];
			int firstPos = 0;
			if (addPoint)
			{
				points[firstPos++] = currentPosition;
			}

			for(int i = firstPos; i < points.Length; i++) 
			{
				points[i] = int16PointCount ? ReadPointShort(readStream) : ReadPoint(readStream);
			}

			// The control points go to DrawPolyline as read; any curve fitting happens in the
			// override.
			DrawPolyline(points);

			if (addPoint)
			{
				// The last point becomes the current position for the next "To" record or LineTo.
				currentPosition = points[points.Length - 1];
			}
		}

		/// <summary>
		/// Filles given region with brush, described in EmfFillRgn command.
		/// </summary>
		/// <param name="readStream">Stream to read metafile commands from.</param>
		private void DrawRegion(BinaryReader readStream)
		{
			RectangleF filledRect = ReadBoundsRect(readStream);
			readStream.ReadInt32();//region data size - unneccesary for the moment
			int idBrushDC = readStream.ReadInt32();
			// Only the bounding rectangle of the region is filled, not its exact shape.
			object stockObject = (idBrushDC & 0x80000000) == 0 ? _objects[idBrushDC] : GetStockObject((int)idBrushDC); 

			Brush br = (Brush)stockObject;
			// Brushes other than solid ones leave the region unfilled. The current brush is
			// restored afterwards.
			if(br != null && br is SolidBrush) // using only SolidBrush
			{
				Brush temp = currentBrush;
				currentBrush = br;
				FillRect(filledRect);
				currentBrush = temp;
			}
		}

		/// <summary>
		/// Reads an item count and checks that the record holds that many items.
		/// </summary>
		/// <param name="readStream">Stream to read metafile commands from.</param>
		/// <param name="itemSize">Size of one item in bytes.</param>
		/// <returns>Item count.</returns>
		private static int ReadItemCount(BinaryReader readStream, int itemSize)
		{
			int count = readStream.ReadInt32();
			long remaining = readStream.BaseStream.Length - readStream.BaseStream.Position;
			// Each item must fit in the bytes still left in the record. With 20 bytes left and
			// 8-byte items, at most 2 are accepted. Negative counts and larger counts throw
			// EndOfStreamException, just as a short read would.
			if (count < 0 || count > remaining / itemSize)
			{
				throw new EndOfStreamException();
			}
			return count;
		}

		/// <summary>
		/// Limits a byte count to the bytes left in the record.
		/// </summary>
		/// <param name="readStream">Stream to read metafile commands from.</param>
		/// <param name="count">Requested byte count.</param>
		/// <returns>Byte count to read.</returns>
		private static int ClampToRemaining(BinaryReader readStream, long count)
		{
			long remaining = readStream.BaseStream.Length - readStream.BaseStream.Position;
			// The position can lie past the end after a seek to a record offset, so the remaining
			// count is floored at zero. A request for 100 bytes with 40 left reads 40, and the
			// text comes out shorter instead of throwing.
			return (int)Math.Min(count, Math.Max(remaining, 0L));
		}

		/// <summary>
		/// Reads a bounds rectangle whose right and bottom edges are inclusive
		/// and scales it to points without the device transform.
		/// </summary>
		/// <param name="readStream">Stream to read metafile commands from.</param>
		/// <returns>Scaled rectangle.</returns>
		internal RectangleF ReadBoundsRect(BinaryReader readStream)
		{
			float left = readStream.ReadInt32() * 72f / resolution.X * GetScaleX();
			float top = readStream.ReadInt32() * 72f / resolution.Y * GetScaleY();
			// Bounds edges are inclusive, hence the +1. A left of 0 and right of 9 gives a width
			// of 10 units, i.e. 7.5 points at 96 dpi before scaling. Bounds are already in device
			// units, so no LPtoDP is applied here.
			float right = (readStream.ReadInt32() + 1) * 72f / resolution.X * GetScaleX();
			float bottom = (readStream.ReadInt32() + 1) * 72f / resolution.Y * GetScaleY();
			return new RectangleF(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// Reads a rectangle given by two transformed corner points.
		/// </summary>
		/// <param name="readStream">Stream to read metafile commands from.</param>
		/// <returns>Transformed rectangle.</returns>
		internal RectangleF ReadRectangle(BinaryReader readStream)
		{
			PointF topLeft = ReadPoint(readStream);
			PointF bottomRight = ReadPoint(readStream);
			// Each corner is mapped on its own. When an axis is flipped, width or height comes out
			// negative.
			return new RectangleF(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
		}

		/// <summary>
		/// Reads a point with Int32 coordinates and transforms it.
		/// </summary>
		/// <param name="readStream">Stream to read metafile commands from.</param>
		/// <returns>Transformed point.</returns>
		internal PointF ReadPoint(BinaryReader readStream)
		{
			Point p = Point.Empty;
			p.X = readStream.ReadInt32();
			p.Y = readStream.ReadInt32();
			return ToDevicePoint(p);
		}

		/// <summary>
		/// Reads a point with Int16 coordinates and transforms it.
		/// </summary>
		/// <param name="readStream">Stream to read metafile commands from.</param>
		/// <returns>Transformed point.</returns>
		internal PointF ReadPointShort(BinaryReader readStream)
		{
			Point p = Point.Empty;
			p.X = readStream.ReadInt16();
			p.Y = readStream.ReadInt16();
			return ToDevicePoint(p);
		}

		/// <summary>
		/// Reads a size and transforms it relative to the transformed origin.
		/// </summary>
		/// <param name="readStream">Stream to read metafile commands from.</param>
		/// <returns>Transformed size.</returns>
		internal SizeF ReadSize(BinaryReader readStream)
		{
			PointF origin = ToDevicePoint(PointF.Empty);
			PointF p = ReadPoint(readStream);
			// Measured against the transformed origin so translation cancels. The sign is kept, so
			// a flipped axis gives a negative size.
			return new SizeF(p.X - origin.X, p.Y - origin.Y);
		}

		/// <summary>
		/// Reads a LOGBRUSH structure and creates a solid brush from it.
		/// </summary>
		/// <param name="readStream">Stream to read metafile commands from.</param>
		/// <returns>Created brush.</returns>
		private Brush ReadLogBrush(BinaryReader readStream)
		{
			int style = readStream.ReadInt32();
			int color = readStream.ReadInt32();
			readStream.ReadInt32();	// hatch
			// BS_NULL gives a transparent brush
			Color brushColor = style == 1 ? Color.Transparent : ColorTranslator.FromWin32(color);
			return new SolidBrush(brushColor);
		}

		/// <summary>
		/// Reads a LOGPEN structure and creates a pen from it.
		/// </summary>
		/// <param name="readStream">Stream to read metafile commands from.</param>
		/// <returns>Created pen.</returns>
		private Pen ReadLogPen(BinaryReader readStream)
		{
			int style = readStream.ReadInt32();
			SizeF width = ReadSize(readStream);
			int color = readStream.ReadInt32();
			// Only the dash bits are passed on, so these pens always get round caps and round
			// joins. Only the x component of the width point is used.
			return CreateStyledPen(color, width.Width, style & PenStyleMask, new float[0]);
		}

		/// <summary>
		/// Reads an EXTLOGPEN structure and creates a pen from it.
		/// </summary>
		/// <param name="readStream">Stream to read metafile commands from.</param>
		/// <returns>Created pen.</returns>
		protected Pen CreateExtPenObject(BinaryReader readStream)
		{
			readStream.ReadInt32();	// offset bitmap info
			readStream.ReadInt32();	// size bitmap info
			readStream.ReadInt32();	// offset bits
			readStream.ReadInt32();	// size bits
			int style = readStream.ReadInt32();
			int width = readStream.ReadInt32();
			readStream.ReadInt32();	// brush style
			int color = readStream.ReadInt32();
			readStream.ReadInt32();	// hatch
			int entryCount = ReadItemCount(readStream, 4);
			float[] pattern = new float[entryCount];
			for (int i = 0; i < entryCount; i++)
			{
				// Dash lengths are in logical units and are converted the same way as the pen
				// width.
				pattern[i] = ToDeviceLength(readStream.ReadInt32());
			}
			return CreateStyledPen(color, ToDeviceLength(width), style, pattern);
		}

		/// <summary>
		/// Creates a pen with the dash style, end caps and line join given by a GDI pen style.
		/// </summary>
		/// <param name="color">Win32 pen color.</param>
		/// <param name="width">Pen width.</param>
		/// <param name="style">GDI pen style.</param>
		/// <param name="pattern">Custom dash pattern.</param>
		/// <returns>Created pen.</returns>
		protected Pen CreateStyledPen(int color, float width, int style, float[] pattern)
		{
			// PS_NULL gives a transparent pen
			Color penColor = (style & PenStyleMask) == 5 ? Color.Transparent : ColorTranslator.FromWin32(color);
			Pen pen = new Pen(penColor, width);

			switch (style & PenStyleMask)
			{
				case 1: // PS_DASH
					pen.DashStyle = DashStyle.Dash;
					break;
				case 2: // PS_DOT
					pen.DashStyle = DashStyle.Dot;
					break;
				case 3: // PS_DASHDOT
					pen.DashStyle = DashStyle.DashDot;
					break;
				case 4: // PS_DASHDOTDOT
					pen.DashStyle = DashStyle.DashDotDot;
					break;
				case 7: // PS_USERSTYLE
					pen.DashStyle = DashStyle.Custom;
					pen.DashPattern = pattern;
					break;
			}

			// Cap and join bits of zero mean round, which is also what plain LOGPEN pens end up
			// with.
			switch (style & LineCapMask)
			{
				case 0: // PS_ENDCAP_ROUND
					pen.StartCap = pen.EndCap = LineCap.Round;
					pen.DashCap = DashCap.Round;
					break;
				case 256: // PS_ENDCAP_SQUARE
					pen.StartCap = pen.EndCap = LineCap.Square;
					pen.DashCap = DashCap.Flat;
					break;
				case 512: // PS_ENDCAP_FLAT
					pen.StartCap = pen.EndCap = LineCap.Flat;
					pen.DashCap = DashCap.Flat;
					break;
			}

			switch (style & LineJoinMask)
			{
				case 0: // PS_JOIN_ROUND
					pen.LineJoin = LineJoin.Round;
					break;
				case 4096: // PS_JOIN_BEVEL
					pen.LineJoin = LineJoin.Bevel;
					break;
				case 8192: // PS_JOIN_MITER
					pen.LineJoin = LineJoin.Miter;
					break;
			}

			return pen;
		}

		/// <summary>
		/// Reads a logical font and creates a font object from it.
		/// </summary>
		/// <param name="readStream">Stream to read metafile commands from.</param>
		/// <returns>Created font object.</returns>
		protected FontObject ReadFontObject(BinaryReader readStream)
		{
			return new FontObject(this, readStream);
		}

		/// <summary>
		/// Reads an XFORM structure.
		/// </summary>
		/// <param name="readStream">Stream to read metafile commands from.</param>
		/// <returns>Transformation array of six elements.</returns>
		protected float[] ReadTransform(BinaryReader readStream)
		{
			float[] mat = new float[6];
			for (int i = 0; i < mat.Length; i++)
			{
				// The six values are read in XFORM order: eM11, eM12, eM21, eM22, eDx, eDy.
				mat[i] = readStream.ReadSingle();
			}
			return mat;
		}

		/// <summary>
		/// Used when drawing DIBs to correctly use strecht mode
		/// </summary>
		/// <param name="hdc"></param>
		/// <param name="iStretchMode"></param>
		/// <returns></returns>
		[DllImport("GDI32.DLL")]
		internal static extern int SetStretchBltMode(IntPtr hdc, int iStretchMode);

		/// <summary>
		/// Used when drawing DIBs to actually draw given DIB.
		/// </summary>
		/// <param name="hdc"></param>
		/// <param name="nXOriginDest"></param>
		/// <param name="nYOriginDest"></param>
		/// <param name="nWidthDest"></param>
		/// <param name="nHeightDest"></param>
		/// <param name="nYOriginSrc"></param>
		/// <param name="nXOriginSrc"></param>
		/// <param name="nWidthSrc"></param>
		/// <param name="nHeightSrc"></param>
		/// <param name="lpBits"></param>
		/// <param name="lpBitsInfo"></param>
		/// <param name="wUsage"></param>
		/// <param name="dwROP"></param>
		[DllImport("GDI32.DLL")]
		internal static extern int StretchDIBits(IntPtr hdc, 
			int nXOriginDest, int nYOriginDest, int nWidthDest, int nHeightDest, // destination rectangle
			int nXOriginSrc, int nYOriginSrc, int nWidthSrc, int nHeightSrc, //source rectangle
			IntPtr lpBits, IntPtr lpBitsInfo, /* Bits and BitInfo structure for DIB */
			uint wUsage, // palette use: 0 - absolute; 1 - suggestion
			int dwROP);

		/// <summary>
		/// Abstract method for setting the polygon fill mode.
		/// </summary>
		/// <param name="mode">New fill mode.</param>
		protected abstract void SetPolyFillMode(FillMode mode);

		/// <summary>
		/// Abstract method for processing path records.
		/// </summary>
		/// <param name="type">Path record type.</param>
		protected abstract void HandlePathRecord(EmfPlusRecordType type);

		/// <summary>
		/// Abstract method for drawing text from comment records.
		/// </summary>
		/// <param name="rect">Text rectangle.</param>
		/// <param name="text">Text to draw.</param>
		protected abstract void DrawTextRect(RectangleF rect, string text);

		/// <summary>
		/// Abstract method for drawing text output records.
		/// </summary>
		/// <param name="point">Reference point.</param>
		/// <param name="bounds">Record bounds.</param>
		/// <param name="clip">Clipping rectangle.</param>
		/// <param name="text">Text to draw.</param>
		/// <param name="options">Text output options.</param>
		/// <param name="dx">Character spacing array.</param>
		/// <param name="clipPoints">Clipping polygon.</param>
		protected abstract void DrawGlyphs(PointF point, RectangleF bounds, RectangleF clip, string text, int options, int[] dx, PointF[] clipPoints);

		/// <summary>
		/// Abstract method for drawing DIBs.
		/// </summary>
		/// <param name="readStream"></param>
		/// <param name="data"></param>
		/// <param name="dest"></param>
		/// <param name="src"></param>
		/// <param name="rop"></param>
		/// <param name="offBmiSrc"></param>
		/// <param name="cbBmiSrc"></param>
		/// <param name="offBitsSrc"></param>
		/// <param name="cbBitsSrc"></param>
		protected abstract void DrawDibBits(BinaryReader readStream, IntPtr data, RectangleF dest, RectangleF src, int rop, int offBmiSrc, int cbBmiSrc, int offBitsSrc, int cbBitsSrc);
	
		/// <summary>
		/// Abstract method for filling rectangles with the current brush
		/// </summary>
		/// <param name="bounds"></param>
		protected abstract void FillRect(RectangleF bounds);

		/// <summary>
		/// Abstract method for drawing lines
		/// </summary>
		/// <param name="start">Start point.</param>
		/// <param name="end">End point.</param>
		protected abstract void DrawLine(PointF start, PointF end);

		/// <summary>
		/// Abstract method for drawing rectangles.
		/// </summary>
		/// <param name="rect">Rectangle to draw.</param>
		protected abstract void DrawRectangle(RectangleF rect);

		/// <summary>
		/// Abstract method for drawing ellipses.
		/// </summary>
		/// <param name="rect">Ellipse bounding rectangle.</param>
		protected abstract void DrawEllipse(RectangleF rect);

		/// <summary>
		/// Abstract method for drawing rounded rectangles.
		/// </summary>
		/// <param name="rect">Bounding rectangle.</param>
		/// <param name="size">Radii of rounded corners.</param>
		protected abstract void DrawRoundedRect(RectangleF rect, SizeF size);

		/// <summary>
		/// Abstract method for drawing arc.
		/// </summary>
		/// <param name="rect">Boumding rectangle of the whole ellipse.</param>
		/// <param name="start">Starting point.</param>
		/// <param name="end">Ending point.</param>
		/// <param name="pie">True if solid pie arc must be drawn.</param>
		/// <param name="chord">True if ending points must be connected by line.</param>
		protected abstract void DrawArcShape(RectangleF rect, PointF start, PointF end, bool pie, bool chord);

		/// <summary>
		/// Abstract method for drawing closed and unclosed polygons
		/// </summary>
		/// <param name="points">Array of polygon points.</param>
		/// <param name="close">Must polygon be closed.</param>
		protected abstract void DrawPointsShape(PointF[] points, bool close);

		/// <summary>
		/// Abstract method for drawing poly-polygons.
		/// </summary>
		/// <param name="points">Jugged array of polygon points that represents independent polygon markers.</param>
		/// <param name="close">Must polygons be closed.</param>
		protected abstract void DrawMultiPolygon(PointF[][] points, bool close);

		/// <summary>
		/// Abstract method for drawing poly-Bezier curves
		/// </summary>
		/// <param name="points">Points to create a curve from.</param>
		protected abstract void DrawPolyline(PointF[] points);
		
		/// <summary>
		/// Calls Windows GDI32 API function SaveDC
		/// </summary>
		/// <param name="hDc">Device context handle.</param>
		/// <returns>return details</returns>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr SaveDC(IntPtr hDc);

		/// <summary>
		/// Calls Windows GDI32 API function RestoreDC
		/// </summary>
		/// <param name="hDc">Device context handle.</param>
		/// <param name="iSavedDC">Device context to be restored.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr RestoreDC(IntPtr hDc, int iSavedDC);

		/// <summary>
		/// Calls Windows GDI32 API function GetTextAlign
		/// </summary>
		/// <param name="hDc">Device context handle.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern int GetTextAlign(IntPtr hDc);

		/// <summary>
		/// Calls Windows GDI32 API function GetTextColor
		/// </summary>
		/// <param name="hDc">Device context handle.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern int GetTextColor(IntPtr hDc);

		/// <summary>
		/// Calls Windows GDI32 API function GetBkColor
		/// </summary>
		/// <param name="hDc">Device context handle.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern int GetBkColor(IntPtr hDc);

		/// <summary>
		/// Calls Windows GDI32 API function SetTextAlign
		/// </summary>
		/// <param name="hDc">Device context handle.</param>
		/// <param name="iTextAlign">New Text Align.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern int SetTextAlign(IntPtr hDc, int iTextAlign);

		/// <summary>
		/// Calls Windows GDI32 API function SetTextColor
		/// </summary>
		/// <param name="hDc">Device context handle.</param>
		/// <param name="iTextColor">New Text Color.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern int SetTextColor(IntPtr hDc, int iTextColor);
		
		/// <summary>
		/// Calls Windows GDI32 API function SetBkColor
		/// </summary>
		/// <param name="hDc">Device context handle.</param>
		/// <param name="iBkColor">New Background Color.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern int SetBkColor(IntPtr hDc, int iBkColor);

		/// <summary>
		/// Calls Windows GDI32 API function SetWorldTransform
		/// </summary>
		/// <param name="hDc">Device context handle.</param>
		/// <param name="pMat">World transformation array.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr SetWorldTransform(IntPtr hDc, float[] pMat);

		/// <summary>
		/// Calls Windows GDI32 API function ModifyWorldTransform
		/// </summary>
		/// <param name="hDc">Device context handle.</param>
		/// <param name="pMat">World transformation array.</param>
		/// <param name="iMode">Modification mode.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr ModifyWorldTransform(IntPtr hDc, float[] pMat, int iMode);

		/// <summary>
		/// Calls Windows GDI32 API function SetGraphicsMode
		/// </summary>
		/// <param name="hdc">Device context handle.</param>
		/// <param name="iMode">Graphics mode.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr SetGraphicsMode(IntPtr hdc, int iMode);

		/// <summary>
		/// Calls Windows GDI32 API function GetGraphicsMode
		/// </summary>
		/// <param name="hdc">Device context handle.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern int GetGraphicsMode(IntPtr hdc);

		/// <summary>
		/// Calls Windows GDI32 API function ScaleViewportExtEx
		/// </summary>
		/// <param name="hdc">Device context handle.</param>
		/// <param name="Xn">Extent in horizontal direction.</param>
		/// <param name="Xd">Extent in horizontal direction.</param>
		/// <param name="Yn">Extent in vertical direction.</param>
		/// <param name="Yd">Extent in vertical direction.</param>
		/// <param name="size">Not used by function.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr ScaleViewportExtEx(IntPtr hdc, int Xn, int Xd, int Yn, int Yd, IntPtr size);

		/// <summary>
		/// Calls Windows GDI32 API function ScaleWindowExtEx
		/// </summary>
		/// <param name="hdc">Device context handle.</param>
		/// <param name="Xn">Extent in horizontal direction.</param>
		/// <param name="Xd">Extent in horizontal direction.</param>
		/// <param name="Yn">Extent in vertical direction.</param>
		/// <param name="Yd">Extent in vertical direction.</param>
		/// <param name="size">Not used by function.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr ScaleWindowExtEx(IntPtr hdc, int Xn, int Xd, int Yn, int Yd, IntPtr size);

		/// <summary>
		/// Calls Windows GDI32 API function SetViewportExtEx
		/// </summary>
		/// <param name="hdc">Device context handle.</param>
		/// <param name="X">Extent in horizontal direction.</param>
		/// <param name="Y">Extent in vertical direction.</param>
		/// <param name="size">Not used by function.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr SetViewportExtEx(IntPtr hdc, int X, int Y, IntPtr size);

		/// <summary>
		/// Calls Windows GDI32 API function SetWindowExtEx
		/// </summary>
		/// <param name="hdc">Device context handle.</param>
		/// <param name="X">Extent in horizontal direction.</param>
		/// <param name="Y">Extent in vertical direction.</param>
		/// <param name="size">Not used by function.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr SetWindowExtEx(IntPtr hdc, int X, int Y, IntPtr size);
		
		/// <summary>
		/// Calls Windows GDI32 API function SetViewportOrgEx
		/// </summary>
		/// <param name="hdc">Device context handle.</param>
		/// <param name="X">X-Coordinate of new viewport origin.</param>
		/// <param name="Y">Y-Coordinate of new viewport origin.</param>
		/// <param name="point">Optional structure for saving old viewport.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr SetViewportOrgEx(IntPtr hdc, int X, int Y, IntPtr point);

		/// <summary>
		/// Calls Windows GDI32 API function SetWindowOrgEx
		/// </summary>
		/// <param name="hdc">Device context handle.</param>
		/// <param name="X">X-Coordinate of new window origin.</param>
		/// <param name="Y">Y-Coordinate of new window origin.</param>
		/// <param name="point">Optional structure for saving old window.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr SetWindowOrgEx(IntPtr hdc, int X, int Y, IntPtr point);

		/// <summary>
		/// Calls Windows GDI32 API function SetMapMode
		/// </summary>
		/// <param name="hdc">Device context handle.</param>
		/// <param name="iMode">Mapping mode.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr SetMapMode(IntPtr hdc, int iMode);

		/// <summary>
		/// Calls Windows GDI32 API function LPtoDP
		/// </summary>
		/// <param name="hdc">Device context handle.</param>
		/// <param name="point">Point to be transformed.</param>
		/// <param name="count">Number of points to be transformed.</param>
		/// <returns>See specification for futher details.</returns>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr LPtoDP(IntPtr hdc, ref Point point, int count);

		/// <summary>
		/// Saves or restores the device context state together with text attributes and clipping.
		/// </summary>
		/// <param name="type">EmfSaveDC or EmfRestoreDC record type.</param>
		/// <param name="readStream">Binary Data of the record.</param>
		protected virtual void SaveOrRestoreState(EmfPlusRecordType type, BinaryReader readStream)
		{
			IntPtr hdc = _hdc;

			EmfPlusRecordType record = type;
			switch (record) 
			{
				case EmfPlusRecordType.EmfSaveDC:
				{
					//Assign the values to hdc
					SetTextAlign(hdc, this.textAlign);
					SetTextColor(hdc, ColorTranslator.ToWin32(textBrush.Color));
					SetBkColor(hdc, ColorTranslator.ToWin32(backgroundBrush.Color));
					// The text alignment and colors live in fields rather than in the device
					// context, so they are written into the context before SaveDC, and RestoreDC
					// can bring them back.
					SaveDC(hdc);

					if(_clipstack == null) 
					{
						_clipstack = new Stack<RectangleF>();
					}
					_clipstack.Push(clipRect);
					break;	
				}
				case EmfPlusRecordType.EmfRestoreDC:
				{
					// The saved level comes straight from the record and is handed to GDI
					// unchanged, so negative values restore relative to the most recent save.
					RestoreDC(hdc, readStream.ReadInt32());
					// assign saved attributes
					this.textAlign = GetTextAlign(hdc);
					this.textBrush = new SolidBrush(ColorTranslator.FromWin32(GetTextColor(hdc)));
					this.backgroundBrush = new SolidBrush(ColorTranslator.FromWin32(GetBkColor(hdc)));

					if (_clipstack != null && _clipstack.Count > 0)
					{
						// Clipping is tracked only in fields, so it keeps its own stack. Each
						// restore record pops one entry, whatever level the record asks for. An
						// empty stack leaves no clipping.
						clipRect = _clipstack.Pop();
					}
					else
					{
						clipRect = RectangleF.Empty;
					}
					// Any manually applied world matrix is dropped on restore.
					worldTransform = null;
					break;
				}
			}
		}

		/// <summary>
		/// Sets or modifies the world transform of the device context.
		/// </summary>
		/// <param name="type">EmfSetWorldTransform or EmfModifyWorldTransform record type.</param>
		/// <param name="readStream">Binary Data of the record.</param>
		private void DoSetWorldTransform(EmfPlusRecordType type, BinaryReader readStream)
		{
			IntPtr hdc = _hdc;
			float[] mat = ReadTransform(readStream);

			EmfPlusRecordType record = type;
			switch (record) 
			{
				case EmfPlusRecordType.EmfSetWorldTransform:
					SetWorldTransform(hdc, mat);
					break;
				case EmfPlusRecordType.EmfModifyWorldTransform:
					ModifyWorldTransform(hdc, mat, readStream.ReadInt32());
					break;
			}

			// If the context is not in advanced mode, the matrix is also kept for manual use in
			// ToDevicePoint.
			if (GetGraphicsMode(_hdc) != GraphicsModeAdvanced)
			{
				worldTransform = mat;
			}
		}

		/// <summary>
		/// Mapping changes go into the device context, so every point read afterwards through
		/// LPtoDP reflects them. They have to be applied as the records arrive.
		/// </summary>
		private void DoExtents(EmfPlusRecordType type, BinaryReader readStream)
		{
			IntPtr hdc = _hdc;
			int x, y, xn, xd, yn, yd;

			EmfPlusRecordType record = type;
			switch (record) 
			{
				case EmfPlusRecordType.EmfScaleViewportExtEx:
				case EmfPlusRecordType.EmfScaleWindowExtEx:
					// The scale records store x numerator, x denominator, y numerator, y
					// denominator in that order.
					xn = readStream.ReadInt32();
					xd = readStream.ReadInt32();
					yn = readStream.ReadInt32();
					yd = readStream.ReadInt32();
					if (type == EmfPlusRecordType.EmfScaleViewportExtEx)
					{
						ScaleViewportExtEx(hdc, xn, xd, yn, yd, IntPtr.Zero);
					}
					else
					{
						ScaleWindowExtEx(hdc, xn, xd, yn, yd, IntPtr.Zero);
					}
					break;
				case EmfPlusRecordType.EmfSetWindowExtEx:
				case EmfPlusRecordType.EmfSetViewportExtEx:
					x = readStream.ReadInt32();
					y = readStream.ReadInt32();

					if (type == EmfPlusRecordType.EmfSetViewportExtEx)
					{
						SetViewportExtEx(hdc, x, y, IntPtr.Zero);
					}
					else
					{
						SetWindowExtEx(hdc, x, y, IntPtr.Zero);
					}
					break;
				case EmfPlusRecordType.EmfSetWindowOrgEx:
				case EmfPlusRecordType.EmfSetViewportOrgEx:
					x = readStream.ReadInt32();
					y = readStream.ReadInt32();

					if (type == EmfPlusRecordType.EmfSetViewportOrgEx)
					{
						SetViewportOrgEx(hdc, x, y, IntPtr.Zero);
					}
					else
					{
						SetWindowOrgEx(hdc, x, y, IntPtr.Zero);
					}
					break;
			}
		}

		/// <summary>
		/// Sets the mapping mode of the device context.
		/// </summary>
		/// <param name="readStream">Binary Data of the record.</param>
		private void DoSetMapMode(BinaryReader readStream)
		{
			SetMapMode(this._hdc, readStream.ReadInt32());
		}

		/// <summary>
		/// Converts a logical point into device coordinates and scales it to points.
		/// </summary>
		/// <param name="point">Point to be transformed.</param>
		/// <returns>Transformed point.</returns>
		internal PointF ToDevicePoint(PointF point)
		{
			// LPtoDP works on integer points, so fractional logical coordinates are rounded before
			// the device mapping is applied. The result then goes from device pixels to points,
			// e.g. 96 pixels at 96 dpi gives 72 points, times the renderer scale.
			Point p = Point.Round(point);

			LPtoDP(_hdc, ref p, 1);

			point.X = p.X;
			point.Y = p.Y;

			if (worldTransform != null)
			{
				float wx = point.X;
				point.X = wx * worldTransform[0] + point.Y * worldTransform[2] + worldTransform[4];
				point.Y = wx * worldTransform[1] + point.Y * worldTransform[3] + worldTransform[5];
			}

			point.X = point.X * 72 / resolution.X * GetScaleX();
			point.Y = point.Y * 72 / resolution.Y * GetScaleY();

			return point;
		}

		internal SizeF ToDeviceSize(SizeF size)
		{
			// Both corners pass through the full mapping, and absolute values keep sizes positive
			// under flipped axes.
			PointF p0 = ToDevicePoint(PointF.Empty);
			PointF p1 = ToDevicePoint(new PointF(size.Width, size.Height));

			return new SizeF(Math.Abs(p1.X - p0.X), Math.Abs(p1.Y - p0.Y));
		}

		internal float ToDeviceLength(float value)
		{
			PointF p0 = ToDevicePoint(PointF.Empty);
			// Only the vertical distance of a diagonal point is measured, as a positive length.
			return (float)Math.Abs(ToDevicePoint(new PointF(value, value)).Y - p0.Y);
		}

		private object GetStockObject(int iStockObject)
		{
			if (_stockObjects == null)
			{
				// Built once on first use and shared by every renderer. The keys are the stock
				// object indices with the high bit cleared.
				Font arial = new Font(FontFamily.GenericMonospace, 12);
				Font fixedSys = new Font(FontFamily.GenericSansSerif, 12);

				_stockObjects = new Dictionary<int, object>();
				_stockObjects.Add( 0, Brushes.White);
				_stockObjects.Add( 1, Brushes.LightGray);
				_stockObjects.Add( 2, Brushes.Gray);
				_stockObjects.Add( 3, Brushes.DarkGray);
				_stockObjects.Add( 4, Brushes.Black);
				_stockObjects.Add( 5, Brushes.Transparent);
				_stockObjects.Add( 6, Pens.White);
                _stockObjects.Add(7, Pens.Black);
				_stockObjects.Add( 8, Pens.Transparent);
				_stockObjects.Add(10, arial);
				_stockObjects.Add(11, arial);
				_stockObjects.Add(12, fixedSys);
				_stockObjects.Add(13, fixedSys);
				_stockObjects.Add(14, fixedSys);
				_stockObjects.Add(15, fixedSys);
				_stockObjects.Add(16, arial);
				_stockObjects.Add(17, fixedSys);
				_stockObjects.Add(18, Brushes.White);
				_stockObjects.Add(19, Pens.White);
			}

			// Handles without the high bit get null. Indices missing from the table, such as 9,
			// throw on lookup.
			if ((iStockObject & unchecked((int)0x80000000)) != 0)
			{
				iStockObject &= int.MaxValue;
				return _stockObjects[iStockObject];
			}

			return null;
		}

		internal class FontObject
		{
			private Font _font;
			private float _rotation;
			private static string _systemFontName;
			private float _widthRatio = 1f;

			/// <summary>
			/// Reads a LOGFONT with a wide face name, whose fields are read in declaration order.
			/// </summary>
			internal FontObject(MetafileRenderer renderer, BinaryReader readStream)
			{
				LogFontData logFont = new LogFontData();
				logFont.Height = readStream.ReadInt32();
				logFont.Width = readStream.ReadInt32();
				logFont.Escapement = readStream.ReadInt32();
				logFont.Orientation = readStream.ReadInt32();
				logFont.Weight = readStream.ReadInt32();
				logFont.Italic = readStream.ReadByte();
				logFont.Underline = readStream.ReadByte();
				logFont.StrikeOut = readStream.ReadByte();
				logFont.CharSet = readStream.ReadByte();
				logFont.OutPrecision = readStream.ReadByte();
				logFont.ClipPrecision = readStream.ReadByte();
				logFont.Quality = readStream.ReadByte();
				logFont.PitchAndFamily = readStream.ReadByte();

				// The face name takes 32 UTF-16 characters, 64 bytes, and is cut at the first NUL.
				byte[] faceBytes = readStream.ReadBytes(64);
				logFont.FaceName = Encoding.Unicode.GetString(faceBytes, 0, faceBytes.Length);
				int nullIndex = logFont.FaceName.IndexOf('\0');
				if (nullIndex > -1)
				{
					logFont.FaceName = logFont.FaceName.Substring(0, nullIndex);
				}

				// Any failure while GDI builds the font leaves _font null, and the font is then
				// built from the fields below.
				try
				{
					using (Font logicalFont = Font.FromLogFont(logFont, renderer._hdc))
					{
						// the "System" face is replaced by the name it resolved to before
						bool isSystem = logFont.FaceName == "System";
						// The first "System" font to be built stores the face name it resolved to
						// in a static shared by all instances. Later "System" fonts reuse that
						// name.
						if (isSystem && _systemFontName != null)
						{
							logFont.FaceName = _systemFontName;
						}

						// The height GDI resolved is converted to points through the current
						// mapping, so the size follows the logical scale.
						float size = renderer.ToDeviceLength(logicalFont.Size);
						_font = new Font(logFont.FaceName.TrimEnd('\0', ' '), size, logicalFont.Style, logicalFont.Unit, logicalFont.GdiCharSet, logicalFont.GdiVerticalFont);

						if (isSystem && _font != null)
						{
							_systemFontName = _font.Name;
						}
					}
				}
				catch
				{
				}

				// build the font from the logical font fields if GDI could not create it
				if (_font == null)
				{
					// The logical height may be negative, so its magnitude is used, with a floor
					// of half a point.
					float size = renderer.ToDeviceLength(Math.Abs(logFont.Height));
					if (size <= 0.5f)
					{
						size = 0.5f;
					}

					FontStyle style = FontStyle.Regular;
					// Weights of 700 and above count as bold.
					if (logFont.Weight >= FontBoldWeight)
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
					_font = new Font(logFont.FaceName, size, style);
				}

				// flip the escapement if the vertical axis is inverted
				if (logFont.Escapement != 0)
				{
					PointF origin = renderer.ToDevicePoint(PointF.Empty);
					PointF below = renderer.ToDevicePoint(new PointF(0f, 100f));
					// If a point 100 logical units down maps above the origin, the vertical axis
					// is inverted, and the escapement angle is negated to keep the text turning
					// the same visible way.
					if (below.Y < origin.Y)
					{
						logFont.Escapement = -logFont.Escapement;
					}
				}

				_widthRatio = 1f;
				if (logFont.Width != 0 && logFont.Height != 0)
				{
					// A width of 5 with a height of 10 gives 0.5. A zero width or height keeps the
					// natural ratio of 1.
					_widthRatio = (float)logFont.Width / (float)logFont.Height;
				}
				// Escapement is in tenths of a degree and is divided as an integer, so 900 gives
				// 90 and 455 gives 45.
				_rotation = logFont.Escapement / 10;
			}

			internal Font GetFont()
			{
				return _font;
			}

			internal float GetRotation()
			{
				return _rotation;
			}

			internal float GetWidthRatio()
			{
				return _widthRatio;
			}

			/// <summary>
			/// Same as GetFont on the given instance.
			/// </summary>
			public static Font FontOf(FontObject fontObject)
			{
				return fontObject.GetFont();
			}
		}
	}
	#endregion
}
