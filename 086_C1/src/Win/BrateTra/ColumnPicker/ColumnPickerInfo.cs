// Written from its callers (no part holds it): the column picker's settings of the newer grid (296_C1WinBrateTra's
// BrateTraBase, ColumnPickerListPresenter, ColumnPickerForm and mouse handler read them).
using System.ComponentModel;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Specifies whether the column picker shows its search box.
    /// </summary>
    public enum ColumnPickerSearchMode
    {
        /// <summary>No search box.</summary>
        None,
        /// <summary>A search box that marks the columns whose caption contains the text.</summary>
        Default
    }

    /// <summary>
    /// Describes how the grid offers its column picker.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ColumnPickerInfo
    {
        /// <summary>
        /// Gets or sets whether the column picker shows its search box.
        /// </summary>
        [DefaultValue(ColumnPickerSearchMode.Default)]
        public ColumnPickerSearchMode SearchMode { get; set; } = ColumnPickerSearchMode.Default;

        /// <summary>
        /// Gets or sets whether the top left cell shows a button that opens the column picker.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowToolButton { get; set; }

        /// <summary>
        /// Gets or sets whether the column context menu offers an item that opens the column picker.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowColumnMenuItem { get; set; }

        /// <summary>
        /// Returns the type name, shown in the property grid.
        /// </summary>
        public override string ToString() => string.Empty;
    }

    /// <summary>
    /// Provides data for the ColumnPickerShowing event: the picker's items, whose Visible a handler may clear
    /// to leave a column out of the picker, and Cancel, which keeps the picker from opening.
    /// </summary>
    public class ColumnPickerShowingArgs : CancelEventArgs
    {
        /// <summary>Initializes the event data with the picker's items.</summary>
        public ColumnPickerShowingArgs(System.Collections.Generic.IList<ColumnPicker.ColumnPickerItemBase> columnItems)
        {
            ColumnItems = columnItems;
        }

        /// <summary>Gets the picker's items.</summary>
        public System.Collections.Generic.IList<ColumnPicker.ColumnPickerItemBase> ColumnItems { get; }
    }

    /// <summary>
    /// Provides data for the ColumnPickerShown event: the picker's items.
    /// </summary>
    public class ColumnPickerShownArgs : System.EventArgs
    {
        /// <summary>Initializes the event data with the picker's items.</summary>
        public ColumnPickerShownArgs(System.Collections.Generic.IList<ColumnPicker.ColumnPickerItemBase> columnItems)
        {
            ColumnItems = columnItems;
        }

        /// <summary>Gets the picker's items.</summary>
        public System.Collections.Generic.IList<ColumnPicker.ColumnPickerItemBase> ColumnItems { get; }
    }
}
