/*
 * A date field built from a text editor docked to fill and a drop-down button docked to the right,
 * with a calendar shown in a popup host. Opening the drop-down creates the calendar on first use,
 * copies the subclass's calendar settings and min/max dates into it, and shows it under the
 * element. Closing copies the host's current date back into Value. A change of Value pushes the
 * date into the editor and raises ValueChanged. Subclasses supply the settings, the date range and
 * theming through the abstract members.
 */
using System;

namespace C1.Win.DataFilter.View
{
    #region DatePickerElement
    /// <summary>
    /// Each opening of the popup calls the abstract members again, so they may return values that
    /// change between openings.
    /// </summary>
    abstract class DatePickerElement : C1.Framework.DockPanel
    {
        private DateTime _value;
        private View.DatePicker.DropDownButtonElement _dropDownButton;
        private bool _droppedDown;
        private View.DatePicker.DropDownCalendarHost _dropDownHost;

        protected abstract C1.DataFilter.CalendarSettings GetCalendarSettings();

        protected abstract DateTime GetMinDate();
        protected abstract DateTime GetMaxDate();
        protected abstract void ReapplyTheme();

        /// <summary>
        /// customFormat goes straight to the editor's format. The host is created here, but its
        /// calendar is only created on the first open. UpdateEditor runs with the default DateTime
        /// because _value has not been assigned yet.
        /// </summary>
        public DatePickerElement(string customFormat = "")
        {
            Style = new C1.Framework.Style();

            Editor = new C1.Win.DataFilter.View.DatePicker.DateEditor(this)
            {
                Style = new C1.Framework.Style()
                {
                    WordWrap = false
                }
            };
            Editor.UpdateFormat(customFormat);

            _dropDownButton = new View.DatePicker.DropDownButtonElement(this)
            {
                Style = new C1.Framework.Style(this)
                {
                    Name = "DropDownButton",
                    BackImageAlignment = C1.Framework.ImageAlignment.Center,
                    BackImageScaling = C1.Framework.ImageScaling.None
                }
            };

            // The width goes through HDPIService.Scale rather than being used as a fixed pixel
            // count.
            ButtonWidth = HDPIService.Scale(15);

            AddChild(_dropDownButton, System.Windows.Forms.DockStyle.Right);
            AddChild(Editor, System.Windows.Forms.DockStyle.Fill);

            _dropDownHost = new View.DatePicker.DropDownCalendarHost(this);
            UpdateEditor(Value);
        }

        /// <summary>
        /// Only the popup host is released here, and the IsDisposed check skips a second call.
        /// </summary>
        public void Dispose()
        {
            if(!_dropDownHost.IsDisposed)
            {
                _dropDownHost.Dispose();
            }
        }

        public View.DatePicker.DateEditor Editor { get; }

        public int ButtonWidth
        {
            get => _dropDownButton.Width;
            set
            {
                _dropDownButton.Width = value;
            }
        }

        public DateTime Value
        {
            get => _value;
            set
            {
                // Assigning the same date does nothing, so it causes neither an editor refresh nor
                // ValueChanged.
                if (_value != value)
                {
                    _value = value;
                    UpdateEditor(value);
                    OnValueChanged();
                }
            }
        }

        /// <summary>
        /// Opening creates the calendar only once, but refreshes its settings on every open, so
        /// culture or week-rule changes take effect. Closing asks the host to close. Assigning the
        /// value the flag already holds does nothing.
        /// </summary>
        public bool IsDroppedDown
        {
            get { return _droppedDown; }
            set
            {
                if (_droppedDown != value)
                {
                    _droppedDown = value;
                    if (value)
                    {
                        if(_dropDownHost.Calendar == null)
                        {
                            _dropDownHost.Calendar = InitializeCalendar();
                        }
                        UpdateCalendarSettings();
                        ShowDropDown();
                    }
                    else
                    {
                        _dropDownHost.Close();
                    }
                }
            }
        }

        public bool EditorFocused => Editor.Control.Focused;

