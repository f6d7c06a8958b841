using C1.WPF.Core;
using C1.WPF.DateTimeEditors;
using System;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents the column that display content as DateTime or time and uses <see cref="C1DatePicker"/> or <see cref="C1TimeEditor"/> as editor.
    /// </summary>
    public class GridDateTimeColumn : GridColumn
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridDateTimeColumn"/> class.
        /// </summary>
        public GridDateTimeColumn() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridDateTimeColumn"/> class.
        /// </summary>
        /// <param name="property"><see cref="PropertyInfo"/> that represents the bound property.</param>
        public GridDateTimeColumn(PropertyInfo property) : base(property)
        {
        }

        /// <summary>
        /// Gets or sets the column's mode.
        /// </summary>
        public GridDateTimeColumnMode Mode { get; set; }

        /// <summary>
        /// Gets the format used to display the column's values.
        /// </summary>
        internal override string ActualFormat
        {
            get
            {
                // An explicit format wins; otherwise short date for DateTime mode, short time for
                // time mode.
                if (!string.IsNullOrWhiteSpace(Format))
                    return Format;
                else
                    return Mode == GridDateTimeColumnMode.DateTime ? "d" : "t";
            }
        }

        /// <summary>
        /// Creates and initializes cell editor instance for the given row.
        /// May be used to initialize the editor.
        /// </summary>
        protected internal override FrameworkElement CreateCellEditor(GridRow row)
        {
            // Cell value normalized to DateTimeOffset; null when the cell is empty or not
            // convertible.
            DateTimeOffset? dateTime = Grid[row, this].Convert<DateTimeOffset>();
            if (Mode == GridDateTimeColumnMode.DateTime)
            {
                // In DateTime mode an empty cell leaves the picker without a selected date.
                var editor = new C1DatePicker
                {
                    BorderThickness = ThicknessEx.Create(0d),
                    CornerRadius = CornerRadiusEx.Create(0d),
                    Padding = this.Grid.CellPadding,
                    SelectedDate = dateTime?.Date,
                    CustomFormat = this.Format ?? ""
                };
                ViewEx.SetBackground(editor, this.Grid.EditorBackground);
                ViewEx.SetForeground(editor, this.Grid.EditorForeground);
                if (this.Grid.PopupStyle != null)
                    editor.PopupStyle = this.Grid.PopupStyle;
                return editor;
            }
            else
            {
                var editor = new C1TimeEditor
                {
                    BorderThickness = ThicknessEx.Create(0d),
                    CornerRadius = CornerRadiusEx.Create(0d),
                    Padding = this.Grid.CellPadding,
                };
                ViewEx.SetBackground(editor, this.Grid.EditorBackground);
                ViewEx.SetForeground(editor, this.Grid.EditorForeground);
                // Only the time part is edited; a null cell leaves the editor empty.
                editor.Value = dateTime?.TimeOfDay;
                return editor;
            }
        }
        /// <summary>
        /// Returns the <see cref="GridDateTimeColumn"/>'s value associated with the given row.
        /// </summary>
        protected internal override object GetEditorValue(GridRow row, FrameworkElement editor)
        {
            DateTimeOffset? dateTime = Grid[row, this].Convert<DateTimeOffset>();
            if (Mode == GridDateTimeColumnMode.DateTime)
            {
                // The picker returns a date only, so the original time of day is re-added below.
                var datePicker = ((C1DatePicker)editor).SelectedDate;
                // With no previous value the bare picked date is stored, at midnight.
                if (dateTime == null)
                    return datePicker;
                var result = datePicker;
                if (result != dateTime)
                {
                    // Keeps the old time when the date changes: 5 Mar 14:30:15 picked as 8 Mar
                    // becomes 8 Mar 14:30:15; milliseconds are dropped.
                    return datePicker == null ? (DateTime?)null : datePicker.Value.AddHours(dateTime.Value.Hour).AddMinutes(dateTime.Value.Minute).AddSeconds(dateTime.Value.Second);
                }
                return dateTime;
            }
            else
            {
                ((C1TimeEditor)editor).FinalizeEditing();
                var timePicker = ((C1TimeEditor)editor).Value;
                // A cleared editor keeps the existing value instead of blanking the cell.
                if (timePicker == null)
                    return dateTime;
                if (dateTime == null)
                {
                    // An empty cell gets today's date joined to the entered time.
                    return DateTime.Today.Add(timePicker.Value);
                }
                // The original date is kept and its time part replaced by the edited time.
                dateTime = dateTime.Value.Date;
                return dateTime.Value.Add(timePicker.Value);
            }
        }
    }
}
