using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security;
using System.Runtime.InteropServices;
using C1.C1Rtf.Objects;

namespace C1.C1Rtf
{
	/// <summary>
	/// Represents header of embedded BITMAP.
	/// </summary>
	internal class DibHeader
	{
		/// <summary>
		/// Width of the image.
		/// </summary>
		internal int Width;		// Width

		/// <summary>
		/// Height of the image.
		/// </summary>
		internal int Height;		// Height

		/// <summary>
		/// number of planes for the target device, must be 1
		/// </summary>
		internal short Planes;	// number of planes for the target device, must be 1

		/// <summary>
		/// Count of bits per pixel.
		/// </summary>
		internal short BitCount;	// Count of bits per pixel

		internal int HeaderSize;		// Size of structure

		/// <summary>
		/// type of compression. 
		/// Possible values:
		/// BI_RGB - uncompressed format;
		/// BI_RLE8 - 8 bits per pixel format;
		/// BI_RLE4 - 4 bits per pixel format;
		/// </summary>
		internal int Compression;	// one of the values: BI_RGB, BI_RLE8, BI_RLE4

		internal int ImageSize;
		internal int XPelsPerMeter;
		internal int YPelsPerMeter;
		internal int ColorsUsed;
		internal int ColorsImportant;

		internal int[] Palette;

		/// <summary>
		/// Creates <see cref="DibHeader"/> and reads its fields and palette.
		/// </summary>
		/// <param name="br"><see cref="BinaryReader"/> to read fields from.</param>
		internal DibHeader(BinaryReader br)
		{
			HeaderSize = br.ReadInt32();
			Width = br.ReadInt32();
			Height = br.ReadInt32();
			Planes = br.ReadInt16();
			BitCount = br.ReadInt16();
			Compression = br.ReadInt32();
			ImageSize = br.ReadInt32();
			XPelsPerMeter = br.ReadInt32();
			YPelsPerMeter = br.ReadInt32();
			ColorsUsed = br.ReadInt32();
			ColorsImportant = br.ReadInt32();

			int linebytes = (BitCount * Width + 31) / 32 * 4;
			int dataSize = linebytes * Math.Abs(Height);
			this.ImageSize = dataSize;

			int paletteSize = 0;
			if (BitCount < 16)
			{
				if (ColorsUsed > 0)
				{
					paletteSize = ColorsUsed;
				}
				else
				{
					switch (BitCount)
					{
						case 1:
							paletteSize = 2;
							break;
						case 4:
							paletteSize = 16;
							break;
						case 8:
							paletteSize = 256;
							break;
					}
				}
			}

			Palette = new int [checked((uint)paletteSize)];
			for (int i=0; i<paletteSize; ++i)
			{
				Palette[i] = br.ReadInt32();
			}
		}

	}

	/// <summary>
	/// Renders metafile records into an <see cref="RtfDocument"/>.
	/// </summary>
	internal class RtfMetafileRenderer : C1.Util.MetafileRenderer
	{
		private static float clipStart;
		private static float clipEnd;

		#region Unmanaged functions
		[DllImport("GDI32.DLL")]
		private static extern int SetStretchBltMode(IntPtr hdc, int iStretchMode);

		[DllImport("GDI32.DLL")]
		private static extern int StretchDIBits(IntPtr hdc, 
			short XDest, 
			short YDest, 
			short nDestWidth, 
			short nDestHeight, 
			short XSrc, 
			short YSrc, 
			short nSrcWidth, 
			short nSrcHeight, 
			IntPtr lpBits, 
			IntPtr lpBitsInfo, 
			ushort iUsage, 
			int dwRop);

		private bool drawingMonomarkableObject = false;
		private Bitmap bitmap = null;
		#endregion // Unmanaged functions

		private RtfDocument converter = null;

		/// <summary>
		/// Constructs new instance of the <see cref="RtfMetafileRenderer"/> 
		/// class.
		/// </summary>
		/// <param name="document">
		/// <see cref="RtfDocument"/> instance.
		/// </param>
		public RtfMetafileRenderer(RtfDocument document)
		{
			this.converter = document;
		}

		internal RtfDocument Document
		{
			get
			{
				return converter;
			}
			set
			{
				converter = value;
			}
		}

