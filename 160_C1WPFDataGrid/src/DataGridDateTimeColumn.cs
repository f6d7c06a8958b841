using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Reflection;
using C1.WPF.DateTimeEditors;

using System.Windows.Markup;

namespace C1.WPF.DataGrid
{
    /// <summary>
    /// Represents a <see cref="C1.WPF.DataGrid.DataGridColumn"/> that binds to data implementing the <see cref="System.DateTime"/> type.
    /// </summary>
    public class DataGridDateTimeColumn : DataGridBoundColumn
    {
        private string _format;
        private DayOfWeek _firstDayOfWeek;
        private bool _firstDayOfWeekSet;
        private DataGridDateTimeColumnEditMode _editMode;

        /// <summary>
        /// Identifies the <see cref="C1.WPF.DataGrid.DataGridDateTimeColumn.DateFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DateFormatProperty =
            DependencyProperty.Register("DateFormat", typeof(C1DatePickerFormat), typeof(DataGridDateTimeColumn), new PropertyMetadata(C1DatePickerFormat.ShortDate));
        /// <summary>
        /// Identifies the <see cref="C1.WPF.DataGrid.DataGridDateTimeColumn.TimeFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TimeFormatProperty =
            DependencyProperty.Register("TimeFormat", typeof(C1TimeEditorFormat), typeof(DataGridDateTimeColumn), new PropertyMetadata(C1TimeEditorFormat.ShortTime));
        /// <summary>
        /// Identifies the <see cref="C1.WPF.DataGrid.DataGridDateTimeColumn.CustomDateFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CustomDateFormatProperty =
            DependencyProperty.Register("CustomDateFormat", typeof(string), typeof(DataGridDateTimeColumn), new PropertyMetadata(""));
        /// <summary>
        /// Identifies the <see cref="C1.WPF.DataGrid.DataGridDateTimeColumn.CustomTimeFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CustomTimeFormatProperty =
            DependencyProperty.Register("CustomTimeFormat", typeof(string), typeof(DataGridDateTimeColumn), new PropertyMetadata(""));
        /// <summary>
        /// Identifies the <see cref="C1.WPF.DataGrid.DataGridDateTimeColumn.MinDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDateProperty =
            DependencyProperty.Register("MinDate", typeof(DateTime), typeof(DataGridDateTimeColumn), new PropertyMetadata(DateTime.MinValue));
        /// <summary>
        /// Identifies the <see cref="C1.WPF.DataGrid.DataGridDateTimeColumn.MaxDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDateProperty =
            DependencyProperty.Register("MaxDate", typeof(DateTime), typeof(DataGridDateTimeColumn), new PropertyMetadata(DateTime.MaxValue));

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.WPF.DataGrid.DataGridDateTimeColumn"/> class.
        /// </summary>
        public DataGridDateTimeColumn()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.WPF.DataGrid.DataGridDateTimeColumn"/> class with a specified
        /// <see cref="PropertyInfo"/>.
        /// </summary>
        /// <param name="property">Specifies the <see cref="System.Reflection.PropertyInfo"/>.</param>
        public DataGridDateTimeColumn(PropertyInfo property)
            : base(property)
        {
            Initialize();
        }

        void Initialize()
        {
            _editMode = DataGridDateTimeColumnEditMode.DateTime;
        }

        static DataGridDateTimeColumn()
        {
            // Date/time cells of this column type default to right alignment unless
            // HorizontalAlignment is set.
            DataGridColumn.HorizontalAlignmentProperty.OverrideMetadata(typeof(DataGridDateTimeColumn), new PropertyMetadata(HorizontalAlignment.Right));
        }

        /// <summary>
        /// Returns the default value converter.
        /// </summary>
        public override IValueConverter DefaultConverter
        {
            // Each read returns a new converter instance.
            get { return new DataGridDateTimeConverter(); }
        }

