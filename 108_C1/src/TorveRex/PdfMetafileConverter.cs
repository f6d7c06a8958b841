/*
 * Plays a GDI metafile through the MetafilePlayer callbacks and turns each drawing record into
 * calls on a PdfCanvas, which writes PDF content operators such as "q", "re W n", "cm" and "Q".
 * Render stores the string-clipping flag and the xform array, then PlayMetafile drives the
 * overrides in record order. Three pieces of state carry over between records: the inherited
 * clipBounds, which ClipScope turns into a saved clip around each shape; _evenOddPath, set by a
 * closed figure and read when the path is stroked or filled; and _lastBitmap, which holds a masked
 * bitmap until the next bitmap record. GDI comments starting with %PDFHdr|, %PDFLink| or %PDFName|
 * become header markers, links and names on the canvas.
 */
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;
using System;
using System.Collections;
using Metafile.Util;
using System.Text;
using System.Drawing.Drawing2D;

namespace C1.TorveRex
{
	internal class PdfMetafileConverter : MetafilePlayer
	{
		/// <summary>
		/// Target canvas; while a path is open, the path records also park the clip bounds in its
		/// _boundsRect.
		/// </summary>
		private PdfCanvas _document;
		/// <summary>
		/// Set by EmfCloseFigure and passed to SetClip on stroke or fill records; cleared by
		/// EmfBeginPath or by the next EmfMoveTo, which also ends the canvas path.
		/// </summary>
		private bool _evenOddPath;
		/// <summary>
		/// Read by ApplyTransform; null leaves rectangles untouched. Replaced on every Render call.
		/// </summary>
		private float[] _trans;
		/// <summary>
		/// A masked bitmap that EmfStretchDIBBits holds back until the next bitmap record decides
		/// how it is drawn.
		/// </summary>
		private EmfDibImage _lastBitmap;

		internal PdfMetafileConverter(PdfCanvas doc)
		{
			_document = doc;
			deviceContext = doc.PageArea;
		}

		internal void Render(System.Drawing.Imaging.Metafile meta, bool clipAllStrings, float[] xform)
		{
			// Both values are set before playback because ApplyTransform reads _trans whenever a
			// GDI comment record arrives during PlayMetafile.
			clipEnabled = clipAllStrings;
			_trans = xform;
			PlayMetafile(meta);
		}

		#region override methods
		protected override float XFactor
		{
			get 
			{
				return 1f;
			}
		}

		protected override float YFactor
		{
			get 
			{
				return 1;
			}
		}

		protected override bool CustomCallback(BinaryReader br, EmfPlusRecordType recordType, int flags)
		{
			// The canvas's OnEmfPlusRecord handler decides whether the record counts as processed;
			// with no handler the result is false.
			bool canProcess = false;
			if (_document.OnEmfPlusRecord != null)
			{
				canProcess = _document.OnEmfPlusRecord(_document, this, recordType, flags, br);
				// Rewinds the reader after the handler, so the record data reads from the start
				// again whatever the handler consumed.
				if (br != null)
					br.BaseStream.Position = 0;
			}
			return canProcess;
		}

		protected override void EmfMoveTo(PointF pt)
		{
			// A closed figure ends the current canvas path before the new subpath starts, and
			// clearing the flag means only one EndPath is written.
			if (_evenOddPath)
			{
				_document.EndPath();
				_evenOddPath = false;
			}

			_document.MoveTo();
		}

		protected override void EmfSetFillMode(FillMode mode)
		{
			_document.SetFillMode(mode);
		}

