/*
 * Supplies an abstract per-control palette of colors, fonts, background image and cached GDI+
 * brushes and pens for painting styled bars. The static factory picks the concrete subclass from
 * the control's theme flag or its VisualStyleBase. Reset reads colors and the background image
 * from the bar, walking up past transparent parents. It then disposes the cached brushes and pens,
 * runs the subclass hook InternalReset and notifies the bar through StyleDescriptorChanged.
 * CopyFrom ends with the same steps. Cached brushes and pens belong to the descriptor and are
 * disposed on reset or Dispose.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Win;

using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix
{
	internal abstract class VisualStyleDescriptor : IDisposable
	{
		/// <summary>
		/// The styled control this descriptor paints for; it may be null, in which case the
		/// Set*FromBar methods keep their defaults and no change notification is sent.
		/// </summary>
		private IC1StyledControl _bar;
		private TextureBrush _backImageBrush;

		public abstract LookAndFeelEnum LookAndFeel { get; }
		public abstract VisualStyle VisualStyle { get; }

		/// <summary>
		/// Gives the descriptor a fixed text in a property grid while still letting the grid expand
		/// its properties.
		/// </summary>
		public class VisualStyleDescriptorConverter : System.ComponentModel.TypeConverter
		{
			protected string Text
			{
				get
				{
					return "(VisualStyleDescriptor)";
				}
			}

			public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			/// <summary>
			/// Only conversion to string is handled here, always yielding the fixed placeholder
			/// text; every other target type goes to the base converter.
			/// </summary>
			public override object ConvertTo(
				System.ComponentModel.ITypeDescriptorContext context,
				System.Globalization.CultureInfo culture, 
				object value, 
				Type type)
			{
				if (type == typeof(string))
				{
					return Text;
				}

				return base.ConvertTo(context, culture, value, type);
			}

			public VisualStyleDescriptorConverter() { }
		}

		#region Class Factory

		/// <summary>
		/// The theme check comes first, so a control implementing IC1ThemeControlEx with UseTheme
		/// set gets VsdThemes whatever its VisualStyleBase is.
		/// </summary>
		public static VisualStyleDescriptor CreateStyleDescriptor(IC1StyledControl bar)
		{
			if ((bar is IC1ThemeControlEx) && ((IC1ThemeControlEx)bar).UseTheme)
			{
				return new VsdThemes(bar);
			}
			switch (bar.VisualStyleBase)
			{
				case VisualStyle.Classic:
					return new VsdClassic(bar);
				case VisualStyle.OfficeXP:
					return new VsdOfficeXP(bar);
				case VisualStyle.System:
					return new VsdOffice2010System(bar);
				case VisualStyle.WindowsXP:
				case VisualStyle.Custom:
				default:
					// WindowsXP, Custom and any unlisted value get VsdWindowsXP only when
					// XPTheme.Available is true, otherwise VsdOfficeXP; the cast gives the
					// conditional a common type.
					return XPTheme.Available ? (VisualStyleDescriptor)new VsdWindowsXP(bar) : new VsdOfficeXP(bar);
				case VisualStyle.Office2003Blue:
				case VisualStyle.Office2003Olive:
				case VisualStyle.Office2003Silver:
					return new VsdOffice2003(bar);
				case VisualStyle.Office2007Blue:
					return new VsdOffice2007Blue(bar);
				case VisualStyle.Office2007Silver:
					return new VsdOffice2007Silver(bar);
				case VisualStyle.Office2007Black:
					return new VsdOffice2007Black(bar);
             	case VisualStyle.Office2010Blue:
					return new VsdOffice2010Blue(bar);
                case VisualStyle.Office2010Silver:
					return new VsdOffice2010Silver(bar);
                case VisualStyle.Office2010Black:
					return new VsdOffice2010Black(bar);				
			}
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Releases the cached brushes and pens through the virtual overload so subclasses can add
		/// their own cleanup.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Nothing is released when disposing is false.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				ResetBrushes();
				ResetPens();
			}
		}
		#endregion

		#region ** Blend Colors
		/// <summary>
		/// Blends each RGB channel linearly and returns an opaque color, dropping alpha. Example: R
		/// 100 to 200 at 0.25 gives dr = 25, so R = 125. Each delta is truncated toward zero. A
		/// factor outside 0..1 is clamped per channel: R 200 to 250 at 2 gives 300, stored as 255.
		/// </summary>
		internal static Color BlendColors(Color c1, Color c2, float percentOfC2)
		{
			int dr = (int)((c2.R - c1.R) * percentOfC2);
			int dg = (int)((c2.G - c1.G) * percentOfC2);
			int db = (int)((c2.B - c1.B) * percentOfC2);
			return Color.FromArgb(
				MakeValidByte(c1.R + dr),
				MakeValidByte(c1.G + dg),
				MakeValidByte(c1.B + db));
		}
		private static int MakeValidByte(int b)
		{
			return Math.Max(Math.Min(b, 255), 0);
		}
		#endregion

		#region Bits Per Pixel - Color Depth

		/// <summary>
		/// Placeholder depth, replaced in the constructor by the measured screen value.
		/// </summary>
		int _bitsPerPixel = 4;
		/// <summary>
		/// Asks the screen device context for its color depth; any exception yields 4. The DC is
		/// released in finally only when it was actually obtained.
		/// </summary>
		private static int _calcBitsPerPixel()
		{
			int BitsPerPixel = 4;
			IntPtr hDC = IntPtr.Zero;
			try
			{
				hDC = Win32.GetDC(IntPtr.Zero);
				BitsPerPixel = Win32.GetDeviceCaps(hDC, 12);
			}
			catch
			{
				BitsPerPixel = 4;
			}
			finally
			{
				if (hDC != IntPtr.Zero)
				{
					Win32.ReleaseDC(IntPtr.Zero, hDC);
				}
			}
			return BitsPerPixel;
		}
		#endregion Bits Per Pixel - Color Depth

		#region Creator & Properties

		/// <summary>
		/// Color depth is measured once per descriptor; the colors stay at the system defaults
		/// below until Reset or CopyFrom fills them.
		/// </summary>
		public VisualStyleDescriptor(IC1StyledControl bar)
		{
			_bar = bar;
			_bitsPerPixel = VisualStyleDescriptor._calcBitsPerPixel();
		}
		Color _backColor = SystemColors.Control;
		Color _foreColor = SystemColors.ControlText;
		Color _backHiColor = SystemColors.Highlight;
		Color _foreHiColor = SystemColors.HighlightText;
		ImageLayout _imageLayout = ImageLayout.Tile;

		public System.Drawing.Color BackColor
		{
			get
			{
				return _backColor;
			}
		}

		/// <summary>
		/// Subclasses may give navigation areas their own background; by default it is the bar's
		/// BackColor.
		/// </summary>
		public virtual System.Drawing.Color NavBackColor
		{
			get
			{
				return BackColor;
			}
		}

		public System.Drawing.Color ForeColor
		{
			get
			{
				return _foreColor;
			}
		}
		public System.Drawing.Color BackHiColor
		{
			get
			{
				return _backHiColor;
			}
		}
		public System.Drawing.Color ForeHiColor
		{
			get
			{
				return _foreHiColor;
			}
		}
		public virtual System.Drawing.Color ForeDisColor
		{
			get
			{
				return SystemColors.GrayText;
			}
		}

		public virtual System.Drawing.Color DefaultBackColor { get { return SystemColors.Control; } }
		public virtual System.Drawing.Color DefaultBackHiColor { get { return SystemColors.Highlight; } }
		public virtual System.Drawing.Color DefaultForeColor { get { return SystemColors.ControlText; } }
		public virtual System.Drawing.Color DefaultForeHiColor { get { return SystemColors.HighlightText; } }
		// web topic link/page captions
		public virtual System.Drawing.Color DefaultTopicLinkTextColor { get { return SystemColors.WindowText; } }
		public virtual System.Drawing.Color DefaultTopicLinkTextColorHot { get { return SystemColors.WindowText; } }
		public virtual System.Drawing.Color DefaultTopicLinkTextColorDisabled { get { return SystemColors.GrayText; } }
		Font _defaultTopicLinkTextFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(204)));
		public virtual Font DefaultTopicLinkTextFont { get { return _defaultTopicLinkTextFont; } }
		/// <summary>
		/// Returns a newly built underlined copy of the link font on every read.
		/// </summary>
		public virtual Font DefaultTopicLinkTextFontHot { get { return new Font(_defaultTopicLinkTextFont, FontStyle.Underline); } }

		/// <summary>
		/// One bold font shared by all page caption font properties below.
		/// </summary>
		Font _defaultTopicPageTextFont = new Font(Control.DefaultFont, FontStyle.Bold);

		public virtual System.Drawing.Color DefaultPageCaptionForeColor { get { return SystemColors.ControlText; } }
		public virtual System.Drawing.Color SpecialPageCaptionForeColor { get { return SystemColors.ActiveCaptionText; } }
		public virtual System.Drawing.Color DefaultPageCaptionForeColorHot { get { return SystemColors.ControlText; } }
		public virtual System.Drawing.Color SpecialPageCaptionForeColorHot { get { return SystemColors.ActiveCaptionText; } }
		public virtual System.Drawing.Color DefaultPageCaptionForeColorPressed { get { return SystemColors.ControlText; } }
		public virtual System.Drawing.Color SpecialPageCaptionForeColorPressed { get { return SystemColors.ActiveCaptionText; } }
		public virtual Font DefaultPageCaptionFont { get { return _defaultTopicPageTextFont; } }
		public virtual Font SpecialPageCaptionFont { get { return _defaultTopicPageTextFont; } }
		public virtual Font DefaultPageCaptionFontHot { get { return _defaultTopicPageTextFont; } }
		public virtual Font SpecialPageCaptionFontHot { get { return _defaultTopicPageTextFont; } }
		public virtual Font DefaultPageCaptionFontPressed { get { return _defaultTopicPageTextFont; } }
		public virtual Font SpecialPageCaptionFontPressed { get { return _defaultTopicPageTextFont; } }
		/// <summary>
		/// SystemBrushes hands out SolidBrush instances, so the cast yields the system color.
		/// </summary>
		public virtual System.Drawing.Color DefaultPageCaptionBackColor { get { return ((SolidBrush)SystemBrushes.InactiveBorder).Color; } }
		public virtual System.Drawing.Color SpecialPageCaptionBackColor { get { return ((SolidBrush)SystemBrushes.ActiveCaption).Color; } }
		public virtual System.Drawing.Color DefaultPageCaptionBackColorHot { get { return ((SolidBrush)SystemBrushes.InactiveBorder).Color; } }
		public virtual System.Drawing.Color SpecialPageCaptionBackColorHot { get { return ((SolidBrush)SystemBrushes.ActiveCaption).Color; } }
		public virtual System.Drawing.Color DefaultPageCaptionBackColorPressed { get { return ((SolidBrush)SystemBrushes.InactiveBorder).Color; } }
		public virtual System.Drawing.Color SpecialPageCaptionBackColorPressed { get { return ((SolidBrush)SystemBrushes.ActiveCaption).Color; } }
		public virtual System.Drawing.Color DefaultPageBackColor { get { return ((SolidBrush)SystemBrushes.Window).Color; } }
		public virtual System.Drawing.Color SpecialPageBackColor { get { return ((SolidBrush)SystemBrushes.Window).Color; } }
		public virtual System.Drawing.Color DefaultPageArrowColor { get { return SystemColors.ControlText; } }
		public virtual System.Drawing.Color SpecialPageArrowColor { get { return SystemColors.ActiveCaptionText; } }
		public virtual System.Drawing.Color DefaultPageArrowColorHot { get { return SystemColors.ControlText; } }
		public virtual System.Drawing.Color SpecialPageArrowColorHot { get { return SystemColors.ActiveCaptionText; } }
		public virtual System.Drawing.Color DefaultPageArrowColorPressed { get { return SystemColors.ControlText; } }
		public virtual System.Drawing.Color SpecialPageArrowColorPressed { get { return SystemColors.ActiveCaptionText; } }
		public virtual System.Drawing.Color DefaultPageBorderColor { get { return SystemPens.InactiveBorder.Color; } }
		public virtual System.Drawing.Color SpecialPageBorderColor { get { return SystemPens.ActiveCaption.Color; } }

		public int BitsPerPixel
		{
			get
			{
				return _bitsPerPixel;
			}
		}

		System.Drawing.Image _backImage;
		public System.Drawing.Image BackImage
		{
			get
			{
				return _backImage;
			}
		}
		public ImageLayout BackImageLayout
		{
			get
			{
				return _imageLayout;
			}
		}
		bool _backImageInImageBar = false;
		/// <summary>
		/// For main menus and toolbars the flag is read live from the control; for CalviNixMenu it
		/// is the value copied by CopyFrom; any other bar, or none, gives false.
		/// </summary>
		public bool BackImageInImageBar
		{
			get
			{
				if (_bar == null)
					return false;
				if (_bar is C1MainMenu)
					return ((C1MainMenu)_bar).BackImageInImageBar;
				if (_bar is C1ToolBar)
					return ((C1ToolBar)_bar).BackImageInImageBar;
				if (_bar is CalviNixMenu)
					return _backImageInImageBar;
				return false;
			}
		}

		#endregion

		#region Atricubtes

		/// <summary>
		/// With a background image set, a transparent brush is returned so the image shows through.
		/// Otherwise a solid brush is used when color2 is empty, r is empty or both colors share
		/// one ARGB value. A gradient is used only when all three differ, e.g. White to Blue over a
		/// non-empty rectangle.
		/// </summary>
		public System.Drawing.Brush CreateBrush(System.Drawing.Color color1, System.Drawing.Color color2, System.Drawing.Rectangle r, bool gradHorz)
		{
			if (BackImage == null)
				if (color2.IsEmpty || r.IsEmpty || color1.ToArgb() == color2.ToArgb())
					return FindBrush(color1);
				else
					return FindBrush(color1, color2, r, gradHorz);
			return System.Drawing.Brushes.Transparent;
		}

		/// <summary>
		/// A zero-sized rectangle gets a new uncached transparent brush. Otherwise a theme brush is
		/// preferred, and the multi-stop TopDownColors gradient is used when no theme brush is set
		/// or none is produced.
		/// </summary>
		public System.Drawing.Brush CreateTopDownBrush(VsdOffice2007.BtnColors btnColors, Rectangle r, bool gradHorz)
		{
			if (r.Height == 0 || r.Width == 0)
				return new SolidBrush(Color.Transparent);
			Brush brush = null;
			if (btnColors.TopDownBrush != null && btnColors.TopDownBrush.ThemeBrush != null)
				brush = VsdThemes.GetBrush(btnColors.TopDownBrush, r);
			if (brush == null)
				brush = CreateBrush(btnColors.TopDownColors, btnColors.TopDownPositions, r, gradHorz);
			return brush;
		}

		/// <summary>
		/// Unlike CreateBrush, this ignores BackImage and always builds a two-stop gradient with
		/// positions 0 and 1.
		/// </summary>
		public System.Drawing.Brush CreateBrush2(System.Drawing.Color c1, System.Drawing.Color c2, System.Drawing.Rectangle r, bool gradHorz)
		{
			return FindBrush(new Color[] { c1, c2 }, new float[] { 0, 1 }, r, gradHorz);
		}

		public System.Drawing.Brush CreateBrush(System.Drawing.Color[] c, float[] koef, System.Drawing.Rectangle r, bool gradHorz)
		{
			return FindBrush(c, koef, r, gradHorz);
		}

		/// <summary>
		/// Same choice between solid and gradient as CreateBrush, but it ignores BackImage, so
		/// foreground paint is never made transparent.
		/// </summary>
		public System.Drawing.Brush CreateForeBrush(System.Drawing.Color color1, System.Drawing.Color color2, System.Drawing.Rectangle r, bool gradHorz)
		{
			if (color2.IsEmpty || r.IsEmpty || color1.ToArgb() == color2.ToArgb())
				return FindBrush(color1);
			else
				return FindBrush(color1, color2, r, gradHorz);
		}

		/// <summary>
		/// With no second color this yields a cached solid brush, or the transparent brush while a
		/// background image is set.
		/// </summary>
		public System.Drawing.Brush CreateBrush(System.Drawing.Color color1)
		{
			return CreateBrush(color1, System.Drawing.Color.Empty, System.Drawing.Rectangle.Empty, false);
		}
		public System.Drawing.Brush CreateForeBrush(System.Drawing.Color color1)
		{
			return FindBrush(color1);
		}
		public System.Drawing.Pen CreatePen(System.Drawing.Color color1)
		{
			return FindPen(color1, 1);
		}
		public System.Drawing.Pen CreatePen(Color color1, float w)
		{
			return FindPen(color1, w);
		}
		#endregion

		#region Reset & Override

		/// <summary>
		/// The order matters: colors and image are read first, then the caches are cleared so later
		/// brushes use the new colors. InternalReset runs after that, so subclasses derive values
		/// from the fresh BackColor. The bar is notified last.
		/// </summary>
		public void Reset()
		{
			SetForeColorFromBar();
			SetBackColorFromBar();
			SetBackImageFromBar();
			SetBackHiColorFromBar();
			SetForeHiColorFromBar();
			ResetBrushes();
			ResetPens();
			InternalReset();
			if (_bar != null) _bar.StyleDescriptorChanged();
		}

		/// <summary>
		/// Copies only palette, image and image-bar flag from c; _bar and the caches stay this
		/// descriptor's own, and the caches are rebuilt lazily.
		/// </summary>
		internal void CopyFrom(VisualStyleDescriptor c)
		{
			this._backColor = c._backColor;
			this._foreColor = c._foreColor;
			this._backHiColor = c._backHiColor;
			this._foreHiColor = c._foreHiColor;
			this._backImage = c._backImage;
			this._imageLayout = c._imageLayout;
			this._backImageInImageBar = c._backImageInImageBar;
			ResetBrushes();
			ResetPens();
			InternalReset();
			if (_bar != null) _bar.StyleDescriptorChanged();
		}

		/// <summary>
		/// A non-empty argument overrides the matching value from c. Image and layout come from c
		/// only when backImage is null and backColor is empty. Example: backColor Red with a null
		/// backImage leaves no image and takes the passed imageLayout.
		/// </summary>
		internal void CopyFrom(VisualStyleDescriptor c,
			Color backColor, Color foreColor,
			Color backHiColor, Color foreHiColor,
			ImageLayout imageLayout, Image backImage)
		{
			this._backColor = backColor.IsEmpty ? c._backColor : backColor;
			this._foreColor = foreColor.IsEmpty ? c._foreColor : foreColor;
			this._backHiColor = backHiColor.IsEmpty ? c._backHiColor : backHiColor;
			this._foreHiColor = foreHiColor.IsEmpty ? c._foreHiColor : foreHiColor;
			this._backImage = (backImage == null && backColor.IsEmpty) ? c._backImage : backImage;
			this._imageLayout = (backImage == null && backColor.IsEmpty) ? c._imageLayout : imageLayout;
			this._backImageInImageBar = c._backImageInImageBar;

			ResetBrushes();
			ResetPens();
			InternalReset();
			if (_bar != null) _bar.StyleDescriptorChanged();
		}

		/// <summary>
		/// Uses the first non-transparent control in the parent chain, preferring an ICalviNixBar's
		/// own BackColor. If the whole chain is transparent, the bar's BackColor is used.
		/// </summary>
		private void SetBackColorFromBar()
		{
			_backColor = DefaultBackColor;
			if (_bar != null)
			{
				Control nonTrElem = NonTransparent(_bar.Control);
				if (nonTrElem != null)
				{
					if (nonTrElem is ICalviNixBar)
						_backColor = ((ICalviNixBar)nonTrElem).BackColor;
					else
						_backColor = nonTrElem.BackColor;
				}
				else _backColor = (_bar).BackColor;
			}
		}

		private void SetForeColorFromBar()
		{
			this._foreColor = SystemColors.ControlText;
			if (_bar != null)
			{
				this._foreColor = _bar.ForeColor;
			}
		}

		private void SetBackHiColorFromBar()
		{
			this._backHiColor = DefaultBackHiColor;
			if (_bar != null)
			{
				this._backHiColor = _bar.BackHiColor;
			}
		}

		private void SetForeHiColorFromBar()
		{
			this._foreHiColor = DefaultForeHiColor;
			if (_bar != null)
			{
				this._foreHiColor = _bar.ForeHiColor;
			}
		}

		/// <summary>
		/// The image is cleared first, but the layout keeps its previous value when no
		/// non-transparent control is found.
		/// </summary>
		private void SetBackImageFromBar()
		{
			this._backImage = null;
			if (_bar != null)
			{
				Control nonTrElem = NonTransparent(_bar.Control);
				if (nonTrElem != null)
				{
					this._backImage = nonTrElem.BackgroundImage;
					this._imageLayout = nonTrElem.BackgroundImageLayout;
				}
			}
		}

		/// <summary>
		/// Caches keyed by hash codes combined from each call's inputs; entries live until
		/// ResetBrushes or ResetPens.
		/// </summary>
		Hashtable _brushes = new Hashtable();
		Hashtable _pens = new Hashtable();

		/// <summary>
		/// The key XORs the color hash with the width hash, so a pen is reused for any later
		/// request with the same color and width.
		/// </summary>
		private Pen FindPen(Color c, float w)
		{
			int hc = c.GetHashCode() ^ w.GetHashCode();
			Pen pen = _pens[hc] as Pen;
			if (pen == null)
			{
				pen = new Pen(c, w);
				_pens.Add(hc, pen);
			}
			return pen;
		}
		private Brush FindBrush(Color c)
		{
			int hc = c.GetHashCode();
			Brush brush = _brushes[hc] as Brush;
			if (brush == null)
			{
				brush = new SolidBrush(c);
				_brushes.Add(hc, brush);
			}
			return brush;
		}
		private Brush FindBrush(Color c1, Color c2, Rectangle r, bool hz)
		{
			// Multiplying c1's hash by 31 keeps swapped colors apart; a plain XOR of the two would
			// make Red-to-Blue and Blue-to-Red share a key.
			int hc = unchecked(c1.GetHashCode() * 31) ^ c2.GetHashCode() ^ r.GetHashCode() ^ hz.GetHashCode();
			Brush brush = _brushes[hc] as Brush;
			if (brush == null)
			{
				brush = new LinearGradientBrush(r, c1, c2, hz ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical);
				_brushes.Add(hc, brush);
			}
			return brush;
		}
		private Brush FindBrush(Color[] c, float[] koef, Rectangle r, bool hz)
		{
			// The key is built from the array contents, so equal color arrays passed as new
			// instances share one cached brush.
			int hc = r.GetHashCode() ^ hz.GetHashCode();
			unchecked
			{
				for (int i = 0; i < c.Length; i++)
					hc = hc * 31 + c[i].GetHashCode();
				for (int i = 0; i < koef.Length; i++)
					hc = hc * 31 + koef[i].GetHashCode();
			}
			LinearGradientBrush brush = _brushes[hc] as LinearGradientBrush;
			if (brush == null)
			{
				// A gradient needs a non-zero rectangle, so a solid brush of the first color
				// (white for an empty array) is returned instead; it is not cached, so each call
				// creates a new one.
				if (r.Height == 0 || r.Width == 0)
				{
					if (c.Length == 0)
						return new SolidBrush(System.Drawing.Color.White);
					return new SolidBrush(c[0]);
				}

				// ColorBlend requires as many positions as colors, starting at 0 and ending at 1,
				// so koef must match c in length.
				ColorBlend cb = new ColorBlend(c.Length);
				cb.Colors = c;
				cb.Positions = koef;
				// Angle 0 is horizontal and 90 vertical; the empty end colors are placeholders
				// that InterpolationColors replaces.
				brush = new LinearGradientBrush(r, Color.Empty, Color.Empty, hz ? 0 : 90);
				brush.InterpolationColors = cb;
				_brushes.Add(hc, brush);
			}
			return brush;
		}

		/// <summary>
		/// Every brush handed out from the cache is disposed here, so callers must not keep them
		/// across a reset.
		/// </summary>
		internal void ResetBrushes()
		{
			foreach (DictionaryEntry de in _brushes)
				(de.Value as Brush).Dispose();
			_brushes.Clear();
			if (_backImageBrush != null)
				_backImageBrush.Dispose();
			_backImageBrush = null;
		}
		internal void ResetPens()
		{
			foreach (DictionaryEntry de in _pens)
				(de.Value as Pen).Dispose();
			_pens.Clear();
		}

		/// <summary>
		/// Recurses up the Parent chain and returns the first control whose BackColor is not
		/// Transparent. It returns null when c is null or every ancestor is transparent.
		/// </summary>
		private Control NonTransparent(Control c)
		{
			if (c != null)
			{
				// ICalviNixBar may report a BackColor different from Control.BackColor, so it is
				// checked first.
				if (c is ICalviNixBar && !((ICalviNixBar)c).BackColor.Equals(Color.Transparent))
				{
					return c;
				}
				if (!c.BackColor.Equals(Color.Transparent))
				{
					return c;
				}
				if (c.Parent != null)
				{
					return NonTransparent(c.Parent);
				}
				return null;
			}
			return null;
		}
		#endregion

		#region Internal Reset

		/// <summary>
		/// The base refreshes the image-bar flag from main menus and toolbars; overrides should
		/// call it before deriving their own values.
		/// </summary>
		protected virtual void InternalReset()
		{
			if (_bar is C1MainMenu)
				_backImageInImageBar = ((C1MainMenu)_bar).BackImageInImageBar;
			if (_bar is C1ToolBar)
				_backImageInImageBar = ((C1ToolBar)_bar).BackImageInImageBar;
		}

		/// <summary>
		/// Setting the bar here triggers no reset; the next Reset reads from the new control.
		/// </summary>
		protected IC1StyledControl Bar
		{
			get { return _bar; }
			set { _bar = value; }
		}

		#endregion
	}
}
