/*
 * Saves a grid's settings, layout, cell contents, styles, images, data maps and merged ranges to
 * XML, and rebuilds a grid from such XML, with XmlOptions flags choosing which parts take part.
 * Writing first gathers the distinct styles, images and maps into lists. Each section then refers
 * to those shared objects by their position in the list, and the lists themselves are written as
 * Styles, Images and Maps. Reading rebuilds the lists in the same element order, so the written
 * positions resolve to the same objects. Reading calls ResetGrid before anything else, which puts
 * DefaultValue back on the grid's properties; this matches the writer, which leaves out any
 * property equal to its DefaultValue. The generic property writer and reader work through
 * reflection, skipping members that cannot be both read and written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using C1.Win.Util;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Serializes one BrateTraBase instance. The _images, _styles and _maps lists are only filled
    /// while WriteXml or ReadXmlCore is running, and both methods set them back to null at the end.
    /// </summary>
    internal class FlexGridXmlSerializer
    {
        /// <summary>
        /// Names of the three control properties that AddMergingExclusions adds to or removes from
        /// the Control section, depending on the Ranges and Control flags.
        /// </summary>
        private const string MergedRangesProperty = "MergedRanges";
        private const string AllowMergingProperty = "AllowMerging";
        private const string AllowMergingFixedProperty = "AllowMergingFixed";

        /// <summary>
        /// The grid being written or read. Every method except the static map helpers works against
        /// it.
        /// </summary>
        private BrateTraBase _flex;
        /// <summary>
        /// Shared lookup lists, and the order of their items matters. A written index such as "2"
        /// in a Style, Image or map element is the position of that object in the list. _glyphs
        /// holds the GlyphEnum values whose image differs from the standard one; only CollectImages
        /// fills it.
        /// </summary>
        private UniqueObjectList _images, _styles, _maps, _glyphs;
        /// <summary>
        /// Caches keyed by PropertyInfo that live as long as the serializer. _defaultValues holds
        /// each property's DefaultValueAttribute value, or null when there is none.
        /// _skippedProperties marks properties that IsSerializable rejected, so the attribute
        /// checks run only once for each property.
        /// </summary>
        private Hashtable _defaultValues, _skippedProperties;
        static object[] _noArgs;        // just zero-length array, used in ReadProperties
        static string [] _controlExclusions, _rowColExclusions, _treeExclusions, _styleExclusions, _nodeProperties;

        #region initialization
        /// <summary>
        /// Builds the fixed name lists once for all instances. WriteXml copies these lists before
        /// extending them, so the extra names it adds never leak into other calls.
        /// </summary>
        static FlexGridXmlSerializer()
        {
            _noArgs = new object[0];

            // Control properties that are never written. ResetGrid also leaves them untouched, so
            // reading XML does not change layout properties such as Dock or Size.
            _controlExclusions = new string[] {"Styles", "ComboBoxEditor", "StyleInfo", "ColumnInfo", "DataSource",
                                "Anchor", "Dock", "Location", "Name", "Size", "TabIndex", "TabStop", "Enabled", "Visible"};

            // Tree properties left out of the Tree section.
            _treeExclusions = new string[] { "NodeImageCollapsed", "NodeImageExpanded" };

            // Row and column properties that are never written for individual rows or columns.
            _rowColExclusions = new string[] { "WidthDisplay", "HeightDisplay",
                                 "TextAlign", "TextAlignFixed", "ImageAlign", "ImageAlignFixed", "ImageAndText",
                                 "DataMap", "ImageMap", "Caption", "DataType", "Format", "EditMask", "Editor" };

            // Starts empty; WriteXml adds ImageMap when images are not included.
            _styleExclusions = new string[] { };

            // The only Node properties written and read for tree rows; they are passed as an
            // include list, not an exclusion list.
            _nodeProperties = new string[] { "Level", "Collapsed" };
        }

        internal FlexGridXmlSerializer(BrateTraBase flex)
        {
            _flex = flex;
            _defaultValues = new Hashtable();
            _skippedProperties = new Hashtable();
        }
        #endregion

        #region writing
        /// <summary>
        /// Emits a single BrateTra element whose children depend on the flags in options. The steps
        /// run in a fixed order: prune unused styles, collect styles, then images, then maps, then
        /// write the sections. Styles must be collected first because CollectImages and CollectMaps
        /// walk _styles, and glyph output uses the _glyphs list that CollectImages fills.
        /// </summary>
        internal void WriteXml(XmlTextWriter writer, XmlOptions options)
        {
            // This is an exact comparison, so it is true only when every flag is set. Any partial
            // combination leaves SearchDefinition out.
            bool all = options == XmlOptions.All;
            bool control = options.HasFlag(XmlOptions.Control);
            bool columnInfo = options.HasFlag(XmlOptions.ColumnInfo);
            bool rowInfo = options.HasFlag(XmlOptions.RowInfo);
            bool data = options.HasFlag(XmlOptions.Data);
            bool images = options.HasFlag(XmlOptions.Images);
            bool glyphs = options.HasFlag(XmlOptions.Glyphs);
            bool styles = options.HasFlag(XmlOptions.Styles);
            bool maps = options.HasFlag(XmlOptions.Maps);
            bool ranges = options.HasFlag(XmlOptions.Ranges);
            bool tree = options.HasFlag(XmlOptions.Tree);

            List<string> controlExclusions = new List<string>(_controlExclusions);
            // Without ColumnInfo, the filter, sort and grouping definitions are not written as
            // control properties.
            if (!columnInfo)
            {
                controlExclusions.Add("FilterDefinition");
                controlExclusions.Add("SortDefinition");
                controlExclusions.Add("GroupDefinition");
                controlExclusions.Add("GroupDescriptions");
            }
            if (!all)
            {
                controlExclusions.Add("SearchDefinition");
            }

            List<string> rowColExclusions = new List<string>(_rowColExclusions);
            if (!styles)
            {
                rowColExclusions.Add("Style");
            }
            // A row or column ImageMap is written only when both Maps and Images are requested,
            // and a DataMap only when both Maps and Data are requested. Otherwise the map index
            // would point into a Maps section that is never written.
            if (!maps || !images)
            {
                rowColExclusions.Add("ImageMap");
            }
            if (!maps || !data)
            {
                rowColExclusions.Add("DataMap");
            }

            List<string> styleExclusions = new List<string>(_styleExclusions);
            if (!images)
            {
                styleExclusions.Add("ImageMap");
            }

            // Unused styles are removed before collecting, so the Styles section and its indices
            // cover only styles that are still in the collection.
            _flex.Styles.ClearUnused();
            _styles = this.CollectStyles();
            _images = this.CollectImages();
            _maps = this.CollectMaps(options);
            writer.WriteStartElement("BrateTra");
            // The version attribute is what ReadXmlCore checks for; only its presence is checked,
            // not its value.
            writer.WriteAttributeString("version", _flex.GetType().Assembly.GetName().Version.ToString());

            List<string> controlInclusions = new List<string>();
            // mergingOnly is true exactly when Ranges is set and Control is not. In that case the
            // Control element still appears, but it carries only MergedRanges, AllowMerging and
            // AllowMergingFixed.
            this.AddMergingExclusions(ranges, control, controlExclusions, controlInclusions);
            bool mergingOnly = controlInclusions.Count > 0;
            if (control || mergingOnly)
            {
                // always is true here, so an empty Control element is still written when every
                // property holds its default.
                this.WriteProperties("Control", _flex, writer, true, controlExclusions, mergingOnly ? controlInclusions : null, null);
            }
            if (tree)
            {
                this.WriteProperties("Tree", _flex.Tree, writer, false, _treeExclusions, null, null);
            }
            if (control)
            {
                this.WriteProperties("PrintParameters", _flex.PrintParameters, writer);
            }
            // _glyphs was filled by CollectImages, so it already holds only the non-standard
            // glyphs. Each one is written through GlyphProxy, so the glyph image becomes an index
            // into the Images section.
            if (glyphs && _glyphs.Count > 0)
            {
                writer.WriteStartElement("Glyphs");
                foreach (GlyphEnum glyph in _glyphs)
                {
                    WriteProperties("Glyph", new GlyphProxy(glyph, _flex.Glyphs[glyph, _flex.IconsStyle]), writer);
                }

                writer.WriteEndElement();
            }
            if (columnInfo)
            {
                this.WriteProperties("ColumnInfo", _flex.Cols, writer);
                _flex.dh(writer);
                _flex.bm(writer);
                writer.WriteStartElement("Columns");
                foreach (Column col in _flex.Cols)
                {
                    // Each Column element carries its position as an index attribute. The reader
                    // uses this attribute to find the target column instead of relying on element
                    // order.
                    this.WriteProperties("Column", col, writer, false, rowColExclusions, null, new string[]
                    {
                        "index",
                        col.Index.ToString()
                    });
                }

                writer.WriteEndElement();
            }

            // During the row and cell loops, AllowAddNew is switched off and GroupDescriptions is
            // set to null. The rows and cells written are therefore those present under those
            // settings. The finally block restores both values even if writing throws.
            bool allowAddNew = _flex.AllowAddNew;
            _flex.AllowAddNew = false;
            IList<GroupDescription> groupDescriptions = _flex.GroupDescriptions;
            _flex.GroupDescriptions = null;
            try
            {
                if (rowInfo)
                {
                    this.WriteProperties("RowInfo", _flex.Rows, writer);
                    writer.WriteStartElement("Rows");
                    foreach (Row row in _flex.Rows)
                    {
                        this.WriteProperties("Row", row, writer, false, rowColExclusions, null, new string[] { "index", row.Index.ToString() });
                        // Tree rows get an extra Node element with the same index, limited to
                        // Level and Collapsed.
                        if (row.IsNode)
                        {
                            this.WriteProperties("Node", row.Node, writer, false,
                                   null, _nodeProperties, new string[] { "index", row.Index.ToString() });
                        }
                    }

                    writer.WriteEndElement();
                }
                if (data || styles || images)
                {
                    writer.WriteStartElement("Cells");
                    // Every row and column pair is visited, but WriteCell writes an element only
                    // for cells that have something requested to save.
                    for (int r = 0; r < _flex.Rows.Count; r++)
                    {
                        for (int c = 0; c < _flex.Cols.Count; c++)
                        {
                            this.WriteCell(r, c, writer, options);
                        }
                    }

                    writer.WriteEndElement();
                }
            }
            finally
            {
                _flex.AllowAddNew = allowAddNew;
                _flex.GroupDescriptions = groupDescriptions;
            }

            if (styles)
            {
                writer.WriteStartElement("Styles");
                // Styles are written in _styles order, and that order is what the Style indices in
                // cells, rows and columns refer to.
                foreach (SellaRex style in _styles)
                {
                    this.WriteProperties("Style", new StyleProxy(style), writer, true, styleExclusions, null, null);
                }

                // FocusRect and IconsStyle are written only when they differ from Light and
                // Simple. The reader changes them only when the element is present.
                if (_flex.FocusRect != FocusRectEnum.Light)
                {
                    writer.WriteElementString("FocusRect", _flex.FocusRect.ToString());
                }
                if (_flex.IconsStyle != IconsStyleEnum.Simple)
                {
                    writer.WriteElementString("IconsStyle", _flex.IconsStyle.ToString());
                }

                this.WriteProperties("MarqueeStyle", _flex.MarqueeStyle, writer);
                writer.WriteEndElement();
            }
            if (images && _images.Count > 0)
            {
                writer.WriteStartElement("Images");
                // Each image becomes one Image element, so an image's index is its position among
                // these elements.
                foreach (Image image in _images)
                {
                    writer.WriteStartElement("Image");
                    BinarySerializer.SaveImage(writer, image);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
            if (maps && _maps.Count > 0)
            {
                writer.WriteStartElement("Maps");
                // Each distinct map becomes one Map element. Its position here is the index that
                // styles and properties refer to.
                foreach (IDictionary map in _maps)
                {
                    WriteMap(map, writer);
                }

                writer.WriteEndElement();
            }
            if (ranges)
            {
                // Merged ranges are written only when the grid is a BrateTra and nm has entries.
                // Each entry becomes a Range element with its r1, c1, r2 and c2 corners, which
                // ReadXmlCore adds back through MergedRanges.
                BrateTra grid = _flex as BrateTra;
                if (grid != null && grid.nm != null && grid.nm.Count > 0)
                {
                    writer.WriteStartElement("MergedRanges");
                    foreach (CellRange range in grid.nm)
                    {
                        writer.WriteStartElement("Range");
                        writer.WriteAttributeString("r1", range.r1.ToString());
                        writer.WriteAttributeString("c1", range.c1.ToString());
                        writer.WriteAttributeString("r2", range.r2.ToString());
                        writer.WriteAttributeString("c2", range.c2.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            // Releases the shared lists, so stale indices are not reused by a later call.
            _images = null;
            _styles = null;
            _maps = null;
        }
        #endregion

        #region reading
        /// <summary>
        /// Wraps the whole load in BeginUpdate and EndUpdate, so the grid does not repaint while it
        /// is being rebuilt. The finally block ensures EndUpdate runs even if the XML is malformed
        /// and parsing throws.
        /// </summary>
        internal void ReadXml(XmlNode node, XmlOptions options)
        {
            try
            {
                this._flex.BeginUpdate();
                ReadXmlCore(node, options);
            }
            finally
            {
                this._flex.EndUpdate();
            }
        }
        /// <summary>
        /// root is the node above the BrateTra element, and every path below is relative to it. The
        /// load order follows the dependencies. Images and maps come first because StyleProxy.Load
        /// resolves indices into them. Styles come before rows, columns and cells because those
        /// refer to style indices. Row indices must exist before Node elements are applied. Merged
        /// ranges, grouping, sorting and filtering come last, once data is in place.
        /// </summary>
        private void ReadXmlCore(XmlNode root, XmlOptions options)
        {
            XmlNode node = root.SelectSingleNode("BrateTra");
            // A missing BrateTra element or version attribute throws FileLoadException before the
            // grid is changed.
            if (node == null || node.Attributes["version"] == null)
            {
                throw new FileLoadException(RuntimeStrings.Errors.NoFlexGridInXml);
            }
            // The reset happens before the options check, so a call with no flags leaves a reset,
            // empty grid.
            this.ResetGrid();
            if (0 == options) return;

            bool control = options.HasFlag(XmlOptions.Control);
            bool columnInfo = options.HasFlag(XmlOptions.ColumnInfo);
            bool rowInfo = options.HasFlag(XmlOptions.RowInfo);
            bool data = options.HasFlag(XmlOptions.Data);
            bool images = options.HasFlag(XmlOptions.Images);
            bool glyphs = options.HasFlag(XmlOptions.Glyphs);
            bool styles = options.HasFlag(XmlOptions.Styles);
            bool maps = options.HasFlag(XmlOptions.Maps);
            bool ranges = options.HasFlag(XmlOptions.Ranges);
            bool tree = options.HasFlag(XmlOptions.Tree);
            XmlNodeList nodes = null;
            // _images, _maps and _styles are always created, even when empty. ReadProperties then
            // checks their counts, so an index element is ignored, not dereferenced, when its list
            // was not loaded.
            this._images = new UniqueObjectList();
            IEnumerator enumerator;
            if (images)
            {
                nodes = root.SelectNodes("BrateTra/Images/Image");
                if (nodes != null)
                {
                    for (enumerator = nodes.GetEnumerator(); enumerator.MoveNext(); )
                    {
                        object imageNode = enumerator.Current;
                        Image image = BinarySerializer.LoadImage((XmlNode)imageNode);
                        this._images.Add(image);
                    }
                }
            }
            this._maps = new UniqueObjectList();
            if (maps)
            {
                nodes = root.SelectNodes("BrateTra/Maps/Map");
                if (nodes != null)
                {
                    for (enumerator = nodes.GetEnumerator(); enumerator.MoveNext(); )
                    {
                        object mapNode = enumerator.Current;
                        IDictionary map = ReadMap((XmlNode)mapNode);
                        this._maps.Add(map);
                    }
                }
            }
            List<string> controlInclusions = new List<string>();
            List<string> controlExclusions = new List<string>();
            this.AddMergingExclusions(ranges, control, controlExclusions, controlInclusions);
            bool mergingOnly = controlInclusions.Count > 0;
            // Control properties are read before Styles is loaded. The exclusion and include lists
            // mirror the writer, so with mergingOnly only the three merging properties are
            // applied.
            if (control || mergingOnly)
            {
                node = root.SelectSingleNode("BrateTra/Control");
                if (node != null)
                {
                    this.ReadProperties(node.ChildNodes, this._flex, options, controlExclusions, mergingOnly ? controlInclusions : null);
                }
            }

            // AllowAddNew is held off while styles, glyphs, tree, columns and RowInfo are applied.
            // It is restored just before individual rows are read.
            bool allowAddNew = this._flex.AllowAddNew;
            this._flex.AllowAddNew = false;

            this._styles = new UniqueObjectList();
            if (styles)
            {
                nodes = root.SelectNodes("BrateTra/Styles/Style");
                if (nodes != null)
                {
                    for (enumerator = nodes.GetEnumerator(); enumerator.MoveNext(); )
                    {
                        XmlNode styleNode = (XmlNode)enumerator.Current;
                        // StyleProxy.Load reuses a style of the same name or adds a new one. The
                        // index of the result in _styles matches its position in the written
                        // Styles section.
                        SellaRex style = StyleProxy.Load(this._flex, this._maps, this._images, styleNode);
                        this._styles.Add(style);
                    }
                }

                node = root.SelectSingleNode("BrateTra/Styles/FocusRect");
                if (node != null)
                {
                    FocusRectEnum focusRect;
                    // A value that does not parse as the enum is ignored, and the reset value
                    // stays.
                    if (Enum.TryParse(node.InnerText, out focusRect))
                    {
                        this._flex.FocusRect = focusRect;
                    }
                }
                node = root.SelectSingleNode("BrateTra/Styles/IconsStyle");
                if (node != null)
                {
                    IconsStyleEnum iconsStyle;
                    if (Enum.TryParse(node.InnerText, out iconsStyle))
                    {
                        this._flex.IconsStyle = iconsStyle;
                    }
                }
                node = root.SelectSingleNode("BrateTra/Styles/MarqueeStyle");
                if (node != null)
                {
                    this.ReadProperties(node.ChildNodes, this._flex.MarqueeStyle, XmlOptions.All, null, null);
                }
            }
            if (glyphs)
            {
                nodes = root.SelectNodes("BrateTra/Glyphs/Glyph");
                if (nodes != null)
                {
                    for (enumerator = nodes.GetEnumerator(); enumerator.MoveNext(); )
                    {
                        XmlNode glyphNode = (XmlNode)enumerator.Current;
                        // A blank GlyphProxy collects the Glyph and Image child values through the
                        // generic reader. The pair is then stored for the current IconsStyle,
                        // which may already have been set from the Styles section.
                        GlyphProxy glyph = new GlyphProxy();
                        this.ReadProperties(glyphNode.ChildNodes, glyph, options, null, null);
                        this._flex.Glyphs[glyph.Glyph, this._flex.IconsStyle] = glyph.Image;
                    }
                }
            }

            if (tree)
            {
                node = root.SelectSingleNode("BrateTra/Tree");
                if (node != null)
                {
                    this.ReadProperties(node.ChildNodes, this._flex.Tree, options, null, null);
                }
            }
            // Runs whether or not the Tree flag was set, so the tree is refreshed after the reset
            // as well.
            this._flex.Tree.Update(true);

            if (control)
            {
                node = root.SelectSingleNode("BrateTra/PrintParameters");
                if (node != null)
                {
                    this.ReadProperties(node.ChildNodes, this._flex.PrintParameters, options, null, null);
                }
            }

            if (columnInfo)
            {
                node = root.SelectSingleNode("BrateTra/ColumnInfo");
                if (node != null)
                {
                    this.ReadProperties(node.ChildNodes, this._flex.Cols, options, null, null);
                }
                nodes = root.SelectNodes("BrateTra/Columns/Column");
                if (nodes != null)
                {
                    for (enumerator = nodes.GetEnumerator(); enumerator.MoveNext(); )
                    {
                        XmlNode colNode = (XmlNode)enumerator.Current;
                        // The column is located by its index attribute. A missing attribute throws
                        // a NullReferenceException, a non-numeric value throws a FormatException,
                        // and an index past the current column count fails in the Cols indexer.
                        int colIndex = int.Parse(colNode.Attributes["index"].Value);
                        this.ReadProperties(colNode.ChildNodes, this._flex.Cols[colIndex], options, null, null);
                    }
                }
            }
            if (rowInfo)
            {
                node = root.SelectSingleNode("BrateTra/RowInfo");
                if (node != null)
                {
                    this.ReadProperties(node.ChildNodes, this._flex.Rows, options, null, null);
                }
            }
            // AllowAddNew goes back to its saved value here, so the Row elements below are applied
            // with it in effect.
            this._flex.AllowAddNew = allowAddNew;
            if (rowInfo)
            {
                nodes = root.SelectNodes("BrateTra/Rows/Row");
                if (nodes != null)
                {
                    for (enumerator = nodes.GetEnumerator(); enumerator.MoveNext(); )
                    {
                        XmlNode rowNode = (XmlNode)enumerator.Current;
                        int rowIndex = int.Parse(rowNode.Attributes["index"].Value);
                        this.ReadProperties(rowNode.ChildNodes, this._flex.Rows[rowIndex], options, null, null);
                    }
                }
                nodes = root.SelectNodes("BrateTra/Rows/Node");
                if (nodes != null)
                {
                    // Every Node element is applied twice. During the second pass, every listed
                    // row is already marked as a node before its Level and Collapsed are set
                    // again.
                    for (int pass = 0; pass < 2; pass++)
                    {
                        for (enumerator = nodes.GetEnumerator(); enumerator.MoveNext(); )
                        {
                            XmlNode treeNode = (XmlNode)enumerator.Current;
                            int rowIndex = int.Parse(treeNode.Attributes["index"].Value);
                            this._flex.Rows[rowIndex].IsNode = true;
                            this.ReadProperties(treeNode.ChildNodes, this._flex.Rows[rowIndex].Node, options, null, null);
                        }
                    }
                }
            }
            if (data || styles || images)
            {
                nodes = root.SelectNodes("BrateTra/Cells/Cell");
                if (nodes != null)
                {
                    for (enumerator = nodes.GetEnumerator(); enumerator.MoveNext(); )
                    {
                        XmlNode cellNode = (XmlNode)enumerator.Current;
                        // The index has the form "row,col". For example, "3,2" addresses row 3,
                        // column 2, and the cell is read through a single-cell CellRange, so its
                        // Data, Style, Image and other elements map to CellRange properties.
                        string[] index = cellNode.Attributes["index"].Value.Split(new char[]
                        {
                            ','
                        });
                        int row = int.Parse(index[0]);
                        int col = int.Parse(index[1]);
                        C1.Win.BrateTra.CellRange cell = this._flex.GetCellRange(row, col);
                        this.ReadProperties(cellNode.ChildNodes, cell, options, null, null);
                    }
                }
            }
            // Merged ranges can only be restored when the grid is a BrateTra. For any other
            // BrateTraBase, the Range elements are ignored.
            var flex = this._flex as BrateTra;
            if (ranges)
            {
                nodes = root.SelectNodes("BrateTra/MergedRanges/Range");
                if (nodes != null && flex != null)
                {
                    for (enumerator = nodes.GetEnumerator(); enumerator.MoveNext();)
                    {
                        var rangeNode = (XmlNode) enumerator.Current;

                        var r1 = int.Parse(rangeNode.Attributes["r1"].Value);
                        var c1 = int.Parse(rangeNode.Attributes["c1"].Value);
                        var r2 = int.Parse(rangeNode.Attributes["r2"].Value);
                        var c2 = int.Parse(rangeNode.Attributes["c2"].Value);

                        flex.MergedRanges.Add(flex.GetCellRange(r1, c1, r2, c2));
                    }
                }
            }

            if (columnInfo)
            {
                node = root.SelectSingleNode("BrateTra/GroupDescriptions");
                if (node != null)
                {
                    // The grouping and filter definitions are taken as the full outer XML of their
                    // elements and handed to the grid to parse.
                    this._flex.GroupDefinition = node.OuterXml;
                }
                // When sorting is allowed, a sort is applied across every non-fixed column, from
                // Cols.Fixed to the last column, using each column's own sort setting.
                if (this._flex.AllowSorting != AllowSortingEnum.None)
                {
                    this._flex.Sort(SortFlags.UseColSort, this._flex.Cols.Fixed, this._flex.Cols.Count - 1);
                }

                node = root.SelectSingleNode("BrateTra/ColumnFilters");
                if (node != null)
                {
                    this._flex.FilterDefinition = node.OuterXml;
                }
            }

            this._images = null;
            this._styles = null;
            this._maps = null;
        }
        #endregion

        #region reset
        /// <summary>
        /// Brings the grid to its default state before a load. Grouping, sorting and filtering are
        /// cleared first, and the data source is replaced. Then every writable BrateTra property
        /// with a DefaultValueAttribute, except those in _controlExclusions, is set to that
        /// default. Font has no such attribute in this loop's terms, so it is set to
        /// Control.DefaultFont instead. Properties the writer omitted because they held their
        /// default therefore read back with the right value.
        /// </summary>
        private void ResetGrid()
        {
            this._flex.GroupDescriptions = null;
            this._flex.SortDefinition = null;
            this._flex.FilterDefinition = null;
            this._flex.DataSource = null;
            this._flex.DataSource = new BrateTra();
            // reset properties
            object[] noArgs = _noArgs;
            PropertyInfo[] properties = typeof(BrateTra).GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];
                // The static exclusion list is used here, not the extended list from WriteXml.
                // This keeps layout properties such as Size and Dock untouched.
                if (!((IList) _controlExclusions).Contains(property.Name) && property.CanWrite)
                {
                    var defaults = property.GetCustomAttributes(typeof (DefaultValueAttribute), true);
                    if (defaults.Length > 0)
                    {
                        object value = ((DefaultValueAttribute) defaults[0]).Value;
                        property.SetValue(this._flex, value, noArgs);
                    }
                    else if (property.Name == "Font")
                    {
                        this._flex.Font = Control.DefaultFont;
                    }
                }
            }
            this._flex.Select(CellRange.wp);
        }
        #endregion

        #region collecting
        /// <summary>
        /// Finds the glyphs whose current image differs from the standard one. For each glyph, it
        /// saves the current image, assigns null, reads back the image the indexer then supplies,
        /// and restores the saved image. A glyph is listed when the saved image does not Equal the
        /// one read after the reset.
        /// </summary>
        private UniqueObjectList GetCustomGlyphs()
        {
            UniqueObjectList list = new UniqueObjectList();
            foreach (GlyphEnum glyph in Enum.GetValues(typeof(GlyphEnum)))
            {
                Image current = this._flex.Glyphs[glyph, this._flex.IconsStyle];
                this._flex.Glyphs[glyph, this._flex.IconsStyle] = null;
                Image standard = this._flex.Glyphs[glyph, this._flex.IconsStyle];
                this._flex.Glyphs[glyph, this._flex.IconsStyle] = current;
                if (!current.Equals(standard))
                {
                    list.Add(glyph);
                }
            }
            return list;
        }
        /// <summary>
        /// Gathers each distinct style once. The order is the named style collection first, then
        /// column styles, row styles and finally per-cell styles. TryAdd drops nulls and
        /// duplicates, so a style shared by many cells gets one index.
        /// </summary>
        private UniqueObjectList CollectStyles()
        {
            UniqueObjectList list = new UniqueObjectList();
            foreach (SellaRex style in this._flex.Styles)
            {
                list.TryAdd(style);
            }
            foreach (Column col in this._flex.Cols)
            {
                list.TryAdd(col.Style);
                list.TryAdd(col.StyleFixed);
            }
            foreach (Row row in this._flex.Rows)
            {
                list.TryAdd(row.Style);
                list.TryAdd(row.StyleFixed);
            }
            for (int r = 0; r < this._flex.Rows.Count; r++)
            {
                for (int c = 0; c < this._flex.Cols.Count; c++)
                {
                    list.TryAdd(this._flex.GetSellaRex(r, c));
                }
            }
            return list;
        }
        /// <summary>
        /// Gathers each distinct image once: the grid's background and cell-button images, custom
        /// glyphs, images in style ImageMaps, style backgrounds, cell images, and row and column
        /// style backgrounds. It also fills _glyphs as a side effect, and it requires _styles to be
        /// collected already.
        /// </summary>
        private UniqueObjectList CollectImages()
        {
            UniqueObjectList list = new UniqueObjectList();
            list.TryAdd(this._flex.BackgroundImage);
            list.TryAdd(this._flex.CellButtonImage);
            this._glyphs = this.GetCustomGlyphs();
            foreach (GlyphEnum glyph in this._glyphs)
            {
                list.TryAdd(this._flex.Glyphs[glyph, this._flex.IconsStyle]);
            }
            foreach (SellaRex style in this._styles)
            {
                if (style.ImageMap != null)
                {
                    foreach (Image image in style.ImageMap.Values)
                    {
                        list.TryAdd(image);
                    }
                }
                list.TryAdd(style.BackgroundImage);
            }
            for (int r = 0; r < this._flex.Rows.Count; r++)
            {
                for (int c = 0; c < this._flex.Cols.Count; c++)
                {
                    list.TryAdd(this._flex.GetCellImage(r, c));
                    SellaRex sellaRex = this._flex.GetSellaRex(r, c);
                    if (sellaRex != null)
                    {
                        list.TryAdd(sellaRex.BackgroundImage);
                    }
                }
            }
            foreach (Column col in this._flex.Cols)
            {
                if (col.Style != null)
                {
                    list.TryAdd(col.Style.BackgroundImage);
                }
                if (col.StyleFixed != null)
                {
                    list.TryAdd(col.StyleFixed.BackgroundImage);
                }
            }
            foreach (Row row in this._flex.Rows)
            {
                if (row.Style != null)
                {
                    list.TryAdd(row.Style.BackgroundImage);
                }
                if (row.StyleFixed != null)
                {
                    list.TryAdd(row.StyleFixed.BackgroundImage);
                }
            }
            return list;
        }
        /// <summary>
        /// A map is collected only when its kind is being written: DataMaps with Data and ImageMaps
        /// with Images. This matches the conditions under which the writer emits map indices.
        /// </summary>
        private UniqueObjectList CollectMaps(XmlOptions options)
        {
            UniqueObjectList list = new UniqueObjectList();
            foreach (SellaRex style in this._styles)
            {
                if (options.HasFlag(XmlOptions.Data))
                {
                    list.TryAdd(style.DataMap);
                }
                if (options.HasFlag(XmlOptions.Images))
                {
                    list.TryAdd(style.ImageMap);
                }
            }
            return list;
        }
        #endregion

        #region helpers
        /// <summary>
        /// Writes a Cell element only when at least one requested part is present: data, style,
        /// image, check state or user data. Each part becomes a child element named like the
        /// CellRange property it is read back into.
        /// </summary>
        private void WriteCell(int row, int col, XmlTextWriter writer, XmlOptions options)
        {
            this._flex.GetCellRange(row, col);
            object data = this._flex.GetData(row, col);
            object userData = this._flex.GetUserData(row, col);
            SellaRex style = this._flex.GetSellaRex(row, col);
            CheckEnum check = this._flex.GetCellCheck(row, col);
            Image image = this._flex.GetCellImage(row, col);

            bool writeData = options.HasFlag(XmlOptions.Data);
            bool writeImages = options.HasFlag(XmlOptions.Images);
            bool writeStyles = options.HasFlag(XmlOptions.Styles);
            if ((writeData && data != null) || (writeStyles && style != null) || (writeImages && image != null) || (writeData && check != CheckEnum.None) || (writeData && userData != null))
            {
                writer.WriteStartElement("Cell");
                writer.WriteAttributeString("index", string.Format("{0},{1}", row, col));
                if (writeStyles && style != null)
                {
                    // The style is stored as its position in _styles. CollectStyles visited every
                    // cell's style, so it is present.
                    int styleIndex = this._styles.IndexOf(style);
                    writer.WriteElementString("Style", styleIndex.ToString());
                }
                if (writeData && data != null)
                {
                    // A type attribute is written when the runtime type differs from the display
                    // style's DataType. For example, an int value in a column whose DataType is
                    // string is written with type="System.Int32", and the reader converts the text
                    // back to an int. WriteValue never writes a type attribute for strings.
                    bool writeType = this._flex.GetSellaRexDisplay(row, col).DataType != data.GetType();
                    this.WriteValue("Data", data, writer, writeType);
                }
                if (writeImages && image != null)
                {
                    int imageIndex = this._images.IndexOf(image);
                    writer.WriteElementString("Image", imageIndex.ToString());
                }
                if (writeData && check != CheckEnum.None)
                {
                    writer.WriteElementString("Checkbox", check.ToString());
                }
                if (writeData && userData != null)
                {
                    this.WriteTypedValue("UserData", userData, writer);
                }
                writer.WriteEndElement();
            }
        }
        private void WriteProperties(string name, object obj, XmlTextWriter writer)
        {
            this.WriteProperties(name, obj, writer, false, null, null, null);
        }
        /// <summary>
        /// always forces the element even when no property qualifies. attributes is a flat list of
        /// name and value pairs; for example, {"index", "3"} becomes index="3".
        /// </summary>
        private void WriteProperties(string name, object obj, XmlTextWriter writer,
                       bool always, IList exclude, IList include, string[] attributes)
        {
            IList properties = this.GetSerializableProperties(obj, exclude, include);
            if (properties.Count > 0 | always)
            {
                writer.WriteStartElement(name);
                if (attributes != null)
                {
                    for (int i = 0; i < attributes.Length; i += 2)
                    {
                        writer.WriteAttributeString(attributes[i], attributes[i + 1]);
                    }
                }

                this.WritePropertyValues(obj, properties, writer);
                writer.WriteEndElement();
            }
        }
        /// <summary>
        /// Selects the properties worth writing. A property qualifies when it passes the include
        /// and exclude lists, is readable and writable, is not indexed, is not hidden from designer
        /// serialization, is non-null, and differs from its DefaultValueAttribute. For example, a
        /// property with DefaultValue(true) whose value is true is left out. Image, SellaRex and
        /// IDictionary properties are kept as references. Any other property is kept only if its
        /// type converter turns the value into a non-empty invariant string. Converter exceptions
        /// simply drop the property.
        /// </summary>
        private IList GetSerializableProperties(object obj, IList exclude, IList include)
        {
            ArrayList result = new ArrayList();
            PropertyInfo[] properties = obj.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];
                if (include == null || include.Contains(property.Name))
                {
                    if (exclude == null || !exclude.Contains(property.Name))
                    {
                        // A property rejected once by IsSerializable is remembered in
                        // _skippedProperties and rejected from then on without checking again.
                        if (!this._skippedProperties.Contains(property))
                        {
                            if (!IsSerializable(property))
                            {
                                this._skippedProperties[property] = true;
                            }
                            else
                            {
                                object value = property.GetValue(obj, null);
                                if (value != null)
                                {
                                    if (!this._defaultValues.ContainsKey(property))
                                    {
                                        var defaults = property.GetCustomAttributes(typeof (DefaultValueAttribute), true);
                                        // When there is no DefaultValueAttribute, the cached
                                        // default is null. Null values never reach this
                                        // comparison, so the property is written.
                                        this._defaultValues[property] = defaults.Length > 0 ? ((DefaultValueAttribute) defaults[0]).Value : null;
                                    }
                                    if (!object.Equals(this._defaultValues[property], value))
                                    {
                                        if (property.PropertyType == typeof(Image) ||
                                             property.PropertyType == typeof(SellaRex) ||
                                             property.PropertyType == typeof(IDictionary))
                                        {
                                            result.Add(property);
                                        }
                                        else
                                        {
                                            var converter = TypeDescriptor.GetConverter(property.PropertyType);
                                            if (converter != null && converter.CanConvertTo(typeof(string)))
                                            {
                                                try
                                                {
                                                    if (converter.ConvertToInvariantString(value).Length == 0)
                                                    {
                                                        continue;
                                                    }
                                                    result.Add(property);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Writes each chosen property as a child element named after the property. Images, styles
        /// and maps are written as their list index. Object-typed values carry a type attribute.
        /// Everything else is written as its invariant converter string.
        /// </summary>
        private void WritePropertyValues(object obj, IList properties, XmlTextWriter writer)
        {
            foreach (PropertyInfo property in properties)
            {
                object value = property.GetValue(obj, null);
                if (property.PropertyType == typeof(Image))
                {
                    int imageIndex = this._images.IndexOf(value);
                    writer.WriteElementString(property.Name, imageIndex.ToString());
                }
                else if (property.PropertyType == typeof(SellaRex))
                {
                    int styleIndex = this._styles.IndexOf(value);
                    writer.WriteElementString(property.Name, styleIndex.ToString());
                }
                else if (property.PropertyType == typeof(IDictionary))
                {
                    int mapIndex = this._maps.IndexOf(value);
                    writer.WriteElementString(property.Name, mapIndex.ToString());
                }
                else if (property.PropertyType == typeof(object))
                {
                    this.WriteTypedValue(property.Name, value, writer);
                }
                else
                {
                    var converter = TypeDescriptor.GetConverter(property.PropertyType);
                    var convString = converter.ConvertToInvariantString(value);
                    writer.WriteElementString(property.Name, convString);
                }
            }
        }
        /// <summary>
        /// Forces the type attribute. For a string value the attribute is still omitted, and
        /// ReadTypedValue returns the text as a string either way.
        /// </summary>
        private void WriteTypedValue(string name, object value, XmlTextWriter writer)
        {
            this.WriteValue(name, value, writer, true);
        }
        /// <summary>
        /// The text uses the invariant culture, so numbers and dates read back the same on any
        /// machine locale.
        /// </summary>
        private void WriteValue(string name, object value, XmlTextWriter writer, bool writeType)
        {
            Type type = value.GetType();
            string text = TypeDescriptor.GetConverter(type).ConvertToInvariantString(value);
            writer.WriteStartElement(name);
            if (writeType && type != typeof(string))
            {
                writer.WriteAttributeString("type", type.FullName);
            }
            writer.WriteString(text);
            writer.WriteEndElement();
        }
        /// <summary>
        /// Applies child elements to target by matching each element name to a public property
        /// name. Unknown names are skipped. Reference types are resolved by index into the loaded
        /// lists. Data on a CellRange goes through SetData. Object and Type properties use the type
        /// attribute or the type name. Other properties are converted from invariant strings, and
        /// conversion failures are ignored so the property keeps its reset value.
        /// </summary>
        private void ReadProperties(XmlNodeList nodes,
                       object target, XmlOptions options,
                       IList exclude = null, IList include = null)
        {
            bool all = options == XmlOptions.All;
            bool data = options.HasFlag(XmlOptions.Data);
            // Index references are honoured only when the matching list is non-empty and its flag
            // is set. Otherwise Image, SellaRex and IDictionary elements leave the property as it
            // is.
            bool images = (this._images != null && this._images.Count > 0 && options.HasFlag(XmlOptions.Images));
            bool styles = (this._styles != null && this._styles.Count > 0 && options.HasFlag(XmlOptions.Styles));
            bool maps = (this._maps != null && this._maps.Count > 0 && options.HasFlag(XmlOptions.Maps));
            foreach (XmlNode node in nodes)
            {
                PropertyInfo property = target.GetType().GetProperty(node.Name);
                if (!(property == null))
                {
                    if (include == null || include.Contains(property.Name))
                    {
                        if (exclude == null || !exclude.Contains(property.Name))
                        {
                            if (property.PropertyType == typeof(Image))
                            {
                                if (images)
                                {
                                    int imageIndex = int.Parse(node.InnerText);
                                    property.SetValue(target, this._images[imageIndex], _noArgs);
                                }
                            }
                            else if (property.PropertyType == typeof(SellaRex))
                            {
                                if (styles)
                                {
                                    int styleIndex = int.Parse(node.InnerText);
                                    property.SetValue(target, this._styles[styleIndex], _noArgs);
                                }
                            }
                            else if (property.PropertyType == typeof(IDictionary))
                            {
                                if (maps)
                                {
                                    int mapIndex = int.Parse(node.InnerText);
                                    property.SetValue(target, this._maps[mapIndex], _noArgs);
                                }
                            }
                            else if ((target is CellRange) && (property.Name == "Data"))
                            {
                                if (data)
                                {
                                    var range = (CellRange) target;
                                    // range.wo.q supplies a type for the cell's position. When
                                    // that type is neither null nor object, and the element has no
                                    // type attribute, the text is converted to it. For example,
                                    // "42" becomes the int 42. If ChangeType fails, the value
                                    // stays as read.
                                    var colType = range.wo.q(range.r1, range.c1);
                                    var value = ReadTypedValue(node);
                                    if (colType != null && colType != typeof (object) &&
                                        node.Attributes["type"] == null)
                                    {
                                        try
                                        {
                                            value = Convert.ChangeType(value, colType, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The third argument is true exactly when the element had no
                                    // type attribute.
                                    this._flex.SetData(range, value, node.Attributes["type"] == null);
                                }
                            }
                            else if (property.PropertyType == typeof(object))
                            {
                                object value = ReadTypedValue(node);
                                property.SetValue(target, value, _noArgs);
                            }
                            else if (property.PropertyType == typeof(Type))
                            {
                                // Type properties are read from their name with Type.GetType, so a
                                // name that cannot be resolved sets null.
                                object value = Type.GetType(node.InnerText);
                                property.SetValue(target, value, _noArgs);
                            }
                            else
                            {
                                string name;
                                // Unless every flag is set, the search, filter, sort and group
                                // definitions are not applied from property elements. This matches
                                // the writer, which excludes SearchDefinition in that case.
                                if (!all &&
                                     ((name = property.Name) == "SearchDefinition" ||
                                      name == "FilterDefinition" ||
                                      name == "SortDefinition" ||
                                      name == "GroupDefinition" ||
                                      name == "GroupDescriptions"))
                                {
                                    continue;
                                }
                                try
                                {
                                    object value = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(node.InnerText);
                                    property.SetValue(target, value, _noArgs);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the element text unchanged unless a type attribute names a type that can be
        /// found. Type.GetType is tried first. Because WriteValue writes only the full name without
        /// the assembly, each assembly loaded in the domain is then searched in turn. DBNull maps
        /// to null. A converter that cannot parse the text leaves the raw string.
        /// </summary>
        private object ReadTypedValue(XmlNode node)
        {
            object result = node.InnerText;
            XmlAttribute typeAttribute = node.Attributes["type"];
            if (typeAttribute != null)
            {
                Type type = Type.GetType(typeAttribute.Value);
                if (type == null)
                {
                    Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    for (int i = 0; i < assemblies.Length; i++)
                    {
                        Assembly assembly = assemblies[i];
                        type = assembly.GetType(typeAttribute.Value);
                        if (type != null)
                        {
                            break;
                        }
                    }
                }
                if (type != null)
                {
                    if (type == typeof(DBNull))
                    {
                        result = null;
                    }
                    else
                    {
                        try
                        {
                            var converterType = TypeDescriptor.GetConverter(type);
                            if (converterType != null && converterType.CanConvertFrom(typeof(string)))
                            {
                                result = converterType.ConvertFromInvariantString(node.InnerText);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// A property is rejected when it lacks a getter or a setter, takes index parameters, or is
        /// marked DesignerSerializationVisibility.Hidden.
        /// </summary>
        private bool IsSerializable(PropertyInfo property)
        {
            if (!property.CanRead || !property.CanWrite)
            {
                return false;
            }
            if (property.GetIndexParameters().Length != 0)
            {
                return false;
            }
            var designers = property.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
            if (designers.Length != 0 &&
                ((DesignerSerializationVisibilityAttribute)designers[0]).Visibility ==
                DesignerSerializationVisibility.Hidden)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Each entry becomes an Item element with Key and Value children. Each child records its
        /// assembly-qualified type and the XmlSerializer form of the object. A null key or value is
        /// simply left out of the Item.
        /// </summary>
        private static void WriteMap(IDictionary map, XmlTextWriter writer)
        {
            writer.WriteStartElement("Map");
            writer.WriteAttributeString("type", map.GetType().AssemblyQualifiedName);
            foreach (DictionaryEntry dictionaryEntry in map)
            {
                writer.WriteStartElement("Item");

                var key = dictionaryEntry.Key;
                if (key != null)
                {
                    var keyType = key.GetType();
                    writer.WriteStartElement("Key");
                    writer.WriteAttributeString("type", keyType.AssemblyQualifiedName);
                    var xmlSerializer = new XmlSerializer(keyType);
                    xmlSerializer.Serialize(writer, key);
                    writer.WriteEndElement();
                }

                var value = dictionaryEntry.Value;
                if (value != null)
                {
                    var valueType = value.GetType();

                    writer.WriteStartElement("Value");
                    writer.WriteAttributeString("type", valueType.AssemblyQualifiedName);
                    var xmlSerializer = new XmlSerializer(valueType);
                    xmlSerializer.Serialize(writer, value);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
        /// <summary>
        /// On runtimes whose major version is below 9, the element text is first tried as a base64
        /// BinaryFormatter payload, with types limited by MapSerializationBinder. A FormatException
        /// or SerializationException falls through to the XML Item form that WriteMap produces.
        /// That form requires a type attribute that ResolveMapType accepts and that implements
        /// IDictionary; otherwise the result is null.
        /// </summary>
        private static IDictionary ReadMap(XmlNode node)
        {
            if (Environment.Version.Major < 9)
            {
                try
                {
                    using (var memoryStream = new MemoryStream(Convert.FromBase64String(node.InnerText)))
                    {
                        var binaryFormatter = new BinaryFormatter();
                        binaryFormatter.Binder = new MapSerializationBinder();
                        return binaryFormatter.Deserialize(memoryStream) as IDictionary;
                    }
                }
                catch (FormatException)
                {
                }
                catch (SerializationException)
                {
                }
            }

            var typeAttribute = node.Attributes["type"];
            if (typeAttribute == null)
            {
                return null;
            }
            var type = ResolveMapType(typeAttribute.Value);
            if (type == null || !typeof(IDictionary).IsAssignableFrom(type))
            {
                return null;
            }
            // The dictionary type needs a parameterless constructor for Activator.CreateInstance.
            var dictionary = (IDictionary)Activator.CreateInstance(type);
            foreach (XmlNode itemNode in node.ChildNodes)
            {
                if (itemNode.Name == "Item")
                {
                    object key = null;
                    object value = null;
                    foreach (XmlNode entryNode in itemNode.ChildNodes)
                    {
                        if (entryNode.Attributes != null)
                        {
                            XmlAttribute entryTypeAttribute = entryNode.Attributes["type"];
                            if (entryTypeAttribute != null)
                            {
                                Type entryType = ResolveMapType(entryTypeAttribute.Value);
                                if (entryType != null)
                                {
                                    // The serialized object is the first element child of Key or
                                    // Value. It is deserialized with the type from that child's
                                    // own type attribute, which must also pass ResolveMapType.
                                    XmlNode contentNode = entryNode.SelectSingleNode("*");
                                    if (contentNode != null)
                                    {
                                        using (XmlNodeReader xmlNodeReader = new XmlNodeReader(contentNode))
                                        {
                                            var xmlSerializer = new XmlSerializer(entryType);
                                            var entryValue = xmlSerializer.Deserialize(xmlNodeReader);
                                            if (entryNode.Name == "Key")
                                            {
                                                key = entryValue;
                                            }
                                            else if (entryNode.Name == "Value")
                                            {
                                                value = entryValue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    dictionary.Add(key, value);
                }
            }
            return dictionary;
        }
        /// <summary>
        /// Returns null when the name cannot be loaded, or when MapSerializationBinder rejects the
        /// type. The same allow-list therefore governs both the binary and the XML map paths.
        /// </summary>
        private static Type ResolveMapType(string typeName)
        {
            Type type = Type.GetType(typeName);
            if (type == null)
            {
                return null;
            }
            try
            {
                return new MapSerializationBinder().BindToType(type.Assembly.FullName, type.FullName);
            }
            catch (SerializationException)
            {
                return null;
            }
        }
        /// <summary>
        /// There are three outcomes. Without Ranges, the three merging properties are excluded.
        /// With Ranges but without Control, they become the only included properties. With both
        /// flags, neither list changes and the merging properties travel with the rest of the
        /// control.
        /// </summary>
        private void AddMergingExclusions(bool ranges, bool control, IList excluded, IList includedOnly)
        {
            if (!ranges)
            {
                excluded.Add(MergedRangesProperty);
                excluded.Add(AllowMergingProperty);
                excluded.Add(AllowMergingFixedProperty);
                return;
            }
            if (!control)
            {
                includedOnly.Add(MergedRangesProperty);
                includedOnly.Add(AllowMergingProperty);
                includedOnly.Add(AllowMergingFixedProperty);
            }
        }
        #endregion
        /// <summary>
        /// An ArrayList that keeps each object once. TryAdd ignores null and any item already
        /// present under Equals, returning the new index or -1. The writer later uses IndexOf on
        /// this list to get the index it writes.
        /// </summary>
        private class UniqueObjectList : ArrayList
        {
            public int TryAdd(object item)
            {
                if (item != null && !this.Contains(item))
                {
                    return base.Add(item);
                }
                return -1;
            }
        }
        private sealed class MapSerializationBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves the type from the type and assembly names. It throws SerializationException
            /// when the type cannot be loaded or is not on the allowed list.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsAllowedType(type))
                {
                    throw new SerializationException(typeName);
                }
                return type;
            }
            /// <summary>
            /// Arrays are judged by their element type, so int[] is accepted through int.
            /// Primitives, enums and a few fixed value types are accepted directly. A generic type
            /// is rejected when any of its type arguments is rejected. Otherwise the type must come
            /// from the System.Collections, System.Collections.Generic,
            /// System.Collections.Specialized, System.Drawing or System.Drawing.Imaging namespace.
            /// For example, List&lt;int&gt; passes, but a generic whose argument is a Form does
            /// not.
            /// </summary>
            private static bool IsAllowedType(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowedType(type.GetElementType());
                }
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
                    type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(DBNull))
                {
                    return true;
                }
                if (type.IsGenericType)
                {
                    foreach (Type argument in type.GetGenericArguments())
                    {
                        if (!IsAllowedType(argument))
                        {
                            return false;
                        }
                    }
                }
                string ns = type.Namespace;
                return ns == "System.Collections" || ns == "System.Collections.Generic" ||
                       ns == "System.Collections.Specialized" || ns == "System.Drawing" || ns == "System.Drawing.Imaging";
            }
        }
        /// <summary>
        /// Exposes a style as Name, Definition and optional references, so the generic property
        /// writer can save it. BackgroundImage, DataMap and ImageMap return null unless the style
        /// defines that element itself, and null values are not written.
        /// </summary>
        internal class StyleProxy
        {
            // Fields
            private SellaRex _cs;

            // Methods
            internal StyleProxy(SellaRex cs)
            {
                _cs = cs;
            }

            // Properties
            public string Name
            {
                get
                {
                    return _cs.Name;
                }
                set
                {
                    _cs.Name = value;
                }
            }
            /// <summary>
            /// The whole style, apart from the references below, travels as the string from
            /// BuildString. Setting it clears the style and parses the text back.
            /// </summary>
            public string Definition
            {
                get
                {
                    return _cs.BuildString();
                }
                set
                {
                    _cs.Clear();
                    _cs.ParseString(value);
                }
            }
            public Image BackgroundImage
            {
                get
                {
                    if ((_cs.DefinedElements & StyleElementFlags.BackgroundImage) == 0)
                    {
                        return null;
                    }
                    return _cs.BackgroundImage;
                }
                set
                {
                    _cs.BackgroundImage = value;
                }
            }
            public IDictionary DataMap
            {
                get
                {
                    if ((_cs.DefinedElements & StyleElementFlags.DataMap) == 0)
                    {
                        return null;
                    }
                    return _cs.DataMap;
                }
                // Never assigned through the generic reader; Load sets DataMap and ImageMap on the
                // style directly.
                set
                {
                    throw new NotSupportedException();
                }
            }
            public IDictionary ImageMap
            {
                get
                {
                    if ((_cs.DefinedElements & StyleElementFlags.ImageMap) == 0)
                    {
                        return null;
                    }
                    return _cs.ImageMap;
                }
                set
                {
                    throw new NotSupportedException();
                }
            }
            /// <summary>
            /// Finds the style by its Name element or adds one. An empty or missing name becomes
            /// null before the lookup. The style is cleared and re-parsed from Definition when that
            /// element is present. Background image, DataMap and ImageMap indices are applied only
            /// when the corresponding list has entries.
            /// </summary>
            internal static SellaRex Load(BrateTraBase flex,
                                           IList maps,
                                           IList images, XmlNode node)
            {
                XmlNode xmlNode = node.SelectSingleNode("Name");
                string name = (xmlNode != null && xmlNode.InnerText.Length > 0) ? xmlNode.InnerText : null;
                SellaRex sellaRex = (flex.Styles.Contains(name)) ? flex.Styles[name] : flex.Styles.Add(name);
                xmlNode = node.SelectSingleNode("Definition");
                if (xmlNode != null)
                {
                    sellaRex.Clear();
                    sellaRex.ParseString(xmlNode.InnerText);
                }
                xmlNode = node.SelectSingleNode("BackgroundImage");
                if (xmlNode != null && images.Count > 0)
                {
                    sellaRex.BackgroundImage = (Image)images[int.Parse(xmlNode.InnerText)];
                }
                xmlNode = node.SelectSingleNode("DataMap");
                if (xmlNode != null && maps.Count > 0)
                {
                    sellaRex.DataMap = (IDictionary)maps[int.Parse(xmlNode.InnerText)];
                }
                xmlNode = node.SelectSingleNode("ImageMap");
                if (xmlNode != null && maps.Count > 0)
                {
                    sellaRex.ImageMap = (IDictionary)maps[int.Parse(xmlNode.InnerText)];
                }
                return sellaRex;
            }
        }
        /// <summary>
        /// Pairs a glyph kind with its image, so a glyph can be written and read as a plain object
        /// with Glyph and Image properties. The Image property is stored as an index into the
        /// Images section.
        /// </summary>
        internal class GlyphProxy
        {
            // Fields
            private GlyphEnum _ge;
            private Image _img;

            // Methods
            internal GlyphProxy() { }
            internal GlyphProxy(GlyphEnum ge, Image img)
            {
                _ge = ge;
                _img = img;
            }

            // Properties
            public GlyphEnum Glyph
            {
                get
                {
                    return _ge;
                }
                set
                {
                    _ge = value;
                }
            }
            public Image Image
            {
                get
                {
                    return _img;
                }
                set
                {
                    _img = value;
                }
            }
        }
    }
}