		protected override void EmfPathCommand(EmfPlusRecordType recordType)
		{
			switch(recordType)
			{
				case EmfPlusRecordType.EmfBeginPath:
					// Moves clipBounds into the canvas's _boundsRect and empties it, so ClipScope
					// emits no clip for shapes drawn inside the path; EmfEndPath puts it back if
					// it is non-empty.
					_document._boundsRect = clipBounds;
					clipBounds = RectangleF.Empty;
					_evenOddPath = false;
					_document.FillPath(currentPen, currentBrush);
					break;
				case EmfPlusRecordType.EmfEndPath:
					if (_document._boundsRect != RectangleF.Empty)
					{
						clipBounds = _document._boundsRect;
					}
					_document.DrawPath();
					break;
				case EmfPlusRecordType.EmfCloseFigure:
					_evenOddPath = true;
					break;
				// The three stroke and fill records differ only in the last two SetClip flags:
				// fill gives (true,false), stroke (false,true) and both (true,true), while
				// selecting a clip path passes false for all three.
				case EmfPlusRecordType.EmfStrokePath:
					_document.SetClip(_evenOddPath, false, true);
					break;
				case EmfPlusRecordType.EmfFillPath:
					_document.SetClip(_evenOddPath, true, false);
					break;
				case EmfPlusRecordType.EmfStrokeAndFillPath:
					_document.SetClip(_evenOddPath, true, true);
					break;
				case EmfPlusRecordType.EmfSelectClipPath:
					_document.SetClip(false, false, false);
					break;
				case EmfPlusRecordType.EmfFlattenPath:
				case EmfPlusRecordType.EmfWidenPath:
					break;
			};
		}

		protected override void EmfGdiComment(RectangleF rc, string comment)
		{
			// The rectangle is mapped through ApplyTransform first, so header Y, link areas and
			// name areas all use that page mapping.
			rc = ApplyTransform(rc);

			if (comment.StartsWith("%PDFHdr|"))
			{
				try
				{
					// Fields after the page number are joined back with '|', so marker text may
					// contain bars: "%PDFHdr|3|A|B" gives page 3 and text "A|B". A missing field
					// or a non-numeric page throws, and the catch drops the comment.
					string[] splitText = comment.Split(new char[] { '|' });
					int pageNumber = int.Parse(splitText[1]);
					string bookmarkText = splitText[2];
					for (int n = 3; n < splitText.Length; n++)
					{
						bookmarkText += "|" + splitText[n];
					}
					_document.SetHeaderMarker(bookmarkText, pageNumber, rc.Y);
				}
				catch
				{
				}
			}
			else if (comment.StartsWith("%PDFLink|"))
			{
				// Only the second field is used, so "%PDFLink|x|y" adds link "x"; an empty or
				// missing field adds nothing. %PDFName| below works the same way.
				string[] parms = comment.Split(new char[] { '|' });
				string link = (parms.Length > 1) ? parms[1] : string.Empty;
				if (link.Length > 0)
				{
					_document.AddLink(link, rc);
				}
			}
			else if (comment.StartsWith("%PDFName|"))
			{
				string[] parms = comment.Split(new char[] { '|' });
				string name = (parms.Length > 1) ? parms[1] : string.Empty;
				if (name.Length > 0)
				{
					_document.AddName(name, rc);
				}
			}
		}

