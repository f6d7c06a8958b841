/*
 * A drop-down form and a controller back the column picker. ShowView adds an IColumnPickerView as
 * a child control, initializes it with the caller's parameter, and caches a content size that the
 * base form reads through GetContentSize. Disposing the form removes the view and releases its
 * resources. On the controller side, Reload rebuilds two parallel lists: every grid column except
 * index 0, and one picker item per column. ApplySearch then walks those lists, comparing captions
 * with the trimmed search text. Reload must run before ApplySearch or HiddenColumns, because both
 * read the lists it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using C1.Win.BrateTra;
using C1.Win.BrateTra.ColumnPicker;
using System.Windows.Forms;
using C1.Win.C1Themes;
using C1.Framework;
using System.Linq;

class ColumnPickerDropDown : DropDownFormBase
{
    IColumnPickerView view;
    ColumnPickerHost host;
    Size contentSize;
    /// <summary>
    /// Layout is suspended while the 96-DPI scaling baseline and the 446x214 client size are set,
    /// and DPI scaling mode is applied after layout resumes.
    /// </summary>
    internal ColumnPickerDropDown(ColumnPickerHost host) : base(host)
    {
        base.SuspendLayout();
        base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
        base.ClientSize = new System.Drawing.Size(446, 214);
        base.ResumeLayout(false);
        base.AutoScaleMode = AutoScaleMode.Dpi;
        base.NoPostOnEnter = true;
        this.host = host;
    }
    internal void ShowView(IColumnPickerView view, ColumnPickerSearchMode searchMode, object parameter)
    {
        this.view = view;
        Controls.Add((Control)this.view);
        this.view.Initialize(parameter);
        // An empty ViewDefaultSize falls back to the form's current Size.
        this.contentSize = this.view.ViewDefaultSize != Size.Empty ? this.view.ViewDefaultSize : Size;
        Focusable = true;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            Controls.Remove((Control)view);
            view.ReleaseResources();
        }
        base.Dispose(disposing);
    }

    protected override Size GetContentSize()
    {
        return contentSize;
    }

    protected override Rectangle GetOwnerBounds()
    {
        return host.c();
    }

    public override void ApplyStyle(C1.Win.C1Themes.BaseStyle style, int level)
    {
    }
}
class ColumnPickerController
{
    ColumnPickerBehavior behavior;
    C1.Win.BrateTra.BrateTraBase grid;
    List<Column> allColumns;
    List<ColumnPickerItemBase> items;

    internal List<Column> AllColumns
    {
        get => allColumns;
        private set => allColumns = value;
    }

    internal List<ColumnPickerItemBase> Items
    {
        get => items;
        private set => items = value;
    }
    /// <summary>
    /// Each hidden item is cast to ColumnPickerItem, so Items must hold only that type, as Reload
    /// ensures.
    /// </summary>
    internal IEnumerable<Column> HiddenColumns => Items.Where(x => !x.Visible).Select(x => ((ColumnPickerItem)x).Column);

    internal ColumnPickerController(ColumnPickerBehavior behavior, BrateTraBase grid)
    {
        this.behavior = behavior;
        this.grid = grid;
    }

    internal void Reload()
    {
        if (grid.ColumnPickerInfo.SearchMode != ColumnPickerSearchMode.None)
            behavior.ai();
        AllColumns = new List<Column>();
        Items = new List<ColumnPickerItemBase>();
        // Passes one less than the column count, mirroring the skip of index 0 below.
        behavior.aj(grid.Cols.Count - 1);
        foreach (Column column in grid.Cols)
        {
            // Skipping index 0 keeps AllColumns and Items the same length and in the same order.
            if (column.Index != 0)
            {
                AllColumns.Add(column);
                Items.Add(new ColumnPickerItem(column));
                behavior.ak(column);
            }
        }
    }

    internal void ToggleColumn(Column column)
    {
        // Only the grid column's own flag flips; the matching item's Visible in Items is left
        // unchanged.
        column.Visible = !column.Visible;
    }

    internal void ApplySearch(string searchText)
    {
        // found limits the ag call to the first matching column in AllColumns order.
        bool found = false;
        foreach (var column in AllColumns)
        {
            // Columns with a hidden item get no al call and keep their earlier state;
            // HiddenColumns is re-queried on each pass.
            if (!HiddenColumns.Contains(column))
            {
                // Blank or whitespace-only text passes false for every visible column. Otherwise
                // the match ignores case: "  na " trims to "na" and matches the caption "Name".
                if (searchText.Trim().Length == 0)
                    behavior.al(column, false);
                else if (column.Caption.IndexOf(searchText.Trim(), StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    behavior.al(column, true);
                    if (!found)
                    {
                        behavior.ag(column);
                        found = true;
                    }
                }
                else
                    behavior.al(column, false);
            }
        }
    }
}
