using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.GaldaZo;
using C1.Win.Calendar.Localization;
using static C1.Win.Calendar.Localization.Strings;

namespace C1.Win.Calendar
{
    /// <summary>
    /// Defines the settings of the <see cref="C1DateEdit"/>'s dropdown calendar.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CalendarSettings : IDisposable
    {
        #region CalendarSettingsCached

        /// <summary>
        /// Sentinel that stands for "no date". SelectedDate holds this value when the calendar has
        /// no selection, so a real selection of exactly this instant would read as null.
        /// </summary>
        internal static DateTime NoDate
        {
            get { return _noDate; }
        }

        private System.Globalization.CultureInfo _currentCulture = null;
        private System.Globalization.Calendar _calendar = null;

        /// <summary>
        /// Gets or sets whether the C1DateEdit should display tooltips.
        /// </summary>
        [
        C1Category("Behavior"),
        DefaultValue(false),
        C1Description("C1DateEdit.ShowToolTips", "Gets or sets whether the C1DateEdit should display tooltips.")
        ]
        public bool ShowToolTips { get; set; } = false;

        /// <summary>
        /// Takes the System renderer and copies its values into every backing field. The getters
        /// and ShouldSerialize methods compare fields against the renderer, so starting with
        /// matching values means nothing is persisted and the renderer's values show until a
        /// property is changed. _visualStyle still starts as Custom, while the renderer reports
        /// System.
        /// </summary>
        internal CalendarSettings()
        {            
            this._visualStyleRenderer = VisualStyleDescriptor.GetRenderer(VisualStyle.System);
            _backColor = _visualStyleRenderer.BackColor;
            _foreColor = _visualStyleRenderer.ForeColor;
            _selectionBackColor = _visualStyleRenderer.SelectionBackColor;
            _selectionForeColor = _visualStyleRenderer.SelectionForeColor;
            _lineColor = _visualStyleRenderer.LineColor;
            _arrowColor = _visualStyleRenderer.ArrowColor;
            _todayBorderColor = _visualStyleRenderer.TodayBorderColor;
            _trailingForeColor = _visualStyleRenderer.TrailingForeColor;
            _dayNamesColor = _visualStyleRenderer.DayNamesColor;
            _titleBackColor = _visualStyleRenderer.TitleBackColor;
            _titleForeColor = _visualStyleRenderer.TitleForeColor;
            _dayNameLength = _visualStyleRenderer.DayNameLength;
            _titleHeight = _visualStyleRenderer.TitleHeight;
            _font = _visualStyleRenderer.Font;
            _titleFont = _visualStyleRenderer.TitleFont;
            _dayNamesFont = _visualStyleRenderer.DayNamesFont;
            _weekNumbersFont = _visualStyleRenderer.WeekNumbersFont;
        }

        #endregion

        private int _currentMonthDisplayOffset = 0;
        /// <summary>
        /// Gets or sets the current month display offset.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("CalendarSettings.CurrentMonthDisplayOffset", "Gets or sets the current month display offset."),
        DefaultValue(0),
        MergableProperty(true)
        ]
        public int CurrentMonthDisplayOffset
        {
            get { return _currentMonthDisplayOffset; }
            set
            {
                _currentMonthDisplayOffset = value;
            }
        }


        #region Visual style

