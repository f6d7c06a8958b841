/*
 * Writes a grid's settings, styles, images, maps, glyphs, rows, columns, cells and merged ranges
 * to XML and reads them back, with XmlOptions flags choosing which sections take part. Saving
 * first gathers the styles, images and maps in use into de-duplicated lists. Elements then refer
 * to those objects by list position, and the lists are written as sections of their own. Loading
 * rebuilds the lists first, in document order, so the stored positions resolve to the matching
 * objects. Ordinary properties travel through reflection and TypeConverter invariant strings; on
 * save, read-only, hidden, null or default-valued ones and names in exclusion lists are skipped.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using C1.Win.Util;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Wraps one grid together with property caches that last as long as the instance. Save and
    /// LoadInternal share the _images, _styles and _maps fields, which hold meaningful content only
    /// while one of those calls is running.
    /// </summary>
    internal class GridXmlSerializer
    {
        /// <summary>Properties list - do not save in the grid control</summary>
        static string[] _plxGrid = new string[] { "Styles", "ComboBoxEditor", "StyleInfo",
                                                   "ColumnInfo", "DataSource",
                                                   "Anchor", "Dock", "Location", "Name", "Size",
                                                   "TabIndex", "TabStop", "Enabled", "Visible" };
        /// <summary>Properties list - do not save in ChildTreeControl</summary>
        static string[] _plxTree = new string[] {  "NodeImageCollapsed", "NodeImageExpanded" };
        /// <summary>Properties list - do not save in Columns/Rows</summary>
        static string[] _plxRowCol = new string[] { "WidthDisplay", "HeightDisplay", 
                                                   "TextAlign", "TextAlignFixed",
                                                   "ImageAlign", "ImageAlignFixed", "ImageAndText",
                                                   "DataMap", "ImageMap",
                                                   "Caption", "DataType", "Format", "EditMask", "Editor" };
        /// <summary>Properties list - do not save in Styles</summary>
        static string[] _plxStyles = new string[] {};
        /// <summary>Properties list - do not save in Nodes/Rows</summary>
        static string[] _pliNode = new string[] { "Level", "Collapsed" };

        /// <summary>
        /// The grid whose state is written out or replaced; all reflection reads and writes go
        /// against it.
        /// </summary>
        BrateTraBase _flex;
        /// <summary>
        /// Index tables: the XML stores positions in these lists instead of the objects themselves.
        /// _customGlyphs is filled by BuildImageList and read later in Save to write the Glyphs
        /// section.
        /// </summary>
        UniqueElementList _images, _styles, _maps, _customGlyphs;
        /// <summary>
        /// Caches keyed by PropertyInfo that persist between calls: _piDefVal holds each property's
        /// DefaultValueAttribute value (or null), and _piExclude marks properties IsPersistable
        /// rejected so their attributes are not inspected again.
        /// </summary>
        Hashtable _piDefVal, _piExclude;
        /// <summary>
        /// Shared empty index-argument array for PropertyInfo.SetValue on non-indexed properties.
        /// </summary>
        static object[] _noIndex = new object[0];

        /// <summary>
        /// ArrayList whose positions double as the indices written to XML; IndexOf returns -1 for
        /// anything not in the list, and that -1 is what gets written then.
        /// </summary>
        class UniqueElementList : ArrayList
        {
            /// <summary>Adds an element if it's not null and does not exist in the list.</summary>
            public int AddUnique(object obj)
            {
                // Null is never added, and Contains compares with Equals, so equal objects share
                // one slot; e.g. adding image A, then null, then A again leaves a one-element list
                // and returns 0, -1, -1.
                if (obj != null && !Contains(obj))
                    return base.Add(obj);
                return -1;
            }
        }

        [Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
        internal class StyleProxy
        {
            /// <summary>
            /// The wrapped style; reflection over the proxy sees only the five public properties
            /// below instead of the style's own members.
            /// </summary>
            SellaRex _cs;

            internal StyleProxy(SellaRex cs)
            {
                _cs = cs;
            }

            public string Name
            {
                get { return _cs.Name; }
                set { _cs.Name = value; }
            }
            /// <summary>
            /// The whole style is round-tripped as one string; the setter clears the style first so
            /// elements missing from the string do not survive from before.
            /// </summary>
            public string Definition
            {
                get { return _cs.BuildString(); }
                set
                {
                    _cs.Clear();
                    _cs.ParseString(value);
                }
            }
            /// <summary>
            /// Returns null unless this style defines its own background image, so an image reached
            /// only through inheritance is neither listed nor saved for this style.
            /// </summary>
            public Image BackgroundImage
            {
                get
                {
                    return (_cs.DefinedElements & StyleElementFlags.BackgroundImage) == 0 
                        ? null 
                        : _cs.BackgroundImage;
                }
                set { _cs.BackgroundImage = value; }
            }
            /// <summary>
            /// Uses the same defined-elements check as BackgroundImage. The setter throws because
            /// map values are assigned by Load below and not through reflection.
            /// </summary>
            public IDictionary DataMap
            {
                get
                {
                    return (_cs.DefinedElements & StyleElementFlags.DataMap) == 0
                        ? null
                        : _cs.DataMap;
                }
                set { throw new NotSupportedException(); }
            }
            public IDictionary ImageMap
            {
                get
                {
                    return (_cs.DefinedElements & StyleElementFlags.ImageMap) == 0
                        ? null
                        : _cs.ImageMap;
                }
                set { throw new NotSupportedException(); }
            }

            /// <summary>
            /// Reads one Style element written by Save and returns the grid style it applies to,
            /// reusing an existing style with the same name or adding one. Images and maps must
            /// already be loaded, because the element stores indices into those lists.
            /// </summary>
            internal static SellaRex Load(BrateTraBase flex, IList maps, IList images, XmlNode node)
            {
                XmlNode n = node.SelectSingleNode("Name");
                // An empty Name element is treated like a missing one and yields null.
                string name = n != null && n.InnerText.Length > 0 ? n.InnerText : null;

                SellaRex cs = flex.Styles.Contains(name) 
                    ? flex.Styles[name] 
                    : flex.Styles.Add(name);

                // Definition
                n = node.SelectSingleNode("Definition");
                // Definition is applied before the image and maps, so its Clear call does not wipe
                // them.
                if (n != null)
                {
                    cs.Clear();
                    cs.ParseString(n.InnerText);
                }

                // BackgroundImage
                n = node.SelectSingleNode("BackgroundImage");
                // The number is a position in the images list rebuilt from the Images section.
                if (n != null)
                    cs.BackgroundImage = (Image)images[int.Parse(n.InnerText)];

                // DataMap
                n = node.SelectSingleNode("DataMap");
                if (n != null)
                {
                    int mapIndex = int.Parse(n.InnerText);
                    // Out-of-range indices are ignored. Save writes -1 for a map that BuildMapList
                    // left out (e.g. a DataMap when Data was not requested), so that case leaves
                    // the map unset.
                    if (mapIndex >= 0 && mapIndex < maps.Count)
                        cs.DataMap = (IDictionary)maps[mapIndex];
                }

                // ImageMap
                n = node.SelectSingleNode("ImageMap");
                if (n != null)
                {
                    int mapIndex = int.Parse(n.InnerText);
                    if (mapIndex >= 0 && mapIndex < maps.Count)
                        cs.ImageMap = (IDictionary)maps[mapIndex];
                }

                return cs;
            }
        }

        /// <summary>
        /// Pairs a glyph slot with its image so the generic property writer can save it as a Glyph
        /// element and LoadObject can fill it back in; the parameterless constructor serves
        /// loading.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
        internal class GlyphProxy
        {
            GlyphEnum _ge;
            Image _img;

            internal GlyphProxy()
            { 
            }

            internal GlyphProxy(GlyphEnum ge, Image img)
            {
                _ge = ge;
                _img = img;
            }

            public GlyphEnum Glyph
            {
                get { return _ge; }
                set { _ge = value; }
            }
            public Image Image
            {
                get { return _img; }
                set { _img = value; }
            }
        }

        /// <summary>
        /// The caches start empty and are reused for every later Save and Load on this instance.
        /// </summary>
        internal GridXmlSerializer(BrateTraBase flex)
        {
            _flex = flex;
            _piDefVal = new Hashtable();
            _piExclude = new Hashtable();
        }

        #region developer interface: Load/Save grid

        /// <summary>
        /// Saves this instance to the specified XML.
        /// </summary>
        internal void Save(XmlTextWriter w, XmlOptions options)
        {
            // all is true only for exactly XmlOptions.All; the other flags are tested one by one
            // so any combination can be requested.
            bool all    = (options == XmlOptions.All);
            bool isCtrl = options.HasFlag(XmlOptions.Control);
            bool isCols = options.HasFlag(XmlOptions.ColumnInfo);
            bool isRows = options.HasFlag(XmlOptions.RowInfo);
            bool isData = options.HasFlag(XmlOptions.Data);
            bool isImgs = options.HasFlag(XmlOptions.Images);
            bool isGlyh = options.HasFlag(XmlOptions.Glyphs);
            bool isStyl = options.HasFlag(XmlOptions.Styles);
            bool isMaps = options.HasFlag(XmlOptions.Maps);
            bool isRngs = options.HasFlag(XmlOptions.Ranges);
            bool isTree = options.HasFlag(XmlOptions.Tree);

            // build lists of excluded properties for serializing
            var plxGrid = new List<string>(_plxGrid);
            // Without column info, the filter, sort and group definitions are also left out of the
            // Control element.
            if (!isCols)
            {
                plxGrid.Add("FilterDefinition");
                plxGrid.Add("SortDefinition");
                plxGrid.Add("GroupDefinition");
                plxGrid.Add("GroupDescriptions");
            }
            // SearchDefinition is saved only under All, matching LoadObject, which skips it
            // otherwise.
            if (!all)
            {
                plxGrid.Add("SearchDefinition");
            }

            // Per-call copies, so the flags add names without altering the static lists.
            var plxRowCol = new List<string>(_plxRowCol);
            // Without styles there is no Styles section to hold indices, so row and column Style
            // references are dropped.
            if (!isStyl)
            {
                plxRowCol.Add("Style");
            }
            if (!isMaps || !isImgs)
            {
                plxRowCol.Add("ImageMap");
            }
            if (!isMaps || !isData)
            {
                plxRowCol.Add("DataMap");
            }

            // Styles lose their ImageMap when images are not saved.
            var plxStyles = new List<string>(_plxStyles);
            if (!isImgs)
            {
                plxStyles.Add("ImageMap");
            }

            // make sure styles list does not contain unused styles!
            _flex.Styles.ClearUnused();

            // build lists of images and styles used in the grid
            _styles = BuildStyleList();
            // Order matters: BuildImageList walks _styles and also fills _customGlyphs, and
            // BuildMapList walks _styles, so the style list must exist first.
            _images = BuildImageList();
            _maps   = BuildMapList(options);

            // start document
            w.WriteStartElement("BrateTra");
            // Load checks only that this attribute is present, not its value.
            w.WriteAttributeString("version", _flex.GetType().Assembly.GetName().Version.ToString());

            List<string> exclude = new List<string>();
            // When ranges are off, the three merging names are appended to plxGrid as exclusions.
            // When ranges are on but Control is off, they land in the list called exclude, which
            // is then passed as the include filter. A Control element holding only the merging
            // settings is therefore still written.
            FillListsForMergedRanges(isRngs, isCtrl, plxGrid, exclude);
            bool rangesProperties = exclude.Count > 0;
            // write grid properties
            if (isCtrl || rangesProperties)
            {
                SaveObject("Control", _flex, w, true, plxGrid, rangesProperties ? exclude : null, null);
            }
            // saveEmpty is false here, so no Tree element appears when every tree property is at
            // its default.
            if (isTree)
            {
                SaveObject("Tree", _flex.Tree, w, false, _plxTree, null, null);
            }
            if (isCtrl)  // write 'PrintParameters' properties
            {
                SaveObject("PrintParameters", _flex.PrintParameters, w);
            }

            // write custom glyphs
            if (isGlyh && _customGlyphs.Count > 0)
            {
                // Only glyphs whose image differs from the default are listed; their images are
                // stored in the Images section and referenced by index.
                w.WriteStartElement("Glyphs");
                foreach (GlyphEnum ge in _customGlyphs)
                {
                    SaveObject("Glyph", new GlyphProxy(ge, _flex.Glyphs[ge]), w);
                }
                w.WriteEndElement();
            }

            // write columns
            if (isCols)
            {
                // ... grid col info (write custom Grid col properties, skip collection)
                SaveObject("ColumnInfo", _flex.Cols, w);

                // ... Grid filters
                _flex.WriteFilters(w);

                // ... Grid groups
                _flex.WriteGroups(w);

                // ... column collection
                w.WriteStartElement("Columns");
                // Each column carries an index attribute, and Load uses it to address the same
                // column position.
                foreach (Column col in _flex.Cols)
                {
                    SaveObject("Column", col, w, false, plxRowCol, null, new string[] { "index", col.Index.ToString() });
                }
                w.WriteEndElement();
            }

            // write rows:
            bool saveAllowAddNew = _flex.AllowAddNew;
            _flex.AllowAddNew = false; // do not add row when enumerating grid
            IList<GroupDescription> saveGroupDescriptions = _flex.GroupDescriptions;
            _flex.GroupDescriptions = null; // need valid index values for Rows[]!
            // Both grid settings changed above are put back in the finally block, even when
            // writing throws.
            try
            {
                if (isRows)
                {
                    // ... grid row info (write custom Grid row properties, skip collection)
                    SaveObject("RowInfo", _flex.Rows, w);

                    //...normal and data row collection
                    w.WriteStartElement("Rows");
                    foreach (Row row in _flex.Rows)
                    {
                        SaveObject("Row", row, w, false, plxRowCol, null, new string[] { "index", row.Index.ToString() });
                        // Node state goes into a separate Node element after its Row, with the
                        // same index; _pliNode is passed as the include list, so only Level and
                        // Collapsed are considered.
                        if (row.IsNode)
                        {
                            // write node
                            SaveObject("Node", row.Node, w, false, null, _pliNode, new string[] { "index", row.Index.ToString() });
                        }
                    }
                    w.WriteEndElement();
                }

                // write the cells in a Cells element
                if (isData || isStyl || isImgs)
                {
                    w.WriteStartElement("Cells");
                    // Every cell is visited, fixed ones included; SaveCell writes nothing for
                    // cells with no requested content.
                    for (int r = 0; r < _flex.Rows.Count; r++)
                    {
                        for (int c = 0; c < _flex.Cols.Count; c++)
                        {
                            SaveCell(r, c, w, options);
                        }
                    }
                    w.WriteEndElement();
                }
            }
            finally
            {
                // restore grid state
                _flex.AllowAddNew = saveAllowAddNew;
                _flex.GroupDescriptions = saveGroupDescriptions;
            }

            // write styles
            if (isStyl)
            {
                w.WriteStartElement("Styles");
                // Styles are written after the cells that refer to them. The indices still hold
                // because _styles was fixed before writing began, and SaveCell and SaveObjectProps
                // only look positions up in it.
                foreach (SellaRex cs in _styles)
                {
                    // saveEmpty is true, so each list entry yields one Style element even with
                    // nothing to write; element order therefore equals style index on load.
                    SaveObject("Style", new StyleProxy(cs), w, true, plxStyles, null, null);
                }
                w.WriteEndElement();
            }

            // write images
            if (isImgs && _images.Count > 0)
            {
                w.WriteStartElement("Images");
                // One element per list entry, in list order; Load rebuilds the list in the same
                // order so indices line up.
                foreach (Image img in _images)
                {
                    w.WriteStartElement("Image");
                    BinarySerializer.SaveImage(w, img);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }

            // write maps
            if (isMaps && _maps.Count > 0)
            {
                w.WriteStartElement("Maps");
                foreach (IDictionary map in _maps)
                {
                    w.WriteStartElement("Map");
                    // Each map is stored as a base64 BinaryFormatter payload.
                    SaveBinaryObject(map, w);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }

            // write Merged Ranges
            if (isRngs)
            {
                // Merged ranges exist only on the BrateTra type; other BrateTraBase grids write
                // none.
                var cFlexGrid = _flex as BrateTra;
                if (cFlexGrid != null && cFlexGrid._mergedRanges != null && cFlexGrid._mergedRanges.Count > 0)
                {
                    // Each range is written as its corner indices, r1/c1 for the top-left and
                    // r2/c2 for the bottom-right.
                    w.WriteStartElement(_mergedRangesProp);
                    foreach (CellRange cr in cFlexGrid._mergedRanges)
                    {
                        w.WriteStartElement("Range");
                        w.WriteAttributeString("r1", cr.r1.ToString());
                        w.WriteAttributeString("c1", cr.c1.ToString());
                        w.WriteAttributeString("r2", cr.r2.ToString());
                        w.WriteAttributeString("c2", cr.c2.ToString());
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
            }

            // finished...
            w.WriteEndElement();

            // cleanup
            _images = null;
            _styles = null;
            _maps = null;
        }

        /// <summary>
        /// Loads the specified XML into this instance.
        /// </summary>
        internal void Load(XmlNode doc, XmlOptions options)
        {
            // BeginUpdate and EndUpdate bracket the whole load, and EndUpdate runs even if loading
            // throws.
            try
            {
                _flex.BeginUpdate();
                LoadInternal(doc, options);
            }
            finally
            {
                _flex.EndUpdate();
            }
        }

        /// <summary>
        /// Loads the specified XML into this instance.
        /// </summary>
        private void LoadInternal(XmlNode doc, XmlOptions options)
        {
            // Get top level node/check version
            XmlNode root = doc.SelectSingleNode("BrateTra");
            // XML without a BrateTra root carrying a version attribute is rejected before the grid
            // is touched; the version value is not compared.
            if (root == null || (root.Attributes["version"]) == null)
            {
                 // loading grid from incompatible XML file
                 throw new FileLoadException(RuntimeStrings.Errors.NoFlexGridInXml);
            }

            // reset the grid's internal structures
            ResetControl();

            // this feature is for internal use only (non-documented)
            if (options == XmlOptions.None)
            {
                // load grid with default data
                return;
            }

            // By this point the grid has been reset, so every section the flags leave out ends up
            // with default values instead of the grid's previous ones.
            bool isCtrl = options.HasFlag(XmlOptions.Control);
            bool isCols = options.HasFlag(XmlOptions.ColumnInfo);
            bool isRows = options.HasFlag(XmlOptions.RowInfo);
            bool isData = options.HasFlag(XmlOptions.Data);
            bool isImgs = options.HasFlag(XmlOptions.Images);
            bool isGlyh = options.HasFlag(XmlOptions.Glyphs);
            bool isStyl = options.HasFlag(XmlOptions.Styles);
            bool isMaps = options.HasFlag(XmlOptions.Maps);
            bool isRngs = options.HasFlag(XmlOptions.Ranges);
            bool isTree = options.HasFlag(XmlOptions.Tree);

            XmlNodeList nl = null;

            #region get images, maps, glyphs
            // get image list
            _images = new UniqueElementList();
            // Images and maps come first because later sections refer to them by index. Plain Add
            // is used instead of AddUnique, so duplicate entries keep their positions and the
            // saved indices still match.
            if (isImgs)
            {
                nl = doc.SelectNodes("BrateTra/Images/Image");
                if (nl != null)
                {
                    foreach (XmlNode node in nl)
                    {
                        Image img = BinarySerializer.LoadImage(node);
                        _images.Add(img);
                    }
                }
            }

            // get map list
            _maps = new UniqueElementList();
            // Each Map element is decoded through LoadBinaryObject and appended in document order.
            if (isMaps)
            {
                nl = doc.SelectNodes("BrateTra/Maps/Map");
                if (nl != null)
                {
                    foreach (XmlNode node in nl)
                    {
                        IDictionary map = (IDictionary)LoadBinaryObject(node);
                        _maps.Add(map);
                    }
                }
            }
            #endregion

            #region Loading grid properties and merged ranges settings
            List<string> exclude = new List<string>();
            List<string> include = new List<string>();
            // Same helper as in Save, here with the roles matching the names: ranges off excludes
            // the merging properties; ranges on with Control off reads only those properties from
            // the Control element.
            FillListsForMergedRanges(isRngs, isCtrl, exclude, include);
            bool mergedProperties = include.Count > 0;
            // load control info and disable addnew
            if (isCtrl || mergedProperties)
            {
                // The Control element is read before the style list is rebuilt below, so a
                // SellaRex-typed control property is applied only if _styles already holds entries
                // at this point.
                XmlNode parent = doc.SelectSingleNode("BrateTra/Control");
                if (parent != null)
                    LoadObject(parent.ChildNodes, _flex, options, exclude, mergedProperties ? include : null);
            }
            #endregion

            // change grid state
            bool saveAllowAddNew = _flex.AllowAddNew;
            // AllowAddNew stays off while styles, glyphs, tree, print settings, columns and row
            // info are applied; it is put back before individual rows are addressed.
            _flex.AllowAddNew = false;

            // get style list
            _styles = new UniqueElementList();
            if (isStyl)
            {
                nl = doc.SelectNodes("BrateTra/Styles/Style");
                if (nl != null)
                {
                    foreach (XmlNode style in nl)
                    {
                        // Each style is merged into the grid's collection by name and appended in
                        // document order, so Style indices resolve to the same entries.
                        SellaRex cs = StyleProxy.Load(_flex, _maps, _images, style);
                        _styles.Add(cs);
                    }
                }
            }

            // get glyphs
            if (isGlyh)
            {
                nl = doc.SelectNodes("BrateTra/Glyphs/Glyph");
                if (nl != null)
                {
                    foreach (XmlNode node in nl)
                    {
                        // Glyph and Image are filled through reflection; the image resolves only
                        // when images were loaded, otherwise it stays null.
                        GlyphProxy gr = new GlyphProxy();
                        LoadObject(node.ChildNodes, gr, options);
                        _flex.Glyphs[gr.Glyph] = gr.Image;
                    }
                }
            }

            // load tree data
            if (isTree)
            {
                XmlNode parent = doc.SelectSingleNode("BrateTra/Tree");
                if (parent != null)
                    LoadObject(parent.ChildNodes, _flex.Tree, options, null, null);
            }
            // The tree is refreshed whether or not tree settings were read.
            _flex.Tree.Update(true);

            // load print parameters
            if (isCtrl)
            {
                XmlNode parent = doc.SelectSingleNode("BrateTra/PrintParameters");
                if (parent != null)
                    LoadObject(parent.ChildNodes, _flex.PrintParameters, options);
            }

            // load grid col info (invisible)
            if (isCols)
            {
                // Collection-level column settings are applied before individual columns are
                // addressed by index.
                XmlNode parent = doc.SelectSingleNode("BrateTra/ColumnInfo");
                if (parent != null)
                    LoadObject(parent.ChildNodes, _flex.Cols, options);
            }

            // load column collection
            if (isCols)
            {
                nl = doc.SelectNodes("BrateTra/Columns/Column");
                if (nl != null)
                {
                    foreach (XmlNode node in nl)
                    {
                        // The index attribute, e.g. "3", selects Cols[3]; the child elements are
                        // applied to that column.
                        int c = int.Parse(node.Attributes["index"].Value);
                        LoadObject(node.ChildNodes, _flex.Cols[c], options);
                    }
                }
            }

            // load grid row info (invisible)
            if (isRows)
            {
                XmlNode parent = doc.SelectSingleNode("BrateTra/RowInfo");
                if (parent != null)
                    LoadObject(parent.ChildNodes, _flex.Rows, options);
            }

            // restore grid state
            _flex.AllowAddNew = saveAllowAddNew;

            if (isRows)
            {
                // load row collection
                nl = doc.SelectNodes("BrateTra/Rows/Row");
                if (nl != null)
                {
                    foreach (XmlNode node in nl)
                    {
                        // The index attribute selects the row, in the same way as for columns.
                        int r = int.Parse(node.Attributes["index"].Value);
                        LoadObject(node.ChildNodes, _flex.Rows[r], options);
                    }
                }

                // load nodes: first nodes, then child nodes (to build trees ok)
                nl = doc.SelectNodes("BrateTra/Rows/Node");
                if (nl != null)
                {
                    // The whole Node list is applied twice. On the second pass every listed row is
                    // already a node, so settings that depend on other rows being nodes find them
                    // in place.
                    for (int pass = 0; pass < 2; pass++)
                    {
                        foreach (XmlNode node in nl)
                        {
                            int r = int.Parse(node.Attributes["index"].Value);
                            // IsNode is set first, so the row exposes a Node object for LoadObject
                            // to fill.
                            _flex.Rows[r].IsNode = true;
                            LoadObject(node.ChildNodes, _flex.Rows[r].Node, options);
                        }
                    }
                }
            }

            // load cell data/styles/images
            if (isData || isStyl || isImgs)
            {
                nl = doc.SelectNodes("BrateTra/Cells/Cell");
                if (nl != null)
                {
                    foreach (XmlNode node in nl)
                    {
                        // The index has the form "r,c"; e.g. "4,2" gives row 4, column 2.
                        string[] ind = node.Attributes["index"].Value.Split(',');
                        int r = int.Parse(ind[0]);
                        int c = int.Parse(ind[1]);

                        // Each cell is loaded through a single-cell CellRange, whose properties
                        // named like the child elements receive the values; Data is special-cased
                        // in LoadObject.
                        CellRange cell = _flex.GetCellRange(r, c);
                        LoadObject(node.ChildNodes, cell, options);
                    }
                }
            }

            // load ranges        
            BrateTra gridWithMergedCells = _flex as BrateTra;
            // Ranges are added only to a BrateTra grid; for other grids the section is ignored.
            if (isRngs)
            {
                nl = doc.SelectNodes("BrateTra/MergedRanges/Range");
                if (nl != null && gridWithMergedCells != null)
                {
                    foreach (XmlNode node in nl)
                    {
                        int r1 = int.Parse(node.Attributes["r1"].Value);
                        int c1 = int.Parse(node.Attributes["c1"].Value);
                        int r2 = int.Parse(node.Attributes["r2"].Value);
                        int c2 = int.Parse(node.Attributes["c2"].Value);
                        gridWithMergedCells.MergedRanges.Add(gridWithMergedCells.GetCellRange(r1, c1, r2, c2));
                    }
                }
            }

            if (isCols)
            {
                // load grouping
                XmlNode parent = doc.SelectSingleNode("BrateTra/GroupDescriptions");
                // The element's outer XML is handed to GroupDefinition as is.
                if (parent != null)
                    _flex.GroupDefinition = parent.OuterXml;

                // sort if necessary
                if (_flex.AllowSorting != AllowSorting.None)
                {
                    // The sort covers the first non-fixed column through the last, using each
                    // column's own sort setting; it runs after grouping and before filters are
                    // applied.
                    _flex.Sort(SortFlags.UseColSort, _flex.Cols.Fixed, _flex.Cols.Count - 1);
                }

                // load filters
                parent = doc.SelectSingleNode("BrateTra/ColumnFilters");
                if (parent != null)
                {
                    // Filters are applied last, again from the raw outer XML of their element.
                    _flex.FilterDefinition = parent.OuterXml;
                }
            }

            // cleanup
            _images = null;
            _styles = null;
            _maps = null;
        }

        #endregion

        #region helpers
        /// <summary>Resets the control to default settings.</summary>
        void ResetControl()
        {
            // Grouping, sorting and filtering are cleared before the data source is replaced.
            _flex.GroupDescriptions = null;

            _flex.SortDefinition = null;
            _flex.FilterDefinition = null;

            // reset the control (make sure this is visible in the Load event)
            _flex.DataSource = null;
            // The data source is first cleared, then set to a new, empty BrateTra.
            _flex.DataSource = new BrateTra();

            // reset all non-metafile properties to defaults
            object[] objEmptyIndex = new object[0];
            // Properties are read from the BrateTra type and set on _flex, skipping read-only ones
            // and names in _plxGrid. Those with a DefaultValueAttribute take that value, Font
            // falls back to Control.DefaultFont, and the rest keep their current value.
            PropertyInfo[] props = typeof(BrateTra).GetProperties();
            foreach (PropertyInfo pi in props)
            {
                if (!Array.Exists(_plxGrid, item => pi.Name == item) && pi.CanWrite)
                {
                    // reset to default value
                    object[] atts = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
                    if (atts.Length > 0)
                    {
                        object val = ((DefaultValueAttribute)atts[0]).Value;
                        pi.SetValue(_flex, val, objEmptyIndex);
                    }
                    else if (pi.Name == "Font")
                    {
                        // reset Font to control's default
                        _flex.Font = Control.DefaultFont;
                    }
                }
            }

            // cursor to start position
            _flex.Select(CellRange.Empty);
        }

        /// <summary>Retrieves a list of the non-standard glyphs used in the grid.</summary>
        UniqueElementList GetCustomGlyphs()
        {
            UniqueElementList list = new UniqueElementList();
            foreach (GlyphEnum glyph in Enum.GetValues(typeof(GlyphEnum)))
            {
                Image imgCustom = _flex.Glyphs[glyph];
                // Setting a glyph to null makes the indexer return the default image, which is
                // read before the custom one is put back. A glyph counts as custom when the two
                // images differ by Equals.
                _flex.Glyphs[glyph] = null; // allows removal of custom value
                Image imgDefault = _flex.Glyphs[glyph];
                _flex.Glyphs[glyph] = imgCustom; // remember to put custom value back ;-)
                if (!imgCustom.Equals(imgDefault))
                    list.Add(glyph);
            }
            return list;
        }
        /// <summary>Retrieves a list of the styles used in the grid.</summary>
        private UniqueElementList BuildStyleList()
        {
            // Collects the grid's named styles first, then column and row styles, then each cell's
            // style; AddUnique drops nulls and repeats, so each style gets a single index.
            UniqueElementList list = new UniqueElementList();

            // build list of styles used
            foreach (SellaRex cs in _flex.Styles)
            {
                list.AddUnique(cs);
            }

            foreach (Column col in _flex.Cols)
            {
                list.AddUnique(col.Style);
                list.AddUnique(col.StyleFixed);
            }
            foreach (Row row in _flex.Rows)
            {
                list.AddUnique(row.Style);
                list.AddUnique(row.StyleFixed);
            }

            for (int r = 0; r < _flex.Rows.Count; r++)
            {
                for (int c = 0; c < _flex.Cols.Count; c++)
                {
                    list.AddUnique(_flex.GetSellaRex(r, c));
                }
            }

            return list;
        }

        /// <summary>Retrieves a list of the images used in the grid.</summary>
        UniqueElementList BuildImageList()
        {
            // Relies on _styles already being built, and refreshes _customGlyphs as a side effect.
            UniqueElementList list = new UniqueElementList();

            // grid images
            list.AddUnique(_flex.BackgroundImage);
            list.AddUnique(_flex.CellButtonImage);

            // collect custom glyph list
            _customGlyphs = GetCustomGlyphs();
            // Custom glyph images are added so the Glyph elements can refer to them by index.
            foreach (GlyphEnum glyph in _customGlyphs)
            {
                list.AddUnique(_flex.Glyphs[glyph]);
            }

            // style images
            foreach (SellaRex cs in _styles)
            {
                // imagemap
                if (cs.ImageMap != null)
                {
                    // Every image in a style's ImageMap is collected so that no image the map
                    // refers to is missing from the list.
                    foreach (Image img in cs.ImageMap.Values)
                    {
                        list.AddUnique(img);
                    }
                }

                // background image
                list.AddUnique(cs.BackgroundImage);
            }

            // grid cell images
            for (int r = 0; r < _flex.Rows.Count; r++)
            {
                // Both the cell's own image and the background image of its style are collected.
                for (int c = 0; c < _flex.Cols.Count; c++)
                {
                    list.AddUnique(_flex.GetCellImage(r, c));
                    SellaRex cs = _flex.GetSellaRex(r, c);
                    if (cs != null)
                    {
                        list.AddUnique(cs.BackgroundImage);
                    }
                }
            }

            // col styles
            foreach (Column col in _flex.Cols)
            {
                if (col.Style != null)
                    list.AddUnique(col.Style.BackgroundImage);
                if (col.StyleFixed != null)
                    list.AddUnique(col.StyleFixed.BackgroundImage);
            }

            // row styles
            foreach (Row row in _flex.Rows)
            {
                if (row.Style != null)
                    list.AddUnique(row.Style.BackgroundImage);
                if (row.StyleFixed != null)
                    list.AddUnique(row.StyleFixed.BackgroundImage);
            }

            // done
            return list;
        }

        /// <summary>Retrieves a list of the maps used in the grid.</summary>
        UniqueElementList BuildMapList(XmlOptions options)
        {
            // DataMaps are collected only when Data is requested, and ImageMaps only when Images
            // is. A style map left out here gets index -1 on save, which StyleProxy.Load ignores.
            UniqueElementList list = new UniqueElementList();

            // build list from styles
            foreach (SellaRex cs in _styles)
            {
                if (options.HasFlag(XmlOptions.Data))
                    list.AddUnique(cs.DataMap);
                if (options.HasFlag(XmlOptions.Images))
                    list.AddUnique(cs.ImageMap);
            }

            // done
            return list;
        }

        /// <summary>
        /// Writes one Cell element with index "r,c", plus child elements for whichever of style,
        /// data, image, check state and user data are present and requested.
        /// </summary>
        private void SaveCell(int row, int col, XmlTextWriter w, XmlOptions options)
        {
            CellRange cell = _flex.GetCellRange(row, col);
            object val = _flex.GetData(row, col);
            object val2 = _flex.GetUserData(row, col);
            SellaRex cs = _flex.GetSellaRex(row, col);
            CheckEnum ck = _flex.GetCellCheck(row, col);
            Image img = _flex.GetCellImage(row, col);

            var isData = options.HasFlag(XmlOptions.Data);
            var isImgs = options.HasFlag(XmlOptions.Images);
            var isStyl = options.HasFlag(XmlOptions.Styles);

            // Example: with only the Styles flag set, a cell holding data but no style passes
            // every clause, so nothing is written.
            if ((!isData || val == null) &&
                (!isStyl || cs == null) &&
                (!isImgs || img == null) &&
                (!isData || ck == CheckEnum.None) &&
                (!isData || val2 == null))
            {
                return;
            }
            w.WriteStartElement("Cell");
            w.WriteAttributeString("index", string.Format("{0},{1}", row, col));

            // save style if not null
            if (isStyl && cs != null)
            {
                int index = _styles.IndexOf(cs);
                w.WriteElementString("Style", index.ToString());
            }

            // save data
            if (isData && val != null)
            {
                // Example: a 5 in an Int32 column gets no type attribute, while 2.5 there is
                // written with type="System.Double" so Load restores it as a double.
                bool saveType = _flex.GetSellaRexDisplay(row, col).DataType != val.GetType();  // store type only if it differs from the column's data type
                SaveTypedObject("Data", val, w, saveType);
            }

            // save image index
            if (isImgs && img != null)
            {
                int index = _images.IndexOf(img);
                w.WriteElementString("Image", index.ToString());
            }

            // save check flags
            if (isData && ck != CheckEnum.None)
            {
                w.WriteElementString("Checkbox", ck.ToString());
            }

            // save user data
            if (isData && val2 != null)
            {
                SaveTypedObject("UserData", val2, w);
            }

            w.WriteEndElement();
        }

        #endregion

        #region object streaming
        /// <summary>Stores the values of the properties of the given object to the XML document.</summary>
        void SaveObject(String name, object obj, XmlTextWriter w, bool saveEmpty)
        {
            SaveObject(name, obj, w, saveEmpty, null, null, null);
        }

        void SaveObject(String name, object obj, XmlTextWriter w)
        {
            SaveObject(name, obj, w, false, null, null, null);
        }

        /// <summary>
        /// atts is a flat array of name/value pairs; {"index","3"} becomes index="3". The element
        /// is skipped when no property qualifies, unless saveEmpty is set.
        /// </summary>
        void SaveObject(String name, object obj, XmlTextWriter w, bool saveEmpty, IList exclude, IList include, string[] atts)
        {
            var props = GetSaveProps(obj, exclude, include);
            if (props.Count > 0 || saveEmpty)
            {
                w.WriteStartElement(name);
                if (atts != null)
                {
                    for (int i = 0; i < atts.Length; i += 2)
                        w.WriteAttributeString(atts[i], atts[i + 1]);
                }
                SaveObjectProps(obj, props, w);
                w.WriteEndElement();
            }
        }

        /// <summary>
        /// Returns the properties of obj worth writing. The include list (when given) is checked
        /// first, then the exclude list, then the cached non-persistable set. A remaining property
        /// is kept when its value is non-null, differs from its default and can be written.
        /// </summary>
        IList GetSaveProps(object obj, IList exclude, IList include)
        {
            ArrayList props = new ArrayList();
            foreach (PropertyInfo pi in obj.GetType().GetProperties())
            {
                if (include != null && !include.Contains(pi.Name))
                    continue;
                if (exclude != null && exclude.Contains(pi.Name))
                    continue;
                // Properties rejected once by IsPersistable are skipped without inspecting their
                // attributes again.
                if (_piExclude.Contains(pi))
                    continue;
                if (!IsPersistable(pi))
                {
                    _piExclude[pi] = true;
                    continue;
                }

                // Null values are never written, so on load such properties keep their reset
                // defaults.
                object val = pi.GetValue(obj, null);
                if (val != null)
                {
                    // get default value (cached hashtable)
                    if (!_piDefVal.ContainsKey(pi))
                    {
                        object[] atts = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
                        // A property without a DefaultValueAttribute caches null, so any non-null
                        // value counts as different.
                        _piDefVal[pi] = atts.Length > 0 ? ((DefaultValueAttribute)atts[0]).Value : null;
                    }

                    // save if different than default
                    if (!object.Equals(_piDefVal[pi], val))
                    {
                        // Image, style and map references are kept without a converter check,
                        // because SaveObjectProps writes them as list indices.
                        if (pi.PropertyType == typeof(Image) || pi.PropertyType == typeof(SellaRex) || pi.PropertyType == typeof(IDictionary))
                        {
                            props.Add(pi);
                        }
                        else
                        {
                            TypeConverter tc = TypeDescriptor.GetConverter(pi.PropertyType);
                            if (tc != null && tc.CanConvertTo(typeof(string)))
                            {
                                try
                                {
                                    // An empty invariant string is not written, and a converter
                                    // that throws drops the property silently.
                                    string invariantString = tc.ConvertToInvariantString(val);
                                    if (invariantString.Length == 0) continue;
                                    props.Add(pi);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            return props;
        }

        void SaveObjectProps(object obj, IList props, XmlTextWriter w)
        { 
            // Values are read again here; GetSaveProps only decided which properties to write.
            foreach (PropertyInfo pi in props)
            {
                object val = pi.GetValue(obj, null);

                // save the image index
                if (pi.PropertyType == typeof(Image))
                {
                    // Image, style and map values are written as positions in the lists built
                    // before writing began, or -1 when absent.
                    int index = _images.IndexOf(val);
                    w.WriteElementString(pi.Name, index.ToString());
                    continue;
                }

                // save the style index
                if (pi.PropertyType == typeof(SellaRex))
                {
                    int index = _styles.IndexOf(val);
                    w.WriteElementString(pi.Name, index.ToString());
                    continue;
                }

                // save map index
                if (pi.PropertyType == typeof(IDictionary))
                {
                    int index = _maps.IndexOf(val);
                    w.WriteElementString(pi.Name, index.ToString());
                    continue;
                }

                // save value
                if (pi.PropertyType == typeof(object))
                {
                    // Properties typed as object carry their runtime type, so Load can rebuild the
                    // value.
                    SaveTypedObject(pi.Name, val, w);
                }
                else
                {
                    // save the value as string using preferrably invariant culture
                    string str = TypeDescriptor.GetConverter(pi.PropertyType).ConvertToInvariantString(val);
                    // The invariant culture keeps numbers and dates readable regardless of the
                    // machine's regional settings.
                    w.WriteElementString(pi.Name, str);
                }
            }
        }
        /// <summary>Saves an object as a type/value XML element.</summary>
        void SaveTypedObject(string name, object value, XmlTextWriter w)
        {
            SaveTypedObject(name, value, w, true);
        }
        /// <summary>Saves an object as a type/value XML element.</summary>
        void SaveTypedObject(string name, object value, XmlTextWriter w, bool saveType)
        {
            Type type = value.GetType();
            string text = TypeDescriptor.GetConverter(type).ConvertToInvariantString(value);
            w.WriteStartElement(name);
            // Strings never get a type attribute, so on load a value without one comes back as a
            // string unless the cell's data type converts it.
            if (saveType && (type != typeof(string)))
            {
                w.WriteAttributeString("type", type.FullName);
            }
            w.WriteString(text);
            w.WriteEndElement();
        }

        /// <summary>
        /// Applies each child element to the property of obj with the same name. Unknown names,
        /// filtered names and values that fail to convert are skipped, leaving the property
        /// unchanged.
        /// </summary>
        void LoadObject(XmlNodeList list, object obj, XmlOptions options, IList exclude = null, IList include = null)
        {
            #region type values
            bool all = (options == XmlOptions.All);
            bool isData = options.HasFlag(XmlOptions.Data);
            // Reference properties are restored only when the matching list is non-empty and its
            // option is requested; otherwise their elements are ignored.
            bool isImgs = (_images != null && _images.Count > 0) && options.HasFlag(XmlOptions.Images);
            bool isStyl = (_styles != null && _styles.Count > 0) && options.HasFlag(XmlOptions.Styles);
            bool isMaps = (_maps != null && _maps.Count > 0) && options.HasFlag(XmlOptions.Maps);
            #endregion

            foreach (XmlNode node in list)
            {
                PropertyInfo pi = obj.GetType().GetProperty(node.Name);
                if (pi == null) continue;
                //fill just include strings
                if (include != null && !include.Contains(pi.Name))
                    continue;
                //fill all strings except exclude list
                if (exclude != null && exclude.Contains(pi.Name)) 
                    continue;

                // restore images
                if (pi.PropertyType == typeof(Image))
                {
                    if (isImgs)
                    {
                        int i = int.Parse(node.InnerText);
                        pi.SetValue(obj, _images[i], _noIndex);
                    }
                    continue;
                }

                // restore styles
                if (pi.PropertyType == typeof(SellaRex))
                {
                    if (isStyl)
                    {
                        int i = int.Parse(node.InnerText);
                        pi.SetValue(obj, _styles[i], _noIndex);
                    }
                    continue;
                }

                // restore maps
                if (pi.PropertyType == typeof(IDictionary))
                {
                    if (isMaps)
                    {
                        int i = int.Parse(node.InnerText);
                        pi.SetValue(obj, _maps[i], _noIndex);
                    }
                    continue;
                }

                // restore cell data
                if (obj is CellRange && pi.Name == "Data")
                {
                    if (isData)
                    {
                        CellRange cell = (CellRange)obj;
                        Type t = cell._grid.GetCellDataType(cell.r1, cell.c1);
                        object val = GetValue(node);
                        // Untyped data is converted to the cell's data type with the invariant
                        // culture, e.g. "12" in an Int32 column becomes 12; if conversion throws,
                        // the value from GetValue is kept.
                        if (t != null && t != typeof(object) && node.Attributes["type"] == null)
                        {
                            try
                            {
                                val = Convert.ChangeType(val, t, CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                            }
                        }
                        // The last argument is true exactly when the element had no type
                        // attribute.
                        _flex.SetData(cell, val, node.Attributes["type"] == null);
                    }
                    continue;
                }

                // restore untyped object
                if (pi.PropertyType == typeof(object))
                {
                    object val = GetValue(node);
                    pi.SetValue(obj, val, _noIndex);
                    continue;
                }

                // restore type
                if (pi.PropertyType == typeof(Type))
                {
                    // Type.GetType returns null for names it cannot resolve, and that null is
                    // assigned.
                    var type = Type.GetType(node.InnerText);
                    pi.SetValue(obj, type, _noIndex);
                    continue;
                }

                // avoid exceptions from converters for at least the following :
                // GroupDefinition, FilterDefinition, SortDefinition, GroupDescriptions
                string name = pi.Name;
                // These definitions are skipped unless the options are exactly All.
                if (!all &&
                        (name == "SearchDefinition" ||
                        name == "FilterDefinition" ||
                        name == "SortDefinition" ||
                        name == "GroupDefinition" ||
                        name == "GroupDescriptions" ))
                {
                    continue;
                }
                // restore property
                try
                {
                    // Text the converter rejects leaves the property unchanged.
                    object val = TypeDescriptor.GetConverter(pi.PropertyType).ConvertFromInvariantString(node.InnerText);
                    pi.SetValue(obj, val, _noIndex);
                }
                catch (Exception)
                { 
                }
            }
        }

        /// <summary>
        /// Returns the element text as a string, or the converted value when a type attribute names
        /// a resolvable type with a string converter; DBNull comes back as null.
        /// </summary>
        object GetValue(XmlNode node)
        {
            object val = node.InnerText;
            XmlAttribute atv = node.Attributes["type"];
            if (atv != null)
            {
                Type tp = Type.GetType(atv.Value);
                if (tp == null)
                {
                    // in case of remoting, get Type from a referenced assembly
                    Assembly[] asl = System.AppDomain.CurrentDomain.GetAssemblies();
                    // Falls back to the loaded assemblies for names Type.GetType cannot resolve
                    // without an assembly qualifier; the first match wins.
                    foreach (Assembly asb in asl)
                    {
                        tp = asb.GetType(atv.Value);
                        if (tp != null) break;
                    }
                }

                // get value
                if (tp != null)
                {
                    // DBNull is mapped to null instead of being converted.
                    if (tp == typeof(DBNull))
                    {
                        val = null;
                    }
                    else
                    {
                        try
                        {
                            TypeConverter tc = TypeDescriptor.GetConverter(tp);
                            if (tc != null && tc.CanConvertFrom(typeof(string)))
                                val = tc.ConvertFromInvariantString(node.InnerText);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return val;
        }
        #endregion

        #region helpers

        /// <summary>
        /// A property is persistable when it is readable and writable, not indexed, and not marked
        /// DesignerSerializationVisibility.Hidden.
        /// </summary>
        private bool IsPersistable(PropertyInfo pi)
        {
            // must be r/w
            if (!pi.CanRead || !pi.CanWrite) return false;
            // not for index property (this[])
            if (pi.GetIndexParameters().Length > 0) return false;
            // must be visible at design-time
            object[] atts = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
            if (atts.Length > 0)
            {
                DesignerSerializationVisibility dv = ((DesignerSerializationVisibilityAttribute)atts[0]).Visibility;
                if (dv == DesignerSerializationVisibility.Hidden)
                    return false;
            }

            // persistable!
            return true;
        }

        /// <summary>
        /// Serializes obj with BinaryFormatter and writes the bytes as base64 text into the current
        /// element.
        /// </summary>
        private static void SaveBinaryObject(object obj, XmlTextWriter w)
        {       
            // serialize to a byte array
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            // GetBuffer returns the whole internal buffer, which can be longer than the data,
            // hence the explicit Length.
            bf.Serialize(ms, obj);

            // write byte array to node
            w.WriteBase64(ms.GetBuffer(), 0, (int)ms.Length);
        }

        /// <summary>
        /// Reverses SaveBinaryObject: decodes the base64 element text and deserializes the map from
        /// it.
        /// </summary>
        private static object LoadBinaryObject(XmlNode node)
        {       
            // get byte array from node
            MemoryStream ms = new MemoryStream(Convert.FromBase64String(node.InnerText));

            // deserialize using a binary formatter that binds only the maps SaveBinaryObject writes
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new GridBinaryBinder();
            return bf.Deserialize(ms);
        }
        /// <summary>
        /// put _mergedRangesProp and _allowMergingProp, _allowMergingFixedProp in exclude or include list if isCtrl==true 
        /// </summary>
        private void FillListsForMergedRanges(bool allowRanges, bool allowProperties, IList exclude, IList include)
        {
            // Three cases: ranges off puts the three names into exclude; ranges on with properties
            // off puts them into include, so only they are handled; both on changes neither list.
            if (!allowRanges)
            {
                exclude.Add(_mergedRangesProp);
                exclude.Add(_allowMergingProp);
                exclude.Add(_allowMergingFixedProp);
                return;
            }
            if (!allowProperties)
            {
                include.Add(_mergedRangesProp);
                include.Add(_allowMergingProp);
                include.Add(_allowMergingFixedProp);
            }
        }
        /// <summary>
        /// Names shared by the exclusion and inclusion filters and by the merged ranges element in
        /// the XML.
        /// </summary>
        const string _mergedRangesProp = "MergedRanges";
        const string _allowMergingProp = "AllowMerging";
        const string _allowMergingFixedProp = "AllowMergingFixed";
        #endregion
    }
}
