/*
 * Describes a tablix data region (corner cells, a body grid of rows and columns of cells, and row
 * and column hierarchies of members) and takes it through structure building, data building,
 * visibility updates and rendering. InternalBuildStructure registers report items under
 * StructureNode instances, one new node per grouped member. InternalBuildData numbers the members
 * and builds data for corner, header and body items once per group instance.
 * InternalUpdateDataRegionDataVisibility marks hidden instance nodes. InternalRenderDataRegion
 * hands off to the nested TablixRenderer, which fills a RenderTable: corner at the top left,
 * column headers across the top, then one table row per visible leaf row instance. The Ordinal
 * values that CalculateOrdinals assigns to members are what every later step uses to pick body
 * rows and body columns.
 */
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Class defines "Tablix" entity.
    /// </summary>
    public class Tablix : DataRegion
    {
        private const TablixLayoutDirection c_DefLayoutDirection = TablixLayoutDirection.LTR;
        /// <summary>
        /// Each of these values feeds the DefaultValue attribute on the matching field below. The
        /// constructor never sets those fields, so they start at 0 or false by C#
        /// zero-initialization, which equals these defaults.
        /// </summary>
        private const int c_DefGroupsBeforeRowHeaders = 0;
        private const bool c_DefRepeatColumnHeaders = false;
        private const bool c_DefRepeatRowHeaders = false;
        private const bool c_DefFixedColumnHeaders = false;
        private const bool c_DefFixedRowHeaders = false;
        private const bool c_DefOmitBorderOnPageBreak = false;
        private const bool c_DefKeepTogether = false;

        /// <summary>
        /// The four part objects are created in the constructor and no code in this class reassigns
        /// them, so the Corner, Body, ColumnHierarchy and RowHierarchy getters return the same
        /// instances for the life of the tablix.
        /// </summary>
        [XmlElement("TablixCorner")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private TablixCorner _corner;

        [XmlElement("TablixBody")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private TablixBody _body;

        [XmlElement("TablixColumnHierarchy")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private TablixHierarchy _columnHierarchy;

        [XmlElement("TablixRowHierarchy")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private TablixHierarchy _rowHierarchy;

        [XmlElement("LayoutDirection")]
        private TablixLayoutDirection _layoutDirection;

        [XmlElement("GroupsBeforeRowHeaders")]
        [DefaultValue(c_DefGroupsBeforeRowHeaders)]
        private int _groupsBeforeRowHeaders;

        [XmlElement("RepeatColumnHeaders")]
        [DefaultValue(c_DefRepeatColumnHeaders)]
        private bool _repeatColumnHeaders;

        [XmlElement("RepeatRowHeaders")]
        [DefaultValue(c_DefRepeatRowHeaders)]
        private bool _repeatRowHeaders;

        [XmlElement("FixedColumnHeaders")]
        [DefaultValue(c_DefFixedColumnHeaders)]
        private bool _fixedColumnHeaders;

        [XmlElement("FixedRowHeaders")]
        [DefaultValue(c_DefFixedRowHeaders)]
        private bool _fixedRowHeaders;

        [XmlElement("OmitBorderOnPageBreak")]
        [DefaultValue(c_DefOmitBorderOnPageBreak)]
        private bool _omitBorderOnPageBreak;

        [XmlElement("KeepTogether")]
        [DefaultValue(c_DefKeepTogether)]
        private bool _keepTogether;

        /// <summary>
        /// Counted during InternalBuildData for the top level of the row hierarchy only: one per
        /// static member and one per instance of a grouped member. Nested members add nothing. For
        /// example, a static header row plus a group yielding 5 instances gives 6. Read by
        /// GetProgressIterationCount and zeroed by ClearTemporaryInfo.
        /// </summary>
        private int _progressIterationCount;

        // Ctors
        public Tablix()
        {
            // Each part is given this tablix as its owner. GetChildSize and the header code rely
            // on walking back from a member to its hierarchy.
            _corner = new TablixCorner(this);
            _body = new TablixBody(this);
            _columnHierarchy = new TablixHierarchy(this);
            _rowHierarchy = new TablixHierarchy(this);
        }

        // Serialization ...
        #region ** obfuscation
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        #endregion
        private bool ShouldSerializeTablixCorner()
        {
            // Nothing in this class calls this private method; it is reached by its name, which
            // pairs it with the TablixCorner element. It lets serialization skip the element when
            // the corner reports nothing to write.
            return _corner.ShouldSerialize();
        }

        #region ** obfuscation
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        #endregion
        private bool ShouldSerializeTablixBody()
        {
            // Same rule for the TablixBody element, decided by the body itself.
            return _body.ShouldSerialize();
        }

        #region ** obfuscation
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        #endregion
        private bool ShouldSerializeTablixColumnHierarchy()
        {
            // Same rule for the TablixColumnHierarchy element.
            return _columnHierarchy.ShouldSerialize();
        }

        #region ** obfuscation
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        #endregion
        private bool ShouldSerializeTablixRowHierarchy()
        {
            // Same rule for the TablixRowHierarchy element.
            return _rowHierarchy.ShouldSerialize();
        }
        // ... Serialization

        // Script Host Owners
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void ScriptHostOwnerGetChildren(List<IScriptHostOwner> children)
        {
            // Collects the script host owners in this order: the base ones, then the row-hierarchy
            // members, then the column-hierarchy members, then every body cell item. Corner cell
            // items are not collected here, unlike in EnumerateChildren.
            base.ScriptHostOwnerGetChildren(children);

            _rowHierarchy.Members.GetScriptHostOwners(children);
            _columnHierarchy.Members.GetScriptHostOwners(children);
            foreach (TablixRow tablixRow in _body.Rows)
            {
                foreach (TablixCell cell in tablixRow.Cells)
                {
                    if (cell.CellContents.ReportItem != null)
                    {
                        // The explicit cast assumes each body cell item implements
                        // IScriptHostOwner; an item that didn't would raise InvalidCastException.
                        children.Add((IScriptHostOwner)cell.CellContents.ReportItem);
                    }
                }
            }
        }

        // Data Region Support ...
        private bool HasDynamicMembers(TablixMembers tablixMembers)
        {
            // Searches depth-first and returns true at the first member anywhere in the subtree
            // whose group is defined. An empty collection gives false, so a hierarchy made only of
            // static members counts as fixed.
            foreach (TablixMember tablixMember in tablixMembers)
            {
                if (tablixMember.Group.Defined)
                    return true;
                if (HasDynamicMembers(tablixMember.Members))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Classifies the layout by which hierarchies contain a group. Row groups only give
        /// Vertical, and the body repeats down the rows. Column groups only give Horizontal. Both
        /// give Matrix, and neither gives Fixed. The data pass, the structure pass and the renderer
        /// all branch on this value, and each recomputes it instead of storing it.
        /// </summary>
        private TablixType GetTablixType()
        {
            bool rows = HasDynamicMembers(_rowHierarchy.Members);
            bool cols = HasDynamicMembers(_columnHierarchy.Members);

            if (rows && cols)
                return TablixType.Matrix;
            if (rows)
                return TablixType.Vertical;
            if (cols)
                return TablixType.Horizontal;
            return TablixType.Fixed;
        }

        internal override void ClearTemporaryInfo()
        {
            base.ClearTemporaryInfo();
            // Zeroes the counter so that a later data pass counts from scratch and does not add to
            // the previous run.
            _progressIterationCount = 0;
        }

        // internal
        #region internal
        internal SizeD GetChildSize(ReportItem ri)
        {
            // Returns the room, in report units, that a report item placed in this tablix gets
            // from its cell. The item's owner must be a CellContents, or the method throws.
            CellContents cellContents = ri.Owner as CellContents;
            if (cellContents == null)
                throw new ShouldNeverBeHereException();

            TablixCell tablixCell = cellContents.Owner as TablixCell;
            if (tablixCell != null)
            {
                SizeD childSize = SizeD.Empty;
                // Body cell: heights are summed over the spanned rows starting at the cell's own
                // row. A span of 0 or 1 counts as one row through Math.Max. For example, RowSpan 2
                // over rows of 0.25in and 0.5in gives ToRU of each, added together.
                int row = Body.Rows.IndexOf(tablixCell.Row);
                for (int i = 0; i < Math.Max(cellContents.RowSpan, 1); i++)
                {
                    childSize.Height += ToRU(Body.Rows[row].Height);
                    row++;
                }
                // The column is taken as the cell's position in its row's Cells list. The width
                // loop then sums that many body column widths, in the same way as the height loop.
                int col = tablixCell.Row.Cells.IndexOf(tablixCell);
                for (int i = 0; i < Math.Max(cellContents.ColSpan, 1); i++)
                {
                    childSize.Width += ToRU(Body.Columns[col].Width);
                    col++;
                }
                return childSize;
            }

            TablixHeader tablixHeader = cellContents.Owner as TablixHeader;
            if (tablixHeader != null)
            {
                // Header cells: a column header is as wide as the body column at its member's
                // Ordinal and as tall as the header Size. A row header swaps the two, taking its
                // width from Size and its height from the body row at Ordinal.
                if (tablixHeader.Owner.Hierarchy == ColumnHierarchy)
                {
                    return new SizeD(ToRU(Body.Columns[tablixHeader.Owner.Ordinal].Width), ToRU(tablixHeader.Size));
                }
                return new SizeD(ToRU(tablixHeader.Size), ToRU(Body.Rows[tablixHeader.Owner.Ordinal].Height));
            }

            // Corner cells get no size from the tablix.
            if (cellContents.Owner is TablixCornerCell)
            {
                return SizeD.Empty;
            }

            // A CellContents owned by anything other than a body cell, a header or a corner cell
            // is outside what a tablix holds.
            throw new ShouldNeverBeHereException();
        }
        #endregion

        // ** ReportElement overrides
        internal override void EnumerateChildren(EnumerateReportItemDelegate method, object callbackData)
        {
            // Visits the base children, then corner items, then body items, then whatever each
            // hierarchy enumerates (rows before columns). Empty cells are skipped.
            // RemoveChildrenFromReport and AddChildrenToReport below walk the same sequence.
            base.EnumerateChildren(method, callbackData);
            foreach (TablixCornerRow tablixCornerRow in _corner.Rows)
            {
                foreach (TablixCornerCell cell in tablixCornerRow)
                {
                    if (cell.CellContents.ReportItem != null)
                    {
                        method(cell.CellContents.ReportItem, callbackData);
                    }
                }
            }
            foreach (TablixRow tablixRow in _body.Rows)
            {
                foreach (TablixCell cell in tablixRow.Cells)
                {
                    if (cell.CellContents.ReportItem != null)
                    {
                        method(cell.CellContents.ReportItem, callbackData);
                    }
                }
            }
            _rowHierarchy.EnumerateChildren(method, callbackData);
            _columnHierarchy.EnumerateChildren(method, callbackData);
        }

        // ** DataRegion overrides
        internal override void RemoveChildrenFromReport(FendaRioReport report)
        {
            // Mirrors AddChildrenToReport, walking the same parts in the same order, so an add
            // followed by a remove touches the same set of items.
            base.RemoveChildrenFromReport(report);
            foreach (TablixCornerRow tablixCornerRow in _corner.Rows)
            {
                foreach (TablixCornerCell cell in tablixCornerRow)
                {
                    if (cell.CellContents.ReportItem != null)
                    {
                        report.RemoveReportItem(cell.CellContents.ReportItem);
                    }
                }
            }
            foreach (TablixRow tablixRow in _body.Rows)
            {
                foreach (TablixCell cell in tablixRow.Cells)
                {
                    if (cell.CellContents.ReportItem != null)
                    {
                        report.RemoveReportItem(cell.CellContents.ReportItem);
                    }
                }
            }
            _rowHierarchy.RemoveChildrenReportItemsFromReport(report);
            _columnHierarchy.RemoveChildrenReportItemsFromReport(report);
        }

        // ** DataRegion overrides
        internal override void AddChildrenToReport(FendaRioReport report)
        {
            // Registers every nested item with the report: corner, body, then the header items
            // held by each hierarchy.
            base.AddChildrenToReport(report);
            foreach (TablixCornerRow tablixCornerRow in _corner.Rows)
            {
                foreach (TablixCornerCell cell in tablixCornerRow)
                {
                    if (cell.CellContents.ReportItem != null)
                    {
                        report.AddReportItem(cell.CellContents.ReportItem);
                    }
                }
            }
            foreach (TablixRow tablixRow in _body.Rows)
            {
                foreach (TablixCell cell in tablixRow.Cells)
                {
                    if (cell.CellContents.ReportItem != null)
                    {
                        report.AddReportItem(cell.CellContents.ReportItem);
                    }
                }
            }
            _rowHierarchy.AddChildrenReportItemsToReport(report);
            _columnHierarchy.AddChildrenReportItemsToReport(report);
        }

        // ** DataRegion overrides
        private bool BuildDataProcessMember(TablixMember tablixMember, DataRuntime dataRuntime, DataNode dataNode, bool rows, bool processBody)
        {
            // Builds data for one member against one data node: its header item first, then either
            // its child members or, at a leaf, its body cells. Any BuildData returning false stops
            // the whole pass.
            if (tablixMember.TablixHeader.CellContents.ReportItem != null)
            {
                if (!tablixMember.TablixHeader.CellContents.ReportItem.BuildData(dataNode))
                    return false;
            }

            if (tablixMember.Members.Count > 0)
            {
                // A non-leaf hands off to its children, passing false so nested members never
                // touch the progress counter. Body cells are therefore only ever built at leaves,
                // where Ordinal indexes a single body row or column.
                return BuildDataProcessMembers(tablixMember.Members, dataRuntime, dataNode, rows, processBody, false);
            }

            if (!processBody)
                return true;

            // Row leaf: every cell in the body row at this Ordinal. Column leaf: the cell at this
            // Ordinal in every body row. With members R0 and R1 and columns C0 and C1, the row
            // pass builds cells (R0,C0),(R0,C1) for R0, and the column pass would build
            // (R0,C1),(R1,C1) for C1.
            if (rows)
            {
                foreach (TablixCell tablixCell in Body.Rows[tablixMember.Ordinal].Cells)
                {
                    if (tablixCell.CellContents.ReportItem != null)
                    {
                        if (!tablixCell.CellContents.ReportItem.BuildData(dataNode))
                            return false;
                    }
                }
            }
            else
            {
                foreach (TablixRow tablixRow in Body.Rows)
                {
                    if (tablixRow.Cells[tablixMember.Ordinal].CellContents.ReportItem != null)
                    {
                        if (!tablixRow.Cells[tablixMember.Ordinal].CellContents.ReportItem.BuildData(dataNode))
                            return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A static member is built once against the parent node. A grouped member asks the data
        /// runtime for a DataHolder under the parent node, using its group and sort expressions,
        /// and is then built once per resulting node. That node becomes the parent for nested
        /// groups, so an inner group gets a separate holder inside each outer instance.
        /// </summary>
        private bool BuildDataProcessMembers(TablixMembers tablixMembers, DataRuntime dataRuntime, DataNode parentDataNode, bool rows, bool processBody, bool updateProgressIterationCount)
        {
            foreach (TablixMember tablixMember in tablixMembers)
            {
                if (!tablixMember.Group.Defined)
                {
                    if (!BuildDataProcessMember(tablixMember, dataRuntime, parentDataNode, rows, processBody))
                    {
                        return false;
                    }
                    if (updateProgressIterationCount)
                    {
                        _progressIterationCount++;
                    }
                }
                else
                {
                    // group...
                    DataHolder dataHolder = dataRuntime.AddDataHolder(parentDataNode, (IDataObject)tablixMember, tablixMember.Group, tablixMember.SortExpressions);
                    // A null holder is treated as failure, and the whole data build stops.
                    if (dataHolder == null)
                        return false;

                    if (updateProgressIterationCount)
                    {
                        // Adds the number of instances in one step. With
                        // updateProgressIterationCount false this has no effect, which is the case
                        // below the top row level.
                        _progressIterationCount += dataHolder.Nodes.Count;
                    }
                    for (int nodeI = 0; nodeI < dataHolder.Nodes.Count; nodeI++)
                    {
                        if (!BuildDataProcessMember(tablixMember, dataRuntime, dataHolder.Nodes[nodeI], rows, processBody))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Numbers leaves left to right. Each member's Ordinal is its first leaf, OrdinalCount is
        /// the number of leaves under it, and Level is its depth. For example, A with children A1
        /// and A2, followed by leaf B, gives A1=0, A2=1, A=(0, count 2, level 0) and B=(2, count
        /// 1). A member with an empty Members collection counts as a leaf.
        /// </summary>
        private void CalculateOrdinals(TablixMembers tablixMembers, ref int ordinal, int level)
        {
            foreach (TablixMember tablixMember in tablixMembers)
            {
                int firstOrdinal = ordinal;

                if (tablixMember.Members.Count <= 0)
                {
                    // no inner members?
                    ordinal++;
                }
                else
                {
                    CalculateOrdinals(tablixMember.Members, ref ordinal, level + 1);
                }
                tablixMember.Ordinal = firstOrdinal;
                tablixMember.OrdinalCount = ordinal - firstOrdinal;
                tablixMember.Level = level;
            }
        }

        internal override bool InternalBuildData(DataNode parentDataNode)
        {
            // Ordinals are recomputed on every data build. The row and column counters both
            // restart at 0, because each one indexes a different axis of the body.
            DataRuntime dataRuntime = this.DataRuntime;
            TablixType tablixType = GetTablixType();

            int unifiedOrdinal = 0;
            // This must run before any member is built, since BuildDataProcessMember reads Ordinal
            // to find body cells.
            CalculateOrdinals(_rowHierarchy.Members, ref unifiedOrdinal, 0);

            unifiedOrdinal = 0;
            CalculateOrdinals(_columnHierarchy.Members, ref unifiedOrdinal, 0);

            // corner ...
            foreach (TablixCornerRow tablixCornerRow in _corner.Rows)
            {
                // Corner items are built once against the region's parent node and are never
                // repeated per group instance.
                foreach (TablixCornerCell cell in tablixCornerRow)
                {
                    if (cell.CellContents.ReportItem != null)
                    {
                        if (!cell.CellContents.ReportItem.BuildData(parentDataNode))
                            return false;
                    }
                }
            }

            // Body cells are built once, by whichever hierarchy is dynamic. Rows handle Fixed and
            // Vertical, and columns handle Horizontal. For Matrix the row pass builds the body
            // cells, matching where the structure pass registers them.
            if (!BuildDataProcessMembers(_rowHierarchy.Members, dataRuntime, parentDataNode, true,
                (tablixType == TablixType.Fixed || tablixType == TablixType.Vertical || tablixType == TablixType.Matrix), true))
                return false;

            // The column pass always builds column header items per instance. It builds body cells
            // only for Horizontal, the one type where the row pass skips them, so each body cell
            // is built exactly once.
            if (!BuildDataProcessMembers(_columnHierarchy.Members, dataRuntime, parentDataNode, false, 
                (tablixType == TablixType.Horizontal), false))
                return false;
            
            return true;
        }

        // ** DataRegion overrides
        private bool BuildStructureProcessMembers(TablixMembers tablixMembers, StructureNode node, bool rows,
            TablixType tablixType, StructureNode topParent)
        {
            // Static members add no node and register their items on the current node. A grouped
            // member gets a new child StructureNode, and its header, nested members and leaf cells
            // register under that child. This mirrors how data holders nest in the data pass.
            foreach (TablixMember tablixMember in tablixMembers)
            {
                StructureNode newNode;
                if (!tablixMember.Group.Defined)
                {
                    newNode = node;
                }
                else
                {
                    // grouped tablix member defines new node...
                    newNode = new StructureNode(tablixMember);
                    node.Children.Add(newNode);
                }

                if (tablixMember.TablixHeader.CellContents.ReportItem != null)
                {
                    if (!tablixMember.TablixHeader.CellContents.ReportItem.BuildStructure(newNode))
                        return false;
                }
                if (tablixMember.Members.Count > 0)
                {
                    if (!BuildStructureProcessMembers(tablixMember.Members, newNode, rows, tablixType, topParent))
                        return false;
                }
                else // leaf
                {
                    if (rows)
                    {
                        // Body cells register under the row leaf's node for the same three types
                        // whose body the data pass builds from rows.
                        if (tablixType == TablixType.Fixed || tablixType == TablixType.Vertical || tablixType == TablixType.Matrix)
                        {
                            foreach (TablixCell tablixCell in Body.Rows[tablixMember.Ordinal].Cells)
                            {
                                if (tablixCell.CellContents.ReportItem != null)
                                {
                                    if (!tablixCell.CellContents.ReportItem.BuildStructure(newNode))
                                        return false;
                                }
                            }
                        }
                    }
                    else // columns
                    {
                        // Horizontal body cells register per column leaf, matching the column pass
                        // of InternalBuildData.
                        if (tablixType == TablixType.Horizontal)
                        {
                            foreach (TablixRow tablixRow in Body.Rows)
                            {
                                if (tablixRow.Cells[tablixMember.Ordinal].CellContents.ReportItem != null)
                                {
                                    if (!tablixRow.Cells[tablixMember.Ordinal].CellContents.ReportItem.BuildStructure(newNode))
                                        return false;
                                }
                            }
                        }
                        else if (tablixType == TablixType.Matrix)
                        {
                            // matrix: we should register cell reportItems in Crosstab order inside
                            // "topmost" group (kinda "bound" to the column order).
                            // Usually when working with Crosstab in Excel, we first get data ordered
                            // by crosstab columns (like date or position) to be able to get it in order
                            // (...pivot(...{columns}) and then sorted by crosstab row
                            if (tablixMember.IsSelfOrParentDefineGroup())
                            {
                                // Only column leaves inside some group take part. For each value
                                // item in the leaf's body column, the link found from topParent is
                                // flagged Crosstab and also added to this column node. The same
                                // item is then reachable from both its row group and its column
                                // group. Cells whose item is not an IValueReportItem are skipped.
                                foreach (TablixRow tablixRow in Body.Rows)
                                {
                                    if (tablixRow.Cells[tablixMember.Ordinal].CellContents.ReportItem != null)
                                    {
                                        // process cell as if all columns being grouped
                                        IValueReportItem cri = tablixRow.Cells[tablixMember.Ordinal].CellContents.ReportItem as IValueReportItem;
                                        if (cri != null)
                                        {
                                            ReportItemLinkBase link = topParent.FindLinkByItem(cri);
                                            // Every value cell in the column is expected to have
                                            // been linked already through the row pass of the
                                            // structure build.
                                            if (link == null)
                                                throw new ShouldNeverBeHereException();

                                            link.Crosstab = true;
                                            newNode.Items.Add(link);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        internal override bool InternalBuildStructure(StructureNode parent)
        {
            // Computed here independently of the data pass, from the same hierarchies, so both
            // passes make the same Fixed, Vertical, Horizontal or Matrix choice.
            TablixType tablixType = GetTablixType();

            // corner ...
            foreach (TablixCornerRow tablixCornerRow in _corner.Rows)
            {
                foreach (TablixCornerCell cell in tablixCornerRow)
                {
                    if (cell.CellContents.ReportItem != null)
                    {
                        // Corner items register directly on the region's parent node, outside any
                        // group node.
                        if (!cell.CellContents.ReportItem.BuildStructure(parent))
                            return false;
                    }
                }
            }

            // Rows must go first. In a Matrix, the column pass looks up links for body value cells
            // that were registered through BuildStructure during this row pass, and a missing link
            // throws.
            if (!BuildStructureProcessMembers(_rowHierarchy.Members, parent, true, tablixType, parent))
                return false;

            if (!BuildStructureProcessMembers(_columnHierarchy.Members, parent, false, tablixType, parent))
                return false;

            return true;
        }

        /// <summary>
        /// Walks group instances and marks hidden ones. A member with no holder under this node is
        /// static, so its children are searched with the same node. For a grouped member,
        /// BodyContext is saved, pointed at each instance in turn so visibility expressions see
        /// that instance, and then restored.
        /// </summary>
        private bool UpdateDataVisibilityProcessMembers(TablixMembers tablixMembers, DataNode parentDataNode)
        {
            foreach (TablixMember tablixMember in tablixMembers)
            {
                DataHolder dataHolder = parentDataNode.Holders.FindByLinkedObject(tablixMember);
                if (dataHolder == null) // dynamic parent could contains static members among data dependent members
                {
                    if (!UpdateDataVisibilityProcessMembers(tablixMember.Members, parentDataNode))
                        return false;
                    continue;
                }

                BodyContext.SaveState();
                for (int i = 0; i < dataHolder.Nodes.Count; i++)
                {
                    // create new body state
                    if (i == 0)
                    {
                        // The first instance sets both the linked member and the node. Later
                        // instances only swap the data node, since the member stays the same.
                        BodyContext.SetNode1(tablixMember, dataHolder.Nodes[i]);
                    }
                    else
                    {
                        BodyContext.SetDataNode1(dataHolder.Nodes[i]);
                    }
                    if (tablixMember.Visibility.Defined)
                    {
                        bool hidden;
                        if (!tablixMember.Visibility.GetHidden(CurrentContext, out hidden))
                            return false;
                        if (hidden)
                        {
                            // A hidden instance's subtree is not visited, so nested groups inside
                            // it keep whatever visibility they already had. Nodes are only ever
                            // set to false here, never to true.
                            dataHolder.Nodes[i].Visible = false;
                            continue;
                        }
                    }
                    if (!UpdateDataVisibilityProcessMembers(tablixMember.Members, dataHolder.Nodes[i]))
                        return false;
                }
                BodyContext.RestoreState();
            }
            return true;
        }

        // ** DataRegion override
        internal override bool InternalUpdateDataRegionDataVisibility()
        {
            // Both hierarchies start from the same node, because the data pass created row and
            // column holders under the same parent data node.
            if (!UpdateDataVisibilityProcessMembers(_rowHierarchy.Members, BodyContext.DataNode1))
                return false;

            if (!UpdateDataVisibilityProcessMembers(_columnHierarchy.Members, BodyContext.DataNode1))
                return false;

            return true;
        }

        // ** DataRegion overrides
        internal override int GetProgressIterationCount()
        {
            return _progressIterationCount;
        }

        internal override RenderResult InternalRenderDataRegion(IProgressNotify progressNotify)
        {
            // Build fills the RenderTable; a false result yields RenderResult.Empty.
            TablixRenderer renderer = new TablixRenderer(this, progressNotify);
            if (!renderer.Build())
                return RenderResult.Empty;

            renderer.Table.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
            // Columns may always split across pages. With KeepTogether set, rows split only when
            // the table is too large for a page.
            renderer.Table.SplitVertBehavior = KeepTogether ? SplitBehaviorEnum.SplitIfLarge : SplitBehaviorEnum.SplitIfNeeded;

            // The table inherits from a cached background style built from this item's Style,
            // evaluated in the current context.
            C1.FenleVel.Style parents = StyleCache.GetStyle(new ReportItemBackgroundStyleRec(Style, CurrentContext));
            renderer.Table.Style.Parents = parents;

            RenderResult result = new RenderResult(renderer.Table, SizingFlags.CanGrowShrink, TablixBehavior.Tablix, FLRBehavior.Tablix);
            return result;
        }

        /// <summary>
        /// Copy all member values of another element.
        /// </summary>
        public override void AssignFrom(ReportElement source)
        {
            // Parts are copied into the existing objects rather than replaced, so references other
            // code already holds to Corner, Body or the hierarchies stay attached to this tablix.
            // A source that is not a Tablix copies only base members. The progress counter is not
            // copied.
            base.AssignFrom(source);

            Tablix t = source as Tablix;
            if (t != null)
            {
                _corner.AssignFrom(t._corner);
                _body.AssignFrom(t._body);
                _columnHierarchy.AssignFrom(t._columnHierarchy);
                _rowHierarchy.AssignFrom(t._rowHierarchy);
                // value types are assigned by value ;)
                _layoutDirection = t._layoutDirection;
                _groupsBeforeRowHeaders = t._groupsBeforeRowHeaders;
                _repeatColumnHeaders = t._repeatColumnHeaders;
                _repeatRowHeaders = t._repeatRowHeaders;
                _fixedColumnHeaders = t._fixedColumnHeaders;
                _fixedRowHeaders = t._fixedRowHeaders;
                _omitBorderOnPageBreak = t._omitBorderOnPageBreak;
                _keepTogether = t._keepTogether;
            }
        }

        public TablixCorner Corner
        {
            get { return _corner; }
        }

        public TablixBody Body
        {
            get { return _body; }
        }

        public TablixHierarchy ColumnHierarchy
        {
            get { return _columnHierarchy; }
        }

        public TablixHierarchy RowHierarchy
        {
            get { return _rowHierarchy; }
        }

        public TablixLayoutDirection LayoutDirection
        {
            get { return _layoutDirection; }
            set { _layoutDirection = value; }
        }

        public int GroupsBeforeRowHeaders
        {
            get { return _groupsBeforeRowHeaders; }
            set { _groupsBeforeRowHeaders = value; }
        }

        public bool RepeatColumnHeaders
        {
            get { return _repeatColumnHeaders; }
            set { _repeatColumnHeaders = value; }
        }

        public bool RepeatRowHeaders
        {
            get { return _repeatRowHeaders; }
            set { _repeatRowHeaders = value; }
        }

        public bool FixedColumnHeaders
        {
            get { return _fixedColumnHeaders; }
            set { _fixedColumnHeaders = value; }
        }

        public bool FixedRowHeaders
        {
            get { return _fixedRowHeaders; }
            set { _fixedRowHeaders = value; }
        }

        public bool OmitBorderOnPageBreak
        {
            get { return _omitBorderOnPageBreak; }
            set { _omitBorderOnPageBreak = value; }
        }

        public bool KeepTogether
        {
            get { return _keepTogether; }
            set { _keepTogether = value; }
        }

        // Renderer stuff

        /// <summary>
        /// Tablix body rows or columns don't contain information about their sizes until rendering.
        /// This class can store size of rows or columns in different heights (rows drawn in parallel).
        /// </summary>
        private class HeadersMap
        {
            /// <summary>
            /// Stores header sizes per member Ordinal and per header level, for one axis.
            /// _data[ordinal][level] holds a size in report units, and levels never set for that
            /// ordinal hold NaN. _maxLevelItem is the ordinal whose list is longest, with ties
            /// going to the one that reached that length first, or -1 before any call.
            /// </summary>
            private int _maxLevelItem = -1;
            private List<List<double>> _data = new List<List<double>>();

            public void SetHeader(int ordinal, int level, double size)
            {
                // Grows both dimensions on demand. Ordinals that never get a header keep empty
                // lists.
                while (_data.Count <= ordinal)
                    _data.Add(new List<double>());
                List<double> ranges = _data[ordinal];
                while (ranges.Count <= level)
                {
                    ranges.Add(Double.NaN);
                }
                // For row members A (Ordinal 0) with children A1 (0) and A2 (1), the calls (0,0),
                // (0,1) and (1,1) leave _data[0]=[sizeA, sizeA1] and _data[1]=[NaN, sizeA2].
                // MaxLevelItem stays 0, since ordinal 1 only ties at count 2.
                ranges[level] = size;
                if (_maxLevelItem == -1)
                {
                    _maxLevelItem = ordinal;
                }
                else if (_data[ordinal].Count > _data[_maxLevelItem].Count)
                {
                    _maxLevelItem = ordinal;
                }
            }

            public int MaxLevelItem
            {
                get {
                    return _maxLevelItem;
                }
            }

            public int MaxLevel
            {
                get {
                    // The number of header levels on this axis, which is also the number of header
                    // columns or rows the renderer reserves. It is 0 when no member had a non-zero
                    // header.
                    return (_maxLevelItem >= 0) ? _data[_maxLevelItem].Count : 0;
                }
            }

            public List<double> this[int index]
            {
                // Returns the stored list itself. The renderer reads the deepest path's list as
                // the per-level widths or heights.
                get { return _data[index]; }
            }
        }

        /// <summary>
        /// Builds one RenderTable from the tablix using a moving cursor (_currentRow, _currentCol).
        /// Each Write method places cells at the cursor and advances it past what it wrote. The
        /// bodyContext instance context is shared throughout, and its Node1/DataNode1 and
        /// Node2/DataNode2 are moved to each group instance while its cells are rendered.
        /// </summary>
        private class TablixRenderer
        {
            private Tablix _tablix;
            private IProgressNotify _progressNotify;
            private BodyContext _bodyContext;
            private StructureNode _node;
            private DataNode _dataNode;
            private RenderTable _table;
            private HeadersMap _rowHeaders;
            private HeadersMap _colHeaders;
            // current row and col info: they are useful in many parts of code instead of
            // passing params around
            private int _currentRow;
            /// <summary>
            /// Restored by the row and column write methods after writing a subtree, so siblings
            /// start from the same position.
            /// </summary>
            private int _currentCol;
            private TablixType _tablixType;

            /// <summary>
            /// Records (member, data node) pairs for static members that are hidden at that node.
            /// The bool values carry no meaning; a pair is either present or absent. Adding the
            /// same pair twice keeps a single entry.
            /// </summary>
            private class HiddenMembers
            {
                private Dictionary<TablixMember, Dictionary<DataNode, bool>> _data = new Dictionary<TablixMember, Dictionary<DataNode, bool>>();

                public void Add(TablixMember tablixMember, DataNode dataNode)
                {
                    Dictionary<DataNode, bool> nodes;
                    if (!_data.TryGetValue(tablixMember, out nodes))
                    {
                        nodes = new Dictionary<DataNode, bool>();
                        _data.Add(tablixMember, nodes);
                    }
                    bool h;
                    if (!nodes.TryGetValue(dataNode, out h))
                    {
                        nodes.Add(dataNode, true);
                    }
                }

                public bool Contains(TablixMember tablixMember, DataNode dataNode)
                {
                    Dictionary<DataNode, bool> nodes;
                    if (!_data.TryGetValue(tablixMember, out nodes))
                        return false;
                    return nodes.ContainsKey(dataNode);
                }
            }

            /// <summary>
            /// Both sets stay null until something is hidden. The IsRowHidden and IsColHidden
            /// checks treat null as nothing hidden.
            /// </summary>
            private HiddenMembers _hiddenCols; // hidden tablix cols
            private HiddenMembers _hiddenRows; // hidden tablix rows

            private bool IsRowHidden(TablixMember tm, DataNode dn)
            {
                if (_hiddenRows == null)
                    return false;
                return _hiddenRows.Contains(tm, dn);
            }

            private bool IsColHidden(TablixMember tm, DataNode dn)
            {
                if (_hiddenCols == null)
                    return false;
                return _hiddenCols.Contains(tm, dn);
            }

            private void AddHiddenRow(TablixMember tm, DataNode dn)
            {
                if (_hiddenRows == null)
                    _hiddenRows = new HiddenMembers();
                _hiddenRows.Add(tm, dn);
            }

            private void AddHiddenCol(TablixMember tm, DataNode dn)
            {
                if (_hiddenCols == null)
                    _hiddenCols = new HiddenMembers();
                _hiddenCols.Add(tm, dn);
            }

            public TablixRenderer(Tablix tablix, IProgressNotify progressNotify)
            {
                _tablix = tablix;
                _progressNotify = progressNotify;
                // The current context must be a BodyContext, or the cast throws. _node and
                // _dataNode keep the region's top nodes, while DataNode1 and DataNode2 below read
                // the context live and move as instances are entered.
                _bodyContext = (BodyContext)_tablix.CurrentContext;
                _node = _bodyContext.Node1;
                _dataNode = _bodyContext.DataNode1;
                _rowHeaders = new HeadersMap();
                _colHeaders = new HeadersMap();
            }

            public FendaRioReport Report
            {
                get { return _tablix.Report; }
            }

            public BodyContext BodyStructureRuntime
            {
                get { return _bodyContext; }
            }

            public DataNode DataNode1
            {
                get { return _bodyContext.DataNode1; }
            }

            public DataNode DataNode2
            {
                get { return _bodyContext.DataNode2; }
            }

            public RenderTable Table
            {
                get { return _table; }
            }

            public TablixType TablixType
            {
                get { return _tablixType; }
            }

            /// <summary>
            /// Reports whether any sibling in the same Owner collection would still show at this
            /// data node. A static sibling counts unless it was recorded as hidden; a grouped
            /// sibling counts if its holder has visible nodes. The member itself is ignored.
            /// </summary>
            private bool IsOwnerContainsVisibleMembers(TablixMember tablixMember, DataNode dataNode, bool rows)
            {
                foreach (TablixMember tm in tablixMember.Owner)
                {
                    if (tm != tablixMember)
                    {
                        DataHolder dh = dataNode.Holders.FindByLinkedObject(tm);
                        if (dh == null)
                        {
                            // Static tablix member
                            if (rows)
                            {
                                if (IsRowHidden(tm, dataNode))
                                    continue;
                            }
                            else
                            {
                                if (IsColHidden(tm, dataNode))
                                    continue;
                            }
                            return true;
                        }
                        if (dh.HasVisibleNodes)
                            return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// A static member is hidden if its visibility evaluates hidden in the current context.
            /// With HideIfNoRows, it is also hidden when no grouped sibling under the live
            /// DataNode1 has a visible instance. Static siblings do not keep it shown.
            /// </summary>
            private bool IsStaticTablixMemberHidden(TablixMember tablixMember)
            {
                if (tablixMember.Visibility.GetHidden(this.BodyStructureRuntime, false))
                    return true;

                if (tablixMember.HideIfNoRows)
                {
                    foreach (TablixMember tm in tablixMember.Owner)
                    {
                        if (tm != tablixMember)
                        {
                            DataHolder dh = this.DataNode1.Holders.FindByLinkedObject(tm);
                            if (dh != null && dh.HasVisibleNodes)
                                return false;
                        }
                    }
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Runs before any writing so that the writers can skip hidden static members by
            /// lookup. A hidden static member's children are not visited, because nothing under it
            /// gets written. Grouped members are walked only through their visible instances, with
            /// the context moved to each one so nested static visibility is evaluated per instance.
            /// A holder with no visible nodes records nothing.
            /// </summary>
            private void PrepareStaticMembersVisibilityProcessMembers(TablixMembers tablixMembers, DataNode parentDataNode, bool rows)
            {
                foreach (TablixMember tablixMember in tablixMembers)
                {
                    DataHolder holder = parentDataNode.Holders.FindByLinkedObject(tablixMember);
                    if (holder == null) // static members
                    {
                        if (IsStaticTablixMemberHidden(tablixMember))
                        {
                            if (rows)
                                AddHiddenRow(tablixMember, parentDataNode);
                            else
                                AddHiddenCol(tablixMember, parentDataNode);
                        }
                        else
                        {
                            PrepareStaticMembersVisibilityProcessMembers(tablixMember.Members, parentDataNode, rows);
                        }
                    }
                    else if (holder.HasVisibleNodes)
                    {
                        BodyStructureRuntime.SaveState();
                        for (int i = 0; i < holder.Nodes.Count; i++)
                        {
                            if (holder.Nodes[i].Visible)
                            {
                                // After SaveState the context still names the parent member, so
                                // the first visible instance sets the member and node, and later
                                // ones only swap the node.
                                if (BodyStructureRuntime.LinkedObject1 != tablixMember)
                                {
                                    BodyStructureRuntime.SetNode1(tablixMember, holder.Nodes[i]);
                                }
                                else
                                {
                                    BodyStructureRuntime.SetDataNode1(holder.Nodes[i]);
                                }
                                PrepareStaticMembersVisibilityProcessMembers(tablixMember.Members, holder.Nodes[i], rows);
                            }
                        }
                        BodyStructureRuntime.RestoreState();
                    }
                }
            }

            /// <summary>
            /// Fills a HeadersMap from the header sizes. A header whose size in report units passes
            /// the FC.EQ test against 0 takes no level, and its children are placed at the same
            /// level. For example, a zero-size outer header over a 1in inner header leaves the
            /// inner one at level 0.
            /// </summary>
            private void PrepareHeadersProcessMembers(HeadersMap headers, TablixMembers tablixMembers, bool rows, int headerLevel)
            {
                foreach (TablixMember tablixMember in tablixMembers)
                {
                    double size = _tablix.Report.ToRU(tablixMember.TablixHeader.Size);
                    if (!_tablix.FC.EQ(size, 0))
                    {
                        headers.SetHeader(tablixMember.Ordinal, headerLevel, size);
                        PrepareHeadersProcessMembers(headers, tablixMember.Members, rows, headerLevel + 1);
                    }
                    else
                    {
                        // Header size is zero so we will not produce report header
                        PrepareHeadersProcessMembers(headers, tablixMember.Members, rows, headerLevel);
                    }
                }
            }

            /// <summary>
            /// Vectors run from startVector up to but not including endVector. Only a member that
            /// spans two or more vectors gets a group; for example, rows 4 to 7 give RowGroups[4,
            /// 3] set to SplitIfLarge. A single row or column is left alone.
            /// </summary>
            private void CheckKeepTogether(TablixMember tablixMember, bool isRow, int startVector, int endVector)
            {
                if (tablixMember.KeepTogether)
                {
                    // here are more than one item in vector - mark to keep together
                    if (endVector - startVector > 1)
                    {
                        if (isRow)
                            _table.RowGroups[startVector, endVector - startVector].SplitBehavior = SplitBehaviorEnum.SplitIfLarge;
                        else
                            _table.ColGroups[startVector, endVector - startVector].SplitBehavior = SplitBehaviorEnum.SplitIfLarge;
                    }
                }
            }

            /// <summary>
            /// Called before the member is written, so the cursor names its first vector. Before:
            /// if any earlier sibling has a holder with visible instances under DataNode1, that
            /// vector must have at least one vector before it on the page. After: the same test on
            /// later siblings sets MinVectorsAfter. Static siblings never trigger either setting.
            /// </summary>
            private void CheckKeepWithGroup(TablixMember tablixMember, bool isRow)
            {
                switch (tablixMember.KeepWithGroup)
                {
                    case KeepWithGroup.Before:
                        int i = tablixMember.Owner.IndexOf(tablixMember);
                        i--;
                        while (i >= 0)
                        {
                            DataHolder dh = DataNode1.Holders.FindByLinkedObject(tablixMember.Owner[i]);
                            if (dh != null && dh.HasVisibleNodes)
                            {
                                if (isRow)
                                    _table.RowGroups[_currentRow, 1].MinVectorsBefore = 1;
                                else
                                    _table.ColGroups[_currentCol, 1].MinVectorsBefore = 1;
                            }
                            i--;
                        }
                        break;
                    case KeepWithGroup.After:
                        i = tablixMember.Owner.IndexOf(tablixMember);
                        i++;
                        while (i < tablixMember.Owner.Count)
                        {
                            DataHolder dh = DataNode1.Holders.FindByLinkedObject(tablixMember.Owner[i]);
                            if (dh != null && dh.HasVisibleNodes)
                            {
                                if (isRow)
                                    _table.RowGroups[_currentRow, 1].MinVectorsAfter = 1;
                                else
                                    _table.ColGroups[_currentCol, 1].MinVectorsAfter = 1;
                            }
                            i++;
                        }
                        break;
                }
            }

            /// <summary>
            /// Between breaks at the start of every instance except the first. Start breaks at
            /// every instance's first vector. End marks endVector, the first vector past the
            /// instance. StartAndEnd does both. BreakLocation values not listed, and a null
            /// PageBreak, add nothing. FindOrCreateVector lets a break land on a vector the table
            /// has not reached yet.
            /// </summary>
            private void CheckPageBreak(TablixMember tablixMember, TableVectorCollection vectors, int startVector, int endVector,
                bool firstInstance, bool lastInstance)
            {
                if (tablixMember.Group.PageBreak == null)
                    return;
                switch (tablixMember.Group.PageBreak.BreakLocation)
                {
                    case BreakLocation.Between:
                        if (!firstInstance)
                            vectors.FindOrCreateVector(startVector).PageBreakBehavior = PageBreakBehaviorEnum.MustBreak;
                        break;
                    case BreakLocation.End:
                        vectors.FindOrCreateVector(endVector).PageBreakBehavior = PageBreakBehaviorEnum.MustBreak;
                        break;
                    case BreakLocation.Start:
                        vectors.FindOrCreateVector(startVector).PageBreakBehavior = PageBreakBehaviorEnum.MustBreak;
                        break;
                    case BreakLocation.StartAndEnd:
                        vectors.FindOrCreateVector(startVector).PageBreakBehavior = PageBreakBehaviorEnum.MustBreak;
                        vectors.FindOrCreateVector(endVector).PageBreakBehavior = PageBreakBehaviorEnum.MustBreak;
                        break;
                }
            }

            /// <summary>
            /// Writes at the cursor without moving it; callers advance. Spans are set only above 1.
            /// The item is rendered and adjusted by its TablixBehavior against the row height, and
            /// its name is cleared before it is placed in the table. The cell is returned even when
            /// empty, so callers can still set spans on it.
            /// </summary>
            private TableCell WriteCell(CellContents cell, ReportSize rowHeight)
            {
                TableCell tableCell = _table.Cells[_currentRow, _currentCol];
                if (cell.RowSpan > 1)
                {
                    tableCell.SpanRows = cell.RowSpan;
                }
                if (cell.ColSpan > 1)
                {
                    tableCell.SpanCols = cell.ColSpan;
                }
                if (cell.ReportItem != null)
                {
                    RenderResult result = cell.ReportItem.Render(null);
                    if (result.RenderObject != null)
                    {
                        result.TablixBehavior.Do(cell.ReportItem, result, rowHeight);
                        result.RenderObject.Name = null;
                        tableCell.RenderObject = result.RenderObject;
                    }
                }
                return tableCell;
            }

            /// <summary>
            /// Writes one column member for the given row leaf. A leaf writes the body cell at (row
            /// leaf Ordinal, column leaf Ordinal) and steps one column right; a non-leaf recurses
            /// into its children. A grouped member with a document map label gets an outline entry
            /// linked to the column where it starts, and the label is restored afterwards.
            /// </summary>
            private void WriteColMember(TablixMember rowTablixMember, TablixMember tablixMember, DataNode parentDataNode,
                bool hideDynamicMembers)
            {
                OutlineNode outlineNode = null;
                if (tablixMember.Group.Defined && !RdlString.IsNullOrEmpty(tablixMember.Group.DocumentMapLabel))
                {
                    outlineNode = BodyStructureRuntime.SetCurrentDocumentMapLabel(tablixMember.Group.GetDocumentMapLabel(BodyStructureRuntime, tablixMember.Group.Name));
                    if (outlineNode != null)
                    {
                        outlineNode.LinkTarget = new C1LinkTargetDocumentLocation(_table.Cols[_currentCol]);
                    }
                }
                if (tablixMember.Members.Count <= 0)
                {
                    WriteCell(_tablix.Body.Rows[rowTablixMember.Ordinal].Cells[tablixMember.Ordinal].CellContents, _tablix.Body.Rows[rowTablixMember.Ordinal].Height);
                    _currentCol++;
                }
                else
                {
                    WriteColMembers(rowTablixMember, tablixMember.Members, parentDataNode, hideDynamicMembers);
                }
                if (outlineNode != null)
                    BodyStructureRuntime.RestoreCurrentDocumentMapLabel();
            }

            /// <summary>
            /// Column counterpart of WriteRowMembers, called once per row leaf. For each grouped
            /// column instance the context's second dimension is moved to that instance, so matrix
            /// cells see both the row and the column instance. In hide mode a grouped member is
            /// written once, with no instance context.
            /// </summary>
            private void WriteColMembers(TablixMember rowTablixMember, TablixMembers tablixMembers, DataNode parentDataNode,
                bool hideDynamicMembers)
            {
                foreach (TablixMember tablixMember in tablixMembers)
                {
                    DataHolder dataHolder = parentDataNode.Holders.FindByLinkedObject(tablixMember);
                    if (dataHolder == null)
                    {
                        // Static tablix members
                        if (!IsColHidden(tablixMember, parentDataNode))
                        {
                            WriteColMember(rowTablixMember, tablixMember, parentDataNode, hideDynamicMembers);
                        }
                    }
                    else if (hideDynamicMembers)
                    {
                        WriteColMember(rowTablixMember, tablixMember, parentDataNode, hideDynamicMembers);
                    }
                    else if (dataHolder.HasVisibleNodes)
                    {
                        BodyStructureRuntime.SaveState();
                        for (int i = 0; i < dataHolder.Nodes.Count; i++)
                        {
                            if (dataHolder.Nodes[i].Visible)
                            {
                                if (BodyStructureRuntime.LinkedObject2 != tablixMember)
                                {
                                    // The first visible instance sets the member and node; later
                                    // ones only swap the node, while LinkedObject2 already names
                                    // this member.
                                    BodyStructureRuntime.SetNode2(tablixMember, dataHolder.Nodes[i], _node);
                                }
                                else
                                {
                                    BodyStructureRuntime.SetDataNode2(dataHolder.Nodes[i]);
                                }
                                WriteColMember(rowTablixMember, tablixMember, dataHolder.Nodes[i], false);
                            }
                        }
                        BodyStructureRuntime.RestoreState();
                    }
                    else // no nodes in the group
                    {
                        // we need to set all non-specified values to null in dynamic members in case
                        // if visibility is set to toggle for this tablix member and its owner, for example:
                        // Visibility.ToggleItem = "Rows_Parent_Count_Field46_2"
                        if (!string.IsNullOrEmpty(tablixMember.Visibility.ToggleItem))
                        {
                            // no visible members in this owner or owner is this dynamic tablix
                            if (!IsOwnerContainsVisibleMembers(tablixMember, parentDataNode, false) && dataHolder.ParentDataHolder.LinkedObject != _tablix)
                            {
                                // The member's items are reset and its subtree is written once in
                                // hide mode, so its column still appears. This happens only when
                                // no sibling is visible and the holder's parent holder is not
                                // linked to the tablix itself.
                                BodyStructureRuntime.ResetNodeReportItems2(tablixMember);
                                WriteColMember(rowTablixMember, tablixMember, parentDataNode, true);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Writes a row header at the cursor. With no header item, nothing is written and the
            /// cursor does not move. In hide mode, the nearest existing cell to the left in this
            /// row is widened to cover the current column, and the cursor steps one column.
            /// </summary>
            private TableCell WriteRowHeaderCell(TablixMember tablixMember, bool hideDynamicMembers)
            {
                if (tablixMember.TablixHeader.CellContents.ReportItem == null)
                    return null;

                if (hideDynamicMembers)
                {
                    for (int col = _currentCol - 1; col >= 0; col--)
                    {
                        TableCell tableCell = _table.Cells.FindCell(_currentRow, col);
                        if (tableCell != null)
                        {
                            tableCell.SpanCols = _currentCol - col + 1;
                            break;
                        }
                    }
                    _currentCol++;
                    return null;
                }

                // The header spans as many header columns as the loop takes, using the widths of
                // the deepest header path. At least one column is taken, because the FC.L test of
                // the running sum against the header size comes after the first add. The loop also
                // stops at the last header column.
                double size = _tablix.ToRU(tablixMember.TablixHeader.Size);
                int col2 = _currentCol;
                double sumSize = 0;
                do
                {
                    sumSize += _rowHeaders[_rowHeaders.MaxLevelItem][col2];
                    col2++;
                } while (col2 < _rowHeaders[_rowHeaders.MaxLevelItem].Count && _tablix.FC.L(sumSize, size));

                TableCell tableCell2 = WriteCell(tablixMember.TablixHeader.CellContents, _tablix.Body.Rows[tablixMember.Ordinal].Height);
                tableCell2.SpanCols = col2 - _currentCol;
                // Moves the cursor past the spanned columns, so the next level's header or the
                // body starts just after them.
                _currentCol += col2 - _currentCol;
                return tableCell2;
            }

            /// <summary>
            /// Writes one row member: its header, then either one body row (at a leaf) or its child
            /// rows. The column is restored at the end, so the next sibling's header starts under
            /// this one.
            /// </summary>
            private void WriteRowMember(TablixMember tablixMember, bool hideDynamicMembers)
            {
                int saveCol = _currentCol;
                TableCell headerTableCell = WriteRowHeaderCell(tablixMember, hideDynamicMembers);
                OutlineNode outlineNode = null;
                if (!hideDynamicMembers && tablixMember.Group.Defined && !RdlString.IsNullOrEmpty(tablixMember.Group.DocumentMapLabel))
                {
                    outlineNode = BodyStructureRuntime.SetCurrentDocumentMapLabel(tablixMember.Group.GetDocumentMapLabel(BodyStructureRuntime, tablixMember.Group.Name));
                    if (outlineNode != null)
                    {
                        outlineNode.LinkTarget = new C1LinkTargetDocumentLocation(_table.Rows[_currentRow]);
                    }
                }
                if (tablixMember.Members.Count <= 0)
                {
                    // Body cells are produced by walking the whole column hierarchy from the
                    // region's top data node, where the column holders were created.
                    WriteColMembers(tablixMember, _tablix.ColumnHierarchy.Members, _dataNode, false);
                    _currentRow++;
                }
                else
                {
                    int saveRow = _currentRow;
                    WriteRowMembers(tablixMember.Members, hideDynamicMembers, null);
                    if (headerTableCell != null && _currentRow - saveRow > 1)
                    {
                        // A header over several produced rows spans them and is copied when the
                        // table splits vertically. A header over one row keeps no span.
                        headerTableCell.SpanRows = _currentRow - saveRow;
                        headerTableCell.VertSplitBehavior = CellSplitBehaviorEnum.Copy;
                    }
                }
                if (outlineNode != null)
                    BodyStructureRuntime.RestoreCurrentDocumentMapLabel();
                _currentCol = saveCol;
            }

            /// <summary>
            /// Writes the rows for one level of the row hierarchy. progressNotify is passed only at
            /// the top level (nested calls pass null), which matches how _progressIterationCount is
            /// counted.
            /// </summary>
            private void WriteRowMembers(TablixMembers tablixMembers, bool hideDynamicMembers, IProgressNotify progressNotify)
            {
                foreach (TablixMember tablixMember in tablixMembers)
                {
                    DataHolder dataHolder = DataNode1.Holders.FindByLinkedObject(tablixMember);
                    if (dataHolder == null)
                    {
                        // Static tablix member
                        if (!IsRowHidden(tablixMember, DataNode1))
                        {
                            CheckKeepWithGroup(tablixMember, true);
                            int fromRow = _currentRow;
                            WriteRowMember(tablixMember, hideDynamicMembers);
                            CheckKeepTogether(tablixMember, true, fromRow, _currentRow);
                            if (progressNotify != null)
                                progressNotify.GenerateProgressEvent();
                        }
                    }
                    else if (hideDynamicMembers)
                    {
                        WriteRowMember(tablixMember, true);
                    }
                    else if (dataHolder.HasVisibleNodes)
                    {
                        BodyStructureRuntime.SaveState();
                        for (int i = 0; i < dataHolder.Nodes.Count; i++)
                        {
                            if (dataHolder.Nodes[i].Visible)
                            {
                                // True only for the first visible instance, because SetNode1 then
                                // makes LinkedObject1 this member for the rest of the loop.
                                // CheckPageBreak relies on this for Between breaks.
                                bool firstInstance = BodyStructureRuntime.LinkedObject1 != tablixMember;
                                if (firstInstance)
                                {
                                    BodyStructureRuntime.SetNode1(tablixMember, dataHolder.Nodes[i]);
                                }
                                else
                                {
                                    BodyStructureRuntime.SetDataNode1(dataHolder.Nodes[i]);
                                }
                                // Scans ahead for another visible instance, so hidden trailing
                                // instances do not count.
                                bool lastInstance = true;
                                for (int j = i + 1; j < dataHolder.Nodes.Count; j++)
                                {
                                    if (dataHolder.Nodes[j].Visible)
                                    {
                                        lastInstance = false;
                                        break;
                                    }
                                }
                                int fromRow = _currentRow;
                                WriteRowMember(tablixMember, false);
                                CheckPageBreak(tablixMember, _table.Rows, fromRow, _currentRow, firstInstance, lastInstance);
                                CheckKeepTogether(tablixMember, true, fromRow, _currentRow);
                                if (progressNotify != null)
                                    progressNotify.GenerateProgressEvent();
                            }
                        }
                        BodyStructureRuntime.RestoreState();
                    }
                    else // no nodes in the group
                    {
                        // we need to set all non-specified values to null in dynamic members in case
                        // if visibility is set to toggle for this tablix member and its owner, for example:
                        // Visibility.ToggleItem = "Rows_Parent_Count_Field46_2"
                        if (!string.IsNullOrEmpty(tablixMember.Visibility.ToggleItem))
                        {
                            // no visible members in this owner or owner is this dynamic tablix
                            if (!IsOwnerContainsVisibleMembers(tablixMember, DataNode1, true) && dataHolder.ParentDataHolder.LinkedObject != _tablix)
                            {
                                // Same handling as the column case: the items are reset, then the
                                // member is written once in hide mode.
                                BodyStructureRuntime.ResetNodeReportItems1(tablixMember);
                                WriteRowMember(tablixMember, true);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Column counterpart of WriteRowHeaderCell. In hide mode, the nearest existing cell
            /// above in this column is stretched downwards. Otherwise the header spans header rows
            /// taken from the deepest column-header path, and the header's own size is passed as
            /// the row height.
            /// </summary>
            private TableCell WriteColHeaderCell(TablixMember tablixMember, bool hideDynamicMembers)
            {
                if (tablixMember.TablixHeader.CellContents.ReportItem == null)
                    return null;

                if (hideDynamicMembers)
                {
                    for (int row = _currentRow - 1; row >= 0; row--)
                    {
                        TableCell tableCell = _table.Cells.FindCell(row, _currentCol);
                        if (tableCell != null)
                        {
                            tableCell.SpanRows = _currentRow - row + 1;
                            break;
                        }
                    }
                    _currentRow++;
                    return null;
                }

                double size = _tablix.ToRU(tablixMember.TablixHeader.Size);
                int row2 = _currentRow;
                double sumSize = 0;
                do
                {
                    sumSize += _colHeaders[_colHeaders.MaxLevelItem][row2];
                    row2++;
                } while (row2 < _colHeaders[_colHeaders.MaxLevelItem].Count && _tablix.FC.L(sumSize, size));

                // The cursor moves down past the spanned rows, so deeper column headers start
                // below this one.
                TableCell tableCell2 = WriteCell(tablixMember.TablixHeader.CellContents, tablixMember.TablixHeader.Size);
                tableCell2.SpanRows = row2 - _currentRow;
                _currentRow += row2 - _currentRow;
                return tableCell2;
            }

            /// <summary>
            /// Writes one column member's header block. A leaf sets the table column width from the
            /// body column at its Ordinal and steps right; that is where every body column width
            /// comes from. A non-leaf's header spans its child columns and is copied on horizontal
            /// splits. The row is restored so that siblings start at the same header row.
            /// </summary>
            private void WriteColHeader(TablixMember tablixMember, bool hideDynamicMembers)
            {
                int saveRow = _currentRow;
                TableCell headerTableCell = WriteColHeaderCell(tablixMember, hideDynamicMembers);
                if (tablixMember.Members.Count <= 0)
                {
                    _table.Cols[_currentCol].Width = _tablix.Body.Columns[tablixMember.Ordinal].Width.ToUnit();
                    _currentCol++;
                }
                else
                {
                    int saveCol = _currentCol;
                    WriteColHeaders(tablixMember.Members, hideDynamicMembers);
                    if (headerTableCell != null && _currentCol - saveCol > 1)
                    {
                        headerTableCell.SpanCols = _currentCol - saveCol;
                        headerTableCell.HorzSplitBehavior = CellSplitBehaviorEnum.Copy;
                    }
                }
                _currentRow = saveRow;
            }

            /// <summary>
            /// Same four cases as WriteRowMembers, but walking headers only. Body cells are written
            /// later, per row. Column instances move the context's first dimension here.
            /// </summary>
            private void WriteColHeaders(TablixMembers tablixMembers, bool hideDynamicMembers)
            {
                foreach (TablixMember tablixMember in tablixMembers)
                {
                    DataHolder dataHolder = DataNode1.Holders.FindByLinkedObject(tablixMember);
                    if (dataHolder == null)
                    {
                        if (!IsColHidden(tablixMember, DataNode1))
                        {
                            CheckKeepWithGroup(tablixMember, false);
                            int fromCol = _currentCol;
                            WriteColHeader(tablixMember, hideDynamicMembers);
                            CheckKeepTogether(tablixMember, false, fromCol, _currentCol);
                        }
                    }
                    else if (hideDynamicMembers)
                    {
                        WriteColHeader(tablixMember, true);
                    }
                    else if (dataHolder.HasVisibleNodes)
                    {
                        BodyStructureRuntime.SaveState();
                        for (int i = 0; i < dataHolder.Nodes.Count; i++)
                        {
                            if (dataHolder.Nodes[i].Visible)
                            {
                                bool firstInstance = BodyStructureRuntime.LinkedObject1 != tablixMember;
                                if (firstInstance)
                                {
                                    BodyStructureRuntime.SetNode1(tablixMember, dataHolder.Nodes[i]);
                                }
                                else
                                {
                                    BodyStructureRuntime.SetDataNode1(dataHolder.Nodes[i]);
                                }
                                bool lastInstance = true;
                                for (int j = i + 1; j < dataHolder.Nodes.Count; j++)
                                {
                                    if (dataHolder.Nodes[j].Visible)
                                    {
                                        lastInstance = false;
                                        break;
                                    }
                                }
                                int fromCol = _currentCol;
                                WriteColHeader(tablixMember, false);
                                CheckPageBreak(tablixMember, _table.Cols, fromCol, _currentCol, firstInstance, lastInstance);
                                CheckKeepTogether(tablixMember, false, fromCol, _currentCol);
                            }
                        }
                        BodyStructureRuntime.RestoreState();
                    }
                    else  // no nodes in the group
                    {
                        // we need to set all non-specified values to null in dynamic members in case
                        // if visibility is set to toggle for this tablix member and its owner, for example:
                        // Visibility.ToggleItem = "Rows_Parent_Count_Field46_2"
                        if (!string.IsNullOrEmpty(tablixMember.Visibility.ToggleItem))
                        {
                            // no visible members in this owner or owner is this dynamic tablix
                            if (!IsOwnerContainsVisibleMembers(tablixMember, DataNode1, false) && dataHolder.ParentDataHolder.LinkedObject != _tablix)
                            {
                                BodyStructureRuntime.ResetNodeReportItems1(tablixMember);
                                WriteColHeader(tablixMember, true);
                            }
                        }
                    }
                }
            }

            // ** main build method
            public bool Build()
            {
                // Order matters. The static visibility sets must exist before the header and body
                // writers check them. The header maps must exist before the corner and the headers
                // are sized. The visible flags on instance nodes come from the earlier visibility
                // update.
                _tablixType = _tablix.GetTablixType();
                PrepareStaticMembersVisibilityProcessMembers(_tablix.RowHierarchy.Members, _dataNode, true);
                PrepareStaticMembersVisibilityProcessMembers(_tablix.ColumnHierarchy.Members, _dataNode, false);
                PrepareHeadersProcessMembers(_rowHeaders, _tablix.RowHierarchy.Members, true, 0);
                PrepareHeadersProcessMembers(_colHeaders, _tablix.ColumnHierarchy.Members, false, 0);
                _table = new RenderTable((C1PrintDocument)_tablix.Report.Doc);
                _table.RowsSplitBehavior = SplitBehaviorEnum.SplitIfNeeded;
                _table.ColsSplitBehavior = SplitBehaviorEnum.SplitIfNeeded;
                _table.Height = Unit.Auto;
                _table.Width = Unit.Auto;
                _table.RowSizingMode = TableSizingModeEnum.Auto;
                _table.ColumnSizingMode = TableSizingModeEnum.Auto;
                _table.Clip = false;
                _table.SuppressReresolvingHorz = true;

                _currentRow = 0;
                // The corner fills the top-left block, with one row per column-header level
                // (capped by the corner's rows) and one column per row-header level. For example,
                // 2 column levels and 3 row levels give a 2 by 3 corner, and missing corner cells
                // just leave gaps.
                for (int level = 0; level < _colHeaders.MaxLevel && level < _tablix.Corner.Rows.Count; level++)
                {
                    _currentCol = 0;
                    TablixCornerRow tablixCornerRow = _tablix.Corner.Rows[level];
                    for (int row2Level = 0; row2Level < _rowHeaders.MaxLevel; row2Level++)
                    {
                        if (row2Level < tablixCornerRow.Count)
                        {
                            TablixCornerCell tablixCornerCell = tablixCornerRow[row2Level];
                            if (tablixCornerCell.CellContents.ReportItem != null)
                                WriteCell(tablixCornerCell.CellContents, null);
                        }
                        _currentCol++;
                    }
                    _currentRow++;
                }

                if (_rowHeaders.MaxLevelItem >= 0)
                {
                    // Header columns take their widths from the deepest row-header path, one table
                    // column per level.
                    for (int k = 0; k < _rowHeaders[_rowHeaders.MaxLevelItem].Count; k++)
                    {
                        _table.Cols[k].Width = new Unit(_rowHeaders[_rowHeaders.MaxLevelItem][k], UnitTypeEnum.Document);
                    }
                }

                // Column headers start to the right of the row-header columns.
                _currentRow = 0; _currentCol = _rowHeaders.MaxLevel;
                WriteColHeaders(_tablix.ColumnHierarchy.Members, false);

                // Row members start below the column-header rows, at column 0, with each row's
                // header written first.
                _currentCol = 0; _currentRow = _colHeaders.MaxLevel;
                WriteRowMembers(_tablix.RowHierarchy.Members, false, _progressNotify);

                return true;
            }

        } // class TablixRenderer

        /// <summary>
        /// Tablix layout kinds chosen by GetTablixType from which hierarchies contain a group.
        /// </summary>
        private enum TablixType
        {
            Fixed = 0,
            Vertical = 1,
            Horizontal = 2,
            Matrix = 3,
        }
    } // class Tablix
}
