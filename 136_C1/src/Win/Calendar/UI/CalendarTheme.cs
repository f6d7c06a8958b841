/*
 * Groups the calendar's appearance into three sub-themes held in fields and three named styles
 * (Common, Button, TextBox) held in the base item collection. StyleChanged events from the
 * sub-themes are routed into this theme's OnStyleChanged, so listeners here hear about changes
 * below. Bulk operations clear FiresEvent first, which silences both direct and routed
 * notifications, then restore it and raise a single event. Copies clone every style and sub-theme
 * from a prototype for the target provider.
 */
namespace C1.Win.Calendar.UI
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using C1.Win.Calendar.Localization;

	/// <summary>
	/// CalendarThemeProvider used to customize the appearance of the <see cref="C1CalendarView"/> control.
	/// </summary>
	public class CalendarTheme : BaseTheme, IDisposable
	{
		#region ** fields

		DayTheme _dayStyles;
		TitleTheme _titleStyles;
		NavigationButtonsTheme _navigationButtonsStyles;
		#endregion

		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarTheme"/>.
		/// </summary>
		/// <param name="themeProvider">An instance of <see cref="CalendarThemeProvider"/> to which new theme belongs.</param>
		internal CalendarTheme(CalendarThemeProvider themeProvider)
		{
			// A null provider is rejected with NullReferenceException before any sub-theme is
			// created.
			if (themeProvider == null)
				throw new NullReferenceException("CalendarThemeProvider is null!");

			this.CalendarThemeProvider = themeProvider;
			_dayStyles = new DayTheme() { CalendarThemeProvider = themeProvider };
			_titleStyles = new TitleTheme() { CalendarThemeProvider = themeProvider };
			_navigationButtonsStyles = new NavigationButtonsTheme() { CalendarThemeProvider = themeProvider };
			// Routes the three sub-themes' StyleChanged into OnStyleChanged; the copy constructors
			// do the same inside CloneProperties.
			Subscribe();
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarTheme"/>.
		/// </summary>
		/// <param name="prototype">The theme with values for initialization of created instance properties.</param>
		public CalendarTheme(CalendarTheme prototype) : base(prototype)
		{
			// base(prototype) has already copied the item styles; this call re-sets Common, Button
			// and TextBox through SetStyle, which swaps each same-named entry for a new clone, and
			// builds fresh sub-themes from the prototype's.
			CloneProperties(prototype);
        }

		internal CalendarTheme(CalendarTheme prototype, CalendarThemeProvider provider)
			: base(prototype, provider)
		{
			CloneProperties(prototype);
		}

		#endregion

		#region ** IDisposable

		/// <summary>Releases the unmanaged resources allocated and optionally releases the managed resources.</summary>
		public override void Dispose()
		{
			// The base method detaches from the item styles first; the sub-theme handlers are then
			// removed before the sub-themes themselves are disposed.
			base.Dispose();
			Unsubscribe();

			_dayStyles.Dispose();
			_titleStyles.Dispose();
			_navigationButtonsStyles.Dispose();
		}
		#endregion

		#region ** properties

		/// <summary>
		/// Gets styles which determine the appearance of day elements on the screen.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("CalendarTheme.Day", "Gets styles which determine the appearance of day elements on the screen.")]
		public DayTheme Day
		{
			get
			{
				return _dayStyles;
			}
		}

		/// <summary>
		/// This and ResetDay follow the designer's ShouldSerialize/Reset naming pair: Day is
		/// written to designer code only when it differs from its defaults, and the Reset method
		/// restores them.
		/// </summary>
		internal bool ShouldSerializeDay()
		{
			return !Day.IsDefault;
		}

		internal void ResetDay()
		{
			Day.Reset();
		}

		/// <summary>
		/// Gets styles which determine the appearance of title elements on the screen.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("CalendarTheme.Titles", "Gets styles which determine the appearance of title elements on the screen.")]
		public TitleTheme Titles
		{
			get
			{
				return _titleStyles;
			}
		}

		internal bool ShouldSerializeTitles()
		{
			return !Titles.IsDefault;
        }

		internal void ResetTitles()
		{
			Titles.Reset();
		}

		/// <summary>
		/// Gets styles which determine the appearance of navigation elements on the screen.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("CalendarTheme.NavigationButtons", "Gets styles which determine the appearance of navigation elements on the screen.")]
		public NavigationButtonsTheme NavigationButtons
		{
			get
			{
				return _navigationButtonsStyles;
			}
		}

		internal bool ShouldSerializeNavigationButtons()
		{
			return !NavigationButtons.IsDefault;
		}

		internal void ResetNavigationButtons()
		{
			NavigationButtons.Reset();
		}

		/// <summary>
		/// Gets style contains display common attributes that determine
		/// the appearance of control on the screen.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("CalendarTheme.Common", "Gets style contains display common attributes that determine the appearance of control on the screen.")]
		public CommonStyle Common
		{
			get
			{
				// Each read builds a new CommonStyle wrapper around the style stored under
				// "Common" and gives it this theme's provider so its DefaultStyle can resolve;
				// GetStyle yields null when no such entry exists.
				return new CommonStyle(GetStyle("Common")){CalendarThemeProvider = this.CalendarThemeProvider};
			}
			set
			{
				// Stores a clone of value.Style under "Common" through SetStyle, which subscribes
				// to it and raises StyleChanged when FiresEvent is set.
				SetStyle(value.Style, "Common");
			}
		}

		internal bool ShouldSerializeCommon()
		{
			return !Common.IsDefault;
		}

		internal void ResetCommon()
		{
			Common.Reset();
		}

		internal ButtonStyle Button
		{
			get
			{
				return new ButtonStyle(GetStyle("Button")){CalendarThemeProvider = this.CalendarThemeProvider};
			}
			set
			{
				SetStyle(value.Style, "Button");
			}
		}

		internal TextBoxStyle TextBox
		{
			get
			{
				return new TextBoxStyle(GetStyle("TextBox")){CalendarThemeProvider = this.CalendarThemeProvider};
			}
			set
			{
				SetStyle(value.Style, "TextBox");
			}
		}
		#endregion


		#region ** CalendarThemeProvider theme

		private void CloneProperties(CalendarTheme prototype)
		{
			SetStyle(Clone(prototype.Common.Style), "Common");

			_dayStyles = new DayTheme(prototype.Day, this.CalendarThemeProvider);
			_titleStyles = new TitleTheme(prototype.Titles, this.CalendarThemeProvider);
			_navigationButtonsStyles = new NavigationButtonsTheme(prototype.NavigationButtons, this.CalendarThemeProvider);

			SetStyle(Clone(prototype.Button.Style), "Button");
			SetStyle(Clone(prototype.TextBox.Style), "TextBox");

			// Copies never call Subscribe, so the routing of sub-theme events is set up here
			// instead.
			_dayStyles.StyleChanged += OnStyleChanged;
			_titleStyles.StyleChanged += OnStyleChanged;
			_navigationButtonsStyles.StyleChanged += OnStyleChanged;
		}

		/// <summary>
		/// With FiresEvent false, both SetStyle notifications and events routed up from the
		/// sub-themes are swallowed, because OnStyleChanged checks this flag; listeners then see
		/// one StyleChanged at the end.
		/// </summary>
		internal override void SetFont(Font font)
		{
			FiresEvent = false;
			Common.Font = font;
			Day.SetFont(font);
			Titles.SetFont(font);
			NavigationButtons.SetFont(font);
			FiresEvent = true;
			OnStyleChanged(this, EventArgs.Empty);
		}

		private void Subscribe()
		{
			_dayStyles.StyleChanged += OnStyleChanged;
			_titleStyles.StyleChanged += OnStyleChanged;
			_navigationButtonsStyles.StyleChanged += OnStyleChanged;
		}

		private void Unsubscribe()
		{
			_dayStyles.StyleChanged -= OnStyleChanged;
			_titleStyles.StyleChanged -= OnStyleChanged;
			_navigationButtonsStyles.StyleChanged -= OnStyleChanged;
		}

		/// <summary>
		/// True only when Day, Titles, NavigationButtons and Common all match their defaults;
		/// Button and TextBox are not consulted.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return Day.IsDefault && Titles.IsDefault && NavigationButtons.IsDefault && Common.IsDefault;
			}
		}
        /// <summary>
		/// Resets all calendar theme styles to default.
		/// </summary>
		[C1Description("CalendarTheme.Reset", "Reset all CalendarTheme styles to default.")]
		public override void Reset()
		{
			FiresEvent = false;
			_dayStyles.Reset();
			_titleStyles.Reset();
			_navigationButtonsStyles.Reset();

			Button.Reset();
			TextBox.Reset();
			Common.Reset();

			FiresEvent = true;
			OnStyleChanged(this, EventArgs.Empty);
		}
		#endregion

		#region ** Handling

		/// <summary>
		/// Sub-themes are themed before the named styles, with events silenced throughout and one
		/// StyleChanged afterwards.
		/// </summary>
		internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
		{
			FiresEvent = false;
			Day.ApplyTheme(tp);
			Titles.ApplyTheme(tp);
			NavigationButtons.ApplyTheme(tp);
			Common.ApplyTheme(tp);
			Button.ApplyTheme(tp);
			TextBox.ApplyTheme(tp);
			FiresEvent = true;
			OnStyleChanged(this, EventArgs.Empty);
		}

		internal override bool SetFont(Font newFont, Font oldFont)
		{
			// Uses |= rather than || so every part receives the new font even after one reports a
			// change; for example, Common true and Day false still gives redraw true, and all four
			// calls run.
			bool redraw = false;

			FiresEvent = false;
			redraw |= Common.SetFont(newFont, oldFont);
			redraw |= Day.SetFont(newFont, oldFont);
			redraw |= Titles.SetFont(newFont, oldFont);
			redraw |= NavigationButtons.SetFont(newFont, oldFont);
			FiresEvent = true;

            // Unlike SetFont(Font) and ResetFont, the event is raised only when some part reported
            // a change.
            if (redraw)
				OnStyleChanged(this, EventArgs.Empty);

			return redraw;
		}

		internal override void ResetFont()
		{
			FiresEvent = false;
			Common.ResetFont();
			Day.ResetFont();
			Titles.ResetFont();
			NavigationButtons.ResetFont();
			FiresEvent = true;
			OnStyleChanged(this, EventArgs.Empty);
		}

		#endregion
	}
}
