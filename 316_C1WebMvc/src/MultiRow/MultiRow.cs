using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;
using C1.Web.Mvc.Extenders;

namespace C1.Web.Mvc.MultiRow
{
    /// <summary>
    /// Extends <see cref="FlexGrid"/> to implement a grid with cell and header grouping support.
    /// </summary>
    /// <typeparam name="T">The generic list parameter.</typeparam>
    /// <remarks>
    /// <para>Use the <see cref="MultiRow{T}"/> to define more complex layouts for 
    /// grid columns (<see cref="CellGroup"/>) and to present a hierarchy of 
    /// grid column headers (<see cref="HeaderCellGroup"/>) with flexible grouping.
    /// </para>
    /// <para>If you define multilevel column headers, you can use all the features
    /// of the base <see cref="FlexGrid"/>, for example, sorting, grouping, and masked editing.
    /// </para>
    /// </remarks>
    public class MultiRow<T> : FlexGridBase<T>, ISupportUpdater
    {
        #region ctor

        /// <summary>
        /// Initializes a new instance of a <see cref="MultiRow{T}"/> class.
        /// </summary>
        public MultiRow()
        {
            // Every default comes from Initialize, so a MultiRow built by a markup parser or by
            // the designer starts in the same state as one built in code.
            Initialize();
        }

        private void Initialize()
        {
            // Columns come only from LayoutDefinition, so auto-generation is off by default;
            // InitControl turns it back on for a freshly dropped design-time control.
            AutoGenerateColumns = false;
            // Dragging, merging, collapsible headers and group-header rendering are switched off
            // here, and the overrides below hide these members from the editor and from
            // serialization, so they stay at these values unless set in code.
            AllowDragging = AllowDragging.None;
            AllowMerging = AllowMerging.None;
            // These values match the DefaultValue attributes on the properties; change both
            // together, or a serializer that skips default values will write or drop the wrong
            // ones.
            CenterHeadersVertically = true;
            CollapsedHeaders = false;
            ShowHeaderCollapseButton = false;
            MultiRowGroupHeaders = false;
        }
        #endregion ctor

        #region ** hidden

        /// <summary>
        /// Gets or sets a value that indicates whether grid should generate columns
        /// automatically based on the List or DataSource provided.
        /// </summary>
        /// <para>
        /// Set this property to false if you define columns manually using the
        /// <see cref="Column" /> or <see cref="LayoutDefinition"/> properties.
        /// </para>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        [C1Ignore]
        [Json(2)]
        public override bool AutoGenerateColumns
        {
            // Auto-property override; it keeps its own storage and never calls the base
            // implementation, so any logic in the base setter does not run for MultiRow.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control allows column/row dragging.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(AllowDragging.None)]
        [C1Ignore]
        public override AllowDragging AllowDragging
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that determines whether the control allows cells merging.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(AllowMerging.None)]
        [C1Ignore]
        public override AllowMerging AllowMerging
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets name of the property used to generate child items (for hierarchical grids).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Ignore]
        public override string ChildItemsPath { get; set; }

