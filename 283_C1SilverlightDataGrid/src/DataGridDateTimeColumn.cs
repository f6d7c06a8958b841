using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using C1.Silverlight.DateTimeEditors;
using System.Windows.Controls.Primitives;
using C1.Silverlight.Localization;

namespace C1.Silverlight.DataGrid
{
    /// <summary>
    /// Represents a <see cref="DataGridColumn"/> that holds values which can be represented as
    /// a date/time value, or that reference an item that has a date/time as its value.
    /// </summary>
    public class DataGridDateTimeColumn : DataGridBoundColumn
    {
        private string _format;
        private DayOfWeek _firstDayOfWeek;
        private bool _firstDayOfWeekSet;
        private DataGridDateTimeColumnEditMode _editMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridDateTimeColumn"/> class.
        /// </summary>
        public DataGridDateTimeColumn() : base()
        {
            Initialize();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridDateTimeColumn"/> class.
        /// </summary>
        /// <param name="property">Bound property with DateTime type</param>
        public DataGridDateTimeColumn(System.Reflection.PropertyInfo property) : base(property)
        {
            Initialize();
        }

        private void Initialize()
        {
            HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            _editMode = DataGridDateTimeColumnEditMode.DateTime;
        }
      


        #region dependency props
        /////////////////////////////////////////////////////////////////

        /// <summary>
        /// Dependency property identifier. <see cref="DataGridDateTimeColumn.DateFormat"/> 
        /// </summary>
        public static readonly DependencyProperty DateFormatProperty =
          DependencyProperty.Register(
          "DateFormat",
          typeof(C1DatePickerFormat),
          typeof(DataGridDateTimeColumn),
          new PropertyMetadata(C1DatePickerFormat.Short));

        /// <summary>
        /// Dependency property identifier. <see cref="DataGridDateTimeColumn.TimeFormat"/> 
        /// </summary>
        public static readonly DependencyProperty TimeFormatProperty =
          DependencyProperty.Register(
          "TimeFormat",
          typeof(C1TimeEditorFormat),
          typeof(DataGridDateTimeColumn),
          new PropertyMetadata(C1TimeEditorFormat.ShortTime));

        /// <summary>
        /// Dependency property identifier. <see cref="DataGridDateTimeColumn.CustomDateFormat"/> 
        /// </summary>
        public static readonly DependencyProperty CustomDateFormatProperty =
          DependencyProperty.Register(
          "CustomDateFormat",
          typeof(string),
          typeof(DataGridDateTimeColumn),
          new PropertyMetadata(""));

        /// <summary>
        /// Dependency property identifier. <see cref="DataGridDateTimeColumn.CustomTimeFormat"/> 
        /// </summary>
        public static readonly DependencyProperty CustomTimeFormatProperty =
          DependencyProperty.Register(
          "CustomTimeFormat",
          typeof(string),
          typeof(DataGridDateTimeColumn),
          new PropertyMetadata(""));

        /// <summary>
        /// Dependency property identifier. <see cref="DataGridDateTimeColumn.MinDate"/> 
        /// </summary>
        public static readonly DependencyProperty MinDateProperty =
          DependencyProperty.Register(
          "MinDate",
          typeof(DateTime),
          typeof(DataGridDateTimeColumn),
          new PropertyMetadata(DateTime.MinValue));

        /// <summary>
        /// Dependency property identifier. <see cref="DataGridDateTimeColumn.MaxDate"/> 
        /// </summary>
        public static readonly DependencyProperty MaxDateProperty =
          DependencyProperty.Register(
          "MaxDate",
          typeof(DateTime),
          typeof(DataGridDateTimeColumn),
          new PropertyMetadata(DateTime.MaxValue));


        #endregion
        #region object models

        /// <summary>
        /// Gets the default converter for this column's type, a DataGridDateTimeConverter.
        /// </summary>
        public override IValueConverter DefaultConverter
        {
            get { return new DataGridDateTimeConverter(); }
        }

        /// <summary>
        /// Gets or sets value indicating the edit mode. 
        /// This property determines the editor to be used for editing value,
        /// and corresponding format for displaying value. 
        /// Setting this property to <see cref="DataGridDateTimeColumnEditMode.DateTime" />  will use the <see cref="C1DateTimePicker"/> editor with 
        /// <see cref="C1DateTimePicker.EditMode"/> property set to <see cref="C1DateTimePickerEditMode.DateTime"/>.
        /// Setting this property to <see cref="DataGridDateTimeColumnEditMode.Date" /> will use <see cref="C1DateTimePicker"/> editor with 
        /// <see cref="C1DateTimePicker.EditMode"/> property set to <see cref="C1DateTimePickerEditMode.Date"/>.
        /// Setting this property to <see cref="DataGridDateTimeColumnEditMode.Time" />  will use the <see cref="C1DateTimePicker"/> editor with 
        /// <see cref="C1DateTimePicker.EditMode"/> property set to <see cref="C1DateTimePickerEditMode.Time"/>.
        /// Setting this property to <see cref="DataGridDateTimeColumnEditMode.Custom" />  will use the <see cref="C1TextBoxBase"/> editor.
        /// The default value is <see cref="DataGridDateTimeColumnEditMode.DateTime"/>.
        /// </summary>
        public DataGridDateTimeColumnEditMode EditMode
        {
            get { return _editMode; }
            set
            {
                _editMode = value;
                // Format is derived from the edit mode, so cells must be rebuilt for a new mode to
                // show.
                Refresh();
            }
        }

        /// <summary>
        /// An explicit Format wins; otherwise the format follows EditMode and the custom formats,
        /// e.g. Date mode with CustomDateFormat "dd/MM" gives "dd/MM", Date mode with none set
        /// gives "d". Whitespace-only strings count as unset throughout.
        /// </summary>
        private string GetFormat()
        {
            if (!string.IsNullOrWhiteSpace(_format))
            {
                return _format;
            }
            switch (_editMode)
            {
                case DataGridDateTimeColumnEditMode.DateTime:
                case DataGridDateTimeColumnEditMode.Custom:
                    // DateTime and Custom modes join the custom parts with a space, e.g.
                    // "yyyy-MM-dd" and "HH:mm" give "yyyy-MM-dd HH:mm"; with only one part set,
                    // that part alone is used, and with neither the general "g" pattern.
                    if (!string.IsNullOrWhiteSpace(CustomDateFormat) || !string.IsNullOrWhiteSpace(CustomTimeFormat))
                    {
                        if (!string.IsNullOrWhiteSpace(CustomDateFormat))
                        {
                            return !string.IsNullOrWhiteSpace(CustomTimeFormat) ? (CustomDateFormat + " " + CustomTimeFormat) : CustomDateFormat;
                        }
                        else
                        {
                            return CustomTimeFormat;
                        }
                    }
                    return "g";
                case DataGridDateTimeColumnEditMode.Date:
                    if (!string.IsNullOrWhiteSpace(CustomDateFormat))
                    {
                        return CustomDateFormat;
                    }
                    return "d";
                case DataGridDateTimeColumnEditMode.Time:
                    if (!string.IsNullOrWhiteSpace(CustomTimeFormat))
                    {
                        return CustomTimeFormat;
                    }
                    return "t";
            }
            // Reached only for an edit mode value outside the four cases above; falls back to the
            // same "g" as DateTime mode.
            return "g";
        }
        /// <summary>
        /// Gets or sets the date format used by the cell editor and the filter.
        /// </summary>
        [C1Description("DataGridDateTimeColumn.DateFormat")]
        public C1DatePickerFormat DateFormat
        {
            get { return (C1DatePickerFormat)GetValue(DateFormatProperty); }
            set { SetValue(DateFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the time format used by the cell editor and the filter.
        /// </summary>
        [C1Description("DataGridDateTimeColumn.TimeFormat")]
        public C1TimeEditorFormat TimeFormat
        {
            get { return (C1TimeEditorFormat)GetValue(TimeFormatProperty); }
            set { SetValue(TimeFormatProperty, value); }
        }
        /// <summary>
        /// Gets or sets value indicating the date format to apply to cell values when not in edit mode. 
        /// No effect when <see cref="Format"/> property set.
        /// </summary>
        [C1Description("DataGridDateTimeColumn.CustomDateFormat")]
        public string CustomDateFormat
        {
            get { return (string)GetValue(CustomDateFormatProperty); }
            set { SetValue(CustomDateFormatProperty, value); }
        }
        /// <summary>
        /// Gets or sets value indicating the time format to apply to cell values when not in edit mode
        /// No effect when <see cref="Format"/> property set.
        /// </summary>
        [C1Description("DataGridDateTimeColumn.CustomTimeFormat")]
        public string CustomTimeFormat
        {
            get { return (string)GetValue(CustomTimeFormatProperty); }
            set { SetValue(CustomTimeFormatProperty, value); }
        }
        /// <summary>
        /// Gets or sets value indicating the minimum <see cref="DateTime"/>
        /// that can be specified. Used when <see cref="EditMode"/> is not <see cref="DataGridDateTimeColumnEditMode.Custom"/>
        /// </summary>
        [C1Description("DataGridDateTimeColumn.MinDate")]
        public DateTime MinDate
        {
            get { return (DateTime)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }
        /// <summary>
        /// Gets or sets value indicating the maximum <see cref="DateTime"/>
        /// that can be specified. Used when <see cref="EditMode"/> is not <see cref="DataGridDateTimeColumnEditMode.Custom"/>
        /// </summary>
        [C1Description("DataGridDateTimeColumn.MaxDate")]
        public DateTime MaxDate
        {
            get { return (DateTime)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }
        /// <summary>
        /// Gets or sets the day of the week that is displayed as the first day of the week in the calendar. 
        /// Used when <see cref="EditMode"/> is not <see cref="DataGridDateTimeColumnEditMode.Custom"/>
        /// </summary>
        [C1Description("DataGridDateTimeColumn.FirstDayOfWeek")]
        public DayOfWeek FirstDayOfWeek
        {
            get { return _firstDayOfWeek; }
            set
            {
                _firstDayOfWeek = value;
                // Records that FirstDayOfWeek was assigned, so the picker and filter keep their
                // own default until then; DayOfWeek's default alone could not tell Sunday from
                // unset.
                _firstDayOfWeekSet = true;
                // The column may not yet belong to a grid; the new value is then picked up when
                // editors are created.
                if (DataGrid != null)
                {
                    DataGrid.Refresh(false, true, true, true, true);
                }
            }
        }


        /////////////////////////////////////////////////////////////////
        #endregion
        #region base class overrides
        /////////////////////////////////////////////////////////////////

        /// <summary>
        /// Gets or sets a value indicating the format to apply to cell values. 
        /// When no format is set, the value is calculated from <see cref="EditMode"/>,
        /// <see cref="CustomDateFormat"/> and <see cref="CustomTimeFormat"/>.
        /// </summary>
        [C1Description("DataGridDateTimeColumn.Format")]
        public override string Format
        {
            get { return GetFormat(); }
            set
            {
                _format = value;
                // Setting Format to null or whitespace makes GetFormat derive it again from the
                // other settings.
                Refresh();
            }
        }

        /// <summary>
        /// Gets a <see cref="FrameworkElement"/> used to edit a cell value.
        /// </summary>
        /// <param name="row">The row whose cell will be displayed with the generated element.</param>
        /// <returns>The editing element.</returns>
        public override FrameworkElement GetCellEditingContent(DataGridRow row)
        {
            Control el;
            // Custom mode edits the raw text in a text box, so MinDate, MaxDate, FirstDayOfWeek
            // and the picker formats have no effect there.
            if (EditMode == DataGridDateTimeColumnEditMode.Custom)
            {
                el = new C1TextBoxBase();
                if (Binding != null)
                {
                    var b = CopyBinding(Binding, null);
                    el.SetBinding(C1TextBoxBase.C1TextProperty, b);
                }
            }
            else
            {
                var picker = new C1DateTimePicker();
                // DateTime mode needs no case here; the picker's own edit mode is left as it is.
                switch (EditMode)
                {
                    case DataGridDateTimeColumnEditMode.Date:
                        picker.EditMode = C1DateTimePickerEditMode.Date;
                        break;
                    case DataGridDateTimeColumnEditMode.Time:
                        picker.EditMode = C1DateTimePickerEditMode.Time;
                        break;
                }
                picker.DateFormat = DateFormat;
                picker.TimeFormat = TimeFormat;
                picker.CustomDateFormat = CustomDateFormat;
                picker.CustomTimeFormat = CustomTimeFormat;
                picker.HorizontalAlignment = HorizontalAlignment;
                picker.AllowNull = AllowNull;
                picker.MaxDate = MaxDate;
                picker.MinDate = MinDate;
                // Only pass FirstDayOfWeek on when it was set, otherwise the picker keeps its own
                // default.
                if (_firstDayOfWeekSet)
                {
                    picker.FirstDayOfWeek = FirstDayOfWeek;
                }
                // Zero padding and corner radius keep the picker flush with the cell borders.
                picker.Padding = new System.Windows.Thickness(0.0);
                picker.CornerRadius = new CornerRadius(0.0);
                if (Binding != null)
                {
                    // A copy of the column binding is used so each editor gets its own binding
                    // instance.
                    var b = CopyBinding(Binding, null);
                    picker.SetBinding(C1DateTimePicker.DateTimeProperty, b);
                }
                // Registered with handledEventsToo so the handler still runs after the inner text
                // box has marked Enter as handled.
                picker.AddHandler(KeyDownEvent, new KeyEventHandler(picker_KeyDown), true);
                el = picker;
            }
            el.VerticalContentAlignment = VerticalAlignment;
            if (CellEditingContentStyle != null)
            {
                el.Style = CellEditingContentStyle;
            }
            return el;
        }

        private void picker_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter typed into the picker's inner text or masked box is marked unhandled again so
            // it can bubble up to the grid and commit the edit.
            if (e.Key == Key.Enter && ((((e.OriginalSource as DatePickerTextBox) != null) || ((e.OriginalSource as C1MaskedTextBox) != null))))
            {
                e.Handled = false;
            }
        }


        /// <summary>
        /// Gets the value to be placed in the <see cref="DataGridCell.Content"/> property for editing.
        /// </summary>
        /// <param name="editingElement">A reference to the the element returned by <see cref="DataGridColumn.GetCellEditingContent"/>.</param>
        /// <returns>The unedited value.</returns>
        public override object PrepareCellForEdit(FrameworkElement editingElement)
        {

            // The value returned here is the one CancelCellEdit receives to restore the editor.
            if (editingElement is C1DateTimePicker)
            {
                return (editingElement as C1DateTimePicker).DateTime;
            }
            else if (editingElement is C1TextBoxBase)
            {
                return (editingElement as C1TextBoxBase).Text;
            }
            return null;
        }


        /// <summary>
        /// Sets value contained within the editingElement provided.
        /// </summary>
        /// <param name="editingElement">The editing element whose state we want to reset.</param>
        /// <param name="uneditedValue">The old value to return the original state.</param>
        public override void CancelCellEdit(FrameworkElement editingElement, object uneditedValue)
        {
            // The unedited value has the type PrepareCellForEdit returned for the same element:
            // DateTime? for the picker, string for the text box.
            if (editingElement is C1DateTimePicker)
            {
                (editingElement as C1DateTimePicker).DateTime = (DateTime?)uneditedValue;
            }
            else if (editingElement is C1TextBoxBase)
            {
                (editingElement as C1TextBoxBase).Text = (string)uneditedValue;
            }
        }

        /// <summary>
        /// Ends the cell editing.
        /// </summary>
        /// <param name="editingElement">Editing element to be ended.</param>
        public override void EndEdit(FrameworkElement editingElement)
        {
            var picker = editingElement as C1DateTimePicker;
            if (picker != null)
            {
                // Pending typed text is finalized first so the picker's DateTime holds it before
                // the source is updated.
                picker.FinalizeEditing();
                var be = picker.GetBindingExpression(C1DateTimePicker.DateTimeProperty);
                if (be != null)
                {
                    // Pushes the edited value to the source explicitly at the end of the edit.
                    be.UpdateSource();
                }
            }
            var tex = editingElement as C1TextBoxBase;
            if (tex != null)
            {
                var be = tex.GetBindingExpression(C1TextBoxBase.C1TextProperty);
                if (be != null)
                {
                    be.UpdateSource();
                }
            }
        }


        /// <summary>
        /// Prepare the cell for editing.
        /// </summary>
        /// <param name="editingElement">Editing element to be prepared.</param>
        /// <param name="routedEventArgs">To inspect the event if information if needed.</param>
        /// <returns>A value indicating the editing should enables.</returns>
        public override bool BeginEdit(FrameworkElement editingElement, RoutedEventArgs routedEventArgs)
        {
            // When editing starts from a key press in Custom mode, the typed key replaces the text
            // so it is not lost.
            if ((editingElement is C1TextBoxBase) && (routedEventArgs is KeyEventArgs))
            {
                var txt = KeyboardUtil.GetKeyString((KeyEventArgs)routedEventArgs);
                (editingElement as C1TextBoxBase).Text = txt;
            }
            return true;
        }

        /// <summary>
        /// This method returns a <see cref="IDataGridFilter"/> instance that controls how the column's values are filtered. 
        /// </summary>
        /// <returns>A <see cref="IDataGridFilter"/></returns>
        public override IDataGridFilter GetFilter()
        {
            var f = new DataGridFilter();
            var filter = new DataGridDateTimeFilter();
            filter.DateFormat = DateFormat;
            filter.TimeFormat = TimeFormat;
            if (_firstDayOfWeekSet)
            {
                filter.FirstDayOfWeek = FirstDayOfWeek;
            }
            // Filter colours are bound to the grid's brushes so they follow later changes to the
            // grid's appearance.
            filter.SetBinding(Control.BackgroundProperty, DataGrid, dg => dg.HeaderBackground);
            filter.SetBinding(Control.ForegroundProperty, DataGrid, dg => dg.HeaderForeground);
            filter.SetBinding(Control.BorderBrushProperty, DataGrid, dg => dg.BorderBrush);
            filter.SetBinding(DataGridDateTimeFilter.MouseOverBrushProperty, DataGrid, dg => dg.MouseOverBrush);
            filter.SetBinding(DataGridDateTimeFilter.PressedBrushProperty, DataGrid, dg => dg.PressedBrush);
            filter.SetBinding(DataGridDateTimeFilter.SelectedBackgroundProperty, DataGrid, dg => dg.SelectedBackground);
            filter.SetBinding(DataGridDateTimeFilter.FocusBrushProperty, DataGrid, dg => dg.SelectedBackground);
            filter.SetBinding(DataGridDateTimeFilter.InputBackgroundProperty, DataGrid, dg => dg.RowBackground);
            filter.SetBinding(DataGridDateTimeFilter.InputForegroundProperty, DataGrid, dg => dg.RowForeground);
            // A time-only filter is used only when the column filters on a member other than its
            // bound path; otherwise filtering the bound value in Time mode falls back to a date
            // and time filter.
            if (Binding != null && ActualFilterMemberPath != Binding.Path.Path && EditMode == DataGridDateTimeColumnEditMode.Time)
            {
                filter.EditMode = C1DateTimePickerEditMode.Time;
            }
            else
            {
                filter.EditMode = EditMode == DataGridDateTimeColumnEditMode.Date ? C1DateTimePickerEditMode.Date : C1DateTimePickerEditMode.DateTime;   
            }
            f.InnerControl = filter;
            return f;
        }

        /////////////////////////////////////////////////////////////////
        #endregion
    }
}
