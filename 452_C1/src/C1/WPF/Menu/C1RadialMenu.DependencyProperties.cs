/*
 * Declares the radial menu's styling and behaviour settings as dependency properties registered
 * through DependencyPropertyEx. Each has a CLR wrapper that reads and writes through GetValue and
 * SetValue. Most change callbacks are empty lambdas; three act at once. AutoCollapse repaints the
 * positioning panel so its empty area can or cannot be tapped, Icon picks the navigation button's
 * content again, and Offset moves the menu by the difference between its old and new values. Those
 * three touch template parts, so they check IsUIInitialized or the navigation button for null,
 * because any property may be set before the template is applied.
 */
using C1.CodeGeneration;
using C1.WPF.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

namespace C1.WPF.Menu
{
    public partial class C1RadialMenu
    {
        #region Property definitions
        #region C1RadialMenu

        #region AutoCollapse

        /// <summary>
        /// Identifies the <see cref="AutoCollapse"/> property.
        /// </summary>
        public static readonly DependencyProperty AutoCollapseProperty =
            DependencyPropertyEx.Register<C1RadialMenu, bool>(nameof(AutoCollapse), false,
                null,
                (c, o, n) => c.OnAutoCollapseChanged(), false);


        /// <summary>
        /// The default false matches the registered default. The public property keeps its value in
        /// AutoCollapseProperty, and every change runs OnAutoCollapseChanged through the registered
        /// callback.
        /// </summary>
        [C1DependencyProperty]
        bool _autoCollapse = false;

        /// <summary>
        /// Gets or sets a value indicating whether the menu will collapse when clicking outside of the menu bounds.
        /// </summary>
        public bool AutoCollapse
        {
            get
            {
                return (bool)GetValue(AutoCollapseProperty);
            }
            set
            {
                SetValue(AutoCollapseProperty, value);
            }
        }

        /// <summary>
        /// Called on property change, and also from Show, Expand, the completion handler in
        /// Collapse and InitializePositioningPanelPart, so the panel background follows both
        /// AutoCollapse and IsCollapsed.
        /// </summary>
        private void OnAutoCollapseChanged()
        {
            // The positioning panel exists only after OnApplyTemplate, which sets IsUIInitialized;
            // before that the background is applied later by InitializePositioningPanelPart.
            if (IsUIInitialized)
            {
                // A null background makes the empty canvas area invisible to WPF hit testing,
                // while an almost transparent brush with alpha 1 makes it hit-testable without
                // being seen. For example, expanded with AutoCollapse true gives the brush, so a
                // click outside the ring reaches the panel's tap helper and collapses the menu;
                // collapsed, or AutoCollapse false, gives null and clicks pass through.
                _elementPositioningPanel.Background = IsCollapsed || !AutoCollapse ? null : new SolidColorBrush(Color.FromArgb(1, 1, 1, 1));
            }
        }

        #endregion AutoCollapse

        #region ExpandAreaThickness

        /// <summary>
        /// Identifies the <see cref="ExpandAreaThickness"/> property.
        /// </summary>
        public static readonly DependencyProperty ExpandAreaThicknessProperty =
            DependencyPropertyEx.Register<C1RadialMenu, double>(nameof(ExpandAreaThickness), 25.0,
                null,
                (c, o, n) => { }, false);


        [C1DependencyProperty]
        double _expandAreaThickness = 25.0;

        /// <summary>
        /// Stored in ExpandAreaThicknessProperty with the default 25.0; changing it runs no logic
        /// in this class.
        /// </summary>
        public double ExpandAreaThickness
        {
            get
            {
                return (double)GetValue(ExpandAreaThicknessProperty);
            }
            set
            {
                SetValue(ExpandAreaThicknessProperty, value);
            }
        }

        #endregion ExpandAreaThickness

        #region AccentBrush

        /// <summary>
        /// Identifies the <see cref="AccentBrush"/> property.
        /// </summary>
        public static readonly DependencyProperty AccentBrushProperty =
            DependencyPropertyEx.Register<C1RadialMenu, Brush>(nameof(AccentBrush), null,
                null,
                (c, o, n) => { }, false);


        [C1DependencyProperty]
        Brush _accentBrush;

