/*
 * TopicBarRendererBase declares the six per-item paint operations that every look must implement.
 * It also supplies shared default painting for the bar background and for page and link images.
 * WindowsXpRenderer paints active items through a ThemeRenderer for the explorer-bar theme class,
 * passing part and state numbers chosen from the resizable, expanded and hot flags. For inactive
 * items it falls back to fills and outlines in the passed system color and to the BarPainter
 * glyphs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using CLASSES = C1.Util.Win.CLASSES;

namespace C1.Win.CalviNix
{
	#region class TopicBarRendererBase
	/// <summary>
	/// Defines an abstract look and feel of the topic bar.
	/// </summary>
	internal abstract class TopicBarRendererBase: RendererFactory
	{
		/// <summary>
		/// Every derived look implements these; the sysColor arguments are what the implementations
		/// use for inactive or non-themed painting.
		/// </summary>
		public abstract void FillItemBackground(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool hot, bool down, bool active, Color sysColor);
		public abstract void FillItemSurface(C1TopicBar tb, Graphics g, Rectangle rect, Rectangle divRect, bool resizable, bool active, Color sysColor);
		public abstract void DrawItemBorder(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool active, Color sysColor);
		public abstract void DrawItemGlyph(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool expanded, bool hot, bool active, Color sysColorControl);
		public abstract void DrawItemText(C1TopicBar tb, Graphics g, Rectangle rect, string text, Font font, Color color, StringFormat sf, bool mouseOver, bool mouseDown);
		public abstract void DrawItemLabel(C1TopicBar tb, Graphics g, Rectangle rect, string text, Font font, Color color, StringFormat sf, bool mouseOver, bool mouseDown);

		internal TopicBarRendererBase()
		{
		}

		#region painting
		#region background drawing
		/// <summary>
		/// Default background: returns false with no painting when BackgroundImage is set. When
		/// BackColor equals both the renderer's ColorControl and Control.DefaultBackColor, it fills
		/// with a brush for SystemColors.AppWorkspace; otherwise it fills with BackColor.
		/// </summary>
		public virtual bool DrawBackground(C1TopicBar tb, Graphics g, Rectangle rect)
		{
			if(tb.BackgroundImage != null)
				return false;

			LookAndFeelBase tbc = this.ResolveRenderer(tb);

			Brush br;
			if(tb.BackColor.Equals(tbc.ColorControl) && tb.BackColor.Equals(Control.DefaultBackColor))
			{
				br = tbc.GetBackgroundBrush(SystemColors.AppWorkspace);
			}
			else
			{
				br = tbc.GetBackgroundBrush(tb.BackColor);
			}
			g.FillRectangle(br, rect);
			return true;
		}

		public virtual void DrawPageImage(Graphics g, C1TopicPage tp, Rectangle rect)
		{
			if(tp.Image == null)
				return;

			// The transparent color is taken from the owning topic bar's ImageList, so that bar
			// and its ImageList are reached on every call with an image.
			Color clrTransp = tp.TopicBar.ImageList.TransparentColor;
			// irm starts as a copy of rect and is passed by ref so FitImageToRect can adjust it;
			// nothing is drawn if the fitted image is null or irm comes back empty.
			Rectangle irm = rect;
			Image img = RendererFactory.FitImageToRect(tp.Image, clrTransp, ref irm);
			if(img != null && !irm.IsEmpty)
				g.DrawImage(img, irm, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
		}

		public virtual void DrawLinkImage(Graphics g, C1TopicLink tl, Rectangle rect)
		{
			if(tl.Image == null)
				return;

			// Links take their transparent color from the page's ImageList rather than the bar's.
			Color clrTransp = tl.TopicPage.ImageList.TransparentColor;
			Rectangle irm = rect;
			Image img = RendererFactory.FitImageToRect(tl.Image, clrTransp, ref irm);
			if(img != null && !irm.IsEmpty)
			{
				// Enabled links draw the fitted image into irm; disabled links go through
				// BarPainter.DrawImageDisabled instead.
				if(tl.Enabled)
					g.DrawImage(img, irm, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
				else
				{
					BarPainter.DrawImageDisabled(g, rect, img);
				}
			}
		}
		#endregion
		#endregion
	}

	#endregion class TopicBarRendererBase

	#region class WindowsXpRenderer
	/// <summary>
	/// Defines an look and feel of the topic bar.
	/// </summary>
	internal class WindowsXpRenderer: TopicBarRendererBase
	{
		#region members
		/// <summary>
		/// Every themed paint call in this class goes through this one ThemeRenderer with
		/// _themeClass.
		/// </summary>
		private ThemeRenderer _XPVisualStyles = new ThemeRenderer();
		private CLASSES _themeClass = CLASSES.EXPLORERBAR;
		#endregion
        
		#region constructor/destructor
		public WindowsXpRenderer()
		{
		}

		public override void Initialize()
		{
			((IDisposable)_XPVisualStyles).Dispose();
		}
		#endregion

		#region painting
		public override LookAndFeelEnum GetLookAndFeel
		{
			get
			{
				return LookAndFeelEnum.WindowsXP;
			}
		}

		public override bool UsesOwnDrawing()
		{
			return true;
		}

		public bool ClearRenderers
		{
			get
			{
				// Reports whether visual styles are currently enabled, as answered by
				// ThemeRenderer.IsThemeEnabled.
				return ThemeRenderer.IsThemeEnabled();
			}
		}

		public override void FillItemSurface(C1TopicBar tb, Graphics g, Rectangle rect, Rectangle divRect, bool resizable, bool active, Color sysColor)
		{
			if(active)
			{
				// Resizable and non-resizable items pass different part numbers to
				// PaintBackgroundRegions, along with divRect; DrawItemBorder uses the same pair.
				int n = resizable ? 9 : 5;
				_XPVisualStyles.PaintBackgroundRegions(g, rect, divRect, n, 0, _themeClass);
			}
			else
			{
				using(Brush br = new SolidBrush(sysColor))
				{
					g.FillRectangle(br, rect);
				}
			}
		}

		public override void DrawItemBorder(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool active, Color sysColor)
		{
			if(active)
			{
				int n = resizable ? 9 : 5;
				_XPVisualStyles.PaintEdge(g, rect, n, 0, 0, 13, _themeClass);
			}
			else
			{
				// The inactive outline is drawn on the full rect, without the one-pixel shrink
				// used in ClassicRenderer2.
				using(Pen p = new Pen(sysColor))
				{
					g.DrawRectangle(p, rect);
				}
			}
		}

		public override bool DrawBackground(C1TopicBar tb, Graphics g, Rectangle rect)
		{
			if(tb.BackgroundImage != null)
				return false;

			LookAndFeelBase tbc = this.ResolveRenderer(tb);

			// Uses the same default-color test as the base class, but paints the themed background
			// instead of AppWorkspace.
			if(tb.BackColor.Equals(tbc.ColorControl) && tb.BackColor.Equals(Control.DefaultBackColor))
			{
				_XPVisualStyles.PaintBackground(g, rect, 0, 0, _themeClass);
			}
			else
			{
				Brush br = tbc.GetBackgroundBrush(tb.BackColor);
				g.FillRectangle(br, rect);
			}
			return true;
		}

		public override void FillItemBackground(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool hot, bool down, bool active, Color sysColor)
		{
			if(active)
			{
				int n = resizable ? 12 : 8;
				_XPVisualStyles.PaintBackground(g, rect, n, 0, _themeClass);
			}
			else
			{
				using(Brush br = new SolidBrush(sysColor))
				{
					g.FillRectangle(br, rect);
				}
			}
		}

		public override void DrawItemGlyph(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool expanded, bool hot, bool active, Color sysColorControl)
		{
			if(active)
			{
				// The part number comes from resizable and expanded, giving four cases, and the
				// state comes from hot. Example: a resizable, collapsed, hot item gives n=10 and
				// nState=2.
				int n;
				if(resizable)
					n = expanded ? 11 : 10;
				else
					n = expanded ? 7 : 6;
				int nState = hot ? 2 : 1;
				// The themed glyph is a square at the right edge, sized by the rect's height: rect
				// (0,0,200,25) gives ir (175,0,25,25). Inactive glyphs are instead drawn into the
				// whole rect.
				Rectangle ir = new Rectangle(rect.Right - rect.Height, rect.Top, rect.Height, rect.Height);
				_XPVisualStyles.PaintBackground(g, ir, n, nState, _themeClass);
			}
			else if(expanded)
				BarPainter.GetGlyphs().DrawDown(g, sysColorControl, rect);
			else
				BarPainter.GetGlyphs().DrawUp(g, sysColorControl, rect);
		}

		public override void DrawItemText(C1TopicBar tb, Graphics g, Rectangle rect, string text, Font font, Color color, StringFormat sf, bool mouseOver, bool mouseDown)
		{
			using(Brush br = new SolidBrush(color))
			{
				g.DrawString(text, font, br, rect, sf);
			}
		}

		public override void DrawItemLabel(C1TopicBar tb, Graphics g, Rectangle rect, string text, Font font, Color color, StringFormat sf, bool mouseOver, bool mouseDown)
		{
			using(Brush br = new SolidBrush(color))
			{
				g.DrawString(text, font, br, rect, sf);
			}
		}

		public Color GetThemeColor(bool active, int index)
		{
			return _XPVisualStyles.GetColor(8, 1, 3803, _themeClass);
		}
		#endregion
	}
	#endregion WindowsXpRenderer
}