        /// <summary>
        /// Gets or sets the client-side event handler that is called 
        /// when a column has been dragged to a new location..
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Ignore]
        public override string OnClientDraggedColumn { get; set; }

        /// <summary>
        /// Gets or sets the client-side event handler that is called 
        /// when a row has been dragged to a new location.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Ignore]
        public override string OnClientDraggedRow { get; set; }

        /// <summary>
        /// Gets or sets the client-side event handler that is called 
        /// when a column is being dragged (before the drop).
        /// </summary>
        /// <remarks>
        /// Cancel the drag operation by setting the FlexGridDragEventArgs to true, 
        /// i.e function (s, e) e.cancel = true;
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Ignore]
        public override string OnClientDraggingColumn { get; set; }

        /// <summary>
        /// Gets or sets the client-side event handler that is called 
        /// when a row is being dragged (before the drop).
        /// </summary>
        /// <remarks>
        /// Cancel the drag operation by setting the FlexGridDragEventArgs to true, 
        /// i.e function (s, e) e.cancel = true;
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Ignore]
        public override string OnClientDraggingRow { get; set; }

        /// <summary>
        /// Gets or sets a string containing column names.
        /// You can use this string to specify the order and the widths of 
        /// columns, and to save and restore the column layout.
        /// </summary>
        /// <remarks>
        ///   The format and syntax of this property are unspecified and may change in the future.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Ignore]
        public override string ColumnLayout { get; set; }
        #endregion

        #region public

        /// <summary>
        /// Gets a collection of <see cref="CellGroup"/> objects that allow you to define the 
        /// structure of a grid using declarative markup.
        /// </summary>
        /// <example>The following example demonstrates the declarative syntax to define 
        /// two column groups containing cells. Note that each <see cref="Cell"/> definition
        /// corresponds to a grid column.
        /// <code>
        /// @(Html.C1().MultiRow&lt;Customer&gt;()
        ///    .Id("MultiRow")
        ///    .ShowGroups()
        ///    .AutoGenerateColumns(false)
        ///    .ItemsSource(Model)
        ///    .LayoutDefinition(ld =>
        ///    {
        ///        ld.Cells(c =&gt;
        ///        {
        ///            c.Cell(cell =&gt; cell.Binding("ProductCategory").IsReadOnly(true), colspan:2).Header("Group 1");
        ///            c.Cell(cell =&gt; cell.Binding("Country").IsReadOnly(true)).Header("Country");
        ///        });
        ///        ld.Cells(c =&gt;
        ///        {
        ///            c.Cell(cell =&gt; cell.Binding("ProductName").IsReadOnly(true)).Header("Group 2");
        ///            c.Cell(cell =&gt; cell.Binding("TotalPrice").IsReadOnly(true), Rowspan:2).Header("Total Price");
        ///        });
        ///    })
        /// )
        /// </code>
        /// </example>
        [C1TagHelperIsAttribute(false)]
        public IList<CellGroup> LayoutDefinition
        {
            // Lazily created on first read and never null, so callers can add groups at once. The
            // designer code below fills and clears this same list in place.
            get { return _GetLayoutDefinition(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to render a new row template at top or at bottom in the grid.
        /// </summary>
        public override bool NewRowAtTop
        {
            // Overridden with its own storage and no DefaultValue attribute, so any default the
            // base class declares does not apply here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to center multi row headers content vertically.
        /// </summary>
        [DefaultValue(true)]
        public bool CenterHeadersVertically { get; set; }

        /// <summary>
        /// Gets the or set value which indicates colapsed cols or not.
        /// </summary>
        [DefaultValue(false)]
        public bool? CollapsedHeaders { get; set; }

        /// <summary>
        /// Gets the or set value which indicates whether to show the collapse/expand button.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowHeaderCollapseButton { get; set; }

        /// <summary>
        /// Onclient CollapsedHeaderChanging event handler.
        /// </summary>
        [C1Ignore]
        public string OnClientCollapsedHeadersChanging { get; set; }

        /// <summary>
        /// Onclient CollapsedHeaderChanged event handler.
        /// </summary>
        [C1Ignore]
        public string OnClientCollapsedHeadersChanged { get; set; }

        /// <summary>
        /// Gets the or set value which indicates whether render group header or multi row headers.
        /// </summary>
        [C1Ignore]
        [DefaultValue(false)]
        public bool MultiRowGroupHeaders { get; set; }

        /// <summary>
        /// Returns set of HeaderGroupCells that define the structure of the header layout declaratively.
        /// </summary>
        [C1TagHelperIsAttribute(false)]
        public IList<HeaderCellGroup> HeaderLayoutDefinition
        {
            // Same lazy, never-null pattern as LayoutDefinition; this list is independent of the
            // cell layout and nothing in this class fills or clears it.
            get { return _GetHeaderLayoutDefinition(); }
        }
        #endregion public

        #region ** hidden
        /// <summary>
        /// Gets or sets a value that indicates whether to enable column pinning.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Ignore]
        public override bool AllowPinning { get; set; }
        #endregion ** hidden

        private IList<CellGroup> _GetLayoutDefinition()
        {
            // Created on first access, so an unused layout costs no allocation and an existing
            // list is never replaced.
            return _layoutDefinition ?? (_layoutDefinition = new List<CellGroup>());
        }

        private IList<HeaderCellGroup> _GetHeaderLayoutDefinition()
        {
            return _headerLayoutDefinition ?? (_headerLayoutDefinition = new List<HeaderCellGroup>());
        }
        private IList<CellGroup> _layoutDefinition;
        private IList<HeaderCellGroup> _headerLayoutDefinition;

        #region Hidden FlexGridBase properties

        /// <summary>
        /// Gets the collection of <see cref="Column"/> objects that describe grid columns.
        /// </summary>
        /// <remarks>
        ///   MultiRow control will ignored it, set columns by LayoutDefinition property.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Ignore]
        public override IList<Column> Columns
        {
            // Still returns the base collection, so columns added through it are kept but hidden
            // from the editor and ignored by the serializer; the layout is meant to come from
            // LayoutDefinition.
            get { return base.Columns; }
        }

        /// <summary>
        /// Gets or sets the client-side event handler that is called 
        /// when a column is being dragged over its drop target.
        /// </summary>
        /// <remarks>
        /// <para>Drag operation occurs only when the mouse is moved.</para>
        /// <para>Cancel the drag operation by setting the FlexGridDragEventArgs to true, i.e. function (s, e) e.cancel = true.</para>
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string OnClientDraggingColumnOver { get; set; }

        /// <summary>
        /// Gets or sets the client-side event handler that is called 
        /// when a row is being dragged over its drop target.
        /// </summary>
        /// <remarks>
        /// <para>Drag operation occurs only when the mouse is moved.</para>
        /// <para>Cancel the drag operation by setting the FlexGridDragEventArgs to true, i.e. function (s, e) e.cancel = true.</para>
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string OnClientDraggingRowOver { get; set; }

        /// <summary>
        /// Excluded from serialization and from the property grid; it only carries a parsed
        /// settings object for the designer.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting
        {
            get;set;
        }

        #endregion Hidden FlexGridBase properties

        #region Design time
        // In design time, all of the following methods and properties are used to interact with the VS designer.

        /// <summary>
        /// Called when the MultiRow control is dragged and dropped onto the surface in VS.
        /// </summary>
        public override void InitControl()
        {
            // Base initialization runs first so the settings below override whatever it sets for a
            // new control.
            base.InitControl();
            // Starts empty rather than null; FillDesignColumns creates a new list anyway when it
            // rebuilds from model properties.
            DesignCellGroups = new List<CellGroup>();
            // A newly dropped control has no layout yet, so columns are generated until the user
            // chooses model properties.
            AutoGenerateColumns = true;
            DesignAutoGenerateColumns = true;
        }

        /// <summary>
        /// Gets the MultiRow's collection of columns.
        /// </summary>
        public override List<ColumnBase> DesignColumns
        {
            get
            {
                // Before InitControl or FillDesignColumns has run, an empty list is returned
                // instead of null.
                if (this.DesignCellGroups == null)
                {
                    return new List<ColumnBase>();
                }
                // Flattens every group's cells in group order, so two groups holding 2 and 3 cells
                // give 5 design columns.
                return DesignCellGroups.SelectMany(g => g.Cells).OfType<ColumnBase>().ToList();
            }
        }

        /// <summary>
        /// Gets the MultiRow's collection of column groups.
        /// </summary>
        [C1Ignore, IgnoreTemplateParameter]
        public List<CellGroup> DesignCellGroups { get; private set; }

        /// <summary>
        /// Gets the FlexGridControl type.
        /// </summary>
        public override GridControlType ControlType
        {
            get
            {
                return GridControlType.MultiRow;
            }
        }

        internal override bool IsDesignColumnsEmpty
        {
            get
            {
                // Null and an empty list both count as empty, so callers need not tell the two
                // apart.
                return this.DesignCellGroups == null || !DesignCellGroups.Any();
            }
        }

        internal override void ClearDesignColumns()
        {
            // The list is cleared in place rather than replaced, so code holding a reference to it
            // sees the change.
            if (this.DesignCellGroups != null)
                this.DesignCellGroups.Clear();
        }

        internal override void FillDesignColumns(bool forUpdate = false)
        {
            if (forUpdate)
            {
                // Update mode rebuilds the design state from the parsed LayoutDefinition. Existing
                // groups and descriptions are cleared first so a repeated call does not add
                // duplicates.
                ClearDesignColumns();
                if (this.DesignCellGroups == null)
                    this.DesignCellGroups = new List<CellGroup>();
                DesignGroupDescriptions.Clear();
                DesignSortDescriptions.Clear();
                DesignAutoGenerateColumns = false;
                foreach (var g in LayoutDefinition)
                {
                    // Every existing group header is overwritten with "All", whatever the markup
                    // set, to match the single group created in the non-update path.
                    g.Header = "All";
                    DesignCellGroups.Add(g);
                    foreach (var cell in g.Cells)
                    {
                        // Each cell adds one group description and one ascending sort description
                        // on its Binding. Two groups of 3 cells give 6 of each, and duplicate
                        // bindings give duplicate entries.
                        DesignGroupDescriptions.Add(new DesignPropertyGroupDescription()
                        {
                            PropertyName = cell.Binding
                        });
                        DesignSortDescriptions.Add(new DesignSortDescription()
                        {
                            Property = cell.Binding,
                            Ascending = true
                        });
                    }
                }
                // The groups now live only in DesignCellGroups; BeforeSerialize copies them back,
                // so this clear keeps them from being written twice.
                LayoutDefinition.Clear();
                return;
            }

            // Always starts from a new list, so the previous design layout is dropped even when no
            // properties are selected.
            this.DesignCellGroups = new List<CellGroup>();

            // With no selected properties the result is an empty layout, not an empty group.
            if (this.SelectedModelProperties == null)
            {
                return;
            }

            var group = new CellGroup();
            group.Header = "All";
            DesignCellGroups.Add(group);
            foreach (var p in this.SelectedModelProperties)
            {
                var cell = new Cell { Binding = p.Name };
                group.Cells.Add(cell);
            }
            // The single group spans one column per cell, so 4 selected properties give Colspan 4.
            // It is set after the loop so it matches the final count.
            group.Colspan = group.Cells.Count;
        }

        /// <summary>
        /// Prepares the object to be serialized in the surface at design time.
        /// </summary>
        public override void BeforeSerialize()
        {
            // Base preparation runs before the layout is rebuilt from the design groups.
            base.BeforeSerialize();

            // Appends to LayoutDefinition without clearing it; serializing twice without an update
            // pass in between leaves every group in the list twice.
            foreach(var g in DesignCellGroups)
            {
                LayoutDefinition.Add(g);
            }
        }

        internal override bool ShouldApplyColumns
        {
            get
            {
                // MultiRow never applies design columns the way the base grid does, because its
                // columns are held in cell groups.
                return false;
            }
        }
        #endregion

    }
}
