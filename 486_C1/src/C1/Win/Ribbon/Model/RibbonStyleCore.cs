// Written from its callers: the newer ribbon's style object (RibbonStyle), the kinds of style brush, the custom
// brush sources and the DPI interface that the style sets of RibbonStyle.cs and StyleGlyphSet.cs name stood in no
// part. RibbonStyle holds the six sets, raises StyleChanged when one of them changes (once per outermost
// BeginUpdate/EndUpdate pair), as the older ribbon's RibbonStyle (111_C1WinC1Ribbon) does; the brush names are
// those the callers use.
using System;
using System.Drawing;

namespace C1.Win.Ribbon
{
	/// <summary>The brushes a ribbon style sets; None (index 0) is never stored.</summary>
	public enum StyleBrush
	{
		None,
		AppMenuBackground,
		AppMenuHotItem,
		AppMenuPressedItem,
		BackstageTopPanelBackground,
		FormActive,
		FormActiveButton,
		FormActiveCloseButton,
		FormAppMenuHotButton,
		FormAppMenuPressedButton,
		FormBackstageTitle,
		FormCloseHotButton,
		FormHotButton,
		FormHotButtonActive,
		FormHotButtonInactive,
		FormHotCloseButton,
		FormHotCloseButtonActive,
		FormHotCloseButtonInactive,
		FormInactive,
		FormInactiveButton,
		FormInactiveCloseButton,
		FormInactiveHotButton,
		FormInactiveHotCloseButton,
		FormPressedButton,
		FormPressedCloseButton,
		FormTextActiveBrush,
		FormTextInactiveBrush,
		FormTitleActive,
		FormTitleInactive,
		FormZoomedCloseHotButton,
		FormZoomedHotButton,
		Hot,
		TabBackground2
	}

	/// <summary>A custom source of a style brush (a colour, a gradient, ...).</summary>
	public abstract class BrushSource
	{
		/// <summary>True if each brush is made for the bounds it paints and disposed after use; else one brush is kept.</summary>
		public virtual bool DisposeAfterUse
		{
			get { return false; }
		}

		/// <summary>Makes the brush for the given bounds (empty when the brush is kept).</summary>
		public abstract Brush GetBrush(Rectangle bounds);
	}

	/// <summary>A brush source of one colour.</summary>
	public class SolidColorSource : BrushSource
	{
		private readonly Color _color;

		public SolidColorSource(Color color)
		{
			_color = color;
		}

		/// <summary>The colour.</summary>
		public Color Color
		{
			get { return _color; }
		}

		public override Brush GetBrush(Rectangle bounds)
		{
			return new SolidBrush(_color);
		}

		public override bool Equals(object obj)
		{
			SolidColorSource other = obj as SolidColorSource;
			return other != null && other._color == _color;
		}

		public override int GetHashCode()
		{
			return _color.GetHashCode();
		}
	}

	/// <summary>A control that scales logical sizes and images to its device's DPI.</summary>
	internal interface ISupportDpi
	{
		int LogicalToDeviceUnits(int value);
		Size LogicalToDeviceUnits(Size value);
		void ScaleBitmapLogicalToDevice(ref Bitmap bitmap);
	}

	/// <summary>Copies images, so that a style keeps its own copy of a glyph.</summary>
	internal static class ImageCloner
	{
		/// <summary>A copy of the image, or null for none.</summary>
		internal static Image Clone(Image image)
		{
			return image == null ? null : (Image)image.Clone();
		}
	}

	/// <summary>The look of a ribbon: its brushes, colours, constants, flags, fonts and glyphs.</summary>
	public class RibbonStyle : IDisposable
	{
		private readonly StyleBrushSet _brushSet;
		private readonly StyleColorSet _colorSet;
		private readonly StyleConstSet _constSet;
		private readonly StyleFlagSet _flagSet;
		private readonly StyleFontSet _fontSet;
		private readonly StyleGlyphSet _glyphSet;
		private int _updating;
		private bool _changed;

		/// <summary>Occurs when a value of the style changes (once per outermost BeginUpdate/EndUpdate pair).</summary>
		public event EventHandler StyleChanged;

