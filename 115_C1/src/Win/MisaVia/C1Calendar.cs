/*
 * Wraps a calendar element in a month-calendar control that can be linked to a MisaVia schedule
 * and keeps both selections in step. The visual style lives in an ambient property.
 * SetCurrentVisualStyle turns it into a CalendarTheme, and that theme's ThemeChanged event feeds
 * back into the ambient value and the tooltip. A selection made with the left mouse button is held
 * until mouse-up, then pushed to the schedule through DoTheStuff. Schedule selection and
 * bolded-date changes flow back through the handlers hooked in ScheduleSubscribe. Refresh is
 * ignored until _initialized is set, and an appointment dropped on a day is moved to that day.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using SmartAssembly.Attributes;
using C1.Framework;
using System.Drawing.Design;
using C1.MisaVia;
using C1.Win.MisaVia.UI;
using C1.Win.C1SuperTooltip;
using C1.Win.MisaVia.Localization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.MisaVia
{
	/// <summary>
	/// Represents a fully-functional Outlook-style calendar.
	/// </summary>
	[ToolboxBitmap( typeof( C1Calendar ), "C1Calendar.png" )]
	[ToolboxItem( true )]
	[C1Description( "C1Calendar", "Represents a fully-functional Outlook-style calendar." )]
	[Designer( "C1.Win.MisaVia.Design.C1CalendarDesigner, C1.Win.MisaVia.4.Design, Version=4.0.20222.566, Culture=neutral, PublicKeyToken=79882d576c6336da" )]
	[LicenseProvider( typeof( LicenseProvider ) )]
	public class C1Calendar : C1.Framework.XView, C1.Win.C1Themes.Shared.IC1ThemeControl, ISupportInitialize
	{
        /// <summary>
        /// Set only when ThemeChanged builds a custom theme from theme data; while it is set,
        /// ShouldSerializeTheme returns false so the designer does not write out that generated
        /// theme.
        /// </summary>
        private bool _themeChanged;
		/// <summary>
		/// Font seen at the last font change; OnFontChanged passes its size and the new size to the
		/// theme so the base font can be rescaled.
		/// </summary>
		private Font _scaleFont;

		/// <summary>
		/// Linked schedule; while it is null, selection changes are not pushed anywhere and only
		/// CalendarInfo changes are watched.
		/// </summary>
		private MisaVia _schedule;
		private CalendarElement _element;
		//ambient property C1Calendar.VisualStyle
		private AmbientProperty<VisualStyle> _visualStyleAmbient;
		/// <summary>
		/// Upper bound applied by the MaxSelectionCount getter while a schedule is linked.
		/// </summary>
		internal static int MaxScheduleSelectionCount = 70;
		/// <summary>
		/// Backing value for MaxSelectionCount.
		/// </summary>
		private int _weeks = MaxScheduleSelectionCount;
		private int _dropDownMonthCount = 9;
		private static C1.Util.Licensing.LicenseInfo Info = null;
		/// <summary>
		/// False during construction and between BeginInit and EndInit; while false, Refresh does
		/// nothing and a nonzero size may stay below DefaultSize.
		/// </summary>
		internal bool _initialized;

		static C1Calendar()
		{
			// Registers a type description provider for every object type once per application
			// domain, wrapping the provider that object already had.
			TypeDescriptor.AddProvider( new DynamizentaToerProvider( TypeDescriptor.GetProvider( typeof( object ) ) ), typeof( object ) );
		}

		public C1Calendar()
		{
			// License info is validated for the first instance and kept in the static field for
			// later ones.
			if( Info == null )
			{
				lock( typeof( C1Calendar ) )
				{
					Info = C1.Util.Licensing.ProviderInfo.Validate( typeof( C1Calendar ), this );
				}
			}
			Initialize();
		}

		private void Initialize()
		{
			base.BorderStyle = BorderStyle.None;
			base.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
			base.ShowToolTips = true;
			// The ambient property must exist before SetCurrentVisualStyle reads it; it falls back
			// to the System style.
			_visualStyleAmbient = new AmbientProperty<VisualStyle>( this, "VisualStyle", VisualStyle.System );
			_element = new CalendarElement( CalendarTheme.System, this );
			SetCurrentVisualStyle( _visualStyleAmbient.GetValue() );
			_element.SelectionChanged += new EventHandler<SelectionChangedEventArgs>( ElementSelectionChanged );
			base.Element = _element;
			base.Element.SetDirty( true );
			ScrollBars = ScrollBars.None;
			// SystemEvents.TimeChanged is a static event, so Dispose must remove this handler or
			// the control stays referenced after disposal.
			Microsoft.Win32.SystemEvents.TimeChanged += new EventHandler( SystemEventsTimeChanged );
			// With _schedule still null this only hooks CalendarInfo.PropertyChanged.
			ScheduleSubscribe();
			// Stores the starting font so the first OnFontChanged has a previous size to scale
			// from.
			_scaleFont = Font;
			// Set last so that Refresh calls made during setup are ignored.
			_initialized = true;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ThemeChanged( object newTheme )
		{
			// A null theme falls back to Office2010Blue, and a theme naming any stock style other
			// than Custom just selects that style. In every other case a custom theme is built key
			// by key below.
			_themeChanged = false;
			if( newTheme == null )
			{
				VisualStyle = VisualStyle.Office2010Blue;
				return;
			}
			C1ThemeProxy _proxy = new C1ThemeProxy( newTheme );
			if( _proxy.HasValue( "MisaVia\\C1Calendar\\VisualStyle" ) )
			{
				VisualStyle vs = _proxy.GetEnum<VisualStyle>( "MisaVia\\C1Calendar\\VisualStyle", VisualStyle.Custom );
				if( vs != VisualStyle.Custom )
				{
					VisualStyle = vs;
					return;
				}
			}
            
			// Marked before the style changes so that ShouldSerializeTheme treats the resulting
			// theme as derived from theme data.
			_themeChanged = true;
			BeginUpdate();
            // The VisualStyle setter acts only when the value differs. Passing through
            // Office2010Blue first ensures the Custom assignment runs, and that assignment clones
            // the Office2010Blue theme as the base for the values set below.
            VisualStyle = VisualStyle.Office2010Blue;
            VisualStyle = VisualStyle.Custom;
			CalendarTheme th = this.Theme;

			// Without a base font key, the control font is reset to its inherited default and used
			// as the base font.
			if( _proxy.HasValue( "MisaVia\\C1Calendar\\Common\\BaseFont" ) )
				th.BaseFont = _proxy.GetFont( "MisaVia\\C1Calendar\\Common\\BaseFont" );
			else
			{
				this.ResetFont();
				th.BaseFont = this.Font;
			}

			th.ToolTipBackgroundGradient = _proxy.GetEnum<BackgroundGradient>( "MisaVia\\C1Calendar\\Common\\ToolTipBackgroundGradient", BackgroundGradient.Rectangular );
			th.ToolTipRoundedCorners = _proxy.GetBool( "MisaVia\\C1Calendar\\Common\\ToolTipRoundedCorners", false );

			C1FrameworkHelper.ApplyStyle( _proxy, th.Common, "MisaVia\\C1Calendar\\Common\\Common\\" );

			th.ImagePrevious = _proxy.GetImage( "MisaVia\\C1Calendar\\NavButtons\\ImagePrevious", null );
			th.ImageNext = _proxy.GetImage( "MisaVia\\C1Calendar\\NavButtons\\ImageNext", null );
			// Each symbol is replaced only when the helper yields a character; otherwise the theme
			// keeps its current symbol.
			char? ch;
			if( ( ch = Utils.GetCharFromString( _proxy.GetString( "MisaVia\\C1Calendar\\NavButtons\\SymbolPrevious", "" ) ) ) != null )
				th.SymbolPrevious = ch.Value;
			if( ( ch = Utils.GetCharFromString( _proxy.GetString( "MisaVia\\C1Calendar\\NavButtons\\SymbolNext", "" ) ) ) != null )
				th.SymbolNext = ch.Value;

			C1FrameworkHelper.ApplyStyle( _proxy, th.Button, "MisaVia\\C1Calendar\\NavButtons\\Button\\" );
			C1FrameworkHelper.ApplyHotStyle( _proxy, th.Button, "MisaVia\\C1Calendar\\NavButtons\\Button\\Hot\\" );
			C1FrameworkHelper.ApplyStyle( _proxy, th.Header, "MisaVia\\C1Calendar\\MonthHeader\\" );
			C1FrameworkHelper.ApplyStyle( _proxy, th.DayHeader, "MisaVia\\C1Calendar\\DayHeader\\" );

			C1FrameworkHelper.ApplyStyle( _proxy, th.Day, "MisaVia\\C1Calendar\\DayStyles\\Day\\" );
			C1FrameworkHelper.ApplyStyle( _proxy, th.DaySelected, "MisaVia\\C1Calendar\\DayStyles\\DaySelected\\" );
			C1FrameworkHelper.ApplyStyle( _proxy, th.DaySelectedBold, "MisaVia\\C1Calendar\\DayStyles\\DaySelectedBold\\" );
			C1FrameworkHelper.ApplyStyle( _proxy, th.DayWeekend, "MisaVia\\C1Calendar\\DayStyles\\DayWeekend\\" );
			C1FrameworkHelper.ApplyStyle( _proxy, th.DayToday, "MisaVia\\C1Calendar\\DayStyles\\DayToday\\" );
			C1FrameworkHelper.ApplyStyle( _proxy, th.DayBold, "MisaVia\\C1Calendar\\DayStyles\\DayBold\\" );
			C1FrameworkHelper.ApplyStyle( _proxy, th.DayTrail, "MisaVia\\C1Calendar\\DayStyles\\DayTrail\\" );

			// Ends the batch so that all the style changes above are applied together before the
			// redraw.
			EndUpdate();
			Refresh();
		}

		/// <summary>
		/// Raised by the current theme. When the theme changes its own VisualStyle, the ambient
		/// value is made equal to it, then the tooltip look is reapplied and the control redrawn.
		/// </summary>
		private void _theme_ThemeChanged( object sender, PropertyChangedEventArgs e )
		{
			if( VisualStyle != _element.Theme.VisualStyle )
				_visualStyleAmbient.SetValue( _element.Theme.VisualStyle );
			UpdateToolTip();
			Refresh();
		}

		private void UpdateToolTip()
		{
            InnerTooltip.BackgroundGradient = _element.Theme.ToolTipBackgroundGradient;
            InnerTooltip.RoundedCorners = _element.Theme.ToolTipRoundedCorners;
		}

		/// <summary>
		/// Indicates the MisaVia control associated with the C1Calendar control.
		/// </summary>
		[C1Description( "Calendar.Schedule", "The reference to the MisaVia control associated with the C1Calendar control." )]
		[DefaultValue( null )]
		[C1Category( "Behavior" )]
		public MisaVia Schedule
		{
			get
			{
				return _schedule;
			}
			set
			{
				if( _schedule == value )
					return;

				// Must run before _schedule is replaced, because it detaches handlers from the old
				// schedule and from the CalendarInfo in use now, which changes below.
				ScheduleUnSubscribe();

				if( _schedule != null )
				{
					_element.CalendarInfo = null;
				}
				_element._boldedDates.Clear();
				_schedule = value;
				if( _schedule != null )
				{
					// The element takes the schedule's CalendarInfo, bolded dates and selection,
					// so both controls use the same calendar settings.
					_element.CalendarInfo = _schedule.CalendarInfo;
					_element.BoldedDates = _schedule.BoldedDates.Items;
					SelectedDates = _schedule.SelectedDates;
					Refresh();
				}

				// Attaches handlers to the new schedule, if there is one, and to the CalendarInfo
				// now in use.
				ScheduleSubscribe();
			}
		}

		/// <summary>
		/// The CalendarInfo object used in the control.
		/// </summary>
		[C1Description( "CalendarInfo", "The CalendarInfo object." )]
		[C1Category( "Behavior" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public CalendarInfo CalendarInfo
		{
			get
			{
				return _element.CalendarInfo;
			}
		}

		[DoNotObfuscate]
		protected internal bool ShouldSerializeCalendarInfo()
		{
			// While linked, CalendarInfo comes from the schedule, so it is written out only for a
			// standalone calendar.
			return Schedule == null;
		}

		/// <summary>
		/// Indicates whether control displays navigation buttons in the month header.
		/// </summary>
		[C1Description( "Calendar.ShowNavigationButtons", "Indicates whether control displays navigation buttons in the month header." )]
		[DefaultValue( true )]
		[C1Category( "Behavior" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public bool ShowNavigationButtons
		{
			get
			{
				return _element.ShowButtons;
			}
			set
			{
				_element.ShowButtons = value;
			}
		}

		/// <summary>
		/// Indicates whether control displays week numbers to the left of each row of days.
		/// </summary>
		[C1Description( "Calendar.ShowWeekNumbers", "Indicates whether control displays week numbers to the left of each row of days." )]
		[DefaultValue( true )]
		[C1Category( "Behavior" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public bool ShowWeekNumbers
		{
			get
			{
				return _element.ShowWeekNumbers;
			}
			set
			{
				_element.ShowWeekNumbers = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of days that can be selected in the control.
		/// </summary>
		[C1Description( "Calendar.MaxSelectionCount", "Gets or sets the maximum number of days that can be selected in the control." )]
		[DefaultValue( 42 )]
		[C1Category( "Behavior" )]
		public int MaxSelectionCount
		{
			get
			{
				// Example: with _weeks at 100 and a schedule linked the getter returns 70, and
				// without a schedule it returns 100; the setter rejects values below 1.
				if( Schedule != null )
                    return Math.Min( _weeks, MaxScheduleSelectionCount );
				return _weeks;
			}
			set
			{
				if( value < 1 )
					throw new ArgumentException( Strings.MisaVia.Exceptions.ValueLessThan1 );
				if( _weeks != value )
				{
					_weeks = value;
					Refresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of items in dropdown month/year selectors.
		/// </summary>
		[C1Description( "Calendar.DropDownMonthCount", "Gets or sets the number of items in dropdown month/year selectors." )]
		[DefaultValue( 9 )]
		[C1Category( "Behavior" )]
		public int DropDownMonthCount
		{
			get
			{
				return _dropDownMonthCount;
			}
			set
			{
				// Out-of-range values are clamped rather than rejected, so 0 becomes 1 and 15
				// becomes 12; a refresh happens only when the clamped value differs from the
				// stored one.
				if( value < 1 )
					value = 1;
				if( value > 12 )
					value = 12;

				if( _dropDownMonthCount != value )
				{
					_dropDownMonthCount = value;
					Refresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of months to display in control.
		/// </summary>
		[C1Description( "Calendar.CalendarDimensions", "Gets or sets the maximum number of months to display in control." )]
		[DefaultValue( 1 )]
		[C1Category( "Appearance" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public int CalendarDimensions
		{
			get
			{
				return _element.Dimensions;
			}
			set
			{
				_element.Dimensions = value;
			}
		}

		/// <summary>
		/// Gets or sets the current month display offset.
		/// </summary>
		[C1Description( "Calendar.CurrentMonthDisplayOffset", "Gets or sets the current month display offset." )]
		[DefaultValue( 0 )]
		[C1Category( "Appearance" )]
		public int CurrentMonthDisplayOffset
		{
			get
			{
				return _element.CurrentMonthDisplayOffset;
			}
			set
			{
				_element.CurrentMonthDisplayOffset = value;
			}
		}

		/// <summary>
		/// Indicates the Theme object determining the control appearance.
		/// </summary>
		[C1Description( "Theme", "The Theme object determining the control appearance." )]
		[C1Category( "Appearance" )]
		[Editor( "C1.Win.MisaVia.Design.BaseThemeEditor, C1.Win.MisaVia.4.Design", typeof( UITypeEditor ) )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[RefreshProperties( RefreshProperties.All )]
		[ParenthesizePropertyName( true )]
		public C1.Win.MisaVia.UI.CalendarTheme Theme
		{
			get
			{
				return _element.Theme;
			}
			set
			{
				if( !object.ReferenceEquals( _element.Theme, value ) )
				{
					// The old theme is unhooked so it no longer drives this control. The ambient
					// value is then synced to the new theme's style, and the handler moves to the
					// new theme.
					_element.Theme.ThemeChanged -= new System.ComponentModel.PropertyChangedEventHandler( _theme_ThemeChanged );
					_element.Theme = value;
					base.UpdateToolTip();
					_visualStyleAmbient.SetValue( Theme.VisualStyle );
					_element.Theme.ThemeChanged += new PropertyChangedEventHandler( _theme_ThemeChanged );
				}
			}
		}

		/// <summary>
		/// An array of selected dates.
		/// </summary>
		[C1Description( "Calendar.SelectedDates", "An array of selected dates." )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		[C1Category( "Misc" )]
		public DateTime[] SelectedDates
		{
			get
			{
				return _element.SelectedDates.ToArray();
			}

			set
			{
				// Assigning null throws, because building a List from a null collection raises
				// ArgumentNullException.
				_element.SelectedDates = new List<DateTime>( value );
			}
		}

		/// <summary>
		/// An array of bolded dates.
		/// </summary>
		[C1Description( "Calendar.BoldedDates", "An array of bolded dates." )]
		[Browsable( false )]
		[C1Category( "Misc" )]
		public DateTime[] BoldedDates
		{
			get
			{
				return _element.BoldedDates.ToArray();
			}

			set
			{
				_element.BoldedDates = new List<DateTime>( value );
			}
		}

		[DoNotObfuscate]
		protected internal bool ShouldSerializeTheme()
		{
			// Only a Custom style that ThemeChanged did not produce has theme content worth
			// saving; stock styles are rebuilt from VisualStyle through CalendarTheme.GetTheme.
			return VisualStyle == VisualStyle.Custom && !_themeChanged;
		}

		/// <summary>
		/// Determines the visual style of control.
		/// </summary>
		[C1Description( "VisualStyle", "Determines the visual style of control." )]
		[C1Category( "Appearance" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[RefreshProperties( RefreshProperties.All )]
		public VisualStyle VisualStyle
		{
			get
			{
				return _visualStyleAmbient.GetValue();
			}
			set
			{
				// After applying the style, the ambient stores the style the new theme reports
				// rather than the value passed in, so the two stay equal.
				if( _visualStyleAmbient.GetValue() != value )
				{
					SetCurrentVisualStyle( value );
					_visualStyleAmbient.SetValue( _element.Theme.VisualStyle );
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control can be laid out from right to left.
		/// </summary>
		[C1Description( "Calendar.RightToLeftLayout", "Gets or sets a value indicating whether the control can be laid out from right to left." )]
		[DefaultValue( false )]
		[C1Category( "Appearance" )]
		public virtual bool RightToLeftLayout
		{
			get
			{
				return _element.RightToLeftLayout;
			}
			set
			{
				_element.RightToLeftLayout = value;
			}
		}

		[DoNotObfuscate]
		protected bool ShouldSerializeVisualStyle()
		{
			return _visualStyleAmbient.ShouldSerializeValue();
		}

		public void ResetVisualStyle()
		{
			// Clears the local value so the inherited or default style applies, then rebuilds the
			// theme for it.
			_visualStyleAmbient.ResetValue();
			SetCurrentVisualStyle( _visualStyleAmbient.GetValue() );
		}

		protected void OnAmbientChangedVisualStyle()
		{
			VisualStyle visualStyle = _visualStyleAmbient.GetValue();
			// Rebuilds the theme only when no theme exists or the inherited style differs from the
			// one already applied.
			if( _element.Theme == null || visualStyle != _element.Theme.VisualStyle )
				SetCurrentVisualStyle( _visualStyleAmbient.GetValue() );
		}

		private void SetCurrentVisualStyle( VisualStyle visualStyle )
		{
			// Every style change replaces the theme object, so the ThemeChanged handler is moved
			// from the old theme to the new one.
			CalendarTheme theme = _element.Theme;
			if( theme != null )
				theme.ThemeChanged -= new System.ComponentModel.PropertyChangedEventHandler( _theme_ThemeChanged );

			// Custom keeps the current look by cloning the current theme, so later edits change
			// the copy and not the theme it came from.
			if( visualStyle == VisualStyle.Custom )
				_element.Theme = _element.Theme.Clone();
			else
				_element.Theme = CalendarTheme.GetTheme( visualStyle );
			_element.Theme.ThemeChanged += new PropertyChangedEventHandler( _theme_ThemeChanged );

		}

		/// <summary>
		/// Retrieves the range of days to display.
		/// </summary>
		/// <param name="visible">Indicates whether to return values only those days that are visible at the moment.
		/// Use true to receive precise results.</param>
		/// <returns>A <see cref="System.Windows.Forms.SelectionRange"/>(e.g. range of days) that represents displayed days.</returns>
		public SelectionRange GetDisplayRange( bool visible )
		{
			return _element.GetDisplayRange( visible );
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override System.Drawing.Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override ImageLayout BackgroundImageLayout
		{
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
				base.BackgroundImageLayout = value;
			}
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public override System.Drawing.Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

		[Browsable( false )]
		[DefaultValue( ScrollBars.None )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[C1Category( "Layout" )]
		[C1Description( "ScrollBars", "Gets or sets which scroll bars should appear on the control." )]
		public override ScrollBars ScrollBars
		{
			get
			{
				return ScrollBars.None;
			}
			set
			{
			}
		}

		protected override void SetBoundsCore( int x, int y, int width, int height, BoundsSpecified specified )
		{
			// Only a dimension that differs from the current bounds is adjusted; position and any
			// unchanged side pass through as requested.
			Rectangle r = Bounds;
			// Each changed side is first capped at the largest window size the system allows, then
			// passed through the minimum, default and maximum checks.
			Size m = SystemInformation.MaxWindowTrackSize;
			if( width != r.Width )
			{
				if( width > m.Width )
					width = m.Width;
				width = CheckWidthForBoundsSet( width );
			}
			if( height != r.Height )
			{
				if( height > m.Height )
					height = m.Height;
				height = CheckHeightForBoundsSet( height );
			}

			base.SetBoundsCore( x, y, width, height, specified );
		}

		private int CheckHeightForBoundsSet( int height )
		{
			// The order is MinimumSize, then DefaultSize, then MaximumSize, so a set MaximumSize
			// wins. Example: once initialized, a height of 50 with a default height of 180 and no
			// limits becomes 180, and with MaximumSize.Height at 120 it becomes 120.
			if( this.MinimumSize.Height > 0 )
				height = Math.Max( height, this.MinimumSize.Height );

			// should not make less than default unless it is uninitialized (when _initialized == false)
			if( _initialized || height == 0 )
				height = Math.Max( height, this.DefaultSize.Height );

			if( this.MaximumSize.Height > 0 )
				if( height > this.MaximumSize.Height )
					height = this.MaximumSize.Height;

			return height;
		}

		private int CheckWidthForBoundsSet( int width )
		{
			// Follows the same order as the height check; a width of 0 is raised to the default
			// width even before initialization.
			if( this.MinimumSize.Width > 0 )
				width = Math.Max( width, this.MinimumSize.Width );

			// should not make less than default unless it is uninitialized (when _initialized == false)
			if( _initialized || width == 0 )
				width = Math.Max( width, this.DefaultSize.Width );

			if( this.MaximumSize.Width > 0 )
				if( width > this.MaximumSize.Width )
					width = this.MaximumSize.Width;

			return width;
		}

		protected override void OnRightToLeftChanged( EventArgs e )
		{
			base.OnRightToLeftChanged( e );
			// Passes the new RightToLeft value to the element so it can update its layout.
			_element.UpdateRightToLeft( RightToLeft );
		}

		protected override void OnFontChanged( EventArgs e )
		{
			// Hands the previous and new font sizes to the theme, for example 8 and 12 when the
			// font grows from 8 to 12 points, then records the new font for the next change.
			if( _scaleFont != null
				&& Font != null )
				Theme.ScaleBaseFont( _scaleFont.Size, Font.Size );
			_scaleFont = Font;

			base.OnFontChanged( e );
			Refresh();
		}

		protected override Size DefaultSize
		{
			get
			{
				if( _element != null )
				{
					// The element is invalidated first so its measured size is current. Its
					// _maxWidth and _maxHeight plus the theme border give the default size, and
					// 200 by 180 is used until the element has measured a width.
					_element.Invalidate();
					if( _element._maxWidth > 0 )
					{
						Thickness bd = Theme.Common.Border;
						return new Size( _element._maxWidth + bd.Width, _element._maxHeight + bd.Height );
					}
				}
				return new Size( 200, 180 );
			}
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public override BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( _element != null )
			{
				if( _element.Theme != null )
				{
					// Unhooks and drops the theme, then detaches the schedule and CalendarInfo
					// handlers.
					_element.Theme.ThemeChanged -= new System.ComponentModel.PropertyChangedEventHandler( _theme_ThemeChanged );
					_element.Theme = null;
				}
				ScheduleUnSubscribe();
			}
            // The static SystemEvents handler is removed even when there is no element.
            Microsoft.Win32.SystemEvents.TimeChanged -= new EventHandler(SystemEventsTimeChanged);
            base.Dispose( disposing );
		}

		/// <summary>
		/// Refreshes the control by invalidating it and causing redraw.
		/// </summary>
		public override void Refresh()
		{
			// Skipped while uninitialized; afterwards, both the element and the window are
			// refreshed.
			if( _initialized )
			{
				_element.Refresh();
				base.Refresh();
			}
		}

		protected override void OnMouseWheel( MouseEventArgs e )
		{
			base.OnMouseWheel( e );
			// Wheel input that the base or a handler already handled, or whose point lies outside
			// the client area, is not passed to the element.
			if( ( (HandledMouseEventArgs)e ).Handled )
				return;

			if( !ClientRectangle.Contains( e.Location ) )
				return;

			_element.HandleMouseWheel( e );
		}

		protected override void OnParentChanged( EventArgs e )
		{
			// In the designer, a control whose element has never been measured is refreshed when
			// it is placed on a parent, so it gets a size and is drawn.
			if( DesignMode && _element != null && _element._maxHeight == 0 )
				Refresh();

			base.OnParentChanged( e );
		}
		protected override void OnDragDrop( DragEventArgs drgevent )
		{
			// Only data the schedule accepts as an appointment is handled, and only with Copy or
			// Move effects; other drops never reach base.OnDragDrop.
			if( Schedule != null && Schedule.IsValidAppointment( drgevent.Data ) )
			{
				if( drgevent.Effect == DragDropEffects.Copy || drgevent.Effect == DragDropEffects.Move )
				{
					Appointment app = (Appointment)drgevent.Data.GetData( typeof( Appointment ) );
					Element el = _element.HitTest( _element.PointToClient( new Point( drgevent.X, drgevent.Y ) ) );
					if( el != null )
					{
						// The hit may be a child of a day cell, so the nearest day element above
						// it is used; days outside FirstDate..LastDate are ignored.
						CalendarDayElement dayEl = el as CalendarDayElement ?? el.GetParentOfType( typeof( CalendarDayElement ) ) as CalendarDayElement;
						if( dayEl != null && dayEl.Day >= CalendarInfo.FirstDate && dayEl.Day <= CalendarInfo.LastDate )
						{
							AppointmentCollection appointments = Schedule.DataStorage.AppointmentStorage.Appointments;
							// An appointment from another collection is removed from it now, and
							// it is added to the schedule's storage only after the drop is
							// accepted.
							bool needAdd = ( app.ParentCollection != appointments );
							AppointmentCollection source = app.ParentCollection;
							if( needAdd && app.ParentCollection != null )
								app.ParentCollection.Remove( app );

							// Keeps the time of day and changes only the date, so an appointment
							// starting at 14:30 that is dropped on another day starts at 14:30 on
							// that day.
							app.Start = dayEl.Day.Add( app.Start.TimeOfDay );
							CancelAppointmentEventArgs e = new CancelAppointmentEventArgs( app );
							Schedule.OnBeforeAppointmentDrop( this, e, null, true, false );
							// On cancel the edit is rolled back and the appointment returns to its
							// source collection. The schedule is told it changed, and the drop
							// reports no effect.
							if( e.Cancel )
							{
								app.CancelEdit();
								if( needAdd && source != null )
									source.Add( app );
								Schedule.InternalOnAppointmentChanged( this, new AppointmentEventArgs( app ) );
								drgevent.Effect = DragDropEffects.None;
								return;
							}

							if( needAdd )
							{
								app.InvalidateProperties();
								appointments.Add( app );
							}
							// EndEdit commits the new start, and the schedule then navigates to
							// the drop day.
							app.EndEdit();
							Schedule.GoToDate( dayEl.Day );
							drgevent.Effect = DragDropEffects.Move;
						}
					}

					base.OnDragDrop( drgevent );
				}
			}
		}

		protected override void OnDragOver( DragEventArgs drgevent )
		{
			if( ProcessDragEvent( drgevent ) )
				base.OnDragOver( drgevent );

		}

		protected override void OnDragEnter( DragEventArgs drgevent )
		{
			if( ProcessDragEvent( drgevent ) )
				base.OnDragEnter( drgevent );
		}

		private bool ProcessDragEvent( DragEventArgs drgevent )
		{
			// The effect starts as None, so a point off any valid day shows no drop. True is
			// returned whenever the schedule accepts the data, even without a day hit, so the base
			// drag events still fire; Copy is preferred over Move when both are allowed.
			drgevent.Effect = DragDropEffects.None;
			if( Schedule != null && Schedule.IsValidAppointment( drgevent.Data ) )
			{
				Element el = _element.HitTest( _element.PointToClient( new Point( drgevent.X, drgevent.Y ) ) );
				if( el != null )
				{
					CalendarDayElement dayEl = el as CalendarDayElement ?? el.GetParentOfType( typeof( CalendarDayElement ) ) as CalendarDayElement;
					if( dayEl != null && dayEl.Day >= CalendarInfo.FirstDate && dayEl.Day <= CalendarInfo.LastDate )
					{
						if( ( drgevent.AllowedEffect & DragDropEffects.Copy ) == DragDropEffects.Copy )
							drgevent.Effect = DragDropEffects.Copy;
						else if( ( drgevent.AllowedEffect & DragDropEffects.Move ) == DragDropEffects.Move )
							drgevent.Effect = DragDropEffects.Move;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		///  Fired when the range of selected days is changed.
		/// </summary>
		[C1Description( "SelectionChanged", "Fired when the range of selected days is changed." )]
		[C1Category( "Selection" )]
		public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Set when a selection change happens while the left button is down on the focused
        /// control; OnMouseUp raises the deferred SelectionChanged and clears it.
        /// </summary>
        private bool _fromControl;
        /// <summary>
        /// Guards SystemEventsTimeChanged against re-entry while it refreshes.
        /// </summary>
        private bool _suppressed;
		private void ElementSelectionChanged( object sender, SelectionChangedEventArgs e )
		{
            // While the left button is held on the focused control, changes are only recorded. The
            // schedule update and the event wait for mouse-up, so dragging across days does not
            // fire at each step.
            if( Focused && ( MouseButtons & System.Windows.Forms.MouseButtons.Left ) != 0 )
                _fromControl = true;
            else
            {
                DoTheStuff();
			    if( SelectionChanged != null )
                    SelectionChanged( this, e );
            }
		}

        protected override void OnMouseUp( MouseEventArgs e )
        {
            base.OnMouseUp( e );
            // Runs on every mouse-up, but SelectionChanged is raised only when a change was
            // deferred during the press; its arguments carry the selection as it stands now.
            DoTheStuff();
            if( _fromControl && SelectionChanged != null )
            {
                SelectionChangedEventArgs se = new SelectionChangedEventArgs( SelectedDates );
                SelectionChanged( this, se ); 
            }
            _fromControl = false;
        }

        void DoTheStuff()
        {
            // Pushes the calendar selection to the linked schedule only when it differs in length
            // or in any element; with no schedule or an empty selection nothing happens.
            DateTime[] selectedDates = SelectedDates;
            if( _schedule != null && selectedDates.Length != 0 )
            {
                bool ShowDatesIsAffected = false;
                if( selectedDates.Length != _schedule.SelectedDates.Length )
                    ShowDatesIsAffected = true;
                else
                    for( int i = selectedDates.Length - 1; i >= 0; i-- )
                    {
                        if( selectedDates[i] != _schedule.SelectedDates[i] )
                        {
                            ShowDatesIsAffected = true;
                            break;
                        }
                    }
                if( ShowDatesIsAffected )
                {
                    // A single date in work week view, or in week view with the Office2007 style,
                    // is handled by GoToDate; any other selection is passed to ShowDates as given.
                    if( selectedDates.Length == 1 && ( _schedule.ViewType == ScheduleViewEnum.WorkWeekView ||
                        ( _schedule.ViewType == ScheduleViewEnum.WeekView && _schedule.WeekViewStyle == WeekViewStyleEnum.Office2007 ) ) )
                        _schedule.GoToDate( selectedDates[0] );
                    else
                        _schedule.ShowDates( selectedDates );
                    // The schedule may adjust the dates it shows, so its selection is copied back.
                    // For example, one date picked in work week view becomes whatever days
                    // GoToDate selected.
                    SelectedDates = _schedule.SelectedDates;
                }
            }
        }

		private void ScheduleSubscribe()
		{
			if( _schedule != null )
			{
				// At run time the calendar follows the schedule's selection and bolded dates; in
				// the designer it only watches for the schedule's disposal so the reference can be
				// cleared.
				if( !DesignMode )
				{
					_schedule.SelectionChanged += new EventHandler<SelectionChangedEventArgs>( MisaViaSelectionChanged );
					_schedule.BoldedDatesChanged += new EventHandler( MisaViaBoldedDatesChanged );
				}
				else
				{
					_schedule.Disposed += new EventHandler( MisaViaDisposed );
				}
			}
			// Hooked whether or not a schedule is linked, on the CalendarInfo in use at this
			// moment.
			CalendarInfo.PropertyChanged += new PropertyChangedEventHandler( CalendarInfoPropertyChanged );
		}

		private void MisaViaDisposed( object sender, EventArgs e )
		{
			// Going through the Schedule setter detaches the handlers and clears the shared links.
			Schedule = null;
		}

		void CalendarInfoPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			// Only these property changes resync the selection from the schedule and redraw.
			if( e.PropertyName == "WeekStart" || e.PropertyName == "WorkDays" ||
				e.PropertyName == "CultureInfo" || e.PropertyName == "FirstDate" ||
				e.PropertyName == "LastDate" )
			{
				if( _schedule != null )
				{
					SelectedDates = _schedule.SelectedDates;
				}
				Refresh();
			}
		}

		private void MisaViaSelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			SelectedDates = e.Selection;
		}

		private void MisaViaBoldedDatesChanged( object sender, EventArgs e )
		{
			// The schedule's bolded dates replace the element's list on each change.
			_element.BoldedDates = _schedule.BoldedDates.Items;
		}

        private void SystemEventsTimeChanged(object sender, EventArgs e)
        {
            if (_suppressed)
                return;
            _suppressed = true;
            // Clears cached culture data on both the shared and the instance culture so the redraw
            // uses fresh values.
            C1.MisaVia.CalendarInfo.Culture.ClearCachedData();
            CalendarInfo.CultureInfo.ClearCachedData();
            Refresh();
            _suppressed = false;
        }

		private void ScheduleUnSubscribe()
		{
			// Detaches from the CalendarInfo in use now; callers must run this before the
			// CalendarInfo or the schedule is replaced.
			CalendarInfo.PropertyChanged -= new PropertyChangedEventHandler( CalendarInfoPropertyChanged );
			if( _schedule != null )
			{
				if( DesignMode )
				{
					_schedule.Disposed -= new EventHandler( MisaViaDisposed );
				}
				_schedule.SelectionChanged -= new EventHandler<SelectionChangedEventArgs>( MisaViaSelectionChanged );
				_schedule.BoldedDatesChanged -= new EventHandler( MisaViaBoldedDatesChanged );
			}
		}

		/// <summary>
		///  Fired before the day tooltip is shown.
		/// </summary>
		[C1Description( "BeforeDayTooltipShow", "Fired before the day tooltip is shown." )]
		[C1Category( "UI" )]
		public event EventHandler<BeforeDayTooltipShowEventArgs> BeforeDayTooltipShow;

		internal void OnBeforeDayTooltipShow( BeforeDayTooltipShowEventArgs args )
		{
			// Handlers receive the arguments before the tooltip is shown; with no handlers nothing
			// happens.
			if( BeforeDayTooltipShow != null )
			{
				BeforeDayTooltipShow( this, args );
			}
		}

		/// <summary>
		/// Fired before the day is formatted.
		/// </summary>
		[C1Description( "BeforeDayFormat", "Fired before the day is formatted." )]
		[C1Category( "UI" )]
		public event EventHandler<BeforeDayFormatEventArgs> BeforeDayFormat;

        internal void OnBeforeDayFormat(BeforeDayFormatEventArgs args)
        {
            if( BeforeDayFormat != null )
            {
                BeforeDayFormat( this, args );
            }
        }

		/// <summary>
		/// Occurs when display range changed.
		/// </summary>
		[C1Description( "DisplayRangeChanged", "Occurs when display range changed." )]
		[C1Category( "UI" )]
		public event DateRangeEventHandler DisplayRangeChanged;

		internal void OnDisplayRangeChanged( DateRangeEventArgs e )
		{
            if( DisplayRangeChanged != null )
                DisplayRangeChanged( this, e );
		}

		#region ISupportInitialize implementation

		public void BeginInit()
		{
			// While false, Refresh is skipped and nonzero bounds may stay below DefaultSize until
			// EndInit.
			_initialized = false;
		}

		public void EndInit()
		{
			// Re-enables refresh and draws once with all the properties set during initialization.
			_initialized = true;
			Refresh();
		}

		#endregion
	}
}