		internal static bool IsCJK(string text)
		{
			// Returns true at the first character found in any of the ranges below; an empty
			// string returns false.
			for(int n=0;n<text.Length;n++)
			{
				// CJK Ideograms & Symbols
				char ch = text[n];
				if (ch >= 0x2E80 && ch <= 0x9fff)
					return true;
				//CJK Compatibility
				if (ch >= 0xF900 && ch <= 0xFAFF)
					return true;
				//CJK Compatibility Forms
				if (ch >= 0xFE30 && ch <= 0xFE4F)
					return true;
				//Halfwidth and Fullwidth formats.
				if (ch >= 0xff01 && ch <= 0xFFEE)
					return true;
			}
			return false;
		}
		protected override void EmfExtTextOut(PointF pt, RectangleF rc, RectangleF rcl, string text, int fOptions, int[] lpdx)
		{
			if (_document.ClipMode != PathFillMode.NoPath)
				_document.ClosePath(false, false, false, FillMode.Alternate);
			bool clip = ((fOptions & 4) != 0);
			// Clipped or rotated text is wrapped in q ... Q (closed at the end of the method), so
			// its clip and matrix do not carry over to later records.
			if (clip || currentFont.Scale() != 0)
			{
				_document.Write("q ");
			}
			// When the first character lies between JoinMask and 0xF0FF, every character in that
			// range is cut to its low byte (0xF041 becomes 0x41 when in range) and other
			// characters pass through; text whose first character is outside the range is left as
			// is.
			if (text.Length > 0 && text[0] >= JoinMask && text[0] <= 0xf0ff)
			{
				StringBuilder sb = new StringBuilder();
				foreach(char ch in text)
				{
					if (ch >= JoinMask && ch <= 0xf0ff)
						sb.Append((char)(ch & 0xff));
					else
						sb.Append(ch);
				}
				text = sb.ToString();
			}
			if (clip)
			{
				RectangleF rectl = _document.DeviceToPage(rcl);
				_document.Write("{0} {1} {2} {3} re W n\r\n", _document.MS(rectl.X), _document.MS(rectl.Y), _document.MS(rectl.Width), _document.MS(rectl.Height));
			}
			if (currentFont.Scale() != 0)
			{
				// currentFont.Scale() serves as the rotation angle in degrees. A single CJK
				// character at 270 is not rotated but shifted down by rc.Height; all other rotated
				// text gets a rotation about the page-space start point, written as a cm matrix.
				if (text.Length == 1 && IsCJK(text) && currentFont.Scale() == 270)
				{
					pt = new PointF(pt.X, pt.Y + rc.Height);
				}
				else
				{
					using (Matrix m = new Matrix())
					{
						PointF p = _document.DeviceToPage(pt);
						m.RotateAt(currentFont.Scale(), p);
						_document.Write("{0} {1} {2} {3} {4} {5} cm\r\n", _document.MS(m.Elements[0]), _document.MS(m.Elements[1]), _document.MS(m.Elements[2]), _document.MS(m.Elements[3]), _document.MS(m.Elements[4]), _document.MS(m.Elements[5]));
					}
				}
			}
			if (text.Length > 0)
			{
				StringAlignment halign = StringAlignment.Near;
				// Both bits of 6 give Center, bit 2 alone gives Far, anything else Near; baseline
				// needs both bits of 24.
				if ((textAlign & 6) == 6)
				{
					halign = StringAlignment.Center;
				}
				else if ((textAlign & 2) == 2)
				{
					halign = StringAlignment.Far;
				}
				bool baseline = (textAlign & 24) == 24;

				// Only clipped, unrotated text passes rc.Height as a limit; otherwise it is 0.
				float maxy = (clip && currentFont.Scale() == 0) ? rc.Height : 0;
				float[] offset = null;
				if (lpdx != null)
				{
					// Each character advance goes through TransformSize so spacing matches the
					// drawing units; with no advances, offset stays null.
					offset = new float[lpdx.Length];
					for (int n = 0; n < lpdx.Length; n++)
					{
						SizeF sz = TransformSize(new SizeF(lpdx[n], 0));
						offset[n] = sz.Width;
					}
				}
				if ((fOptions & 16) != 0)
				{
					text = _document.ReverseString(text, FontObject.ToFont(currentFont));
				}
				_document.DrawString(text, FontObject.ToFont(currentFont),
					textBrush, pt, halign, baseline, offset, maxy);
			}
			if (clip || currentFont.Scale() != 0)
			{
				_document.Write("Q\r\n");
			}
		}

		protected override void EmfStretchDIBBits(BinaryReader br, IntPtr data, RectangleF rcImage, RectangleF rcClip, int dwRop, int offBmiSrc, int cbBmiSrc, int offBitsSrc, int cbBitsSrc)
		{
			// The record bytes are copied out of the reader's stream, and the cast requires that
			// stream to be a MemoryStream; invalid images produce no output.
			byte[] buffer = ((MemoryStream)br.BaseStream).ToArray();
			EmfDibImage bmp = new EmfDibImage(br, buffer, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc);
			if (!bmp.IsValid)
				return;
			// With nothing already held, a masked bitmap under raster op ColorValue3 or
			// ColorValue2 is kept and not drawn.
			if (_lastBitmap == null && bmp.IsMasked )
			{
				if (dwRop == ColorValue3 || dwRop == ColorValue2)
				{
					_lastBitmap = bmp;
					return;
				}
			}
			// The partner record must have the same Signature. Under ColorValue4 or ColorValue3,
			// ApplyMask combines the two (its flag is true only for ColorValue3) and the held
			// bitmap is painted as a fill; under ColorValue2 with a masked partner, the held
			// bitmap is drawn instead of the new one.
			if (_lastBitmap != null && bmp.Signature == _lastBitmap.Signature)
			{
				if (dwRop == ColorValue4 || dwRop == ColorValue3)
				{
					bmp.ApplyMask(_lastBitmap, dwRop == ColorValue3);
					_document.DrawImageFill(_lastBitmap);
				}
				if (dwRop == ColorValue2 && bmp.IsMasked)
					bmp = _lastBitmap;
			}

			// After any draw the held bitmap is released, so a held bitmap waits through only one
			// following bitmap record.
			_document.DrawImage(bmp, rcImage, rcClip);
			_lastBitmap = null;
		}


