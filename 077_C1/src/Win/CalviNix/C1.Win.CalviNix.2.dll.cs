/*
 * Holds the look of a topic page and draws small arrow glyphs in any colour. TopicPageStyle keeps
 * three caption styles plus a background and border colour, remembers the colours it was built
 * with as defaults, and tells its C1TopicBar when a colour really changes. GlyphImageSet builds
 * five GlyphImage objects once and sends each Draw call to the right one. Each GlyphImage loads a
 * system bitmap, makes its background transparent and picks one foreground "swap" colour. At draw
 * time that colour is remapped to the colour the caller asks for.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Localization = C1.Win.Localization.C1DescriptionAttribute;
namespace C1.Win.CalviNix
{
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class TopicPageStyle
	{
		#region Fields
		
		private TopicPageCaptionStyle normalCaption;
		private TopicPageCaptionStyle mouseOverCaption;
		private TopicPageCaptionStyle pressedCaption;
		private Color backgroundColor;
		private Color borderColor;
		private Color defaultBackgroundColor;
		private Color defaultBorderColor;
		private C1TopicBar topicBar;
		
		#endregion
		
		/// <summary>
		/// The colours passed here are also kept as the defaults, so ShouldSerialize and Reset
		/// treat these first values as the baseline.
		/// </summary>
		public TopicPageStyle(TopicPageCaptionStyle normalTitle, TopicPageCaptionStyle mouseOverTitle, TopicPageCaptionStyle pressedTitle, Color backgroundColor, Color borderColor)
		{
			normalCaption = normalTitle;
			mouseOverCaption = mouseOverTitle;
			pressedCaption = pressedTitle;
			this.backgroundColor = defaultBackgroundColor = backgroundColor;
			this.borderColor = defaultBorderColor = borderColor;
		}
		
		#region Properties
		
		
		/// <summary>
		/// Get-only; Content visibility makes the designer serialize the members of the caption
		/// style rather than replace the object.
		/// </summary>
		[Localization(typeof(CommandStrings), "TopicPageStyle.NormalCaption", "Gets the style of caption page.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TopicPageCaptionStyle NormalCaption
		{
			get
			{
				return normalCaption;
			}
		}
		
		
		[Localization(typeof(CommandStrings), "TopicPageStyle.MouseOverCaption", "Gets the style of caption page when mouse cursor is over caption of page.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TopicPageCaptionStyle MouseOverCaption
		{
			get
			{
				return mouseOverCaption;
			}
		}
		
		
		[Localization(typeof(CommandStrings), "TopicPageStyle.PressedCaption", "Gets the pressed style of caption page.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TopicPageCaptionStyle PressedCaption
		{
			get
			{
				return pressedCaption;
			}
		}
		
		
		[Localization(typeof(CommandStrings), "TopicPageStyle.BackgroundColor", "Gets the background color of page.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Color BackgroundColor
		{
			get
			{
				return backgroundColor;
			}
			// Notifies the topic bar only when the value really changes and only after SetTopicBar
			// has attached one. Before that the new colour is just stored.
			set
			{
				if (backgroundColor != value)
				{
					backgroundColor = value;
					if (topicBar != null)
					{
						topicBar.OnPageStyleChanged(EventArgs.Empty);
					}
				}
			}
		}
		
		
		[Localization(typeof(CommandStrings), "TopicPageStyle.BorderColor", "Gets the border color of page.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Color BorderColor
		{
			get
			{
				return borderColor;
			}
			set
			{
				if (borderColor != value)
				{
					borderColor = value;
					if (topicBar != null)
					{
						topicBar.OnPageStyleChanged(EventArgs.Empty);
					}
				}
			}
		}
		
		
		#endregion
		
		#region Methods
		
		/// <summary>
		/// Equal only when all three caption styles and both colours match. Any object that is not
		/// a TopicPageStyle, null included, gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is TopicPageStyle)
			{
				TopicPageStyle other = (TopicPageStyle)obj;
				if (MouseOverCaption.Equals(other.MouseOverCaption) && NormalCaption.Equals(other.NormalCaption) && PressedCaption.Equals(other.PressedCaption))
				{
					if (BorderColor.Equals(other.BorderColor))
					{
						return BackgroundColor.Equals(other.BackgroundColor);
					}
				}
				return false;
			}
			return false;
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		/// <summary>
		/// Only the caption styles appear in the text; the two colours are left out.
		/// </summary>
		public override string ToString()
		{
			return string.Format("Normal: {0}; MouseOver: {1}; Pressed: {2}", NormalCaption, MouseOverCaption, PressedCaption);
		}
		
		#region Internal
		
		internal bool ShouldSerializeNormalCaption() // NormalCaption.ShouldSerialize
		{
			return NormalCaption.c();
		}
		
		internal void ResetNormalCaption() // NormalCaption.Reset
		{
			NormalCaption.i();
		}
		
		
		internal bool ShouldSerializeMouseOverCaption() // MouseOverCaption.ShouldSerialize
		{
			return MouseOverCaption.c();
		}
		
		internal void ResetMouseOverCaption() // MouseOverCaption.Reset
		{
			MouseOverCaption.i();
		}
		
		
		internal bool ShouldSerializePressedCaption() // PressedCaption.ShouldSerialize
		{
			return PressedCaption.c();
		}
		
		internal void ResetPressedCaption() // PressedCaption.Reset
		{
			PressedCaption.i();
		}
		
		
		/// <summary>
		/// True once the colour differs from the value given to the constructor.
		/// </summary>
		internal bool ShouldSerializeBackgroundColor() // BackgroundColor.ShouldSerialize
		{
			return !BackgroundColor.Equals(defaultBackgroundColor);
		}
		
		/// <summary>
		/// Goes through the property setter, so the topic bar is notified if the colour actually
		/// changes.
		/// </summary>
		internal void ResetBackgroundColor() // BackgroundColor.Reset
		{
			BackgroundColor = defaultBackgroundColor;
		}
		
		
		internal bool ShouldSerializeBorderColor() // BorderColor.ShouldSerialize
		{
			return !BorderColor.Equals(defaultBorderColor);
		}
		
		internal void ResetBorderColor() // BorderColor.Reset
		{
			BorderColor = defaultBorderColor;
		}
		
		
		/// <summary>
		/// Stores the bar for colour-change notices and passes the same bar to each of the three
		/// caption styles.
		/// </summary>
		internal void SetTopicBar(C1TopicBar page)
		{
			topicBar = page;
			mouseOverCaption.a(page);
			normalCaption.a(page);
			pressedCaption.a(page);
		}
		
		/// <summary>
		/// Copies only what the source has moved away from its own defaults. For example, if only
		/// the source's border colour was changed, this style keeps its own background and
		/// captions. Colour copies go through the setters, so the attached bar is notified.
		/// </summary>
		internal void AssignFrom(TopicPageStyle style)
		{
			if (style.ShouldSerializeMouseOverCaption())
			{
				MouseOverCaption.a(style.MouseOverCaption);
			}
			if (style.ShouldSerializeNormalCaption())
			{
				NormalCaption.a(style.NormalCaption);
			}
			if (style.ShouldSerializePressedCaption())
			{
				PressedCaption.a(style.PressedCaption);
			}
			if (style.ShouldSerializeBackgroundColor())
			{
				BackgroundColor = style.BackgroundColor;
			}
			if (style.ShouldSerializeBorderColor())
			{
				BorderColor = style.BorderColor;
			}
		}
		
		#endregion
		
		#endregion
	}
}
namespace C1.Win.CalviNix
{
	/// <summary>
	/// Creates every glyph bitmap once in its constructor so that drawing never reloads them.
	/// </summary>
	internal class GlyphImageSet
	{
		
		public GlyphImageSet()
		{
			expandGlyph = new GlyphImage(GlyphImage.GlyphType.Expand);
			rightGlyph = new GlyphImage(GlyphImage.GlyphType.Right);
			leftGlyph = new GlyphImage(GlyphImage.GlyphType.Left);
			downGlyph = new GlyphImage(GlyphImage.GlyphType.Down);
			upGlyph = new GlyphImage(GlyphImage.GlyphType.Up);
		}
		
		#region Methods

		public void DrawExpand(Graphics g, Color color, Rectangle r)
		{
			expandGlyph.Draw(g, color, r);
		}
		
		public void DrawRight(Graphics g, Color color, Rectangle r)
		{
			rightGlyph.Draw(g, color, r);
		}
		
		public void DrawLeft(Graphics g, Color color, Rectangle r)
		{
			leftGlyph.Draw(g, color, r);
		}
		
		public void DrawDown(Graphics g, Color color, Rectangle r)
		{
			downGlyph.Draw(g, color, r);
		}
		
		public void DrawUp(Graphics g, Color color, Rectangle r)
		{
			upGlyph.Draw(g, color, r);
		}
		
		#endregion

		#region Properties

		/// <summary>
		/// Reports the width of the down glyph. Up is built from the same bitmap, so the two share
		/// this width.
		/// </summary>
		public int GetWidth()
		{
			return downGlyph.GetWidth();
		}

		#endregion
			
		#region Fields
		
		private GlyphImage expandGlyph;
		private GlyphImage rightGlyph;
		private GlyphImage leftGlyph;
		private GlyphImage downGlyph;
		private GlyphImage upGlyph;
		
		#endregion
	}
}
namespace C1.Win.CalviNix
{
	internal class GlyphImage
	{
		#region ctors

		/// <summary>
		/// Loads the bitmap for the given type from the system resources through LoadBitmap with a
		/// null instance. Right and Left share one bitmap, as do Down and Up.
		/// </summary>
		internal GlyphImage(GlyphType style)
		{
		
			IntPtr bitmapPtr = IntPtr.Zero;
			switch (style)
			{
				case GlyphType.Expand:
					bitmapPtr = new IntPtr(32760);
					break;
				case GlyphType.Right:
				case GlyphType.Left:
					bitmapPtr = new IntPtr(32739);
					break;
				case GlyphType.Down:
				case GlyphType.Up:
					bitmapPtr = new IntPtr(32738);
					break;
			}
			IntPtr ptr1 = C1.Util.Win.NativeMethods.LoadBitmap(IntPtr.Zero, bitmapPtr);
			// FromHbitmap makes a GDI+ copy, so the GDI handle is deleted right away.
			image = Image.FromHbitmap(ptr1);
			C1.Util.Win.NativeMethods.DeleteObject(ptr1);
			// The bottom-left pixel is taken as the background colour.
			Color c1 = image.GetPixel(0, image.Height - 1);
			// Must run before MakeTransparent: once the background becomes transparent, it would
			// no longer match c1 and could be picked as the swap colour.
			this.FindSwapColor(c1);
			image.MakeTransparent(c1);
			// Up and Left are Down and Right turned through 180 degrees.
			if (style == GlyphType.Up || style == GlyphType.Left)
			{
				image.RotateFlip(RotateFlipType.Rotate180FlipNone);
			}
		}

		#endregion
		
		#region Methods
		
		/// <summary>
		/// The remap table swaps the single foreground colour for paramColor while the transparent
		/// background stays clear. The glyph is drawn scaled and centred inside paramRectangle.
		/// </summary>
		internal void Draw(Graphics paramGraphics, Color paramColor, Rectangle paramRectangle)
		{
			using (ImageAttributes imageAttributes = new ImageAttributes())
			{
				ColorMap[] arrayOfColorMap = new ColorMap[] { new ColorMap() };
				arrayOfColorMap[0].OldColor = mySwapColor;
				arrayOfColorMap[0].NewColor = paramColor;
				imageAttributes.SetRemapTable(arrayOfColorMap);

				Rectangle destRect = this.GetDestinationRect(paramRectangle);

				paramGraphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
			}
		}
		
		/// <summary>
		/// Scans column by column, top to bottom, and keeps the first pixel that differs from the
		/// background. If every pixel matches, the field ends up holding the background colour
		/// itself.
		/// </summary>
		private void FindSwapColor(Color paramColor)
		{
			for (int i = 0; i < image.Width; i++)
			{
				for (int j = 0; j < image.Height; j++)
				{
					mySwapColor = image.GetPixel(i, j);
					if (mySwapColor != paramColor)
					{
						return;
					}
				}
			}
		}
		
		/// <summary>
		/// Scales the image to fit the rectangle while keeping its aspect ratio, never above its
		/// natural size, and centres it. Example: a 20x10 rectangle and a 16x16 image give d1 =
		/// min(1.25, 0.625) = 0.625, a 10x10 size, and an offset of (5, 0).
		/// </summary>
		private Rectangle GetDestinationRect(Rectangle paramRectangle)
		{
			
			double d1 = Math.Min((double)paramRectangle.Width / (double)image.Width, (double)paramRectangle.Height / (double)image.Height);
			// Capping the scale at 1 means a glyph is never enlarged, only shrunk.
			if (d1 > 1.0)
			{
				d1 = 1.0;
			}
			int i = (int)Math.Min((double)paramRectangle.Width, d1 * (double)image.Width);
			int j = (int)Math.Min((double)paramRectangle.Height, d1 * (double)image.Height);
			// Integer halving places any odd leftover pixel on the right or bottom.
			paramRectangle.Offset((paramRectangle.Width - i) / 2, (paramRectangle.Height - j) / 2);
			paramRectangle.Width = i;
			paramRectangle.Height = j;
			return paramRectangle;
		}
		
		#endregion
		
		#region Properties
		
		public int GetWidth()
		{
			return image.Width;
		}
			
		#endregion
			
		#region Fields
		
		private Bitmap image;
		/// <summary>
		/// Black is only the value before FindSwapColor runs; the constructor always replaces it
		/// when the image has any pixels.
		/// </summary>
		private Color mySwapColor = Color.Black;
		
		#endregion
		
		#region Inner Types
		
		internal enum GlyphType
		{
			Expand,
			Right,
			Left,
			Down,
			Up
		}
		
		#endregion
	}
}
