using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class VisualStyleDescriptor : IDisposable
	{
		#region CreateVisualStyleDescriptor
		/// <summary>
		/// Factory for the descriptor of a styled control. A control reporting IsDotNETToolBar
		/// always gets the theme renderer, whatever its VisualStyleBase; otherwise the style picks
		/// the class, and any unlisted style falls back to the Office 2010 blue colors.
		/// </summary>
		public static VisualStyleDescriptor CreateStyleDescriptor(IC1StyledControl bar)
		{
			if (bar is ILicenseInfo && ((ILicenseInfo)bar).IsValid)
				return new Office2007ThemeRenderer(bar);

			switch(bar.VisualStyleBase)
			{
				case VisualStyle.Office2007Blue:  return new Office2007BlueStyle(bar);
				case VisualStyle.Office2007Silver: return new Office2007SilverColors(bar);
				case VisualStyle.Office2007Black: return new Office2007BlackColors(bar);
				case VisualStyle.Classic: return new ClassicStyleDescriptor(bar);
				case VisualStyle.Office2010Blue: return new Office2010BlueBaseColors(bar);
				case VisualStyle.Office2010Black: return new BlackOffice2010ColorScheme(bar);
				case VisualStyle.Office2010Silver: return new SilverOffice2010ColorScheme(bar);
				default: return new Office2010BlueColors(bar);
			}
		}
		#endregion

		#region IDisposable implementation
		/// <summary>
		/// VisualStyle resource cleanup.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeBrushes();
				DisposePens();
			}
		}
		#endregion

		#region Static Helper Functions

		/// <summary>
		/// Moves each RGB channel of a toward b by percent of the difference, then clamps to
		/// 0..255. Alpha is dropped, so the result is always opaque. Example: a.R=100, b.R=200,
		/// percent=0.25 gives 100+25=125.
		/// </summary>
		internal static Color BlendColors(Color a, Color b, float percent)
		{
			// The cast truncates toward zero, so the step is rounded toward a in either direction.
			int rdiff = (int)((((int)b.R) - ((int)a.R))*percent);
			int gdiff = (int)((((int)b.G) - ((int)a.G))*percent);
			int bdiff = (int)((((int)b.B) - ((int)a.B))*percent);
			return Color.FromArgb( Normalize(a.R+rdiff), Normalize(a.G+gdiff), Normalize(a.B+bdiff) );
		}

		/// <summary>
		/// Clamps a channel to the valid 0..255 range, since a percent outside 0..1 can push it
		/// out.
		/// </summary>
		private static int Normalize(int a)
		{
			return Math.Max(Math.Min(a, 255), 0);
		}

		/// <summary>
		/// Reads the colour depth of the screen once. Any failure of the native calls yields 4, the
		/// same value the field starts with.
		/// </summary>
		private static int GetBitsPerPixel()
		{
			int bitsPerPixel = 4;

			IntPtr desktopWindowHandle = IntPtr.Zero;
			try
			{
				// The screen device context must be released in finally, even if GetDeviceCaps
				// throws.
				desktopWindowHandle = Win32.GetDC(IntPtr.Zero);
				// Get system pixel depth from the system using platform dependent code.
				bitsPerPixel = Win32.GetDeviceCaps(desktopWindowHandle, 12);
			}
			catch
			{
				bitsPerPixel = 4;
			}
			finally
			{
				if (desktopWindowHandle != IntPtr.Zero)
					Win32.ReleaseDC(IntPtr.Zero, desktopWindowHandle);
			}
			return bitsPerPixel;
		}
		#endregion

		#region Fields
		int bitsPerPixel = 4;
		private IC1StyledControl bar;

		private Color backColor = SystemColors.Control;
		private Color foreColor = SystemColors.ControlText;
		private Color backHiColor = SystemColors.Highlight;
		private Color foreHiColor = SystemColors.HighlightText;

		private Image backImage;
		private ImageLayout backImageLayout = ImageLayout.Tile;
		private bool backImageInImageBar;

		private Hashtable brushes = new Hashtable();
		private Hashtable pens = new Hashtable();
		private TextureBrush backBrush;

		/// <summary>
		/// These fonts belong to the descriptor and are never disposed by Dispose.
		/// </summary>
		private Font defaultPageCaptionFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(204)));
		private Font pageCaptionHotFont = new Font(Control.DefaultFont, FontStyle.Bold);
		#endregion

		#region Constructor and Destructor
		public VisualStyleDescriptor(IC1StyledControl bar)
		{
			this.bar = bar;
			// The colour depth is sampled only at construction; later display changes are not
			// seen.
			this.bitsPerPixel = VisualStyleDescriptor.GetBitsPerPixel();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Returns the visual style of the VisualStyleDescriptor.
		/// </summary>
		public abstract VisualStyle VisualStyle
		{
			get;
		}

		/// <summary>
		/// The look and feel family of the visual style: the older descriptors of the other CalviNix parts name theirs.
		/// </summary>
		public virtual LookAndFeelEnum LookAndFeel
		{
			get
			{
				return VisualStyleRenderer.ToLookAndFeel(VisualStyle);
			}
		}

		/// <summary>
		/// Returns the BackColor of the VisualStyleDescriptor.
		/// </summary>
		public Color BackColor
		{
			get{ return backColor; }
		}

		public virtual Color NavBackColor
		{
			get{ return this.BackColor; }
		}

		/// <summary>
		/// Returns the ForeColor of the VisualStyleDescriptor.
		/// </summary>
		public Color ForeColor
		{
			get{ return foreColor; }
		}

		/// <summary>
		/// Returns the BackHiColor of the VisualStyleDescriptor.
		/// </summary>
		public Color BackHiColor
		{
			get{ return backHiColor; }
		}

		/// <summary>
		/// Returns the ForeHiColor of the VisualStyleDescriptor.
		/// </summary>
		public Color ForeHiColor
		{
			get{ return foreHiColor; }
		}

		/// <summary>
		/// Returns the foreground color for the disabled Control.
		/// </summary>
		public virtual Color ForeDisColor
		{
			get{ return SystemColors.GrayText; }
		}

		/// <summary>
		/// Returns the default BackColor of the VisualStyleDescriptor.
		/// </summary>
		public virtual Color DefaultBackColor
		{
			get{ return SystemColors.Control; }
		}

		/// <summary>
		/// Returns the default BackHiColor of the VisualStyleDescriptor.
		/// </summary>
		public virtual Color DefaultBackHiColor
		{
			get{ return SystemColors.Highlight; }
		}

		/// <summary>
		/// Returns the default ForeColor of the VisualStyleDescriptor.
		/// </summary>
		public virtual Color DefaultForeColor
		{
			get{ return SystemColors.ControlText; }
		}

		/// <summary>
		/// Returns the default ForeHiColor of the VisualStyleDescriptor.
		/// </summary>
		public virtual Color DefaultForeHiColor
		{
			get{ return SystemColors.HighlightText; }
		}

		/// <summary>
		/// Returns the default common to the CommandLink text color.
		/// </summary>
		public virtual Color DefaultTopicLinkTextColor
		{
			get
			{ 
				return SystemColors.WindowText;
			}
		}
		/// <summary>
		/// Returns the default common to the CommandLink text for HOT state color.
		/// </summary>
		public virtual Color DefaultTopicLinkTextColorHot
		{
			get
			{ 
				return SystemColors.WindowText;
			}
		}
		
		/// <summary>
		/// Returns the default common to the CommandLink text for disabled state color.
		/// </summary>
		public virtual Color DefaultTopicLinkTextColorDisabled
		{
			get
			{ 
				return SystemColors.GrayText;
			}
		}

		/// <summary>
		/// Returns the default font for CommandLink text.
		/// </summary>
		public virtual Font DefaultTopicLinkTextFont
		{
			get
			{ 
				return defaultPageCaptionFont;
			}
		}

		/// <summary>
		/// Returns the default font for CommandLink text for HOT state.
		/// </summary>
		public virtual Font DefaultTopicLinkTextFontHot
		{
			get
			{ 
				// Each read creates a new Font that the caller owns and must dispose.
				return new Font(defaultPageCaptionFont, FontStyle.Underline);
			}
		}

		/// <summary>
		/// Returns the default common to the PageBar caption text color.
		/// </summary>
		public virtual Color DefaultPageCaptionForeColor
		{
			get
			{ 
				return SystemColors.ControlText;
			}
		}

		/// <summary>
		/// Returns the special page caption text color.
		/// </summary>
		public virtual Color SpecialPageCaptionForeColor
		{
			get
			{ 
				return SystemColors.ActiveCaptionText;
			}
		}

		/// <summary>
		/// Returns the default PageBar caption text HOT color.
		/// </summary>
		public virtual Color DefaultPageCaptionForeColorHot
		{
			get
			{ 
				return SystemColors.ControlText;
			}
		}

		/// <summary>
		/// Returns the special page caption text color HOT.
		/// </summary>
		public virtual Color SpecialPageCaptionForeColorHot
		{
			get
			{ 
				return SystemColors.ActiveCaptionText;
			}
		}

		/// <summary>
		/// Returns the default PageBar caption text Pressed color.
		/// </summary>
		public virtual Color DefaultPageCaptionForeColorPressed
		{
			get
			{ 
				return SystemColors.ControlText;
			}
		}

		/// <summary>
		/// Returns the special page caption text color Pressed.
		/// </summary>
		public virtual Color SpecialPageCaptionForeColorPressed
		{
			get
			{ 
				return SystemColors.ActiveCaptionText;
			}
		}

		/// <summary>
		/// Returns the default PageBar caption text font.
		/// </summary>
		public virtual Font DefaultPageCaptionFont
		{
			get
			{ 
				return this.pageCaptionHotFont;
			}
		}

		/// <summary>
		/// Returns the special page caption text font.
		/// </summary>
		public virtual Font SpecialPageCaptionFont
		{
			get
			{ 
				return this.pageCaptionHotFont;
			}
		}

		/// <summary>
		/// Returns the default PageBar caption text font hot.
		/// </summary>
		public virtual Font DefaultPageCaptionFontHot
		{
			get
			{ 
				return this.pageCaptionHotFont;
			}
		}

		/// <summary>
		/// Returns the special page caption text font hot.
		/// </summary>
		public virtual Font SpecialPageCaptionFontHot
		{
			get
			{ 
				return this.pageCaptionHotFont;
			}
		}

		/// <summary>
		/// Returns the default PageBar caption text font Pressed.
		/// </summary>
		public virtual Font DefaultPageCaptionFontPressed
		{
			get
			{ 
				return this.pageCaptionHotFont;
			}
		}

		/// <summary>
		/// Returns the special page caption text font Pressed.
		/// </summary>
		public virtual Font SpecialPageCaptionFontPressed
		{
			get
			{ 
				return this.pageCaptionHotFont;
			}
		}

		/// <summary>
		/// Returns the default PageBar caption background color.
		/// </summary>
		public virtual Color DefaultPageCaptionBackColor
		{
			get
			{ 
				// The system brushes are SolidBrush instances, so the cast only extracts their
				// color.
				return ((SolidBrush)SystemBrushes.InactiveBorder).Color;
			}
		}

		/// <summary>
		/// Returns the special page caption background color.
		/// </summary>
		public virtual Color SpecialPageCaptionBackColor
		{
			get
			{ 
				return ((SolidBrush)SystemBrushes.ActiveCaption).Color;
			}
		}

		/// <summary>
		/// Returns the default PageBar caption background color HOT.
		/// </summary>
		public virtual Color DefaultPageCaptionBackColorHot
		{
			get
			{ 
				return ((SolidBrush)SystemBrushes.InactiveBorder).Color;
			}
		}

		/// <summary>
		/// Returns the special page caption background color HOT.
		/// </summary>
		public virtual Color SpecialPageCaptionBackColorHot
		{
			get
			{ 
				return ((SolidBrush)SystemBrushes.ActiveCaption).Color;
			}
		}

		/// <summary>
		/// Returns the default PageBar caption background color Pressed.
		/// </summary>
		public virtual Color DefaultPageCaptionBackColorPressed
		{
			get
			{ 
				return ((SolidBrush)SystemBrushes.InactiveBorder).Color;
			}
		}

		/// <summary>
		/// Returns the special page caption background color Pressed.
		/// </summary>
		public virtual Color SpecialPageCaptionBackColorPressed
		{
			get
			{ 
				return ((SolidBrush)SystemBrushes.ActiveCaption).Color;
			}
		}

		/// <summary>
		/// Returns the default PageBar content area background color.
		/// </summary>
		public virtual Color DefaultPageBackColor
		{
			get
			{ 
				return ((SolidBrush)System.Drawing.SystemBrushes.Window).Color;
			}
		}

		/// <summary>
		/// Returns the special page background color.
		/// </summary>
		public virtual Color SpecialPageBackColor
		{
			get
			{ 
				return ((SolidBrush)System.Drawing.SystemBrushes.Window).Color;
			}
		}

		/// <summary>
		/// Returns the default common to the PageBar arrow sign color.
		/// </summary>
		public virtual Color DefaultPageArrowColor
		{
			get
			{ 
				return SystemColors.ControlText;
			}
		}

		/// <summary>
		/// Returns the special page arrow sign color.
		/// </summary>
		public virtual Color SpecialPageArrowColor
		{
			get
			{ 
				return SystemColors.ActiveCaptionText;
			}
		}

		/// <summary>
		/// Returns the default PageBar arrow sign color HOT.
		/// </summary>
		public virtual Color DefaultPageArrowColorHot
		{
			get
			{ 
				return SystemColors.ControlText;
			}
		}

		/// <summary>
		/// Returns the special page arrow sign color HOT.
		/// </summary>
		public virtual Color SpecialPageArrowColorHot
		{
			get
			{ 
				return SystemColors.ActiveCaptionText;
			}
		}

		/// <summary>
		/// Returns the default PageBar arrow sign color Pressed.
		/// </summary>
		public virtual Color DefaultPageArrowColorPressed
		{
			get
			{ 
				return SystemColors.ControlText;
			}
		}

		/// <summary>
		/// Returns the special page arrow sign color Pressed.
		/// </summary>
		public virtual Color SpecialPageArrowColorPressed
		{
			get
			{ 
				return SystemColors.ActiveCaptionText;
			}
		}

        /// <summary>
        /// Returns the default PageBar content area border color.
        /// </summary>
        public virtual Color DefaultPageBorderColor
        {
            get
            { 
                return System.Drawing.SystemPens.InactiveBorder.Color;
            }
        }

        /// <summary>
        /// Returns the special page content area border color.
        /// </summary>
        public virtual Color SpecialPageBorderColor
        {
            get
            { 
                return System.Drawing.SystemPens.ActiveCaption.Color;
            }
        }

		/// <summary>
		/// Returns the number of bits per pixel.
		/// </summary>
		public int BitsPerPixel
		{
			get{ return bitsPerPixel; }
		}

		/// <summary>
		/// Returns the background image of the StyleDescriptor.
		/// </summary>
		public Image BackImage
		{
			get{ return backImage; }
		}

		/// <summary>
		/// Returns the layout of the background image of the StyleDescriptor.
		/// </summary>
		public ImageLayout BackImageLayout
		{
			get{ return backImageLayout; }
		}

		/// <summary>
		/// Indicates if the backimage must appear in the imagebar area.
		/// </summary>
		public bool BackImageInImageBar
		{
			// Menus and toolbars answer from their own setting; a command menu uses the value
			// copied in by CopyFrom or CopyWithOverrides; any other control, or none, gives false.
			get
			{
				if (bar == null)
					return false;

				if(bar is C1MainMenu)
					return ((C1MainMenu)bar).BackImageInImageBar;

				if(bar is C1ToolBar)
					return ((C1ToolBar)bar).BackImageInImageBar;

				return bar is CalviNixMenu && this.backImageInImageBar;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Creates a brush using specified parameters.
		/// </summary>
		/// <param name="color1">First color of the gradient.</param>
		/// <param name="color2">The second color of the gradient.</param>
		/// <param name="r">The rectangle the brush should be painted.</param>
		/// <param name="gradHorz">Indicates of a horizontal or vertical gradient should be used.</param>
		/// <returns>New brush object.</returns>
		public Brush CreateBrush(Color color1, Color color2, Rectangle r, bool gradHorz)
		{
			// Once a background image is set, backgrounds paint transparent so the image shows
			// through. A missing second color, an empty rectangle or equal colors all reduce to a
			// solid brush.
			if(this.BackImage == null)
			{
				if(color2.IsEmpty || r.IsEmpty || color1.ToArgb() == color2.ToArgb())
				{
					return GetSolidBrush(color1);
				}
				return GetLinearGradientBrush(color1, color2, r, gradHorz);
			}
			return System.Drawing.Brushes.Transparent;
		}

		/// <summary>
		/// Creates a brush using BtnColors object specified.
		/// </summary>
		/// <param name="btnColors">BtnCalors object.</param>
		/// <param name="r">The rectangle the brush should be painted.</param>
		/// <param name="gradHorz">Indicates of a horizontal or vertical gradient should be used.</param>
		/// <returns>New brush object.</returns>
		public Brush CreateTopDownBrush(VsdOffice2007.BtnColors btnColors, Rectangle r, bool gradHorz)
		{
			// A zero-sized rectangle cannot hold a gradient, so a new transparent brush is
			// returned. The caller owns this brush, unlike the cached ones.
			if(r.Height == 0 || r.Width == 0)
			{
				return new SolidBrush(Color.Transparent);
			}

			Brush b = null;

			// A theme image takes priority; the color stops are used only when no image brush is
			// made.
			if(btnColors.Theme != null && btnColors.Theme.Background != null)
			{
				b = Office2007ThemeRenderer.CreateBrush3(btnColors.Theme, r);
			}
			
			if(b == null)
			{
				b = this.CreateBrush(btnColors.TopDownColors, btnColors.TopDownPositions, r, gradHorz);
			}
			
			return b;
		}

		/// <summary>
		/// Creates a brush using specified parameters.
		/// </summary>
		/// <param name="c1">First color of the gradient.</param>
		/// <param name="c2">The second color of the gradient.</param>
		/// <param name="r">The rectangle the brush should be painted.</param>
		/// <param name="gradHorz">Indicates of a horizontal or vertical gradient should be used.</param>
		/// <returns>An instance of the Brush object.</returns>
		public Brush CreateBrush2(Color c1, Color c2, Rectangle r, bool gradHorz)
		{
			return GetLinearGradientBrush(new Color[]{c1, c2}, new float[]{0.0f, 1.0f}, r, gradHorz);
		}

		/// <summary>
		/// Creates a brush using specified parameters.
		/// </summary>
		/// <param name="c">The array of colors of the gradient.</param>
		/// <param name="koef">The array of corresponding floating point values within each specified color.</param>
		/// <param name="r">The rectangle the brush should be painted.</param>
		/// <param name="gradHorz">Indicates of a horizontal or vertical gradient should be used.</param>
		/// <returns>An instance of the Brush object.</returns>
		public Brush CreateBrush(Color[] c, float[] koef, Rectangle r, bool gradHorz)
		{
			return GetLinearGradientBrush(c, koef, r, gradHorz);
		}

		/// <summary>
		/// Creates a brush using specified parameters.
		/// </summary>
		/// <param name="color1">First color of the gradient.</param>
		/// <param name="color2">The second color of the gradient.</param>
		/// <param name="r">The rectangle the brush should be painted.</param>
		/// <param name="gradHorz">Indicates of a horizontal or vertical gradient should be used.</param>
		/// <returns>An instance of the Brush object.</returns>
		public Brush CreateForeBrush(Color color1, Color color2, Rectangle r, bool gradHorz)
		{
			// Same as CreateBrush except that a background image is ignored, so foreground drawing
			// stays visible.
			if(color2.IsEmpty || r.IsEmpty || color1.ToArgb() == color2.ToArgb())
			{
				return GetSolidBrush(color1);
			}
			return GetLinearGradientBrush(color1, color2, r, gradHorz);
		}

		/// <summary>
		/// Creates a brush using specified parameters.
		/// </summary>
		/// <param name="color1">The color should be used.</param>
		/// <returns>An instance of the Brush object.</returns>
		public Brush CreateBrush(Color color1)
		{
			// An empty second color forces the solid path, unless a background image makes it
			// transparent.
			return CreateBrush(color1, Color.Empty, Rectangle.Empty, false);
		}

		/// <summary>
		/// Creates a brush using specified parameters.
		/// </summary>
		/// <param name="color1">The color should be used.</param>
		/// <returns>An instance of the Brush object.</returns>
		public Brush CreateForeBrush(Color color1)
		{
			return GetSolidBrush(color1);
		}

		/// <summary>
		/// Creates a pen using specified parameters.
		/// </summary>
		/// <param name="color1">The color should be used.</param>
		/// <returns>An instance of the Pen object.</returns>
		public Pen CreatePen(Color color1)
		{
			return GetPen(color1, 1.0f);
		}

		/// <summary>
		/// Creates a pen using specified parameters.
		/// </summary>
		/// <param name="color1">The color should be used.</param>
		/// <param name="w">Width of the pen.</param>
		/// <returns>An instance of the Pen object.</returns>
		public Pen CreatePen(Color color1, float w)
		{
			return GetPen(color1, w);
		}

		/// <summary>
		/// Resets the VisualStyle.
		/// </summary>
		public void Reset()
		{
			ResetForeColor();
			ResetBackColor();
			ResetBackImage();
			ResetBackHiColor();
			ResetForeHiColor();

			DisposeBrushes();
			DisposePens();
			InternalReset();

			if(bar != null)
			{
				bar.StyleDescriptorChanged();
			}
		}

		internal void CopyFrom(VisualStyleDescriptor sd)
		{
			this.backColor = sd.backColor;
			this.foreColor = sd.foreColor;
			this.backHiColor = sd.backHiColor;
			this.foreHiColor = sd.foreHiColor;
			this.backImage = sd.backImage;
			this.backImageLayout = sd.backImageLayout;
			this.backImageInImageBar = sd.backImageInImageBar;

			DisposeBrushes();
			DisposePens();
			InternalReset();

			if(bar != null)
			{
				bar.StyleDescriptorChanged();
			}
		}

		internal void CopyWithOverrides(VisualStyleDescriptor sd, Color backColor, Color foreColor, Color backHiColor, Color foreHiColor, ImageLayout backImageLayout, Image backImage)
		{
			this.backColor = backColor.IsEmpty ? sd.backColor : backColor;
			this.foreColor = foreColor.IsEmpty ? sd.foreColor : foreColor; 
			this.backHiColor = backHiColor.IsEmpty ? sd.backHiColor : backHiColor; 
			this.foreHiColor = foreHiColor.IsEmpty ? sd.foreHiColor : foreHiColor;

			// The source image and layout are inherited only when neither an image nor a back
			// color is overridden; an explicit back color alone clears the image.
			this.backImage = backImage == null && backColor.IsEmpty ? sd.backImage : backImage; 
			this.backImageLayout = backImage == null && backColor.IsEmpty ? sd.backImageLayout : backImageLayout;
			this.backImageInImageBar = sd.backImageInImageBar;

			DisposeBrushes();
			DisposePens();
			InternalReset();

			if(bar != null)
			{
				bar.StyleDescriptorChanged();
			}
		}

		#endregion

		#region Resset Functions
		private void ResetBackColor()
		{
			// The default applies only when no control is bound. Otherwise the first
			// non-transparent back color up the parent chain wins, and if every control is
			// transparent the bar's own BackColor is used.
			this.backColor = DefaultBackColor;
			if(bar != null)
			{
				Control backColorSource = GetBackColorSource(bar.Control);
				if(backColorSource != null)
				{
					if(backColorSource is ICalviNixBar)
					{
						this.backColor = ((ICalviNixBar)backColorSource).BackColor;
					}
					else
					{
						this.backColor = backColorSource.BackColor;
					}
				}
                else
                {
                    this.backColor = bar.BackColor;
                }
			}
		}

		private void ResetForeColor()
		{
			this.foreColor = SystemColors.ControlText;
			if(bar != null)
			{
				this.foreColor = bar.ForeColor;
			}
		}

		private void ResetBackHiColor()
		{
			this.backHiColor = DefaultBackHiColor;
			if(bar != null)
			{
				this.backHiColor = bar.BackHiColor;
			}
		}

		private void ResetForeHiColor()
		{
			this.foreHiColor = DefaultForeHiColor;
			if(bar != null)
			{
				this.foreHiColor = bar.ForeHiColor;
			}
		}

		private void ResetBackImage()
		{
			this.backImage = null;
			if(bar != null)
			{
				// The image follows the same source control as the back color; with no such
				// control it stays null and the layout keeps its previous value.
				Control backColorSource = GetBackColorSource(bar.Control);
				if(backColorSource != null)
				{
					this.backImage = backColorSource.BackgroundImage;
					this.backImageLayout = backColorSource.BackgroundImageLayout;
				}
			}
		}
		#endregion

		#region Helpers

		/// <summary>
		/// Pens are cached by a hash of color and width, not by the values themselves. Two
		/// different keys with the same hash share one pen. Returned pens belong to the cache and
		/// must not be disposed by callers.
		/// </summary>
		private Pen GetPen(Color a, float b)
		{
			int h = a.GetHashCode() ^ b.GetHashCode();
			Pen pen = pens[h] as Pen;
			if(pen == null)
			{
				pen = new Pen(a, b);
				pens.Add(h, pen);
			}
			return pen;
		}

		/// <summary>
		/// Solid brushes are cached by color hash and belong to the descriptor until DisposeBrushes
		/// runs.
		/// </summary>
		private Brush GetSolidBrush(Color a)
		{
			int h = a.GetHashCode();
			Brush brush = brushes[h] as Brush;
			if(brush == null)
			{
				brush = new SolidBrush(a);
				brushes.Add(h, brush);
			}
			return brush;
		}

		/// <summary>
		/// The key folds both colors, the rectangle and the direction into one hash, so each
		/// distinct rectangle adds a new cached brush until the next reset.
		/// </summary>
		private Brush GetLinearGradientBrush(Color a, Color b, Rectangle c, bool d)
		{
			int h = unchecked(a.GetHashCode() * 31) ^ b.GetHashCode() ^ c.GetHashCode() ^ d.GetHashCode();
			Brush brush = brushes[h] as Brush;
			if (brush == null)
			{
				brush = new LinearGradientBrush(c, a, b, d ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical);
				brushes.Add(h, brush);
			}
			return brush;
		}

		/// <summary>
		/// The key is built from the array contents, so arrays holding equal colors and positions
		/// share one cached brush.
		/// </summary>
		private Brush GetLinearGradientBrush(Color[] a, float[] b, Rectangle c, bool d)
		{
			int h = c.GetHashCode() ^ d.GetHashCode();
			unchecked
			{
				for (int i = 0; i < a.Length; i++)
					h = h * 31 + a[i].GetHashCode();
				for (int i = 0; i < b.Length; i++)
					h = h * 31 + b[i].GetHashCode();
			}
			LinearGradientBrush brush = brushes[h] as LinearGradientBrush;
			if (brush == null)
			{
				// A zero-sized rectangle returns an uncached new solid brush of the first color,
				// or white when there are no colors; the caller owns it.
				if(c.Height == 0 || c.Width == 0)
				{
					if(a.Length == 0)
					{
						return new SolidBrush(Color.White);
					}
					return new SolidBrush(a[0]);
				}
				ColorBlend ncb = new ColorBlend( a.Length );
				ncb.Colors = a;
				ncb.Positions = b;
				// construct the gradient brush from the rectangle object
				brush = new LinearGradientBrush(c, Color.Empty, Color.Empty, d ? 0.0f : 90.0f);
				brush.InterpolationColors = ncb;
				brushes.Add(h, brush);
			}
			return brush;
		}

		/// <summary>
		/// Disposes every cached brush and the texture brush, so anything returned earlier from the
		/// cache becomes invalid.
		/// </summary>
		internal void DisposeBrushes()
		{
			foreach(DictionaryEntry o in brushes)
			{
				((Brush)o.Value).Dispose();
			}
			brushes.Clear();
			if(this.backBrush != null)
				this.backBrush.Dispose();
			this.backBrush = null;
		}

		internal void DisposePens()
		{
			foreach(DictionaryEntry o in pens)
			{
				((Pen)o.Value).Dispose();
			}
			pens.Clear();
		}

		/// <summary>
		/// Walks up the parent chain to the first control whose back color is not Transparent. For
		/// a command bar its own BackColor is checked first, then the Control's. Returns null when
		/// every level is transparent or ctrl is null.
		/// </summary>
		private Control GetBackColorSource(Control ctrl)
		{
			if(ctrl != null)
			{
				if(ctrl is ICalviNixBar)
				{
					if(!((ICalviNixBar)ctrl).BackColor.Equals(Color.Transparent))
					{
						return ctrl;
					}
				}
				if(!ctrl.BackColor.Equals(Color.Transparent))
				{
					return ctrl;
				}
				if(ctrl.Parent != null)
				{ 
					return GetBackColorSource(ctrl.Parent);
				}
			}
			return null;
		}
		#endregion

		/// <summary>
		/// Runs after every reset or copy, after the caches are cleared. Overrides must call the
		/// base so the image bar flag is refreshed.
		/// </summary>
		protected virtual void InternalReset()
		{
			if(bar is C1MainMenu)
				this.backImageInImageBar = ((C1MainMenu)this.bar).BackImageInImageBar;

			if(bar is C1ToolBar)
				this.backImageInImageBar = ((C1ToolBar)this.bar).BackImageInImageBar;
		}

		/// <summary>
		/// Gets or sets the instance of the Bar that is bond with the style descriptor.
		/// </summary>
		protected IC1StyledControl Bar
		{
			get{ return bar; }
			set{ bar = value; }
		}

		#region VisualStyleDescriptorConverter

		/// <summary>
		/// Shows the descriptor as a fixed label in a property grid while still letting its
		/// properties expand.
		/// </summary>
		public class VisualStyleDescriptorConverter : TypeConverter
		{
			protected string Text
			{
				get{ return "(VisualStyleDescriptor)"; }
			}

			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
			{
				if (type == typeof(string)) 
				{
					return this.Text;
				}
				return base.ConvertTo(context, culture, value, type);
			}
		}
		#endregion
	}
}
