/*
 * Paints comment overlays on top of a hosted HTML document: an author caption with a relative date
 * for every comment element, plus a reply button, a tooltip and connector lines for the selected
 * and hovered comments. The owner sets SelectedComment and HoverComment, and each paint pass runs
 * Update first to recompute marker geometry into two DrawData caches. Draw then walks every
 * descendant of the comment container and hands comment elements to DrawComment, which reads the
 * flags that Update set. Positions, reply rectangles and comment detection all come from the
 * CommentSupport parent. COM elements are released as soon as each one has been drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using C1.Win.NormeRel.Internal.HTML;
using static C1.Win.Xhtml.Const;

namespace C1.Win.NormeRel.Internal
{
	#region CommentBehavior

	internal class CommentBehavior : RenderingBehaviorBase
	{
		/// <summary>
		/// Cached geometry and pens for one highlighted comment, in page coordinates before the
		/// paint bounds offset is added.
		/// </summary>
		class DrawData
		{
			public Pen ArrowPen;
			public Pen MarkerPen;
			public Point CommentUpperLeftPoint;
			public Point ContentRightPoint;
			public Point StartMarkerUpperPoint;
			public Point StartMarkerLowerPoint;
			public Point EndMarkerUpperPoint;
			public Point EndMarkerLowerPoint;
		}

		private readonly Color MarkerColor = Color.FromArgb(181, 8, 46);
		private readonly Color SelectedColor = Color.FromArgb(181, 8, 46);
		private readonly Color HoverColor = Color.FromArgb(181, 8, 46);
		private readonly Char DateTimeSeparator = '|';
		private readonly Char[] DateTimePartSeparators = new Char[] { '-', ':', '.' };

		[DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);

		private CommentSupport _parent;
		private C1WebBrowserBase _browser;
		private IHTMLElement _selectedComment;
		private IHTMLElement _hoverComment;
		private int _cookie;
		/// <summary>
		/// One cache holds the selected comment and one the hovered comment, so both can be drawn
		/// in the same pass with different pen widths.
		/// </summary>
		private DrawData _selectedDrawData = new DrawData();
		private DrawData _hoverDrawData = new DrawData();
		/// <summary>
		/// Set by Update at the start of each paint and read by DrawComment to decide whether to
		/// draw reply buttons, dates and connectors.
		/// </summary>
		private bool _requiredSelectedCommentDraw;
		private bool _requiredHoverCommentDraw;
		private Font _fontAuthor;
		private Font _fontDate;
		private Font _fontTooltip;
		private Brush _captionBrush;
		private Brush _tooltipBrush;
		private Pen _captionPen;
		private ImageAttributes _replyButtonAttrs;
		private bool _showReplyButtonTooltip;

		public CommentBehavior(CommentSupport parent, C1WebBrowserBase browser, Font font)
		{
			_parent = parent;
			_browser = browser;
			// Painting above content lets captions and lines overlay the page's own rendering.
			this.ZOrderFlag = HTML_PAINT_ZORDER.HTMLPAINT_ZORDER_ABOVE_CONTENT;

			_selectedDrawData.ArrowPen = new Pen(SelectedColor, 1.0f);
			// The selected marker is drawn 2 px wide and the hovered marker 1 px wide, which is
			// how the two states differ visually.
			_selectedDrawData.MarkerPen = new Pen(MarkerColor, 2.0f);
			_hoverDrawData.ArrowPen = new Pen(HoverColor, 1.0f);
			_hoverDrawData.MarkerPen = new Pen(MarkerColor, 1.0f);

			_fontAuthor = new Font(font, FontStyle.Bold);
			_fontDate = new Font(font, FontStyle.Regular);
			_fontTooltip = new Font(FontFamily.GenericSansSerif, 8);
			_captionBrush = new SolidBrush(Color.Black);
			_tooltipBrush = new SolidBrush(Color.FromArgb(0xff, 0xff, 0xcc));
			_captionPen = new Pen(_captionBrush);

			_replyButtonAttrs = new ImageAttributes();
			// SetColorKey with equal low and high colors makes only pixels of exactly that color
			// transparent when the reply icon is drawn.
			_replyButtonAttrs.SetColorKey(Color.FromArgb(0xd3, 0xd3, 0xd3),
				Color.FromArgb(0xd3, 0xd3, 0xd3));
		}

		public void Reset()
		{
			// The hover element is skipped when it is the selected element, so one COM object is
			// not released twice.
			if (_hoverComment != null && _hoverComment != _selectedComment)
				Common.ReleaseComObject(_hoverComment);
			if (_selectedComment != null)
				Common.ReleaseComObject(_selectedComment);

			_hoverComment = null;
			_selectedComment = null;
		}

		public IHTMLElement SelectedComment
		{
			get { return _selectedComment; }
			set
			{
				_selectedComment = value;
			}
		}
		public IHTMLElement HoverComment
		{
			get { return _hoverComment; }
			set
			{
				_hoverComment = value;
			}
		}
		public bool ShowReplyButtonTooltip
		{
			get { return _showReplyButtonTooltip; }
			set { _showReplyButtonTooltip = value; }
		}
		public void Refresh()
		{
			Update();
		}
		public int Cookie
		{
		    get { return _cookie; }
		    set { _cookie = value; }
		}

		public override void Dispose()
		{
			_replyButtonAttrs.Dispose();
			_captionBrush.Dispose();
			_tooltipBrush.Dispose();
			_captionPen.Dispose();

			_selectedDrawData.ArrowPen.Dispose();
			_selectedDrawData.MarkerPen.Dispose();
			_selectedDrawData = null;

			_hoverDrawData.ArrowPen.Dispose();
			_hoverDrawData.MarkerPen.Dispose();
			_hoverDrawData = null;

			_fontAuthor.Dispose();
			_fontDate.Dispose();
			_fontTooltip.Dispose();

			_browser = null;
			_parent = null;

			base.Dispose();
		}

		protected override void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, IntPtr hdc)
		{
			try
			{
				// Any exception raised while painting is swallowed by the catch below, so that
				// frame simply draws nothing further.
				IHTMLElement container = GetCommentContainer();
				if (container != null)
				{
					IHTMLElementCollection elementCollection = container.all as IHTMLElementCollection;
					if (elementCollection != null)
					{
						// Geometry is recomputed on every paint because element positions can
						// change between frames.
						Update();

						using (Graphics g = Graphics.FromHdc(hdc))
						{
							foreach (IHTMLElement el in elementCollection)
							{
								if (_parent.IsCommentElement(el, true))
									DrawComment(g, leftBounds, topBounds, el);

								// Every enumerated element is released after use, including
								// elements that are not comments.
								Common.ReleaseComObject(el);
							}

							Common.ReleaseComObject(elementCollection);
						}
						Common.ReleaseComObject(container);
					}
				}
			}
			catch { }
		}

		private void DrawComment(Graphics g, int leftBounds, int topBounds, IHTMLElement element)
		{
			// Locations are page-relative, so each draw call adds leftBounds and topBounds to
			// reach device coordinates.
			Point location = Common.GetElementLocation(element);
			Rectangle replyRect = _parent.GetReplyRect(element, location);

			// see if date is available:
			string author = (string)element.getAttribute("title", 0);
			// Strips the date suffix from author in place; the date width is measured first so the
			// author text can be shortened to leave room for it.
			string sdt = ExtractDateTime(ref author);
			int elDateWidth = (int)g.MeasureString(sdt, _fontDate).Width;

			int elAuthorWidth;
			string sAuthor = CorrectStringByComment(g, element, location, replyRect, _fontAuthor, elDateWidth, author, out elAuthorWidth);
			g.DrawString(sAuthor, _fontAuthor, _captionBrush, leftBounds + location.X + 2, topBounds + location.Y + 2);

			bool drawSelected = _requiredSelectedCommentDraw && element == _selectedComment;
			bool drawHover = _requiredHoverCommentDraw && element == _hoverComment;
			if (_requiredSelectedCommentDraw || _requiredHoverCommentDraw)
			{
				// The reply button appears only on the selected or hovered element, and only when
				// the stricter IsCommentElement check with false passes.
				if ((element == _selectedComment || element == _hoverComment) && _parent.IsCommentElement(element, false))
				{
					Bitmap replyBitmap = Resources.Resources.comment_reply_16x16;
					// The GDI handle returned by GetHbitmap belongs to no managed object, so
					// DeleteObject in the finally block frees it.
					IntPtr hReplyBitmap = replyBitmap.GetHbitmap();
					try
					{
						using (Image replyImage = Image.FromHbitmap(hReplyBitmap))
						{
							g.DrawImage(replyImage,
								CorrectRect(replyRect, leftBounds, topBounds),
								0, 0,
								16, 16,
								GraphicsUnit.Pixel,
								_replyButtonAttrs);
						}
					}
					finally
					{
						DeleteObject(hReplyBitmap);
						replyBitmap.Dispose();
					}

					if (element == _hoverComment && _showReplyButtonTooltip)
					{
						SizeF s = g.MeasureString(Strings.Comments.ReplyCommentToopTip, _fontTooltip);
						// Width 100 puts the box's right edge at replyRect.X + leftBounds + 12 (x
						// + 100 + 4), and it starts 16 px below the button's top.
						int x = replyRect.X + leftBounds - (int)s.Width + 8;
						int y = replyRect.Y + topBounds + 16;
						g.FillRectangle(_tooltipBrush, x, y, (int)s.Width + 4, (int)s.Height + 4);
						g.DrawRectangle(_captionPen, x, y, (int)s.Width + 4, (int)s.Height + 4);
						g.DrawString(Strings.Comments.ReplyCommentToopTip, _fontTooltip, _captionBrush, x + 2, y + 2);
					}
				}

				IHTMLElement commentRootElement = _parent.GetCommentElement(element, false);
				// The relative date is shown only for the root of the selected or hovered comment,
				// placed 5 px after the measured author width.
				if (commentRootElement == _selectedComment || commentRootElement == _hoverComment)
					g.DrawString(sdt, _fontDate, _captionBrush, leftBounds + location.X + elAuthorWidth + 5, topBounds + location.Y + 2);
				else if (element != commentRootElement)
					Common.ReleaseComObject(commentRootElement);
			}

			if (drawSelected)
				Draw(g, _selectedDrawData, leftBounds, topBounds);
			if (drawHover)
				Draw(g, _hoverDrawData, leftBounds, topBounds);
		}

		/// <summary>
		/// Draws a line between each marker's upper and lower points, then a connector from the
		/// start marker's top through ContentRightPoint to the comment's upper-left corner.
		/// </summary>
		private void Draw(Graphics g, DrawData data, int leftBounds, int topBounds)
		{
			g.DrawLine(data.MarkerPen,
				leftBounds + data.StartMarkerLowerPoint.X,
				topBounds + data.StartMarkerLowerPoint.Y,
				leftBounds + data.StartMarkerUpperPoint.X,
				topBounds + data.StartMarkerUpperPoint.Y);
			g.DrawLine(data.MarkerPen,
				leftBounds + data.EndMarkerLowerPoint.X,
				topBounds + data.EndMarkerLowerPoint.Y,
				leftBounds + data.EndMarkerUpperPoint.X,
				topBounds + data.EndMarkerUpperPoint.Y);

			g.DrawLine(data.ArrowPen,
				leftBounds + data.StartMarkerUpperPoint.X,
				topBounds + data.StartMarkerUpperPoint.Y,
				leftBounds + data.ContentRightPoint.X,
				topBounds + data.ContentRightPoint.Y);

			g.DrawLine(data.ArrowPen,
				leftBounds + data.ContentRightPoint.X,
				topBounds + data.ContentRightPoint.Y,
				leftBounds + data.CommentUpperLeftPoint.X,
				topBounds + data.CommentUpperLeftPoint.Y);
		}

		private void Update()
		{
			_requiredSelectedCommentDraw = _selectedComment != null;
			// A hovered comment that is also selected is drawn only in the selected style.
			_requiredHoverCommentDraw = _hoverComment != null && _hoverComment != _selectedComment;
			if (_requiredSelectedCommentDraw)
				GetDrawData(_selectedComment, _selectedDrawData);
			if (_requiredHoverCommentDraw)
				GetDrawData(_hoverComment, _hoverDrawData);
		}

		private Rectangle CorrectRect(Rectangle rect, int leftBounds, int topBounds)
		{
			return new Rectangle(rect.X + leftBounds, rect.Y + topBounds, rect.Width, rect.Height);
		}

		private void GetDrawData(IHTMLElement comment, DrawData drawData)
		{
			if (comment == null)
				return;

			IHTMLElement startMarkerElement;
			IHTMLElement endMarkerElement;

			_parent.GetMarkerElementsByComment(comment, out startMarkerElement, out endMarkerElement);

			drawData.CommentUpperLeftPoint = Common.GetElementLocation(comment);
			// Marker positions come back through out parameters written directly into the DrawData
			// fields.
			_parent.GetElementPosition(startMarkerElement, out drawData.StartMarkerUpperPoint, out drawData.StartMarkerLowerPoint);
			_parent.GetElementPosition(endMarkerElement, out drawData.EndMarkerUpperPoint, out drawData.EndMarkerLowerPoint);

			// Moving the upper points down 2 px shortens both marker lines at the top; the
			// connector then starts from the adjusted start point.
			drawData.StartMarkerUpperPoint.Y += 2;
			drawData.EndMarkerUpperPoint.Y += 2;

			// Because this point shares the start marker's Y, the first connector segment is
			// horizontal and ends 10 px left of the comment.
			drawData.ContentRightPoint.X = drawData.CommentUpperLeftPoint.X - 10;
			drawData.ContentRightPoint.Y = drawData.StartMarkerUpperPoint.Y;
		}

		private IHTMLElement GetCommentContainer()
		{
			return Common.GetHTMLElementByID(_browser.Document, IDs.CommentContainerID);
		}

		/// <summary>
		/// Expects the title as "name|M-D-Y" with optional hour, minute and second parts after the
		/// last '|', split on '-', ':' or '.'. Only a parse that succeeds trims the suffix from
		/// author; otherwise author is left unchanged and an empty string is returned.
		/// </summary>
		private string ExtractDateTime(ref string author)
		{
			string sDateTime = "";
			int dtSep = author.LastIndexOf(DateTimeSeparator);
			if (dtSep >= 0)
			{
				string[] dt = author.Substring(dtSep + 1).Split(DateTimePartSeparators);
				if (dt.Length >= 3)
				{
					try
					{
						// Part order is month, day, year; four, five or six parts add hours,
						// minutes and seconds.
						DateTime dtDate = new DateTime(int.Parse(dt[2]), int.Parse(dt[0]), int.Parse(dt[1]));
						if (dt.Length >= 6)
							dtDate = dtDate.Add(new TimeSpan(int.Parse(dt[3]), int.Parse(dt[4]), int.Parse(dt[5])));
						else if (dt.Length >= 5)
							dtDate = dtDate.Add(new TimeSpan(int.Parse(dt[3]), int.Parse(dt[4]), 0));
						else if (dt.Length >= 4)
							dtDate = dtDate.Add(new TimeSpan(int.Parse(dt[3]), 0, 0));

						author = author.Substring(0, dtSep);

						// ToLocalTime treats a DateTime whose Kind is unspecified as UTC, so
						// stored times are taken as UTC.
						DateTime dtLocalDate = dtDate.ToLocalTime();
						DateTime now = DateTime.Now;
						TimeSpan tsAgo = now - dtLocalDate;

						// Thresholds are under 60 s, under 10 min, under 60 min (whole minutes),
						// and under 6 h (whole hours, so 90 minutes gives 1); anything older
						// counts in calendar days.
						if (tsAgo.TotalSeconds < 60)
							sDateTime = Strings.Comments.CommentDateFewSecondsAgo;
						else if (tsAgo.TotalMinutes < 10)
							sDateTime = Strings.Comments.CommentDateFewMinutesAgo;
						else if (tsAgo.TotalMinutes < 60)
							sDateTime = string.Format(Strings.Comments.CommentDateMinutesAgo, (int)tsAgo.TotalMinutes);
						else if (tsAgo.TotalHours < 6)
							sDateTime = string.Format(Strings.Comments.CommentDateHoursAgo, (int)tsAgo.TotalHours);
						else
						{
							TimeSpan tsDaysAgo = now.Date - dtLocalDate.Date;
							// Calendar dates are compared, so 7 hours ago across midnight gives 1
							// day and the yesterday text.
							if (tsDaysAgo.TotalDays == 1)
								sDateTime = string.Format(Strings.Comments.CommentDateYesterday);
							else
								sDateTime = string.Format(Strings.Comments.CommentDateDaysAgo, (int)tsDaysAgo.TotalDays);
						}
					}
					catch
					{
					}
				}
			}

			return sDateTime;
		}

		/// <summary>
		/// Returns value unchanged if it fits; otherwise keeps i characters from each end around
		/// "...", lowering i until the text fits or i reaches 3. Width always holds the measured
		/// width of the returned string.
		/// </summary>
		private string CorrectStringByComment(Graphics g, IHTMLElement element, Point location, Rectangle replyRect, Font font, int correctWidth, string value, out int width)
		{
			// draw core comment fully and then the date field if available
			width = (int)g.MeasureString(value, font).Width;
			// Space runs from the caption start to the reply button, minus the date width.
			int availWidth = replyRect.X - location.X - correctWidth;
			string sCore = value;
			// Strings shorter than 8 characters skip the loop. For 20 characters the first attempt
			// is 9 + "..." + 9 = 21 characters, then 19, and the shortest is 3 + "..." + 3.
			for (int i = value.Length / 2 - 1; i > 2 && width > availWidth; --i)
			{
				sCore = value.Substring(0, i) + "..." + value.Substring(value.Length - i);
				width = (int)g.MeasureString(sCore, font).Width;
			}

			return sCore;
		}
	}
	#endregion
}
