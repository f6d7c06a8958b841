// Written from its callers (no part holds it): the view the grid shows in its column picker drop-down
// (BrateTraBase.CreateAndShowColumnPicker, ColumnPickerForm) and the list view's presenter interface
// (ColumnPickerListPresenter calls it; 296's ColumnPickerListView implements it).
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.BrateTra.ColumnPicker
{
    /// <summary>
    /// A control that the grid shows as its column picker.
    /// </summary>
    public interface IColumnPickerView
    {
        /// <summary>Gets the picker's items, one a column.</summary>
        IList<ColumnPickerItemBase> ColumnItems { get; }
        /// <summary>Gets the size the drop-down takes for the view (empty: the form's own size).</summary>
        Size ViewDefaultSize { get; }
        /// <summary>Builds the view's items from the grid's columns and applies the theme.</summary>
        void Initialize(object theme = null);
        /// <summary>Shows or hides the items after the items' Visible changed.</summary>
        void UpdateItemsVisible();
        /// <summary>Releases what Initialize built, so the view can be shown again.</summary>
        void ReleaseResources();
        /// <summary>Applies a theme to the view.</summary>
        void ApplyTheme(object theme);
        /// <summary>Goes back to the system colors.</summary>
        void ResetStyles();
    }

    /// <summary>
    /// The list view that the presenter fills: a search box, a grid of check boxes, one a column.
    /// </summary>
    internal interface IColumnPickerListView : IColumnPickerView
    {
        void CreateSearchPanel();
        void CreateGrid(int columnsCount);
        void AddItem(Column column);
        void SetItemSelected(Column column, bool value);
        void ScrollToElement(Column column);
    }
}
