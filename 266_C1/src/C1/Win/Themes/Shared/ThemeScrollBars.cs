/*
 * Draws themed scroll bars in a control's non-client area and reproduces native scroll bar mouse
 * behavior on top of them. The host control passes its window messages to the public Nc* and
 * button methods. NcCalcSize works out which bars are shown, the border thickness and every part
 * rectangle, and shrinks the client area to match. NcPaint and the hit tests then read those same
 * rectangles. Theme values come in through ApplyScrollBarsStyle, which turns Use on; ApplyUse then
 * empties the native scroll range so the native bars go away. User actions never move content
 * directly: they are sent to the control as WmVScroll/WmHScroll requests, while the range, page
 * and position fields only keep the drawn thumb in step.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Localization;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.Themes.Shared
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeScrollBars
	{
		/// <summary>
		/// Milliseconds a button or track press must be held before the repeat timer starts sending
		/// further scroll requests; IsRepeatDelayElapsed compares against it.
		/// </summary>
		private const int ScrollRepeatDelay = 500;

		/// <summary>
		/// Tick interval in milliseconds of the repeat timer, so once the delay has passed a held
		/// button repeats about twenty times per second.
		/// </summary>
		private const int ScrollRepeatInterval = 50;

		/// <summary>
		/// Host control; its handle receives every scroll message, and its size and RightToLeft
		/// setting drive the whole layout.
		/// </summary>
		private Control _control;

		/// <summary>
		/// When true, the horizontal thumb is mirrored for RightToLeft controls, both when it is
		/// placed and when it is dragged.
		/// </summary>
		private bool _invertOnRtl;

		/// <summary>
		/// Which bars the host wants; HasVerticalScrollBar and HasHorizontalScrollBar read it, and
		/// a bar not listed here is never reserved or drawn.
		/// </summary>
		private ScrollBars _scrollBars;

		/// <summary>
		/// Backing field for Use; while false, nearly every message handler returns without acting
		/// and the native scroll bars are left in charge.
		/// </summary>
		private bool _use;

		/// <summary>
		/// Lower end of the vertical range; CoerceVerticalPosition never lets a position fall below
		/// it.
		/// </summary>
		private int _verticalMin;

		/// <summary>
		/// Upper end of the vertical range; SetScrollSize sets it to the content height.
		/// </summary>
		private int _verticalMax;

		/// <summary>
		/// Vertical page size, set by SetScrollSize to client height plus one; it drives the thumb
		/// length, bar visibility and the largest allowed position.
		/// </summary>
		private int _verticalLargeChange;

		/// <summary>
		/// Committed vertical position returned by VerticalPosition; dragging the thumb changes
		/// only the track position below.
		/// </summary>
		private int _verticalPosition;

		/// <summary>
		/// Position the vertical thumb is drawn at; it changes on every drag step and is always
		/// stored already coerced into range.
		/// </summary>
		private int _verticalTrackPosition;

		/// <summary>
		/// Horizontal counterpart of _verticalMin.
		/// </summary>
		private int _horizontalMin;

		/// <summary>
		/// Horizontal range maximum, set by SetScrollSize to the content width.
		/// </summary>
		private int _horizontalMax;

		/// <summary>
		/// Horizontal page size, client width plus one when set by SetScrollSize.
		/// </summary>
		private int _horizontalLargeChange;

		/// <summary>
		/// Committed horizontal position returned by HorizontalPosition.
		/// </summary>
		private int _horizontalPosition;

		/// <summary>
		/// Horizontal position the thumb is drawn at, coerced into range like the vertical one.
		/// </summary>
		private int _horizontalTrackPosition;

		/// <summary>
		/// Themed thickness of the vertical bar, starting at the system width;
		/// _verticalScrollBarWidth copies it only while the bar is shown.
		/// </summary>
		private int _verticalVerticalBarWidth = SystemInformation.VerticalScrollBarWidth;

		/// <summary>
		/// Themed thickness of the horizontal bar, starting at the system height.
		/// </summary>
		private int _horizontalVerticalBarHeight = SystemInformation.HorizontalScrollBarHeight;

		/// <summary>
		/// Window border thickness found by UpdateControlBorders; layout and painting subtract it
		/// so bar rectangles are measured from inside the border.
		/// </summary>
		private Padding _controlBorders = Padding.Empty;

		/// <summary>
		/// Width actually reserved for the vertical bar during the last NcCalcSize: either the
		/// themed width or zero when the bar is hidden.
		/// </summary>
		private int _verticalScrollBarWidth;

		/// <summary>
		/// Height actually reserved for the horizontal bar, either the themed height or zero.
		/// </summary>
		private int _horizontalScrollBarHeight;

		/// <summary>
		/// Vertical bar bounds relative to the inner corner of the window border, the origin
		/// NcPaint draws its bitmap at; empty when the bar is hidden.
		/// </summary>
		private Rectangle _verticalBarRect = Rectangle.Empty;

		/// <summary>
		/// Horizontal bar bounds, in the same border-relative coordinates as _verticalBarRect.
		/// </summary>
		private Rectangle _horizontalBarRect = Rectangle.Empty;

		/// <summary>
		/// Height of the up and down buttons, starting at the system arrow height; the track
		/// between them is the bar height minus twice this.
		/// </summary>
		private int _verticalButtonHeight = SystemInformation.VerticalScrollBarArrowHeight;

		/// <summary>
		/// Width of the left and right buttons, starting at the system arrow width.
		/// </summary>
		private int _horizontalButtonWidth = SystemInformation.HorizontalScrollBarArrowWidth;

		/// <summary>
		/// Button rectangles are rebuilt by UpdateVerticalButtons and UpdateHorizontalButtons each
		/// time the layout changes.
		/// </summary>
		private Rectangle _btnTopRect = Rectangle.Empty;

		private Rectangle _btnBottomRect = Rectangle.Empty;

		private Rectangle _btnLeftRect = Rectangle.Empty;

		private Rectangle _btnRightRect = Rectangle.Empty;

		/// <summary>
		/// Triangle corners for each arrow, used only when no glyph images are set.
		/// </summary>
		private Point[] _btnTopArrowPoints;

		private Point[] _btnBottomArrowPoints;

		private Point[] _btnLeftArrowPoints;

		private Point[] _btnRightArrowPoints;

		/// <summary>
		/// Hover flags for the four buttons, set by UpdateHoverState and cleared by
		/// ResetMouseState; drawing uses them to pick the hot look.
		/// </summary>
		private bool _hoverVerticalUp;

		private bool _hoverVerticalDown;

		private bool _hoverHorizontalLeft;

		private bool _hoverHorizontalRight;

		/// <summary>
		/// True while a TrackMouseEvent leave request is pending, so StartMouseTracking asks only
		/// once until NcMouseLeave clears it.
		/// </summary>
		private bool _mouseIsTracking;

		/// <summary>
		/// Smallest thumb length; GetVerticalThumbLength never returns less and falls back to it
		/// when the ratio cannot be computed.
		/// </summary>
		private int _verticalThumbHeight = SystemInformation.VerticalScrollBarThumbHeight;

		private int _horizontalThumbWidth = SystemInformation.HorizontalScrollBarThumbWidth;

		/// <summary>
		/// Thumb rectangles span the full bar thickness; the border rectangles below are inset by
		/// the thumb padding and are what gets drawn and hit tested.
		/// </summary>
		private Rectangle _verticalThumbRect = Rectangle.Empty;

		private Rectangle _horizontalThumbRect = Rectangle.Empty;

		/// <summary>
		/// Theme padding between the thumb rectangle and its drawn body, read from
		/// Thumb\VerticalThumbPadding and Thumb\HorizontalThumbPadding.
		/// </summary>
		private Padding _PaddingForThumbOnVerticalBar;

		private Padding _PaddingForThumbOnHorizontalBar;

		/// <summary>
		/// Drawn and hit-tested thumb bodies, equal to the thumb rectangles shrunk by the thumb
		/// padding.
		/// </summary>
		private Rectangle _vThumbBorderRect = Rectangle.Empty;

		private Rectangle _hThumbBorderRect = Rectangle.Empty;

		/// <summary>
		/// Theme padding around each track; buttons, thumb travel and the padding-area fill all
		/// allow for it.
		/// </summary>
		private Padding _PaddingForHorizontalTrack = Padding.Empty;

		private Padding _PaddingForVerticalTrack = Padding.Empty;

		/// <summary>
		/// Keeps a bar reserved and drawn even when the content fits the page; the buttons then
		/// draw as disabled and no thumb is shown.
		/// </summary>
		private bool _ForceVerticalVisible;

		private bool _ForceHorizontalVisible;

		/// <summary>
		/// Thumb hover flags; together with the capture flags they choose the hot and pressed thumb
		/// look.
		/// </summary>
		private bool _hoverVerticalThumb;

		private bool _hoverHorizontalThumb;

		/// <summary>
		/// True when the mouse is over the empty track on either side of a thumb; NcLButtonDown
		/// uses them to start page scrolling.
		/// </summary>
		private bool _hoverVerticalTopTrack;

		private bool _hoverVerticalBottomTrack;

		private bool _hoverHorizontalLeftTrack;

		private bool _hoverHorizontalRightTrack;

		/// <summary>
		/// Set while the left button drags a thumb; HandleMouseMove then turns mouse movement into
		/// track positions.
		/// </summary>
		private bool _captureVertThumb;

		private bool _captureHorzThumb;

		/// <summary>
		/// Time of the last press that started a repeat timer; the timer waits ScrollRepeatDelay
		/// past it before repeating.
		/// </summary>
		private DateTime _scrollStartTime;

		/// <summary>
		/// Each flag marks the part currently being auto-repeated; OnScrollTimerTick reads them in
		/// order, and EndScrolling or ResetMouseState clears them.
		/// </summary>
		private bool _scrollingVerticalUp;

		private bool _scrollingVerticalDown;

		private bool _scrollingHorzLeft;

		private bool _scrollingHorzRight;

		private bool _scrollingVerticalTopTrack;

		private bool _scrollingVerticalBotTrack;

		private bool _scrollingHorzLeftTrack;

		private bool _scrollingHorzRightTrack;

		/// <summary>
		/// Distance from the thumb's leading edge to the grab point when a drag began, so the thumb
		/// stays under the cursor at the same spot.
		/// </summary>
		private int _mouseThumbOffset;

		/// <summary>
		/// Corner square where both bars meet, filled with the size grip background.
		/// </summary>
		private Rectangle _sizeGripRectangle = Rectangle.Empty;

		/// <summary>
		/// Track brushes; the vertical one is a rotated copy of the theme background so gradients
		/// run along the bar.
		/// </summary>
		private BackgroundValue _trackVerticalBrush;

		private BackgroundValue _trackHorizontalBrush;

		/// <summary>
		/// Fill for the track padding area; when set, FillBackground paints the whole bar with it
		/// before the inner track.
		/// </summary>
		private BackgroundValue _trackBorderVerticalBrush;

		private BackgroundValue _trackBorderHorizontalBrush;

		/// <summary>
		/// Size grip fill, starting from the track background and replaced by the padding-area
		/// background when the theme sets one.
		/// </summary>
		private BackgroundValue _DefaultSizeGripBackgroundBrush;

		private BackgroundValue _DefaultSizeGripBackgroundBorderBrush;

		/// <summary>
		/// Button brushes come in pairs per state: the plain name is used for the up and down
		/// buttons and is rotated by RotateGradient, while the Horizontal name keeps the theme's
		/// orientation.
		/// </summary>
		private BackgroundValue _DefaultButtonBackgroundBrush;

		private BackgroundValue _DefaultButtonHorizontalBackgroundBrush;

		/// <summary>
		/// Border colors per state; Color.Empty means DrawBorderRectangle and FillBorderPath draw
		/// nothing.
		/// </summary>
		private Color _DefaultButtonBorder = Color.Empty;

		/// <summary>
		/// Arrow color per state; despite the name it also colors the left and right arrows and the
		/// recolored glyphs.
		/// </summary>
		private Color _DefaultButtonVerticalArrowColor = Color.Empty;

		private BackgroundValue _HotButtonBackgroundBrush;

		private BackgroundValue _HotButtonHorizontalBackgroundBrush;

		private Color _HotButtonBorder = Color.Empty;

		private Color _HotButtonVerticalArrowColor = Color.Empty;

		private BackgroundValue _HotPressedButtonBackgroundBrush;

		private BackgroundValue _HotPressedButtonHorizontalBackgroundBrush;

		private Color _HotPressedButtonBorder = Color.Empty;

		private Color _HotPressedButtonVerticalArrowColor = Color.Empty;

		private BackgroundValue _DisabledButtonBackgroundBrush;

		private BackgroundValue _DisabledButtonHorizontalBackgroundBrush;

		private Color _DisabledButtonBorder = Color.Empty;

		private Color _DisabledButtonVerticalArrowColor = Color.Empty;

		/// <summary>
		/// Source glyphs from the theme; when all four state images for an arrow are null,
		/// DrawArrow paints a triangle instead.
		/// </summary>
		private Image _verticalButtonUpArrowImage;

		private Image _verticalButtonDownArrowImage;

		private Image _horizontalButtonLeftArrowImage;

		private Image _horizontalButtonRightArrowImage;

		/// <summary>
		/// Per-state glyphs recolored from the source images by CreateColoredGlyph, rebuilt
		/// whenever a source image or a state color changes.
		/// </summary>
		private Image _DefaultButtonVerticalArrow;

		private Image _DefaultButtonVerticalArrowDown;

		private Image _DefaultButtonHorizontalArrowLeft;

		private Image _DefaultButtonHorizontalArrowRight;

		private Image _HotButtonVerticalArrow;

		private Image _HotButtonVerticalArrowDown;

		private Image _HotButtonHorizontalArrowLeft;

		private Image _HotButtonHorizontalArrowRight;

		private Image _HotPressedButtonVerticalArrow;

		private Image _HotPressedButtonVerticalArrowDown;

		private Image _HotPressedButtonHorizontalArrowLeft;

		private Image _HotPressedButtonHorizontalArrowRight;

		private Image _DisabledButtonVerticalArrow;

		private Image _DisabledButtonVerticalArrowDown;

		private Image _DisabledButtonHorizontalArrowLeft;

		private Image _DisabledButtonHorizontalArrowRight;

		/// <summary>
		/// Thumb brushes per state, vertical ones rotated like the button brushes.
		/// </summary>
		private BackgroundValue _DefaultThumbImageBackgroundBrush;

		private BackgroundValue _DefaultThumbImageHorizontalBackgroundBrush;

		private Color _DefaultThumbImageBorder = Color.Empty;

		private BackgroundValue _HotThumbImageBackgroundBrush;

		private BackgroundValue _HotThumbImageHorizontalBackgroundBrush;

		private Color _HotThumbImageBorder = Color.Empty;

		private BackgroundValue _HotPressedThumbImageBackgroundBrush;

		private BackgroundValue _HotPressedThumbImageHorizontalBackgroundBrush;

		private Color _HotPressedThumbImageBorder = Color.Empty;

		/// <summary>
		/// Rounded-corner switches; when set, layout builds the GraphicsPath fields below and
		/// drawing fills those paths instead of rectangles.
		/// </summary>
		private bool _RoundedTrackCorners;

		private bool _RoundedThumbCorners;

		private bool _RoundedButtonsCorners;

		/// <summary>
		/// Cached outline paths, rebuilt on each layout pass and null when rounding is off or the
		/// part is empty, which makes drawing fall back to rectangles.
		/// </summary>
		private GraphicsPath _hTrackPath;

		private GraphicsPath _hThumbPath;

		private GraphicsPath _vTrackPath;

		private GraphicsPath _vThumbBorderPath;

		private GraphicsPath _vThumbPath;

		private GraphicsPath _hThumbBorderPath;

		private GraphicsPath _btnRightOuterPath;

		private GraphicsPath _btnLeftOuterPath;

		private GraphicsPath _btnTopOuterPath;

		private GraphicsPath _btnBottomOuterPath;

		private GraphicsPath _btnRightInnerPath;

		private GraphicsPath _btnLeftInnerPath;

		private GraphicsPath _btnTopInnerPath;

		private GraphicsPath _btnBottomInnerPath;

		/// <summary>
		/// System colors behind the default solid brushes and arrow colors made by
		/// InitializeDefaultBrushes.
		/// </summary>
		private Color _defaultSizeGripColor = SystemColors.Control;

		private Color _defaultTrackColor = SystemColors.Control;

		private Color _defaultButtonColor = SystemColors.Control;

		private Color _defaultDisabledButtonColor = SystemColors.Control;

		private Color _defaultHotButtonColor = SystemColors.ScrollBar;

		private Color _defaultHotPressedButtonColor = SystemColors.ControlDarkDark;

		private Color _defaultArrowColor = SystemColors.ControlText;

		private Color _defaultPressedArrowColor = SystemColors.HighlightText;

		private Color _defaultDisabledArrowColor = SystemColors.ControlDark;

		private Color _defaultThumbColor = SystemColors.ScrollBar;

		private Color _defaultHotThumbColor = SystemColors.ControlDark;

		private Color _defaultHotPressedThumbColor = SystemColors.ControlDarkDark;

		/// <summary>
		/// Annotation defaults read from the theme's Annotations section by ApplyScrollBarsStyle;
		/// ApplyAnnotationStyle uses them when an annotation's own keys are missing.
		/// </summary>
		private BackgroundValue _annDefaultBackground;

		private Color _annDefaultBorderColor;

		private int _annDefaultBorderWidth;

		private int _annDefaultRoundedCorners;

		private HorizontalAlignment _annDefaultAlignment;

		private int _annDefaultWidth;

		private int _annDefaultHeight;

		private int _annDefaultDrawingOrder;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public List<ScrollBarAnnotation> Annotations { get; } = new List<ScrollBarAnnotation>();

		/// <summary>
		/// Creates the helper without right-to-left mirroring of the horizontal thumb.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ThemeScrollBars(Control control)
			: this(control, invertOnRtl: false)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ThemeScrollBars(Control control, bool invertOnRtl)
		{
			_control = control;
			_invertOnRtl = invertOnRtl;
			InitializeDefaultBrushes();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Use
		{
			get
			{
				return _use;
			}
			set
			{
				if (_use != value)
				{
					_use = value;
					ApplyUse(value);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ApplyScrollBarsStyle(object theme, string scrollBarsPath)
		{
			ApplyScrollBarsStyle(theme, scrollBarsPath, forceVerticalScrollBar: false);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ApplyScrollBarsStyle(object theme, string scrollBarsPath, bool forceVerticalScrollBar)
		{
			ApplyScrollBarsStyle(theme, scrollBarsPath, forceVerticalScrollBar, forceHorizontalScrollBar: false);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ApplyScrollBarsStyle(object theme, string scrollBarsPath, bool forceVerticalScrollBar, bool forceHorizontalScrollBar)
		{
			if (theme == null)
			{
				ResetScrollBarsStyle();
				return;
			}
			SettingsStore store = new SettingsStore(theme);
			if (store == null)
			{
				return;
			}
			// Every key is the section path plus a backslash-separated suffix, for example
			// scrollBarsPath + "\\Thumb\\RoundedCorners".
			if (store.HasValue(scrollBarsPath + "\\VerticalWidth"))
			{
				_verticalVerticalBarWidth = store.GetInt(scrollBarsPath + "\\VerticalWidth");
			}
			if (store.HasValue(scrollBarsPath + "\\HorizontalHeight"))
			{
				_horizontalVerticalBarHeight = store.GetInt(scrollBarsPath + "\\HorizontalHeight");
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\VerticalButtonHeight"))
			{
				_verticalButtonHeight = store.GetInt(scrollBarsPath + "\\Buttons\\VerticalButtonHeight");
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\HorizontalButtonWidth"))
			{
				_horizontalButtonWidth = store.GetInt(scrollBarsPath + "\\Buttons\\HorizontalButtonWidth");
			}
			if (store.HasValue(scrollBarsPath + "\\Thumb\\VerticalThumbPadding"))
			{
				_PaddingForThumbOnVerticalBar = store.GetThickness(scrollBarsPath + "\\Thumb\\VerticalThumbPadding");
			}
			if (store.HasValue(scrollBarsPath + "\\Thumb\\HorizontalThumbPadding"))
			{
				_PaddingForThumbOnHorizontalBar = store.GetThickness(scrollBarsPath + "\\Thumb\\HorizontalThumbPadding");
			}
			if (store.HasValue(scrollBarsPath + "\\Thumb\\RoundedCorners"))
			{
				_RoundedThumbCorners = store.GetBool(scrollBarsPath + "\\Thumb\\RoundedCorners");
			}
			// The older TrackBackground key is read first, so Track\TrackBackground wins when a
			// theme has both.
			if (store.HasValue(scrollBarsPath + "\\TrackBackground"))
			{
				// The vertical brush is rotated by 90 degrees so a gradient that runs across the
				// horizontal bar runs across the vertical one too.
				_trackVerticalBrush = RotateGradient(store.GetBackground(scrollBarsPath + "\\TrackBackground", null));
				_trackHorizontalBrush = store.GetBackground(scrollBarsPath + "\\TrackBackground", null);
				_DefaultSizeGripBackgroundBrush = store.GetBackground(scrollBarsPath + "\\TrackBackground", null);
			}
			if (store.HasValue(scrollBarsPath + "\\Track\\TrackBackground"))
			{
				_trackVerticalBrush = RotateGradient(store.GetBackground(scrollBarsPath + "\\Track\\TrackBackground", null));
				_trackHorizontalBrush = store.GetBackground(scrollBarsPath + "\\Track\\TrackBackground", null);
				_DefaultSizeGripBackgroundBrush = store.GetBackground(scrollBarsPath + "\\Track\\TrackBackground", null);
			}
			// The size grip background is set again here, so the padding-area color beats the
			// track color for the corner square.
			if (store.HasValue(scrollBarsPath + "\\Track\\TrackPaddingAreaBackground"))
			{
				_trackBorderVerticalBrush = RotateGradient(store.GetBackground(scrollBarsPath + "\\Track\\TrackPaddingAreaBackground", null));
				_trackBorderHorizontalBrush = store.GetBackground(scrollBarsPath + "\\Track\\TrackPaddingAreaBackground", null);
				_DefaultSizeGripBackgroundBrush = store.GetBackground(scrollBarsPath + "\\Track\\TrackPaddingAreaBackground", null);
			}
			if (store.HasValue(scrollBarsPath + "\\Track\\VerticalTrackPadding"))
			{
				_PaddingForVerticalTrack = store.GetThickness(scrollBarsPath + "\\Track\\VerticalTrackPadding");
			}
			if (store.HasValue(scrollBarsPath + "\\Track\\HorizontalTrackPadding"))
			{
				_PaddingForHorizontalTrack = store.GetThickness(scrollBarsPath + "\\Track\\HorizontalTrackPadding");
			}
			if (store.HasValue(scrollBarsPath + "\\Track\\RoundedCorners"))
			{
				_RoundedTrackCorners = store.GetBool(scrollBarsPath + "\\Track\\RoundedCorners");
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\RoundedCorners"))
			{
				_RoundedButtonsCorners = store.GetBool(scrollBarsPath + "\\Buttons\\RoundedCorners");
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\Default\\Background"))
			{
				_DefaultButtonBackgroundBrush = RotateGradient(store.GetBackground(scrollBarsPath + "\\Buttons\\Default\\Background", null));
				_DefaultButtonHorizontalBackgroundBrush = store.GetBackground(scrollBarsPath + "\\Buttons\\Default\\Background", null);
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\Default\\BorderColor"))
			{
				_DefaultButtonBorder = store.GetColor(scrollBarsPath + "\\Buttons\\Default\\BorderColor");
			}
			// The arrow color setters also rebuild the recolored glyphs; glyph keys read further
			// down recolor with whatever state colors are current by then.
			if (store.HasValue(scrollBarsPath + "\\Buttons\\Default\\ArrowColor"))
			{
				SetDefaultArrowColor(store.GetColor(scrollBarsPath + "\\Buttons\\Default\\ArrowColor"));
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\Hot\\Background"))
			{
				_HotButtonBackgroundBrush = RotateGradient(store.GetBackground(scrollBarsPath + "\\Buttons\\Hot\\Background", null));
				_HotButtonHorizontalBackgroundBrush = store.GetBackground(scrollBarsPath + "\\Buttons\\Hot\\Background", null);
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\Hot\\BorderColor"))
			{
				_HotButtonBorder = store.GetColor(scrollBarsPath + "\\Buttons\\Hot\\BorderColor");
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\Hot\\ArrowColor"))
			{
				SetHotArrowColor(store.GetColor(scrollBarsPath + "\\Buttons\\Hot\\ArrowColor"));
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\HotPressed\\Background"))
			{
				_HotPressedButtonBackgroundBrush = RotateGradient(store.GetBackground(scrollBarsPath + "\\Buttons\\HotPressed\\Background", null));
				_HotPressedButtonHorizontalBackgroundBrush = store.GetBackground(scrollBarsPath + "\\Buttons\\HotPressed\\Background", null);
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\HotPressed\\BorderColor"))
			{
				_HotPressedButtonBorder = store.GetColor(scrollBarsPath + "\\Buttons\\HotPressed\\BorderColor");
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\HotPressed\\ArrowColor"))
			{
				SetHotPressedArrowColor(store.GetColor(scrollBarsPath + "\\Buttons\\HotPressed\\ArrowColor"));
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\Disabled\\Background"))
			{
				_DisabledButtonBackgroundBrush = RotateGradient(store.GetBackground(scrollBarsPath + "\\Buttons\\Disabled\\Background", null));
				_DisabledButtonHorizontalBackgroundBrush = store.GetBackground(scrollBarsPath + "\\Buttons\\Disabled\\Background", null);
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\Disabled\\BorderColor"))
			{
				_DisabledButtonBorder = store.GetColor(scrollBarsPath + "\\Buttons\\Disabled\\BorderColor");
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\Disabled\\ArrowColor"))
			{
				SetDisabledArrowColor(store.GetColor(scrollBarsPath + "\\Buttons\\Disabled\\ArrowColor"));
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\ArrowUpGlyph"))
			{
				SetArrowUpImage(store.GetImage(scrollBarsPath + "\\Buttons\\ArrowUpGlyph"));
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\ArrowDownGlyph"))
			{
				SetArrowDownImage(store.GetImage(scrollBarsPath + "\\Buttons\\ArrowDownGlyph"));
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\ArrowLeftGlyph"))
			{
				SetArrowLeftImage(store.GetImage(scrollBarsPath + "\\Buttons\\ArrowLeftGlyph"));
			}
			if (store.HasValue(scrollBarsPath + "\\Buttons\\ArrowRightGlyph"))
			{
				SetArrowRightImage(store.GetImage(scrollBarsPath + "\\Buttons\\ArrowRightGlyph"));
			}
			if (store.HasValue(scrollBarsPath + "\\Thumb\\Default\\Background"))
			{
				_DefaultThumbImageBackgroundBrush = RotateGradient(store.GetBackground(scrollBarsPath + "\\Thumb\\Default\\Background", null));
				_DefaultThumbImageHorizontalBackgroundBrush = store.GetBackground(scrollBarsPath + "\\Thumb\\Default\\Background", null);
			}
			if (store.HasValue(scrollBarsPath + "\\Thumb\\Default\\BorderColor"))
			{
				_DefaultThumbImageBorder = store.GetColor(scrollBarsPath + "\\Thumb\\Default\\BorderColor");
			}
			if (store.HasValue(scrollBarsPath + "\\Thumb\\Hot\\Background"))
			{
				_HotThumbImageBackgroundBrush = RotateGradient(store.GetBackground(scrollBarsPath + "\\Thumb\\Hot\\Background", null));
				_HotThumbImageHorizontalBackgroundBrush = store.GetBackground(scrollBarsPath + "\\Thumb\\Hot\\Background", null);
			}
			if (store.HasValue(scrollBarsPath + "\\Thumb\\Hot\\BorderColor"))
			{
				_HotThumbImageBorder = store.GetColor(scrollBarsPath + "\\Thumb\\Hot\\BorderColor");
			}
			if (store.HasValue(scrollBarsPath + "\\Thumb\\HotPressed\\Background"))
			{
				_HotPressedThumbImageBackgroundBrush = RotateGradient(store.GetBackground(scrollBarsPath + "\\Thumb\\HotPressed\\Background", null));
				_HotPressedThumbImageHorizontalBackgroundBrush = store.GetBackground(scrollBarsPath + "\\Thumb\\HotPressed\\Background", null);
			}
			if (store.HasValue(scrollBarsPath + "\\Thumb\\HotPressed\\BorderColor"))
			{
				_HotPressedThumbImageBorder = store.GetColor(scrollBarsPath + "\\Thumb\\HotPressed\\BorderColor");
			}
			// Annotation defaults are read on every call with built-in fallbacks: a gray fill, no
			// border, centered, 100 percent of the inner track width and 2 pixels tall.
			_annDefaultBackground = store.GetBackground(scrollBarsPath + "\\Annotations\\Background", new SolidBackground(Color.Gray));
			_annDefaultBorderColor = store.GetColor(scrollBarsPath + "\\Annotations\\BorderColor", Color.Empty);
			_annDefaultBorderWidth = store.GetInt(scrollBarsPath + "\\Annotations\\BorderWidth", 0);
			_annDefaultRoundedCorners = store.GetInt(scrollBarsPath + "\\Annotations\\RoundedCorners", 0);
			_annDefaultAlignment = store.GetEnum(scrollBarsPath + "\\Annotations\\Alignment", HorizontalAlignment.Center);
			_annDefaultWidth = store.GetInt(scrollBarsPath + "\\Annotations\\Width", 100);
			_annDefaultHeight = store.GetInt(scrollBarsPath + "\\Annotations\\Height", 2);
			_annDefaultDrawingOrder = store.GetInt(scrollBarsPath + "\\Annotations\\DrawingOrder", 0);
			// Force flags are replaced outright on every call, unlike the theme keys above.
			_ForceVerticalVisible = forceVerticalScrollBar;
			_ForceHorizontalVisible = forceHorizontalScrollBar;
			// If the bars are already in use, the Use setter below would do nothing, so the frame
			// is redrawn here so the new style shows.
			if (Use)
			{
				InvalidateFrame();
			}
			Use = true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ApplyAnnotationStyle(object theme, string annStylePath, ScrollBarAnnotation annotation)
		{
			if (annotation == null || string.IsNullOrEmpty(annStylePath))
			{
				return;
			}
			SettingsStore store = null;
			if (theme != null)
			{
				store = new SettingsStore(theme);
			}
			if (store != null)
			{
				annotation.Background = store.GetBackground(annStylePath + "\\Background", _annDefaultBackground);
				annotation.BorderColor = store.GetColor(annStylePath + "\\BorderColor", _annDefaultBorderColor);
				annotation.BorderWidth = store.GetInt(annStylePath + "\\BorderWidth", _annDefaultBorderWidth);
				annotation.RoundedCorners = store.GetInt(annStylePath + "\\RoundedCorners", _annDefaultRoundedCorners);
				annotation.Alignment = store.GetEnum(annStylePath + "\\Alignment", _annDefaultAlignment);
				annotation.Width = store.GetInt(annStylePath + "\\Width", _annDefaultWidth);
				annotation.Height = store.GetInt(annStylePath + "\\Height", _annDefaultHeight);
				annotation.DrawingOrder = store.GetInt(annStylePath + "\\DrawingOrder", this._annDefaultDrawingOrder);
			}
		}

		/// <summary>
		/// Resets every background to a solid system color and sets the four arrow colors. It does
		/// not rebuild the recolored glyphs.
		/// </summary>
		private void InitializeDefaultBrushes()
		{
			_DefaultSizeGripBackgroundBrush = new SolidBackground(_defaultSizeGripColor);
			_trackVerticalBrush = new SolidBackground(_defaultTrackColor);
			_trackHorizontalBrush = new SolidBackground(_defaultTrackColor);
			_trackBorderVerticalBrush = new SolidBackground(_defaultTrackColor);
			_trackBorderHorizontalBrush = new SolidBackground(_defaultTrackColor);
			_DefaultButtonBackgroundBrush = new SolidBackground(_defaultButtonColor);
			_DefaultButtonHorizontalBackgroundBrush = new SolidBackground(_defaultButtonColor);
			_DisabledButtonBackgroundBrush = new SolidBackground(_defaultDisabledButtonColor);
			_DisabledButtonHorizontalBackgroundBrush = new SolidBackground(_defaultDisabledButtonColor);
			_HotButtonBackgroundBrush = new SolidBackground(_defaultHotButtonColor);
			_HotButtonHorizontalBackgroundBrush = new SolidBackground(_defaultHotButtonColor);
			_HotPressedButtonBackgroundBrush = new SolidBackground(_defaultHotPressedButtonColor);
			_HotPressedButtonHorizontalBackgroundBrush = new SolidBackground(_defaultHotPressedButtonColor);
			_DefaultButtonVerticalArrowColor = _defaultArrowColor;
			_HotButtonVerticalArrowColor = _defaultArrowColor;
			_HotPressedButtonVerticalArrowColor = _defaultPressedArrowColor;
			_DisabledButtonVerticalArrowColor = _defaultDisabledArrowColor;
			_DefaultThumbImageBackgroundBrush = new SolidBackground(_defaultThumbColor);
			_DefaultThumbImageHorizontalBackgroundBrush = new SolidBackground(_defaultThumbColor);
			_HotThumbImageBackgroundBrush = new SolidBackground(_defaultHotThumbColor);
			_HotThumbImageHorizontalBackgroundBrush = new SolidBackground(_defaultHotThumbColor);
			_HotPressedThumbImageBackgroundBrush = new SolidBackground(_defaultHotPressedThumbColor);
			_HotPressedThumbImageHorizontalBackgroundBrush = new SolidBackground(_defaultHotPressedThumbColor);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetScrollBarsStyle()
		{
			// Turning Use off first lets ApplyUse restore the native ranges and recalculate the
			// frame before the fields below change.
			Use = false;

			_verticalVerticalBarWidth = SystemInformation.VerticalScrollBarWidth;
			_horizontalVerticalBarHeight = SystemInformation.HorizontalScrollBarHeight;
			_verticalButtonHeight = SystemInformation.VerticalScrollBarArrowHeight;
			_horizontalButtonWidth = SystemInformation.HorizontalScrollBarArrowWidth;

			_ForceVerticalVisible = false;
			_ForceHorizontalVisible = false;

			_PaddingForThumbOnVerticalBar = new Padding();
			_PaddingForThumbOnHorizontalBar = new Padding();
			_PaddingForVerticalTrack = Padding.Empty;
			_PaddingForHorizontalTrack = Padding.Empty;

			_DefaultButtonBorder = Color.Empty;
			// With the source images cleared just after, every recolored glyph ends up null, so
			// arrows draw as triangles in the colors that InitializeDefaultBrushes sets at the
			// end.
			SetDefaultArrowColor(Color.Empty);
			_HotButtonBorder = Color.Empty;
			_HotPressedButtonBorder = Color.Empty;
			_DisabledButtonBorder = Color.Empty;
			SetDisabledArrowColor(Color.Empty);

			SetArrowUpImage(null);
			SetArrowDownImage(null);
			SetArrowLeftImage(null);
			SetArrowRightImage(null);

			_DefaultThumbImageBorder = Color.Empty;
			_HotThumbImageBorder = Color.Empty;
			_HotPressedThumbImageBorder = Color.Empty;

			_RoundedThumbCorners = false;
			_RoundedTrackCorners= false;
			_RoundedButtonsCorners = false;
			_vTrackPath = null;
			_hTrackPath = null;
			_btnTopOuterPath = null;
			_btnTopInnerPath = null;
			_btnBottomOuterPath = null;
			_btnBottomInnerPath = null;
			_btnLeftOuterPath = null;
			_btnLeftInnerPath = null;
			_btnRightOuterPath = null;
			_btnRightInnerPath = null;
			_vThumbPath = null;
			_vThumbBorderPath = null;
			_hThumbPath = null;
			_hThumbBorderPath = null;

			InitializeDefaultBrushes();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool VerticalScrollBarIsVisible
		{
			get
			{
				return _verticalScrollBarWidth > 0;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HorizontalScrollBarIsVisible
		{
			get
			{
				return _horizontalScrollBarHeight > 0;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int VerticalScrollBarWidth
		{
			get
			{
				return _verticalVerticalBarWidth;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int HorizontalScrollBarHeight
		{
			get
			{
				return _horizontalVerticalBarHeight;
			}
		}

		private void SetDefaultArrowColor(Color color)
		{
			_DefaultButtonVerticalArrowColor = color;
			_DefaultButtonVerticalArrow = CreateColoredGlyph(_verticalButtonUpArrowImage, _DefaultButtonVerticalArrowColor);
			_DefaultButtonVerticalArrowDown = CreateColoredGlyph(_verticalButtonDownArrowImage, _DefaultButtonVerticalArrowColor);
			_DefaultButtonHorizontalArrowLeft = CreateColoredGlyph(_horizontalButtonLeftArrowImage, _DefaultButtonVerticalArrowColor);
			_DefaultButtonHorizontalArrowRight = CreateColoredGlyph(_horizontalButtonRightArrowImage, _DefaultButtonVerticalArrowColor);
		}

		private void SetHotArrowColor(Color color)
		{
			_HotButtonVerticalArrowColor = color;
			_HotButtonVerticalArrow = CreateColoredGlyph(_verticalButtonUpArrowImage, _HotButtonVerticalArrowColor);
			_HotButtonVerticalArrowDown = CreateColoredGlyph(_verticalButtonDownArrowImage, _HotButtonVerticalArrowColor);
			_HotButtonHorizontalArrowLeft = CreateColoredGlyph(_horizontalButtonLeftArrowImage, _HotButtonVerticalArrowColor);
			_HotButtonHorizontalArrowRight = CreateColoredGlyph(_horizontalButtonRightArrowImage, _HotButtonVerticalArrowColor);
		}

		private void SetHotPressedArrowColor(Color color)
		{
			_HotPressedButtonVerticalArrowColor = color;
			_HotPressedButtonVerticalArrow = CreateColoredGlyph(_verticalButtonUpArrowImage, _HotPressedButtonVerticalArrowColor);
			_HotPressedButtonVerticalArrowDown = CreateColoredGlyph(_verticalButtonDownArrowImage, _HotPressedButtonVerticalArrowColor);
			_HotPressedButtonHorizontalArrowLeft = CreateColoredGlyph(_horizontalButtonLeftArrowImage, _HotPressedButtonVerticalArrowColor);
			_HotPressedButtonHorizontalArrowRight = CreateColoredGlyph(_horizontalButtonRightArrowImage, _HotPressedButtonVerticalArrowColor);
		}

		private void SetDisabledArrowColor(Color color)
		{
			_DisabledButtonVerticalArrowColor = color;
			_DisabledButtonVerticalArrow = CreateColoredGlyph(_verticalButtonUpArrowImage, _DisabledButtonVerticalArrowColor);
			_DisabledButtonVerticalArrowDown = CreateColoredGlyph(_verticalButtonDownArrowImage, _DisabledButtonVerticalArrowColor);
			_DisabledButtonHorizontalArrowLeft = CreateColoredGlyph(_horizontalButtonLeftArrowImage, _DisabledButtonVerticalArrowColor);
			_DisabledButtonHorizontalArrowRight = CreateColoredGlyph(_horizontalButtonRightArrowImage, _DisabledButtonVerticalArrowColor);
		}

		private void SetArrowUpImage(Image image)
		{
			_verticalButtonUpArrowImage = image;
			_DefaultButtonVerticalArrow = CreateColoredGlyph(_verticalButtonUpArrowImage, _DefaultButtonVerticalArrowColor);
			_HotButtonVerticalArrow = CreateColoredGlyph(_verticalButtonUpArrowImage, _HotButtonVerticalArrowColor);
			_HotPressedButtonVerticalArrow = CreateColoredGlyph(_verticalButtonUpArrowImage, _HotPressedButtonVerticalArrowColor);
			_DisabledButtonVerticalArrow = CreateColoredGlyph(_verticalButtonUpArrowImage, _DisabledButtonVerticalArrowColor);
		}

		private void SetArrowDownImage(Image image)
		{
			_verticalButtonDownArrowImage = image;
			_DefaultButtonVerticalArrowDown = CreateColoredGlyph(_verticalButtonDownArrowImage, _DefaultButtonVerticalArrowColor);
			_HotButtonVerticalArrowDown = CreateColoredGlyph(_verticalButtonDownArrowImage, _HotButtonVerticalArrowColor);
			_HotPressedButtonVerticalArrowDown = CreateColoredGlyph(_verticalButtonDownArrowImage, _HotPressedButtonVerticalArrowColor);
			_DisabledButtonVerticalArrowDown = CreateColoredGlyph(_verticalButtonDownArrowImage, _DisabledButtonVerticalArrowColor);
		}

		private void SetArrowLeftImage(Image image)
		{
			_horizontalButtonLeftArrowImage = image;
			_DefaultButtonHorizontalArrowLeft = CreateColoredGlyph(_horizontalButtonLeftArrowImage, _DefaultButtonVerticalArrowColor);
			_HotButtonHorizontalArrowLeft = CreateColoredGlyph(_horizontalButtonLeftArrowImage, _HotButtonVerticalArrowColor);
			_HotPressedButtonHorizontalArrowLeft = CreateColoredGlyph(_horizontalButtonLeftArrowImage, _HotPressedButtonVerticalArrowColor);
			_DisabledButtonHorizontalArrowLeft = CreateColoredGlyph(_horizontalButtonLeftArrowImage, _DisabledButtonVerticalArrowColor);
		}

		private void SetArrowRightImage(Image image)
		{
			_horizontalButtonRightArrowImage = image;
			_DefaultButtonHorizontalArrowRight = CreateColoredGlyph(_horizontalButtonRightArrowImage, _DefaultButtonVerticalArrowColor);
			_HotButtonHorizontalArrowRight = CreateColoredGlyph(_horizontalButtonRightArrowImage, _HotButtonVerticalArrowColor);
			_HotPressedButtonHorizontalArrowRight = CreateColoredGlyph(_horizontalButtonRightArrowImage, _HotPressedButtonVerticalArrowColor);
			_DisabledButtonHorizontalArrowRight = CreateColoredGlyph(_horizontalButtonRightArrowImage, _DisabledButtonVerticalArrowColor);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ScrollBars ScrollBars
		{
			get
			{
				return _scrollBars;
			}
			set
			{
				if (_scrollBars != value)
				{
					_scrollBars = value;
					RefreshFrame();
				}
			}
		}

		internal int RangeMinProperty
		{
			get
			{
				return _verticalMin;
			}
			set
			{
				if (_verticalMin != value)
				{
					_verticalMin = value;
					RefreshFrame();
				}
			}
		}

		internal int RangeMaxProperty
		{
			get
			{
				return _verticalMax;
			}
			set
			{
				if (_verticalMax != value)
				{
					_verticalMax = value;
					RefreshFrame();
				}
			}
		}

		internal int PageSizeProperty
		{
			get
			{
				return _verticalLargeChange;
			}
			set
			{
				if (_verticalLargeChange != value)
				{
					_verticalLargeChange = value;
					RefreshFrame();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int VerticalPosition
		{
			get
			{
				return _verticalPosition;
			}
			set
			{
				VerticalTrackPosition = value;
				_verticalPosition = VerticalTrackPosition;
			}
		}

		private int CoerceVerticalPosition(int position)
		{
			return Math.Min(Math.Max(_verticalMin, position), Math.Max(_verticalMin, _verticalMax - _verticalLargeChange + 1));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int VerticalTrackPosition
		{
			get
			{
				return _verticalTrackPosition;
			}
			set
			{
				SetVerticalTrackPosition(value);
			}
		}

		private void SetVerticalTrackPosition(int position)
		{
			int coerced = CoerceVerticalPosition(position);
			if (_verticalTrackPosition != coerced)
			{
				_verticalTrackPosition = coerced;
				UpdateVerticalThumbPosition();
				InvalidateFrame();
			}
		}

		internal int HorizontalRangeMin
		{
			get
			{
				return _horizontalMin;
			}
			set
			{
				if (_horizontalMin != value)
				{
					_horizontalMin = value;
					RefreshFrame();
				}
			}
		}

		internal int HorizontalRangeMax
		{
			get
			{
				return _horizontalMax;
			}
			set
			{
				if (_horizontalMax != value)
				{
					_horizontalMax = value;
					RefreshFrame();
				}
			}
		}

		internal int HorizontalPageSize
		{
			get
			{
				return _horizontalLargeChange;
			}
			set
			{
				if (_horizontalLargeChange != value)
				{
					_horizontalLargeChange = value;
					RefreshFrame();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetScrollSize(Size s)
		{
			bool changed = false;
			int pageSize;
			if (_horizontalMax != s.Width)
			{
				_horizontalMax = s.Width;
				changed = true;
			}
			pageSize = _control.ClientSize.Width + 1;
			if (_horizontalLargeChange != pageSize)
			{
				_horizontalLargeChange = pageSize;
				changed = true;
			}
			if (_verticalMax != s.Height)
			{
				_verticalMax = s.Height;
				changed = true;
			}
			pageSize = _control.ClientSize.Height + 1;
			if (_verticalLargeChange != pageSize)
			{
				_verticalLargeChange = pageSize;
				changed = true;
			}
			// After a resize the stored position can be past the new end, so the thumb is moved to
			// the coerced value and the control gets a ThumbPosition request to follow it.
			int coercedVertical = CoerceVerticalPosition(_verticalPosition);
			if (_verticalPosition != coercedVertical)
			{
				SetVerticalTrackPosition(coercedVertical);
				NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.ThumbPosition, 0);
			}
			int coercedHorizontal = CoerceHorizontalPosition(_horizontalPosition);
			if (_horizontalPosition != coercedHorizontal)
			{
				SetHorizontalTrackPosition(coercedHorizontal);
				NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.ThumbPosition, 0);
			}
			// The frame is recalculated only when a range or page changed, because that may show
			// or hide a bar.
			if (changed)
			{
				RefreshFrame();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int HorizontalPosition
		{
			get
			{
				return _horizontalPosition;
			}
			set
			{
				HorizontalTrackPosition = value;
				_horizontalPosition = HorizontalTrackPosition;
			}
		}

		private int CoerceHorizontalPosition(int position)
		{
			return Math.Min(Math.Max(_horizontalMin, position), Math.Max(_horizontalMin, _horizontalMax - _horizontalLargeChange + 1));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int HorizontalTrackPosition
		{
			get
			{
				return _horizontalTrackPosition;
			}
			set
			{
				SetHorizontalTrackPosition(value);
			}
		}

		private void SetHorizontalTrackPosition(int position)
		{
			int coerced = CoerceHorizontalPosition(position);
			if (_horizontalTrackPosition != coerced)
			{
				_horizontalTrackPosition = coerced;
				UpdateHorizontalThumbPosition();
				InvalidateFrame();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ForceVerticalScrollBar
		{
			get
			{
				return _ForceVerticalVisible;
			}
			set
			{
				if (_ForceVerticalVisible != value)
				{
					_ForceVerticalVisible = value;
					if (HasVerticalScrollBar())
					{
						RefreshFrame();
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ForceHorizontalScrollBar
		{
			get
			{
				return _ForceHorizontalVisible;
			}
			set
			{
				if (_ForceHorizontalVisible != value)
				{
					_ForceHorizontalVisible = value;
					if (HasHorizontalScrollBar())
					{
						RefreshFrame();
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NcCalcSize(ref Message m)
		{
			if (_use)
			{
				UpdateScrollBarSizes();
				UpdateControlBorders();
				UpdateLayout();
				// A non-zero WParam means lParam points at the larger structure whose first
				// rectangle is the proposed client area; otherwise it points at a single
				// rectangle.
				if (m.WParam != IntPtr.Zero)
				{
					NativeMethods.CalcSizeParams structure = (NativeMethods.CalcSizeParams)Marshal.PtrToStructure(m.LParam, typeof(NativeMethods.CalcSizeParams));
					structure.rgrc[0] = AdjustClientRect(structure.rgrc[0]);
					Marshal.StructureToPtr(structure, m.LParam, fDeleteOld: true);
				}
				else
				{
					NativeMethods.ScrollRect r = (NativeMethods.ScrollRect)Marshal.PtrToStructure(m.LParam, typeof(NativeMethods.ScrollRect));
					r = AdjustClientRect(r);
					Marshal.StructureToPtr(r, m.LParam, fDeleteOld: true);
				}
			}
		}

		private void UpdateControlBorders()
		{
			_controlBorders = Padding.Empty;
			if (_control.IsHandleCreated)
			{
				if ((NativeMethods.GetWindowLong(_control.Handle, NativeMethods.WindowLongIndex.Style) & NativeMethods.WmNcFrameMask) != 0)
				{
					Size borderSize = SystemInformation.BorderSize;
					_controlBorders.Left += borderSize.Width;
					_controlBorders.Right += borderSize.Width;
					_controlBorders.Top += borderSize.Height;
					_controlBorders.Bottom += borderSize.Height;
				}
				int exStyle = NativeMethods.GetWindowLong(_control.Handle, NativeMethods.WindowLongIndex.ExStyle);
				if ((exStyle & NativeMethods.WsExStyleMask) != 0)
				{
					Size borderSize2 = SystemInformation.BorderSize;
					_controlBorders.Left += borderSize2.Width;
					_controlBorders.Right += borderSize2.Width;
					_controlBorders.Top += borderSize2.Height;
					_controlBorders.Bottom += borderSize2.Height;
				}
				if ((exStyle & NativeMethods.WsBorderStyle) != 0)
				{
					Size border3DSize = SystemInformation.Border3DSize;
					_controlBorders.Left += border3DSize.Width;
					_controlBorders.Right += border3DSize.Width;
					_controlBorders.Top += border3DSize.Height;
					_controlBorders.Bottom += border3DSize.Height;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NcHitTest(ref Message m)
		{
			if (_use)
			{
				Point point = GetMousePosition();
				Rectangle verticalBarRect = _verticalBarRect;
				verticalBarRect.Inflate(1, 1);
				Rectangle horizontalBarRect = _horizontalBarRect;
				horizontalBarRect.Inflate(1, 1);
				if (HitTest(verticalBarRect, point))
				{
					m.Result = (IntPtr)(int)NativeMethods.ScrollCommand.VScroll;
				}
				else if (HitTest(horizontalBarRect, point))
				{
					m.Result = (IntPtr)(int)NativeMethods.ScrollCommand.HScroll;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NcPaint(nint hdc)
		{
			int cx = _control.Width - _controlBorders.Horizontal;
			int cy = _control.Height - _controlBorders.Vertical;
			if (_use && cx > 0 && cy > 0 && hdc != IntPtr.Zero)
			{
				Rectangle clientRectangle = _control.ClientRectangle;
				// In right-to-left layout the vertical bar sits on the left, so the excluded
				// client area starts after it.
				if (_control.RightToLeft == RightToLeft.Yes)
				{
					clientRectangle.X = _verticalScrollBarWidth + _controlBorders.Left;
				}
				using (Graphics graphics = Graphics.FromHdc(hdc))
				{
					using (Bitmap bitmap = new Bitmap(cx, cy, PixelFormat.Format32bppArgb))
					{
						using (Graphics graphics2 = Graphics.FromImage(bitmap))
						{
							// The client area is excluded both in the bitmap and on the window, so
							// the copy never covers the control's own content.
							graphics2.ExcludeClip(clientRectangle);
							DrawScrollBars(graphics2);
						}
						graphics.ExcludeClip(clientRectangle);
						graphics.DrawImage(bitmap, _controlBorders.Left, _controlBorders.Top);
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NcMouseHover(ref Message m)
		{
			if (_use)
			{
				UpdateHoverState(GetMousePosition());
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void MouseMove(ref Message m)
		{
			if (_use)
			{
				Point location = GetMousePosition();
				HandleMouseMove(location);
				StartMouseTracking();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NcMouseMove(ref Message m)
		{
			if (_use)
			{
				Point pt = GetMousePosition();
				HandleMouseMove(pt);
				StartMouseTracking();
			}
		}

		private void StartMouseTracking()
		{
			if (_control.IsHandleCreated && !_mouseIsTracking)
			{
				_mouseIsTracking = true;
				NativeMethods.TrackMouseEventInfo trackMouseEventStructure = default(NativeMethods.TrackMouseEventInfo);
				trackMouseEventStructure.hwndTrack = _control.Handle;
				trackMouseEventStructure.cbSize = Marshal.SizeOf(typeof(NativeMethods.TrackMouseEventInfo));
				trackMouseEventStructure.dwFlags = NativeMethods.TrackMouseEventFlags.Leave | NativeMethods.TrackMouseEventFlags.NonClient;
				trackMouseEventStructure.dwHoverTime = SystemInformation.MouseHoverTime;
				NativeMethods.TrackMouseEvent(ref trackMouseEventStructure);
			}
		}

		private void HandleMouseMove(Point point)
		{
			UpdateHoverState(point);
			if (Control.MouseButtons == MouseButtons.Left)
			{
				if (_captureVertThumb)
				{
					// Example: bar 200 tall, buttons 17 each, thumb 50 leaves 116 pixels of
					// travel. With range 0..1000 and page 301 the span is 699, so cursor y 75 with
					// grab offset 10 gives 699 / 116 * 48 ≈ 289.
					double trackLength = _verticalBarRect.Height - 2 * _verticalButtonHeight - GetVerticalThumbLength();
					double trackPosition = (_verticalMax - _verticalMin - _verticalLargeChange) / trackLength * (point.Y - _verticalButtonHeight - _mouseThumbOffset);
					// When there is no travel or no span, the ratio is NaN or infinite and the
					// thumb is left where it is.
					if (HasValue(trackPosition))
					{
						SetVerticalTrackPosition(Convert.ToInt32(trackPosition));
					}
					if (_verticalMin == _verticalTrackPosition)
					{
						NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.Top, 0);
						return;
					}
					if (_verticalMax - _verticalLargeChange + 1 == _verticalTrackPosition)
					{
						NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.Bottom, 0);
						return;
					}
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.ThumbTrack, 0);
				}
				else if (_captureHorzThumb)
				{
					int thumbLength = GetHorizontalThumbLength();
					double freeTrack = _horizontalBarRect.Width - 2 * _horizontalButtonWidth - thumbLength;
					double span = _horizontalMax - _horizontalMin - _horizontalLargeChange;
					double newPosition = 0.0;
					if (_invertOnRtl)
					{
						// Mirrored drag measures from the right end of the bar, so moving the
						// cursor left raises the position.
						newPosition = span / freeTrack * ((_control != null && _control.RightToLeft == RightToLeft.Yes) ? (_horizontalBarRect.Width - point.X - _horizontalButtonWidth - thumbLength + _mouseThumbOffset + _verticalScrollBarWidth) : (point.X - _horizontalButtonWidth - _mouseThumbOffset));
					}
					else
					{
						newPosition = span / freeTrack * (point.X - _horizontalButtonWidth - _mouseThumbOffset);
					}
					if (HasValue(newPosition))
					{
						SetHorizontalTrackPosition(Convert.ToInt32(newPosition));
					}
					if (_horizontalMin == _horizontalTrackPosition)
					{
						NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.Left, 0);
						return;
					}
					if (_horizontalMax - _horizontalLargeChange + 1 == _horizontalTrackPosition)
					{
						NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.Right, 0);
						return;
					}
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.ThumbTrack, 0);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NcMouseLeave(ref Message m)
		{
			if (_use)
			{
				ResetMouseState();
				_mouseIsTracking = false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NcLButtonDown(ref Message m)
		{
			if (_use)
			{
				_control.Capture = true;
				if (_hoverVerticalUp)
				{
					_scrollingVerticalUp = true;
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.LineUp, 0);
					StartScrollTimer();
				}
				else if (_hoverVerticalDown)
				{
					_scrollingVerticalDown = true;
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.LineDown, 0);
					StartScrollTimer();
				}
				else if (_hoverVerticalTopTrack)
				{
					_scrollingVerticalTopTrack = true;
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.PageUp, 0);
					StartScrollTimer();
				}
				else if (_hoverVerticalBottomTrack)
				{
					_scrollingVerticalBotTrack = true;
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.PageDown, 0);
					StartScrollTimer();
				}
				else if (_hoverVerticalThumb)
				{
					_captureVertThumb = true;
					InvalidateFrame();
					Point pt = GetMousePosition();
					_mouseThumbOffset = pt.Y - _verticalThumbRect.Y;
				}
				else if (_hoverHorizontalLeft)
				{
					_scrollingHorzLeft = true;
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.LineLeft, 0);
					StartScrollTimer();
				}
				else if (_hoverHorizontalRight)
				{
					_scrollingHorzRight = true;
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.LineRight, 0);
					StartScrollTimer();
				}
				else if (_hoverHorizontalLeftTrack)
				{
					_scrollingHorzLeftTrack = true;
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.PageLeft, 0);
					StartScrollTimer();
				}
				else if (_hoverHorizontalRightTrack)
				{
					_scrollingHorzRightTrack = true;
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.PageRight, 0);
					StartScrollTimer();
				}
				else if (_hoverHorizontalThumb)
				{
					_captureHorzThumb = true;
					InvalidateFrame();
					Point pt2 = GetMousePosition();
					_mouseThumbOffset = pt2.X - _horizontalThumbRect.X;
				}
				// Zero result marks the button press as handled.
				m.Result = IntPtr.Zero;
			}
		}

		private void StartScrollTimer()
		{
			Timer timer = new Timer
			{
				Interval = ScrollRepeatInterval
			};
			timer.Tick += OnScrollTimerTick;
			_scrollStartTime = DateTime.UtcNow;
			timer.Start();
		}

		private void OnScrollTimerTick(object sender, EventArgs e)
		{
			if (_scrollingVerticalUp)
			{
				if (IsRepeatDelayElapsed())
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.LineUp, 0);
				}
			}
			else if (_scrollingVerticalDown)
			{
				if (IsRepeatDelayElapsed())
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.LineDown, 0);
				}
			}
			else if (_scrollingVerticalTopTrack)
			{
				if (IsRepeatDelayElapsed())
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.PageUp, 0);
				}
			}
			else if (_scrollingVerticalBotTrack)
			{
				if (IsRepeatDelayElapsed())
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.PageDown, 0);
				}
			}
			else if (_scrollingHorzLeft)
			{
				if (IsRepeatDelayElapsed())
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.LineLeft, 0);
				}
			}
			else if (_scrollingHorzRight)
			{
				if (IsRepeatDelayElapsed())
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.LineRight, 0);
				}
			}
			else if (_scrollingHorzLeftTrack)
			{
				if (IsRepeatDelayElapsed())
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.PageLeft, 0);
				}
			}
			else if (_scrollingHorzRightTrack)
			{
				if (IsRepeatDelayElapsed())
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.PageRight, 0);
				}
			}
			else if (sender is Timer timer)
			{
				timer.Stop();
				timer.Tick -= OnScrollTimerTick;
				timer.Dispose();
			}
		}

		private bool IsRepeatDelayElapsed()
		{
			return DateTime.UtcNow.Subtract(_scrollStartTime).TotalMilliseconds > (double)ScrollRepeatDelay;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void LButtonUp(ref Message m)
		{
			if (_use)
			{
				EndScrolling();
				m.Result = IntPtr.Zero;
			}
		}

		private void ApplyUse(bool use)
		{
			if (use)
			{
				if (_control != null && _control.IsHandleCreated)
				{
					NativeMethods.SCROLLINFO psi = default(NativeMethods.SCROLLINFO);
					psi.cbSize = Convert.ToUInt32(Marshal.SizeOf(typeof(NativeMethods.SCROLLINFO)));
					psi.fMask = (uint)NativeMethods.ScrollInfoMask.Range;
					psi.nMin = 0;
					psi.nMax = 0;
					if (HasVerticalScrollBar())
					{
						NativeMethods.SetScrollInfo(_control.Handle, (int)NativeMethods.ScrollBarSide.Vertical, ref psi, false);
					}
					if (HasHorizontalScrollBar())
					{
						NativeMethods.SetScrollInfo(_control.Handle, (int)NativeMethods.ScrollBarSide.Horizontal, ref psi, false);
					}
				}
			}
			else if (_control != null && _control.IsHandleCreated)
			{
				NativeMethods.SCROLLINFO psi2 = default(NativeMethods.SCROLLINFO);
				psi2.cbSize = Convert.ToUInt32(Marshal.SizeOf(typeof(NativeMethods.SCROLLINFO)));
				if (HasVerticalScrollBar())
				{
					psi2.fMask = (uint)NativeMethods.ScrollInfoMask.Range;
					psi2.nMin = _verticalMin;
					psi2.nMax = _verticalMax;
					if (_ForceVerticalVisible)
					{
						psi2.fMask |= (uint)NativeMethods.ScrollInfoMask.DisableNoScroll;
					}
					NativeMethods.SetScrollInfo(_control.Handle, (int)NativeMethods.ScrollBarSide.Vertical, ref psi2, false);
				}
				if (HasHorizontalScrollBar())
				{
					psi2.fMask = (uint)NativeMethods.ScrollInfoMask.Range;
					psi2.nMin = _horizontalMin;
					psi2.nMax = _horizontalMax;
					if (_ForceHorizontalVisible)
					{
						psi2.fMask |= (uint)NativeMethods.ScrollInfoMask.DisableNoScroll;
					}
					NativeMethods.SetScrollInfo(_control.Handle, (int)NativeMethods.ScrollBarSide.Horizontal, ref psi2, false);
				}
			}
			// Runs regardless of Use, so turning the theme off also makes Windows recalculate the
			// non-client area without the themed space.
			UpdateFrame(true);
		}

		private int GetVerticalThumbOffset()
		{
			double freeTrack = _verticalBarRect.Height - 2 * _verticalButtonHeight - GetVerticalThumbLength() - _PaddingForVerticalTrack.Vertical;
			double span = _verticalMax - _verticalMin - _verticalLargeChange;
			double offset = freeTrack / span * (double)_verticalTrackPosition;
			if (!HasValue(offset))
			{
				return 0;
			}
			return Convert.ToInt32(offset);
		}

		private int GetHorizontalThumbOffset()
		{
			double freeTrack = _horizontalBarRect.Width - 2 * _horizontalButtonWidth - GetHorizontalThumbLength() - _PaddingForHorizontalTrack.Horizontal;
			double span = _horizontalMax - _horizontalMin - _horizontalLargeChange;
			double offset = 0.0;
			if (_invertOnRtl)
			{
				offset = freeTrack / span * (double)((_control == null || _control.RightToLeft != RightToLeft.Yes) ? _horizontalTrackPosition : (_horizontalMax - _horizontalMin - _horizontalLargeChange - _horizontalTrackPosition));
			}
			else
			{
				offset = freeTrack / span * (double)_horizontalTrackPosition;
			}
			if (!HasValue(offset))
			{
				return 0;
			}
			return Convert.ToInt32(offset);
		}

		private int GetVerticalTrackLength()
		{
			return _verticalBarRect.Height - 2 * _verticalButtonHeight - _PaddingForVerticalTrack.Vertical;
		}

		private int GetVerticalThumbLength()
		{
			double track = _verticalBarRect.Height - 2 * _verticalButtonHeight - _PaddingForVerticalTrack.Vertical;
			double range = _verticalMax - _verticalMin;
			double length = track / range * (double)_verticalLargeChange;
			if (!HasValue(length))
			{
				return _verticalThumbHeight;
			}
			return Convert.ToInt32(Math.Min(Math.Max(length, _verticalThumbHeight), track));
		}

		private int GetHorizontalTrackLength()
		{
			return _horizontalBarRect.Width - 2 * _horizontalButtonWidth - _PaddingForHorizontalTrack.Horizontal;
		}

		private int GetHorizontalThumbLength()
		{
			double track = _horizontalBarRect.Width - 2 * _horizontalButtonWidth - _PaddingForHorizontalTrack.Horizontal;
			double range = _horizontalMax - _horizontalMin;
			double length = track / range * (double)_horizontalLargeChange;
			if (!HasValue(length))
			{
				return _horizontalThumbWidth;
			}
			return Convert.ToInt32(Math.Min(Math.Max(length, _horizontalThumbWidth), track));
		}

		private void UpdateVerticalScrollBarWidth()
		{
			if (HasVerticalScrollBar())
			{
				if (_verticalMax - _verticalMin > _verticalLargeChange || _ForceVerticalVisible)
				{
					_verticalScrollBarWidth = _verticalVerticalBarWidth;
				}
				else
				{
					_verticalScrollBarWidth = 0;
				}
			}
			else
			{
				_verticalScrollBarWidth = 0;
			}
		}

		private void UpdateVerticalBarLayout()
		{
			if (_control != null && _verticalScrollBarWidth != 0)
			{
				Rectangle trackRect = default(Rectangle);
				if (_control.RightToLeft == RightToLeft.Yes)
				{
					_verticalBarRect = new Rectangle(0, 0, _verticalVerticalBarWidth, _control.Height - _horizontalScrollBarHeight - _controlBorders.Vertical);
					trackRect.X = _verticalBarRect.Left + _PaddingForVerticalTrack.Right;
				}
				else
				{
					_verticalBarRect = new Rectangle(_control.Width - _verticalVerticalBarWidth - _controlBorders.Horizontal, 0, _verticalVerticalBarWidth, _control.Height - _horizontalScrollBarHeight - _controlBorders.Vertical);
					trackRect.X = _verticalBarRect.Left + _PaddingForVerticalTrack.Left;
				}
				if (_RoundedTrackCorners)
				{
					trackRect.Y = _verticalBarRect.Y + _PaddingForVerticalTrack.Top;
					trackRect.Width = _verticalBarRect.Width - _PaddingForVerticalTrack.Horizontal;
					trackRect.Height = _verticalBarRect.Height - _PaddingForVerticalTrack.Vertical;
					Corners cr = GetCorners(trackRect.Width);
					_vTrackPath = DrawUtil.CreatePath(cr, false, trackRect);
				}
				else
				{
					_vTrackPath = null;
				}
			}
			else
			{
				_verticalBarRect = Rectangle.Empty;
				_vTrackPath = null;
			}
			// Buttons and thumb are placed from the bar rectangle, so they are rebuilt after every
			// bar layout, even when the bar is empty.
			UpdateVerticalButtonsAndThumb();
		}

		private Corners GetCorners(int size)
		{
			return new Corners(Math.Max((size + 1) / 5, 0));
		}

		private bool HasVerticalScrollBar()
		{
			if (_scrollBars != ScrollBars.Vertical)
			{
				return _scrollBars == ScrollBars.Both;
			}
			return true;
		}

		private void UpdateVerticalButtonsAndThumb()
		{
			UpdateVerticalButtons();
			UpdateVerticalThumb();
		}

		private void UpdateVerticalButtons()
		{
			_btnTopRect = new Rectangle(_verticalBarRect.Left + _PaddingForVerticalTrack.Left, _verticalBarRect.Top + _PaddingForVerticalTrack.Top, _verticalBarRect.Width - _PaddingForVerticalTrack.Horizontal, _verticalButtonHeight);
			Point point = new Point((_btnTopRect.Left + _btnTopRect.Right) / 2, _btnTopRect.Top + _btnTopRect.Height * 2 / 5 - 1);
			Point point2 = new Point(_btnTopRect.Left + _btnTopRect.Width / 3 - 1, _btnTopRect.Top + _btnTopRect.Height * 3 / 5);
			Point point3 = new Point(_btnTopRect.Right - _btnTopRect.Width / 3, _btnTopRect.Top + _btnTopRect.Height * 3 / 5);
			_btnTopArrowPoints = new Point[3] { point, point2, point3 };
			_btnBottomRect = new Rectangle(_verticalBarRect.Left + _PaddingForVerticalTrack.Left, _verticalBarRect.Bottom - _verticalButtonHeight - _PaddingForVerticalTrack.Bottom, _verticalBarRect.Width - _PaddingForVerticalTrack.Horizontal, _verticalButtonHeight);
			Point point4 = new Point((_btnBottomRect.Left + _btnBottomRect.Right) / 2, _btnBottomRect.Bottom - _btnBottomRect.Height * 2 / 5);
			Point point5 = new Point(_btnBottomRect.Left + _btnBottomRect.Width / 3, _btnBottomRect.Bottom - _btnBottomRect.Height * 3 / 5);
			Point point6 = new Point(_btnBottomRect.Right - _btnBottomRect.Width / 3, _btnBottomRect.Bottom - _btnBottomRect.Height * 3 / 5);
			_btnBottomArrowPoints = new Point[3] { point4, point5, point6 };
			if (_RoundedButtonsCorners)
			{
				Corners cr = GetCorners(_btnTopRect.Width);
				_btnTopOuterPath = DrawUtil.CreatePath(cr, false, _btnTopRect);
				_btnBottomOuterPath = DrawUtil.CreatePath(cr, false, _btnBottomRect);
				_btnTopInnerPath = DrawUtil.CreateBorderPath(cr, false, _btnTopRect, new Thickness(1));
				_btnBottomInnerPath = DrawUtil.CreateBorderPath(cr, false, _btnBottomRect, new Thickness(1));
			}
			else
			{
				_btnTopOuterPath = null;
				_btnTopInnerPath = null;
				_btnBottomOuterPath = null;
				_btnBottomInnerPath = null;
			}
		}

		private void UpdateVerticalThumbPosition()
		{
			_verticalThumbRect.Y = _btnTopRect.Bottom + GetVerticalThumbOffset();
			_vThumbBorderRect.Y = _verticalThumbRect.Top + _PaddingForThumbOnVerticalBar.Top;
		}

		private void UpdateVerticalThumb()
		{
			if (_verticalMax - _verticalMin > _verticalLargeChange)
			{
				_verticalThumbRect = new Rectangle(_verticalBarRect.Left, _btnTopRect.Bottom + GetVerticalThumbOffset(), _verticalBarRect.Width, GetVerticalThumbLength());
			}
			else
			{
				_verticalThumbRect = Rectangle.Empty;
			}
			UpdateVerticalThumbBorder();
		}

		private void UpdateVerticalThumbBorder()
		{
			if (_verticalThumbRect.IsEmpty)
			{
				_vThumbBorderRect = Rectangle.Empty;
				_vThumbPath = null;
				_vThumbBorderPath = null;
				return;
			}
			_vThumbBorderRect = new Rectangle(_verticalThumbRect.Left + _PaddingForThumbOnVerticalBar.Left, _verticalThumbRect.Top + _PaddingForThumbOnVerticalBar.Top, _verticalThumbRect.Width - _PaddingForThumbOnVerticalBar.Horizontal, _verticalThumbRect.Height - _PaddingForThumbOnVerticalBar.Vertical);
			if (_RoundedThumbCorners)
			{
				Corners cr = GetCorners(_vThumbBorderRect.Width);
				_vThumbPath = DrawUtil.CreatePath(cr, false, _vThumbBorderRect);
				_vThumbBorderPath = DrawUtil.CreateBorderPath(cr, false, _vThumbBorderRect, new Thickness(1));
			}
			else
			{
				_vThumbPath = null;
				_vThumbBorderPath = null;
			}
		}

		private void UpdateHorizontalScrollBarHeight()
		{
			if (HasHorizontalScrollBar())
			{
				if (_horizontalMax - _horizontalMin > _horizontalLargeChange || _ForceHorizontalVisible)
				{
					_horizontalScrollBarHeight = _horizontalVerticalBarHeight;
				}
				else
				{
					_horizontalScrollBarHeight = 0;
				}
			}
			else
			{
				_horizontalScrollBarHeight = 0;
			}
		}

		private void UpdateHorizontalBarLayout()
		{
			if (_control != null && _horizontalScrollBarHeight != 0)
			{
				Rectangle trackRect = default(Rectangle);
				if (_control.RightToLeft == RightToLeft.Yes)
				{
					_horizontalBarRect = new Rectangle(_verticalScrollBarWidth, _control.Height - _horizontalVerticalBarHeight - _controlBorders.Vertical, _control.Width - _verticalScrollBarWidth - _controlBorders.Horizontal, _horizontalVerticalBarHeight);
					trackRect.X = _horizontalBarRect.Left + _PaddingForHorizontalTrack.Right;
				}
				else
				{
					_horizontalBarRect = new Rectangle(0, _control.Height - _horizontalVerticalBarHeight - _controlBorders.Vertical, _control.Width - _verticalScrollBarWidth - _controlBorders.Horizontal, _horizontalVerticalBarHeight);
					trackRect.X = _horizontalBarRect.Left + _PaddingForHorizontalTrack.Left;
				}
				if (_RoundedTrackCorners)
				{
					trackRect.Y = _horizontalBarRect.Y + _PaddingForHorizontalTrack.Top;
					trackRect.Width = _horizontalBarRect.Width - _PaddingForHorizontalTrack.Horizontal;
					trackRect.Height = _horizontalBarRect.Height - _PaddingForHorizontalTrack.Vertical;
					Corners cr = GetCorners(trackRect.Height);
					_hTrackPath = DrawUtil.CreatePath(cr, false, trackRect);
				}
				else
				{
					_hTrackPath = null;
				}
			}
			else
			{
				_horizontalBarRect = Rectangle.Empty;
				_hTrackPath = null;
			}
			UpdateHorizontalButtonsAndThumb();
		}

		private bool HasHorizontalScrollBar()
		{
			if (_scrollBars != ScrollBars.Horizontal)
			{
				return _scrollBars == ScrollBars.Both;
			}
			return true;
		}

		private void UpdateHorizontalButtonsAndThumb()
		{
			UpdateHorizontalButtons();
			UpdateHorizontalThumb();
		}

		private void UpdateHorizontalButtons()
		{
			_btnLeftRect = new Rectangle(_horizontalBarRect.Left + _PaddingForHorizontalTrack.Left, _horizontalBarRect.Top + _PaddingForHorizontalTrack.Top, _horizontalButtonWidth, _horizontalBarRect.Height - _PaddingForHorizontalTrack.Vertical);
			Point point = new Point(_btnLeftRect.Left + _btnLeftRect.Width * 2 / 5, (_btnLeftRect.Top + _btnLeftRect.Bottom) / 2);
			Point point2 = new Point(_btnLeftRect.Left + _btnLeftRect.Width * 3 / 5, _btnLeftRect.Top + _btnLeftRect.Height / 3 - 1);
			Point point3 = new Point(_btnLeftRect.Left + _btnLeftRect.Width * 3 / 5, _btnLeftRect.Bottom - _btnLeftRect.Height / 3);
			_btnLeftArrowPoints = new Point[3] { point, point2, point3 };
			_btnRightRect = new Rectangle(_horizontalBarRect.Right - _horizontalButtonWidth - _PaddingForHorizontalTrack.Right, _horizontalBarRect.Top + _PaddingForHorizontalTrack.Top, _horizontalButtonWidth, _horizontalBarRect.Height - _PaddingForHorizontalTrack.Vertical);
			Point point4 = new Point(_btnRightRect.Right - _btnRightRect.Width * 2 / 5, (_btnRightRect.Top + _btnRightRect.Bottom) / 2);
			Point point5 = new Point(_btnRightRect.Right - _btnRightRect.Width * 3 / 5, _btnRightRect.Top + _btnRightRect.Height / 3 - 1);
			Point point6 = new Point(_btnRightRect.Right - _btnRightRect.Width * 3 / 5, _btnRightRect.Bottom - _btnRightRect.Height / 3);
			_btnRightArrowPoints = new Point[3] { point4, point5, point6 };
			if (_RoundedButtonsCorners)
			{
				Corners cr = GetCorners(_btnLeftRect.Height);
				_btnLeftOuterPath = DrawUtil.CreatePath(cr, false, _btnLeftRect);
				_btnRightOuterPath = DrawUtil.CreatePath(cr, false, _btnRightRect);
				_btnLeftInnerPath = DrawUtil.CreateBorderPath(cr, false, _btnLeftRect, new Thickness(1));
				_btnRightInnerPath = DrawUtil.CreateBorderPath(cr, false, _btnRightRect, new Thickness(1));
			}
			else
			{
				_btnLeftOuterPath = null;
				_btnLeftInnerPath = null;
				_btnRightOuterPath = null;
				_btnRightInnerPath = null;
			}
		}

		private void UpdateHorizontalThumbPosition()
		{
			_horizontalThumbRect.X = _btnLeftRect.Right + GetHorizontalThumbOffset();
			_hThumbBorderRect.X = _horizontalThumbRect.Left + _PaddingForThumbOnHorizontalBar.Left;
		}

		private void UpdateHorizontalThumb()
		{
			if (_horizontalMax - _horizontalMin > _horizontalLargeChange)
			{
				_horizontalThumbRect = new Rectangle(_btnLeftRect.Right + GetHorizontalThumbOffset(), _horizontalBarRect.Top, GetHorizontalThumbLength(), _horizontalBarRect.Height);
			}
			else
			{
				_horizontalThumbRect = Rectangle.Empty;
			}
			UpdateHorizontalThumbBorder();
		}

		private void UpdateHorizontalThumbBorder()
		{
			if (_horizontalThumbRect.IsEmpty)
			{
				_hThumbBorderRect = Rectangle.Empty;
				_hThumbPath = null;
				_hThumbBorderPath = null;
				return;
			}
			_hThumbBorderRect = new Rectangle(_horizontalThumbRect.Left + _PaddingForThumbOnHorizontalBar.Left, _horizontalThumbRect.Top + _PaddingForThumbOnHorizontalBar.Top, _horizontalThumbRect.Width - _PaddingForThumbOnHorizontalBar.Horizontal, _horizontalThumbRect.Height - _PaddingForThumbOnHorizontalBar.Vertical);
			if (_RoundedThumbCorners)
			{
				Corners cr = GetCorners(_hThumbBorderRect.Height);
				_hThumbPath = DrawUtil.CreatePath(cr, false, _hThumbBorderRect);
				_hThumbBorderPath = DrawUtil.CreateBorderPath(cr, false, _hThumbBorderRect, new Thickness(1));
			}
			else
			{
				_hThumbPath = null;
				_hThumbBorderPath = null;
			}
		}

		private NativeMethods.ScrollRect AdjustClientRect(NativeMethods.ScrollRect rect)
		{
			if (_control.RightToLeft == RightToLeft.Yes)
			{
				rect.left += _verticalScrollBarWidth;
			}
			else
			{
				rect.right -= _verticalScrollBarWidth;
			}
			rect.bottom -= _horizontalScrollBarHeight;
			return rect;
		}

		private void DrawScrollBars(Graphics g)
		{
			DrawSizeGrip(g);
			DrawVerticalScrollBar(g);
			DrawHorizontalScrollBar(g);
			DrawAnnotations(g);
		}

		private void DrawAnnotations(Graphics g)
		{
			if (!Use || !VerticalScrollBarIsVisible)
			{
				return;
			}
			foreach (ScrollBarAnnotation item in from x in Annotations
				orderby x.DrawingOrder
				select x)
			{
				int markerX = _PaddingForVerticalTrack.Left;
				int innerWidth = _verticalVerticalBarWidth - _PaddingForVerticalTrack.Left - _PaddingForVerticalTrack.Right;
				// The width is a percentage of the inner track width. Example: a 17 pixel bar
				// without padding and Width 50 gives 8 pixels, centered at x 4. Left alignment
				// keeps x at the left padding.
				int markerWidth = (int)(innerWidth / 100.0 * item.Width);
				switch (item.Alignment)
				{
				case HorizontalAlignment.Right:
					markerX += innerWidth - markerWidth;
					break;
				case HorizontalAlignment.Center:
					markerX += innerWidth / 2 - markerWidth / 2;
					break;
				}
				// A height of -1 makes the marker square.
				int markerHeight = ((item.Height == -1) ? markerWidth : item.Height);
				// Position is a percentage of the span between the buttons, then offset by half
				// the marker height. Example: buttons ending at 17 and starting at 183, height 2,
				// Position 50 give (165 * 0.5) → 82, plus 18 = 100.
				int markerY = (int)((_btnBottomRect.Top - _btnTopRect.Bottom - markerHeight / 2) * item.Position / 100.0);
				markerY += _btnTopRect.Bottom + markerHeight / 2;
				Point point = new Point(markerX, markerY);
				point.Offset(_verticalBarRect.Location);
				// The bounds are written back to the annotation in the same border-relative
				// coordinates as the bars.
				item.ClientBounds = new Rectangle(point, new Size(markerWidth, markerHeight));
				BackgroundValue background = item.Background;
				if (background == null)
				{
					background = new SolidBackground(item.BackColor);
				}
				// A border is drawn only for a positive width; it fills the padding ring around
				// the marker.
				BackgroundValue border = ((item.BorderWidth > 0) ? new SolidBackground(item.BorderColor) : null);
				Padding padding = ((border != null) ? new Padding(item.BorderWidth) : Padding.Empty);
				FillBackground(g, background, item.ClientBounds, padding, border, item.RoundedCorners > 0, DrawUtil.CreatePath(new Corners(item.RoundedCorners), false, item.ClientBounds));
			}
		}

		private void DrawVerticalScrollBar(Graphics g)
		{
			DrawVerticalTrack(g);
			// A forced bar with nothing to scroll draws its buttons as disabled.
			bool vertical_fixedBorder = HasVerticalScrollBar() && _ForceVerticalVisible && _verticalMax - _verticalMin <= _verticalLargeChange;
			DrawTopButton(g, vertical_fixedBorder);
			DrawBottomButton(g, vertical_fixedBorder);
			DrawVerticalThumb(g);
		}

		private void UpdateScrollBarSizes()
		{
			UpdateVerticalScrollBarWidth();
			UpdateHorizontalScrollBarHeight();
		}

		private void UpdateLayout()
		{
			UpdateVerticalBarLayout();
			UpdateHorizontalBarLayout();
			UpdateSizeGrip();
		}

		private void UpdateSizeGrip()
		{
			if (_control.RightToLeft == RightToLeft.Yes)
			{
				_sizeGripRectangle = new Rectangle(_verticalBarRect.Left, _verticalBarRect.Bottom, _verticalBarRect.Width, _horizontalBarRect.Height);
			}
			else
			{
				_sizeGripRectangle = new Rectangle(_horizontalBarRect.Right, _verticalBarRect.Bottom, _verticalBarRect.Width, _horizontalBarRect.Height);
			}
		}

		private void DrawSizeGrip(Graphics g)
		{
			FillBackground(g, _DefaultSizeGripBackgroundBrush, _sizeGripRectangle, Padding.Empty, _DefaultSizeGripBackgroundBorderBrush, false, null);
		}

		private void DrawVerticalTrack(Graphics g)
		{
			FillBackground(g, _trackVerticalBrush, _verticalBarRect, _PaddingForVerticalTrack, _trackBorderVerticalBrush, _RoundedTrackCorners, _vTrackPath);
		}

		private void DrawTopButton(Graphics g, bool disabled)
		{
			DrawButton(g, _btnTopRect, _RoundedButtonsCorners, _btnTopOuterPath, _btnTopInnerPath, _hoverVerticalUp || _scrollingVerticalUp, disabled, _DefaultButtonBackgroundBrush, _DisabledButtonBackgroundBrush, _HotButtonBackgroundBrush, _HotPressedButtonBackgroundBrush, _DefaultButtonBorder, _DisabledButtonBorder, _HotButtonBorder, _HotPressedButtonBorder);
			DrawArrow(g, _btnTopRect, _hoverVerticalUp || _scrollingVerticalUp, disabled, _btnTopArrowPoints, _DefaultButtonVerticalArrowColor, _HotButtonVerticalArrowColor, _HotPressedButtonVerticalArrowColor, _DisabledButtonVerticalArrowColor, _DefaultButtonVerticalArrow, _HotButtonVerticalArrow, _HotPressedButtonVerticalArrow, _DisabledButtonVerticalArrow);
		}

		private void DrawBottomButton(Graphics g, bool disabled)
		{
			DrawButton(g, _btnBottomRect, _RoundedButtonsCorners, _btnBottomOuterPath, _btnBottomInnerPath, _hoverVerticalDown || _scrollingVerticalDown, disabled, _DefaultButtonBackgroundBrush, _DisabledButtonBackgroundBrush, _HotButtonBackgroundBrush, _HotPressedButtonBackgroundBrush, _DefaultButtonBorder, _DisabledButtonBorder, _HotButtonBorder, _HotPressedButtonBorder);
			DrawArrow(g, _btnBottomRect, _hoverVerticalDown || _scrollingVerticalDown, disabled, _btnBottomArrowPoints, _DefaultButtonVerticalArrowColor, _HotButtonVerticalArrowColor, _HotPressedButtonVerticalArrowColor, _DisabledButtonVerticalArrowColor, _DefaultButtonVerticalArrowDown, _HotButtonVerticalArrowDown, _HotPressedButtonVerticalArrowDown, _DisabledButtonVerticalArrowDown);
		}

		private void DrawVerticalThumb(Graphics g)
		{
			if (!_RoundedThumbCorners || _vThumbPath == null)
			{
				DrawRectangularPart(g, _vThumbBorderRect, _hoverVerticalThumb || _captureVertThumb, _DefaultThumbImageBackgroundBrush, _HotThumbImageBackgroundBrush, _HotPressedThumbImageBackgroundBrush, _DefaultThumbImageBorder, _HotThumbImageBorder, _HotPressedThumbImageBorder);
			}
			else
			{
				DrawRoundedPart(g, _vThumbBorderRect, _RoundedThumbCorners, _vThumbPath, _vThumbBorderPath, _hoverVerticalThumb || _captureVertThumb, _DefaultThumbImageBackgroundBrush, _HotThumbImageBackgroundBrush, _HotPressedThumbImageBackgroundBrush, _DefaultThumbImageBorder, _HotThumbImageBorder, _HotPressedThumbImageBorder);
			}
		}

		private void DrawHorizontalScrollBar(Graphics g)
		{
			DrawHorizontalTrack(g);
			bool horizontal_fixedBorder = HasHorizontalScrollBar() && _ForceHorizontalVisible && _horizontalMax - _horizontalMin <= _horizontalLargeChange;
			DrawLeftButton(g, horizontal_fixedBorder);
			DrawRightButton(g, horizontal_fixedBorder);
			DrawHorizontalThumb(g);
		}

		private void DrawHorizontalTrack(Graphics g)
		{
			FillBackground(g, _trackHorizontalBrush, _horizontalBarRect, _PaddingForHorizontalTrack, _trackBorderHorizontalBrush, _RoundedTrackCorners, _hTrackPath);
		}

		private void DrawLeftButton(Graphics g, bool disabled)
		{
			DrawButton(g, _btnLeftRect, _RoundedButtonsCorners, _btnLeftOuterPath, _btnLeftInnerPath, _hoverHorizontalLeft || _scrollingHorzLeft, disabled, _DefaultButtonHorizontalBackgroundBrush, _DisabledButtonHorizontalBackgroundBrush, _HotButtonHorizontalBackgroundBrush, _HotPressedButtonHorizontalBackgroundBrush, _DefaultButtonBorder, _DisabledButtonBorder, _HotButtonBorder, _HotPressedButtonBorder);
			DrawArrow(g, _btnLeftRect, _hoverHorizontalLeft || _scrollingHorzLeft, disabled, _btnLeftArrowPoints, _DefaultButtonVerticalArrowColor, _HotButtonVerticalArrowColor, _HotPressedButtonVerticalArrowColor, _DisabledButtonVerticalArrowColor, _DefaultButtonHorizontalArrowLeft, _HotButtonHorizontalArrowLeft, _HotPressedButtonHorizontalArrowLeft, _DisabledButtonHorizontalArrowLeft);
		}

		private void DrawRightButton(Graphics g, bool disabled)
		{
			DrawButton(g, _btnRightRect, _RoundedButtonsCorners, _btnRightOuterPath, _btnRightInnerPath, _hoverHorizontalRight || _scrollingHorzRight, disabled, _DefaultButtonHorizontalBackgroundBrush, _DisabledButtonHorizontalBackgroundBrush, _HotButtonHorizontalBackgroundBrush, _HotPressedButtonHorizontalBackgroundBrush, _DefaultButtonBorder, _DisabledButtonBorder, _HotButtonBorder, _HotPressedButtonBorder);
			DrawArrow(g, _btnRightRect, _hoverHorizontalRight || _scrollingHorzRight, disabled, _btnRightArrowPoints, _DefaultButtonVerticalArrowColor, _HotButtonVerticalArrowColor, _HotPressedButtonVerticalArrowColor, _DisabledButtonVerticalArrowColor, _DefaultButtonHorizontalArrowRight, _HotButtonHorizontalArrowRight, _HotPressedButtonHorizontalArrowRight, _DisabledButtonHorizontalArrowRight);
		}

		private void DrawHorizontalThumb(Graphics g)
		{
			if (!_RoundedThumbCorners || _hThumbPath == null)
			{
				DrawRectangularPart(g, _hThumbBorderRect, _hoverHorizontalThumb || _captureHorzThumb, _DefaultThumbImageHorizontalBackgroundBrush, _HotThumbImageHorizontalBackgroundBrush, _HotPressedThumbImageHorizontalBackgroundBrush, _DefaultThumbImageBorder, _HotThumbImageBorder, _HotPressedThumbImageBorder);
			}
			else
			{
				DrawRoundedPart(g, _hThumbBorderRect, _RoundedThumbCorners, _hThumbPath, _hThumbBorderPath, _hoverHorizontalThumb || _captureHorzThumb, _DefaultThumbImageHorizontalBackgroundBrush, _HotThumbImageHorizontalBackgroundBrush, _HotPressedThumbImageHorizontalBackgroundBrush, _DefaultThumbImageBorder, _HotThumbImageBorder, _HotPressedThumbImageBorder);
			}
		}

		private void DrawButton(Graphics g, Rectangle rect, bool rounded, GraphicsPath outerPath, GraphicsPath innerPath, bool hover, bool disabled, BackgroundValue defaultBrush, BackgroundValue disabledBrush, BackgroundValue hotBrush, BackgroundValue hotPressedBrush, Color defaultBorder, Color disabledBorder, Color hotBorder, Color hotPressedBorder)
		{
			if (rect.IsEmpty)
			{
				return;
			}
			if (disabled)
			{
				FillBackground(g, disabledBrush, rect, Padding.Empty, null, rounded, outerPath);
				if (!rounded || innerPath == null)
				{
					DrawBorderRectangle(g, disabledBorder, rect);
				}
				else
				{
					FillBorderPath(g, disabledBorder, innerPath);
				}
			}
			else if (!rounded || outerPath == null)
			{
				DrawRectangularPart(g, rect, hover, defaultBrush, hotBrush, hotPressedBrush, defaultBorder, hotBorder, hotPressedBorder);
			}
			else
			{
				DrawRoundedPart(g, rect, rounded, outerPath, innerPath, hover, defaultBrush, hotBrush, hotPressedBrush, defaultBorder, hotBorder, hotPressedBorder);
			}
		}

		private void DrawRectangularPart(Graphics g, Rectangle rect, bool hover, BackgroundValue defaultBrush, BackgroundValue hotBrush, BackgroundValue hotPressedBrush, Color defaultBorder, Color hotBorder, Color hotPressedBorder)
		{
			if (!rect.IsEmpty)
			{
				BackgroundValue brush = null;
				Color border = Color.Empty;
				SelectStateBrush(ref brush, ref border, hover, defaultBrush, hotBrush, hotPressedBrush, defaultBorder, hotBorder, hotPressedBorder);
				FillBackground(g, brush, rect, Padding.Empty, brush, false, null);
				DrawBorderRectangle(g, border, rect);
			}
		}

		private void SelectStateBrush(ref BackgroundValue brush, ref Color border, bool hover, BackgroundValue defaultBrush, BackgroundValue hotBrush, BackgroundValue hotPressedBrush, Color defaultBorder, Color hotBorder, Color hotPressedBorder)
		{
			if (hover)
			{
				if (Control.MouseButtons == MouseButtons.Left)
				{
					brush = hotPressedBrush;
					border = hotPressedBorder;
				}
				else
				{
					brush = hotBrush;
					border = hotBorder;
				}
			}
			else
			{
				brush = defaultBrush;
				border = defaultBorder;
			}
		}

		private void DrawRoundedPart(Graphics g, Rectangle rect, bool rounded, GraphicsPath outerPath, GraphicsPath innerPath, bool hover, BackgroundValue defaultBrush, BackgroundValue hotBrush, BackgroundValue hotPressedBrush, Color defaultBorder, Color hotBorder, Color hotPressedBorder)
		{
			if (outerPath != null)
			{
				BackgroundValue brush = null;
				Color border = Color.Empty;
				SelectStateBrush(ref brush, ref border, hover, defaultBrush, hotBrush, hotPressedBrush, defaultBorder, hotBorder, hotPressedBorder);
				FillBackground(g, brush, rect, Padding.Empty, null, rounded, outerPath);
				if (innerPath != null)
				{
					FillBorderPath(g, border, innerPath);
				}
			}
		}

		private void FillBackground(Graphics g, BackgroundValue background, Rectangle rect, Padding padding, BackgroundValue paddingBackground, bool rounded, GraphicsPath path)
		{
			if (background == null)
			{
				return;
			}
			Rectangle rectangle = rect;
			rectangle.Height -= padding.Vertical;
			rectangle.Width -= padding.Horizontal;
			rectangle.X += padding.Left;
			rectangle.Y += padding.Top;
			SmoothingMode smoothingMode = g.SmoothingMode;
			InterpolationMode interpolationMode = g.InterpolationMode;
			g.SmoothingMode = SmoothingMode.None;
			g.InterpolationMode = InterpolationMode.High;
			using (Brush brush = background.CreateBrush(rect))
			{
				using (Brush brush2 = ((paddingBackground != null) ? paddingBackground.CreateBrush(rectangle) : null))
				{
					if (brush == null)
					{
						return;
					}
					bool paddingFilled = false;
					if (brush2 != null)
					{
						g.FillRectangle(brush2, rect);
						paddingFilled = true;
					}
					if (!paddingFilled)
					{
						if (rounded && path != null)
						{
							g.FillPath(brush, path);
						}
						else
						{
							g.FillRectangle(brush, rect);
						}
						return;
					}
					if (rounded && path != null)
					{
						g.FillPath(brush, path);
					}
					else
					{
						g.FillRectangle(brush, rectangle);
					}
				}
			}
			g.SmoothingMode = smoothingMode;
			g.InterpolationMode = interpolationMode;
		}

		private void DrawBorderRectangle(Graphics g, Color color, Rectangle bounds)
		{
			if (color != Color.Empty)
			{
				using (Pen pen = new Pen(color))
				{
					Rectangle rect = new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
					g.DrawRectangle(pen, rect);
				}
			}
		}

		private void FillBorderPath(Graphics g, Color color, GraphicsPath path)
		{
			if (color == Color.Empty)
			{
				return;
			}
			using (SolidBrush brush = new SolidBrush(color))
			{
				SmoothingMode smoothingMode = g.SmoothingMode;
				InterpolationMode interpolationMode = g.InterpolationMode;
				g.SmoothingMode = SmoothingMode.None;
				g.InterpolationMode = InterpolationMode.High;
				g.FillPath(brush, path);
				g.SmoothingMode = smoothingMode;
				g.InterpolationMode = interpolationMode;
			}
		}

		private void DrawArrow(Graphics g, Rectangle rect, bool hover, bool disabled, Point[] points, Color defaultColor, Color hotColor, Color hotPressedColor, Color disabledColor, Image defaultImage, Image hotImage, Image hotPressedImage, Image disabledImage)
		{
			if (rect.IsEmpty)
			{
				return;
			}
			if (defaultImage == null && hotImage == null && hotPressedImage == null && disabledImage == null)
			{
				Color color = Color.Empty;
				if (disabled)
				{
					color = disabledColor;
				}
				else if (hover)
				{
					if (Control.MouseButtons == MouseButtons.Left)
					{
						color = hotPressedColor;
					}
					else
					{
						color = hotColor;
					}
				}
				else
				{
					color = defaultColor;
				}
				if (color != Color.Empty)
				{
					using (SolidBrush brush = new SolidBrush(color))
					{
						g.FillPolygon(brush, points);
					}
				}
				return;
			}
			if (rect.Width == 0 || rect.Height == 0)
			{
				return;
			}
			Image image = null;
			if (disabled)
			{
				image = disabledImage;
			}
			else if (hover)
			{
				if (Control.MouseButtons == MouseButtons.Left)
				{
					image = hotPressedImage;
				}
				else
				{
					image = hotImage;
				}
			}
			else
			{
				image = defaultImage;
			}
			int x = rect.X;
			int y = rect.Y;
			if (rect.Width > image.Width)
			{
				x += (rect.Width - image.Width) / 2;
			}
			if (rect.Height > image.Height)
			{
				y += (rect.Height - image.Height) / 2;
			}
			g.DrawImage(image, x, y);
		}

		private BackgroundValue RotateGradient(BackgroundValue background)
		{
			if (background is GradientBackgroundBase gradient)
			{
				gradient.PolygonRotation -= 90f;
			}
			return background;
		}

		private Image CreateColoredGlyph(Image glyph, Color color)
		{
			if (glyph == null)
			{
				return null;
			}
			return CreateImageFromPixels(GetInvertedAlphaPixels(glyph, glyph.Width, glyph.Height), color, glyph.Size);
		}

		private static int[] GetInvertedAlphaPixels(Image image, int width, int height)
		{
			int pixelCount = width * height;
			int[] pixels = new int[pixelCount];
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.DrawImage(image, 0, 0, width, height);
			}
			BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(bitmapData.Scan0, pixels, 0, pixelCount);
			bitmap.UnlockBits(bitmapData);
			bitmap.Dispose();
			for (int i = 0; i < pixelCount; i++)
			{
				pixels[i] = ~pixels[i] << 8;
			}
			return pixels;
		}

		private static Image CreateImageFromPixels(int[] pixels, Color color, Size size)
		{
			int rgb = color.ToArgb() & 0xFFFFFF;
			int pixelCount = size.Width * size.Height;
			for (int i = 0; i < pixelCount; i++)
			{
				pixels[i] = (pixels[i] & -16777216) | rgb;
			}
			Bitmap bitmap = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
			BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, size.Width, size.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(pixels, 0, bitmapData.Scan0, pixelCount);
			bitmap.UnlockBits(bitmapData);
			return bitmap;
		}

		private void UpdateHoverState(Point point)
		{
			bool changed = false;
			bool overUp = HitTest(_btnTopRect, point);
			bool overDown = HitTest(_btnBottomRect, point);
			bool overLeft = HitTest(_btnLeftRect, point);
			bool overRight = HitTest(_btnRightRect, point);
			bool overVerticalThumb = HitTest(_vThumbBorderRect, point);
			bool overHorizontalThumb = HitTest(_hThumbBorderRect, point);
			if (_hoverVerticalUp != overUp)
			{
				_hoverVerticalUp = overUp;
				changed = true;
			}
			if (_hoverVerticalDown != overDown)
			{
				_hoverVerticalDown = overDown;
				changed = true;
			}
			if (_hoverHorizontalLeft != overLeft)
			{
				_hoverHorizontalLeft = overLeft;
				changed = true;
			}
			if (_hoverHorizontalRight != overRight)
			{
				_hoverHorizontalRight = overRight;
				changed = true;
			}
			if (_hoverVerticalThumb != overVerticalThumb)
			{
				_hoverVerticalThumb = overVerticalThumb;
				changed = true;
			}
			if (_hoverHorizontalThumb != overHorizontalThumb)
			{
				_hoverHorizontalThumb = overHorizontalThumb;
				changed = true;
			}
			_hoverVerticalTopTrack = HitTest(new Rectangle(_verticalBarRect.Left, _btnTopRect.Bottom, _verticalBarRect.Width, _vThumbBorderRect.Top - _btnTopRect.Bottom), point);
			_hoverVerticalBottomTrack = HitTest(new Rectangle(_verticalBarRect.Left, _vThumbBorderRect.Bottom, _verticalBarRect.Width, _btnBottomRect.Top - _vThumbBorderRect.Bottom), point);
			_hoverHorizontalLeftTrack = HitTest(new Rectangle(_btnLeftRect.Right, _horizontalBarRect.Top, _hThumbBorderRect.Left - _btnLeftRect.Right, _horizontalBarRect.Height), point);
			_hoverHorizontalRightTrack = HitTest(new Rectangle(_hThumbBorderRect.Right, _horizontalBarRect.Top, _btnRightRect.Left - _hThumbBorderRect.Right, _horizontalBarRect.Height), point);
			if (changed)
			{
				InvalidateFrame();
			}
		}

		private Point GetMousePosition()
		{
			return _control.PointToClient(Control.MousePosition);
		}

		private void ResetMouseState()
		{
			if (!_control.Capture)
			{
				bool changed = false;
				if (_hoverVerticalUp)
				{
					_hoverVerticalUp = false;
					changed = true;
				}
				if (_hoverVerticalDown)
				{
					_hoverVerticalDown = false;
					changed = true;
				}
				if (_hoverHorizontalLeft)
				{
					_hoverHorizontalLeft = false;
					changed = true;
				}
				if (_hoverHorizontalRight)
				{
					_hoverHorizontalRight = false;
					changed = true;
				}
				if (_hoverVerticalThumb)
				{
					_hoverVerticalThumb = false;
					changed = true;
				}
				if (_hoverHorizontalThumb)
				{
					_hoverHorizontalThumb = false;
					changed = true;
				}
				if (_captureVertThumb)
				{
					_captureVertThumb = false;
					changed = true;
				}
				if (_captureHorzThumb)
				{
					_captureHorzThumb = false;
					changed = true;
				}
				if (_scrollingVerticalUp)
				{
					_scrollingVerticalUp = false;
					changed = true;
				}
				if (_scrollingVerticalDown)
				{
					_scrollingVerticalDown = false;
					changed = true;
				}
				if (_scrollingVerticalTopTrack)
				{
					_scrollingVerticalTopTrack = false;
					changed = true;
				}
				if (_scrollingVerticalBotTrack)
				{
					_scrollingVerticalBotTrack = false;
					changed = true;
				}
				if (_scrollingHorzLeft)
				{
					_scrollingHorzLeft = false;
					changed = true;
				}
				if (_scrollingHorzRight)
				{
					_scrollingHorzRight = false;
					changed = true;
				}
				if (_scrollingHorzLeftTrack)
				{
					_scrollingHorzLeftTrack = false;
					changed = true;
				}
				if (_scrollingHorzRightTrack)
				{
					_scrollingHorzRightTrack = false;
					changed = true;
				}
				if (changed)
				{
					InvalidateFrame();
				}
			}
		}

		private void EndScrolling()
		{
			if (_captureVertThumb)
			{
				NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.ThumbPosition, 0);
				NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.EndScroll, 0);
			}
			else if (_captureHorzThumb)
			{
				NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.ThumbPosition, 0);
				NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.EndScroll, 0);
			}
			bool changed = false;
			if (_captureVertThumb)
			{
				_captureVertThumb = false;
				changed = true;
			}
			if (_captureHorzThumb)
			{
				_captureHorzThumb = false;
				changed = true;
			}
			if (_scrollingVerticalUp)
			{
				_scrollingVerticalUp = false;
				changed = true;
			}
			if (_scrollingVerticalDown)
			{
				_scrollingVerticalDown = false;
				changed = true;
			}
			if (_scrollingVerticalTopTrack)
			{
				_scrollingVerticalTopTrack = false;
				changed = true;
			}
			if (_scrollingVerticalBotTrack)
			{
				_scrollingVerticalBotTrack = false;
				changed = true;
			}
			if (_scrollingHorzLeft)
			{
				_scrollingHorzLeft = false;
				changed = true;
			}
			if (_scrollingHorzRight)
			{
				_scrollingHorzRight = false;
				changed = true;
			}
			if (_scrollingHorzLeftTrack)
			{
				_scrollingHorzLeftTrack = false;
				changed = true;
			}
			if (_scrollingHorzRightTrack)
			{
				_scrollingHorzRightTrack = false;
				changed = true;
			}
			if (changed || _hoverVerticalUp || _hoverVerticalDown || _hoverHorizontalLeft || _hoverHorizontalRight || _hoverVerticalThumb || _hoverHorizontalThumb)
			{
				InvalidateFrame();
			}
		}

		private bool HitTest(Rectangle rect, Point point)
		{
			if (_control.RightToLeft == RightToLeft.Yes)
			{
				point.X += _verticalScrollBarWidth;
			}
			return rect.Contains(point);
		}

		private void RefreshFrame()
		{
			UpdateFrame(_use);
		}

		private void UpdateFrame(bool update)
		{
			if (update && _control != null && _control.IsHandleCreated)
			{
				NativeMethods.SetWindowPos(_control.Handle, IntPtr.Zero, 0, 0, 0, 0, (uint)(NativeMethods.WindowPosFlags.NoSize | NativeMethods.WindowPosFlags.NoMove | NativeMethods.WindowPosFlags.NoZOrder | NativeMethods.WindowPosFlags.NoActivate | NativeMethods.WindowPosFlags.FrameChanged | NativeMethods.WindowPosFlags.NoOwnerZOrder));
			}
		}

		private void InvalidateFrame()
		{
			if (_use && _control != null && _control.IsHandleCreated)
			{
				NativeMethods.SetWindowPos(_control.Handle, IntPtr.Zero, 0, 0, 0, 0, (uint)(NativeMethods.WindowPosFlags.NoSize | NativeMethods.WindowPosFlags.NoMove | NativeMethods.WindowPosFlags.NoZOrder | NativeMethods.WindowPosFlags.NoActivate | NativeMethods.WindowPosFlags.FrameChanged | NativeMethods.WindowPosFlags.NoOwnerZOrder));
			}
		}

		private static bool HasValue(double value)
		{
			if (!double.IsNaN(value))
			{
				return !double.IsInfinity(value);
			}
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowScrollbarContextMenu(int scrollMessage, Point clientPoint)
		{
			ContextMenuStrip contextMenuStrip = new ContextMenuStrip
			{
				BackColor = Color.White,
				ForeColor = Color.Black,
				Font = new Font("Segoe UI", 9f),
				RenderMode = ToolStripRenderMode.System
			};
			if (scrollMessage == (int)NativeMethods.ScrollCommand.VScroll)
			{
				AddMenuItem(contextMenuStrip, Strings.ScrollHere, delegate
				{
					ScrollToPoint(NativeMethods.WmVScroll, clientPoint);
				});
				contextMenuStrip.Items.Add(new ToolStripSeparator());
				AddMenuItem(contextMenuStrip, Strings.Top, delegate
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.Top, 0);
				});
				AddMenuItem(contextMenuStrip, Strings.Bottom, delegate
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.Bottom, 0);
				});
				contextMenuStrip.Items.Add(new ToolStripSeparator());
				AddMenuItem(contextMenuStrip, Strings.PageUp, delegate
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.PageUp, 0);
				});
				AddMenuItem(contextMenuStrip, Strings.PageDown, delegate
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.PageDown, 0);
				});
				contextMenuStrip.Items.Add(new ToolStripSeparator());
				AddMenuItem(contextMenuStrip, Strings.ScrollUp, delegate
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.LineUp, 0);
				});
				AddMenuItem(contextMenuStrip, Strings.ScrollDown, delegate
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmVScroll, (int)NativeMethods.ScrollPartCode.LineDown, 0);
				});
			}
			else
			{
				AddMenuItem(contextMenuStrip, Strings.ScrollHere, delegate
				{
					ScrollToPoint(NativeMethods.WmHScroll, clientPoint);
				});
				contextMenuStrip.Items.Add(new ToolStripSeparator());
				AddMenuItem(contextMenuStrip, Strings.LeftEdge, delegate
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.Left, 0);
				});
				AddMenuItem(contextMenuStrip, Strings.RightEdge, delegate
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.Right, 0);
				});
				contextMenuStrip.Items.Add(new ToolStripSeparator());
				AddMenuItem(contextMenuStrip, Strings.PageLeft, delegate
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.PageLeft, 0);
				});
				AddMenuItem(contextMenuStrip, Strings.PageRight, delegate
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.PageRight, 0);
				});
				contextMenuStrip.Items.Add(new ToolStripSeparator());
				AddMenuItem(contextMenuStrip, Strings.ScrollLeft, delegate
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.LineLeft, 0);
				});
				AddMenuItem(contextMenuStrip, Strings.ScrollRight, delegate
				{
					NativeMethods.SendMessage(_control.Handle, NativeMethods.WmHScroll, (int)NativeMethods.ScrollPartCode.LineRight, 0);
				});
			}
			Point position = Cursor.Position;
			contextMenuStrip.Show(_control, _control.PointToClient(position));
		}

		private void AddMenuItem(ContextMenuStrip menu, string text, Action action)
		{
			Action onClick = action;
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(text)
			{
				Padding = new Padding(12, 2, 12, 2),
				Margin = new Padding(2)
			};
			toolStripMenuItem.Click += delegate
			{
				onClick();
			};
			menu.Items.Add(toolStripMenuItem);
		}

		private void ScrollToPoint(int message, Point point)
		{
			if (message == NativeMethods.WmVScroll)
			{
				VerticalTrackPosition = point.Y * (_verticalMax - _verticalMin) / _control.Height - GetVerticalTrackLength() / 2;
			}
			else
			{
				// This follows the vertical formula: half the track length is taken from the
				// result.
				HorizontalTrackPosition = point.X * (_horizontalMax - _horizontalMin) / _control.Width - GetHorizontalTrackLength() / 2;
			}
		}

		/// <summary>
		/// Win32 interop for the scroll bar helper: enums, structures, constants and user32
		/// imports.
		/// </summary>
		internal class NativeMethods
		{
			/// <summary>
			/// Flag values for the GetDCEx import.
			/// </summary>
			[Flags]
			internal enum DeviceContextFlags : uint
			{
				Window = 1u,
				Cache = 2u,
				NoResetAttrs = 4u,
				ClipChildren = 8u,
				ClipSiblings = 0x10u,
				ParentClip = 0x20u,
				ExcludeRgn = 0x40u,
				IntersectRgn = 0x80u,
				ExcludeUpdate = 0x100u,
				IntersectUpdate = 0x200u,
				LockWindowUpdate = 0x400u,
				Validate = 0x200000u
			}

			/// <summary>
			/// Request codes sent as wParam with the scroll messages; vertical and horizontal names
			/// share values, so LineUp and LineLeft are both 0.
			/// </summary>
			internal enum ScrollPartCode
			{
				LineUp = 0,
				LineLeft = 0,
				LineDown = 1,
				LineRight = 1,
				PageUp = 2,
				PageLeft = 2,
				PageDown = 3,
				PageRight = 3,
				ThumbPosition = 4,
				ThumbTrack = 5,
				Top = 6,
				Left = 6,
				Bottom = 7,
				Right = 7,
				EndScroll = 8
			}

			/// <summary>
			/// Hit-test result codes; NcHitTest returns VScroll or HScroll from here.
			/// </summary>
			internal enum ScrollCommand
			{
				Border = 18,
				Bottom = 15,
				BottomLeft = 16,
				BottomRight = 17,
				Caption = 2,
				Client = 1,
				Close = 20,
				Error = -2,
				GrowBox = 4,
				Help = 21,
				HScroll = 6,
				Left = 10,
				Menu = 5,
				MaxButton = 9,
				MinButton = 8,
				Nowhere = 0,
				Reduce = 8,
				Right = 11,
				Size = 4,
				SysMenu = 3,
				Top = 12,
				TopLeft = 13,
				TopRight = 14,
				Transparent = -1,
				VScroll = 7,
				Zoom = 9
			}

			/// <summary>
			/// TrackMouseEvent options; StartMouseTracking combines Leave and NonClient.
			/// </summary>
			[Flags]
			internal enum TrackMouseEventFlags : uint
			{
				Cancel = 0x80000000u,
				Hover = 1u,
				Leave = 2u,
				NonClient = 0x10u,
				Query = 0x40000000u
			}

			/// <summary>
			/// Bar selector for SetScrollInfo; ApplyUse passes Vertical or Horizontal.
			/// </summary>
			internal enum ScrollBarSide : uint
			{
				Horizontal = 0u,
				Vertical = 1u,
				Control = 2u,
				Both = 3u
			}

			/// <summary>
			/// SCROLLINFO field mask; ApplyUse uses Range, optionally with DisableNoScroll.
			/// </summary>
			internal enum ScrollInfoMask : uint
			{
				Range = 1u,
				Page = 2u,
				Pos = 4u,
				DisableNoScroll = 8u,
				TrackPos = 0x10u,
				All = 0x17u
			}

			/// <summary>
			/// SetWindowPos flags; some names share a value, such as DrawFrame and FrameChanged.
			/// </summary>
			internal enum WindowPosFlags : uint
			{
				DrawFrame = 0x20u,
				FrameChanged = 0x20u,
				HideWindow = 0x80u,
				NoActivate = 0x10u,
				NoCopyBits = 0x100u,
				NoMove = 2u,
				NoOwnerZOrder = 0x200u,
				NoRedraw = 8u,
				NoReposition = 0x200u,
				NoSendChanging = 0x400u,
				NoSize = 1u,
				NoZOrder = 4u,
				ShowWindow = 0x40u
			}

			/// <summary>
			/// Indices for GetWindowLong; UpdateControlBorders reads Style and ExStyle.
			/// </summary>
			internal enum WindowLongIndex : int
			{
				ExStyle = -20,
				HInstance = -6,
				HwndParent = -8,
				Id = -12,
				Style = -16,
				UserData = -21,
				WndProc = -4,
				DlgUser = 8,
				DlgMsgResult = 0,
				DlgProc = 4
			}

			[StructLayout(LayoutKind.Sequential)]
			internal struct WindowPosInfo
			{
				public nint hwnd;

				public nint hwndInsertAfter;

				public int x;

				public int y;

				public int cx;

				public int cy;

				public uint flags;
			}

			[StructLayout(LayoutKind.Sequential)]
			internal struct CalcSizeParams
			{
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
				public NativeMethods.ScrollRect[] rgrc;

				public NativeMethods.WindowPosInfo lppos;
			}

			[Serializable]
			internal struct SCROLLINFO
			{
				public uint cbSize;

				public uint fMask;

				public int nMin;

				public int nMax;

				public uint nPage;

				public int nPos;

				public int nTrackPos;
			}

			[StructLayout(LayoutKind.Sequential)]
			internal struct ScrollRect
			{
				public int left;

				public int top;

				public int right;

				public int bottom;

				public ScrollRect(int left, int top, int right, int bottom)
				{
					this.left = left;
					this.top = top;
					this.right = right;
					this.bottom = bottom;
				}

				public ScrollRect(Rectangle rect)
					: this(rect.Left, rect.Top, rect.Right, rect.Bottom)
				{
				}

				public int Left
				{
					get
					{
						return left;
					}
					set
					{
						right -= left - value;
						left = value;
					}
				}

				public int Top
				{
					get
					{
						return top;
					}
					set
					{
						bottom -= top - value;
						top = value;
					}
				}

				public int Bottom
				{
					get
					{
						return bottom - top;
					}
					set
					{
						bottom = value + top;
					}
				}

				public int Width
				{
					get
					{
						return right - left;
					}
					set
					{
						right = value + left;
					}
				}

				public Point Location
				{
					get
					{
						return new Point(left, top);
					}
					set
					{
						Left = value.X;
						Top = value.Y;
					}
				}

				public Size Size
				{
					get
					{
						return new Size(Width, Bottom);
					}
					set
					{
						Width = value.Width;
						Bottom = value.Height;
					}
				}

				/// <summary>
				/// Converts using the left and top edges, the width, and the height from Bottom.
				/// </summary>
				public static implicit operator Rectangle(NativeMethods.ScrollRect r)
				{
					return new Rectangle(r.left, r.top, r.Width, r.Bottom);
				}

				public static implicit operator NativeMethods.ScrollRect(Rectangle r)
				{
					return new NativeMethods.ScrollRect(r);
				}

				public static bool operator ==(NativeMethods.ScrollRect r1, NativeMethods.ScrollRect r2)
				{
					return r1.Matches(r2);
				}

				public static bool operator !=(NativeMethods.ScrollRect r1, NativeMethods.ScrollRect r2)
				{
					return !r1.Matches(r2);
				}

				public bool Matches(NativeMethods.ScrollRect other)
				{
					if (other.left == left && other.top == top && other.right == right)
					{
						return other.bottom == bottom;
					}
					return false;
				}

				public override bool Equals(object obj)
				{
					if (obj is NativeMethods.ScrollRect other)
					{
						return Matches(other);
					}
					if (obj is Rectangle)
					{
						return Matches(new NativeMethods.ScrollRect((Rectangle)obj));
					}
					return false;
				}

				public override int GetHashCode()
				{
					return ((Rectangle)this).GetHashCode();
				}

				public override string ToString()
				{
					return string.Format(CultureInfo.CurrentCulture, "{{Left={0},Top={1},Right={2},Bottom={3}}}", left, top, right, bottom);
				}
			}

			[StructLayout(LayoutKind.Sequential)]
			internal struct TrackMouseEventInfo
			{
				internal int cbSize;

				[MarshalAs(UnmanagedType.U4)]
				internal NativeMethods.TrackMouseEventFlags dwFlags;

				internal nint hwndTrack;

				internal int dwHoverTime;

				internal TrackMouseEventInfo(NativeMethods.TrackMouseEventFlags flags, nint hwndTrack, int hoverTime)
				{
					this.cbSize = Marshal.SizeOf(typeof(NativeMethods.TrackMouseEventInfo));
					this.dwFlags = flags;
					this.hwndTrack = hwndTrack;
					this.dwHoverTime = hoverTime;
				}
			}

			/// <summary>
			/// Style bit masks tested in UpdateControlBorders: the first against the window style,
			/// the others against the extended style.
			/// </summary>
			internal const int WmNcFrameMask = 8388608;

			internal const int WsExStyleMask = 131072;

			internal const int WsBorderStyle = 512;

			/// <summary>
			/// Message identifiers for horizontal and vertical scroll requests sent to the control.
			/// </summary>
			internal const int WmHScroll = 276;

			internal const int WmVScroll = 277;

			[DllImport("user32.dll", EntryPoint = "SetScrollInfo")]
			internal static extern int SetScrollInfo(nint hwnd, int bar, [In] ref NativeMethods.SCROLLINFO scrollInfo, bool redraw);

			[DllImport("user32.dll", EntryPoint = "GetWindowLong")]
			internal static extern int GetWindowLong(nint hwnd, NativeMethods.WindowLongIndex index);

			[DllImport("user32.dll", EntryPoint = "GetDCEx")]
			internal static extern nint GetDCEx(nint hwnd, nint clipRegion, NativeMethods.DeviceContextFlags flags);

			[DllImport("user32.dll", EntryPoint = "GetWindowDC")]
			internal static extern nint GetWindowDC(nint hwnd);

			[DllImport("user32", EntryPoint = "ReleaseDC")]
			internal static extern int ReleaseDC(nint hwnd, nint hdc);

			[DllImport("user32", EntryPoint = "SetWindowPos")]
			internal static extern int SetWindowPos(nint hwnd, nint hwndInsertAfter, int x, int y, int cx, int cy, uint flags);

			[DllImport("user32.dll", EntryPoint = "SendMessage")]
			internal static extern int SendMessage(nint hwnd, int msg, int wParam, int lParam);

			[DllImport("user32.dll", EntryPoint = "TrackMouseEvent")]
			internal static extern int TrackMouseEvent(ref NativeMethods.TrackMouseEventInfo eventTrack);
		}
	}
}