		protected override void EmfFillRectangle(RectangleF rc)
		{
			using (ClipScope ctx = new ClipScope(this))
				_document.FillRectangle(currentBrush, rc);
		}

		protected override void EmfDrawLine(PointF pt1, PointF pt2)
		{
			using (ClipScope ctx = new ClipScope(this))
				_document.DrawLine(currentPen, pt1, pt2);
		}

		protected override void EmfDrawRectangle(RectangleF rc)
		{
			using (ClipScope ctx = new ClipScope(this))
			{
				// The fill goes first so the pen draws on top; ellipses, rounded rectangles, pies
				// and closed polygons use the same order.
				_document.FillRectangle(currentBrush, rc);
				_document.DrawRectangle(currentPen, rc);
			}
		}

		protected override void EmfDrawEllipse(RectangleF rc)
		{
			using (ClipScope ctx = new ClipScope(this))
			{
				_document.FillEllipse(currentBrush, rc);
				_document.DrawEllipse(currentPen, rc);
			}
		}

		protected override void EmfDrawRoundRectangle(RectangleF rc, SizeF corner)
		{
			using (ClipScope ctx = new ClipScope(this))
			{
				_document.FillRoundedRectangle(currentBrush, rc, corner);
				_document.DrawRoundedRectangle(currentPen, rc, corner);
			}
		}

		protected override void EmfPieArc(RectangleF rc, PointF ptlStart, PointF ptlEnd, bool pie, bool fill)
		{
			float radiusX = rc.Width / 2;
			float radiusY = rc.Height / 2;
			float centerX = rc.X + radiusX;
			float centerY = rc.Y + radiusY;

			// Start and end points are turned into angles about the center, with x scaled by
			// radiusY/radiusX so points on the ellipse map to circle angles. Example: rc
			// (0,0,100,50), start (100,25) and end (50,0) give center (50,25), scale 0.5, start 0°
			// and end -90°.
			float scale = (radiusY > 0 ? radiusY / radiusX : 1);

			float startAngle = (float)Math.Atan2(ptlStart.Y - centerY, scale * (ptlStart.X - centerX));
			float endAngle = (float)Math.Atan2(ptlEnd.Y - centerY, scale * (ptlEnd.X - centerX));

			startAngle = (float)Math.Round(startAngle * 180 / Math.PI, 4);
			endAngle = (float)Math.Round(endAngle * 180 / Math.PI, 4);

			// highQuality forces a sweep of zero or less, otherwise zero or more: in the example
			// the end stays -90 for a sweep of -90, or becomes 270 for a sweep of 270.
			if (highQuality)
			{
				while (endAngle > startAngle)
				{
					endAngle -= 360;
				}
			}
			else
			{
				while (endAngle < startAngle)
				{
					endAngle += 360;
				}
			}

			// Identical start and end points give a full 360-degree sweep.
			if (ptlStart.X == ptlEnd.X && ptlStart.Y == ptlEnd.Y)
			{
				endAngle = startAngle + 360;
			}

			using (ClipScope ctx = new ClipScope(this))
			{
				if (pie)
				{
					if (fill)
						_document.FillPie(currentBrush, rc, startAngle, endAngle - startAngle);
					_document.DrawPie(currentPen, rc, startAngle, endAngle - startAngle);
				}
				else
				{
					if (fill)
						_document.FillArc(currentBrush, rc, startAngle, endAngle - startAngle);
					_document.DrawArc(currentPen, rc, startAngle, endAngle - startAngle);
				}
				return;
			}
		}

		protected override void EmfPolygon(PointF[] points, bool close)
		{
			using (ClipScope ctx = new ClipScope(this))
			{
				if (close)
				{
					_document.FillPolygon(currentBrush, points);
					_document.DrawPolygon(currentPen, points);
				}
				else
				{
					_document.DrawLines(currentPen, points);
				}
			}
		}

