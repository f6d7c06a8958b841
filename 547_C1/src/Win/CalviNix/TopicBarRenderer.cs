using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using C1.Util.Win;
using C1.Win.C1Themes.Shared;
using C1.Win.CalviNix.Localization;
using System.Runtime.InteropServices;
using System.Reflection;

namespace C1.Win.CalviNix
{
	#region ** ThemedGlyph
	/// <summary>
	/// Represents a themed glyph used in TopicBar Indicator
	/// </summary>
	internal class ThemedGlyph : IDisposable
	{
		/// <summary>
		/// The image is cloned so the glyph owns its copy and Dispose never touches the caller's
		/// image. A null image throws here.
		/// </summary>
		public ThemedGlyph(Image img)
		{
			_glyph = (Image)img.Clone();
		}

		Image _glyph;
		Color _color = Color.Black;
		/// <summary>
		/// Recolored bitmaps are cached by exact Color, with one bitmap per distinct color. All of
		/// them are disposed together with the glyph.
		/// </summary>
		Dictionary<Color, Image> _glyphCollection = new Dictionary<Color, Image>();


		#region IDisposable Members

		/// <summary>
		/// Disposes every cached bitmap and then the base image. Draw after Dispose would use
		/// disposed images.
		/// </summary>
		public void Dispose()
		{
			foreach (var kv in _glyphCollection)
				kv.Value.Dispose();
			if (_glyph != null)
				_glyph.Dispose();
		}

		#endregion

		public void Draw(Graphics g, Color c, Rectangle r)
		{
			if (_glyph != null)
			{
				// The first draw in a given color builds and caches its bitmap; later draws in
				// that color reuse it.
				if (!_glyphCollection.ContainsKey(c))
					AddGlyph(c);
				// The whole glyph is the source. The destination comes from CenterRect, which
				// scales down to fit but never scales up.
				g.DrawImage(_glyphCollection[c], CenterRect(r), 0, 0, this.Width, this.Height, GraphicsUnit.Pixel);
			}
		}

		public int Width { get { return _glyph.Width; } }
		public int Height { get { return _glyph.Height; } }
		public Size Size { get { return _glyph.Size; } }

		void AddGlyph(Color c)
		{
			// prepare scan
			int[] scan = PrepareScan(_glyph, Width, Height);

			// generate shadow
			int colored = c.ToArgb() & 0x00FFFFFF;
			// Alpha is cleared from the color so that each pixel's alpha comes from the scan. For
			// example, opaque red 0xFFFF0000 becomes 0x00FF0000.
			Image glyphImage = GenerateColoredGlyph(scan, colored, this.Size);

			// save colored glyph into the collection
			_glyphCollection.Add(c, glyphImage);
		}

		/// <summary>
		/// Fits the glyph inside r, keeping its aspect ratio, shrinking only, and centering it. For
		/// example, r is 10x20 and the glyph is 16x16: ratio = min(0.625, 1.25) = 0.625, size
		/// becomes 10x10, and the offset is (0,5).
		/// </summary>
		Rectangle CenterRect(Rectangle r)
		{
			double ratio = Math.Min((double)r.Width / (double)this.Width, (double)r.Height / (double)this.Height);
			if (ratio > 1)
				ratio = 1.0;
			int x = (int)Math.Min(r.Width, ratio * this.Width);
			int y = (int)Math.Min(r.Height, ratio * this.Height);

			r.Offset((r.Width - x) / 2, (r.Height - y) / 2);
			r.Width = x;
			r.Height = y;

			return r;
		}