		/// <summary>
		/// Returns X metafile scale.
		/// 
		/// Metafile scale is used to convert coordinates of enhanced metafile to real 
		/// units.
		/// </summary>
		protected override float XFactor
		{
			get
			{
				return converter.ScaleX;
			}
		}

		/// <summary>
		/// Returns Y metafile scale.
		/// 
		/// Metafile scale is used to convert coordinates of enhanced metafile to real 
		/// units.
		/// </summary>
		protected override float YFactor
		{
			get
			{
				return converter.ScaleY;
			}
		}

		/// <summary>
		/// Passes a metafile record to the document's record callback.
		/// </summary>
		/// <param name="br"></param>
		/// <param name="type"></param>
		/// <param name="flags"></param>
		/// <returns></returns>
		protected override bool TryPreProcessRecord(BinaryReader br, EmfPlusRecordType type, int flags)
		{
			bool ret = false;

			if (converter.RecordCallback != null)
			{
				ret = converter.RecordCallback(converter, this, type, flags, br);
				if (br != null)
				{
					br.BaseStream.Position = 0;
				}
			}

			return ret;
		}

		/// <summary>
		/// Sets the fill mode of the document.
		/// </summary>
		/// <param name="gfm">Fill mode.</param>
		protected override void SetFillMode(FillMode gfm)
		{
			converter.SetFillMode(gfm);
		}