		public RibbonStyle()
		{
			_brushSet = new StyleBrushSet(this);
			_colorSet = new StyleColorSet(this);
			_constSet = new StyleConstSet(this);
			_flagSet = new StyleFlagSet(this);
			_fontSet = new StyleFontSet(this);
			_glyphSet = new StyleGlyphSet(this);
		}

		public StyleBrushSet BrushSet
		{
			get { return _brushSet; }
		}

		public StyleColorSet ColorSet
		{
			get { return _colorSet; }
		}

		public StyleConstSet ConstSet
		{
			get { return _constSet; }
		}

		public StyleFlagSet FlagSet
		{
			get { return _flagSet; }
		}

		public StyleFontSet FontSet
		{
			get { return _fontSet; }
		}

		public StyleGlyphSet GlyphSet
		{
			get { return _glyphSet; }
		}

		/// <summary>Holds StyleChanged back until the matching EndUpdate.</summary>
		public void BeginUpdate()
		{
			_updating++;
		}

		/// <summary>Ends a BeginUpdate; the outermost raises StyleChanged once if anything changed meanwhile.</summary>
		public void EndUpdate()
		{
			if (_updating > 0 && --_updating == 0 && _changed)
				OnStyleChanged();
		}

		/// <summary>A set changed a value.</summary>
		internal void OnStyleChanged()
		{
			if (_updating > 0)
			{
				_changed = true;
				return;
			}
			_changed = false;
			EventHandler h = StyleChanged;
			if (h != null)
				h(this, EventArgs.Empty);
		}

		private ThemeColor _themeColor = ThemeColor.Blue;
		private ThemeLightness _themeLightness = ThemeLightness.Colorful;
		private int _dpi = 96;

		/// <summary>The theme colour the style was made for.</summary>
		internal ThemeColor p_a
		{
			get { return _themeColor; }
		}

		/// <summary>The theme lightness the style was made for.</summary>
		internal ThemeLightness p_b
		{
			get { return _themeLightness; }
		}

		/// <summary>The DPI the style's sizes are for.</summary>
		internal int Dpi
		{
			get { return _dpi; }
		}

		/// <summary>Takes the theme colour and lightness of another style (a copy: no StyleChanged).</summary>
		internal void m_d(ThemeColor themeColor, ThemeLightness themeLightness)
		{
			_themeColor = themeColor;
			_themeLightness = themeLightness;
		}

		/// <summary>Changes the theme colour and lightness; StyleChanged follows if either changed.</summary>
		public void Update(ThemeColor themeColor, ThemeLightness themeLightness)
		{
			if (_themeColor == themeColor && _themeLightness == themeLightness)
				return;
			_themeColor = themeColor;
			_themeLightness = themeLightness;
			OnStyleChanged();
		}

		/// <summary>
		/// Makes the style anew for a theme colour and lightness: the colours and brushes set on it are dropped
		/// (keepFonts: the font changes stay). StyleChanged follows.
		/// </summary>
		internal void Refresh(ThemeColor themeColor, ThemeLightness themeLightness, bool keepFonts)
		{
			BeginUpdate();
			_themeColor = themeColor;
			_themeLightness = themeLightness;
			_brushSet.ResetBrushes();
			_colorSet.ResetColors();
			if (!keepFonts)
				_fontSet.ResetDeltas();
			_changed = true;
			EndUpdate();
		}

		/// <summary>The style moves from one DPI to another for the given control (its glyphs are made anew).</summary>
		internal void m_c(int oldDpi, int newDpi, ISupportDpi target)
		{
			if (newDpi <= 0 || (_dpi == newDpi && oldDpi == newDpi))
				return;
			_dpi = newDpi;
			_glyphSet.Reset();
			OnStyleChanged();
		}

		/// <summary>A glyph linked to the style changed.</summary>
		internal void LinkerChanged()
		{
			OnStyleChanged();
		}

		/// <summary>
		/// Clears the brushes, colours, fonts and glyphs (disposing those the style made or owns); constants and
		/// flags stay. No StyleChanged is raised for it or afterwards.
		/// </summary>
		public void Dispose()
		{
			_updating = int.MaxValue / 2;
			_brushSet.ResetBrushes();
			_colorSet.ResetColors();
			_fontSet.ResetDeltas();
			_glyphSet.Reset();
		}
	}
}