		/// <summary>
		/// Returns one ARGB int per pixel in row order, w*h entries. Drawing into a 32bpp bitmap
		/// first makes the stride exactly w*4, so a single Marshal.Copy of cnt ints covers all
		/// pixels.
		/// </summary>
		private static int[] PrepareScan(Image srcImage, int w, int h)
		{
			// convert glyph to 32-bit
			int cnt = w * h;
			int[] scan = new int[cnt];
			Bitmap bmpBack = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			using (Graphics gx = Graphics.FromImage(bmpBack))
				gx.DrawImage(srcImage, 0, 0, w, h);
			var data = bmpBack.LockBits(new Rectangle(0, 0, w, h),
				System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Marshal.Copy(data.Scan0, scan, 0, cnt);
			bmpBack.UnlockBits(data);
			// In the loop below, all-zero pixels stay zero. For the others, ~p << 8 moves the
			// inverted red byte into alpha, so dark pixels become opaque and light ones
			// transparent; the source alpha is ignored. For example, opaque black 0xFF000000
			// becomes 0xFFFFFF00 (alpha 255), and opaque white 0xFFFFFFFF becomes 0 (alpha 0).
			bmpBack.Dispose();

			// invert alpha
			for (int i = 0; i < cnt; i++)
				scan[i] = scan[i] == 0 ? scan[i] : ~scan[i] << 8;

			// done
			return scan;
		}

		/// <summary>
		/// Overwrites the RGB bytes of every entry in scan in place and keeps alpha. For example,
		/// 0xFFxxxxxx with c 0x00FF0000 gives 0xFFFF0000. The array is mutated, so each call needs
		/// its own scan; AddGlyph prepares a fresh one.
		/// </summary>
		private static Image GenerateColoredGlyph(int[] scan, int c, Size sz)
		{
			int cnt = sz.Width * sz.Height;

			// clear out old color and write new color into the pixels
			for (int i = 0; i < cnt; i++)
				scan[i] = (scan[i] & ~0x00FFFFFF) | c;

			// generate new image
			Bitmap bmp = new Bitmap(sz.Width, sz.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			var data = bmp.LockBits(new Rectangle(0, 0, sz.Width, sz.Height),
				System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			// A 32bpp bitmap has a stride of width*4, so one copy of cnt ints fills every row.
			Marshal.Copy(scan, 0, data.Scan0, cnt);
			bmp.UnlockBits(data);

			// done
			return bmp;
		}
	}
	#endregion

	#region ** TopicBarPagesStyle
	/// <summary>
	/// Represents the page style in C1TopicBar.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TopicBarPagesStyle
	{
		#region ** fields
		/// <summary>
		/// Both styles are set once in the constructor and never replaced. The properties are
		/// get-only, and Reset changes the existing objects in place.
		/// </summary>
		TopicPageStyle _normalPage;
		TopicPageStyle _specialPage;
		#endregion

		#region ** ctor
		/// <summary>
		/// Initialize a new instance of TopicBarPagesStyle with the specified page style.
		/// </summary>
		/// <param name="normalPage">The normal page style.</param>
		/// <param name="specialPage">The special page style.</param>
		public TopicBarPagesStyle(TopicPageStyle normalPage, TopicPageStyle specialPage)
		{
			_normalPage = normalPage;
			_specialPage = specialPage;
		}
		#endregion

		#region ** normal page style

		/// <summary>
		/// Gets the style of page.
		/// </summary>
		[C1Description("TopicBarPagesStyle.NormalPage", "Gets the style of page.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TopicPageStyle NormalPage
		{
			get { return _normalPage; }
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeNormalPage()
		{
			// The normal style is serialized if any one of its five parts differs from its
			// default; ResetNormalPage restores the same five parts.
			return (NormalPage.ShouldSerializeMouseOverCaption() ||
				NormalPage.ShouldSerializeNormalCaption() ||
				NormalPage.ShouldSerializePressedCaption() ||
				NormalPage.ShouldSerializeBackgroundColor() ||
				NormalPage.ShouldSerializeBorderColor());
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetNormalPage()
		{
			_normalPage.ResetPressedCaption();
			_normalPage.ResetNormalCaption();
			_normalPage.ResetMouseOverCaption();
			_normalPage.ResetBackgroundColor();
			_normalPage.ResetBorderColor();
		}

		#endregion

		#region ** special page style

		/// <summary>
		/// Gets the style of special page
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("TopicBarPagesStyle.SpecialPage", "Gets the style of special page.")]
		public TopicPageStyle SpecialPage
		{
			get
			{
				return _specialPage;
			}
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeSpecialPage()
		{
			// Uses the same five-part test as the normal page, applied to the special page style.
			return (SpecialPage.ShouldSerializeMouseOverCaption() ||
				SpecialPage.ShouldSerializeNormalCaption() ||
				SpecialPage.ShouldSerializePressedCaption() ||
				SpecialPage.ShouldSerializeBackgroundColor() ||
				SpecialPage.ShouldSerializeBorderColor());
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetSpecialPage()
		{
			_specialPage.ResetMouseOverCaption();
			_specialPage.ResetNormalCaption();
			_specialPage.ResetPressedCaption();
			_specialPage.ResetBackgroundColor();
			_specialPage.ResetBorderColor();
		}
		#endregion
		public override bool Equals(object obj)
		{
			// Equality compares both page styles; null or any other type yields false.
			return (obj is TopicBarPagesStyle) ? this.NormalPage.Equals(((TopicBarPagesStyle)obj).NormalPage) && this.SpecialPage.Equals(((TopicBarPagesStyle)obj).SpecialPage) : false;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public override string ToString()
		{
			return base.ToString();
		}
		/// <summary>
		/// Passes the owner bar down to both page styles.
		/// </summary>
		internal void SetBar(C1TopicBar bar)
		{
			_normalPage.SetBar(bar);
			_specialPage.SetBar(bar);
		}
		/// <summary>
		/// Copies only the page styles that the source would serialize, so a source left at
		/// defaults never overwrites customized values here.
		/// </summary>
		internal void UpdateStyle(TopicBarPagesStyle style)
		{
			if (style.ShouldSerializeNormalPage())
			{
				NormalPage.UpdateStyle(style.NormalPage);
			}
			if (style.ShouldSerializeSpecialPage())
			{
				SpecialPage.UpdateStyle(style.SpecialPage);
			}
		}
	}
	#endregion

	#region ** TopicBarRenderer classes
	#region ** base class
	/// <summary>
	/// Provides methods for paintng TopicBar control.
	/// </summary>
	abstract class TopicBarRenderer : VisualStyleRenderer
	{
		#region ** overrides: override these in derived renderers to define the default behavior
		/// <summary>
		/// Draws the topic page title background.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="hot">The hot state.</param>
		/// <param name="pressed">The pressed state.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public abstract void DrawPageTitleBackground(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool hot, bool pressed, bool style, Color color);
		/// <summary>
		/// Draws the topic page body background.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A body rectangle.</param>
		/// <param name="clip">The clip rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public abstract void DrawPageBodyBackground(C1TopicBar bar, Graphics g, Rectangle r, Rectangle clip, bool special, bool style, Color color);
		/// <summary>
		/// Draws the topic page border.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public abstract void DrawPageBorder(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool style, Color color);
		/// <summary>
		/// Draws the topic page indicator.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="collapsed">The collapsed topic page.</param>
		/// <param name="hot">The hot topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">Indicator color.</param>
		public abstract void DrawPageIndicator(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool collapsed, bool hot, bool style, Color color);
		/// <summary>
		/// Draws the topic page title text.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A text rectangle.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The font with which to draw text.</param>
		/// <param name="color">The text color.</param>
		/// <param name="sf">The string format of the text.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="hover">The hover topic page.</param>
		public abstract void DrawPageTitleText(C1TopicBar bar, Graphics g, Rectangle r, string text, System.Drawing.Font font, Color color, StringFormat sf, bool special, bool hover);
		/// <summary>
		/// Draws the link text.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A text rectangle.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The font with which to draw text.</param>
		/// <param name="color">The color to draw text with.</param>
		/// <param name="sf">The string format of the text.</param>
		/// <param name="hover">The hover topic link.</param>
		/// <param name="enabled">The enabled topic link.</param>
		public abstract void DrawLinkText(C1TopicBar bar, Graphics g, Rectangle r, string text, System.Drawing.Font font, Color color, StringFormat sf, bool hover, bool enabled);
		#endregion

		#region ** ctor
		// this class cannot be instantiated, only through subclassing
		internal TopicBarRenderer(VisualStyle style) : base(style) { }
		#endregion


		/// <summary>
		/// Draws the topic bar background with the current color or background image.
		/// </summary>
		/// <param name="bar">Topicbar that uses this style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <returns></returns>
		public virtual bool DrawControlBackground(C1TopicBar bar, Graphics g, Rectangle r)
		{
			// Returns false when a background image is set, leaving the background to the caller;
			// true means r was filled.
			if (bar.BackgroundImage != null)
				return false;
			VisualStyleDescriptor vsd = this.GetStyleDescriptorAndCheck(bar);
			Brush brush;
			// The condition is false only when BackColor equals both the descriptor's back color
			// and SystemColors.Control; only then is AppWorkspace used. Color.Equals also compares
			// known-color identity, so an ARGB color with the same value does not count as equal.
			if (!bar.BackColor.Equals(vsd.BackColor) || !bar.BackColor.Equals(SystemColors.Control))
			{
				brush = vsd.CreateBrush(bar.BackColor);
			}
			else
			{
				brush = vsd.CreateBrush(SystemColors.AppWorkspace);
			}
			g.FillRectangle(brush, r);
			return true;
		}
		/// <summary>
		/// Draws the page image.
		/// </summary>
		/// <param name="g">The drawing surface.</param>
		/// <param name="page">The topic page.</param>
		/// <param name="r">A Rectangle.</param>
		public virtual void DrawPageImage(Graphics g, C1TopicPage page, Rectangle r)
		{
			if (page.Image == null)
				return;
			Rectangle shift = r;
			Color color = page.TopicBar.ImageList.TransparentColor;
			// shift is passed by ref and can come back moved or resized; an empty result means
			// nothing is drawn.
			Image img = PrepareImage(page.Image, color, ref shift);
			if (img != null)
				if (!shift.IsEmpty)
					g.DrawImage(img, shift, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
		}
		/// <summary>
		/// Draws a topic link image.
		/// </summary>
		/// <param name="g">The drawing surface.</param>
		/// <param name="link">The topic link.</param>
		/// <param name="r">A Rectangle.</param>
		public virtual void DrawLinkImage(Graphics g, C1TopicLink link, Rectangle r)
		{
			if (link.Image == null)
				return;
			Rectangle shift = r;
			Color color = link.TopicPage.ImageList.TransparentColor;
			Image img = PrepareImage(link.Image, color, ref shift);
			if (img != null)
			{
				if (!shift.IsEmpty)
				{
					// Enabled links are drawn into the adjusted rectangle, while disabled links
					// are drawn into r itself.
					if (link.Enabled)
						g.DrawImage(img, shift, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
					else
					{
						CommandBarRenderer.DrawDisabledImage(g, r, img);
					}
				}
			}
		}
	}
	#endregion

	#region ** TopicBarRendererClassic
	/// <summary>
	/// Draws with plain solid fills and pens in the given colors; the style flag is ignored
	/// throughout.
	/// </summary>
	class TopicBarRendererClassic : TopicBarRenderer
	{
		#region ** ctor
		public TopicBarRendererClassic(VisualStyle style) : base(style) { }
		#endregion

		#region ** overrides
		/// <summary>
		/// Draws the topic page title text.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A text rectangle.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The font with which to draw text.</param>
		/// <param name="color">The text color.</param>
		/// <param name="sf">The string format of the text.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="hover">The hover topic page.</param>
		public override void DrawPageTitleText(C1TopicBar bar, Graphics g, Rectangle r, string text, System.Drawing.Font font, Color color, StringFormat sf, bool special, bool hover)
		{
			using (Brush b = new SolidBrush(color))
				g.DrawString(text, font, b, r, sf);
		}
		/// <summary>
		/// Draws the link text.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A text rectangle.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The font with which to draw text.</param>
		/// <param name="color">The color to draw text with.</param>
		/// <param name="sf">The string format of the text.</param>
		/// <param name="hover">The hover topic link.</param>
		/// <param name="enabled">The enabled topic link.</param>
		public override void DrawLinkText(C1TopicBar bar, Graphics g, Rectangle r, string text, System.Drawing.Font font, Color color, StringFormat sf, bool hover, bool enabled)
		{
			using (Brush b = new SolidBrush(color))
				g.DrawString(text, font, b, r, sf);
		}
		/// <summary>
		/// Draws the topic page title background.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="hot">The hot state.</param>
		/// <param name="pressed">The pressed state.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public override void DrawPageTitleBackground(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool hot, bool pressed, bool style, Color color)
		{
			using (Brush b = new SolidBrush(color))
				g.FillRectangle(b, r);
		}
		/// <summary>
		/// Draws the topic page body background.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A body rectangle.</param>
		/// <param name="clip">The clip rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public override void DrawPageBodyBackground(C1TopicBar bar, Graphics g, Rectangle r, Rectangle clip, bool special, bool style, Color color)
		{
			using (Brush b = new SolidBrush(color))
				g.FillRectangle(b, r);
		}
		/// <summary>
		/// Draws the topic page border.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public override void DrawPageBorder(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool style, Color color)
		{
			// DrawRectangle paints Width+1 by Height+1 pixels, so the rectangle is shrunk by one
			// so the outline stays inside r.
			r.Width -= 1;
			r.Height -= 1;
			using (Pen p = new Pen(color))
				g.DrawRectangle(p, r);
		}
		/// <summary>
		/// Draws the topic page indicator.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="collapsed">The collapsed topic page.</param>
		/// <param name="hover">The hot topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">Indicator color.</param>
		public override void DrawPageIndicator(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool collapsed, bool hover, bool style, Color color)
		{
			// Centers a 16x16 square vertically and insets it from the left edge by the same
			// margin. For example, r at (0,0) with height 24 gives (4,4,16,16). Heights under 16
			// give a negative offset.
			Rectangle rc = new Rectangle(r.Left + (r.Height - 16) / 2, r.Top + (r.Height - 16) / 2, 16, 16);
			if (collapsed)
				s_sysImages.DrawDownArrow(g, color, rc);
			else
				s_sysImages.DrawUpArrow(g, color, rc);
			// The hover frame is drawn after the arrow so that it sits on top of it.
			if (hover)
				ControlPaint.DrawBorder3D(g, rc, Border3DStyle.RaisedInner);
		}
		#endregion

		#region ** data
		/// <summary>
		/// A single instance is shared by all classic and OfficeXP renderers.
		/// </summary>
		static SysImages s_sysImages = new SysImages();
		#endregion
	}
	#endregion

	#region ** TopicBarRendererOfficeXP
	/// <summary>
	/// Adds no overrides, so it draws exactly like the classic renderer.
	/// </summary>
	class TopicBarRendererOfficeXP : TopicBarRendererClassic
	{
		#region ** ctor
		public TopicBarRendererOfficeXP(VisualStyle style) : base(style) { }
		#endregion
	}
	#endregion

	#region ** TopicBarRendererWindowsXP
	/// <summary>
	/// With style true, pages are drawn from the system theme; with style false, plain color fills
	/// and pens are used.
	/// </summary>
	class TopicBarRendererWindowsXP : TopicBarRenderer
	{
		#region ** ctor
		public TopicBarRendererWindowsXP(VisualStyle style) : base(style) { }
		#endregion

		#region ** overrides

		/// <summary>
		/// Releases the theme resources.
		/// </summary>
		public override void Dispose()
		{
			((IDisposable)_xptheme).Dispose();
		}

		/// <summary>
		/// Indicates whether the renderer depends on current OS theme.
		/// </summary>
		/// <returns>true if the renderer depends on theme, otherwise false.</returns>
		public override bool DependsOnThemes()
		{
			return true;
		}
		/// <summary>
		/// Indicates whether the renderer is available.
		/// </summary>
		public bool Available { get { return XPTheme.Available; } }
		/// <summary>
		/// Draws the topic page body background.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A body rectangle.</param>
		/// <param name="clip">The clip rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public override void DrawPageBodyBackground(C1TopicBar bar, Graphics g, Rectangle r, Rectangle clip, bool special, bool style, Color color)
		{
			if (style)
			{
				// Special and normal pages use different theme parts; the border below uses the
				// same pair.
				int item = special ? 9 : 5;
				// from documentation of DrawThemeBackground - draw the background with clipping
				_xptheme.DrawClipPartState(g, r, clip, item, 0, _name);
			}
			else
			{
				using (Brush br = new SolidBrush(color))
					g.FillRectangle(br, r);
			}
		}
		/// <summary>
		/// Draws the topic page border.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public override void DrawPageBorder(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool style, Color color)
		{
			if (style)
			{
				int item = special ? 9 : 5;
				_xptheme.DrawEdge(g, r, item, 0, 0u, 13u, _name);
			}
			else
			{
				// Unlike the classic renderer, r is not reduced here, so the right and bottom
				// lines fall one pixel outside r.
				using (Pen p = new Pen(color))
					g.DrawRectangle(p, r);
			}
		}
		/// <summary>
		/// Draws the topic bar background with the current color or background image.
		/// </summary>
		/// <param name="bar">Topicbar that uses this style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <returns></returns>
		public override bool DrawControlBackground(C1TopicBar bar, Graphics g, Rectangle r)
		{
			if (bar.BackgroundImage != null)
				return false;
			VisualStyleDescriptor vsd = this.GetStyleDescriptorAndCheck(bar);
			// Same condition as the base class, but the default case draws the theme part instead
			// of a color fill.
			if (!bar.BackColor.Equals(vsd.BackColor) || !bar.BackColor.Equals(SystemColors.Control))
			{
				Brush bk = vsd.CreateBrush(bar.BackColor);
				g.FillRectangle(bk, r);
			}
			else
			{
				_xptheme.DrawPartState(g, r, 0, 0, _name);
			}
			return true;
		}
		/// <summary>
		/// Draws the topic page title background.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="hot">The hot state.</param>
		/// <param name="pressed">The pressed state.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public override void DrawPageTitleBackground(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool hot, bool pressed, bool style, Color color)
		{
			if (style)
			{
				int item = special ? 12 : 8;
				_xptheme.DrawPartState(g, r, item, 0, _name);
			}
			else
			{
				using (Brush br = new SolidBrush(color))
					g.FillRectangle(br, r);
			}
		}
		/// <summary>
		/// Draws the topic page indicator.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="collapsed">The collapsed topic page.</param>
		/// <param name="hover">The hot topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">Indicator color.</param>
		public override void DrawPageIndicator(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool collapsed, bool hover, bool style, Color color)
		{
			if (style)
			{
				int ind;
				if (special)
					ind = collapsed ? 11 : 10;
				else
					ind = collapsed ? 7 : 6;
				// Hovered indicators pass state 2 to the theme; all other indicators pass state 1.
				int hov = hover ? 2 : 1;

				// fix XP themes drawing with wrong size on captions below 16 pixels
				r = new Rectangle(r.Right - r.Height, r.Top, r.Height, r.Height);
				_xptheme.DrawPartState(g, r, ind, hov, _name);
			}
			else
			{
				// The non-themed path draws into r as given, not into a 16-pixel square.
				if (collapsed)
					CommandBarRenderer.SysImages.DrawDownArrow(g, color, r);
				else
					CommandBarRenderer.SysImages.DrawUpArrow(g, color, r);
			}
		}
		/// <summary>
		/// Draws the topic page title text.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A text rectangle.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The font with which to draw text.</param>
		/// <param name="color">The text color.</param>
		/// <param name="sf">The string format of the text.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="hover">The hover topic page.</param>
		public override void DrawPageTitleText(C1TopicBar bar, Graphics g, Rectangle r, string text, System.Drawing.Font font, Color color, StringFormat sf, bool special, bool hover)
		{
			using (Brush br = new SolidBrush(color))
				g.DrawString(text, font, br, r, sf);
		}
		/// <summary>
		/// Draws the link text for the topic links.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A text rectangle.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The font with which to draw text.</param>
		/// <param name="color">The color with which to draw text.</param>
		/// <param name="sf">The string format of the text.</param>
		public override void DrawLinkText(C1TopicBar bar, Graphics g, Rectangle r, string text, System.Drawing.Font font, Color color, StringFormat sf, bool hover, bool enabled)
		{
			using (Brush br = new SolidBrush(color))
				g.DrawString(text, font, br, r, sf);
		}

		/// <summary>
		/// Gets the color of the title.
		/// </summary>
		/// <param name="special">Indicates normal or special topic page.</param>
		/// <param name="index">Reserved, shouldn't be used.</param>
		public Color GetTitleColor(bool special, int index)
		{
			// Both arguments are ignored, so every page gets the same theme color.
			return _xptheme.GetColorFromTheme(8, 1, 3803, _name);
		}
		#endregion

		#region ** data
		/// <summary>
		/// Each renderer owns its own theme handle, which Dispose releases.
		/// </summary>
		XPTheme _xptheme = new XPTheme();
		CLASSES _name = CLASSES.EXPLORERBAR;
		#endregion
	}
	#endregion

	#region ** TopicBarRendererOffice2010
	/// <summary>
	/// Adds no overrides, so it draws exactly like the Office 2007 renderer.
	/// </summary>
	class TopicBarRendererOffice2010 : TopicBarRendererOffice2007
	{
		public TopicBarRendererOffice2010(VisualStyle style) : base(style) { }
	}
	#endregion

	#region ** TopicBarRendererOffice2007

	class TopicBarRendererOffice2007 : TopicBarRenderer
	{
		#region ** ctor
		public TopicBarRendererOffice2007(VisualStyle style) : base(style) { }
		#endregion

		#region ** helpers
		/// <summary>
		/// Pressed takes priority over every other state. Otherwise, special and not hot gives
		/// checked, hot gives hot-checked for special pages or hot for others, and anything else is
		/// normal.
		/// </summary>
		static TOOLBAR GetBtnState(bool special, bool hot, bool pressed)
		{
			TOOLBAR state = TOOLBAR.TS_NORMAL;
			if (pressed)
			{
				state = TOOLBAR.TS_PRESSED;
			}
			else if (special && !hot)
			{
				state = TOOLBAR.TS_CHECKED;
			}
			else if (hot)
			{
				state = special ? TOOLBAR.TS_HOTCHECKED : TOOLBAR.TS_HOT;
			}
			return state;
		}
		#endregion

		#region ** overrides
		/// <summary>
		/// Draws the topic bar background with the current color or background image.
		/// </summary>
		/// <param name="bar">Topicbar that uses this style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <returns></returns>
		public override bool DrawControlBackground(C1TopicBar bar, Graphics g, Rectangle r)
		{
			if (bar.BackgroundImage != null)
				return false;
			// The as cast yields null for any descriptor that is not VsdOffice2007, and the next
			// member access then throws. The same holds in every method of this class.
			VsdOffice2007 vsd = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
			Brush brush;
			if (!bar.BackColor.Equals(vsd.BackColor) || !bar.BackColor.Equals(SystemColors.Control))
			{
				brush = vsd.CreateBrush(bar.BackColor);
			}
			else
			{
				// The default case uses the Office main-area menu color instead of AppWorkspace.
				brush = vsd.CreateBrush(vsd.MenuColor.MainArea);
			}
			g.FillRectangle(brush, r);
			return true;
		}
		/// <summary>
		/// Draws the topic page title text.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A text rectangle.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The font with which to draw text.</param>
		/// <param name="color">The text color.</param>
		/// <param name="sf">The string format of the text.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="hover">The hover topic page.</param>
		public override void DrawPageTitleText(C1TopicBar bar, Graphics g, Rectangle r, string text, System.Drawing.Font font, Color color, StringFormat sf, bool special, bool hover)
		{
			VsdOffice2007 vsd = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
			Brush brush = vsd.CreateForeBrush(color);
			g.DrawString(text, font, brush, r, sf);
		}

		/// <summary>
		/// Draws the link text.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A text rectangle.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The font with which to draw text.</param>
		/// <param name="color">The color to draw text with.</param>
		/// <param name="sf">The string format of the text.</param>
		/// <param name="hover">The hover topic link.</param>
		/// <param name="enabled">The enabled topic link.</param>
		public override void DrawLinkText(C1TopicBar bar, Graphics g, Rectangle r, string text, System.Drawing.Font font, Color color, StringFormat sf, bool hover, bool enabled)
		{
			using (Brush b = new SolidBrush(color))
				g.DrawString(text, font, b, r, sf);
		}

		/// <summary>
		/// Draws the topic page title background.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="hot">The hot state.</param>
		/// <param name="pressed">The pressed state.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public override void DrawPageTitleBackground(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool hot, bool pressed, bool style, Color color)
		{
			if (style)
			{
				VsdOffice2007 vsd = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;

				VsdOffice2007.BtnColors btn = vsd.GetBtnColors(GetBtnState(special, hot, pressed));
				// The gradient brush is built for the full r before shrinking, so the gradient
				// spans the whole title while the fill covers only the inner area.
				Brush brush = vsd.CreateTopDownBrush(btn, r, false);
				r.Inflate(-1, -1);
				g.FillRectangle(brush, r);
				// The inner border is drawn on the shrunk rectangle and left open at the top.
				Office2007DrawUtil.DrawNoTopBorder(g, r, vsd.CreatePen(btn.InnerBorder));

				// draw the outer border using navbar border color
				Color outerBorderColor = vsd.NavBarColor.BorderColor;
				r.Inflate(1, 1); // reset the rect.
				// The outer rounded border uses the full rectangle after it has been restored.
				Office2007DrawUtil.DrawRoundRectBorder(g, r, vsd.CreatePen(outerBorderColor), outerBorderColor, true);
			}
			else
			{
				using (Brush br = new SolidBrush(color))
					g.FillRectangle(br, r);
			}
		}
		/// <summary>
		/// Draws the topic page body background.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A body rectangle.</param>
		/// <param name="clip">The clip rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public override void DrawPageBodyBackground(C1TopicBar bar, Graphics g, Rectangle r, Rectangle clip, bool special, bool style, Color color)
		{
			VsdOffice2007 vsd = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
			Brush brush = vsd.CreateForeBrush(color);
			// The body is filled one pixel inside r, leaving room for the rounded border drawn on
			// the full rectangle.
			r.Inflate(-1, -1);
			g.FillRectangle(brush, r);
		}
		/// <summary>
		/// Draws the topic page border.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public override void DrawPageBorder(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool style, Color color)
		{
			VsdOffice2007 vsd = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
			// The special and style flags are ignored; the border is always rounded and uses the
			// given color.
			Office2007DrawUtil.DrawRoundRectBorder(g, r, vsd.CreatePen(color), color, true);
		}
		/// <summary>
		/// Draws the topic page indicator.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="collapsed">The collapsed topic page.</param>
		/// <param name="hover">The hot topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">Indicator color.</param>
		public override void DrawPageIndicator(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool collapsed, bool hover, bool style, Color color)
		{
			Rectangle rc = new Rectangle(r.Left + (r.Height - 16) / 2, r.Top + (r.Height - 16) / 2, 16, 16);
			if (collapsed)
				s_sysImages.DrawDownArrow(g, color, rc);
			else
				s_sysImages.DrawUpArrow(g, color, rc);
		}

		/// <summary>
		/// Protected and static so the themed renderer can draw the same shared arrows directly.
		/// </summary>
		protected static SysImages s_sysImages = new SysImages();
		#endregion
	}
	#endregion

	#region ** TopicBarRendererThemed
	class TopicBarRendererThemed : TopicBarRendererOffice2010
	{
		#region ** ctor
		/// <summary>
		/// The theme descriptor supplies the colors, brushes and glyphs for this renderer's whole
		/// lifetime.
		/// </summary>
		internal TopicBarRendererThemed(VisualStyle style, C1TopicBar.ThemeDescriptor theme) : base(style) { this._theme = theme; }
		#endregion

		#region ** overrides
		/// <summary>
		/// Draws the topic bar background with the current color or background image.
		/// </summary>
		/// <param name="bar">Topicbar that uses this style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <returns></returns>
		public override bool DrawControlBackground(C1TopicBar bar, Graphics g, Rectangle r)
		{
			// draw background
			Brush brush = new SolidBrush(this._theme.BackColor);
			g.FillRectangle(brush, r);
			return true;
		}

		/// <summary>
		/// Draws the link text.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A text rectangle.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The font with which to draw text.</param>
		/// <param name="color">The color to draw text with.</param>
		/// <param name="sf">The string format of the text.</param>
		/// <param name="hover">The hover topic link.</param>
		/// <param name="enabled">The enabled topic link.</param>
		public override void DrawLinkText(C1TopicBar bar, Graphics g, Rectangle r, string text, System.Drawing.Font font, Color color, StringFormat sf, bool hover, bool enabled)
		{
			using (Brush b = new SolidBrush(color))
				g.DrawString(text, font, b, r, sf);
		}

		/// <summary>
		/// Draws the topic page title text.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A text rectangle.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The font with which to draw text.</param>
		/// <param name="color">The text color.</param>
		/// <param name="sf">The string format of the text.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="hover">The hover topic page.</param>
		public override void DrawPageTitleText(C1TopicBar bar, Graphics g, Rectangle r, string text, System.Drawing.Font font, Color color, StringFormat sf, bool special, bool hover)
		{
			using (Brush b = new SolidBrush(color))
				g.DrawString(text, font, b, r, sf);
		}

		/// <summary>
		/// Draws the topic page body background.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A body rectangle.</param>
		/// <param name="clip">The clip rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public override void DrawPageBodyBackground(C1TopicBar bar, Graphics g, Rectangle r, Rectangle clip, bool special, bool style, Color color)
		{
			// The style and special flags are ignored; the body is always a solid fill one pixel
			// inside r.
			Brush brush = new SolidBrush(color);
			r.Inflate(-1, -1);
			g.FillRectangle(brush, r);
		}

		/// <summary>
		/// Draws the topic page border.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public override void DrawPageBorder(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool style, Color color)
		{
			float width = 1.0f;
			// Always a one-pixel rounded border, regardless of the special and style flags.
			Pen pen = new Pen(color, width);
			Office2007DrawUtil.DrawRoundRectBorder(g, r, pen, color, true);
		}
		/// <summary>
		/// Draws the topic page title background.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="hot">The hot state.</param>
		/// <param name="pressed">The pressed state.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">The color used when drawing.</param>
		public override void DrawPageTitleBackground(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool hot, bool pressed, bool style, Color color)
		{
			if (style)
			{
				VsdOffice2007 vsd = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;

				// Include visual state in selection, since it is supported by S&L themes for Office2010.
				string key = this._theme.PageStateFromBool(special, hot, pressed);
				// retrieve the match
				ThemeBrushHelper helper = this._theme.BrushHelpers[key];

				// draw it
				if (helper != null && helper.ThemeBrush != null)
				{
					// The fill is skipped when there is no helper or no brush for the key, but the
					// border below is still drawn.
					r.Inflate(-1, -1);
					Brush bk = VsdThemes.GetBrush(helper, r);
					g.FillRectangle(bk, r);
					r.Inflate(1, 1); // reset the rect.
				}
				// draw the border using original logic except, now we will use the navbarcolor border
				Color border = special ? this._theme.PageSpecialBorderColor : this._theme.PageDefaultBorderColor;
				// The border color comes from the theme and depends only on whether the page is
				// special.
				Office2007DrawUtil.DrawRoundRectBorder(g, r, vsd.CreatePen(border), border, true);
			}
			else
			{
				using (Brush br = new SolidBrush(color))
					g.FillRectangle(br, r);
			}
		}
		/// <summary>
		/// Draws the topic page indicator.
		/// </summary>
		/// <param name="bar">Topicbar that uses a style.</param>
		/// <param name="g">The drawing surface.</param>
		/// <param name="r">A rectangle.</param>
		/// <param name="special">The special topic page.</param>
		/// <param name="collapsed">The collapsed topic page.</param>
		/// <param name="hot">The hot topic page.</param>
		/// <param name="style">The style used for drawing.</param>
		/// <param name="color">Indicator color.</param>
		public override void DrawPageIndicator(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool collapsed, bool hot, bool style, Color color)
		{
			// Theme glyphs are used when present and are recolored through their per-color cache;
			// otherwise the shared Office 2007 arrows are drawn in the same 16x16 square.
			Rectangle rc = new Rectangle(r.Left + (r.Height - 16) / 2, r.Top + (r.Height - 16) / 2, 16, 16);
			if(collapsed)
			{
				if (this._theme.CollapseGlyph != null)
				{
					this._theme.CollapseGlyph.Draw(g, color, rc);
				}
				else
				{
					TopicBarRendererOffice2007.s_sysImages.DrawDownArrow(g, color, rc);
				}
			}
			else
			{
				if (this._theme.ExpandGlyph != null)
				{
					this._theme.ExpandGlyph.Draw(g, color, rc);
				}
				else
				{
					TopicBarRendererOffice2007.s_sysImages.DrawUpArrow(g, color, rc);
				}


			}
		}
		#endregion

		#region ** fields
		// theme description
		private C1TopicBar.ThemeDescriptor _theme;
		#endregion
	}
	#endregion
	#endregion
}
