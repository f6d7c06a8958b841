/*
 * Paints a docking tab control and its pages: tab strips, tab text and images, borders, scroll
 * arrows, close, list and pin buttons, caption bars and page backgrounds. The class is abstract:
 * subclasses supply the selected and non-selected tab shapes, and may override the virtual layout
 * hooks and draw steps. Shared bitmaps and string formats are built once in the static
 * constructor. Brushes and pens are per instance and are rebuilt from the owner's current colors
 * by CreateBrushesAndPens, which most draw methods call first. The owning control passes itself as
 * Owner, with rectangles it has already laid out on each page.
 */
namespace C1.Win.CalviNix {
    using System;
    using System.Security;
    using System.Security.Permissions;

    using C1.Util.Win;
    using System.Text;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Drawing2D;
    using System.Drawing.Design;
    using System.Drawing.Text;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    internal abstract class DockingTabRenderer : VisualStyleRenderer {
		/// <summary>
		/// A 6x6 checkerboard built in the static constructor: black where row plus column is even,
		/// s_frameTransparencyKey elsewhere.
		/// </summary>
		internal static Bitmap s_frame = null;
		internal static Color s_frameTransparencyKey = Color.White;
		/// <summary>
		/// Same checkerboard as s_frame, but the non-black pixels are Color.Transparent rather than
		/// the key color.
		/// </summary>
		internal static Bitmap s_splitterFrame = null;
		/// <summary>
		/// Zero margin returned by the default GetTabMargin; subclasses override that method to
		/// supply their own.
		/// </summary>
		private static Point m_margins = new Point(0, 0);
		/// <summary>
		/// Edge length in pixels of both frame bitmaps and the loop bound for filling them.
		/// </summary>
		private static int s_frameSize = 6;
		private Color m_light = Color.Empty;
		private Color m_dark = Color.Empty;
		/// <summary>
		/// Fill for hot buttons: a much lighter ActiveCaption, set in CreateBrushesAndPens.
		/// </summary>
		private Brush m_hot;
		private Brush m_active;
		private Brush m_activeText;
		
		internal static Image s_imgClose = null;
		internal static Image s_imgList = null;
		private Pen m_penDark;
		private Pen m_penLight;
		private Brush m_brushDark;
		private Brush m_brushBack;
		private Brush m_brushArea;
		internal static Image s_imgPinOn = null;
		internal static Image s_imgPinOff = null;
		internal static StringFormat s_captionFormat = null;
		internal static StringFormat s_captionFormatR = null;
		internal static StringFormat s_tabFormatHorz = null;
		internal static StringFormat s_tabFormatVert = null;
		private Brush m_brushText;
		private Brush m_brushHotText;
		/// <summary>
		/// Per-instance caches filled lazily by ImgPinOn and ImgPinOff from the shared static pin
		/// images.
		/// </summary>
		private Image m_imgPinOn = null;
		private Image m_imgPinOff = null;

		/// <summary>
		/// Runs once per AppDomain, and every draw method that uses these statics depends on it.
		/// The whole body sits in one try block. If a resource is missing or any step throws, the
		/// exception is swallowed, and every static not yet assigned stays null.
		/// </summary>
		static DockingTabRenderer() {
			try {

				// Embedded resources are looked up in the assembly that defines CalviNix, by their
				// full manifest names.
				Assembly _thisAssembly = Assembly.GetAssembly(typeof(CalviNix));

				// Magenta pixels in the embedded bitmaps become transparent. This is done on each
				// image right after loading.
				s_imgClose = new Bitmap(_thisAssembly.GetManifestResourceStream("C1.Win.CalviNix.Resources.Close.bmp"));
				((Bitmap)s_imgClose).MakeTransparent(Color.Magenta);

				s_imgPinOn = new Bitmap(_thisAssembly.GetManifestResourceStream("C1.Win.CalviNix.Resources.PinOn.bmp"));
				((Bitmap)s_imgPinOn).MakeTransparent(Color.Magenta);

				s_imgPinOff = new Bitmap(_thisAssembly.GetManifestResourceStream("C1.Win.CalviNix.Resources.PinOff.bmp"));
				((Bitmap)s_imgPinOff).MakeTransparent(Color.Magenta);

				// Loads a system bitmap by numeric id, with no module handle, and converts it to a
				// managed Image. The GDI handle is then deleted, because FromHbitmap makes its own
				// copy. The transparent color is read from the bitmap's bottom-left pixel rather
				// than fixed.
				IntPtr ptr = Win32.LoadBitmap(IntPtr.Zero, (IntPtr)32738);
				if (ptr != IntPtr.Zero)
					s_imgList = Image.FromHbitmap(ptr);
				Win32.DeleteObject(ptr);

				Color transparentPixel = ((Bitmap)s_imgList).GetPixel(0, s_imgList.Height - 1);
				((Bitmap)s_imgList).MakeTransparent(transparentPixel);

				// Caption text stays on one line, is vertically centered and ends in an ellipsis
				// when cut. The '&' prefix is drawn as an underline.
				s_captionFormat = (StringFormat.GenericDefault.Clone() as StringFormat);
				s_captionFormat.Trimming = StringTrimming.EllipsisCharacter;
				s_captionFormat.HotkeyPrefix = HotkeyPrefix.Show;
				s_captionFormat.FormatFlags = StringFormatFlags.NoWrap;
				s_captionFormat.Alignment = StringAlignment.Near;
				s_captionFormat.LineAlignment = StringAlignment.Center;

				// Right-aligned twin of the caption format, chosen when the owner uses
				// right-to-left layout.
				s_captionFormatR = s_captionFormat.Clone() as StringFormat;
				s_captionFormatR.Alignment = StringAlignment.Far;

				// Tab-button text formats: like the caption format, but NoClip lets glyphs extend
				// past the layout rectangle. The vertical copy adds DirectionVertical and is used
				// for buttons on side-aligned tabs.
				s_tabFormatHorz = (StringFormat.GenericDefault.Clone() as StringFormat);
				s_tabFormatHorz.HotkeyPrefix = HotkeyPrefix.Show;
				s_tabFormatHorz.Trimming = StringTrimming.EllipsisCharacter;
				s_tabFormatHorz.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
				s_tabFormatHorz.Alignment = StringAlignment.Near;
				s_tabFormatHorz.LineAlignment = StringAlignment.Center;

				s_tabFormatVert = s_tabFormatHorz.Clone() as StringFormat;
				s_tabFormatVert.FormatFlags = s_tabFormatVert.FormatFlags | StringFormatFlags.DirectionVertical;

				// build frames of size s_frameSize

				s_frame = new Bitmap(s_frameSize, s_frameSize);
				// First pass paints every pixel with the key color. The second pass blackens every
				// other pixel, with the start column shifted by one on odd rows, giving a
				// checkerboard.
				for (int i = 0; i < s_frameSize; i++) {
					for (int j = 0; j < s_frameSize; j++) {
						s_frame.SetPixel(i, j, s_frameTransparencyKey);
					}
				}
				for (int i = 0; i < s_frameSize; i++) {
					for (int j = (i % 2 == 0) ? 0 : 1; j < s_frameSize; j += 2) {
						s_frame.SetPixel(i, j, Color.Black);
					}
				}

				s_splitterFrame = new Bitmap(s_frameSize, s_frameSize);
				for (int i = 0; i < s_frameSize; i++) {
					for (int j = 0; j < s_frameSize; j++) {
						s_splitterFrame.SetPixel(i, j, Color.Transparent);
					}
				}
				for (int i = 0; i < s_frameSize; i++) {
					for (int j = (i % 2 == 0) ? 0 : 1; j < s_frameSize; j += 2) {
						s_splitterFrame.SetPixel(i, j, Color.Black);
					}
				}

			}
			catch { } // если он не подключен
		}
		public DockingTabRenderer()
        {
        }
		/// <summary>
		/// Returns the client rectangle inside the control's border. With a border, one pixel is
		/// taken from each side: (0,0,100,50) gives (1,1,98,48). Without a border, only the
		/// one-pixel edge on the tab side is removed. For Top alignment, (0,0,100,50) gives
		/// (0,1,100,49).
		/// </summary>
		public virtual Rectangle InflateBorder(C1DockingTab Owner, Rectangle r) {
			Rectangle rr = r;
			if (Owner.BorderStyle != BorderStyle.None)
				rr.Inflate(-1, -1);
			else {
				switch (Owner.Alignment) {
					case TabAlignment.Top	: rr.Y+=1; rr.Height-=1; break;
					case TabAlignment.Bottom: rr.Height-=1; break;
					case TabAlignment.Left	: rr.X+=1; rr.Width-=1; break;
					case TabAlignment.Right	: rr.Width-=1; break;
				}
			}
			return rr;
		}
		/// <summary>
		/// Virtual layout hooks. The defaults are the owner's Indent at both ends, no space between
		/// tabs and a zero margin. Subclasses override them to match their tab shapes.
		/// </summary>
		public virtual int GetStartIndent(C1DockingTab Owner) {
			return Owner.Indent;
		}
		public virtual int GetEndIndent(C1DockingTab Owner) {
			return Owner.Indent;
		}
		public virtual int GetTabSpace(int tabHeight) {
			return 0;
		}
		public virtual Point GetTabMargin(int tabHeight) {
			return m_margins;
		}
		/// <summary>
		/// Keeps only one mnemonic marker when the format shows hotkey prefixes. It scans from the
		/// end, skips each "&amp;&amp;" pair untouched, keeps the last single '&amp;' and removes
		/// every earlier single '&amp;'. For example, "a&amp;b&amp;c" becomes "ab&amp;c". Null,
		/// empty and '&amp;'-free text are returned unchanged, as is any text when the format does
		/// not show prefixes.
		/// </summary>
		public string PrepareText(string text, StringFormat f){
			string text_ = text;
			if ((text_ == null) || (text_.Length == 0)) return text_;
			if (text_.IndexOf('&') < 0) return text_;
			if (f.HotkeyPrefix == HotkeyPrefix.Show) {
				StringBuilder sb = new StringBuilder(text_);
				int i = sb.Length - 1;
				bool prefix = true;
				while (i >= 0) {
					if (sb[i] == '&') {
						if ((i > 0) && (sb[i - 1] == '&')) {
							i -= 2; continue;
						}
						if (!prefix)
							sb.Remove(i, 1);
						else
							prefix = false;
						i--;
						continue;
					}
					i--;
				}
				text_ = sb.ToString();
			}
			return text_;
		}
		/// <summary>
		/// Read-only views of the pens, colors and brushes. They hold null or Empty until
		/// CreateBrushesAndPens has run for an owner.
		/// </summary>
		public Pen PenDark {
			get {
				return m_penDark;
			}
		}
		public Pen PenLight {
			get {
				return m_penLight;
			}
		}
		public Color Dark {
			get {
				return m_dark;
			}
		}
		public Color Light {
			get {
				return m_light;
			}
		}
		public Brush BrushBack {
			get {
				return m_brushBack;
			}
		}
		public Brush BrushDark {
			get {
				return m_brushDark;
			}
		}
		public Brush BrushTabArea {
			get {
				return m_brushArea;
			}
		}
		/// <summary>
		/// Rebuilds every instance brush, pen and color from the owner's current colors and the
		/// style descriptor. Most draw methods call it first, so the output follows color changes
		/// made since the last paint. The tab-area fill uses TabAreaBackColor only when that
		/// property would be serialized. Otherwise it falls back to DefaultTabAreaBackColor.
		/// </summary>
		public void CreateBrushesAndPens(C1DockingTab Owner) {
			VisualStyleDescriptor sd = GetStyleDescriptorAndCheck(Owner);

			m_brushBack = sd.CreateBrush(Owner.BackColor);
			m_light = ControlPaint.LightLight(Owner.BackColor);
			m_dark = ControlPaint.Dark(Owner.BackColor);
			if (Owner.ShouldSerializeTabAreaBackColor()){
				m_brushArea = sd.CreateForeBrush(Owner.TabAreaBackColor);}
			else{
				m_brushArea = sd.CreateForeBrush(DefaultTabAreaBackColor(Owner));
			}
			m_brushDark = sd.CreateForeBrush(ControlPaint.DarkDark(Owner.BackColor));
			m_brushText = sd.CreateForeBrush(Owner.ForeColor);
			m_brushHotText = sd.CreateForeBrush(SystemColors.HotTrack);
			m_active = sd.CreateForeBrush(SystemColors.ActiveCaption);
			m_activeText = sd.CreateForeBrush(SystemColors.ActiveCaptionText);
			m_hot = sd.CreateForeBrush(ControlPaint.LightLight(SystemColors.ActiveCaption));
			m_penDark = sd.CreatePen(m_dark);
			m_penLight = sd.CreatePen(m_light);
		}
		/// <summary>
		/// Default tab-area color is the style descriptor's BackColor; subclasses may override it.
		/// </summary>
		protected virtual Color DefaultTabAreaBackColor(C1DockingTab Owner){
			VisualStyleDescriptor sd = GetStyleDescriptorAndCheck(Owner);
			return sd.BackColor;
		}
		/// <summary>
		/// Draws one tab: its shape, then its image, then its text, then its close box, so each
		/// later layer paints over the earlier ones. The width of the text's first character is
		/// measured beforehand. Text is skipped when the text rectangle is narrower than that
		/// character, so a tab squeezed below one glyph shows no partial letters.
		/// </summary>
		public void DrawTabPage(C1DockingTab Owner, Graphics g, C1DockingTabPage page, int idx, int hotPage) {

			StringFormat f = Owner.FormatStr();
			Size charSize;
			charSize = new Size();
			if (!string.IsNullOrEmpty(page.Text))
				charSize = Owner.MeasureText(page.Text.Substring(0, 1), g, f);

			// draw area
			if (idx == Owner.SelectedIndex)
				DrawSelectedTabArea(Owner, g, page, idx == hotPage);
			else
				DrawNonSelectedTabArea(Owner, g, page, idx, hotPage);

			// draw image								
			Rectangle imageRect = page.ImgRect;
			// ImgRect and TxtRect come from the owner's layout; an empty rectangle means no room
			// or no content, and that part is skipped.
			if (!imageRect.IsEmpty)
				DrawTabImage(Owner, g, page, page.ImgRect, idx, hotPage);

			// draw text			
			Rectangle txtRect = page.TxtRect;
			if ((!txtRect.IsEmpty) && (page.Text != null)) {
				Rectangle textRectangle = page.TxtRect;
				if (textRectangle.Width >= charSize.Width)
					DrawTabText(Owner, g, page, page.TxtRect, idx, hotPage);
			}

			// draw close button on tab area
			if (!page.CloseRectTab.IsEmpty) {
				// A close rectangle may be reserved even when the page has no close box, so both
				// conditions are checked.
				if(page.HasCloseBox) {
					DrawCloseButtonOnTabArea(Owner, g, page.CloseRectTab, page.IsHotClose, page.IsSelected);
				}
			}
		}
		// draw the image of a tab page
		protected virtual void DrawTabImage(C1DockingTab Owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, int hotPage) {
			Rectangle newrect = r;
			Color tr = (page.ImageIndex >= 0 && Owner.ImageList != null)
				? Owner.ImageList.TransparentColor : Color.Empty;
			Image img = PrepareImage(page.Image, tr, ref newrect);
			// draw an image
			if (img != null && !newrect.IsEmpty)
				g.DrawImage(img, newrect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
		}
		/// <summary>
		/// For vertical text, the GDI+ ellipsis is replaced by a manual one. The code measures how
		/// many characters fit, keeps one fewer and appends "…". For example, a 10-character text
		/// where 6 fit is drawn as 5 characters plus "…". If 3 or fewer fit, the text is left to
		/// character trimming. The Trimming change is made on the caller's StringFormat object
		/// itself.
		/// </summary>
		protected void DrawText(Graphics g, string text, Font font, Brush brush, Rectangle rect, StringFormat format) {
			bool isVert = ((format.FormatFlags & StringFormatFlags.DirectionVertical) != 0);
			if (isVert) { // только для вертикально ориентированного текста
				format.Trimming = StringTrimming.Character;
				int charsFitted, linesFilled;
				g.MeasureString(text, font, rect.Size, format, out charsFitted, out linesFilled);
				if ((charsFitted < text.Length)&&(charsFitted>3)) {
					string tail = "\u2026";
					text = text.Substring(0, charsFitted-1) + tail;
					format.Trimming = StringTrimming.None;
				}
			}
			g.DrawString(text, font, brush, rect, format);
		}
		/// <summary>
		/// Chooses the text brush, then draws enabled, disabled or rotated text. On the selected
		/// tab, an explicit TabForeColorSelected wins, then hot-tracking, then the owner's
		/// ForeColor. On other tabs, hot-tracking wins, then an explicit TabForeColor, then the
		/// dark brush. The selected tab can also use the bold font and gets a focus rectangle when
		/// focused.
		/// </summary>
		protected virtual void DrawTabText(C1DockingTab Owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, int hotPage) {
			VisualStyleDescriptor sd = GetStyleDescriptorAndCheck(Owner);
			CreateBrushesAndPens(Owner);
			if (r.IsEmpty)
				return;
			StringFormat f = Owner.FormatStr();

			Font font = Owner.Font;
			Brush brush = m_brushDark;

			string text = PrepareText(page.Text, f);
			if (idx == Owner.SelectedIndex) {
				if (Owner.SelectedTabBold) font = Owner.BoldFont;
				brush = this.m_brushText;
				if (page.ShouldSerializeTabForeColorSelected())
					brush = sd.CreateForeBrush(page.TabForeColorSelected);
				else
				if ((idx == hotPage) && Owner.HotTrack)
					brush = this.m_brushHotText;
			}
			else
			if ((idx == hotPage) && Owner.HotTrack)
				brush = this.m_brushHotText;
			else
			if (page.ShouldSerializeTabForeColor())
				brush = sd.CreateForeBrush(page.TabForeColor);

			// Left-reading vertical text is drawn by rotating 180 degrees around the rectangle's
			// center. For r = (10,20,16,80), the origin moves to (18,60) and text goes into
			// (-8,-40,16,80). The container restores the previous transform afterwards. This
			// branch calls DrawString directly, so the manual vertical ellipsis in DrawText is not
			// applied.
			if ((Owner.TextDirection == TabTextDirectionEnum.VerticalLeft) ||
				((Owner.TextDirection == TabTextDirectionEnum.Default) && (Owner.Alignment == TabAlignment.Left))) {
				int y = r.X + r.Width / 2;
				int x = r.Y + r.Height / 2;
				GraphicsContainer container = g.BeginContainer();
				g.TranslateTransform(y, x);
				g.RotateTransform(180);
				Rectangle rTrns = new Rectangle(-r.Width / 2, -r.Height / 2, r.Width, r.Height);
				if (page.Enabled)
					g.DrawString(text, font, brush, rTrns, f);
				else
					ControlPaint.DrawStringDisabled(g, text, font, Owner.BackColor, rTrns, f);

				if ((idx == Owner.SelectedIndex) &&
					page.Focused && Owner.TabsShowFocusCues)
					ControlPaint.DrawFocusRectangle(g, rTrns);
				g.EndContainer(container);
			}
			else {
				if (page.Enabled)
					DrawText(g, text, font, brush, r, f);
				else
					ControlPaint.DrawStringDisabled(g, text, font, Owner.BackColor, r, f);

				if ((idx == Owner.SelectedIndex) &&
					page.Focused && Owner.TabsShowFocusCues)
					ControlPaint.DrawFocusRectangle(g, r);
			}
		}
		// draw a Tab for Button mode
		public void DrawTabButton(C1DockingTab Owner, Graphics g, C1DockingTabPage page, int idx, int hotIdx, bool vert) {
			if (!page.TabVisible)
				return;

			DrawButtonArea(Owner, g, page, idx, hotIdx);
			// draw image								
			Rectangle imageRect = page.ImgRect;
			if (!imageRect.IsEmpty)
				DrawButtonImage(Owner, g, page, page.ImgRect, idx, vert);

			// draw text			
			if (!(page.TxtRect.IsEmpty))
				DrawButtonText(Owner, g, page, page.TxtRect, idx, vert);

		}
		#region Method: DrawButtonArea
		/// <summary>
		/// The rectangle is one pixel smaller in each dimension because DrawRectangle paints
		/// width+1 by height+1 pixels. This keeps the outline inside TabRect. The button is filled
		/// only when the page has an explicit back color for its state; otherwise the underlying
		/// background shows through.
		/// </summary>
		protected virtual void DrawButtonArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, int idx, int hotIdx) {
			VisualStyleDescriptor sd = GetStyleDescriptorAndCheck(Owner);
			CreateBrushesAndPens(Owner);
			Rectangle r = new Rectangle(page.TabRect.X, page.TabRect.Y, page.TabRect.Width - 1, page.TabRect.Height - 1);
			Brush brush = null;
			if (page == Owner.SelectedTab) { // Selected page
				if (page.ShouldSerializeTabBackColorSelected()) {
					brush = sd.CreateForeBrush(page.TabBackColorSelected);
					g.FillRectangle(brush, r);
				}
			}
			else {
				if (page.ShouldSerializeTabBackColor()) {
					brush = sd.CreateForeBrush(page.TabBackColor);
					g.FillRectangle(brush, r);
				}
			}
			g.DrawRectangle(m_penDark, r);
		}
		#endregion
		#region Method: DrawButtonImage
		protected virtual void DrawButtonImage(C1DockingTab Owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, bool vert) {
			Rectangle newrect = r;
			Color tr = (page.ImageIndex >= 0 && Owner.ImageList != null)
				? Owner.ImageList.TransparentColor : Color.Empty;
			Image img = PrepareImage(page.Image, tr, ref newrect);
			// draw an image
			if (img != null && !newrect.IsEmpty)
				g.DrawImage(img, newrect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
		}
		#endregion
		#region Method: DrawButtonText
		/// <summary>
		/// Button text always uses the dark brush and the shared tab formats, regardless of
		/// selection or hot state. The text is not passed through PrepareText first.
		/// </summary>
		protected virtual void DrawButtonText(C1DockingTab Owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, bool vert) {
			CreateBrushesAndPens(Owner);
			if (r.IsEmpty)
				return;
			StringFormat f = vert ? s_tabFormatVert : s_tabFormatHorz;

			Font font = Owner.Font;
			Brush brush = m_brushDark;			
			string text = page.Text;

			DrawText(g, text, font, brush, r, f);
		}
		#endregion
	
		#region Method: DrawBorders
		/// <summary>
		/// ControlPaint.DrawBorder takes left, top, right and bottom edges in that order. So
		/// Fixed3D gives light left and top edges and black right and bottom edges, while
		/// FixedSingle is black on all four.
		/// </summary>
		public virtual void DrawBorders(C1DockingTab Owner, Graphics g, Rectangle frame) {
			CreateBrushesAndPens(Owner);
			switch (Owner.BorderStyle) {
				case BorderStyle.None: break;
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder(g, frame, m_light, 1, ButtonBorderStyle.Solid,
						m_light, 1, ButtonBorderStyle.Solid,
						Color.Black, 1, ButtonBorderStyle.Solid,
						Color.Black, 1, ButtonBorderStyle.Solid);
					break;
				case BorderStyle.FixedSingle:
					ControlPaint.DrawBorder(g, frame, Color.Black, 1, ButtonBorderStyle.Solid,
						Color.Black, 1, ButtonBorderStyle.Solid,
						Color.Black, 1, ButtonBorderStyle.Solid,
						Color.Black, 1, ButtonBorderStyle.Solid);
					break;
			}
		}
		#endregion

		#region Method: DrawTabArea
		/// <summary>
		/// The tab strip is filled only when the owner has no background image, so that image is
		/// not painted over. Without a control border, a single edge line is drawn on the tab side:
		/// light for Left and Top, dark for Right and Bottom. The right and bottom lines sit at
		/// Right-1 and Bottom-1 because those coordinates are exclusive.
		/// </summary>
		public virtual void DrawTabArea(C1DockingTab Owner, Graphics g, Rectangle frame, Rectangle area) {
			CreateBrushesAndPens(Owner);
			if (Owner.BackgroundImage == null)
				g.FillRectangle(BrushTabArea, area);
			if (Owner.TabAreaBorder)
				DrawTabAreaBorder(Owner, g, area);

			if (Owner.BorderStyle != BorderStyle.None) return;
			switch (Owner.Alignment) {
				case TabAlignment.Left	: g.DrawLine(m_penLight, frame.Left, frame.Top, frame.Left, frame.Bottom); break;
				case TabAlignment.Right	: g.DrawLine(m_penDark, frame.Right-1, frame.Top, frame.Right-1, frame.Bottom); break;
				case TabAlignment.Top	: g.DrawLine(m_penLight, frame.Left, frame.Top, frame.Right, frame.Top); break;
				case TabAlignment.Bottom: g.DrawLine(m_penDark, frame.Left, frame.Bottom-1, frame.Right, frame.Bottom-1); break;
			}
		}
		#endregion

		#region Method: DrawScrollButtons
		/// <summary>
		/// Hot buttons get a highlight fill and border. Each arrow is a 9x5 (up/down) or 5x9
		/// (left/right) triangle centered in its button. Vertical strips use up/down arrows. For a
		/// 17x15 horizontal prev button, the arrow box starts at (Left+6, Top+3). An arrow is
		/// filled when scrolling that way is possible, and only outlined otherwise.
		/// </summary>
		public virtual void DrawScrollButtons(C1DockingTab Owner, Graphics g, Rectangle prevRect, Rectangle nextRect, bool hotPrev, bool hotNext) {
			CreateBrushesAndPens(Owner);

			if (hotPrev) {
				g.FillRectangle(m_hot, prevRect);
				ControlPaint.DrawBorder(g, prevRect,
					ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}
			if (hotNext) {
				g.FillRectangle(m_hot, nextRect);
				ControlPaint.DrawBorder(g, nextRect,
					ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}

			Rectangle r1, r2;
			Point[] lines1, lines2;
			if (!Owner.Horizontal) {
				r1 = new Rectangle(prevRect.Left + (prevRect.Width - 9) / 2,
					prevRect.Top + (prevRect.Height - 5) / 2, 9, 5);
				r2 = new Rectangle(nextRect.Left + (nextRect.Width - 9) / 2,
					nextRect.Top + (nextRect.Height - 5) / 2, 9, 5);
				lines1 = this._linesPrevVert(r1);
				lines2 = this._linesNextVert(r2);

				if (Owner.PrevActive())
					g.FillPolygon(m_brushDark, this._linesPrevVert(r1));
				else
					g.DrawPolygon(m_penDark, this._linesPrevVert(r1));

				if (Owner.NextActive())
					g.FillPolygon(m_brushDark, this._linesNextVert(r2));
				else
					g.DrawPolygon(m_penDark, this._linesNextVert(r2));
			}
			else {
				r1 = new Rectangle(prevRect.Left + (prevRect.Width - 5) / 2,
					prevRect.Top + (prevRect.Height - 9) / 2, 5, 9);
				r2 = new Rectangle(nextRect.Left + (nextRect.Width - 5) / 2,
					nextRect.Top + (nextRect.Height - 9) / 2, 5, 9);
				lines1 = this._linesPrevHorz(r1);
				lines2 = this._linesNextHorz(r2);

				if (Owner.PrevActive())
					g.FillPolygon(m_brushDark, this._linesPrevHorz(r1));
				else
					g.DrawPolygon(m_penDark, this._linesPrevHorz(r1));

				if (Owner.NextActive())
					g.FillPolygon(m_brushDark, this._linesNextHorz(r2));
				else
					g.DrawPolygon(m_penDark, this._linesNextHorz(r2));

			}
			g.DrawPolygon(m_penDark, lines1);
			if (Owner.PrevActive())
				g.FillPolygon(m_brushDark, lines1);

			g.DrawPolygon(m_penDark, lines2);
			if (Owner.NextActive())
				g.FillPolygon(m_brushDark, lines2);

		}
		#endregion
		#region Draw Close/List/Pin
		/// <summary>
		/// Close box on a tab page is painted exactly like the one on the tab strip.
		/// </summary>
		public virtual void DrawCloseButtonOnTabPage(C1DockingTab Owner, Graphics g, Rectangle closeRect,
			bool hotClose, bool pageSelected = true) {

			DrawCloseButtonOnTabArea(Owner,g, closeRect, hotClose, pageSelected);
		}

		/// <summary>
		/// The hover highlight appears only on the selected page's close box. The image is centered
		/// and clamped to the rectangle's top-left when it is larger. For example, a 10-pixel-wide
		/// rectangle with a 16-pixel image gives an offset of -3, which is clamped to X.
		/// </summary>
		public virtual void DrawCloseButtonOnTabArea(C1DockingTab Owner, Graphics g, Rectangle closeRect,
			bool hotClose, bool pageSelected = true) {

			CreateBrushesAndPens(Owner);

			if (hotClose && pageSelected) {
				g.FillRectangle(m_hot, closeRect);
				
				ControlPaint.DrawBorder(g, closeRect,
					ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}
			
			// draw image
			int cx = Math.Max(closeRect.X + (closeRect.Width - s_imgClose.Width)/2, closeRect.X);
			int cy = Math.Max(closeRect.Y + (closeRect.Height - s_imgClose.Height)/2, closeRect.Y);
			g.DrawImage(s_imgClose, cx, cy);
		}
		
		/// <summary>
		/// This method does not call CreateBrushesAndPens. It relies on an earlier call on this
		/// renderer having set m_hot.
		/// </summary>
		public virtual void DrawCloseButtonOnCaption(C1DockingTab Owner, Graphics g, C1DockingTabPage page,
			bool closePressed, bool closeOver, bool active) {

			if (closePressed || closeOver) {
				g.FillRectangle(m_hot, page.CloseRectCaption);
				ControlPaint.DrawBorder(g, page.CloseRectCaption,
					ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}
			DrawCaptionImage(g, s_imgClose, page.CloseRectCaption, active);
		}

		/// <summary>
		/// s_imgList comes from the static constructor's system bitmap and is used here without a
		/// null check.
		/// </summary>
		public virtual void DrawListButtonOnTabArea(C1DockingTab Owner, Graphics g, Rectangle listRect, bool hotList) {

			CreateBrushesAndPens(Owner);

			if (hotList) {
				g.FillRectangle(m_hot, listRect);
				ControlPaint.DrawBorder(g, listRect,
					ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}

			// draw image
			int cx = Math.Max(listRect.X + (listRect.Width - s_imgList.Width)/2, listRect.X);
			int cy = Math.Max(listRect.Y + (listRect.Height - s_imgList.Height)/2, listRect.Y);
			g.DrawImage(s_imgList, cx, cy);
		}

		public virtual void DrawListButtonOnCaption(C1DockingTab Owner, Graphics g, C1DockingTabPage page,
			bool listPressed, bool listOver, bool active) {

			CreateBrushesAndPens(Owner);

			if (listPressed || listOver) {
				g.FillRectangle(m_hot, page.ListRect);
				ControlPaint.DrawBorder(g, page.ListRect,
					ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}
			DrawCaptionImage(g, s_imgList, page.ListRect, active);

		}

		/// <summary>
		/// Lazily creates a per-instance copy of the static pin image and checks every pixel.
		/// Pixels for which Color.Black.Equals returns true are set to red, and the copy is then
		/// cached for later calls.
		/// </summary>
		internal Image ImgPinOn {
			get{
				if (this.m_imgPinOn == null) {
					Color bl = Color.Black;
					Color rd = Color.Red;
					Bitmap pr = new Bitmap(s_imgPinOn);
					for (int i = 0; i < pr.Width; i++) {
						for (int j = 0; j < pr.Height; j++) {
							Color c = pr.GetPixel(i, j);
							if (bl.Equals(c) == true)
								pr.SetPixel(i, j, rd);
						}
					}
					this.m_imgPinOn = pr;
				}
				return this.m_imgPinOn;
			}
		}

		internal Image ImgPinOff {
			get {
				if (this.m_imgPinOff == null) {
					Color bl = Color.Black;
					Color rd = Color.Red;
					Bitmap pr = new Bitmap(s_imgPinOff);
					for (int i = 0; i < pr.Width; i++) {
						for (int j = 0; j < pr.Height; j++) {
							Color c = pr.GetPixel(i, j);
							if (bl.Equals(c) == true)
								pr.SetPixel(i, j, rd);
						}
					}
					this.m_imgPinOff = pr;
				}
				return this.m_imgPinOff;
			}
		}
		/// <summary>
		/// The pinned state picks which of the two cached pin images is drawn. Pressed and hover
		/// share the same highlight.
		/// </summary>
		public virtual void DrawPinButton(C1DockingTab Owner, Graphics g, C1DockingTabPage page,
			bool pinPressed, bool pinOver, bool pinOn, bool active) {
			CreateBrushesAndPens(Owner);
			if (pinPressed || pinOver) {
				g.FillRectangle(m_hot, page.PinRect);
				ControlPaint.DrawBorder(g, page.PinRect,
					ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}
			if (pinOn)
				DrawCaptionImage(g, this.ImgPinOn, page.PinRect, active);
			else
				DrawCaptionImage(g, this.ImgPinOff, page.PinRect, active);
		}
		#endregion
		#region Tabs Caption
		/// <summary>
		/// The area is painted before the text so the text stays on top.
		/// </summary>
		public void DrawTabCaption(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool active) {

			DrawTabCaptionArea(Owner, g, page, active);
			DrawTabCaptionText(Owner, g, page, active);

		}
		/// <summary>
		/// An active caption is filled with the ActiveCaption brush. An inactive one gets only a
		/// border in a darker shade of the page's BackColor.
		/// </summary>
		protected virtual void DrawTabCaptionArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool active) {
			CreateBrushesAndPens(Owner);
			if (active)
				g.FillRectangle(m_active, page.CaptionRect);
			else {
				ControlPaint.DrawBorder(g, page.CaptionRect,
					ControlPaint.Dark(page.BackColor), ButtonBorderStyle.Solid);
			}
		}
		/// <summary>
		/// Right-to-left owners use the far-aligned caption format. Active captions use the
		/// ActiveCaptionText brush, and inactive ones use the owner's ForeColor brush.
		/// </summary>
		protected virtual void DrawTabCaptionText(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool active) {
			CreateBrushesAndPens(Owner);
			Rectangle r = page.CaptionTextRect;
			StringFormat f = Owner.UseRightToLeft ? s_captionFormatR : s_captionFormat;
			if (active)
				g.DrawString(page.CaptionText, page.Font, m_activeText, r, f);
			else
				g.DrawString(page.CaptionText, page.Font, m_brushText, r, f);
		}
		/// <summary>
		/// Centers the image and clamps it like the close button. When focused, black pixels are
		/// remapped to ActiveCaptionText at draw time, so the same glyph contrasts with the active
		/// caption fill.
		/// </summary>
		protected void DrawCaptionImage(Graphics g, Image img, Rectangle r, bool focus) {
			int x = Math.Max(r.X + (r.Width - img.Width) / 2, r.X);
			int y = Math.Max(r.Y + (r.Height - img.Height) / 2, r.Y);
			if (focus) {
				using (ImageAttributes attr = new ImageAttributes()) {
					ColorMap[] cm = new ColorMap[1];
					cm[0] = new ColorMap();
					cm[0].OldColor = Color.Black;
					cm[0].NewColor = SystemColors.ActiveCaptionText;
					attr.SetRemapTable(cm);
					g.DrawImage(img, new Rectangle(x, y, img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, attr);
				}
			} else
				g.DrawImage(img, x, y);
		}
		#endregion
		
		#region Protected Draw Methods
		/// <summary>
		/// Subclasses paint the tab shape itself. The selected variant learns only whether it is
		/// hot, while the other variant gets the index and the hot index to decide that itself.
		/// </summary>
		abstract protected void DrawSelectedTabArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool hot);
		abstract protected void DrawNonSelectedTabArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, int idx, int hotPage);

		/// <summary>
		/// Outlines three sides of the tab strip and leaves open the side that faces the pages.
		/// Left alignment leaves the right side open, and Top leaves the bottom open. The far lines
		/// use Right-1 and Bottom-1 because those edges are exclusive.
		/// </summary>
		protected virtual void DrawTabAreaBorder(C1DockingTab Owner, Graphics g, Rectangle area) {
			CreateBrushesAndPens(Owner);

			switch (Owner.Alignment) {
				case TabAlignment.Left:
					g.DrawLine(m_penDark, area.Left, area.Top, area.Right - 1, area.Top);
					g.DrawLine(m_penDark, area.Left, area.Top, area.Left, area.Bottom - 1);
					g.DrawLine(m_penDark, area.Left, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
					break;
				case TabAlignment.Right:
					g.DrawLine(m_penDark, area.Left, area.Top, area.Right - 1, area.Top);
					g.DrawLine(m_penDark, area.Right - 1, area.Top, area.Right - 1, area.Bottom - 1);
					g.DrawLine(m_penDark, area.Left, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
					break;
				case TabAlignment.Top:
					g.DrawLine(m_penDark, area.Left, area.Top, area.Left, area.Bottom - 1);
					g.DrawLine(m_penDark, area.Left, area.Top, area.Right - 1, area.Top);
					g.DrawLine(m_penDark, area.Right - 1, area.Top, area.Right - 1, area.Bottom - 1);
					break;
				case TabAlignment.Bottom:
					g.DrawLine(m_penDark, area.Left, area.Top, area.Left, area.Bottom - 1);
					g.DrawLine(m_penDark, area.Left, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
					g.DrawLine(m_penDark, area.Right - 1, area.Top, area.Right - 1, area.Bottom - 1);
					break;
			}
		}

		/// <summary>
		/// Triangle helpers for the scroll arrows. The +4 offset puts the tip on the middle pixel
		/// of the 9-pixel side. Horizontal prev points left and next points right. Vertical prev
		/// points up and next points down.
		/// </summary>
		protected Point[] _linesPrevHorz(Rectangle r) {
			Point[] lines = new Point[3];
			lines[0].X = r.Left; lines[0].Y = r.Top + 4;
			lines[1].X = r.Right - 1; lines[1].Y = r.Top;
			lines[2].X = r.Right - 1; lines[2].Y = r.Bottom - 1;
			return lines;
		}
		protected Point[] _linesNextHorz(Rectangle r) {
			Point[] lines = new Point[3];
			lines[0].X = r.Right - 1; lines[0].Y = r.Top + 4;
			lines[1].X = r.Left; lines[1].Y = r.Top;
			lines[2].X = r.Left; lines[2].Y = r.Bottom - 1;
			return lines;
		}
		protected Point[] _linesPrevVert(Rectangle r) {
			Point[] lines = new Point[3];
			lines[0].X = r.Left + 4; lines[0].Y = r.Top;
			lines[1].X = r.Left; lines[1].Y = r.Bottom - 1;
			lines[2].X = r.Right - 1; lines[2].Y = r.Bottom - 1;
			return lines;
		}
		protected Point[] _linesNextVert(Rectangle r) {
			Point[] lines = new Point[3];
			lines[0].X = r.Left + 4; lines[0].Y = r.Bottom - 1;
			lines[1].X = r.Left; lines[1].Y = r.Top;
			lines[2].X = r.Right - 1; lines[2].Y = r.Top;
			return lines;
		}

		#endregion

		/// <summary>
		/// Returns false without painting when the page or its owner has a background image,
		/// leaving the background to other code. Otherwise the page's own BackColor is used only
		/// when it differs from the style color and the style is not VsdThemes; in all other cases
		/// the style color is used. It fills r and returns true.
		/// </summary>
		public virtual bool DrawPageBackground(C1DockingTabPage page, Graphics g, Rectangle r) {
			if (page.BackgroundImage != null || page.Owner.BackgroundImage != null)
				return false;
			VisualStyleDescriptor sd = GetStyleDescriptorAndCheck(page.Owner);
			Brush brush;
			if (page.BackColor != sd.BackColor && !(sd is VsdThemes))
				brush = sd.CreateBrush(page.BackColor);
			else
				brush = sd.CreateBrush(sd.BackColor);
			g.FillRectangle(brush, r);
			return true;
		}
	}
}
