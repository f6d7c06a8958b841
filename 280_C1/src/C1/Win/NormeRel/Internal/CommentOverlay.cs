/*
 * Paints comment annotations over a hosted browser document. On each draw it finds the comment
 * container element and walks every element inside it. For each selectable comment it draws a
 * caption shortened to fit and a relative time. For the selected and reply comments it also draws
 * a reply icon, an optional tooltip and a bracket joining the comment to its start and end
 * markers. Callers set SelectedElement and ReplyElement, and InvalidateDrawings rebuilds the two
 * MarkerShape records at the start of every paint so the brackets follow the current layout. COM
 * elements obtained while drawing are released after use, and ReleaseElements releases the two
 * held elements.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using C1.Win.NormeRel.Internal.HTML;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	internal class CommentOverlay : ElementPainterBase, IDisposable
	{
		/// <summary>
		/// Holds one bracket's geometry in document coordinates; the paint origin is added only
		/// when drawing. TopStart and BottomStart are moved two pixels down, and ElbowPoint sits 10
		/// pixels left of AnchorPoint at the top marker's height.
		/// </summary>
		private class MarkerShape
		{
			public Pen ThinPen;
			public Pen ThickPen;
			public Point AnchorPoint;
			public Point ElbowPoint;
			public Point TopStart;
			public Point TopEnd;
			public Point BottomStart;
			public Point BottomEnd;

			public MarkerShape()
			{
			}
		}

		private readonly Color outerPenColor = Color.FromArgb(181, 8, 46);
		private readonly Color innerPenColor = Color.FromArgb(181, 8, 46);
		private readonly Color innerPenColorSelected = Color.FromArgb(181, 8, 46);

		/// <summary>
		/// The last '|' in a comment title divides its text from the stored time, and the
		/// separators below then split that time into numeric fields.
		/// </summary>
		private readonly char separator = '|';
		private readonly char[] separators = new char[] { '-', ':', '.', ' ' };

		[DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);

		private CommentDesigner m_editorView;
		private C1WebBrowserBase m_webBrowser = null;
		private IHTMLElement m_selectedElement = null;
		private IHTMLElement m_replyElement = null;

		private int m_markerIndex;

		private bool m_isSelectedElementValid;
		private bool m_isReplyElementValid;

		private MarkerShape m_selectedElementDef = new MarkerShape();
		private MarkerShape m_replyElementDef = new MarkerShape();

		private Font m_fontBold;
		private Font m_fontNorml;
		private Font m_fontSmall;
		private SolidBrush m_blackBrush;
		private SolidBrush m_yellowBrush;
		private Pen m_blackPen;
		private ImageAttributes m_imageAttributes;

		private bool m_showReplyTooltip;

		public CommentOverlay(CommentDesigner editorView, C1WebBrowserBase webBrowser, Font font)
		{
			m_editorView = editorView;
			m_webBrowser = webBrowser;

			SetFlags(HtmlDefaults.CommentFlags);

			// The selected and reply brackets share colors but differ in thick-pen width: 2 pixels
			// for the selected comment, 1 for the reply.
			m_selectedElementDef.ThinPen = new Pen(innerPenColor, 1.0f);
			m_selectedElementDef.ThickPen = new Pen(outerPenColor, 2.0f);
			m_replyElementDef.ThinPen = new Pen(innerPenColorSelected, 1.0f);
			m_replyElementDef.ThickPen = new Pen(outerPenColor, 1.0f);


			m_fontBold = new Font(font, FontStyle.Bold);
			m_fontNorml = new Font(font, FontStyle.Regular);
			m_fontSmall = new Font(FontFamily.GenericSansSerif, 8.0f);
			m_blackBrush = new SolidBrush(Color.Black);
			m_yellowBrush = new SolidBrush(Color.FromArgb(255, 255, 204));
			m_blackPen = new Pen(m_blackBrush);

			m_imageAttributes = new ImageAttributes();
			// Pixels of exactly this color in the reply icon are drawn as transparent.
			m_imageAttributes.SetColorKey(Color.FromArgb(211, 211, 211), Color.FromArgb(211, 211, 211));
		}

		public void ReleaseElements()
		{
			// When reply and selected are the same COM object, it is released once, through the
			// selected branch, so the reference is not released twice.
			if (m_replyElement != null && (object)m_replyElement != (object)m_selectedElement)
			{
				ComHelper.ReleaseComObject(m_replyElement);
			}
			if (m_selectedElement != null)
			{
				ComHelper.ReleaseComObject(m_selectedElement);
			}
			m_replyElement = null;
			m_selectedElement = null;
		}

		public IHTMLElement SelectedElement
		{
			get { return m_selectedElement; }
			set { m_selectedElement = value; }
		}

		public IHTMLElement ReplyElement
		{
			get { return m_replyElement; }
			set { m_replyElement = value; }
		}

		public bool ShowReplyTooltip
		{
			get { return m_showReplyTooltip; }
			set { m_showReplyTooltip = value; }
		}

		public void Refresh()
		{
			InvalidateDrawings();
		}

		public int MarkerIndex
		{
			get { return m_markerIndex; }
			set { m_markerIndex = value; }
		}

		public override void ReleaseResources()
		{
			m_webBrowser = null;
			m_editorView = null;
			base.Dispose();
		}

		/// <summary>
		/// Rebuilds the bracket geometry before painting, then draws each descendant of the comment
		/// container that IsSelectableComment accepts. Every enumerated element, the collection and
		/// the container are released afterwards, and any exception ends the paint silently.
		/// </summary>
		protected override void OnDraw(int x, int y, int width, int height, IntPtr hDC)
		{
			try
			{
				IHTMLElement doc = GetCommentContainer();
				if (doc != null)
				{
					IHTMLElementCollection children = doc.all as IHTMLElementCollection;
					if (children != null)
					{
						InvalidateDrawings();
						using (Graphics g = global::System.Drawing.Graphics.FromHdc(hDC))
						{
							foreach (IHTMLElement drawing in children)
							{
								if (m_editorView.IsSelectableComment(drawing, true))
								{
									DrawDrawing(g, x, y, drawing);
								}
								ComHelper.ReleaseComObject(drawing);
							}
							ComHelper.ReleaseComObject(children);
						}
						ComHelper.ReleaseComObject(doc);
					}
				}
			}
			catch
			{
				// never show this to the user
			}
		}

		private void DrawDrawing(Graphics g, int x, int y, IHTMLElement drawing)
		{
			// pt0 is the comment's document position; x and y are the paint origin added to every
			// drawn coordinate.
			Point pt0 = ComHelper.GetPosition(drawing);
			Rectangle drawingRect = m_editorView.CalculateButtonRect(drawing, pt0);
			string title = (string)drawing.getAttribute("title", 0);
			// Strips the time from title and returns it as relative text, or returns empty when
			// the title holds no parsable time.
			string timeStamp = ExtractTimeStamp(ref title);
			int timeStampSizeX = (int)g.MeasureString(timeStamp, m_fontNorml).Width;
			int twipsSizeX = 0;
			string caption = GetCaption(g, drawing, pt0, drawingRect, m_fontBold, timeStampSizeX, title, out twipsSizeX);

			g.DrawString(caption, m_fontBold, this.m_blackBrush, x + pt0.X + 2, y + pt0.Y + 2);

			// Icon, tooltip and timestamp appear only while a selected or reply element exists.
			if (m_isSelectedElementValid || m_isReplyElementValid)
			{
				if (drawing == m_selectedElement || drawing == m_replyElement)
				{
					if (m_editorView.IsSelectableComment(drawing, false))
					{
						// GetHbitmap creates a GDI bitmap the garbage collector does not free, so
						// the finally block deletes it once the Image built from it has been
						// drawn.
						IntPtr hReplyBitmap = C1.Win.NormeRel.Resources.Resources.comment_reply_16x16.GetHbitmap();
						try
						{
							using (Image replyImage = Image.FromHbitmap(hReplyBitmap))
							{
								g.DrawImage(replyImage, MakeRect(drawingRect, x, y), 0, 0, 16, 16, GraphicsUnit.Pixel, m_imageAttributes);
							}
						}
						finally
						{
							DeleteObject(hReplyBitmap);
						}

						if (drawing == this.m_replyElement && m_showReplyTooltip)
						{
							SizeF sz = g.MeasureString(Strings.Comments.ReplyCommentToopTip, m_fontSmall);
							// The tooltip box ends 8 pixels right of the icon's left edge and
							// starts 16 pixels below its top, padded by 4 with the text inset by
							// 2. For example, with text 100 wide, an icon at 300 and origin 0, the
							// box spans 208 to 312.
							int ttX = drawingRect.X + x - (int)sz.Width + 8;
							int ttY = drawingRect.Y + y + 16;
							g.FillRectangle(m_yellowBrush, ttX, ttY, (int)sz.Width + 4, (int)sz.Height + 4);
							g.DrawRectangle(m_blackPen, ttX, ttY, (int)sz.Width + 4, (int)sz.Height + 4);
							g.DrawString(Strings.Comments.ReplyCommentToopTip, m_fontSmall, this.m_blackBrush, ttX + 2, ttY + 2);
						}
					}
				}

				// The timestamp is shown for each comment whose comment ancestor is the selected
				// or reply element, placed 5 pixels after the caption's measured width. The
				// ancestor is released only when it is neither held element nor the drawing
				// itself, which OnDraw releases.
				IHTMLElement control = m_editorView.FindCommentAncestor(drawing, false);
				if (control == m_selectedElement || control == m_replyElement)
				{
					g.DrawString(timeStamp, m_fontNorml, m_blackBrush, x + pt0.X + twipsSizeX + 5, y + pt0.Y + 2);
				}
				else if (drawing != control)
				{
					ComHelper.ReleaseComObject(control);
				}
			}

			if (m_isSelectedElementValid && drawing == m_selectedElement)
			{
				DrawBackgroundHilight(g, m_selectedElementDef, x, y);
			}
			if (m_isReplyElementValid && drawing == m_replyElement)
			{
				DrawBackgroundHilight(g, m_replyElementDef, x, y);
			}
		}

		/// <summary>
		/// Thick strokes run along the start and end markers, and a thin two-segment line runs from
		/// the start marker to the elbow and on to the comment's anchor.
		/// </summary>
		private void DrawBackgroundHilight(Graphics g, MarkerShape def, int x, int y)
		{
			g.DrawLine(def.ThickPen, x + def.TopEnd.X, y + def.TopEnd.Y, x + def.TopStart.X, y + def.TopStart.Y);
			g.DrawLine(def.ThickPen, x + def.BottomEnd.X, y + def.BottomEnd.Y, x + def.BottomStart.X, y + def.BottomStart.Y);
			g.DrawLine(def.ThinPen, x + def.TopStart.X, y + def.TopStart.Y, x + def.ElbowPoint.X, y + def.ElbowPoint.Y);
			g.DrawLine(def.ThinPen, x + def.ElbowPoint.X, y + def.ElbowPoint.Y, x + def.AnchorPoint.X, y + def.AnchorPoint.Y);
		}

		private void InvalidateDrawings()
		{
			m_isSelectedElementValid = (m_selectedElement != null);
			// A reply equal to the selected element is not treated as a separate reply, so that
			// element is drawn once, in the selected style.
			m_isReplyElementValid = (m_replyElement != null && m_replyElement != m_selectedElement);
			if (m_isSelectedElementValid)
			{
				UpdateDrawingDef(m_selectedElement, m_selectedElementDef);
			}
			if (m_isReplyElementValid)
			{
				UpdateDrawingDef(m_replyElement, m_replyElementDef);
			}
		}

		private Rectangle MakeRect(Rectangle rc, int x, int y)
		{
			return new Rectangle(rc.X + x, rc.Y + y, rc.Width, rc.Height);
		}

		private void UpdateDrawingDef(IHTMLElement drawing, MarkerShape part)
		{
			if (drawing == null)
			{
				return;
			}
			// bar lowers each marker's start point by 2 pixels, and the elbow then takes the
			// lowered top Y.
			const int bar = 2;
			// begin end
			IHTMLElement start, end;
			// The start and end markers framing this comment are found first; their locations fill
			// the top and bottom stroke endpoints.
			m_editorView.FindMarkerPair(drawing, out start, out end);

			// markers position
			part.AnchorPoint = ComHelper.GetPosition(drawing);
			m_editorView.GetMarkerLocations(start, out part.TopStart, out part.TopEnd);
			m_editorView.GetMarkerLocations(end, out part.BottomStart, out part.BottomEnd);
			part.TopStart.Y += bar;
			part.BottomStart.Y += bar;
			part.ElbowPoint.X = part.AnchorPoint.X - 10;
			part.ElbowPoint.Y = part.TopStart.Y;
		}

		private IHTMLElement GetCommentContainer()
		{
			return ComHelper.GetElementById(m_webBrowser.Document, XhtmlConstants.MarkupNames.CommentContainer);
		}

		private string ExtractTimeStamp(ref string str)
		{
			string timeStamp = "";
			// Without a '|' no stamp is produced and the title is left as it is.
			int index = str.LastIndexOf(separator);
			if (index >= 0)
			{
				// The text after the last '|' is split on '-', ':', '.' and ' '. Parts are read as
				// month, day, year, then optional hour, minute and second. Example: "3-14-2020
				// 9:05:30" gives 3, 14, 2020, 9, 5, 30. Fewer than three parts leaves the title
				// untouched and returns an empty stamp.
				string[] parts = str.Substring(index + 1).Split(separators);
				if (parts.Length >= 3)
				{
					try
					{
						DateTime dt = new DateTime(int.Parse(parts[2]), int.Parse(parts[0]), int.Parse(parts[1]));
						if (parts.Length >= 6)
						{
							dt = dt.Add(new TimeSpan(int.Parse(parts[3]), int.Parse(parts[4]), int.Parse(parts[5])));
						}
						else if (parts.Length >= 5)
						{
							dt = dt.Add(new TimeSpan(int.Parse(parts[3]), int.Parse(parts[4]), 0));
						}
						else if (parts.Length >= 4)
						{
							dt = dt.Add(new TimeSpan(int.Parse(parts[3]), 0, 0));
						}
						// The title is cut only after the date and time parsed, so a badly formed
						// stamp keeps the whole title.
						str = str.Substring(0, index);
						// The parsed value has unspecified kind, which ToLocalTime treats as UTC,
						// so the stored time is read as UTC. A stamp later than now gives a
						// negative span and lands in the first bucket.
						DateTime dtNow = dt.ToLocalTime();
						DateTime curNow = System.DateTime.Now;
						TimeSpan ts = curNow - dtNow;
						// Buckets are under a minute, under ten minutes, under an hour (whole
						// minutes, so 45.8 gives 45), and under six hours (whole hours). Older
						// stamps are counted by calendar date, where exactly one day back reads as
						// yesterday.
						if (ts.TotalSeconds < 60)
						{
							timeStamp = Strings.Comments.CommentDateFewSecondsAgo;
						}
						else if (ts.TotalMinutes < 10)
						{
							timeStamp = Strings.Comments.CommentDateFewMinutesAgo;
						}
						else if (ts.TotalMinutes < 60)
						{
							timeStamp = string.Format(Strings.Comments.CommentDateMinutesAgo, (int)ts.TotalMinutes);
						}
						else if (ts.TotalHours < 6)
						{
							timeStamp = String.Format(Strings.Comments.CommentDateHoursAgo, (int)ts.TotalHours);
						}
						else
						{
							TimeSpan days = (curNow.Date - dtNow.Date);
							if (days.TotalDays == 1)
							{
								timeStamp = String.Format(Strings.Comments.CommentDateYesterday);
							}
							else
							{
								timeStamp = String.Format(Strings.Comments.CommentDateDaysAgo, (int)days.TotalDays);
							}
						}
					}
					catch
					{
						// pass over any badly format date/time strings
					}
				}
			}
			return timeStamp;
		}

		/// <summary>
		/// The available width is the gap from the comment's position to its button, minus the
		/// timestamp width. While the caption is too wide, i counts down from half the length minus
		/// one, keeping i leading and i trailing characters around "...". For example, a
		/// 20-character title tries 9+9 first, then 8+8, and stops at 3+3. Titles of 7 or fewer
		/// characters are never shortened. captionSpaceX returns the width of the returned text,
		/// which positions the timestamp.
		/// </summary>
		private string GetCaption(Graphics g, IHTMLElement drawing, Point pt0, Rectangle drawingRect, Font font, int timeStampSizeX, string str, out int captionSpaceX)
		{
			captionSpaceX = (int)g.MeasureString(str, font).Width;
			int maxSizeX = (drawingRect.X - pt0.X) - timeStampSizeX;
			string name = str;
			int i;
			for (i = str.Length / 2 - 1; i > 2 && captionSpaceX > maxSizeX; --i)
			{
				name = str.Substring(0, i) + "..." + str.Substring(str.Length - i);
				captionSpaceX = (int)g.MeasureString(name, font).Width;
			}
			return name;
		}
	}
}