        private bool _visualStyleChanging = false;
        private VisualStyle _visualStyle = VisualStyle.Custom;
        /// <summary>
        /// Gets or sets the visual style of the control.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("Common.VisualStyle", "Gets or sets the visual style of the control."),
        RefreshProperties(RefreshProperties.Repaint),
        MergableProperty(true)
        ]
        public VisualStyle VisualStyle
        {
            get { return _visualStyle; }
            set
            {
                // Re-entrancy guard. ResetProperties and the VisualStyleBaseStyle swap write the
                // styled properties back. A styled property setter that receives a non-style value
                // calls VsrHelper.SetVisualStyle(this, Custom), which could land here again. The
                // flag drops those nested calls, so the style being applied is not overwritten by
                // Custom in the middle of the switch.
                if (!_visualStyleChanging)
                {
                    _visualStyleChanging = true;
                    try
                    {
                        VisualStyle old = _visualStyle;
                        if (_visualStyle != value)
                        {
                            _visualStyle = value;
                            // Custom has no renderer of its own. The current renderer only
                            // restores the fields it styles and stays in place, so Custom keeps
                            // the look of the last base style.
                            if (_visualStyle == VisualStyle.Custom)
                            {
                                _visualStyleRenderer.ResetProperties(this);
                            }
                            else
                            {
                                // Must run after _visualStyle is updated. VisualStyleBaseStyle
                                // raises its own event only when _visualStyle differs from the new
                                // value, so setting the field first prevents a second
                                // VisualStyleChanged here.
                                VisualStyleBaseStyle = value;
                            }
                            // old differs from _visualStyle here, because the branch is entered
                            // only when the value changes, so exactly one event is raised per real
                            // change.
                            if (old != _visualStyle) OnVisualStyleChanged(EventArgs.Empty);
                        }
                    }
                    finally
                    {
                        // Cleared in finally so that an exception from a renderer or a handler
                        // does not leave the setter permanently ignoring assignments.
                        _visualStyleChanging = false;
                    }
                }
            }
        }

        /// <summary>
        /// Custom is the initial value, so only non-Custom styles are persisted.
        /// </summary>
        protected virtual bool ShouldSerializeVisualStyle()
        {
            return VisualStyle != VisualStyle.Custom;
        }

        protected virtual void ResetVisualStyle()
        {
            VisualStyle = VisualStyle.Custom;
        }

        /// <summary>
        /// Picks the renderer that supplies the styled values. The Debug.Assert documents that
        /// Custom is not a valid renderer; in release builds that check is not enforced.
        /// </summary>
        [
        DefaultValue(VisualStyle.System),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public VisualStyle VisualStyleBaseStyle
        {
            get { return _visualStyleRenderer.VisualStyle; }
            set
            {
                Debug.Assert(value != VisualStyle.Custom, "VisualStyleBaseStyle cannot be Custom");
                // Order matters. The old renderer first resets the fields it styles, then the new
                // renderer is fetched and writes its own values. Skipping the reset would leave
                // values from the previous style on properties the new renderer does not touch.
                if (_visualStyleRenderer.VisualStyle != value)
                {
                    _visualStyleRenderer.ResetProperties(this);
                    _visualStyleRenderer = VisualStyleDescriptor.GetRenderer(value);
                    _visualStyleRenderer.UpdateProperties(this);
                }
                // Raises the event when this is set directly, for example by the designer. It
                // stays silent when reached from the VisualStyle setter, which has already stored
                // the same value and raises the event itself.
                if (_visualStyle != value)
                {
                    OnVisualStyleChanged(EventArgs.Empty);
                }

            }
        }
        #endregion

        #region Today and Clear

        /// <summary>
        /// Occurs when Today button is clicked.
        /// </summary>
        [C1Description("CalendarSettings.TodayButtonClick", "Occurs when Today button is clicked.")]
        public event EventHandler TodayButtonClick;
        /// <summary>
        /// Occurs when Clear button is clicked.
        /// </summary>
        [C1Description("CalendarSettings.ClearButtonClick", "Occurs when Clear button is clicked.")]
        public event EventHandler ClearButtonClick;
        /// <summary>
        /// Occurs when Today button visibility is changed.
        /// </summary>
        [C1Description("CalendarSettings.TodayButtonVisibilityChanged", "Occurs when Today button visibility is changed.")]
        public event EventHandler TodayButtonVisibilityChanged;
        /// <summary>
        /// Occurs when Clear button visibility is changed.
        /// </summary>
        [C1Description("CalendarSettings.ClearButtonVisibilityChanged", "Occurs when Clear button visibility is changed.")]
        public event EventHandler ClearButtonVisibilityChanged;

        /// <summary>
        /// Gets or sets the value that is used by drop down calendar as today's date.
        /// </summary>
        [C1Description("CalendarSettings.TodayDate", "Gets or sets the value that is used by drop down calendar as today's date.")]
        [Obsolete("This property is deprecated.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime TodayDate
        {
            // Always reports the current date. Assignments are accepted and discarded, so old code
            // and designer files that set this still compile and load.
            get { return DateTime.Today.Date; }
            set
            {

            }
        }

        /// <summary>
        /// DateTime.MinValue means "no lower limit". ShouldSerializeMinDate persists the value only
        /// when it differs from this.
        /// </summary>
        DateTime _minDate = DateTime.MinValue;
        /// <summary>
        /// Gets or sets the minimum allowable date. The default value is DateTime.MinValue (01/01/0001).
        /// </summary>
        [C1Description("CalendarSettings.MinDate", "Gets or sets the minimum allowable date. The default value is DateTime.MinValue (01/01/0001).")]
        public DateTime MinDate
        {
            get { return _minDate; }
            set
            {
                if (_minDate != value)
                {
                    _minDate = value;
                    // Raised only on a real change. It goes through an internal delegate rather
                    // than a public event, so only code inside the library reacts to it.
                    OnMinDateChangedInternal(EventArgs.Empty);
                }
            }
        }

        protected bool ShouldSerializeMinDate()
        {
            return _minDate != DateTime.MinValue;
        }

        /// <summary>
        /// Writes the field directly, so a designer reset does not raise MinDateChangedInternal.
        /// </summary>
        protected void ResetMinDate()
        {
            _minDate = DateTime.MinValue;
        }

        /// <summary>
        /// DateTime.MaxValue means "no upper limit". ShouldSerializeMaxDate persists the value only
        /// when it differs from this.
        /// </summary>
        DateTime _maxDate = DateTime.MaxValue;
        /// <summary>
        /// Gets or sets the maximum allowable date.
        /// </summary>
        [C1Description("CalendarSettings.MaxDate", "Gets or sets the maximum allowable date.")]
        public DateTime MaxDate
        {
            get { return _maxDate; }
            set
            {
                if (_maxDate != value)
                {
                    _maxDate = value;
                    OnMaxDateChangedInternal(EventArgs.Empty);
                }
            }
        }

        protected bool ShouldSerializeMaxDate()
        {
            return _maxDate != DateTime.MaxValue;
        }

        /// <summary>
        /// Writes the field directly, so a designer reset does not raise MaxDateChangedInternal.
        /// </summary>
        protected void ResetMaxDate()
        {
            _maxDate = DateTime.MaxValue;
        }

        /// <summary>
        /// Assigning true clears the selection to the sentinel. Assigning false keeps the current
        /// selection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DateIsNull
        {
            get { return _selectedDate == _noDate; }
            set
            {
                if (value)
                    SelectedDate = _noDate;
            }
        }
        #endregion

        #region Other properties

        #region Colors

        /// <summary>
        /// Pattern shared by all styled properties. Under a non-Custom style, a field that holds
        /// the style's value is returned. A field that differs from the style is a user override
        /// and is returned as well. Otherwise the renderer's current value is shown.
        /// </summary>
        [C1Description("CalendarSettings.BackColor", "Gets or sets the background color of the control.")]
        public Color BackColor
        {
            get
            {
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("BackColor", _backColor))
                    return _backColor;
                else if (ShouldSerializeBackColor())
                    return _backColor;
                else
                    return _visualStyleRenderer.BackColor;
            }
            set
            {
                // Assigning a value that the current renderer would not produce for a styled
                // property switches the whole control to Custom, so the override is not
                // overwritten by the next style update. This check runs before the store, so it
                // compares the new value and not the old one.
                if (_visualStyleRenderer.IsStyledProperty("BackColor") && !_visualStyleRenderer.PropertyHasStyleValue("BackColor", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                if (value != _backColor)
                {
                    _backColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1DateEdit"/>.BackColor 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="C1DateEdit.BackColor"/> 
        /// property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected internal bool ShouldSerializeBackColor()
        {
            // Persist only overrides. A value equal to what the renderer supplies is recreated on
            // load and is left out of the designer code.
            return !_visualStyleRenderer.PropertyHasStyleValue("BackColor", _backColor);
        }

        /// <summary>
        /// Resets the BackColor property to its default value.
        /// </summary>
        protected internal void ResetBackColor()
        {
            // Resets to the active renderer's value, not to a fixed constant, so the result
            // depends on the VisualStyleBaseStyle in effect.
            _backColor = _visualStyleRenderer.BackColor;
        }

        /// <summary>
        /// Internal styled property. It follows the same resolve, override and serialize rules as
        /// BackColor but is not shown in the designer.
        /// </summary>
        internal Image BackImage
        {
            get
            {
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("BackImage", _backImage))
                    return _backImage;
                else if (ShouldSerializeBackImage())
                    return _backImage;
                else
                    return _visualStyleRenderer.BackImage;
            }
            set
            {
                // Storing a non-style image switches to Custom, as for the colour properties. The
                // image is stored by reference, and this class never disposes it.
                if (_visualStyleRenderer.IsStyledProperty("BackImage") && !_visualStyleRenderer.PropertyHasStyleValue("BackImage", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _backImage = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the BackImage 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the BackImage property value should persist; otherwise, <b>false</b>.
        /// </returns>
        internal bool ShouldSerializeBackImage()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("BackImage", _backImage);
        }

        /// <summary>
        /// Resets the BackImage property to its default value.
        /// </summary>
        internal void ResetBackImage()
        {
            _backImage = _visualStyleRenderer.BackImage;
        }

        /// <summary>
        /// Internal styled property; same override rules as BackColor.
        /// </summary>
        internal ImageScaling BackImageScaling
        {
            get
            {
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("BackImageScaling", _backImageScaling))
                    return _backImageScaling;
                else if (ShouldSerializeBackImageScaling())
                    return _backImageScaling;
                else
                    return _visualStyleRenderer.BackImageScaling;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("BackImageScaling") && !_visualStyleRenderer.PropertyHasStyleValue("BackImageScaling", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _backImageScaling = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the BackImageScaling 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the BackImageScaling property value should persist; otherwise, <b>false</b>.
        /// </returns>
        internal bool ShouldSerializeBackImageScaling()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("BackImageScaling", _backImageScaling);
        }

        /// <summary>
        /// Resets the BackImageScaling property to its default value.
        /// </summary>
        internal void ResetBackImageScaling()
        {
            _backImageScaling = _visualStyleRenderer.BackImageScaling;
        }

        /// <summary>
        /// Internal styled property; same override rules as BackColor.
        /// </summary>
        internal Color BorderColor
        {
            get
            {
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("BorderColor", _borderColor))
                    return _borderColor;
                else if (ShouldSerializeBorderColor())
                    return _borderColor;
                else
                    return _visualStyleRenderer.BorderColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("BorderColor") && !_visualStyleRenderer.PropertyHasStyleValue("BorderColor", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _borderColor = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the BorderColor 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the BorderColor property value should persist; otherwise, <b>false</b>.
        /// </returns>
        internal bool ShouldSerializeBorderColor()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("BorderColor", _borderColor);
        }

        /// <summary>
        /// Resets the BorderColor property to its default value.
        /// </summary>
        internal void ResetBorderColor()
        {
            _borderColor = _visualStyleRenderer.BorderColor;
        }


        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        [C1Description("CalendarSettings.ForeColor", "Gets or sets the foreground color of the control.")]
        public Color ForeColor
        {
            get
            {
                // Same resolution order as BackColor: a style-matching field under a named style,
                // then a user override, then the renderer's value.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("ForeColor",
                    _foreColor))
                    return _foreColor;
                else if (ShouldSerializeForeColor())
                    return _foreColor;
                else
                    return _visualStyleRenderer.ForeColor;
            }
            set
            {
                // A non-style value switches to Custom before the store, as in BackColor.
                if (_visualStyleRenderer.IsStyledProperty("ForeColor") && !_visualStyleRenderer.PropertyHasStyleValue("ForeColor", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                if (value != _foreColor)
                {
                    _foreColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1DateEdit"/>.<see cref="ForeColor"/> 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="ForeColor"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeForeColor()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("ForeColor", _foreColor);
        }

        /// <summary>
        /// Resets the ForeColor property to its default value.
        /// </summary>
        protected internal void ResetForeColor()
        {
            _foreColor = _visualStyleRenderer.ForeColor;
        }

        /// <summary>
        /// Gets or sets the selection background color.
        /// </summary>
        [C1Description("CalendarSettings.SelectionBackColor", "Gets or sets the selection background color.")]
        public Color SelectionBackColor
        {
            get
            {
                // Same resolution order as BackColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("SelectionBackColor",
                    _selectionBackColor))
                    return _selectionBackColor;
                else if (ShouldSerializeSelectionBackColor())
                    return _selectionBackColor;
                else
                    return _visualStyleRenderer.SelectionBackColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("SelectionBackColor") && !_visualStyleRenderer.PropertyHasStyleValue("SelectionBackColor", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _selectionBackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1DateEdit"/>.<see cref="SelectionBackColor"/> 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="SelectionBackColor"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeSelectionBackColor()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("SelectionBackColor", _selectionBackColor);
        }

        /// <summary>
        /// Resets the SelectionBackColor property to its default value.
        /// </summary>
        protected internal void ResetSelectionBackColor()
        {
            _selectionBackColor = _visualStyleRenderer.SelectionBackColor;
        }


        /// <summary>
        /// Gets or sets the selection foreground color.
        /// </summary>
        [C1Description("CalendarSettings.SelectionForeColor", "Gets or sets the selection foreground color.")]
        public Color SelectionForeColor
        {
            get
            {
                // Same resolution order as BackColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("SelectionForeColor",
                    _selectionForeColor))
                    return _selectionForeColor;
                else if (ShouldSerializeSelectionForeColor())
                    return _selectionForeColor;
                else
                    return _visualStyleRenderer.SelectionForeColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("SelectionForeColor") && !_visualStyleRenderer.PropertyHasStyleValue("SelectionForeColor", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _selectionForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.SelectionForeColor 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="SelectionForeColor"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeSelectionForeColor()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("SelectionForeColor", _selectionForeColor);
        }

        /// <summary>
        /// Resets the SelectionForeColor property to its default value.
        /// </summary>
        protected internal void ResetSelectionForeColor()
        {
            _selectionForeColor = _visualStyleRenderer.SelectionForeColor;
        }

        /// <summary>
        /// Gets or sets the color of vertical and horizontal lines.
        /// </summary>
        [C1Description("CalendarSettings.LineColor", "Gets or sets the line color.")]
        public Color LineColor
        {
            get
            {
                // Same resolution order as BackColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("LineColor",
                    _lineColor))
                    return _lineColor;
                else if (ShouldSerializeLineColor())
                    return _lineColor;
                else
                    return _visualStyleRenderer.LineColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("LineColor") && !_visualStyleRenderer.PropertyHasStyleValue("LineColor", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _lineColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.LineColor 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="LineColor"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeLineColor()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("LineColor", _lineColor);
        }

        /// <summary>
        /// Resets the LineColor property to its default value.
        /// </summary>
        protected internal void ResetLineColor()
        {
            _lineColor = _visualStyleRenderer.LineColor;
        }


        /// <summary>
        /// Gets or sets the color of the arrows.
        /// </summary>
        [C1Description("CalendarSettings.ArrowColor", "Gets or sets the color of the arrows.")]
        public Color ArrowColor
        {
            get
            {
                // Same resolution order as BackColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("ArrowColor",
                    _arrowColor))
                    return _arrowColor;
                else if (ShouldSerializeArrowColor())
                    return _arrowColor;
                else
                    return _visualStyleRenderer.ArrowColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("ArrowColor") && !_visualStyleRenderer.PropertyHasStyleValue("ArrowColor", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _arrowColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.ArrowColor 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="ArrowColor"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeArrowColor()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("ArrowColor", _arrowColor);
        }

        /// <summary>
        /// Resets the ArrowColor property to its default value.
        /// </summary>
        protected internal void ResetArrowColor()
        {
            _arrowColor = _visualStyleRenderer.ArrowColor;
        }


        /// <summary>
        /// Gets or sets the color of the border around today's date.
        /// </summary>
        [C1Description("CalendarSettings.TodayBorderColor", "Gets or sets the color of the border around the current date.")]
        public Color TodayBorderColor
        {
            get
            {
                // Same resolution order as BackColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("TodayBorderColor",
                    _todayBorderColor))
                    return _todayBorderColor;
                else if (ShouldSerializeTodayBorderColor())
                    return _todayBorderColor;
                else
                    return _visualStyleRenderer.TodayBorderColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("TodayBorderColor") && !_visualStyleRenderer.PropertyHasStyleValue("TodayBorderColor", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _todayBorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.TodayBorderColor 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="TodayBorderColor"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeTodayBorderColor()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("TodayBorderColor", _todayBorderColor);
        }

        /// <summary>
        /// Resets the TodayBorderColor property to its default value.
        /// </summary>
        protected internal void ResetTodayBorderColor()
        {
            _todayBorderColor = _visualStyleRenderer.TodayBorderColor;
        }


        /// <summary>
        /// Gets or sets a value indicating the color of days in months that are not fully displayed in the control.
        /// </summary>
        [C1Description("CalendarSettings.TrailingForeColor", "Gets or sets a value indicating the color of days in months that are not fully displayed in the control.")]
        public Color TrailingForeColor
        {
            get
            {
                // Same resolution order as BackColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("TrailingForeColor",
                    _trailingForeColor))
                    return _trailingForeColor;
                else if (ShouldSerializeTrailingForeColor())
                    return _trailingForeColor;
                else
                    return _visualStyleRenderer.TrailingForeColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("TrailingForeColor") && !_visualStyleRenderer.PropertyHasStyleValue("TrailingForeColor", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _trailingForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.TrailingForeColor 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="TrailingForeColor"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeTrailingForeColor()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("TrailingForeColor", _trailingForeColor);
        }

        /// <summary>
        /// Resets the TrailingForeColor property to its default value.
        /// </summary>
        protected internal void ResetTrailingForeColor()
        {
            _trailingForeColor = _visualStyleRenderer.TrailingForeColor;
        }

        /// <summary>
        /// Gets or sets a value indicating the color of day names.
        /// </summary>
        [C1Description("CalendarSettings.DayNamesColor", " Gets or sets the day names' text color.")]
        public Color DayNamesColor
        {
            get
            {
                // Same resolution order as BackColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("DayNamesColor",
                    _dayNamesColor))
                    return _dayNamesColor;
                else if (ShouldSerializeDayNamesColor())
                    return _dayNamesColor;
                else
                    return _visualStyleRenderer.DayNamesColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("DayNamesColor") && !_visualStyleRenderer.PropertyHasStyleValue("DayNamesColor", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _dayNamesColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.DayNamesColor 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="DayNamesColor"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeDayNamesColor()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("DayNamesColor", _dayNamesColor);
        }

        /// <summary>
        /// Resets the DayNamesColor property to its default value.
        /// </summary>
        protected internal void ResetDayNamesColor()
        {
            _dayNamesColor = _visualStyleRenderer.DayNamesColor;
        }

        /// <summary>
        /// Gets or sets the title background color.
        /// </summary>
        [C1Description("CalendarSettings.TitleBackColor", "Gets or sets a value indicating the background color of the title area of the calendar.")]
        public Color TitleBackColor
        {
            get
            {
                // Same resolution order as BackColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("TitleBackColor",
                    _titleBackColor))
                    return _titleBackColor;
                else if (ShouldSerializeTitleBackColor())
                    return _titleBackColor;
                else
                    return _visualStyleRenderer.TitleBackColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("TitleBackColor") && !_visualStyleRenderer.PropertyHasStyleValue("TitleBackColor", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _titleBackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.TitleBackColor 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="TitleBackColor"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeTitleBackColor()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("TitleBackColor", _titleBackColor);
        }

        /// <summary>
        /// Resets the TitleBackColor property to its default value.
        /// </summary>
        protected internal void ResetTitleBackColor()
        {
            _titleBackColor = _visualStyleRenderer.TitleBackColor;
        }


        /// <summary>
        /// Gets or sets the title foreground color.
        /// </summary>
        [C1Description("CalendarSettings.TitleForeColor", "Gets or sets a value indicating the foreground color of the title area of the calendar.")]
        public Color TitleForeColor
        {
            get
            {
                // Same resolution order as BackColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("TitleForeColor",
                    _titleForeColor))
                    return _titleForeColor;
                else if (ShouldSerializeTitleForeColor())
                    return _titleForeColor;
                else
                    return _visualStyleRenderer.TitleForeColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("TitleForeColor") && !_visualStyleRenderer.PropertyHasStyleValue("TitleForeColor", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _titleForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.TitleForeColor 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="TitleForeColor"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeTitleForeColor()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("TitleForeColor", _titleForeColor);
        }

        /// <summary>
        /// Resets the TitleForeColor property to its default value.
        /// </summary>
        protected internal void ResetTitleForeColor()
        {
            _titleForeColor = _visualStyleRenderer.TitleForeColor;
        }

        #endregion

        #region Month and weeks layout settings
        /// <summary>
        /// Gets the first day of the first fully shown month.
        /// </summary>
        [C1Description("CalendarSettings.FirstMonth", "The first day of the first fully shown month.")]
        [Browsable(false)]
        public DateTime FirstMonth
        {
            // Read-only outside the library. It changes only through SetFirstLastMonth, which also
            // raises MonthChanged.
            get { return _firstMonth; }
        }

        /// <summary>
        /// Gets the last day of the last fully shown month.
        /// </summary>
        [C1Description("CalendarSettings.LastMonth", "The last day of the last fully shown month.")]
        [Browsable(false)]
        public DateTime LastMonth
        {
            get { return _lastMonth; }
        }

        /// <summary>
        /// Starts as the sentinel, so a new instance reports DateIsNull as true.
        /// </summary>
        DateTime _selectedDate = _noDate;
        /// <summary>
        /// Gets or sets the selected date.
        /// </summary>
        [C1Description("CalendarSettings.SelectedDate", "Specifies the selected date.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime SelectedDate
        {
            get
            {
                return _selectedDate;
            }
            // No range check and no event here. SetDate validates against MinDate and MaxDate, and
            // date change events are raised separately through FireDateValueChanged.
            set
            {
                _selectedDate = value;
            }
        }

        /// <summary>
        /// The sentinel means "no selection" and is never persisted.
        /// </summary>
        protected bool ShouldSerializeSelectedDate()
        {
            return SelectedDate != _noDate;
        }

        protected void ResetSelectedDate()
        {
            SelectedDate = _noDate;
        }

        /// <summary>
        /// Gets or sets the number of columns and rows of months displayed.
        /// </summary>
        [
        Localizable(true),
        C1Description("CalendarSettings.CalendarDimensions", "Gets or sets the number of columns and rows of months displayed.")
        ]
        public Size CalendarDimensions
        {
            get
            {
                return _calendarDimensions;
            }
            // Compares the requested size before clamping. A request larger than twelve months
            // that clamps to the current size still calls SetCalendarDimensions, which raises its
            // event anyway.
            set
            {
                if (_calendarDimensions != value)
                {
                    SetCalendarDimensions(value.Width, value.Height);
                }
            }
        }

        /// <summary>
        /// One month by one month is the implicit default. Any other shape is persisted.
        /// </summary>
        protected bool ShouldSerializeCalendarDimensions()
        {
            return _calendarDimensions.Width != 1 || _calendarDimensions.Height != 1;
        }

        /// <summary>
        /// Writes the field directly, so a designer reset does not raise
        /// CalendarDimensionsChangedInternal.
        /// </summary>
        protected void ResetCalendarDimensions()
        {
            _calendarDimensions = new Size(1, 1);
        }

        private Size _calendarDimensions = new Size(1, 1);

        /// <summary>
        /// Sets the number of columns and rows of months displayed.
        /// </summary>
        /// <param name="x">The number of columns.</param>
        /// <param name="y">The number of rows.</param>
        public void SetCalendarDimensions(int x, int y)
        {
            // Both counts must be at least one. Zero or negative values throw before anything is
            // stored. The exception names the property rather than the parameter.
            if (x < 1 || y < 1)
                throw new ArgumentOutOfRangeException("CalendarDimensions");
            // Caps the grid at twelve months by shrinking the larger side, or the rows when both
            // sides are equal. Example: 5×4=20 becomes 4×4=16, then 4×3=12, so it stops at 4
            // columns by 3 rows.
            while (x * y > 12)
            {
                if (x > y)
                    x--;
                else
                    y--;
            }
            // Size is a struct, so the field's members are set in place. There is no copy to
            // reassign.
            if (_calendarDimensions.Width != x || _calendarDimensions.Height != y)
            {
                _calendarDimensions.Width = x;
                _calendarDimensions.Height = y;
            }
            // Raised even when the clamped size equals the current size, so listeners relayout on
            // every call.
            OnCalendarDimensionsChangedInternal(EventArgs.Empty);
        }

        #endregion

        #region Appearance and design

        /// <summary>
        /// Gets or sets the first day of the week as displayed in the month calendar.
        /// </summary>
        [
        C1Description("CalendarSettings.FirstDayOfWeek", "Gets or sets the first day of the week as displayed in the month calendar."),
        Localizable(true),
        DefaultValue(Day.Default)
        ]
        public Day FirstDayOfWeek
        {
            get
            {
                return _firstDayOfWeek;
            }
            set
            {
                if (_firstDayOfWeek != value)
                {
                    _firstDayOfWeek = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies which rule is used to determine
        /// the first calendar week of the year.
        /// </summary>
        [
        C1Description("CalendarSettings.CalendarWeekRule", "Gets or sets a value that specifies which rule is used to determine the first calendar week of the year."),
        DefaultValue(CalendarWeekRule.FirstDay)
        ]
        public CalendarWeekRule CalendarWeekRule
        {
            get
            {
                return _calendarWeekRule;
            }
            set
            {
                _calendarWeekRule = value;
            }
        }

        CalendarWeekRule _calendarWeekRule = CalendarWeekRule.FirstDay;

        /// <summary>
        /// Gets or sets a value indicating whether week numbers should be displayed.
        /// </summary>
        [
        C1Description("CalendarSettings.ShowWeekNumbers", ""),
        DefaultValue(false),
        Localizable(true)
        ]
        public bool ShowWeekNumbers
        {
            get
            {
                return _showWeekNumbers;
            }
            set
            {
                _showWeekNumbers = value;
            }
        }

        private bool _showWeekNumbers = false;

        /// <summary>
        /// Gets or sets the format to use for the calendar caption.
        /// </summary>
        [
        C1Description("CalendarSettings.CaptionFormat", "Gets or sets the format to use for the calendar caption."),
        DefaultValue("")
        ]
        public string CaptionFormat
        {
            get
            {
                return _captionFormat;
            }
            set
            {
                if (_captionFormat != value)
                {
                    _captionFormat = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum length of day names.
        /// </summary>
        [C1Description("CalendarSettings.DayNameLength", "Gets or sets the maximum length of day names.")]
        public int DayNameLength
        {
            get
            {
                // Same resolution order as BackColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("DayNameLength", _dayNameLength))
                    return _dayNameLength;
                else if (ShouldSerializeDayNameLength())
                    return _dayNameLength;
                else
                    return _visualStyleRenderer.DayNameLength;
            }
            set
            {
                // A length other than the style's switches to Custom. The value is not
                // range-checked here.
                if (_visualStyleRenderer.IsStyledProperty("DayNameLength") && !_visualStyleRenderer.PropertyHasStyleValue("DayNameLength", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _dayNameLength = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.DayNameLength 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="DayNameLength"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeDayNameLength()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("DayNameLength", _dayNameLength);
        }

        /// <summary>
        /// Resets the DayNameLength property to its default value.
        /// </summary>
        protected internal void ResetDayNameLength()
        {
            _dayNameLength = _visualStyleRenderer.DayNameLength;
        }

        /// <summary>
        /// Gets or sets the title height.
        /// </summary>
        [C1Description("CalendarSettings.TitleHeight", "Gets or sets the title height.")]
        public int TitleHeight
        {
            get
            {
                // Same resolution order as BackColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("TitleHeight", _titleHeight))
                    return _titleHeight;
                else if (ShouldSerializeTitleHeight())
                    return _titleHeight;
                else
                    return _visualStyleRenderer.TitleHeight;
            }
            set
            {
                // A height other than the style's switches to Custom. The value is not
                // range-checked here.
                if (_visualStyleRenderer.IsStyledProperty("TitleHeight") && !_visualStyleRenderer.PropertyHasStyleValue("TitleHeight", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _titleHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.TitleHeight 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="TitleHeight"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeTitleHeight()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("TitleHeight", _titleHeight);
        }

        /// <summary>
        /// Resets the TitleHeight property to its default value.
        /// </summary>
        protected internal void ResetTitleHeight()
        {
            _titleHeight = _visualStyleRenderer.TitleHeight;
        }

        /// <summary>
        /// Font of the owning control. It is used when no calendar font has been set explicitly and
        /// ranks ahead of the renderer's fonts.
        /// </summary>
        internal Font ControlFont { get; set; }


        /// <summary>
        /// Gets or sets the font of the text displayed by the dropdown calendar.
        /// </summary>
        [C1Description("CalendarSettings.Font", "Gets or sets the font of the text displayed by the dropdown calendar.")]
        public Font Font
        {
            get
            {
                // Resolution order: a style-matching font under a named style, then an override,
                // then the host control's font, then the renderer's font.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("Font",
                    _font))
                    return _font;
                else if (ShouldSerializeFont())
                    return _font;
                else if (ControlFont != null)
                    return ControlFont;
                else
                    return _visualStyleRenderer.Font;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("Font") && !_visualStyleRenderer.PropertyHasStyleValue("Font", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _font = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.Font 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="Font"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeFont()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("Font", _font);
        }

        /// <summary>
        /// Resets the Font property to its default value.
        /// </summary>
        protected internal void ResetFont()
        {
            _font = _visualStyleRenderer.Font;
        }

        /// <summary>
        /// Gets or sets the title font.
        /// </summary>
        [C1Description("CalendarSettings.TitleFont", "Gets or sets the title font.")]
        public Font TitleFont
        {
            get
            {
                // Falls back further than Font does. A customised Font wins over ControlFont, so
                // setting only Font also changes the title, while a style-matching TitleFont under
                // a named style still takes precedence.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("TitleFont",
                    _titleFont))
                    return _titleFont;
                else if (ShouldSerializeTitleFont())
                    return _titleFont;
                else if (ShouldSerializeFont())
                    return Font;
                else if (ControlFont != null)
                    return ControlFont;
                else
                    return _visualStyleRenderer.TitleFont;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("TitleFont") && !_visualStyleRenderer.PropertyHasStyleValue("TitleFont", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _titleFont = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.TitleFont 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="TitleFont"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeTitleFont()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("TitleFont", _titleFont);
        }

        /// <summary>
        /// Resets the TitleFont property to its default value.
        /// </summary>
        protected internal void ResetTitleFont()
        {
            _titleFont = _visualStyleRenderer.TitleFont;
        }

        /// <summary>
        /// Gets or sets the font of week numbers.
        /// </summary>
        [C1Description("CalendarSettings.WeekNumbersFont", "Gets or sets the font of week numbers.")]
        public Font WeekNumbersFont
        {
            get
            {
                // Same fallback chain as TitleFont: an own override, then a customised Font, then
                // ControlFont, then the renderer.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("WeekNumbersFont",
                    _weekNumbersFont))
                    return _weekNumbersFont;
                else if (ShouldSerializeWeekNumbersFont())
                    return _weekNumbersFont;
                else if (ShouldSerializeFont())
                    return Font;
                else if (ControlFont != null)
                    return ControlFont;
                else
                    return _visualStyleRenderer.WeekNumbersFont;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("WeekNumbersFont") && !_visualStyleRenderer.PropertyHasStyleValue("WeekNumbersFont", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _weekNumbersFont = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.WeekNumbersFont 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="WeekNumbersFont"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeWeekNumbersFont()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("WeekNumbersFont", _weekNumbersFont);
        }

        /// <summary>
        /// Resets the WeekNumbersFont property to its default value.
        /// </summary>
        protected internal void ResetWeekNumbersFont()
        {
            _weekNumbersFont = _visualStyleRenderer.WeekNumbersFont;
        }

        /// <summary>
        /// Gets or sets the day names font.
        /// </summary>
        [C1Description("CalendarSettings.DayNamesFont", "Gets or sets the day names font.")]
        public Font DayNamesFont
        {
            get
            {
                // Same fallback chain as TitleFont: an own override, then a customised Font, then
                // ControlFont, then the renderer.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue("DayNamesFont",
                    _dayNamesFont))
                    return _dayNamesFont;
                else if (ShouldSerializeDayNamesFont())
                    return _dayNamesFont;
                else if (ShouldSerializeFont())
                    return Font;
                else if (ControlFont != null)
                    return ControlFont;
                else
                    return _visualStyleRenderer.DayNamesFont;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("DayNamesFont") && !_visualStyleRenderer.PropertyHasStyleValue("DayNamesFont", value)) VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _dayNamesFont = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1DateEdit.DayNamesFont 
        /// property should persist into code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the <see cref="C1DateEdit"/>'s <see cref="DayNamesFont"/> property value should persist; otherwise, <b>false</b>.
        /// </returns>
        protected bool ShouldSerializeDayNamesFont()
        {
            return !_visualStyleRenderer.PropertyHasStyleValue("DayNamesFont", _dayNamesFont);
        }

        /// <summary>
        /// Resets the DayNamesFont property to its default value.
        /// </summary>
        protected internal void ResetDayNamesFont()
        {
            _dayNamesFont = _visualStyleRenderer.DayNamesFont;
        }

        /// <summary>
        /// Gets or sets the array of DateTime objects that determines which nonrecurring 
        /// dates are displayed in bold.
        /// </summary>
        [
        C1Description("CalendarSettings.BoldedDates", "Gets or sets the array of System.DateTime objects that determines which nonrecurring dates are displayed in bold."),
        Localizable(true)
        ]
        public DateTime[] BoldedDates
        {
            // Returns a copy, so changing the array does not change the bolded dates. Use the
            // setter or the Add and Remove methods instead.
            get
            {
                return _boldedDates.ToArray();
            }
            set
            {
                // Copies the array into a new list, so later changes to the caller's array have no
                // effect. A null array throws ArgumentNullException from the List constructor.
                // Duplicates are kept.
                _boldedDates = new List<DateTime>(value);
            }
        }

        /// <summary>
        /// The null check is defensive: the setter and the field initializer always leave a list in
        /// place.
        /// </summary>
        protected bool ShouldSerializeBoldedDates()
        {
            return _boldedDates != null && _boldedDates.Count > 0;
        }

        /// <summary>
        /// Clears the existing list in place; the field is not replaced.
        /// </summary>
        protected void ResetBoldedDates()
        {
            RemoveAllBoldedDates();
        }

        /// <summary>
        /// Gets or sets the array of DateTime objects that determines which annual days are displayed in bold.
        /// </summary>
        [
        C1Description("CalendarSettings.AnnuallyBoldedDates", "Gets or sets the array of System.DateTime objects that determines which annual days are displayed in bold."),
        Localizable(true)
        ]
        public DateTime[] AnnuallyBoldedDates
        {
            get
            {
                // Returns a copy; see BoldedDates.
                return _annuallyBoldedDates.ToArray();
            }
            set
            {
                // Copies the array; a null array throws, as for BoldedDates.
                _annuallyBoldedDates = new List<DateTime>(value);
            }
        }

        protected bool ShouldSerializeAnnuallyBoldedDates()
        {
            return _annuallyBoldedDates != null && _annuallyBoldedDates.Count > 0;
        }

        protected void ResetAnnuallyBoldedDates()
        {
            RemoveAllAnnuallyBoldedDates();
        }

        /// <summary>
        /// Gets or sets the array of DateTime objects that determine which monthly 
        /// days to bold.
        /// </summary>
        [
        C1Description("CalendarSettings.MonthlyBoldedDates", "Gets or sets the array of System.DateTime objects that determine which monthly days to bold."),
        Localizable(true),
        Obsolete("This property is obsolete. Use AnnuallyBoldedDates instead."),
        Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public DateTime[] MonthlyBoldedDates
        {
            get
            {
                return _monthlyBoldedDates.ToArray();
            }
            set
            {
                // Copies the array; a null array throws, as for BoldedDates.
                _monthlyBoldedDates = new List<DateTime>(value);
            }
        }

        /// <summary>
        /// Internal access to the hidden obsolete list without triggering the Obsolete warning at
        /// call sites.
        /// </summary>
        internal DateTime[] GetMontlyBoldedDates()
        {
            return _monthlyBoldedDates.ToArray();
        }

        protected bool ShouldSerializeMonthlyBoldedDates()
        {
            return _monthlyBoldedDates != null && _monthlyBoldedDates.Count > 0;
        }

        protected void ResetMonthlyBoldedDates()
        {
            RemoveAllMonthlyBoldedDates();
        }

        /// <summary>
        /// Gets or sets the array of DateTime objects that determines which dates 
        /// are disabled.
        /// </summary>
        [
        C1Description("CalendarSettings.DisabledDates", "Gets or sets the array of System.DateTime objects that determines which dates are disabled."),
        Localizable(true)
        ]
        public DateTime[] DisabledDates
        {
            get
            {
                // Returns a copy; see BoldedDates.
                return _disabledDates.ToArray();
            }
            set
            {
                // Copies the array; a null array throws, as for BoldedDates.
                _disabledDates = new List<DateTime>(value);
            }
        }

        protected bool ShouldSerializeDisabledDates()
        {
            return _disabledDates != null && _disabledDates.Count > 0;

        }

        protected void ResetDisabledDates()
        {
            RemoveAllDisabledDates();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the date represented by the TodayDate property is 
        /// displayed at the bottom of the control.
        /// </summary>
        [
        C1Description("CalendarSettings.ShowToday", "Gets or sets a value indicating whether the date represented by the TodayDate property is displayed at the bottom of the control."),
        DefaultValue(false)
        ]
        public bool ShowToday
        {
            get
            {
                return _showToday;
            }
            set
            {
                if (_showToday != value)
                {
                    _showToday = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether today's date is circled.
        /// </summary>
        [
        C1Description("CalendarSettings.ShowTodayCircle", "Gets or sets a value indicating whether today's date is circled."),
        DefaultValue(true)
        ]
        public bool ShowTodayCircle
        {
            get
            {
                return _showTodayCircle;
            }
            set
            {
                _showTodayCircle = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display the Today button.
        /// </summary>
        [
        C1Description("CalendarSettings.ShowTodayButton", "Determines if the Today button of the dropdown calendar is visible."),
        DefaultValue(true)
        ]
        public bool ShowTodayButton
        {
            get
            {
                return _showTodayButton;
            }
            set
            {
                // The visibility event is raised only on a real change, so repeated assignments of
                // the same value are silent.
                if (_showTodayButton != value)
                {
                    _showTodayButton = value;
                    OnTodayButtonVisibilityChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to display the Clear button.
        /// </summary>
        [
        C1Description("CalendarSettings.ShowClearButton", "Determines if the Clear button of the dropdown calendar is visible."),
        DefaultValue(true)
        ]
        public bool ShowClearButton
        {
            get
            {
                return _showClearButton;
            }
            set
            {
                // The visibility event is raised only on a real change.
                if (_showClearButton != value)
                {
                    _showClearButton = value;
                    OnClearButtonVisibilityChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the text of the Today button.
        /// </summary>
        [
        C1Description("CalendarSettings.TodayText", "Gets or sets the text of the Today button.")
        ]
        public string TodayText
        {
            get
            {
                return _todayText;
            }
            set
            {
                _todayText = value;
            }
        }

        /// <summary>
        /// Compared with the localized default. The default text therefore follows the UI culture
        /// and is not written into designer code, while any other text is.
        /// </summary>
        private bool ShouldSerializeTodayText()
        {
            // If the UI culture changes between design time and run time, a text that matched the
            // old default is not persisted, and the new culture's default is shown.
            return TodayText != CalendarUIStrings.Today;
        }

        private void ResetTodayText()
        {
            TodayText = CalendarUIStrings.Today;
        }

        /// <summary>
        /// Gets or sets the text of the Clear button.
        /// </summary>
        [
        C1Description("CalendarSettings.ClearText", "Gets or sets the text of the Clear button.")
        ]
        public string ClearText
        {
            get
            {
                return _clearText;
            }
            set
            {
                _clearText = value;
            }
        }

        /// <summary>
        /// Persisted only when it differs from the localized default, as for TodayText.
        /// </summary>
        private bool ShouldSerializeClearText()
        {
            return ClearText != CalendarUIStrings.Clear;
        }

        private void ResetClearText()
        {
            ClearText = CalendarUIStrings.Clear;
        }

        #endregion

        #region Right to Left

        /// <summary>
        /// Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts.
        /// </summary>
        [
        C1Description("CalendarSettings.RightToLeft", "Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts."),
        DefaultValue(RightToLeft.No)
        ]
        public RightToLeft RightToLeft
        {
            get
            {
                return _rightToLeft;
            }
            set
            {
                if (_rightToLeft != value)
                {
                    _rightToLeft = value;
                }
            }
        }

        RightToLeft _rightToLeft = System.Windows.Forms.RightToLeft.Inherit;

        /// <summary>
        /// Gets or sets a value indicating whether the control is laid out from right to left.
        /// </summary>
        [
        C1Description("CalendarSettings.RightToLeftLayout", "Gets or sets a value indicating whether the control is laid out from right to left."),
        DefaultValue(false),
        Localizable(true)
        ]
        public virtual bool RightToLeftLayout
        {
            get
            {
                return _rightToLeftLayout;
            }
            set
            {
                // The event is raised only on a real change.
                if (_rightToLeftLayout != value)
                {
                    _rightToLeftLayout = value;
                    OnRightToLeftLayoutChanged(EventArgs.Empty);
                }
            }
        }

        private bool _rightToLeftLayout = false;

        #endregion

        #region TitleNavigation

        bool _titleNavigation = true;
        ///<summary>
        /// Determines if the calendar can be switched to different month/year by clicking on calendar title.
        /// </summary>
        [
        C1Description("CalendarSettings.TitleNavigation", "Gets or sets a value indicating whether current month and year can be changed by clicking on the title of the calendar."),
        DefaultValue(true),
        Localizable(true)
        ]
        public virtual bool TitleNavigation
        {
            get
            {
                return _titleNavigation;
            }
            set
            {
                _titleNavigation = value;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Null until the owning control assigns it. Nothing in this class substitutes a default
        /// culture.
        /// </summary>
        internal CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
            set { _currentCulture = value; }
        }

        /// <summary>
        /// Null until the owning control assigns it, as with CurrentCulture.
        /// </summary>
        internal System.Globalization.Calendar Calendar
        {
            get { return _calendar; }
            set { _calendar = value; }
        }

        /// <summary>
        /// Assigned in the constructor and replaced only by VisualStyleBaseStyle. Every styled
        /// getter, setter and ShouldSerialize method dereferences it.
        /// </summary>
        private IVsrCalendar _visualStyleRenderer = null;



        ///<summary>
        /// Occurs when the value of the VisualStyle property is changed.
        /// </summary>
        [
        C1Category("Property Changed"),
        C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")
        ]
        public event EventHandler VisualStyleChanged;

        /// <summary>
        /// Settable delegate rather than an event, so there is one internal listener at a time and
        /// assigning it replaces any previous one.
        /// </summary>
        internal EventHandler MinDateChangedInternal { get; set; }
        internal void OnMinDateChangedInternal(EventArgs e)
        {
            // Copied to a local first, so a concurrent reassignment cannot null it between the
            // check and the call.
            EventHandler handler = MinDateChangedInternal;
            handler?.Invoke(this, e);
        }

        internal EventHandler MaxDateChangedInternal { get; set; }
        internal void OnMaxDateChangedInternal(EventArgs e)
        {
            EventHandler handler = MaxDateChangedInternal;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// A single internal listener, as with MinDateChangedInternal.
        /// </summary>
        internal EventHandler CalendarDimensionsChangedInternal { get; set; }
        internal void OnCalendarDimensionsChangedInternal(EventArgs e)
        {
            EventHandler handler = CalendarDimensionsChangedInternal;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Fires the VisualStyleChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnVisualStyleChanged(EventArgs e)
        {
            VisualStyleChanged?.Invoke(this, e);
        }


        #region Today and Clear button events

        /// <summary>
        /// Occurs when the user clicks Today button.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/>"</param>.
        protected virtual void OnTodayButtonClick(EventArgs e)
        {
            TodayButtonClick?.Invoke(this, e);
        }

        /// <summary>
        /// Entry point for the drop-down when the Today button is pressed. It goes through the
        /// virtual OnTodayButtonClick so that subclasses can intercept it.
        /// </summary>
        internal void FireTodayButtonClick()
        {
            FireTodayButtonClick(EventArgs.Empty);
        }

        internal void FireTodayButtonClick(EventArgs e)
        {
            OnTodayButtonClick(e);
        }

        /// <summary>
        /// Occurs when the user clicks Clear button.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/>"</param>.
        protected virtual void OnClearButtonClick(EventArgs e)
        {
            ClearButtonClick?.Invoke(this, e);
        }

        /// <summary>
        /// Entry point for the drop-down when the Clear button is pressed; it goes through the
        /// virtual handler, as FireTodayButtonClick does.
        /// </summary>
        internal void FireClearButtonClick()
        {
            FireClearButtonClick(EventArgs.Empty);
        }

        internal void FireClearButtonClick(EventArgs e)
        {
            OnClearButtonClick(e);
        }

        /// <summary>
        /// Occurs when the value of the ShowTodayButton property is changed.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/>"</param>.
        protected virtual void OnTodayButtonVisibilityChanged(EventArgs e)
        {
            TodayButtonVisibilityChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the value of the ShowClearButton property is changed.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/>"</param>.
        protected virtual void OnClearButtonVisibilityChanged(EventArgs e)
        {
            ClearButtonVisibilityChanged?.Invoke(this, e);
        }
        #endregion
        #region Value change/select events
        /// <summary>
        /// Occurs when the value of the Date property is changed.
        /// </summary>
        [
        C1Description("CalendarSettings.DateValueChanged", "Occurs when the value of the Date property is changed.")
        ]
        public event NullableDateTimeEventHandler DateValueChanged;


        /// <summary>
        /// Occurs when the user selects a value for the Date property.
        /// </summary>
        [
        C1Description("CalendarSettings.DateValueSelected", "Occurs when the user selects a value for the Date property.")
        ]
        public event NullableDateTimeEventHandler DateValueSelected;
        /// <summary>
        /// Fires the DateValueChanged event.
        /// </summary>
        /// <param name="e">A <see cref="NullableDateTimeEventArgs"/> that contains the event data.</param>
        /// <seealso cref="DateValueChanged"/>
        protected virtual void OnDateValueChanged(NullableDateTimeEventArgs e)
        {
            DateValueChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Internal forwarder that lets the owning control raise the protected virtual event
        /// method.
        /// </summary>
        internal void FireDateValueChanged(NullableDateTimeEventArgs e)
        {
            OnDateValueChanged(e);
        }
        /// <summary>
        /// Fires the DateValueSelected event.
        /// </summary>
        /// <param name="e">A <see cref="NullableDateTimeEventArgs"/> that contains the event data.</param>
        /// <seealso cref="DateValueSelected"/>
        protected virtual void OnDateValueSelected(NullableDateTimeEventArgs e)
        {
            DateValueSelected?.Invoke(this, e);
        }
        /// <summary>
        /// Internal forwarder; see FireDateValueChanged.
        /// </summary>
        internal void FireDateValueSelected(NullableDateTimeEventArgs e)
        {
            OnDateValueSelected(e);
        }
        #endregion

        #region Right to Left

        /// <summary>
        /// Occurs when the value of the RightToLeftLayout property changes.
        /// </summary>
        [
        C1Description("CalendarSettings.RightToLeftLayoutChanged", "Occurs when the value of the RightToLeftLayout property changes.")
        ]
        public event EventHandler RightToLeftLayoutChanged;

        /// <summary>
        /// Fires the RightToLeftLayoutChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object</param>
        protected virtual void OnRightToLeftLayoutChanged(EventArgs e)
        {
            RightToLeftLayoutChanged?.Invoke(this, e);
        }

        #endregion
        #region MonthChanged
        /// <summary>
        /// Occurs when the value of the FirstMonth or LastMonth property changes.
        /// </summary>
        [
        C1Description("CalendarSettings.MonthChanged", "Occurs when the value of the FirstMonth or LastMonth property changes.")
        ]
        public event EventHandler MonthChanged;

        /// <summary>
        /// Fires the MonthChanged event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnMonthChanged(EventArgs e)
        {
            MonthChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Stores both bounds and raises MonthChanged once, only when at least one bound actually
        /// changed.
        /// </summary>
        internal void SetFirstLastMonth(DateTime firstMonth, DateTime lastMonth)
        {
            if (_firstMonth != firstMonth || _lastMonth != lastMonth)
            {
                _firstMonth = firstMonth;
                _lastMonth = lastMonth;

                OnMonthChanged(new EventArgs());
            }
        }
        #endregion

        #region Day tooltip and formatting events

        /// <summary>
        /// Occurs before the day tooltip is shown.
        /// </summary>
        [
        C1Description("C1CalendarView.BeforeDayTooltipShow", "Occurs before the day tooltip is shown.")
        ]
        public event EventHandler<BeforeDayTooltipShowEventArgs> BeforeDayTooltipShow;

        /// <summary>
        /// Fires the BeforeDayTooltipShow event.
        /// </summary>
        /// <param name="e">A <see cref="BeforeDayTooltipShowEventArgs"/> that contains the event data.</param>
        protected void OnBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs e)
        {
            BeforeDayTooltipShow?.Invoke(this, e);
        }

        /// <summary>
        /// Internal forwarder that lets the calendar view raise the protected event method.
        /// </summary>
        internal void FireBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs e)
        {
            OnBeforeDayTooltipShow(e);
        }

        /// <summary>
        /// Occurs before applying styles to a day.
        /// </summary>
        [
        C1Description("C1CalendarView.DayFormatting", "Occurs before applying styles to a day.")
        ]
        public event EventHandler<DayFormattingEventArgs> DayFormatting;

        /// <summary>
        /// Fires the DayFormatting event.
        /// </summary>
        /// <param name="e">A <see cref="DayFormattingEventArgs"/> that contains the event data.</param>
        protected void OnDayFormatting(DayFormattingEventArgs e)
        {
            DayFormatting?.Invoke(this, e);
        }

        /// <summary>
        /// Internal forwarder; see FireBeforeDayTooltipShow.
        /// </summary>
        internal void FireDayFormatting(DayFormattingEventArgs e)
        {
            OnDayFormatting(e);
        }

        #endregion

        #region Dates

        /// <summary>
        /// Adds a day that is displayed in bold on an annual basis.
        /// </summary>
        public void AddAnnuallyBoldedDate(DateTime date)
        {
            // No duplicate check; the same date can be added more than once.
            _annuallyBoldedDates.Add(date);
        }

        /// <summary>
        /// Adds a nonrecurring date that is displayed in bold.
        /// </summary>
        public void AddBoldedDate(DateTime date)
        {
            // No duplicate check; the same date can be added more than once.
            _boldedDates.Add(date);
        }

        /// <summary>
        /// Adds a disabled date.
        /// </summary>
        public void AddDisabledDate(DateTime date)
        {
            // No duplicate check; the same date can be added more than once.
            _disabledDates.Add(date);
        }

        /// <summary>
        /// Adds a day that is displayed in bold on a monthly basis.
        /// </summary>
        public void AddMonthlyBoldedDate(DateTime date)
        {
            _monthlyBoldedDates.Add(date);
        }

        /// <summary>
        /// Removes all the annually bolded dates.
        /// </summary>
        public void RemoveAllAnnuallyBoldedDates()
        {
            _annuallyBoldedDates.Clear();
        }

        /// <summary>
        /// Removes all the nonrecurring bolded dates.
        /// </summary>
        public void RemoveAllBoldedDates()
        {
            _boldedDates.Clear();
        }

        /// <summary>
        /// Removes all the disabled dates.
        /// </summary>
        public void RemoveAllDisabledDates()
        {
            _disabledDates.Clear();
        }

        /// <summary>
        /// Removes all the monthly bolded dates.
        /// </summary>
        public void RemoveAllMonthlyBoldedDates()
        {
            _monthlyBoldedDates.Clear();
        }

        /// <summary>
        /// Removes the specified date from the list of annually bolded dates.
        /// </summary>
        public void RemoveAnnuallyBoldedDate(DateTime date)
        {
            // Removes only the first matching entry, compared with DateTime equality, so a
            // duplicated date needs one call per copy. A missing date is ignored.
            _annuallyBoldedDates.Remove(date);
        }

        /// <summary>
        /// Removes the specified date from the list of nonrecurring bolded dates.
        /// </summary>
        public void RemoveBoldedDate(DateTime date)
        {
            // Removes only the first matching entry. A missing date is ignored.
            _boldedDates.Remove(date);
        }

        /// <summary>
        /// Removes the specified date from the list of disabled dates.
        /// </summary>
        public void RemoveDisabledDate(DateTime date)
        {
            // Removes only the first matching entry. A missing date is ignored.
            _disabledDates.Remove(date);
        }

        /// <summary>
        /// Removes the specified date from the list of monthly bolded dates.
        /// </summary>
        public void RemoveMonthlyBoldedDate(DateTime date)
        {
            // Removes only the first matching entry. A missing date is ignored.
            _monthlyBoldedDates.Remove(date);
        }

        /// <summary>
        /// Sets the selected date.
        /// </summary>
        public void SetDate(DateTime date)
        {
            // The bounds are inclusive: MinDate and MaxDate themselves are accepted. The exception
            // names the violated bound rather than the parameter.
            if (date < MinDate)
                throw new ArgumentOutOfRangeException("MinDate");
            if (date > MaxDate)
                throw new ArgumentOutOfRangeException("MaxDate");
            SelectedDate = date;
        }

        /// <summary>
        /// Sets the selected date to the start of the given range.
        /// </summary>
        public void SetSelectionRange(DateTime date1, DateTime date2)
        {
            // Only date1 is checked against MinDate and only date2 against MaxDate. The order of
            // the two dates is not checked, and only date1 is stored.
            if (date1 < MinDate)
                throw new ArgumentOutOfRangeException("MinDate");
            if (date2 > MaxDate)
                throw new ArgumentOutOfRangeException("MaxDate");
            SelectedDate = date1;
        }

        #endregion

        private Color _backColor = Color.Empty;

        private Image _backImage = null;

        /// <summary>
        /// Left at the enum's default until the constructor or a renderer assigns it. The
        /// constructor does not copy this one.
        /// </summary>
        private ImageScaling _backImageScaling;

        private Color _borderColor = Color.Empty;

        private Color _foreColor = Color.Empty;

        private Color _selectionForeColor = Color.Empty;

        private Color _selectionBackColor = Color.Empty;

        private Color _titleForeColor = Color.Empty;

        private Color _titleBackColor = Color.Empty;

        private Color _lineColor = Color.Empty;

        private Color _arrowColor = Color.Empty;

        private Color _todayBorderColor = Color.Empty;

        private Color _trailingForeColor = Color.Empty;

        private Color _dayNamesColor = Color.Empty;


        /// <summary>
        /// Fixed sentinel instant used as "no date". It is static so that the instance field
        /// initializers for _selectedDate, _firstMonth and _lastMonth can use it, and every
        /// instance compares against the same value.
        /// </summary>
        static DateTime
            _noDate = new DateTime(2000, 11, 11, 23, 59, 59, 999);

        /// <summary>
        /// Both start as the sentinel so that the first SetFirstLastMonth call with real months
        /// always counts as a change and raises MonthChanged.
        /// </summary>
        DateTime
            _firstMonth = _noDate,
            _lastMonth = _noDate;

        Day _firstDayOfWeek = Day.Default;

        string _captionFormat = "";

        int _dayNameLength = 0;

        int _titleHeight = 0;

        Font _font = null;

        Font _titleFont = null;

        Font _dayNamesFont = null;

        Font _weekNumbersFont = null;

        private List<DateTime> _boldedDates = new List<DateTime>();
        private List<DateTime> _annuallyBoldedDates = new List<DateTime>();
        private List<DateTime> _monthlyBoldedDates = new List<DateTime>();

        private List<DateTime> _disabledDates = new List<DateTime>();

        /// <summary>
        /// Never read or written by the code in this class.
        /// </summary>
        Size _maxCalendarSize = Size.Empty;

        bool _showToday = false;
        bool _showTodayButton = true;
        bool _showClearButton = true;

        bool _showTodayCircle = true;

        string _todayText = CalendarUIStrings.Today;
        string _clearText = CalendarUIStrings.Clear;

        #region IDisposable implementation
        /// <summary>
        /// Explicit implementation, so the renderer is released only through an IDisposable
        /// reference. A renderer that does not implement IDisposable is left alone. The fonts and
        /// the image are not disposed here.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (_visualStyleRenderer != null && _visualStyleRenderer is IDisposable)
                ((IDisposable)_visualStyleRenderer).Dispose();
        }
        #endregion
    }
}
