/*
 * InputStyle holds one input component's local overrides for font, fore color, font padding and
 * horizontal and vertical alignment, and copies whichever are set onto framework Style objects
 * taken from the theme. Each setter acts only when the value really changes, then marks the
 * owner's element dirty, unless the instance is a snapshot. The Apply and Create methods clone the
 * incoming style before writing, so theme styles are not modified. Fonts are scaled by the panel's
 * FontZoomFactor, with one scaled font cached per zoom value. InputPanelDefaults gathers fixed
 * sizes, timings, limits and localized message strings.
 */
using System;
using System.Runtime;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using _BBA_System = global::System;
using _BBV_Framework = global::C1.Framework;
using _BBVw_Win = global::C1.Win;
using C1.Win.GaldaZoPanel;
using C1.Win.GaldaZoPanel.Localization;
namespace C1.Win.GaldaZoPanel
{
	internal class InputStyle
	{
		/// <summary>
		/// Supplies the panel whose FontZoomFactor drives font scaling, and the element that
		/// Invalidate marks dirty.
		/// </summary>
		private InputComponent owner;

		private Font font;

		/// <summary>
		/// Color.Empty means no override, so the theme's or the panel's color shows through.
		/// </summary>
		private Color foreColor = System.Drawing.Color.Empty;

		/// <summary>
		/// NotSet leaves the framework alignment untouched; other values are cast straight to the
		/// framework Alignment, so the two enums must share numeric values.
		/// </summary>
		private InputContentAlignment horizontalAlignment;

		private InputContentAlignment verticalAlignment;

		private bool fontPadding;

		/// <summary>
		/// Cached zoomed copy of font; it is valid only while scaledZoomFactor equals the panel's
		/// current zoom.
		/// </summary>
		private Font scaledFont;

		private float scaledZoomFactor;

		/// <summary>
		/// Set only on copies made by CreateSnapshot, so changing a snapshot never repaints the
		/// owner.
		/// </summary>
		private bool isSnapshot;

		internal InputStyle(InputComponent owner)
		{
			this.owner = owner;
		}

		internal Font Font()
		{
			return this.font;
		}

		internal void SetFont(Font value)
		{
			// Assigning the value already held does nothing, which avoids a needless repaint.
			if (value != this.Font())
			{
				this.font = value;
				// Zero clears the cache key, so GetScaledFont cannot return a scaled copy of the
				// old font.
				this.scaledZoomFactor = 0f;
				this.Invalidate();
			}
		}

		internal bool FontPadding()
		{
			return this.fontPadding;
		}

		internal void SetFontPadding(bool value)
		{
			if (value != this.FontPadding())
			{
				this.fontPadding = value;
				this.Invalidate();
			}
		}

		internal Color ForeColor()
		{
			return this.foreColor;
		}

		internal void SetForeColor(Color value)
		{
			if (value != this.ForeColor())
			{
				this.foreColor = value;
				this.Invalidate();
			}
		}

		internal InputContentAlignment HorizontalAlignment()
		{
			return this.horizontalAlignment;
		}

		internal void SetHorizontalAlignment(InputContentAlignment value)
		{
			if (value != this.HorizontalAlignment())
			{
				this.horizontalAlignment = value;
				this.Invalidate();
			}
		}

		internal InputContentAlignment VerticalAlignment()
		{
			return this.verticalAlignment;
		}

		internal void SetVerticalAlignment(InputContentAlignment value)
		{
			if (value != this.VerticalAlignment())
			{
				this.verticalAlignment = value;
				this.Invalidate();
			}
		}

		internal _BBV_Framework.Style ApplyLayout(IElement element, _BBV_Framework.Style style)
		{
			// Writing to a clone keeps the theme's shared style unchanged.
			style = style.Clone();
			// The element's padding is always copied, even when neither alignment is overridden.
			Padding padding = element.cf().Padding;
			style.Padding = new _BBV_Framework.Thickness(padding.Left, padding.Top, padding.Right, padding.Bottom);
			if (this.HorizontalAlignment() != InputContentAlignment.NotSet)
			{
				style.HorizontalAlignment = (_BBV_Framework.Alignment)this.HorizontalAlignment();
			}
			if (this.VerticalAlignment() != InputContentAlignment.NotSet)
			{
				style.VerticalAlignment = (_BBV_Framework.Alignment)this.VerticalAlignment();
			}
			return style;
		}

