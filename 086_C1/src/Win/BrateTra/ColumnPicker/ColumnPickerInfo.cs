// Written from its callers (no part holds it): the column picker's settings of the newer grid (296_C1WinBrateTra's
// ColumnPickerListPresenter and ColumnPickerForm read SearchMode; the tool button and menu item settings that 296's
// mouse handler, cell drawing and column context menu read are not written: those callers are not built here).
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