		/// <summary>
		/// Process path metafile operations.
		/// </summary>
		/// <param name="rt">Record type.</param>
		protected override void HandleUnsupportedRecord(EmfPlusRecordType rt)
		{
			switch (rt)
			{
				case EmfPlusRecordType.EmfBeginPath:
					drawingMonomarkableObject = false;
					ClipBounds = RectangleF.Empty;
					converter.SetPenAndBrush(ActivePen, ActiveBrush);
					break;

				case EmfPlusRecordType.EmfEndPath:
					converter.Reset();
					break;

				case EmfPlusRecordType.EmfCloseFigure:
					drawingMonomarkableObject = true;
					break;

				case EmfPlusRecordType.EmfStrokePath:
					converter.ApplyFill(drawingMonomarkableObject, false, true);
					break;

				case EmfPlusRecordType.EmfFillPath:
					converter.ApplyFill(drawingMonomarkableObject, true, false);
					break;

				case EmfPlusRecordType.EmfStrokeAndFillPath:
					converter.ApplyFill(drawingMonomarkableObject, true, true);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Process text string drawing operator and its associated actions.
		/// </summary>
		/// <param name="textAllocationRectangle">Rectangle, inside which 
		/// is necessary to place string</param>
		/// <param name="text">String to be written.</param>
		protected override void DrawString(RectangleF textAllocationRectangle, 
			string text)
		{
			string[] splited;
			string anchor;
			
			if (text.StartsWith("Link|") || text.StartsWith("%PDFLink|"))
			{
				splited = text.Split(new char[]{'|'});
				converter.ShapeName = splited.Length>1 ? splited[1] : string.Empty;
			}
			else if (text.StartsWith("Name|") || text.StartsWith("%PDFName|"))
			{
				splited = text.Split(new char[]{'|'});
				anchor = splited.Length > 1 ? splited[1] : string.Empty;
				converter.AddBookmark(anchor);
				converter.ShapeName = string.Empty;
			}
		}

		/// <summary>
		/// Process text string ouput with complex functions.
		/// </summary>
		/// <param name="origin">PointF, at which is necessary to draw string.</param>
		/// <param name="textAllocationRectangle">Rectangle, inside which 
		/// is necessary to place string</param>
		/// <param name="domen">Area of possible placement of text string.</param>
		/// <param name="text">String to be written.</param>
		protected override void DrawTextRun(PointF origin, RectangleF textAllocationRectangle, 
			RectangleF domen, string text, int flags, int[] intervals)
		{
			StringAlignment alignment = StringAlignment.Near;
			if ((TextAlignment & 6) == 6)
				alignment = StringAlignment.Center;
			else if ((TextAlignment & 2) == 2)
				alignment = StringAlignment.Far;

			bool measure = (flags & 4) != 0;
			bool isAnchorBottom = (TextAlignment & 24) != 0;

			StringFormat f = new StringFormat();
			f.Alignment = alignment;

			RectangleF r;
			SizeF measured = converter.MeasureString2(text, (Font)ActiveFont);
			bool rotate90 = ActiveFont.Angle != 0 && Math.Abs(ActiveFont.Angle - 90) < 5;
			bool rotate270 = ActiveFont.Angle != 0 && Math.Abs(ActiveFont.Angle - 270) < 5;

			if (RectangleF.Inflate(textAllocationRectangle, 1, 1).Contains(origin))
			{
				r = textAllocationRectangle;

				if (r.Height > ActiveFont.Font.Size)
				{
					float top = isAnchorBottom ? origin.Y : origin.Y - ActiveFont.Font.Size;

					if ((top - r.Top) > r.Height / 3)
					{
						if ((r.Bottom - top) > r.Height / 3)
							f.LineAlignment = StringAlignment.Center;
						else
							f.LineAlignment = StringAlignment.Far;
					}
				}
			}
			else
			{
				if (measure && (rotate90 || rotate270))
				{
					r = new RectangleF(domen.X, domen.Y, measured.Height, measured.Width);
				}
				else
				{
					if (rotate90 || rotate270)
						r = new RectangleF(origin.X, origin.Y - (float)measured.Width, (float)measured.Height, (float)measured.Width);
					else
						r = new RectangleF(origin.X, origin.Y, (float)measured.Width, (float)measured.Height);
				}
			}

			if (measure)
			{
				if (textAllocationRectangle.Contains(domen))
					domen = textAllocationRectangle;

				r = RectangleF.Intersect(r, domen);
				if (r == RectangleF.Empty)
					return;
			}

			converter.SelectFont((Font)ActiveFont);
			converter.SetBrush(TextBrush);

			RtfParagraph run;
			RtfParagraph anchorRun;
			float extra = 0;

			if (ActiveFont.Font.GdiCharSet == 1 && TextRun.ContainsEastAsianText(text))
			{
				SizeF measured1 = converter.MeasureString2(text, new Font("SimSun", ActiveFont.Font.Size));
				extra = (float)(2*(measured.Width - measured1.Width))/text.Length;
			}

			if (converter.ShapeName.Length > 0) // we support anchors
			{
				anchorRun = converter.CreateText(text, f, extra);
				run = converter.CreateText(string.Empty, f);

				converter.AddFieldTo(converter.ShapeName, anchorRun, run);
			}
			else 
			{
				anchorRun = run = converter.CreateText(text, f, extra);
			}

			converter.DrawTextBlock(r, run);

			float _maxWidth = r.Width;

			if (intervals != null)
			{
				// here we measure string length taking into consideration intervals between characters
				// if intervals are'nt specifed we assume, that length of string is length of element itself
				_maxWidth = 0;

				for (int i=0; i<intervals.Length; ++i)
					_maxWidth += TransformSize(new SizeF((float)intervals[i], 0)).Width;
			}

			float maxWidth = 0.93f * measured.Width;

			if (measure && (_maxWidth > r.Width) && (maxWidth > r.Width))
			{
				converter.CurrentShape.SplitEmptyPartOfPage = true;
			}
			else if (r.Width > maxWidth)
			{
				anchorRun.Alignment = ParagraphAlignment.Justify;
				anchorRun.Content.Add(new RtfControlWord("line"));

				converter.CurrentShape.AutoSize = false;
				converter.CurrentShape.SplitEmptyPartOfPage = true;
				converter.CurrentShape.Height -= ActiveFont.Font.Size/10;
			}
			else
			{
				converter.CurrentShape.AutoSize = converter.DebugOutput;
			}

			if (rotate90)
				converter.CurrentShape.HeightType = AlignmentMode.Exact;
			else if (rotate270)
				converter.CurrentShape.HeightType = AlignmentMode.ExactBottom;
		}

		protected override void DrawBitmap(BinaryReader reader,
			IntPtr pixels,
			RectangleF domain,
			RectangleF clip,
			int rasterOperation,
			int bmiOffset,
			int bmiSize,
			int bitsOffset,
			int bitsSize)
		{
			long streamLength = reader.BaseStream.Length;
			long bmiStart = (long)bmiOffset - 8;
			long bitsStart = (long)bitsOffset - 8;

			if (bmiStart < 0 || bmiSize < 0 || bmiStart + bmiSize > streamLength ||
				bitsStart < 0 || bitsSize < 0 || bitsStart + bitsSize > streamLength)
				return;

			reader.BaseStream.Position = bmiOffset-8;
			DibHeader bitmapHeader = new DibHeader(reader);

			int w = bitmapHeader.Width;
			int h = bitmapHeader.Height;

			// uncompressed bits must lie completely inside the record data
			bool uncompressed = bitmapHeader.Compression == 0 || bitmapHeader.Compression == 3;
			long lineBytes = ((long)bitmapHeader.BitCount * w + 31) / 32 * 4;
			long dataLength = lineBytes * Math.Abs((long)h);
			if (uncompressed && (dataLength < 0 || bitsStart + dataLength > streamLength))
				return;

			int leftPixel = 0, rightPixel = 0, topPixel = 0, bottomPixel = 0;

			float unitX;
			float unitY;

			RectangleF visible;

			if (!clip.IsEmpty && clip != domain && 
				RectangleF.Union(clip, domain) != clip)
			{
				unitX = domain.Width / w;
				unitY = domain.Height / h;

				visible = RectangleF.Intersect(clip, domain);

				if (visible.Left > domain.Left)
					leftPixel = (int)((visible.Left - domain.Left)/unitX);

				if (visible.Right < domain.Right-0.5f)
					rightPixel = (int)((domain.Right-visible.Right-0.5f)/unitX);

				if (visible.Top > domain.Top)
					topPixel = (int)((visible.Top - domain.Top)/unitY);

				if (visible.Bottom < domain.Bottom-0.5f)
					bottomPixel = (int)((domain.Bottom-visible.Bottom-0.5f)/unitY);
			}

			Bitmap bmp = new Bitmap(w, h);

			using(Graphics g = Graphics.FromImage(bmp))
			{
				IntPtr hdc = g.GetHdc();
				SetStretchBltMode(hdc, ObjectClipMode);

				StretchDIBits(
					hdc,
					0, 0,
					(short)(w-rightPixel-leftPixel),
					(short)(h-bottomPixel-topPixel),
					(short)leftPixel,
					(short)bottomPixel,
					(short)(w-rightPixel-leftPixel),
					(short)(h-bottomPixel-topPixel),
					(IntPtr)(pixels.ToInt64()+bitsOffset-8),
					(IntPtr)(pixels.ToInt64()+bmiOffset-8),
					0, 
					rasterOperation);			

				g.ReleaseHdc(hdc);
			}

			if (this.bitmap == null && bitmapHeader.BitCount == 1)
			{
				if (rasterOperation == (int)(0x008800C6) || rasterOperation == (int)(0x00EE0086))
				{
					this.bitmap = bmp;
					return;
				}
			}

			if (this.bitmap != null && bmp.Size == this.bitmap.Size &&
				rasterOperation == (int)(0x00EE0086) && bitmapHeader.BitCount == 1)
			{
				bmp = this.bitmap;
			}

			if (bitmapHeader.Palette.Length > 0)
			{
				if (bitmapHeader.BitCount == 4 || bitmapHeader.BitCount == 8)
				{
					bool fourBit = bitmapHeader.BitCount == 4;

					byte[] pixelTable = ((MemoryStream)reader.BaseStream).ToArray();
	
					int pitch = System.Math.Abs(bitmapHeader.Height);

					int linesize = bitmapHeader.ImageSize/pitch;

					for (int y = topPixel; y < pitch-bottomPixel; ++y)
					{
						for (int x = leftPixel; x < bitmapHeader.Width - rightPixel; ++x)
						{
							int _y = pitch-y-1;
							int p = _y*linesize + (fourBit ? x/2 : x);

							byte bb = pixelTable[bitsOffset-8+p];

							if (fourBit)
							{
								if (x%2 == 0) 
									bb = (byte)((bb >> 4) & 0x0F);
								else
									bb &= 0x0F;
							}

							int c = bitmapHeader.Palette[bb];

							if (c != 0xFFFFFF)
							{
								Color nc = Color.FromArgb((byte)(c >> 16), (byte)(c >> 8), (byte)(c));
								bmp.SetPixel(x-leftPixel, y-topPixel, nc);

							}
						}
					}
				}
			}

			converter.DrawImage(bmp, domain, clip);
			this.bitmap = null;
		}

		/// <summary>
		/// Process rectangle filling operator.
		/// </summary>
		/// <param name="domain">Rectangle to fill.</param>
		protected override void FillRectangle(RectangleF domain)
		{
			converter.FillRectangle(ActiveBrush, domain);
		}

		/// <summary>
		/// Process line drawing operator.
		/// </summary>
		/// <param name="start">Line's start.</param>
		/// <param name="end">Line's end.</param>
		protected override void DrawLine(PointF start, PointF end)
		{
			PointfLinef(start, end);
		}

		/// <summary>
		/// Process rectangle drawing operator.
		/// </summary>
		/// <param name="domain">Rectangle to draw.</param>
		protected override void DrawRectangle(RectangleF domain)
		{
			converter.FillRectangle(ActiveBrush, domain);
			converter.DrawRectangle(ActivePen, domain);
		}

		/// <summary>
		/// Process ellipse drawing operator.
		/// </summary>
		/// <param name="domain">Ellipse's rectangle of inclusion.</param>
		protected override void DrawEllipse(RectangleF domain)
		{
			converter.FillEllipse(ActiveBrush, domain);
			converter.DrawEllipse(ActivePen, domain);
		}

		/// <summary>
		/// Process rounded rectangle drawing operator.
		/// </summary>
		/// <param name="domain">Rectangle of inclusion.</param>
		/// <param name="sizeOfIntersection">Size of the rounded corners.</param>
		protected override void FillPie(RectangleF domain, SizeF sizeOfIntersection)
		{
			converter.FillRoundedRectangle(ActiveBrush, domain, sizeOfIntersection);
			converter.DrawRoundedRectangle(ActivePen, domain, sizeOfIntersection);
		}

		/// <summary>
		/// Process arc drawing command.
		/// </summary>
		/// <param name="domainEllipse">Ellipse's rectangle of inclusion.</param>
		/// <param name="start">Arc's start.</param>
		/// <param name="end">Arc's end.</param>
		/// <param name="drawPie">Is it or not a pie.</param>
		/// <param name="fillPie">Is it or not pie filling.</param>
		protected override void DrawArc(RectangleF domainEllipse, PointF start, PointF end, bool drawPie, bool fillPie)
		{
			float w2 = domainEllipse.Width / 2.0f;
			float h2 = domainEllipse.Height / 2.0f;

			float cx = domainEllipse.X + w2;
			float cy = domainEllipse.Y + h2;
			float m = h2 > 0 ? (h2 / w2) : 1;

			float sa = (float)Math.Atan2(start.Y - cy, m * (start.X - cx));
			float ea = (float)Math.Atan2(end.Y - cy, m * (end.X - cx));

			sa = (float)Math.Round(sa*180/Math.PI, 2);
			ea = (float)Math.Round(ea*180/Math.PI, 2);

			if (SmoothingEnabled)
			{
				while (ea > sa)
					ea -= 360;
			}
			else 
			{
				while (ea < sa)
					ea += 360;
			}

			if (drawPie)
			{
				if (fillPie)
					converter.FillPie(ActiveBrush, domainEllipse, sa, ea - sa);

				converter.DrawPie(ActivePen, domainEllipse, sa, ea - sa);
			}
			else
			{
				converter.DrawArc(ActivePen, domainEllipse, sa, ea - sa);
			}
		}

		/// <summary>
		/// Outputs connected closed or unclosed polyline/polygon.
		/// </summary>
		/// <param name="vertexes">Array of point.</param>
		/// <param name="closed">Is it or not close figure.</param>
		protected override void DrawCurve(PointF[] vertexes, bool closed)
		{
			if (closed)
			{
				RectangleF rect;
				if (CanBeRectangle(vertexes, out rect))
				{
					converter.FillRectangle(ActiveBrush, rect);
					converter.DrawRectangle(ActivePen, rect);
				}
				else
				{
					converter.FillPolygon(ActiveBrush, vertexes);
					converter.DrawCurve(ActivePen, vertexes);
				}
			}
			else 
			{
				if (vertexes.Length == 2)
				{
					PointfLinef(vertexes[0], vertexes[1]);
				}
				else
				{
					converter.DrawPolygon(ActivePen, vertexes);
				}
			}
		}

		/// <summary>
		/// Check if polygon can be represented by rectangle.
		/// </summary>
		/// <param name="vertexes"></param>
		/// <param name="rect"></param>
		/// <returns></returns>
		bool CanBeRectangle(PointF[] vertexes, out RectangleF rect)
		{
			rect = RectangleF.Empty;

			if (vertexes.Length != 4)
				return false;

			RectangleF r1 = new RectangleF(
				Math.Min(vertexes[0].X, vertexes[2].X),
				Math.Min(vertexes[0].Y, vertexes[2].Y),
				Math.Abs(vertexes[0].X-vertexes[2].X),
				Math.Abs(vertexes[0].Y-vertexes[2].Y));

			RectangleF r2 = new RectangleF(
				Math.Min(vertexes[1].X, vertexes[3].X),
				Math.Min(vertexes[1].Y, vertexes[3].Y),
				Math.Abs(vertexes[1].X-vertexes[3].X),
				Math.Abs(vertexes[1].Y-vertexes[3].Y));

			if (r1.IsEmpty || !r1.Equals(r2))
				return false;

			rect = r1;

			return true;
		}

		RectangleF RectByPoints(PointF[] vertexes)
		{
			float minX = Single.MaxValue;
			float minY = Single.MaxValue;
			float maxX = Single.MinValue;
			float maxY = Single.MinValue;

			for (int i=0; i<vertexes.Length; ++i)
			{
				minX = minX > vertexes[i].X ? vertexes[i].X : minX;
				maxX = maxX < vertexes[i].X ? vertexes[i].X : maxX;

				minY = minY > vertexes[i].Y ? vertexes[i].Y : minY;
				maxY = maxY < vertexes[i].Y ? vertexes[i].Y : maxY;
			}

			return new RectangleF(minX, minY, maxX-minX, maxY-minY);
		}

		/// <summary>
		/// Process complex primitives.
		/// </summary>
		protected override void DrawPaths(PointF[][] vertexes, bool closed)
		{
			RectangleF rect;
			ArrayList lines = new ArrayList();

			for (int i=0; i<vertexes.GetLength(0); ++i)
			{
				if (closed)
				{
					bool integrate = false;

					rect = RectByPoints(vertexes[i]);

					for (int j=0; j<vertexes.GetLength(0); ++j)
					{
						if (j != i)
						{
							if (RectByPoints(vertexes[j]).Contains(rect))
							{
								lines.Add(vertexes[i]);
								integrate = true;
								break;
							}
						}
					}

					if (!integrate)
					{
						if (CanBeRectangle(vertexes[i], out rect))
						{
							converter.FillRectangle(ActiveBrush, rect);
							converter.DrawRectangle(ActivePen, rect);
						}
						else
						{
							converter.FillPolygon(ActiveBrush, vertexes[i]);
							converter.DrawCurve(ActivePen, vertexes[i]);
						}
					}
				}
				else 
				{
					if (vertexes[i].Length == 2)
					{
						PointfLinef(vertexes[i][0], vertexes[i][1]);
					}
					else
					{
						converter.DrawPolygon(ActivePen, vertexes[i]);
					}
				}
			}

			for (int i=0; i<lines.Count; ++i)
			{
				PointF[] v = (PointF[])lines[i];

				if (CanBeRectangle(v, out rect))
				{
					converter.FillRectangle(BackgroundBrush, rect);
					converter.DrawRectangle(ActivePen, rect);
				}
				else
				{
					converter.FillPolygon(BackgroundBrush, v);
					converter.DrawCurve(ActivePen, v);
				}
			}
		}

		/// <summary>
		/// Outputs Bezier curves; fills them when the path is closed.
		/// </summary>
		/// <param name="vertexes">Array of point.</param>
		protected override void DrawPolygon(PointF[] vertexes)
		{
			bool closed = vertexes[0].X == vertexes[vertexes.Length-1].X && vertexes[0].Y == vertexes[vertexes.Length-1].Y;

			if (closed)
			{
				converter.FillBeziers(ActiveBrush, vertexes);
				converter.DrawBeziers(ActivePen, vertexes);
			}
			else
			{
				converter.DrawBeziers(ActivePen, vertexes);
			}
		}

		private void PointfLinef(PointF start, PointF end)
		{
			ClipLine(start.X, start.Y, end.X, end.Y);
		}

		/// <summary>
		/// Draws a line clipped by the current clip bounds.
		/// </summary>
		private void ClipLine(float x1, float y1, float x2, float y2)
		{
			bool visible = true;

			if (!ClipBounds.IsEmpty)
			{
				visible = false;
				clipStart = 0f;
				clipEnd = 1f;

				float dx = x2 - x1;
				if (ClipTest(-dx, x1 - ClipBounds.Left) && ClipTest(dx, ClipBounds.Right - x1))
				{
					float dy = y2 - y1;
					if (ClipTest(-dy, y1 - ClipBounds.Top) && ClipTest(dy, ClipBounds.Bottom - y1))
					{
						if (clipEnd < 1f)
						{
							x2 = x1 + clipEnd * dx;
							y2 = y1 + clipEnd * dy;
						}

						if (clipStart > 0f)
						{
							x1 += clipStart * dx;
							y1 += clipStart * dy;
						}

						visible = true;
					}
				}
			}

			if (visible)
				converter.DrawLine(ActivePen, x1, y1, x2, y2);
		}

		private static bool ClipTest(float p, float q)
		{
			bool result = true;

			if (p == 0f)
			{
				if (q < 0f)
					result = false;
			}
			else
			{
				float r = q / p;

				if (p < 0f)
				{
					if (r > clipEnd)
						result = false;
					else if (r > clipStart)
						clipStart = r;
				}
				else if (r < clipStart)
				{
					result = false;
				}
				else if (r < clipEnd)
				{
					clipEnd = r;
				}
			}

			return result;
		}
	} // RtfMetafileRenderer

	/// <summary>
	/// Native GDI helpers and structures used for querying text metrics.
	/// </summary>
	[SuppressUnmanagedCodeSecurity()]
	internal class Win32Native
	{
		#region Constants
		internal const int FlagOne = 1;
		internal const int FlagZero = 0;
		internal const int Value16 = 16;
		internal const int Value32 = 32;
		internal const int Value48 = 48;
		internal const int Value64 = 64;
		internal const int Value80 = 80;

		internal const int ModeZero = 0;
		internal const int ModeOne = 1;
		internal const int ModeTwo = 2;

		internal const int Value77 = 77;

		internal const int Value128 = 128;
		internal const int Value129 = 129;
		internal const int Value130 = 130;
		internal const int Value134 = 134;
		internal const int Value136 = 136;
		internal const int Value161 = 161;
		internal const int Value162 = 162;
		internal const int Value177 = 177;
		internal const int Value178 = 178;
		internal const int Value186 = 186;
		internal const int Value163 = 163;
		internal const int Value204 = 204;
		internal const int Value222 = 222;
		internal const int Value238 = 238;
		internal const int KMF_UNKNOWN_OP_RECORD = 255;
		internal const int Value212 = 212;

		internal static IntPtr PointToIntPtr(Point p)
		{
			return (IntPtr)(((int)p.X & 0xFFFF) | ((int)p.Y << 16));
		}
		
		internal static Point IntPtrToPoint(IntPtr ip)
		{
			return new Point((int)ip.ToInt64() & 0xFFFF, (int)ip.ToInt64() >> 16);
		}

		/// <summary>
		/// Get high 16 bits from specified value.
		/// </summary>
		/// <param name="value">Input value.</param>
		/// <returns>Value's high 16 bits.</returns>
		internal static int HighWord(int value)
		{
			return (value >> 16) & 0xFFFF;
		}
	
		internal static int HighWordOf(IntPtr value)
		{
			return HighWord(value.ToInt32());
		}
	    
		/// <summary>
		/// Get low 16 bits from specified value.
		/// </summary>
		/// <param name="value">Input value.</param>
		/// <returns>Value's low 16 bits.</returns>
		internal static int LowWord(int value)
		{
			return value & 0xFFFF;
		}

		internal static int LowWordOf(IntPtr value)
		{
			return LowWord(value.ToInt32());
		}

		#endregion // Constants

		#region Structures

		/// <summary>
		/// Rectangle defined by coordinates Left, Top, Right, Bottom.
		/// </summary>
		internal struct Win32Rect
		{
			/// <summary>
			/// Left coordinates of rectangle.
			/// </summary>
			internal int Left;
			/// <summary>
			/// Top coordinates of rectangle.
			/// </summary>
			internal int Top;
			/// <summary>
			/// Right coordinates of rectangle.
			/// </summary>
			internal int Right;
			/// <summary>
			/// Bottom coordinates of rectangle.
			/// </summary>
			internal int Bottom;

			/// <summary>
			/// Creates new instance of the rectangle.
			/// </summary>
			/// <param name="left">Left coordinates of rectangle.</param>
			/// <param name="top">Top coordinates of rectangle.</param>
			/// <param name="right">Right coordinates of rectangle.</param>
			/// <param name="bottom">Bottom coordinates of rectangle.</param>
			internal Win32Rect(int left, int top, int right, int bottom)
			{
				this.Left = left;
				this.Top = top;
				this.Right = right;
				this.Bottom = bottom;
			}

			/// <summary>
			/// Creates new instance of the rectangle.
			/// </summary>
			/// <param name="r">Source rectangle.</param>
			internal Win32Rect(Rectangle r)
			{
				this.Left = r.Left;
				this.Top = r.Top;
				this.Right = r.Left + r.Width;
				this.Bottom = r.Top + r.Height;
			}

			internal static Win32Rect FromLeftTopWidthHeight(int x, int y, int width, int height)
			{
				return new Win32Rect(x, y, x + width, y + height);
			}

			internal int Width 
			{
				get
				{
					return Right - Left;
				}
			}

			internal int Height
			{
				get
				{
					return Bottom - Top;
				}
			}

			internal void Offset(int dx, int dy)
			{
				this.Left += dx;
				this.Right += dx;
				this.Top += dy;
				this.Bottom += dy;
			}
		}

		internal struct FontMetricsData
		{
			internal int Height;
			internal int Ascent;
			internal int Descent;
			internal int InternalLeading;
			internal int ExternalLeading;
			internal int AverageCharWidth;
			internal int MaxCharWidth;
			internal int Weight;
			internal int Overhang;
			internal int DigitizedAspectX;
			internal int DigitizedAspectY;
			internal byte FirstChar;
			internal byte LastChar;
			internal byte DefaultChar;
			internal byte BreakChar;
			internal byte Italic;
			internal byte Underlined;
			internal byte StruckOut;
			internal byte PitchAndFamily;
			internal byte CharSet;
		}

		internal struct Panose
		{
			internal byte FamilyType;
			internal byte SerifStyle;
			internal byte Weight;
			internal byte Proportion;
			internal byte Contrast;
			internal byte StrokeVariation;
			internal byte ArmStyle;
			internal byte Letterform;
			internal byte Midline;
			internal byte XHeight;
		}

		internal struct OutlineTextMetrics
		{
			internal int Size;
			internal FontMetricsData TextMetrics;
			internal byte Reserved;
			internal Panose PanoseNumber;
			internal uint FsType;
			internal uint FsSelection;
			internal int ItalicAngle;
			internal int UnderscoreSize;
			internal int UnderscorePosition;
			internal uint CharSetFlags;
			internal int StrikeoutSize;
			internal int StrikeoutPosition;
			internal uint Style;
			internal uint EmSquare;
			internal uint Ascent;
			internal Win32Rect Bounds;
			internal int BaseLine;
			internal int CaretSlopeRise;
			internal uint CaretSlopeRun;
			internal uint CaretOffset;
			internal Point OriginBounds;
			internal Point OriginOffset;
			internal Point Origin;
			internal Point Offset;
			internal uint Flags;
			internal int Left;
			internal int Top;
			internal int Right;
			internal IntPtr Bottom;
			internal IntPtr FaceName;
			internal IntPtr FullName;
			internal IntPtr StyleName;
		}

		#endregion // Structures

		#region Unmanaged functions declaration
		[DllImport("GDI32.DLL")]
		internal static extern int GetOutlineTextMetrics(IntPtr hdc, int cbData, ref OutlineTextMetrics lpotm);

		[DllImport("GDI32.DLL")]
		internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
   
		[DllImport("GDI32.DLL")]
		internal static extern int DeleteObject(IntPtr hgdiobj);
		#endregion // Unmanaged functions declaration
	} // Win32Native
}