		internal _BBV_Framework.Style ApplyFontOverrides(_BBV_Framework.Style style, bool clone)
		{
			// The flag records whether style is already a private copy, so the style is cloned at
			// most once. With clone false and no font or padding override, the caller's own
			// instance comes back.
			bool flag = false;
			if (clone)
			{
				style = style.Clone();
				flag = true;
			}
			if (this.Font() != null)
			{
				if (!flag)
				{
					style = style.Clone();
					flag = true;
				}
				style.Font = this.GetScaledFont();
			}
			if (this.FontPadding())
			{
				if (!flag)
				{
					style = style.Clone();
					flag = true;
				}
				style.FontPadding = true;
			}
			return style;
		}

		internal Color ResolveForeColor(Color defaultColor)
		{
			if (this.ForeColor().IsEmpty)
			{
				return defaultColor;
			}
			return this.ForeColor();
		}

		internal _BBV_Framework.Style ApplyToAllStates(_BBV_Framework.Style style)
		{
			// One clone is taken; the Hot, Pressed, HotPressed and Disabled states reached through
			// it are then edited in place.
			style = style.Clone();
			this.ApplyToState(style);
			this.ApplyToState(style.Hot);
			this.ApplyToState(style.Pressed);
			this.ApplyToState(style.HotPressed);
			this.ApplyToState(style.Disabled);
			return style;
		}

		private void ApplyToState(_BBV_Framework.Style style)
		{
			// A state the theme leaves undefined is null and is skipped.
			if (style != null)
			{
				if (this.Font() != null)
				{
					style.Font = this.GetScaledFont();
				}
				if (!this.ForeColor().IsEmpty)
				{
					style.ForeColor = this.ForeColor();
				}
				if (this.FontPadding())
				{
					style.FontPadding = true;
				}
				if (this.HorizontalAlignment() != InputContentAlignment.NotSet)
				{
					style.HorizontalAlignment = (_BBV_Framework.Alignment)this.HorizontalAlignment();
				}
				if (this.VerticalAlignment() != InputContentAlignment.NotSet)
				{
					style.VerticalAlignment = (_BBV_Framework.Alignment)this.VerticalAlignment();
				}
			}
		}

		internal _BBV_Framework.Style CreateTextStyle(InputPanelTheme.ThemeStyleSet styles, IElement element, bool outer)
		{
			// The outer flag picks which theme text style is the base.
			_BBV_Framework.Style val = outer ? styles.GetCoreStyle(CoreStyles.OuterText) : styles.GetCoreStyle(CoreStyles.InnerText);
			val = val.Clone();
			if (this.Font() != null)
			{
				Font value = this.GetScaledFont();
				val.Font = value;
				// Font and font padding are copied to the Disabled state too, but fore color is
				// not, so disabled text keeps the theme's color.
				if (val.Disabled != null)
				{
					val.Disabled.Font = value;
				}
			}
			if (this.FontPadding())
			{
				val.FontPadding = true;
				if (val.Disabled != null)
				{
					val.Disabled.FontPadding = true;
				}
			}
			if (!this.ForeColor().IsEmpty)
			{
				val.ForeColor = this.ForeColor();
			}
			else
			{
				// With no local color, the panel's ForeColor is used when set; otherwise the theme
				// color stays.
				GaldaZoPanel inputPanel = element.cf().InputPanel;
				if (inputPanel != null && !inputPanel.ForeColor.IsEmpty)
				{
					val.ForeColor = inputPanel.ForeColor;
				}
			}
			return val;
		}

		internal InputStyle CreateSnapshot()
		{
			// MemberwiseClone is shallow: the snapshot shares owner and the Font objects and
			// starts with the same scaled-font cache.
			InputStyle snapshot = (InputStyle)this.MemberwiseClone();
			snapshot.isSnapshot = true;
			return snapshot;
		}

		private Font GetScaledFont()
		{
			Font result = this.font;
			// Without a panel the unscaled font is returned.
			GaldaZoPanel inputPanel = owner.InputPanel;
			if (inputPanel != null)
			{
				float zoom = inputPanel.FontZoomFactor;
				// Cache hit: the zoom is unchanged since the last scaled font was built.
				if (scaledZoomFactor == zoom)
				{
					return scaledFont;
				}
				// A zoom within 1e-5 of 1 returns the original font and caches nothing.
				if (_BBA_System.Math.Abs(zoom - 1f) > 1e-05f)
				{
					// Size is rounded to three decimals; for example 8.25 at zoom 1.5 gives
					// 12.375.
					float size = (float)(_BBA_System.Math.Round(result.Size * zoom * 1000.0) / 1000.0);
					// Family, style, unit, GDI charset and vertical flag are kept, so only the
					// size changes.
					result = new Font(result.FontFamily, size, result.Style, result.Unit, result.GdiCharSet, result.GdiVerticalFont);
					scaledFont = result;
					scaledZoomFactor = zoom;
				}
			}
			return result;
		}

