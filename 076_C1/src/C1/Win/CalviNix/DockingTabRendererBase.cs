/*
 * Paints a docking tab control: the tabs, the tab area, borders, scroll arrows, page caption bars
 * and their small buttons. The abstract base keeps a set of GDI+ brushes and pens built from the
 * owner's colors and system colors. RefreshResources creates them and must run before any drawing
 * method that uses them, because they start out null. DrawTab and DrawTabContent are the per-tab
 * entry points: they paint a body or background first and then the image and text on top.
 * DefaultDockingTabRenderer supplies the 3D tab bodies and a lighter default tab-area color, and
 * all instances share the static images and string formats.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Base class for TabRenderer classes.
	/// </summary>
	internal abstract class DockingTabRendererBase
	{
		// Fields
		internal static Bitmap ScrollLeftBitmap;
		internal static Color ShadowColor;
		internal static Bitmap ScrollRightBitmap;
		/// <summary>
		/// Returned by the base GetTabOrigin, so every tab gets a zero offset unless a subclass
		/// overrides it.
		/// </summary>
		private static Point emptyOffset = new Point(0, 0);
		/// <summary>
		/// Button glyphs shared by every renderer instance. DrawPrevButton, DrawNextButton and
		/// DrawImageCentered read their Width and Height directly, so these must be assigned before
		/// those methods run.
		/// </summary>
		internal static Image PrevButtonImage;
		internal static Image NextButtonImage;
		internal static Image PinImage;
		internal static Image UnpinImage;
		
		/// <summary>
		/// Shared formats: CaptionStringFormat is used for page caption text, and DrawTabLabel
		/// picks VerticalStringFormat or TabStringFormat from its vertical flag.
		/// </summary>
		internal static StringFormat CaptionStringFormat;
		internal static StringFormat TabStringFormat;
		internal static StringFormat VerticalStringFormat;

		/// <summary>
		/// Resources owned by this instance. All stay null until RefreshResources first runs, and
		/// that method is also the only place in this class that disposes and replaces them.
		/// </summary>
		private Brush foreBrush = null;
		private Brush hotTrackBrush = null;
		private Brush tabAreaBrush = null;
		private Brush darkBrush = null;
		private Brush backgroundBrush = null;
		private Brush buttonBrush = null;
		private Pen borderPen = null;
		private Pen highlightPen = null;
		/// <summary>
		/// Derived from owner.BackColor in RefreshResources: light is ControlPaint.LightLight and
		/// dark is ControlPaint.Dark. They stay Color.Empty until then.
		/// </summary>
		private Color lightColor = Color.Empty;
		private Color darkColor = Color.Empty;
		private Brush captionBrush = null;
		private Brush captionTextBrush = null;
		//
		private C1DockingTab owner = null;

		// Abstract methods.
		protected abstract void DrawSelectedTab(Graphics g, C1DockingTabPage tabPage);

		/// <summary>
		/// Subclasses paint the tab body here. DrawTab picks one of the two by comparing the tab
		/// index with the owner's SelectedIndex and then draws the image and text over the result.
		/// </summary>
		protected abstract void DrawUnselectedTab(Graphics g, C1DockingTabPage tabPage, int tabIndex, int hotTrackIndex);

		// Implementation.
		/// <summary>
		/// Creates new TabRenderer.
		/// </summary>
		/// <param name="owner"></param>
		public DockingTabRendererBase(C1DockingTab owner)
		{
			// Only the owner is stored here; brushes and pens are built later from its colors by
			// RefreshResources.
			this.owner = owner;			
		}

		/// <summary>
		/// Releases nothing in the base; the GDI+ objects are disposed only when RefreshResources
		/// replaces them.
		/// </summary>
		public virtual void Dispose()
		{}

		/// <summary>
		/// Return owner TabControl.
		/// </summary>
		public C1DockingTab DockingTab
		{
			get
			{
				return this.owner;
			}
		}

		/// <summary>
		/// With a border, shrinks bounds by one pixel on every side, so 0,0,100,50 becomes
		/// 1,1,98,48. Without a border, only the edge on the alignment side loses a pixel. Top
		/// moves Y down one and shortens Height, Bottom only shortens Height, and Left and Right do
		/// the same along X.
		/// </summary>
		public virtual Rectangle GetContentRectangle(Rectangle bounds)
		{
			Rectangle rect = bounds;

			if (DockingTab.BorderStyle != BorderStyle.None)
			{
				rect.Inflate(-1, -1);
			}
			else
			{
				switch (DockingTab.Alignment)
				{
					case TabAlignment.Top :
						rect.Y += 1;
						rect.Height -= 1;
						break;
					case TabAlignment.Bottom :
						rect.Height -= 1;
						break;
					case TabAlignment.Left :
						rect.X += 1;
						rect.Width -= 1;
						break;
					case TabAlignment.Right :
						rect.Width -= 1;
						break;
				}
			}

			return rect;
		}

		/// <summary>
		/// Return left page indent.
		/// </summary>
		/// <returns></returns>
		public virtual int GetStartIndent()
		{
			// Both the start and end indents default to the owner's Indent value.
			return this.DockingTab.Indent;
		}

		/// <summary>
		/// Return rigth page indent.
		/// </summary>
		/// <returns></returns>
		public virtual int GetEndIndent()
		{
			return this.DockingTab.Indent;
		}

		/// <summary>
		/// Return selected tab rigth indent.
		/// </summary>
		/// <returns></returns>
		public virtual int GetTabSpacing(int index)
		{
			// The base renderer adds no extra spacing after any tab.
			return 0;
		}

		/// <summary>
		/// Return selected tab offset.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public virtual Point GetTabOrigin(int index)
		{
			// Point is a value type, so callers get their own copy of the shared zero offset.
			return DockingTabRendererBase.emptyOffset;
		}

		/// <summary>
		/// Return dark pen. (ControlDark)
		/// </summary>
		public Pen BorderPen
		{
			get { return this.borderPen; }
		}

		/// <summary>
		/// Return light pen. (ControlLightLight)
		/// </summary>
		public Pen HighlightPen
		{
			get { return this.highlightPen; }
		}

		/// <summary>
		/// Return ControlDark.
		/// </summary>
		public Color DarkBackColor
		{
			get { return this.darkColor; }
		}

		/// <summary>
		/// Return ControlLightLight.
		/// </summary>
		public Color LightBackColor
		{
			get { return this.lightColor; }
		}	

		/// <summary>
		/// Return brush to paint control background.
		/// </summary>
		public Brush BackgroundBrush2
		{
			// These accessors expose the resources built by RefreshResources to subclasses, and
			// each returns null before the first refresh.
			get {return this.backgroundBrush; }
		}

		/// <summary>
		/// Return dark brush. (ControlDarkDark)
		/// </summary>
		public Brush DarkBrush2
		{
			get { return this.darkBrush; }
		}

		/// <summary>
		/// Return brush to paint tab area.
		/// </summary>
		public Brush TabAreaBrush2
		{
			get { return this.tabAreaBrush; }
		}		

		/// <summary>
		/// Dispose GDI+ resources and occupy them once again.
		/// </summary>
		public void RefreshResources()
		{
			// A null backgroundBrush means nothing has been created yet. Otherwise all ten objects
			// were created together by an earlier call, so they are disposed together before being
			// rebuilt.
			if (backgroundBrush != null)
			{
				backgroundBrush.Dispose();
				tabAreaBrush.Dispose();
				darkBrush.Dispose();
				foreBrush.Dispose();
				hotTrackBrush.Dispose();
				borderPen.Dispose();
				highlightPen.Dispose();
				captionTextBrush.Dispose();
				captionBrush.Dispose();
				buttonBrush.Dispose();
			}

			// A background image is tiled through a TextureBrush; without one, the plain BackColor
			// fills.
			if (owner.BackgroundImage == null)
			{
				backgroundBrush = new SolidBrush(owner.BackColor);
			}
			else
			{
				backgroundBrush = new TextureBrush(owner.BackgroundImage);
			}		

			// These tones come from BackColor, so a refresh is needed whenever it changes.
			// borderPen and highlightPen below are built from them.
			lightColor = ControlPaint.LightLight(owner.BackColor);
			darkColor = ControlPaint.Dark(owner.BackColor);

			// If the owner reports that TabAreaBackColor should be serialized, that color is used.
			// Otherwise the virtual DefaultTabAreaBackColor decides, and the 3D renderer lightens
			// it.
			if (owner.ShouldSerializeTabAreaBackColor())
				tabAreaBrush = new SolidBrush(owner.TabAreaBackColor);
			else
				tabAreaBrush = new SolidBrush(this.DefaultTabAreaBackColor);
			darkBrush = new SolidBrush(ControlPaint.DarkDark(owner.BackColor));

			foreBrush = new SolidBrush(owner.ForeColor);
			// Hot-track and caption brushes follow system colors, not the owner's colors. The
			// button fill is the lightest tint of ActiveCaption.
			hotTrackBrush = new SolidBrush(SystemColors.HotTrack);
			captionBrush = new SolidBrush(SystemColors.ActiveCaption);
			captionTextBrush = new SolidBrush(SystemColors.ActiveCaptionText);			
			buttonBrush = new SolidBrush(ControlPaint.LightLight(SystemColors.ActiveCaption));

			borderPen = new Pen(darkColor);
			highlightPen = new Pen(lightColor);
		}

		/// <summary>
		/// Gets default backcolor of tab area (back on page)
		/// </summary>
		protected virtual Color DefaultTabAreaBackColor
		{
			// Base default: the tab area simply takes the control's BackColor.
			get{ return this.owner.BackColor;}
		}

		/// <summary>
		/// The body is painted first, then the image and text on top. The image goes into
		/// HeaderRectangle and the text into ImageRectangle, and each step is skipped when its
		/// rectangle is empty.
		/// </summary>
		public void DrawTab(Graphics g, C1DockingTabPage tabPage, int tabIndex, int hotTrackIndex)
		{
			if (tabIndex == this.owner.SelectedIndex)
			{
				this.DrawSelectedTab(g, tabPage);
			}
			else
			{
				this.DrawUnselectedTab(g, tabPage, tabIndex, hotTrackIndex);
			}
			
			if (!tabPage.HeaderRectangle.IsEmpty)
			{
				this.DrawTabImage(g, tabPage, tabPage.HeaderRectangle, tabIndex, hotTrackIndex);
			}
			
			if (!tabPage.ImageRectangle.IsEmpty)
			{
				this.DrawTabText(g, tabPage, tabPage.ImageRectangle, tabIndex, hotTrackIndex);
			}
		}

		/// <summary>
		/// Paint tab image.
		/// </summary>
		/// <param name="g">The System.Drawing.Graphics object to paint to.</param>
		/// <param name="tabPage">The Tab tabPage to paint.</param>
		/// <param name="tabIndex">The index of paging tabPage</param>
		/// <param name="hotTrackIndex">The index of HOT tabPage</param>
		protected virtual void DrawTabImage(Graphics g, C1DockingTabPage tabPage, Rectangle rect, int tabIndex, int hotTrackIndex)
		{
			Rectangle imageRect = rect;
			// imageRect is a struct copy, so FitImageToRectangle can shrink it to the scaled,
			// centred area without touching the page's rectangle. A null result means there is no
			// image or the rectangle is empty.
			Image image = FitImageToRectangle(tabPage, ref imageRect);
			
			if ((image != null) && !imageRect.IsEmpty)
			{
				// The whole source image is stretched into the fitted rectangle.
				g.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Paint tab text.
		/// </summary>
		/// <param name="g">The System.Drawing.Graphics object to paint to.</param>
		/// <param name="tabPage">The Tab tabPage to paint.</param>
		/// <param name="tabIndex">The index of paging tabPage</param>
		/// <param name="hotTrackIndex">The index of HOT tabPage</param>
		protected virtual void DrawTabText(Graphics g, C1DockingTabPage tabPage, Rectangle rect, int tabIndex, int hotTrackIndex)
		{
			if (!rect.IsEmpty)
			{
				StringFormat format = this.owner.GetTextStringFormat();
				Font font = this.owner.Font;
				// Brush choice: unselected tabs start with darkBrush and the selected tab with
				// foreBrush. A page-specific selected fore color creates a temporary brush and
				// takes precedence over hot-tracking. Otherwise hotTrackBrush replaces the default
				// when HotTrack is on and this tab is the hot one.
				Brush brush = this.darkBrush;
				// Set only when this method created the brush, so the renderer's shared brushes
				// are never disposed here.
				bool disposeBrush = false;

				if (tabIndex == this.owner.SelectedIndex)
				{
					if (this.owner.SelectedTabBold)
					{
						// The bold font belongs to the owner; this method neither creates nor
						// disposes it.
						font = this.owner.BoldFont;
					}

					brush = this.foreBrush;
					if (!tabPage.TabForeColorSelected.Equals( this.owner.ForeColor ))
					{
						brush = new SolidBrush(tabPage.TabForeColorSelected);
						disposeBrush = true;
					}
					else if (tabIndex == hotTrackIndex && this.owner.HotTrack)
					{
						brush = this.hotTrackBrush;
					}
				}
				else
				{				
					if (tabIndex == hotTrackIndex && this.owner.HotTrack)
					{
						brush = this.hotTrackBrush;
					}
				}

				// Left-reading text is used for an explicit VerticalLeft, or for Auto with tabs on
				// the left, and it is drawn rotated 180 degrees about the rect centre. For
				// example, rect 10,20,16,80 gives centre 18,60 and textRect -8,-40,16,80, which
				// lands back on the same area after the transform.
				if ( this.owner.TextDirection == TabTextDirectionEnum.VerticalLeft ||
					 (this.owner.TextDirection == TabTextDirectionEnum.Auto &&
					 this.owner.Alignment == TabAlignment.Left))
				{
					int centerX	   = rect.X + rect.Width / 2;
					int centerY	   = rect.Y + rect.Height / 2;
					// BeginContainer saves the graphics state, so EndContainer restores the
					// transform and later drawing is not rotated.
					GraphicsContainer container = g.BeginContainer();
					g.TranslateTransform(centerX, centerY);
					g.RotateTransform(180);
					Rectangle textRect = new Rectangle(-rect.Width / 2, -rect.Height / 2, rect.Width, rect.Height);			  
					if (tabPage.Enabled)
					{
						g.DrawString(tabPage.Text, font, brush, textRect, format);
					}
					else
					{
						// Disabled pages ignore the chosen brush and use the system disabled-text
						// effect against the control's BackColor.
						ControlPaint.DrawStringDisabled(g, tabPage.Text, font, this.owner.BackColor, textRect, format);
					}
						
					// A focus rectangle appears only on the selected tab, and only while its page
					// has focus.
					if (tabIndex == this.owner.SelectedIndex && tabPage.Focused)
					{
						ControlPaint.DrawFocusRectangle(g, textRect);
					}
					g.EndContainer(container);
				}
				else
				{
					if (tabPage.Enabled)
					{
						g.DrawString(tabPage.Text, font, brush, rect, format);
					}
					else
					{
						ControlPaint.DrawStringDisabled(g, tabPage.Text, font, this.owner.BackColor, rect, format);
					}
					if (tabIndex == this.owner.SelectedIndex && tabPage.Focused)
					{
						ControlPaint.DrawFocusRectangle(g, rect);
					}
				}

				// Only the temporary brush for a custom selected color is released here.
				if (disposeBrush)
				{
					brush.Dispose();
				}
			}
		}

		/// <summary>
		/// Paint tabPage with specified index in TabControl.
		/// </summary>
		/// <param name="g">The System.Drawing.Graphics object to paint to.</param>
		/// <param name="tabPage">The Tab tabPage to paint.</param>
		/// <param name="tabIndex">The index of paging tabPage</param>
		public void DrawTabContent(Graphics g, C1DockingTabPage tabPage, int tabIndex, bool vertical)
		{
			// The background and border are drawn first, then the icon in HeaderRectangle and the
			// label in ImageRectangle, each skipped when empty. The vertical flag only changes the
			// string format in DrawTabLabel.
			this.DrawTabBackground(g, tabPage, tabIndex);

			if (!tabPage.HeaderRectangle.IsEmpty)
			{	
				this.DrawTabIcon(g, tabPage, tabPage.HeaderRectangle, tabIndex, vertical);			
			}
			
			if (!tabPage.ImageRectangle.IsEmpty)
			{
				this.DrawTabLabel(g, tabPage, tabPage.ImageRectangle, tabIndex, vertical);			
			}
		}

		/// <summary>
		/// Paint background of TabPage with specifed index in TabControl.
		/// </summary>
		/// <param name="g">The System.Drawing.Graphics object to paint to.</param>
		/// <param name="tabPage">The Tab tabPage to paint.</param>
		/// <param name="tabIndex">The index of paging tabPage</param>
		protected virtual void DrawTabBackground(Graphics g, C1DockingTabPage tabPage, int tabIndex)
		{
			// One pixel narrower and shorter than TabRectangle, because DrawRectangle outlines
			// Width+1 by Height+1 pixels. This keeps the border inside the tab.
			Rectangle rect = new Rectangle(tabPage.TabRectangle.X, tabPage.TabRectangle.Y, tabPage.TabRectangle.Width - 1, tabPage.TabRectangle.Height - 1);

			// A fill happens only when the page color differs from the control BackColor;
			// otherwise whatever is already painted stays visible. The temporary brush is disposed
			// in finally even if FillRectangle throws.
			if (tabPage == this.owner.SelectedTab)
			{
				if ( !tabPage.TabBackColorSelected.Equals( this.DockingTab.BackColor ) )
				{
					Brush brush = new SolidBrush( tabPage.TabBackColorSelected );
					try
					{
						g.FillRectangle(brush, rect);
					}
					finally
					{
						if (brush != null) brush.Dispose();
					}
				}
			}
			else
			{
				if ( !tabPage.TabBackColor.Equals( this.DockingTab.BackColor ) )
				{
					Brush brush = new SolidBrush( tabPage.TabBackColor );
					try
					{
						g.FillRectangle(brush, rect);
					}
					finally
					{
						if (brush != null) brush.Dispose();
					}
				}
			}
			
			// The border is drawn for selected and unselected tabs alike.
			g.DrawRectangle(this.borderPen, rect);
		}

		/// <summary>
		/// Paint tab image.
		/// </summary>
		/// <param name="g">The System.Drawing.Graphics object to paint to.</param>
		/// <param name="tabPage">The Tab tabPage to paint.</param>
		/// <param name="tabIndex">The index of paging tabPage</param>
		protected virtual void DrawTabIcon(Graphics g, C1DockingTabPage tabPage, Rectangle rect, int tabIndex, bool vertical)
		{				
			
			Rectangle imageRect = rect;
			// Uses the same fitting as DrawTabImage; the vertical flag plays no part for icons.
			Image image = this.FitImageToRectangle(tabPage, ref imageRect);
			
			if ( (image != null) && !imageRect.IsEmpty )
			{
				g.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
			}

		}

		/// <summary>
		/// Paint tab text.
		/// </summary>
		/// <param name="g">The System.Drawing.Graphics object to paint to.</param>
		/// <param name="tabPage">The Tab tabPage to paint.</param>
		/// <param name="tabIndex">The index of paging tabPage</param>
		protected virtual void DrawTabLabel(Graphics g, C1DockingTabPage tabPage, Rectangle rect, int tabIndex, bool vertical)
		{
			if (!rect.IsEmpty)
			{
				// Both static formats must be assigned before this is called.
				StringFormat format = vertical ? DockingTabRendererBase.VerticalStringFormat : DockingTabRendererBase.TabStringFormat;

				// The selected tab uses foreBrush and every other tab uses darkBrush. Unlike
				// DrawTabText, there is no hot-track, bold or disabled handling here.
				if (tabIndex == this.owner.SelectedIndex)
					g.DrawString(tabPage.Text, this.owner.Font, this.foreBrush, rect, format);
				else 
					g.DrawString(tabPage.Text, this.owner.Font, this.darkBrush, rect, format);
			}
		}

		/// <summary>
		/// Paint control border.
		/// </summary>
		public virtual void DrawBorder(Graphics g, Rectangle bounds)
		{
			// Fixed3D draws light left and top edges and black right and bottom edges, one pixel
			// each. FixedSingle draws black on all four sides, and None draws nothing.
			switch (this.owner.BorderStyle)
			{
				case BorderStyle.None:
					break;
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder(g, bounds, this.lightColor, 1, ButtonBorderStyle.Solid, this.lightColor, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
					break;
				case BorderStyle.FixedSingle:
					ControlPaint.DrawBorder(g, bounds, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
					break;
			}
		}

		/// <summary>
		/// Paint TabArea border.
		/// Also paints WorkArea and Background.
		/// </summary>
		public virtual void DrawTabArea(Graphics g, Rectangle bounds, Rectangle tabAreaRect)
		{
			// With a background image the tab area is left unfilled, so the pixels already painted
			// there remain.
			if (this.DockingTab.BackgroundImage == null)
			{
				g.FillRectangle(this.TabAreaBrush2, tabAreaRect);
			}
			
			if (DockingTab.TabAreaBorder)
				this.DrawTabAreaBorder(g, tabAreaRect);

			// The single separating line below is drawn only when the control has no border.
			if (this.owner.BorderStyle != BorderStyle.None)
			{
				return;
			}
			
			// Left and Top edges get the light pen, while Right and Bottom get the dark pen at
			// Right-1 or Bottom-1. Right and Bottom are one past the last pixel, so the -1 keeps
			// the line inside bounds.
			switch (this.owner.Alignment)
			{
				case TabAlignment.Left :
					g.DrawLine(this.highlightPen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);
					break;
				case TabAlignment.Right :
					g.DrawLine(this.borderPen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom);
					break;
				case TabAlignment.Top :
					g.DrawLine(this.highlightPen, bounds.Left, bounds.Top, bounds.Right, bounds.Top);
					break;
				case TabAlignment.Bottom :
					g.DrawLine(this.borderPen, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
					break;
			}
		}
		
		/// <summary>
		/// Paint two little scroll buttons.
		/// </summary>
		public virtual void DrawScrollArrows(Graphics g, Rectangle backRect, Rectangle forwardRect, bool backActive, bool forwardActive)
		{
			// Active buttons get the light button fill and an outline in a dark tone of
			// ActiveCaption.
			if (backActive)
			{
				g.FillRectangle(this.buttonBrush, backRect);
				ControlPaint.DrawBorder(g, backRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}

			if (forwardActive)
			{
				g.FillRectangle(this.buttonBrush, forwardRect);
				ControlPaint.DrawBorder(g, forwardRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}
			
			Point[] backArrow;
			Point[] forwardArrow;
			// Vertical strips use up and down arrows in a 9x5 box centred in each button, and
			// horizontal strips use left and right arrows in a 5x9 box. For example, a 15x15
			// button at 0,0 gives a 9x5 box at 3,5.
			if (!this.owner.IsHorizontalTabs)
			{
				Rectangle backArrowRect = new Rectangle(backRect.Left + (backRect.Width - 9) / 2, backRect.Top + (backRect.Height - 5) / 2, 9, 5);
				Rectangle forwardArrowRect = new Rectangle(forwardRect.Left + (forwardRect.Width - 9) / 2, forwardRect.Top + (forwardRect.Height - 5) / 2, 9, 5);
				backArrow = this.CreateUpArrowPoints(backArrowRect);
				forwardArrow = this.CreateDownArrowPoints(forwardArrowRect);

				// An arrow is filled dark when scrolling that way is possible and only outlined
				// when it is not.
				if (this.owner.CanScrollBack())
				{
					g.FillPolygon(this.darkBrush, this.CreateUpArrowPoints(backArrowRect));
				}
				else
				{
					g.DrawPolygon(this.borderPen, this.CreateUpArrowPoints(backArrowRect));
				}

				if (this.owner.CanScrollForward())
				{
					g.FillPolygon(this.darkBrush, this.CreateDownArrowPoints(forwardArrowRect));
				}
				else
				{
					g.DrawPolygon(this.borderPen, this.CreateDownArrowPoints(forwardArrowRect));
				}
			}
			else
			{
				Rectangle backArrowRect = new Rectangle(backRect.Left + (backRect.Width - 5) / 2, backRect.Top + (backRect.Height - 9) / 2, 5, 9);
				Rectangle forwardArrowRect = new Rectangle(forwardRect.Left + (forwardRect.Width - 5) / 2, forwardRect.Top + (forwardRect.Height - 9) / 2, 5, 9);
				backArrow = this.CreateLeftArrowPoints(backArrowRect);
				forwardArrow = this.CreateRightArrowPoints(forwardArrowRect);

				if (this.owner.CanScrollBack())
				{
					g.FillPolygon(this.darkBrush, this.CreateLeftArrowPoints(backArrowRect));
				}
				else
				{
					g.DrawPolygon(this.borderPen, this.CreateLeftArrowPoints(backArrowRect));
				}

				if (this.owner.CanScrollForward())
				{
					g.FillPolygon(this.darkBrush, this.CreateRightArrowPoints(forwardArrowRect));
				}
				else
				{
					g.DrawPolygon(this.borderPen, this.CreateRightArrowPoints(forwardArrowRect));
				}
			}
			
			// The stored arrow polygons are then outlined with the border pen and filled under the
			// same CanScrollBack and CanScrollForward tests.
			g.DrawPolygon(this.borderPen, backArrow);
			if (this.owner.CanScrollBack())
			{
				g.FillPolygon(this.darkBrush, backArrow);
			}
			g.DrawPolygon(this.borderPen, forwardArrow);
			if (this.owner.CanScrollForward())
			{
				g.FillPolygon(this.darkBrush, forwardArrow);
			}
		}

		/// <summary>
		/// Paint previous button.
		/// </summary>
		public virtual void DrawPrevButton(Graphics g, Rectangle r, bool active)
		{
			if (active)
			{
				g.FillRectangle(this.buttonBrush, r);
				ControlPaint.DrawBorder(g, r, 
					ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);				
			}

			// This centres the image, but Math.Max pins it to the rect's left or top when the
			// image is larger than the button. For example, a 20px image in a 16px button at X=4
			// gives 4+(-2)=2, which is raised to 4.
			int l = Math.Max(r.X + (r.Width - PrevButtonImage.Width) / 2, r.X);
			int t = Math.Max(r.Y + (r.Height - PrevButtonImage.Height) / 2, r.Y);

			g.DrawImage(PrevButtonImage, l, t);
		}

		/// <summary>
		/// Paint close button of tabPage.
		/// </summary>
		public virtual void DrawPrevButtonForPage(Graphics g, C1DockingTabPage tabPage, bool active, bool hotTrack)
		{
			// Drawn in the page's CloseRectangle. The highlight appears when the button is active
			// or hot-tracked, and the glyph is recoloured while the page contains focus.
			if (active || hotTrack)
			{
				g.FillRectangle(this.buttonBrush, tabPage.CloseRectangle);
				ControlPaint.DrawBorder(g, tabPage.CloseRectangle, 
					ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);				
			}

			this.DrawImageCentered(g, PrevButtonImage, tabPage.CloseRectangle, tabPage.ContainsFocus);
		}

		public virtual void DrawNextButton(Graphics g, Rectangle rect, bool active)
		{
			if (active)
			{
				g.FillRectangle(this.buttonBrush, rect);
				ControlPaint.DrawBorder(g, rect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}
			// Same centring and clamping as DrawPrevButton, applied to NextButtonImage.
			int left = Math.Max(rect.X + (rect.Width - DockingTabRendererBase.NextButtonImage.Width) / 2, rect.X);
			int top = Math.Max(rect.Y + (rect.Height - DockingTabRendererBase.NextButtonImage.Height) / 2, rect.Y); 
			g.DrawImage(DockingTabRendererBase.NextButtonImage, left, top);
		}
		public virtual void DrawNextButtonForPage(Graphics g, C1DockingTabPage tabPage, bool active, bool hotTrack)
		{
			if (active || hotTrack)
			{
				// The page's ListRectangle is the button area for this glyph.
				g.FillRectangle(this.buttonBrush, tabPage.ListRectangle);
				ControlPaint.DrawBorder(g, tabPage.ListRectangle, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}
			this.DrawImageCentered(g, DockingTabRendererBase.NextButtonImage, tabPage.ListRectangle, tabPage.ContainsFocus);
		}
		
		/// <summary>
		/// Paint pin button of tabPage.
		/// </summary>
		public virtual void DrawPinButton(Graphics g, C1DockingTabPage tabPage, bool active, bool hotTrack, bool maximum)
		{
			if (active || hotTrack)
			{
				g.FillRectangle(this.buttonBrush, tabPage.PinRectangle);
				ControlPaint.DrawBorder(g, tabPage.PinRectangle,
					ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
			}

			// maximum selects PinImage; otherwise UnpinImage is drawn in the same PinRectangle.
			if (maximum)
			{
				this.DrawImageCentered(g, PinImage, tabPage.PinRectangle, tabPage.ContainsFocus);	
			}
			else
			{
				this.DrawImageCentered(g, UnpinImage, tabPage.PinRectangle, tabPage.ContainsFocus);
			}
		}

		/// <summary>
		/// Paint caption area of tab page.
		/// </summary>
		public void DrawTabHeader(Graphics g, C1DockingTabPage tabPage)
		{
			// The background has to come first, because the caption text is drawn over the filled
			// bar.
			this.DrawTabHeaderBackground(g, tabPage);
			this.DrawTabCaption(g, tabPage);
		}

		/// <summary>
		/// Paint titlebar background.
		/// </summary>
		protected virtual void DrawTabHeaderBackground(Graphics g, C1DockingTabPage tabPage)
		{
			// A focused page gets a filled ActiveCaption bar. An unfocused page gets only an
			// outline in a dark tone of its own BackColor, and the inside is left unpainted.
			if (tabPage.ContainsFocus)
			{
				g.FillRectangle(captionBrush, tabPage.CaptionRectangle);
			}
			else
			{
				ControlPaint.DrawBorder(g, tabPage.CaptionRectangle,
					ControlPaint.Dark(tabPage.BackColor), ButtonBorderStyle.Solid);		
			}
		}

		/// <summary>
		/// Paint titlebar text.
		/// </summary>
		protected virtual void DrawTabCaption(Graphics g, C1DockingTabPage tabPage)
		{
			Rectangle rect = tabPage.TextRectangle;

			// The text brush matches the background choice: ActiveCaptionText on the filled bar,
			// the owner's fore color otherwise.
			if (tabPage.ContainsFocus)
			{
				g.DrawString(tabPage.CaptionText, tabPage.Font, this.captionTextBrush, rect, CaptionStringFormat);
			}
			else
			{
				g.DrawString(tabPage.CaptionText, tabPage.Font, this.foreBrush, rect, CaptionStringFormat);
			}
		}


		/// <summary>
		/// Draw image.
		/// </summary>
		protected void DrawImageCentered(Graphics g, Image image, Rectangle rect, bool highlight)
		{
			// Same centring and clamping as DrawPrevButton, so an oversized image starts at the
			// rect's corner.
			int left = Math.Max(rect.X + (rect.Width - image.Width) / 2, rect.X);
			int top = Math.Max(rect.Y + (rect.Height - image.Height) / 2, rect.Y);

			// When highlighted, a one-entry remap table turns black pixels into ActiveCaptionText,
			// and the image is drawn at its natural size. The using block disposes the
			// ImageAttributes.
			if (highlight)
			{
				using (ImageAttributes attributes = new ImageAttributes())
				{
					ColorMap[] colorMap;
					colorMap = new ColorMap[1];
					colorMap[0] = new ColorMap();
					colorMap[0].OldColor = Color.Black;
					colorMap[0].NewColor = SystemColors.ActiveCaptionText;
					attributes.SetRemapTable(colorMap);

					g.DrawImage(image, new Rectangle(left, top, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
				}
			}
			else
			{
				g.DrawImage(image, left, top);
			}
		}

		protected Image FitImageToRectangle(C1DockingTabPage tabPage, ref Rectangle rect)
		{
			// Returns null for an empty rectangle or a page without an image; in the other cases
			// rect is changed in place for the caller.
			if (rect == Rectangle.Empty)
			{
				return null;
			}

			Image image = tabPage.Image;

			if (image == null)
			{
				return null;
			}

			// Make transparent tab image
			Color transparentColor = Color.Empty;

			// The transparent color is the ImageList's TransparentColor when a list exists. A
			// Bitmap with ImageIndex below zero uses its bottom-left pixel instead.
			if (this.owner.ImageList != null)
			{
				transparentColor = this.owner.ImageList.TransparentColor;
			}

			if ((image is Bitmap) && (tabPage.ImageIndex < 0))
			{
				transparentColor = ((Bitmap)image).GetPixel(0, image.Height - 1);
			}

			// MakeTransparent alters the page's own bitmap, so the change carries over to later
			// paints. Icons, Color.Empty and Color.FromArgb(0) are skipped.
			if (image != null && image is Bitmap && !image.RawFormat.Equals(ImageFormat.Icon) && transparentColor != Color.Empty && transparentColor != Color.FromArgb(0))
			{
				((Bitmap)image).MakeTransparent(transparentColor);
			}

			// Correct rectangle for scaling
			double scale;
			// Scale is the smaller ratio so the image fits both ways, and upscaling is cut down to
			// a whole factor. A 16x16 image in 40x36 has ratios 2.5 and 2.25, so 2 gives 32x32
			// offset by (4,2). A 32x32 image in 16x20 scales by 0.5 to 16x16 offset (0,2).
			scale = Math.Min(rect.Width * 1.0 / image.Width, rect.Height * 1.0 / image.Height);
			if (scale > 1)
			{
				scale = (int)scale;
			}

			int width = (int)Math.Min(rect.Width, scale * image.Width);
			int height = (int)Math.Min(rect.Height, scale * image.Height);

			rect.Offset((rect.Width - width) / 2, (rect.Height - height) / 2);
			rect.Width = width;
			rect.Height = height;

			return image;
		}

		/// <summary>
		/// Outlines three sides of the tab area with the dark pen. Left alignment omits the right
		/// edge, Right omits the left, Top omits the bottom and Bottom omits the top. Right-1 and
		/// Bottom-1 keep the lines inside rect.
		/// </summary>
		protected virtual void DrawTabAreaBorder(Graphics g, Rectangle rect)
		{
			switch (this.owner.Alignment)
			{
				case TabAlignment.Left :
					g.DrawLine(this.borderPen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
					g.DrawLine(this.borderPen, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);
					g.DrawLine(this.borderPen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					break;
				case TabAlignment.Right :
					g.DrawLine(this.borderPen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
					g.DrawLine(this.borderPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					g.DrawLine(this.borderPen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					break;
				case TabAlignment.Top :
					g.DrawLine(this.borderPen, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);
					g.DrawLine(this.borderPen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
					g.DrawLine(this.borderPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					break;
				case TabAlignment.Bottom :
					g.DrawLine(this.borderPen, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);					
					g.DrawLine(this.borderPen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					g.DrawLine(this.borderPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					break;
			}
		}

		
		/// <summary>
		/// Scroll-button triangles. The fixed offset of 4 is the middle of the 9-pixel side of the
		/// boxes built in DrawScrollArrows, so the tip sits centred only for that size. Left puts
		/// the tip on the left edge and the base along the right edge.
		/// </summary>
		protected Point[] CreateLeftArrowPoints(Rectangle rect)
		{
			Point[] rt = new Point[3];
			rt[0].X = rect.Left;
			rt[0].Y = rect.Top + 4;
			rt[1].X = rect.Right - 1;
			rt[1].Y = rect.Top;
			rt[2].X = rect.Right - 1;
			rt[2].Y = rect.Bottom - 1;
			return rt;
		}

		/// <summary>
		/// Mirror of the left arrow: the tip is on the right edge and the base runs down the left
		/// edge.
		/// </summary>
		protected Point[] CreateRightArrowPoints(Rectangle rect)
		{
			Point[] rt = new Point[3];
			rt[0].X = rect.Right - 1;
			rt[0].Y = rect.Top + 4;
			rt[1].X = rect.Left;
			rt[1].Y = rect.Top;
			rt[2].X = rect.Left;
			rt[2].Y = rect.Bottom - 1;
			return rt;
		}

		/// <summary>
		/// The tip is at the top centre of a 9-wide box and the base runs along the bottom edge.
		/// </summary>
		protected Point[] CreateUpArrowPoints(Rectangle rect)
		{
			Point[] rt = new Point[3];
			rt[0].X = rect.Left + 4;
			rt[0].Y = rect.Top;
			rt[1].X = rect.Left;
			rt[1].Y = rect.Bottom - 1;
			rt[2].X = rect.Right - 1;
			rt[2].Y = rect.Bottom - 1;
			return rt;
		}

		/// <summary>
		/// The tip is at the bottom centre and the base runs along the top edge.
		/// </summary>
		protected Point[] CreateDownArrowPoints(Rectangle rect)
		{
			Point[] rt = new Point[3];
			rt[0].X = rect.Left + 4;
			rt[0].Y = rect.Bottom - 1;
			rt[1].X = rect.Left;
			rt[1].Y = rect.Top;
			rt[2].X = rect.Right - 1;
			rt[2].Y = rect.Top;
			return rt;
		}
		


	}

	/// <summary>
	/// Renders 3D TabControl look-and-feel.
	/// </summary>
	/// <exclude/>
	internal class DefaultDockingTabRenderer : DockingTabRendererBase
	{
		#region .ctor


		/// <summary>
		/// Create new renderer.
		/// </summary>
		/// <param name="owner"></param>
		public DefaultDockingTabRenderer(C1DockingTab owner) : base(owner)
		{}
		#endregion
	
		#region overriden

		/// <summary>
		/// 3D look: unless TabAreaBackColor is set, the tab area is a lighter tint of BackColor.
		/// </summary>
		protected override Color DefaultTabAreaBackColor
		{
			get{return ControlPaint.Light(this.DockingTab.BackColor);}
		}

		/// <summary>
		/// The selected tab grows one pixel on the side facing the pages. Top and Left simply add
		/// to Height or Width, while Bottom and Right also move back one so the growth is upward or
		/// leftward.
		/// </summary>
		protected override void DrawSelectedTab(Graphics g, C1DockingTabPage tabPage)
		{	
			Rectangle rect = tabPage.TabRectangle;
			switch ( this.DockingTab.Alignment )
			{
				case TabAlignment.Top:
					rect.Height += 1;
					break;
				case TabAlignment.Left:
					rect.Width += 1;
					break;
				case TabAlignment.Bottom:
					rect.Height += 1;
					rect.Y -= 1;
					break;
				case TabAlignment.Right:
					rect.Width += 1;
					rect.X -= 1;
					break;
			}

			// A custom selected color fills through a temporary brush. Otherwise the control
			// background brush fills, unless a background image exists, in which case nothing is
			// filled.
			if ( !tabPage.TabBackColorSelected.Equals( this.DockingTab.BackColor ) )
			{
				Brush brush = new SolidBrush( tabPage.TabBackColorSelected );
				try
				{
					g.FillRectangle(brush, rect);
				}
				finally
				{
					if (brush != null) brush.Dispose();
				}
			}
			else if (this.DockingTab.BackgroundImage == null)
			{
				g.FillRectangle(this.BackgroundBrush2, rect);
			}

			Point	topLeft = new Point(rect.Left, rect.Top),
						bottomLeft = new Point(rect.Left, rect.Bottom - 1),
						topRight = new Point(rect.Right - 1, rect.Top),
						bottomRight = new Point(rect.Right - 1, rect.Bottom - 1);

			// Light edges use the highlight pen, or black with a FixedSingle border, and shadow
			// edges are always black. The side toward the pages is never drawn, so the tab stays
			// open into the page area.
			Pen pen = this.HighlightPen;
			if (DockingTab.BorderStyle == BorderStyle.FixedSingle)
				pen = Pens.Black;

			switch (DockingTab.Alignment)
			{
				case TabAlignment.Top :
					g.DrawLine(pen, bottomLeft, topLeft);
					g.DrawLine(pen, topLeft, topRight);
					g.DrawLine(Pens.Black, topRight, bottomRight);
					break;
				case TabAlignment.Left :
					g.DrawLine(pen, bottomLeft, topLeft);
					g.DrawLine(pen, topLeft, topRight);
					g.DrawLine(Pens.Black, bottomLeft, bottomRight);
					break;
				case TabAlignment.Bottom :
					g.DrawLine(pen, topLeft, bottomLeft);
					g.DrawLine(Pens.Black, bottomLeft, bottomRight);					
					g.DrawLine(Pens.Black, topRight, bottomRight);
					break;
				case TabAlignment.Right :
					g.DrawLine(pen, topLeft, topRight);					
					g.DrawLine(Pens.Black, bottomLeft, bottomRight);
					g.DrawLine(Pens.Black, topRight, bottomRight);
					break;
			}
		}

		/// <summary>
		/// Paint TabPage with specifed index in TabControl.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="tabPage"></param>
		/// <param name="tabIndex"></param>
		protected override void DrawUnselectedTab(Graphics g, C1DockingTabPage tabPage, int tabIndex, int hotTrackIndex)
		{
			// Unselected tabs are filled only when their color differs from the control BackColor.
			Rectangle rect = tabPage.TabRectangle;

			if ( !tabPage.TabBackColor.Equals( this.DockingTab.BackColor ) )
			{
				Brush brush = new SolidBrush( tabPage.TabBackColor );
				try
				{
					g.FillRectangle(brush, rect);
				}
				finally
				{
					if (brush != null) brush.Dispose();
				}
			}

			// A separator goes on the trailing edge, inset two pixels at each end: right for
			// horizontal strips, bottom for vertical ones. It is skipped for the tab at
			// SelectedIndex-1, but still drawn there when its TabOrder differs from the selected
			// tab's.
			if (tabIndex != this.DockingTab.SelectedIndex - 1 ||
				(this.DockingTab.SelectedTab != null && tabPage.TabOrder != this.DockingTab.SelectedTab.TabOrder))
			{
				switch ( this.DockingTab.Alignment )
				{
					case TabAlignment.Top :
					case TabAlignment.Bottom :
						g.DrawLine(this.BorderPen, rect.Right - 1, rect.Top + 2, 
							rect.Right - 1, rect.Bottom - 2);
						break;
					case TabAlignment.Left :
					case TabAlignment.Right :
						g.DrawLine(this.BorderPen, rect.Left + 2, rect.Bottom - 1, 
							rect.Right - 2, rect.Bottom - 1);
						break;
				}
			}
		}
		#endregion

	}
}