		private RectangleF GetBounds(PointF[] pts)
		{
			// With an empty array the box sits at float.MaxValue and has negative infinite size.
			float minx = float.MaxValue;
			float miny = float.MaxValue;
			float maxx = float.MinValue;
			float maxy = float.MinValue;
			for (int n = 0; n < pts.Length; n++)
			{
				if (minx > pts[n].X) minx = pts[n].X;
				if (maxx < pts[n].X) maxx = pts[n].X;
				if (miny > pts[n].Y) miny = pts[n].Y;
				if (maxy < pts[n].Y) maxy = pts[n].Y;
			}
			return new RectangleF(minx, miny, maxx - minx, maxy - miny);
		}

		protected override void EmfPolyPolygon(PointF[][] points, bool close)
		{
			// Closed polygons whose bounding box lies inside another polygon's box are held back;
			// the rest are filled with currentBrush and outlined at once. The held ones are then
			// filled with backBrush and outlined after the ClipScope has closed. Example: squares
			// 0..100 and 25..75 give a filled outer square with the inner one painted over in
			// backBrush. Two polygons with equal boxes each contain the other, so both are held
			// back.
			ArrayList list = new ArrayList();

			using (ClipScope ctx = new ClipScope(this))
			{
				for (int n = 0; n < points.GetLength(0); n++)
				{
					if (close)
					{
						bool isBelow = false;
						RectangleF rcb = GetBounds(points[n]);
						for(int q = 0; q<points.GetLength(0);q++)
						{
							if (q != n)
							{
								if (GetBounds(points[q]).Contains(rcb))
								{
									list.Add(points[n]);
									isBelow = true;
									break;
								}
							}
						}
						if (!isBelow)
						{
							_document.FillPolygon(currentBrush, points[n]);
							_document.DrawPolygon(currentPen, points[n]);
						}
					}
					else
					{
						_document.DrawLines(currentPen, points[n]);
					}
				}
			}
			for(int k=0; k<list.Count;k++)
			{
				PointF[] pt = (PointF[])list[k];
				_document.FillPolygon(backBrush, pt);
				_document.DrawPolygon(currentPen, pt);
			}
		}

		protected override void EmfPolyBezier(PointF[] points)
		{
			using (ClipScope ctx = new ClipScope(this))
			{
				_document.DrawBeziers(currentPen, points);
			}
		}

		#endregion

		#region transform methods
		/// <summary>
		/// Maps to page space, then scales and offsets by _trans as [sx, sy, dx, dy];
		/// with no transform the rectangle is unchanged.
		/// </summary>
		internal RectangleF ApplyTransform(RectangleF rc)
		{
			if (_trans != null)
			{
				rc = _document.DeviceToPage(rc);
				rc.X = rc.X * _trans[0] + _trans[2];
				rc.Y = rc.Y * _trans[1] + _trans[3];
				rc.Width *= _trans[0];
				rc.Height *= _trans[1];
			}
			return rc;
		}
		#endregion

		#region private objects
		/// <summary>
		/// Opens a saved graphics state clipped to the converter's clipBounds for the span of a
		/// using block. Nothing is written, and _doc stays null, when clipBounds is empty or any
		/// page-space coordinate or size exceeds 14400 in magnitude.
		/// </summary>
		internal class ClipScope : IDisposable
		{
			private PdfCanvas _doc;

			internal ClipScope(PdfMetafileConverter conv)
			{
				_doc = null;

				if (conv.clipBounds == RectangleF.Empty)
					return;

				PdfCanvas doc = conv._document;
				RectangleF rc = doc.DeviceToPage(conv.clipBounds);
				if (Math.Abs(rc.Left) > 14400f || Math.Abs(rc.Top) > 14400f ||
					Math.Abs(rc.Width) > 14400f || Math.Abs(rc.Height) > 14400f)
					return;
				doc.Write("q {0} {1} {2} {3} re W n\r\n",
					doc.MS(rc.X), doc.MS(rc.Y), doc.MS(rc.Width), doc.MS(rc.Height));
				_doc = doc;
			}
			#region IDisposable Members
			void IDisposable.Dispose()
			{
				// Q is written only when the constructor wrote q, and clearing _doc makes a second
				// Dispose write nothing.
				if (_doc != null)
				{
					_doc.Write("Q\r\n");
					_doc = null;
				}
			}
			#endregion
		}

        
		#endregion

	}

}