		private void Invalidate()
		{
			// Snapshots skip this, so they can be changed without touching the live element.
			if (!isSnapshot)
			{
				owner.XInputElement.bt();
				((_BBV_Framework.Element)owner.XInputElement).SetDirty();
			}
		}
	}
	/// <summary>
	/// Shared values for the input panel: int and long limits, a default Padding, localized
	/// messages and decimal bounds.
	/// </summary>
	internal static class InputPanelDefaults
	{
		internal const int DefaultFontSize = 8;

		internal const int DefaultLineHeight = 16;

		internal const int DefaultRowHeight = 40;

		internal const int DefaultWidth = 100;

		internal const int DefaultMargin = 30;

		internal const int MaxItemCount = 9998;

		internal const int MinColumns = 2;

		internal const int MinRows = 2;

		internal const int DefaultBorderWidth = 8;

		internal const int NoOffset = 0;

		internal const int DefaultHeight = 72;

		internal const int IconSize = 24;

		internal const int ButtonSize = 25;

		internal const int DefaultPanelWidth = 100;

		internal const int HalfWidth = 50;

		internal const int LongDelay = 500;

		internal const int AnimationDuration = 150;

		internal const int DefaultTextWidth = 100;

		internal const int KeyHeight = 29;

		internal const int DefaultKeyWidth = 100;

		internal const int SmallGap = 15;

		internal const int LargeGap = 21;

		internal const int DefaultCandidateWidth = 100;

		internal const int NoIndent = 0;

		internal const int DefaultIndent = 10;

		internal const int NoMargin = 0;

		internal const int PopupWidth = 106;

		internal const int MinimumStep = 1;

		internal const int DefaultStep = 7;

		internal const int MaxPopupHeight = 300;

		internal const int DefaultButtonWidth = 80;

		internal const int MaxDelay = 500;

		internal const int FadeDuration = 150;

		internal const int SlideDistance = 250;

		internal const int DefaultOpacity = 100;

		internal const int DefaultAnimationTime = 500;

		internal const int LongTimeout = 5000;

		internal const int DefaultDropWidth = 120;

		internal const int DefaultSpacing = 10;

		internal const int NoPadding = 0;

		internal const int ShortTimeout = 500;

		internal const int HoverDelay = 150;

		internal const int MinimumCount = 1;

		internal const int DefaultMaxLength = 5;

		internal const int NoPosition = 0;

		internal const int DefaultCharHeight = 22;

		internal const int DefaultCharWidth = 14;

		internal const int DefaultCellSize = 20;

		internal const long MaxBufferSize = 2000000L;

		internal const long MaxCacheSize = 3200000L;

		internal const long MaxFileSize = 1500000L;

		/// <summary>
		/// Padding of 2 on all four sides.
		/// </summary>
		internal static readonly Padding DefaultPadding = new Padding(2);

		/// <summary>
		/// Static readonly strings are read once, when the class is first initialized, so a later
		/// change of UI culture does not update them.
		/// </summary>
		internal static readonly string ValueOutOfScopeMessage = Strings.Misc.ValueOutOfScope;

		internal static readonly string IncorrectPositionMessage = Strings.Misc.IncorrectPositionNumber;

		internal static readonly string ValueOutOfBoundsMessage = Strings.Misc.ValueOutOfBounds;

		internal static readonly string DefaultItemText = Strings.Misc.DefaultItem;

		/// <summary>
		/// The decimal range as double and float, computed once at type initialization; the
		/// conversion rounds, so these values are not exactly decimal.MinValue and
		/// decimal.MaxValue.
		/// </summary>
		internal static readonly double MinDecimalAsDouble = Convert.ToDouble(decimal.MinValue);

		internal static readonly double MaxDecimalAsDouble = Convert.ToDouble(decimal.MaxValue);

		internal static readonly float MinDecimalAsSingle = Convert.ToSingle(decimal.MinValue);

		internal static readonly float MaxDecimalAsSingle = Convert.ToSingle(decimal.MaxValue);

		internal static readonly decimal DecimalOne = 1m;

		internal static readonly decimal DecimalHundred = 100m;

		internal static readonly decimal DecimalZero = 0m;
	}
}