        /// <summary>
        /// Gets or sets the editing mode of the DataGridDateTimeColumn.
        /// </summary>
        public DataGridDateTimeColumnEditMode EditMode
        {
            get
            {
                return _editMode;
            }
            set
            {
                _editMode = value;
                // Refresh so cells re-read Format, which depends on the edit mode.
                Refresh();
            }
        }

        /// <summary>
        /// An explicit Format always wins. Otherwise the format comes from EditMode and the custom
        /// formats, and a null or whitespace-only custom format counts as unset. DateFormat and
        /// TimeFormat are not consulted here.
        /// </summary>
        private string GetFormat()
        {
            if (!string.IsNullOrWhiteSpace(_format))
                return _format;
            switch (_editMode)
            {
                // DateTime and Custom share the rule: date and time parts joined by one space, or
                // whichever part is set. Example: CustomDateFormat "yyyy-MM-dd" and
                // CustomTimeFormat "HH:mm" give "yyyy-MM-dd HH:mm".
                case DataGridDateTimeColumnEditMode.DateTime:
                case DataGridDateTimeColumnEditMode.Custom:
                    if (!string.IsNullOrWhiteSpace(CustomDateFormat) || !string.IsNullOrWhiteSpace(CustomTimeFormat))
                    {
                        if (!string.IsNullOrWhiteSpace(CustomDateFormat))
                        {
                            if (!string.IsNullOrWhiteSpace(CustomTimeFormat))
                                return CustomDateFormat + " " + CustomTimeFormat;
                            else
                                return CustomDateFormat;
                        }
                        else
                            return CustomTimeFormat;
                    }
                    // Standard .NET format "g": short date with short time.
                    return "g";
                case DataGridDateTimeColumnEditMode.Date:
                    if (!string.IsNullOrWhiteSpace(CustomDateFormat))
                        return CustomDateFormat;
                    // Standard .NET format "d": short date.
                    return "d";
                case DataGridDateTimeColumnEditMode.Time:
                    if (!string.IsNullOrWhiteSpace(CustomTimeFormat))
                        return CustomTimeFormat;
                    // Standard .NET format "t": short time.
                    return "t";
            }
            // Reached only for an EditMode value with no case above.
            return "g";
        }
        /// <summary>
        /// Gets or sets the C1DatePickerFormat used to display the date.
        /// </summary>
        /// <value>
        /// One of the C1DatePickerFormat values.The default is C1DatePickerFormat.ShortDate
        /// </value>
        /// <seealso cref="C1.WPF.DataGrid.DataGridDateTimeColumn.DateFormatProperty"/>
        /// <seealso cref="C1.WPF.DataGrid.DataGridDateTimeColumn.CustomDateFormat"/>
        public C1DatePickerFormat DateFormat
        {
            get { return (C1DatePickerFormat)GetValue(DateFormatProperty); }
            set { SetValue(DateFormatProperty, value); }
        }
        /// <summary>
        /// Gets or sets the C1TimeEditorFormat used to display the time.
        /// </summary>
        /// <value>
        /// One of the C1TimeEditorFormat values.The default is C1TimeEditorFormat.ShortTime.
        /// </value>
        /// <seealso cref="C1.WPF.DataGrid.DataGridDateTimeColumn.TimeFormatProperty"/>
        /// <seealso cref="C1.WPF.DataGrid.DataGridDateTimeColumn.CustomTimeFormat"/>
        public C1TimeEditorFormat TimeFormat
        {
            get { return (C1TimeEditorFormat)GetValue(TimeFormatProperty); }
            set { SetValue(TimeFormatProperty, value); }
        }
        /// <summary>
        /// Gets or sets the custom date display format.
        /// </summary>
        /// <value>
        /// The custom format string, as described in the topic Custom Date and Time Formats.
        /// By default, no custom date format is specified.
        /// </value>
        /// <seealso cref="C1.WPF.DataGrid.DataGridDateTimeColumn.CustomDateFormatProperty"/>
        /// <seealso cref="C1.WPF.DataGrid.DataGridDateTimeColumn.DateFormat"/>
        public string CustomDateFormat
        {
            get { return (string)GetValue(CustomDateFormatProperty); }
            set { SetValue(CustomDateFormatProperty, value); }
        }
        /// <summary>
        /// Gets or sets the custom time display format.
        /// </summary>
        /// <value>
        /// The custom format string, as described in the topic Custom Date and Time Formats.
        /// By default, no custom time format is specified.
        /// </value>
        /// <seealso cref="C1.WPF.DataGrid.DataGridDateTimeColumn.CustomTimeFormatProperty"/>
        /// <seealso cref="C1.WPF.DataGrid.DataGridDateTimeColumn.TimeFormat"/>
        public string CustomTimeFormat
        {
            get { return (string)GetValue(CustomTimeFormatProperty); }
            set { SetValue(CustomTimeFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum date to use for date range validation 
        /// of the date the user enters in the control.
        /// </summary>
        /// <value>
        /// The minimum date the user can enter.
        /// </value>
        /// <seealso cref="C1.WPF.DataGrid.DataGridDateTimeColumn.MinDateProperty"/>
        public DateTime MinDate
        {
            get { return (DateTime)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }
        /// <summary>
        /// Gets or sets the maximum date to use for date range validation 
        /// of the date the user enters in the control.
        /// </summary>
        /// <value>
        /// The maximum date the user can enter.
        /// </value>
        /// <seealso cref="C1.WPF.DataGrid.DataGridDateTimeColumn.MaxDateProperty"/>
        public DateTime MaxDate
        {
            get { return (DateTime)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }
        /// <summary>
        /// Gets or sets the first day of the week.
        /// </summary>
        /// <value>
        /// One of the DayOfWeek values that specifies the first day of the week.
        /// </value>
        /// <seealso cref="C1.WPF.DateTimeEditors.C1DateTimePicker.FirstDayOfWeekProperty"/>
        public DayOfWeek FirstDayOfWeek
        {
            get { return _firstDayOfWeek; }
            // The flag records an explicit assignment. The field's default (Sunday) cannot be told
            // apart from a value the user chose, so without it pickers and filters would lose
            // their own default.
            set { _firstDayOfWeek = value; _firstDayOfWeekSet = true; ; if (DataGrid != null) DataGrid.Refresh(false, true, true, true, true); }
        }


        /// <summary>
        /// Gets or sets the display format used when the column is not in edit mode.
        /// When no format is set, one is derived from the edit mode and the custom formats.
        /// </summary>
        public override string Format 
        {
            get 
            {
                return GetFormat();
            }
            set
            {
                _format = value;
                // A null or whitespace value turns the derived format back on.
                Refresh();
            }
        }

        /// <summary>
        /// Creates the C1DateTimePicker to use for editing (EditMode other than Custom) or a C1TextBoxBase.
        /// </summary>
        /// <param name="row">The row for which the cell is to be edited.</param>
        /// <returns>The C1DateTimePicker or C1TextBoxBase.</returns>
        public override FrameworkElement GetCellEditingContent(DataGridRow row)
        {
            Control control;

            // Custom mode edits raw text, so the text is parsed or formatted by the binding's
            // converter rather than by a picker.
            if (EditMode == DataGridDateTimeColumnEditMode.Custom)
            {
                control = new C1TextBoxBase();

                if (Binding != null)
                {
                    // Binds a binding from CopyBinding rather than the column's Binding instance
                    // itself, one per editor.
                    Binding clonedBinding = CopyBinding(Binding, null);
                    control.SetBinding(C1TextBoxBase.C1TextProperty, clonedBinding);
                }
            }
            else
            {
                var picker = new C1DateTimePicker();
                // DateTime mode has no case and keeps the picker's own default edit mode.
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
                // Applied only when set explicitly, otherwise the picker keeps its own first day
                // of the week.
                if (_firstDayOfWeekSet)
                    picker.FirstDayOfWeek = FirstDayOfWeek;

                // Padding and corner radius are set locally, so a CellEditingContentStyle setter
                // cannot override them, because local values take precedence over style setters.
                picker.Padding = new Thickness(0);
                picker.CornerRadius = new CornerRadius(0);

                if (Binding != null)
                {
                    Binding clonedBinding = CopyBinding(Binding, null);
                    picker.SetBinding(C1.WPF.DateTimeEditors.C1DateTimePicker.DateTimeProperty, clonedBinding);
                }

                // Registered with handledEventsToo set to true, so this runs even after an inner
                // part of the picker has marked the key handled.
                picker.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(picker_KeyDown), true);

                control = picker;
            }

            // Applies to both the text box and the picker.
            control.VerticalContentAlignment = VerticalAlignment;

            if (CellEditingContentStyle != null)
                control.Style = CellEditingContentStyle;

            return control;
        }

        /// <summary>
        /// Return typed in the picker's inner date or masked text box is marked unhandled again, so
        /// the key keeps routing up to ancestors such as the grid. Other keys and other sources are
        /// left as they are.
        /// </summary>
        private void picker_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (( e.OriginalSource is DatePickerTextBox || e.OriginalSource is C1MaskedTextBox))
                    e.Handled = false;
            }
        }

        /// <summary>
        /// Prepares the cell for editing by retrieving the appropriate info from the <see cref="C1.WPF.DataGrid.C1DataGrid"/>.
        /// </summary>
        /// <param name="editingElement">The <see cref="C1.WPF.DateTimeEditors.C1DateTimePicker"/> that contains the cell content.</param>
        /// <returns>
        /// The <see cref="System.DateTime"/> retrieved from the <see cref="C1.WPF.DateTimeEditors.C1DateTimePicker"/>.
        /// </returns>
        public override object PrepareCellForEdit(FrameworkElement editingElement)
        {
            // The returned value comes back as uneditedValue in CancelCellEdit, so its type must
            // match the casts there: DateTime? for the picker, string for the text box.
            if (editingElement is C1DateTimePicker)
                return (editingElement as C1DateTimePicker).DateTime;
            if (editingElement is C1TextBoxBase)
                return (editingElement as C1TextBoxBase).Text;
            // Any other editing element has no value to restore.
            return null;
        }

        /// <summary>
        /// Cancels editing by resetting <see cref="C1.WPF.DateTimeEditors.C1DateTimePicker.DateTime"/>
        /// to the value that was stored when editing began.
        /// </summary>
        /// <param name="editingElement">
        /// The <see cref="C1.WPF.DateTimeEditors.C1DateTimePicker"/> used for editing.
        /// </param>
        /// <param name="uneditedValue">
        /// The value that is reapplied to the underlying source value.
        /// </param>
        public override void CancelCellEdit(FrameworkElement editingElement, object uneditedValue)
        {
            // Cast as DateTime?, so a null unedited value clears the picker.
            if (editingElement is C1DateTimePicker)
                (editingElement as C1DateTimePicker).DateTime = (DateTime?)uneditedValue;
            if (editingElement is C1TextBoxBase)
                (editingElement as C1TextBoxBase).Text = (string)uneditedValue;
        }

        /// <summary>
        /// Ends editing and writes the edited value back to the binding source.
        /// </summary>
        /// <param name="editingElement">
        /// The <see cref="C1.WPF.DateTimeEditors.C1DateTimePicker"/> or text box used for editing.
        /// </param>
        public override void EndEdit(FrameworkElement editingElement)
        {
            var picker = editingElement as C1DateTimePicker;
            if (picker != null)
            {
                BindingExpression binding;
                // Finalize first so text still being typed in the picker reaches its DateTime
                // before the binding pushes that value to the source.
                picker.FinalizeEditing();
                binding = picker.GetBindingExpression(C1.WPF.DateTimeEditors.C1DateTimePicker.DateTimeProperty);
                // There is no binding when the column's Binding was null, and then nothing is
                // written.
                if (binding != null)
                    binding.UpdateSource();
            }

            var textbox = editingElement as C1TextBoxBase; 
            if (textbox != null)
            {
                BindingExpression binding;
                binding = textbox.GetBindingExpression(C1TextBoxBase.C1TextProperty);
                if (binding != null)
                    binding.UpdateSource();
            }

        }

        /// <summary>
        /// Begins editing a cell; a key that started the edit is written into the text box.
        /// </summary>
        /// <param name="editingElement">
        /// The editing element which will be checked for key events.
        /// </param>
        /// <param name="routedEventArgs">
        /// The event args that started the edit.
        /// </param>
        /// <returns>
        /// <b>True</b> always.
        /// </returns>
        public override bool BeginEdit(FrameworkElement editingElement, RoutedEventArgs routedEventArgs)
        {
            // Only the text box editor takes the starting key: the typed character replaces the
            // whole text. The picker ignores it.
            if (editingElement is C1TextBoxBase && routedEventArgs is KeyEventArgs)
            {
                string text = KeyboardUtil.GetKeyString((KeyEventArgs)routedEventArgs);
                (editingElement as C1TextBoxBase).Text = text;
            }
            // Editing is never refused here.
            return true;
        }

        /// <summary>
        /// Returns a filter for the column.
        /// </summary>
        public override IDataGridFilter GetFilter()
        {
            var container = new DataGridFilter();
            var filter = new DataGridDateTimeFilter();
            filter.DateFormat = DateFormat;
            filter.TimeFormat = TimeFormat;
            if (_firstDayOfWeekSet)
                filter.FirstDayOfWeek = FirstDayOfWeek;

            // Filter colours follow the grid's header and row brushes through bindings, so they
            // track later changes to the grid.
            filter.SetBinding(DataGridDateTimeFilter.BackgroundProperty, DataGrid, dg => dg.HeaderBackground);
            filter.SetBinding(DataGridDateTimeFilter.ForegroundProperty, DataGrid, dg => dg.HeaderForeground);
            filter.SetBinding(DataGridDateTimeFilter.BorderBrushProperty, DataGrid, dg => dg.BorderBrush);

            filter.SetBinding(DataGridDateTimeFilter.MouseOverBrushProperty, DataGrid, dg => dg.MouseOverBrush);
            filter.SetBinding(DataGridDateTimeFilter.PressedBrushProperty, DataGrid, dg => dg.PressedBrush);
            filter.SetBinding(DataGridDateTimeFilter.SelectedBackgroundProperty, DataGrid, dg => dg.SelectedBackground);
            // The focus brush reuses the grid's selected background.
            filter.SetBinding(DataGridDateTimeFilter.FocusBrushProperty, DataGrid, dg => dg.SelectedBackground);
            filter.SetBinding(DataGridDateTimeFilter.InputBackgroundProperty, DataGrid, dg => dg.RowBackground);
            filter.SetBinding(DataGridDateTimeFilter.InputForegroundProperty, DataGrid, dg => dg.RowForeground);

            // A time-only filter is used only in Time mode and only when filtering runs on a
            // member other than the bound path. Otherwise Date mode filters by date, and all other
            // modes, Custom included, filter by date and time.
            if (Binding != null && ActualFilterMemberPath != Binding.Path.Path && EditMode == DataGridDateTimeColumnEditMode.Time)
                filter.EditMode = C1DateTimePickerEditMode.Time;
            else
                filter.EditMode = EditMode == DataGridDateTimeColumnEditMode.Date ? C1DateTimePickerEditMode.Date : C1DateTimePickerEditMode.DateTime;

            container.InnerControl = filter;

            return container;
        }
    }
}
