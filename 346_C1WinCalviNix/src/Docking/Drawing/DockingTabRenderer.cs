/*
 * Abstract base for painting a docking tab control. It draws tabs, unpinned page buttons, the tab
 * area and its borders, scroll arrows, close/list/pin buttons and page captions. The static
 * constructor runs once and builds the button images, the caption and tab string formats and two
 * checker bitmaps, which all instances share. Instance brushes and pens are rebuilt from the
 * owner's colors by CreateBrushesAndPens, which many drawing methods call first, so paints follow
 * the current owner and system colors. DrawTabPage and DrawUnpinnedPage dispatch to virtual
 * pieces, and subclasses must supply DrawSelectedTabArea and DrawNonSelectedTabArea.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix.Docking.Drawing
{
	using BColor = System.Drawing.Color;
	using BRectangle = System.Drawing.Rectangle;
	using BPoint = System.Drawing.Point;
	using BStringFormat = System.Drawing.StringFormat;
	internal abstract class DockingTabRenderer : VisualStyleRenderer, IDockingTabRenderer, IDockingTabPageRenderer
	{
		#region Bitmaps

		// focus rect
		internal static Bitmap s_frame;
		// focus rect transparent color
		internal static Color s_frameTransparencyKey = Color.White;
		// splitter press frame
		internal static Bitmap s_splitterFrame;

		#endregion Bitmaps

		/// <summary>
		/// Side length in pixels of both checker bitmaps built in the static constructor.
		/// </summary>
		static readonly int dim = 6;

		/// <summary>
		/// Returned by GetTabMargin, so the base renderer adds no tab margin; Point is a struct, so
		/// callers receive a copy.
		/// </summary>
		private static readonly Point	_zeroPoint = new Point(0, 0);

		#region images for toolbox
		/// <summary>
		/// Shared button images assigned in the static constructor; any not yet assigned when an
		/// exception is thrown there stays null, because the catch swallows it.
		/// </summary>
		internal static Image s_imgClose;
		internal static Image s_imgList;
		internal static Image s_imgPinOn;
		internal static Image s_imgPinOff;
		#endregion images for toolbox

		#region String formats

		/// <summary>
		/// Caption format: near-aligned, vertically centered, single line, ellipsis trimming, with
		/// the ampersand hotkey shown as an underline.
		/// </summary>
		internal static BStringFormat s_captionFormat;
		internal static BStringFormat s_captionFormatR;
		/// <summary>
		/// Tab text formats: horizontal and a vertical copy; DrawButtonText picks one by its vert
		/// flag.
		/// </summary>
		internal static BStringFormat s_tabFormatHorz;
		internal static BStringFormat s_tabFormatVert;

		#endregion String formats

		/// <summary>
		/// Recreated on every CreateBrushesAndPens call from owner and system colors, and null
		/// until the first call, so methods that use them directly depend on an earlier call.
		/// </summary>
		private Brush	_brushNormalText;
		private Brush	_brushHotText;
		private Brush	_brushTabArea;
		private Brush	_brushDark;
		private Brush	_brushBack;
		private Brush	_brushHot;
		private Pen		_penDark;
		private Pen		_penLight;
		private Brush	_brushActive;
		private Brush	_brushActiveText;

		static DockingTabRenderer()
		{
			// All setup sits in one try with an empty catch, so a failing step leaves the later
			// statics unassigned instead of failing type initialization.
			try {
				Assembly m = Assembly.GetAssembly(typeof(CalviNix));
				// Embedded bitmaps use magenta as the key color, which is made transparent right
				// after loading.
				s_imgClose			= new Bitmap(m.GetManifestResourceStream("C1.Win.CalviNix.Resources.Close.bmp"));
				((Bitmap)s_imgClose).MakeTransparent(Color.Magenta);
				s_imgPinOn			= new Bitmap(m.GetManifestResourceStream("C1.Win.CalviNix.Resources.PinOn.bmp"));
				((Bitmap)s_imgPinOn).MakeTransparent(Color.Magenta);
				s_imgPinOff			= new Bitmap(m.GetManifestResourceStream("C1.Win.CalviNix.Resources.PinOff.bmp"));
				((Bitmap)s_imgPinOff).MakeTransparent(Color.Magenta);
				// Loads a predefined bitmap by numeric resource ID with a null module handle,
				// copies it into a managed Image, then releases the native handle.
				IntPtr ptr = Win32.LoadBitmap(IntPtr.Zero, (IntPtr)32738);
				if (ptr != IntPtr.Zero) {
					s_imgList = Image.FromHbitmap(ptr);
				}
				Win32.DeleteObject(ptr);

				// The bottom-left pixel is treated as the background color and made transparent.
				Color colorTransparent = ((Bitmap)s_imgList).GetPixel( 0, s_imgList.Height - 1 );
				((Bitmap)s_imgList).MakeTransparent( colorTransparent );

				s_captionFormat		= StringFormat.GenericDefault.Clone() as BStringFormat;
				s_captionFormat.Trimming		= StringTrimming.EllipsisCharacter;
				s_captionFormat.HotkeyPrefix	= HotkeyPrefix.Show;
				s_captionFormat.FormatFlags		= StringFormatFlags.NoWrap;
				s_captionFormat.Alignment		= StringAlignment.Near;
				s_captionFormat.LineAlignment	= StringAlignment.Center;

				// Differs from the caption format only in far alignment; DrawTabCaptionText uses
				// it when the owner lays out right-to-left.
				s_captionFormatR = s_captionFormat.Clone() as BStringFormat;
				s_captionFormatR.Alignment = StringAlignment.Far;

				s_tabFormatHorz		= StringFormat.GenericDefault.Clone() as BStringFormat;
				s_tabFormatHorz.HotkeyPrefix	= HotkeyPrefix.Show;
				s_tabFormatHorz.Trimming		= StringTrimming.EllipsisCharacter;
				// Unlike the caption format, NoClip lets tab text paint outside its layout
				// rectangle.
				s_tabFormatHorz.FormatFlags		= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
				s_tabFormatHorz.Alignment		= StringAlignment.Near;
				s_tabFormatHorz.LineAlignment	= StringAlignment.Center;

				s_tabFormatVert = s_tabFormatHorz.Clone() as BStringFormat;
				// Adds DirectionVertical to the horizontal flags; DrawText checks that flag to
				// apply its own ellipsis handling.
				s_tabFormatVert.FormatFlags		|= StringFormatFlags.DirectionVertical;

				// focus rect
				s_frame	= new Bitmap(dim, dim);
				// First fills the whole bitmap with the transparency key color, so the loop below
				// leaves key-colored gaps between black pixels.
				for (int i = 0; i < dim; i++) {
					for (int j = 0; j < dim; j++) {
						s_frame.SetPixel(i, j, s_frameTransparencyKey);
					}
				}
				// Checkerboard: even columns get black at rows 0, 2, 4 and odd columns at rows 1,
				// 3, 5, for 18 black pixels in the 6x6 bitmap.
				for (int i = 0; i < dim; i++) {
					for (int j = (i % 2 == 0 ? 0 : 1); j < dim; j += 2) {
						s_frame.SetPixel(i, j, Color.Black);
					}
				}
				// splitter press frame
				s_splitterFrame	= new Bitmap(dim, dim);
				// Same checkerboard, but the gaps are Color.Transparent instead of the key color,
				// so no key is needed when drawing it.
				for (int i = 0; i < dim; i++) {
					for (int j = 0; j < dim; j++) {
						s_splitterFrame.SetPixel(i, j, Color.Transparent);
					}
				}
				for (int i = 0; i < dim; i++) {
					for (int j = (i % 2 == 0 ? 0 : 1); j < dim; j += 2) {
						s_splitterFrame.SetPixel(i, j, Color.Black);
					}
				}
			} catch {
			}
		}

		#region VisualStyle members

		#region IDockingTabRenderer Members

		/// <summary>
		/// Page drawing is implemented on this same object, so it returns itself.
		/// </summary>
		public IDockingTabPageRenderer PageRenderer {
			get { return this; }
		}

		public Pen PenDark {
			get { return _penDark; }
		}

		public Pen PenLight {
			get { return _penLight; }
		}

		/// <summary>
		/// Set by CreateBrushesAndPens from the owner's BackColor, and Color.Empty until then; they
		/// also feed the light and dark pens and the Fixed3D border.
		/// </summary>
		Color _light = Color.Empty;
		Color _dark = Color.Empty;

		public Color Dark {
			get {
				return _dark;
			}
		}

		public Color Light {
			get {
				return _light;
			}
		}

		public Brush BrushBack {
			get { return _brushBack; }
		}

		public Brush BrushDark {
			get { return _brushDark; }
		}

		public Brush BrushTabArea {
			get { return _brushTabArea; }
		}

		#endregion

		#region IDockingTabRenderer Members

		/// <summary>
		/// Delegates to the static form, so code holding only an IDockingTab applies the same rule.
		/// </summary>
		public virtual BRectangle InflateBorder(C1DockingTab owner, BRectangle r) {
			return SInflateBorder(owner, r);
		}

		/// <summary>
		/// Shrinks the rectangle by the one-pixel border. With any border style it shrinks all four
		/// sides; with none, only the edge on the tab alignment side. Example: Top alignment, no
		/// border, r=(0,0,100,50) gives (0,1,100,49).
		/// </summary>
		public static BRectangle SInflateBorder(IDockingTab owner, BRectangle r) {
			BRectangle	_r = r;
			if (owner.BorderStyle != BorderStyle.None) {
				_r.Inflate(-1, -1);
			} else {
				switch (owner.Alignment) {
					case TabAlignment.Top:
						_r.Y += 1;
						_r.Height -= 1;
						break;
					case TabAlignment.Bottom:
						_r.Height -= 1;
						break;
					case TabAlignment.Left:
						_r.X += 1;
						_r.Width -= 1;
						break;
					case TabAlignment.Right:
						_r.Width -= 1;
						break;
				}
			}

			return _r;
		}

		/// <summary>
		/// The base uses the owner's Indent at both ends of the tab strip; subclasses may return
		/// different values.
		/// </summary>
		public virtual int GetStartIndent(C1DockingTab owner) {
			return owner.Indent;
		}

		public virtual int GetEndIndent(C1DockingTab owner) {
			return owner.Indent;
		}

		/// <summary>
		/// The base renderer puts no space between tabs.
		/// </summary>
		public virtual int GetTabSpace(int tabHeight) {
			return 0;
		}

		public virtual BPoint GetTabMargin(int tabHeight) {
			return _zeroPoint;
		}

		/// <summary>
		/// Scans right to left, skipping each "&amp;&amp;" pair as an escaped ampersand. It keeps
		/// the first single '&amp;' it meets and removes every other single one, so only the
		/// rightmost mnemonic survives. Example: "A&amp;b&amp;c" becomes "Ab&amp;c". Null or empty
		/// text, text without '&amp;', or a format whose HotkeyPrefix is not Show is returned
		/// unchanged.
		/// </summary>
		public static string PrepareText(string text, BStringFormat f) {
			string	tabText = text;

			if (tabText != null && tabText.Length > 0 && tabText.IndexOf('&') >= 0) {
				if (f.HotkeyPrefix == HotkeyPrefix.Show) {
					System.Text.StringBuilder sb = new System.Text.StringBuilder(tabText);
					int	j = sb.Length - 1;
					bool	firstAmp = true;
					while (j >= 0) {
						if (sb[j] == '&') {
							if (j > 0 && (sb[j - 1]  == '&')) {
								j -= 2;
								continue;
							} else {
								if (firstAmp) {
									firstAmp = false;
								} else {
									sb.Remove(j, 1);
								}
								j--;
							}
						} else {
							j--;
						}
					}
					tabText = sb.ToString();
				}
			}

			return tabText;
		}

		/// <summary>
		/// Recreates every brush and pen on each call, so a color change on the owner appears on
		/// the next paint.
		/// </summary>
		public void CreateBrushesAndPens(C1DockingTab owner)
		{
			VisualStyleDescriptor	vsd = GetStyleDescriptorAndCheck(owner);

			_brushBack = vsd.CreateBrush(owner.BackColor);

			_light = ControlPaint.LightLight(owner.BackColor);
			_dark = ControlPaint.Dark(owner.BackColor);
			// An explicitly set TabAreaBackColor wins; otherwise the overridable
			// DefaultTabAreaBackColor supplies the color.
			if (owner.ShouldSerializeTabAreaBackColor())
			{
				_brushTabArea = vsd.CreateForeBrush(owner.TabAreaBackColor);
			}
			else
			{
				_brushTabArea = vsd.CreateForeBrush(DefaultTabAreaBackColor(owner));
			}

			_brushDark = vsd.CreateForeBrush(ControlPaint.DarkDark(owner.BackColor));
			_brushNormalText = vsd.CreateForeBrush(owner.ForeColor);
			_brushHotText = vsd.CreateForeBrush(SystemColors.HotTrack);
			_brushActive = vsd.CreateForeBrush(SystemColors.ActiveCaption);
			_brushActiveText = vsd.CreateForeBrush(SystemColors.ActiveCaptionText);
			_brushHot = vsd.CreateForeBrush(ControlPaint.LightLight(SystemColors.ActiveCaption));

			_penDark	= vsd.CreatePen(_dark);
			_penLight	= vsd.CreatePen(_light);
		}

		/// <summary>
		/// Subclasses can override to give a different default tab area color; the base uses the
		/// visual style's back color.
		/// </summary>
		protected virtual Color DefaultTabAreaBackColor(C1DockingTab owner)
		{
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(owner);
			return vsd.BackColor;
		}

		/// <summary>
		/// Paints one tab: the background by selection state, then the image, text and close box in
		/// that order, so later parts draw over the background. The hot look is passed through by
		/// comparing idx with hotPage.
		/// </summary>
		public void DrawTabPage(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage) {
			BStringFormat	f = owner.GetStringFormat();
			SizeF	sz;
			// Measures only the first character: text is drawn only when its rectangle is at least
			// that wide, so a tab squeezed below one character shows no text. Null or empty text
			// gives a zero threshold.
			if (!String.IsNullOrEmpty(page.Text)) {
				sz = owner.MeasureText(page.Text.Substring(0, 1), g, f);
			} else {
				sz = new SizeF((float)0.0, (float)0.0);
			}
			if (idx == owner.SelectedIndex) {
				DrawSelectedTabArea(owner, g, page, idx == hotPage);
			} else {
				DrawNonSelectedTabArea(owner, g, page, idx, hotPage);
			}
			if (!page.ImgRect.IsEmpty) {
				DrawTabImage(owner, g, page, page.ImgRect, idx, hotPage);
			}
			if (!page.TxtRect.IsEmpty && page.Text != null && page.TxtRect.Width >= (int)sz.Width) {
				DrawTabText(owner, g, page, page.TxtRect, idx, hotPage);
			}

			// The close box needs both a laid-out rectangle and HasCloseBox on the page.
			if (!page.CloseRectTab.IsEmpty && page.HasCloseBox) {
				DrawCloseButtonOnTabArea(owner, g, page.CloseRectTab, page.IsHotClose, page.IsSelected);
			}
		}

		protected abstract void DrawSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool hot);
		protected abstract void DrawNonSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage);

		/// <summary>
		/// The ImageList transparent color is passed as the mask only when the page takes its image
		/// by index from the owner's list. PrepareImage receives src by ref and may change it.
		/// Nothing is drawn when it returns null or leaves src empty.
		/// </summary>
		protected virtual void DrawTabImage(C1DockingTab owner, Graphics g, C1DockingTabPage page, BRectangle r, int idx, int hotPage) {
			BRectangle	src = r;
			Color	imgMask = Color.Empty;
			if (page.ImageIndex >= 0 && owner.ImageList != null) {
				imgMask = owner.ImageList.TransparentColor;
			}
			Image	img = PrepareImage(page.Image, imgMask, ref src);
			if (img != null && !src.IsEmpty)
			{
				g.DrawImage(img, src, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// For vertical formats it measures how many characters fit in rect. When some but not all
		/// fit and more than three fit, it keeps one fewer than fit plus an ellipsis and turns off
		/// GDI+ trimming. Example: 20 characters with 10 fitting gives the first 9 plus '…'.
		/// Horizontal formats are drawn unchanged.
		/// </summary>
		protected void DrawText(Graphics g, string text, Font font, Brush brush, BRectangle rect, BStringFormat format)
		{
			#region Vertical
			if ((format.FormatFlags & StringFormatFlags.DirectionVertical) != 0)
			{
				format.Trimming = StringTrimming.Character;

				int linesFilled, charsFitted;
				g.MeasureString(text, font, rect.Size, format, out charsFitted, out linesFilled);
				var ellipsis = '…'.ToString(); // to avoid surrogate character problem

				if ((charsFitted < text.Length) && (charsFitted > 3))
				{
					text = text.Substring(0, charsFitted - 1) + ellipsis;
					format.Trimming = StringTrimming.None;
				}
			}


			g.DrawString(text, font, brush, rect, format);
			#endregion Vertical
		}

		/// <summary>
		/// Refreshes brushes, then draws the text with the owner's format, its alignment set to
		/// TabTextAlignment, and ampersands reduced by PrepareText.
		/// </summary>
		protected virtual void DrawTabText(C1DockingTab owner, Graphics g, C1DockingTabPage page, BRectangle r, int idx, int hotPage) {
			VisualStyleDescriptor	vsd		= GetStyleDescriptorAndCheck(owner);
			CreateBrushesAndPens(owner);

			if (!r.IsEmpty) {
				BStringFormat f = owner.GetStringFormat();
				f.Alignment = owner.TabTextAlignment;
				Font  fnt = owner.Font;
				Brush brush = _brushDark;
				string	text = PrepareText(page.Text, f);
				// A selected tab may use the bold font. Its brush is the normal text brush,
				// replaced by an explicit TabForeColorSelected or else by the hot brush. For
				// unselected tabs, hot tracking beats an explicit TabForeColor, and the dark brush
				// is the fallback.
				if (idx == owner.SelectedIndex) {
					if (owner.SelectedTabBold) {
						fnt = owner.BoldFont;
					}
					brush = _brushNormalText;
					if (page.ShouldSerializeTabForeColorSelected()) {
						brush = vsd.CreateForeBrush(page.TabForeColorSelected);
					} else if (idx == hotPage && owner.HotTrack) {
						brush = _brushHotText;
					}
				} else {
					if (idx == hotPage && owner.HotTrack) {
						brush = _brushHotText;
					} else if (page.ShouldSerializeTabForeColor()) {
						brush = vsd.CreateForeBrush(page.TabForeColor);
					}
				}
				// The && binds tighter than ||, so this is VerticalLeft, or Default direction with
				// left alignment. That text is drawn rotated 180 degrees about the rectangle's
				// center, inside a container that restores the transform, and the method returns
				// early.
				if (owner.TextDirection == TabTextDirectionEnum.VerticalLeft || owner.TextDirection == TabTextDirectionEnum.Default && owner.Alignment == TabAlignment.Left) {
						int	rcx = r.X + r.Width / 2;
						int	rcy = r.Y + r.Height / 2;
						System.Drawing.Drawing2D.GraphicsContainer Saved_GC_State = g.BeginContainer();
						g.TranslateTransform(rcx, rcy);
						g.RotateTransform(180.0F);
						// Same size, centered on the new origin. Example: r=(10,20,30,80) gives
						// center (25,60) and TempRc (-15,-40,30,80).
						Rectangle TempRc = new Rectangle(-r.Width/2, -r.Height/2, r.Width, r.Height);

						if (page.Enabled) {
							g.DrawString(text, fnt, brush, TempRc, f);
						} else {
							ControlPaint.DrawStringDisabled(g, text, fnt, owner.BackColor, TempRc, f);
						}
						// The focus rectangle appears only on this rotated path, for the selected,
						// focused page when the owner shows focus cues.
						if (idx == owner.SelectedIndex && page.Focused && owner.TabsShowFocusCues) {
							ControlPaint.DrawFocusRectangle(g, TempRc);
						}
						
						g.EndContainer(Saved_GC_State);
						return;
				}

				// Disabled pages use ControlPaint's disabled text with the owner's back color
				// instead of the chosen brush.
				if (page.Enabled) {
					DrawText(g, text, fnt, brush, r, f);
				} else {
					ControlPaint.DrawStringDisabled(g, text, fnt, owner.BackColor, r, f);
				}
			}
		}

		public void DrawFocusRectangle(Graphics g, BRectangle r) {
			ControlPaint.DrawFocusRectangle(g, r);
		}

		/// <summary>
		/// Paints a page as a button in the unpinned strip: pages whose tab is hidden are skipped,
		/// then the area, image and text are drawn.
		/// </summary>
		public void DrawUnpinnedPage(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotIdx, bool vert) {
			if (!page.TabVisible) {
				return;
			}
			DrawButtonArea(owner, g, page, idx, hotIdx);
			if (!page.ImgRect.IsEmpty) {
				DrawButtonImage(owner, g, page, page.ImgRect, idx, vert);
			}
			if (!page.TxtRect.IsEmpty) {
				DrawButtonText(owner, g, page, page.TxtRect, idx, vert);
			}
		}

		/// <summary>
		/// Fills with the page's selected or normal back color only when that color was set
		/// explicitly, and always outlines with the dark pen. Width and height are reduced by one
		/// because DrawRectangle covers one extra pixel on the right and bottom.
		/// </summary>
		protected virtual void DrawButtonArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotIdx) {
			VisualStyleDescriptor	vsd		= GetStyleDescriptorAndCheck(owner);
			CreateBrushesAndPens(owner);

			BRectangle	r1 = new BRectangle(page.TabRect.X, page.TabRect.Y, page.TabRect.Width - 1, page.TabRect.Height - 1);
			Brush	br = null;
			if (page == owner.SelectedTab) {
				if (page.ShouldSerializeTabBackColorSelected()) {
					br = vsd.CreateForeBrush(page.TabBackColorSelected);
					g.FillRectangle(br, r1);
				}
			} else if (page.ShouldSerializeTabBackColor()) {
				br = vsd.CreateForeBrush(page.TabBackColor);
				g.FillRectangle(br, r1);
			}
			g.DrawRectangle(_penDark, r1);
		}

		/// <summary>
		/// Same image handling as DrawTabImage; vert does not affect it here.
		/// </summary>
		protected virtual void DrawButtonImage(C1DockingTab owner, Graphics g, C1DockingTabPage page, BRectangle r, int idx, bool vert) {
			BRectangle	src = r;
			Color	imgMask = Color.Empty;
			if (page.ImageIndex >= 0 && owner.ImageList != null) {
				imgMask = owner.ImageList.TransparentColor;
			}
			Image	img = PrepareImage(page.Image, imgMask, ref src);
			if (img != null && !src.IsEmpty)
			{
				g.DrawImage(img, src, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Selected pages prefer TabForeColorSelected, then TabForeColor, while unselected pages
		/// use only TabForeColor. With no explicit color, selected pages fall back to the normal
		/// text brush and unselected pages to the dark brush. Those fallbacks are instance brushes,
		/// so CreateBrushesAndPens must have run.
		/// </summary>
		protected Brush GetTabForeBrush(C1DockingTab owner, C1DockingTabPage page, bool pageSelected) {
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(owner);
			bool	forecolorSerialized = page.ShouldSerializeTabForeColor();
			bool	forecolorSelectedSerialized = page.ShouldSerializeTabForeColorSelected();
			Brush brush;
			BColor	foreColor = BColor.Empty;
			if (pageSelected) {
				if (forecolorSelectedSerialized) {
					foreColor = page.TabForeColorSelected;
				} else if (forecolorSerialized) {
					foreColor = page.TabForeColor;
				}
			} else {
				if (forecolorSerialized) {
					foreColor = page.TabForeColor;
				}
			}
			if (foreColor != BColor.Empty) {
				brush = vsd.CreateForeBrush(foreColor);
			} else if (pageSelected) {
				brush = _brushNormalText;
			} else {
				brush = _brushDark;
			}

			return brush;
		}

		/// <summary>
		/// Uses the static tab format chosen by vert. It does not call PrepareText, so every
		/// ampersand is handled by the format's HotkeyPrefix.
		/// </summary>
		protected virtual void DrawButtonText(C1DockingTab owner, Graphics g, C1DockingTabPage page, BRectangle r, int idx, bool vert) {
			CreateBrushesAndPens(owner);
			if (!r.IsEmpty) {
				BStringFormat	f = vert ? s_tabFormatVert : s_tabFormatHorz;
				string	text = page.Text;
				Font fnt = owner.Font;
				bool pageSelected = idx == owner.SelectedIndex;
				Brush brush = GetTabForeBrush(owner, page, pageSelected);
				DrawText(g, text, fnt, brush, r, f);
			}
		}

		/// <summary>
		/// Border sides go left, top, right, bottom: Fixed3D draws light left and top with black
		/// right and bottom, FixedSingle is all black, and None draws nothing.
		/// </summary>
		public virtual void DrawBorders(C1DockingTab owner, Graphics g, BRectangle frame) {
			CreateBrushesAndPens(owner);
			switch (owner.BorderStyle)
			{
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder(g, frame, _light, 1, ButtonBorderStyle.Solid,
						_light, 1, ButtonBorderStyle.Solid,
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

		/// <summary>
		/// The background fill is skipped when the owner has a background image, so the image shows
		/// through. The optional outline comes first, then the single-edge overload.
		/// </summary>
		public virtual void DrawTabArea(C1DockingTab owner, Graphics g, BRectangle frame, BRectangle area)
		{
			CreateBrushesAndPens(owner);

			if (owner.BackgroundImage == null)
			{
				g.FillRectangle(this.BrushTabArea, area);
			}

			if (owner.TabAreaBorder)
			{
				this.DrawTabAreaBorder(owner, g, area);
			}

			this.DrawTabAreaBorder(owner, g, area, frame);
		}

		/// <summary>
		/// Draws only when the owner has no border: one line on the alignment side, light for Top
		/// and Left and dark for Bottom and Right. The line runs along the first rectangle
		/// argument, which DrawTabArea fills with its area. Bottom and Right subtract one so the
		/// line stays inside.
		/// </summary>
		public virtual void DrawTabAreaBorder(C1DockingTab owner, Graphics g, BRectangle frame, BRectangle area)
		{
			CreateBrushesAndPens(owner);
			if (owner.BorderStyle != BorderStyle.None)
			{
				return;
			}
			switch (owner.Alignment)
			{
				case TabAlignment.Top:
					g.DrawLine(_penLight, frame.Left, frame.Top, frame.Right, frame.Top);
					break;
				case TabAlignment.Bottom:
					g.DrawLine(_penDark, frame.Left, frame.Bottom - 1, frame.Right, frame.Bottom - 1);
					break;
				case TabAlignment.Left:
					g.DrawLine(_penLight, frame.Left, frame.Top, frame.Left, frame.Bottom);
					break;
				case TabAlignment.Right:
					g.DrawLine(_penDark, frame.Right - 1, frame.Top, frame.Right - 1, frame.Bottom);
					break;
			}
		}

		/// <summary>
		/// Hot buttons get the highlight fill and a border. Each arrow is a triangle in a small
		/// rectangle centered in its button. An arrow is filled when its direction is active and
		/// only outlined otherwise.
		/// </summary>
		public virtual void DrawScrollButtons(C1DockingTab owner, Graphics g, BRectangle prevRect, BRectangle nextRect, bool hotPrev, bool hotNext, bool rtl) {
			CreateBrushesAndPens(owner);
			if (hotPrev) {
				g.FillRectangle(_brushHot, prevRect);
				ControlPaint.DrawBorder(g, prevRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}
			if (hotNext) {
				g.FillRectangle(_brushHot, nextRect);
				ControlPaint.DrawBorder(g, nextRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}

			BRectangle	rstPrev, rstNext;
			BPoint[]	pr, pn;
			if (!owner.Horizontal) {
				// Vertical strip: arrows sit in a centered 9x5 box. Example: prevRect (0,0,15,15)
				// gives (3,5,9,5).
				rstPrev	= new BRectangle(prevRect.Left + (prevRect.Width - 9) / 2 , prevRect.Top + (prevRect.Height - 5) / 2 , 9, 5);
				rstNext = new BRectangle(nextRect.Left + (nextRect.Width - 9) / 2 , nextRect.Top + (nextRect.Height - 5) / 2, 9, 5);
				pr = LinesPrevVert(rstPrev);
				pn = LinesNextVert(rstNext);
				if (owner.PrevActive()) {
					g.FillPolygon(_brushDark, LinesPrevVert(rstPrev));
				} else {
					g.DrawPolygon(_penDark, LinesPrevVert(rstPrev));
				}

				if (owner.NextActive()) {
					g.FillPolygon(_brushDark, LinesNextVert(rstNext));
				} else {
					g.DrawPolygon(_penDark, LinesNextVert(rstNext));
				}
			} else {
				// Horizontal strip: a centered 5x9 box. Example: prevRect (0,0,15,15) gives
				// (5,3,5,9), and LinesPrevHorz yields (5,7), (9,3), (9,11).
				rstPrev	= new BRectangle(prevRect.Left + (prevRect.Width - 5) / 2 , prevRect.Top + (prevRect.Height - 9) / 2 , 5, 9);
				rstNext = new BRectangle(nextRect.Left + (nextRect.Width - 5) / 2 , nextRect.Top + (nextRect.Height - 9) / 2, 5, 9);
				pr = LinesPrevHorz(rstPrev);
				pn = LinesNextHorz(rstNext);
				// In right-to-left layout the left-pointing arrow shows NextActive and the
				// right-pointing one PrevActive.
				if (rtl) {
					if (owner.NextActive()) {
						g.FillPolygon(_brushDark, pr);
					} else {
						g.DrawPolygon(_penDark, pr);
					}
					if (owner.PrevActive()) {
						g.FillPolygon(_brushDark, pn);
					} else {
						g.DrawPolygon(_penDark, pn);
					}
				} else {
					if (owner.PrevActive()) {
						g.FillPolygon(_brushDark, pr);
					} else {
						g.DrawPolygon(_penDark, pr);
					}
					if (owner.NextActive()) {
						g.FillPolygon(_brushDark, pn);
					} else {
						g.DrawPolygon(_penDark, pn);
					}
				}
			}

			// Each arrow is outlined, then filled when its direction is active, with the same
			// right-to-left swap as above.
			g.DrawPolygon(_penDark, pr);
			if (rtl) {
				if (owner.NextActive()) {
					g.FillPolygon(_brushDark, pr);
				}
				g.DrawPolygon(_penDark, pn);
				if (owner.PrevActive()) {
					g.FillPolygon(_brushDark, pn);
				}
			} else {
				if (owner.PrevActive()) {
					g.FillPolygon(_brushDark, pr);
				}
				g.DrawPolygon(_penDark, pn);
				if (owner.NextActive()) {
					g.FillPolygon(_brushDark, pn);
				}
			}
		}

		// always in tabArea
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void DrawCloseButtonOnTabPage(C1DockingTab owner, Graphics g, BRectangle closeRect, bool hotClose, bool pageSelected = true)
		{
			// Delegates to the tab-area version; the attribute hides this member from editor
			// member lists.
			DrawCloseButtonOnTabArea(owner, g, closeRect, hotClose, pageSelected);
		}

		// always in tabArea
		public virtual void DrawCloseButtonOnTabArea(C1DockingTab owner, Graphics g, BRectangle closeRect, bool hotClose, bool pageSelected = true)
		{
			// Highlights only when the button is hot and its page is selected. The image is
			// centered in closeRect but clamped to its top-left when larger. Example: X=10,
			// Width=8 with a 12-wide image gives max(10+(-4)/2, 10) = 10.
			CreateBrushesAndPens(owner);

			if (hotClose && pageSelected)
			{
				g.FillRectangle(_brushHot, closeRect);
				ControlPaint.DrawBorder(g, closeRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}

			int imgX = Math.Max(closeRect.X + (closeRect.Width - s_imgClose.Width) / 2, closeRect.X);
			int imgY = Math.Max(closeRect.Y + (closeRect.Height - s_imgClose.Height) / 2, closeRect.Y);

			g.DrawImage(s_imgClose, imgX, imgY);

		}

		// always in captionArea
		public virtual void DrawCloseButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool closePressed, bool closeOver, bool active) 
		{
			// Uses the caption close rectangle stored on the page and highlights on press or
			// hover. This method does not call CreateBrushesAndPens, so _brushHot must come from
			// an earlier call.
			if ((closePressed | closeOver)) {
				g.FillRectangle(_brushHot, page.CloseRectCaption);
				ControlPaint.DrawBorder(g, page.CloseRectCaption, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}
			DrawCaptionImage(g, s_imgClose, page.CloseRectCaption, active);
		}

		// always in tabArea
		public virtual void DrawListButtonOnTabArea(C1DockingTab owner, Graphics g, BRectangle listRect, bool hotList)
		{
			// Same highlight and clamped centering as the close button on the tab area, using the
			// shared list image.
			CreateBrushesAndPens(owner);

			if (hotList)
			{
				g.FillRectangle(_brushHot, listRect);
				ControlPaint.DrawBorder(g, listRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}

			int imgX = Math.Max(listRect.X + (listRect.Width - s_imgList.Width) / 2, listRect.X);
			int imgY = Math.Max(listRect.Y + (listRect.Height - s_imgList.Height) / 2, listRect.Y);

			g.DrawImage(s_imgList, imgX, imgY);
		}

		// always in captionArea
		public virtual void DrawListButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool listPressed, bool listOver, bool active)
		{
			CreateBrushesAndPens(owner);
			// Highlights the page's list rectangle on press or hover; the image tint follows the
			// active flag.
			if ((listPressed | listOver)) {
				g.FillRectangle(_brushHot, page.ListRect);
				ControlPaint.DrawBorder(g, page.ListRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}
			DrawCaptionImage(g, s_imgList, page.ListRect, active);
		}

		// always in captionArea
		public virtual void DrawPinButton(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool pinPressed, bool pinOver, bool pinOn, bool active)
		{
			CreateBrushesAndPens(owner);
			// Highlights the page's pin rectangle on press or hover.
			if ((pinPressed | pinOver)) {
				g.FillRectangle(_brushHot, page.PinRect);
				ControlPaint.DrawBorder(g, page.PinRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}
			// Uses the per-instance recolored pin images, not the shared statics.
			if (pinOn) {
				DrawCaptionImage(g, ImgPinOn, page.PinRect, active);
			} else {
				DrawCaptionImage(g, ImgPinOff, page.PinRect, active);
			}
		}

		/// <summary>
		/// Area first, so the caption text draws over it.
		/// </summary>
		public void DrawTabCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active) {
			DrawTabCaptionArea(owner, g, page, active);
			DrawTabCaptionText(owner, g, page, active);
		}

		/// <summary>
		/// An active caption is filled with the active caption brush; an inactive one is only
		/// outlined with a darkened page back color.
		/// </summary>
		protected virtual void DrawTabCaptionArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active) {
			CreateBrushesAndPens(owner);
			if (active) {
				g.FillRectangle(_brushActive, page.CaptionRect);
			} else {
				ControlPaint.DrawBorder(g, page.CaptionRect, ControlPaint.Dark(page.BackColor), ButtonBorderStyle.Solid);
			}
		}

		protected virtual void DrawTabCaptionText(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active) {
			CreateBrushesAndPens(owner);

			BRectangle	ctr = page.CaptionTextRect;
			// Far alignment for right-to-left owners; active captions use the active caption text
			// brush.
			BStringFormat f = owner.UseRightToLeft ? s_captionFormatR : s_captionFormat;
			if (active) {
				g.DrawString(page.CaptionText, page.Font, _brushActiveText, ctr, f);
			} else {
				g.DrawString(page.CaptionText, page.Font, _brushNormalText, ctr, f);
			}
		}

		/// <summary>
		/// Centers img in r, clamped to r's top-left when larger. With focus set, black is remapped
		/// to the active caption text color so the glyph contrasts with the active caption fill.
		/// </summary>
		internal static void DrawCaptionImage(Graphics g, Image img, BRectangle r, bool focus) {
			int	imgX = Math.Max(r.X + (r.Width - img.Width) / 2, r.X);
			int	imgY = Math.Max(r.Y + (r.Height - img.Height) / 2, r.Y);
			if (focus) {
				using (ImageAttributes ia = new ImageAttributes()) {
					ColorMap[]	cm = new ColorMap[1];
					cm[0] = new ColorMap();
					cm[0].OldColor	= Color.Black;
					cm[0].NewColor	= SystemColors.ActiveCaptionText;
					ia.SetRemapTable(cm);
					g.DrawImage(img, new BRectangle(imgX, imgY, img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ia);
				}
			} else {
				g.DrawImage(img, imgX, imgY);
			}
		}

		/// <summary>
		/// Outlines three sides of the tab area and leaves open the side opposite the alignment,
		/// such as the bottom for Top. Right and bottom edges are at Right-1 and Bottom-1 so they
		/// stay inside the area.
		/// </summary>
		protected virtual void DrawTabAreaBorder(C1DockingTab owner, Graphics g, BRectangle area) {
			CreateBrushesAndPens(owner);
			switch (owner.Alignment) {
				case TabAlignment.Top:
					g.DrawLine(_penDark, area.Left, area.Top, area.Left, area.Bottom - 1);
					g.DrawLine(_penDark, area.Left, area.Top, area.Right - 1, area.Top);
					g.DrawLine(_penDark, area.Right - 1, area.Top, area.Right - 1, area.Bottom - 1);
					break;
				case TabAlignment.Bottom:
					g.DrawLine(_penDark, area.Left, area.Top, area.Left, area.Bottom - 1);
					g.DrawLine(_penDark, area.Left, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
					g.DrawLine(_penDark, area.Right - 1, area.Top, area.Right - 1, area.Bottom - 1);
					break;
				case TabAlignment.Left:
					g.DrawLine(_penDark, area.Left, area.Top, area.Right - 1, area.Top);
					g.DrawLine(_penDark, area.Left, area.Top, area.Left, area.Bottom - 1);
					g.DrawLine(_penDark, area.Left, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
					break;
				case TabAlignment.Right:
					g.DrawLine(_penDark, area.Left, area.Top, area.Right - 1, area.Top);
					g.DrawLine(_penDark, area.Right - 1, area.Top, area.Right - 1, area.Bottom - 1);
					g.DrawLine(_penDark, area.Left, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
					break;
			}
		}

		/// <summary>
		/// Left-pointing triangle: the tip is at the left edge, Top+4, the vertical middle of the
		/// 9-pixel box from DrawScrollButtons, with its base on the right edge.
		/// </summary>
		internal static BPoint[] LinesPrevHorz(BRectangle r) {
			BPoint[]	linesX = new BPoint[3];
			linesX[0].X = r.Left;
			linesX[0].Y = r.Top + 4;
			linesX[1].X = r.Right - 1;
			linesX[1].Y = r.Top;
			linesX[2].X = r.Right - 1;
			linesX[2].Y = r.Bottom - 1;

			return linesX;
		}

		/// <summary>
		/// Mirror of LinesPrevHorz: the tip is at the right edge and the base on the left.
		/// </summary>
		internal static BPoint[] LinesNextHorz(BRectangle r) {
			BPoint[]	linesX = new BPoint[3];
			linesX[0].X = r.Right - 1;
			linesX[0].Y = r.Top + 4;
			linesX[1].X = r.Left;
			linesX[1].Y = r.Top;
			linesX[2].X = r.Left;
			linesX[2].Y = r.Bottom - 1;

			return linesX;
		}

		/// <summary>
		/// Upward triangle: the tip is at Left+4, the horizontal middle of the 9-wide box, with its
		/// base on the bottom row.
		/// </summary>
		internal static BPoint[] LinesPrevVert(BRectangle r) {
			BPoint[]	linesX = new BPoint[3];
			linesX[0].X = r.Left + 4;
			linesX[0].Y = r.Top;
			linesX[1].X = r.Left;
			linesX[1].Y = r.Bottom - 1;
			linesX[2].X = r.Right - 1;
			linesX[2].Y = r.Bottom - 1;

			return linesX;
		}

		/// <summary>
		/// Downward triangle: the tip is on the bottom row and the base on the top row.
		/// </summary>
		internal static BPoint[] LinesNextVert(BRectangle r) {
			BPoint[]	linesX = new BPoint[3];
			linesX[0].X = r.Left + 4;
			linesX[0].Y = r.Bottom - 1;
			linesX[1].X = r.Left;
			linesX[1].Y = r.Top;
			linesX[2].X = r.Right - 1;
			linesX[2].Y = r.Top;

			return linesX;
		}

		/// <summary>
		/// Returns false without drawing when the page or its owner has a background image, leaving
		/// the background to the caller; otherwise it fills r and returns true.
		/// </summary>
		public virtual bool DrawPageBackground(C1DockingTabPage page, Graphics g, BRectangle r) {
			if (page.BackgroundImage != null || page.Owner.BackgroundImage != null) {
				return false;
			}
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(page.Owner);
			Brush b;
			// Themed descriptors, or a page color equal to the style color, use the style's back
			// color; otherwise the page's own BackColor.
			if (page.BackColor.Equals(vsd.BackColor) || vsd is VsdThemes) {
				b = vsd.CreateBrush(vsd.BackColor);
			}
			else {
				b = vsd.CreateBrush(page.BackColor);
			}
			g.FillRectangle(b, r);
			return true;
		}

		/// <summary>
		/// Refreshes pens first so PenDark reflects the current owner colors, then draws through
		/// the static overload.
		/// </summary>
		public void DrawTabSlide(C1DockingTab owner, Graphics g, BRectangle r, DockStyle dock) {
			CreateBrushesAndPens(owner);
			DrawTabSlide(owner, g, r, dock, PenDark);
		}

		/// <summary>
		/// Draws a separator for the dock side: Left gets a dark line then a black one at Width-2
		/// and Width-1, Top and Fill do the same at Height-2 and Height-1, and Right and Bottom get
		/// a single white line one pixel in. Other dock values draw nothing.
		/// </summary>
		public static void DrawTabSlide(C1DockingTab owner, Graphics g, BRectangle r, DockStyle dock, Pen darkPen) {
			Pen	blackPen = Pens.Black;
			Pen	whitePen = Pens.White;

			switch (dock) {
				case DockStyle.Left:
					g.DrawLine(darkPen, r.Width - 2, r.Top, r.Width - 2, r.Height);
					g.DrawLine(blackPen, r.Width - 1, r.Top, r.Width - 1, r.Height);
					break;
				case DockStyle.Right:
					g.DrawLine(whitePen, r.Left + 1, r.Top, r.Left + 1, r.Height);
					break;
				case DockStyle.Fill:
				case DockStyle.Top:
					g.DrawLine(darkPen, r.Left, r.Height - 2, r.Width, r.Height - 2);
					g.DrawLine(blackPen, r.Left, r.Height - 1, r.Width, r.Height - 1);
					break;
				case DockStyle.Bottom:
					g.DrawLine(whitePen, r.Left, r.Top + 1, r.Width, r.Top + 1);
					break;
			}
		}

		#endregion

		#endregion VisualStyle members

		#region pin images setup

		/// <summary>
		/// Per-instance caches for the recolored pin images, built on first use by the properties
		/// below.
		/// </summary>
		private Image	_imgPinOn	= null;
		private Image	_imgPinOff	= null;

		/// <summary>
		/// On first access, copies the shared pin image into a new Bitmap and sets to Color.Red
		/// each pixel that compares equal to Color.Black. The result is cached on this instance,
		/// and the shared static bitmap is not written to.
		/// </summary>
		internal System.Drawing.Image ImgPinOn {
			get {
				if (_imgPinOn == null) {
					Color	bc = Color.Black;
					Color	rc = Color.Red;
					Bitmap	dpn = new Bitmap(s_imgPinOn);
					for (int x = 0; x < dpn.Width; x++) {
						for (int y = 0; y < dpn.Height; y++) {
							Color	c = dpn.GetPixel(x, y);
							if (bc.Equals(c)) {
								dpn.SetPixel(x, y, rc);
							}
						}
					}
					_imgPinOn = dpn;
				}
				return _imgPinOn;
			}
		}

		/// <summary>
		/// Same lazy recoloring and caching as ImgPinOn, for the pin-off image.
		/// </summary>
		internal System.Drawing.Image ImgPinOff {
			get {
				if (_imgPinOff == null) {
					Color	bc = Color.Black;
					Color	rc = Color.Red;
					Bitmap	dp = new Bitmap(s_imgPinOff);
					for (int x = 0; x < dp.Width; x++) {
						for (int y = 0; y < dp.Height; y++) {
							Color	c = dp.GetPixel(x, y);
							if (bc.Equals(c)) {
								dp.SetPixel(x, y, rc);
							}
						}
					}
					_imgPinOff = dp;
				}
				return _imgPinOff;
			}
		}

		#endregion pin images setup
	}
}