        /// <summary>
        /// Stored in AccentBrushProperty with a null default; its change callback does nothing
        /// here.
        /// </summary>
        public Brush AccentBrush
        {
            get
            {
                return (Brush)GetValue(AccentBrushProperty);
            }
            set
            {
                SetValue(AccentBrushProperty, value);
            }
        }

        #endregion AccentBrush

        #region Icon

        /// <summary>
        /// Identifies the <see cref="Icon"/> property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyPropertyEx.Register<C1RadialMenu, object>(nameof(Icon), "\x41",
                null,
                (c, o, n) => c.OnIconChanged(), false);


        /// <summary>
        /// The default content shown on the navigation button while the menu is at its top level.
        /// </summary>
        [C1DependencyProperty]
        object _icon = "\x41";

        /// <summary>
        /// Any object is accepted; it becomes the navigation button's Content through UpdateIcon,
        /// and Collapse also assigns it directly.
        /// </summary>
        public object Icon
        {
            get
            {
                return GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        /// <summary>
        /// Also called by InitializeNavigationButtonPart and OnCurrentItemChanged, so the button
        /// content is chosen again after every navigation step, not only when Icon changes.
        /// </summary>
        private void OnIconChanged()
        {
            // Null until the template is applied; the call from InitializeNavigationButtonPart
            // covers any value set before then.
            if (_elementNavigationButton != null)
            {
                // Icon is shown only when CurrentItem is the menu itself and the slider is hidden
                // (Opacity 0). Inside a submenu, or with the radial slider showing, the back glyph
                // is used instead.
                if (this.CurrentItem == this && _elementRadialSlider.Opacity == 0.0)
                {
                    UpdateIcon(Icon);
                }
                else
                {
                    // A null BackIcon falls back to the shared defaultBackIcon TextBlock.
                    UpdateIcon(this.BackIcon != null ? BackIcon : defaultBackIcon);
                }
            }
        }

        #endregion Icon

        #region ItemIconStyle

        /// <summary>
        /// Identifies the <see cref="ItemIconStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty ItemIconStyleProperty =
            DependencyPropertyEx.Register<C1RadialMenu, Style>(nameof(ItemIconStyle), null,
                null,
                (c, o, n) => { }, false);


        [C1DependencyProperty]
        Style _itemIconStyle;

        /// <summary>
        /// Stored in ItemIconStyleProperty with a null default; changes run no logic here.
        /// </summary>
        public Style ItemIconStyle
        {
            get
            {
                return (Style)GetValue(ItemIconStyleProperty);
            }
            set
            {
                SetValue(ItemIconStyleProperty, value);
            }
        }

        #endregion ItemIconStyle

        #region ColorItemStyle

        /// <summary>
        /// Identifies the <see cref="ColorItemStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty ColorItemStyleProperty =
            DependencyPropertyEx.Register<C1RadialMenu, Style>(nameof(ColorItemStyle), null,
                null,
                (c, o, n) => { }, false);


        [C1DependencyProperty]
        Style _colorItemStyle;

        /// <summary>
        /// Stored in ColorItemStyleProperty with a null default; changes run no logic here.
        /// </summary>
        public Style ColorItemStyle
        {
            get
            {
                return (Style)GetValue(ColorItemStyleProperty);
            }
            set
            {
                SetValue(ColorItemStyleProperty, value);
            }
        }

        #endregion ColorItemStyle

        #region RadialSliderStyle

        /// <summary>
        /// Identifies the <see cref="RadialSliderStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty RadialSliderStyleProperty =
            DependencyPropertyEx.Register<C1RadialMenu, Style>(nameof(RadialSliderStyle), null,
                null,
                (c, o, n) => { }, false);


        [C1DependencyProperty]
        Style _radialSliderStyle;

        /// <summary>
        /// Stored in RadialSliderStyleProperty with a null default; changes run no logic here.
        /// </summary>
        public Style RadialSliderStyle
        {
            get
            {
                return (Style)GetValue(RadialSliderStyleProperty);
            }
            set
            {
                SetValue(RadialSliderStyleProperty, value);
            }
        }

        #endregion RadialSliderStyle

        #region NavigationButtonRelativeSize

        /// <summary>
        /// Identifies the <see cref="NavigationButtonRelativeSize"/> property.
        /// </summary>
        public static readonly DependencyProperty NavigationButtonRelativeSizeProperty =
            DependencyPropertyEx.Register<C1RadialMenu, double>(nameof(NavigationButtonRelativeSize), 0.15,
                null,
                (c, o, n) => { }, false);


        [C1DependencyProperty]
        double _navigationButtonRelativeSize = 0.15;

        /// <summary>
        /// A fraction of the menu's smaller side. SetNavigationButtonSize multiplies by it; for
        /// example, a 200 by 300 menu at 0.15 gets a 30 by 30 button. The change callback is empty,
        /// so a new value takes effect on the next SizeChanged of the menu or the button.
        /// </summary>
        public double NavigationButtonRelativeSize
        {
            get
            {
                return (double)GetValue(NavigationButtonRelativeSizeProperty);
            }
            set
            {
                SetValue(NavigationButtonRelativeSizeProperty, value);
            }
        }

        #endregion NavigationButtonRelativeSize

        #region NavigationButtonStyle

        /// <summary>
        /// Identifies the <see cref="NavigationButtonStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty NavigationButtonStyleProperty =
            DependencyPropertyEx.Register<C1RadialMenu, Style>(nameof(NavigationButtonStyle), null,
                null,
                (c, o, n) => { }, false);


        [C1DependencyProperty]
        Style _navigationButtonStyle;

        /// <summary>
        /// Get or Sets a value to indicate the Style of navigation button.
        /// </summary>
        public Style NavigationButtonStyle
        {
            get
            {
                return (Style)GetValue(NavigationButtonStyleProperty);
            }
            set
            {
                SetValue(NavigationButtonStyleProperty, value);
            }
        }

        #endregion NavigationButtonStyle

        #region Offset

        /// <summary>
        /// Identifies the <see cref="Offset"/> property.
        /// </summary>
        public static readonly DependencyProperty OffsetProperty =
            DependencyPropertyEx.Register<C1RadialMenu, Point>(nameof(Offset), default(Point),
                null,
                (c, o, n) => c.OnOffsetChanged(o, n), false);


        /// <summary>
        /// Holds the last point passed to UpdateMenuLocation, which writes it at its end. The
        /// LayoutUpdated, SizeChanged and root SizeChanged handlers reuse it to place the menu
        /// again, and OnOffsetChanged adds the change in Offset to it.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        Point _offset;

        /// <summary>
        /// An extra displacement that Show adds to its offset argument before placing the menu.
        /// </summary>
        public Point Offset
        {
            get
            {
                return (Point)GetValue(OffsetProperty);
            }
            set
            {
                SetValue(OffsetProperty, value);
            }
        }

        /// <summary>
        /// When this runs, Offset already holds newValue. For old (10,0) and new (30,0), the point
        /// passed on is the last location used, moved by (20,0).
        /// </summary>
        private void OnOffsetChanged(Point oldValue, Point newValue)
        {
            // An unchanged value does not move the menu.
            if (oldValue != newValue)
            {
                var delta = new Point(newValue.X - oldValue.X + _offset.X, newValue.Y - oldValue.Y + _offset.Y);
                // UpdateMenuLocation stores this point back into _offset, so successive Offset
                // changes add up on top of the current location.
                UpdateMenuLocation(this.PlacementTarget, delta);
            }
        }

        #endregion Offset

        #region PlacementTarget

        /// <summary>
        /// Identifies the <see cref="PlacementTarget"/> property.
        /// </summary>
        public static readonly DependencyProperty PlacementTargetProperty =
            DependencyPropertyEx.Register<C1RadialMenu, FrameworkElement>(nameof(PlacementTarget), null,
                null,
                (c, o, n) => { }, false);


        [C1DependencyProperty]
        FrameworkElement _placementTarget;

        /// <summary>
        /// The element the menu is positioned against. Show and UpdateMenuLocation write it, and
        /// UpdateMenuLocation uses _root when it is null.
        /// </summary>
        public FrameworkElement PlacementTarget
        {
            get
            {
                return (FrameworkElement)GetValue(PlacementTargetProperty);
            }
            set
            {
                SetValue(PlacementTargetProperty, value);
            }
        }

        #endregion PlacementTarget

		#region ToolTipPlacement

		/// <summary>
		/// Identifies the <see cref="ToolTipPlacement"/> property.
		/// </summary>
		public static readonly DependencyProperty ToolTipPlacementProperty =
			DependencyPropertyEx.Register<C1RadialMenu, PlacementMode>(nameof(ToolTipPlacement), PlacementMode.Top,
				null,
				(c, o, n) => { }, false);


		[C1DependencyProperty]
		PlacementMode _toolTipPlacement = PlacementMode.Top;

		/// <summary>
		/// Stored with the default PlacementMode.Top; its change callback does nothing here.
		/// </summary>
		public PlacementMode ToolTipPlacement
		{
			get
			{
				return (PlacementMode)GetValue(ToolTipPlacementProperty);
			}
			set
			{
				SetValue(ToolTipPlacementProperty, value);
			}
		}

		#endregion ToolTipPlacement

		#region ToolTipTemplate

		/// <summary>
		/// Identifies the <see cref="ToolTipTemplate"/> property.
		/// </summary>
		public static readonly DependencyProperty ToolTipTemplateProperty =
			DependencyPropertyEx.Register<C1RadialMenu, DataTemplate>(nameof(ToolTipTemplate), null,
				null,
				(c, o, n) => { }, false);


		[C1DependencyProperty]
		DataTemplate _toolTipTemplate;

		/// <summary>
		/// Stored in ToolTipTemplateProperty with a null default; changes run no logic here.
		/// </summary>
		public DataTemplate ToolTipTemplate
		{
			get
			{
				return (DataTemplate)GetValue(ToolTipTemplateProperty);
			}
			set
			{
				SetValue(ToolTipTemplateProperty, value);
			}
		}

		#endregion ToolTipTemplate

		#region ShowToolTip

		/// <summary>
		/// Identifies the <see cref="ShowToolTip"/> property.
		/// </summary>
		public static readonly DependencyProperty ShowToolTipProperty =
			DependencyPropertyEx.Register<C1RadialMenu, bool>(nameof(ShowToolTip), true,
				null,
				(c, o, n) => { }, false);


		[C1DependencyProperty]
		bool _showToolTip = true;

		/// <summary>
		/// When false, both ShowTip overloads return without touching the tooltip part.
		/// </summary>
		public bool ShowToolTip
		{
			get
			{
				return (bool)GetValue(ShowToolTipProperty);
			}
			set
			{
				SetValue(ShowToolTipProperty, value);
			}
		}

		#endregion ShowToolTip

        #region SectorCount

        /// <summary>
        /// Identifies the <see cref="SectorCount"/> property.
        /// </summary>
        public static readonly DependencyProperty SectorCountProperty =
            DependencyPropertyEx.Register<C1RadialMenu, int>(nameof(SectorCount), (int)-1,
                null,
                (c, o, n) => { }, false);


        [C1DependencyProperty]
        int _sectorCount = -1;

        /// <summary>
        /// Gets or sets the number of the sectors displayed by the C1RadialMenu.
        /// </summary>
        public int SectorCount
        {
            get
            {
                return (int)GetValue(SectorCountProperty);
            }
            set
            {
                SetValue(SectorCountProperty, value);
            }
        }

        #endregion SectorCount

        #region BackIcon

        /// <summary>
        /// Identifies the <see cref="BackIcon"/> property.
        /// </summary>
        public static readonly DependencyProperty BackIconProperty =
            DependencyPropertyEx.Register<C1RadialMenu, object>(nameof(BackIcon), null,
                null,
                (c, o, n) => { }, false);


        [C1DependencyProperty]
        object _backIcon;

        /// <summary>
        /// When null, OnIconChanged, GoBack and SetCurrentItem show defaultBackIcon in its place
        /// whenever the back glyph is needed.
        /// </summary>
        public object BackIcon
        {
            get
            {
                return GetValue(BackIconProperty);
            }
            set
            {
                SetValue(BackIconProperty, value);
            }
        }

        #endregion BackIcon

        #endregion C1RadialMenu
        #endregion Property definitions
    }
}