        /// <summary>
        /// Requires the calendar to exist, which IsDroppedDown ensures before calling this.
        /// </summary>
        private void UpdateCalendarSettings()
        {
            var view = _dropDownHost.Calendar;
            var setting = GetCalendarSettings();
            view.FirstDayOfWeek = setting.FirstDayOfWeek;
            view.Calendar = setting.Calendar;
            view.CurrentCulture = setting.CurrentCulture;
            view.CalendarWeekRule = setting.CalendarWeekRule;
            view.ShowToday = setting.ShowToday;
            view.ShowArrowButtons = setting.ShowArrowButtons;
            view.ShowWeekNumbers = setting.ShowWeekNumbers;
            view.VerticalOrientationLayout = setting.VerticalOrientationLayout;
        }

        public void UpdateEditor(DateTime value)
        {
            Editor.Value = value;
        }

        /// <summary>
        /// The date limits are refreshed on every opening, before the host receives the current
        /// Value.
        /// </summary>
        private void ShowDropDown()
        {
            var view = _dropDownHost.Calendar;
            view.MaxDate = GetMaxDate();
            view.MinDate = GetMinDate();

            _dropDownHost.CurrentDate = Value;

            // HostControl is expected to be an XView here. For bounds at (10, 20) with width 100
            // and height 22, the anchor is (10, 42) opening below-right. In right-to-left layout
            // it is (110, 42) opening below-left, so the popup lines up with the element's right
            // edge.
            var xview = HostControl as C1.Framework.XView;
            var r = xview.GetBounds(this);
            var rtl = RightToLeft;
            var dir = rtl ?
                System.Windows.Forms.ToolStripDropDownDirection.BelowLeft :
                System.Windows.Forms.ToolStripDropDownDirection.BelowRight;
            var point = r.Location;
            if (rtl)
            {
                point.X = r.Right;
            }

            point.Y += r.Height;

            // Theming is reapplied just before measuring and showing, so the popup uses the
            // current theme.
            ReapplyTheme();

            var size = view.GetPreferredSize(System.Drawing.Size.Empty);

            _dropDownHost.Show(HostControl, point, dir);
        }

        /// <summary>
        /// UTC ticks of the last close-up, checked by ClickDropDown.
        /// </summary>
        private long _closeUpTick;
        /// <summary>
        /// Toggles the popup. While it is closed, a click within 0.2 second (2,000,000 ticks) of
        /// the last close-up is ignored, so the click that just dismissed the popup does not reopen
        /// it at once.
        /// </summary>
        public void ClickDropDown()
        {
            if (IsDroppedDown)
            {
                IsDroppedDown = false;
            }
            else if (DateTime.UtcNow.Ticks - _closeUpTick <= TimeSpan.TicksPerSecond * 0.2)
            {
                return;
            }
            else
            {
                IsDroppedDown = true;
            }
        }

        /// <summary>
        /// Runs when the popup closes. The host's date becomes Value, which raises ValueChanged
        /// only if the date differs. The flag is then cleared and the close time is recorded for
        /// ClickDropDown's guard.
        /// </summary>
        public void DropDownClosed()
        {
            Value = _dropDownHost.CurrentDate;
            UpdateEditor(Value);
            IsDroppedDown = false;
            _closeUpTick = DateTime.UtcNow.Ticks;
        }


        /// <summary>
        /// Called only from IsDroppedDown, on the first opening. The calendar allows one selected
        /// date and sizes itself to its content.
        /// </summary>
        private Win.Calendar.C1CalendarView InitializeCalendar()
        {
            var view = new C1.Win.Calendar.C1CalendarView("YOUR-LICENSE-KEY")
            {
                AutoSize = true,
                MaxSelectionCount = 1,
                ShowWeekNumbers = false
            };
            ReapplyTheme();

            return view;
        }

        public virtual void ApplyStyle(C1.Win.C1Themes.BaseTheme baseTheme)
        {
        }

        /// <summary>
        /// Does nothing until the calendar has been created. After that, the editor's font and the
        /// provider's theme are passed to it.
        /// </summary>
        public void ApplyTheme(C1.Win.C1Themes.BaseThemeProvider provider)
        {
            var view = _dropDownHost?.Calendar;
            if (view != null)
            {
                view.Font = C1.Framework.Element.GetFont(Editor);
                view.ThemeChanged(provider.InnerTheme);
            }
        }

        public event EventHandler ValueChanged;
        protected void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

    }
    #endregion
}
