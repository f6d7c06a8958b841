/*
 * Writes a grid control's state to XML and reads it back, using reflection to store each
 * persistable property as a child element. Images, styles and maps are shared objects, so Save
 * first collects each into a de-duplicated list and writes list positions wherever they are
 * referenced; the lists themselves follow at the end, with images and maps stored as Base64
 * binary. Load rebuilds the lists first, in the same order, so every stored index resolves to the
 * same object. Control, tree, print, column, row, node and cell properties, glyphs and merged
 * ranges are then applied in turn. Both passes release the lists when they finish.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Design;
using C1.Util.Localization;
using System.Drawing;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Holds per-instance reflection caches that persist across calls, plus the three object lists,
	/// which are set only for the duration of one Save or Load.
	/// </summary>
	internal class GridXmlSerializer
	{
		/// <summary>
		/// Grid whose state is written by Save and replaced by Load.
		/// </summary>
		private BrateTraBase _flex;

		// element lists
		private UniqueElementList _images;
		/// <summary>
		/// Each list's positions are the indices written into the XML, so its order must match
		/// between Save and Load.
		/// </summary>
		private UniqueElementList _styles;
		private UniqueElementList _maps;
		/// <summary>
		/// Glyph enum values whose images differ from the built-in ones; filled by BuildImageList
		/// during Save.
		/// </summary>
		private UniqueElementList _customGlyphs;

		// caches
		private Hashtable _piDefVal;
		/// <summary>
		/// Maps a PropertyInfo to true once IsPersistable has rejected it, so later objects of the
		/// same type skip it at once.
		/// </summary>
		private Hashtable _piExclude;

		// prop names to ignore
		private static readonly string[] _plxGrid =
			new string[]{"Styles","ComboBoxEditor","StyleInfo","ColumnInfo","DataSource"
							, "Anchor","Dock","Location","Name","Size","TabIndex","TabStop","Enabled","Visible"};

		/// <summary>
		/// Tree image properties excluded from the Tree element.
		/// </summary>
		private static readonly string[] _plxTree =
			new string[]{"NodeImageCollapsed","NodeImageExpanded"};

		/// <summary>
		/// Exclusion list shared by both Row and Column elements.
		/// </summary>
		private static readonly string[] _plxRowCol =
			new string[]{"WidthDisplay","HeightDisplay","TextAlign","TextAlignFixed","ImageAlign","ImageAlignFixed","ImageAndText"
							,"DataMap","ImageMap","Caption","DataType","Format","EditMask","Editor"};

		/// <summary>
		/// Used as an include list: Node elements carry only these properties.
		/// </summary>
		private static readonly string[] _pliNode =
			new string[]{"Level","Collapsed"};

		/// <summary>
		/// Empty index-argument array for SetValue on non-indexed properties.
		/// </summary>
		private static readonly object[] _noIndex = new object[0];

		/// <summary>
		/// Caches start empty here and are never cleared, so one instance can be reused for several
		/// saves and loads.
		/// </summary>
		internal GridXmlSerializer(BrateTraBase flex)
		{
			_flex = flex;
			_piDefVal = new Hashtable();
			_piExclude = new Hashtable();
		}

		/// <summary>
		/// Writes the BrateTra root element; the style list must be built before images and maps,
		/// because both scan _styles, and all three lists must exist before any property
		/// referencing them is written.
		/// </summary>
		internal void Save(XmlTextWriter w)
		{
			// finalize maps, images, styles
			_flex.Styles.ClearUnused();

			// prepare object lists
			_styles = BuildStyleList();
			// BuildImageList also fills _customGlyphs, which the Glyphs block below relies on.
			_images = BuildImageList();
			_maps = BuildMapList();

			// start grid element
			w.WriteStartElement("BrateTra");
			// Load only checks that this attribute exists; its value is not compared.
			w.WriteAttributeString("version", _flex.GetType().Assembly.GetName().Version.ToString());

			// save properties
			SaveObject("Control", _flex, w, true, _plxGrid, null, null);
			SaveObject("Tree", _flex.Tree, w, false, _plxTree, null, null);
			SaveObject("PrintParameters", _flex.PrintParameters, w);

			// custom glyphs
            if (_customGlyphs.Count > 0)
            {
                w.WriteStartElement("Glyphs");
                foreach (GlyphEnum ge in _customGlyphs)
                {
                    // The proxy exposes the glyph and its image as properties, so the image is
                    // stored as an index into _images.
                    SaveObject("Glyph", new GlyphProxy(ge, _flex.Glyphs[ge]), w);
                }
                w.WriteEndElement();
            }

			// save properties
			SaveObject("ColumnInfo", _flex.Cols, w);
			w.WriteStartElement("Columns");
			foreach (Column col in _flex.Cols)
				SaveObject("Column", col, w, false, _plxRowCol, null, new string[]{"index",col.Index.ToString()});
			w.WriteEndElement();

			{
                // save properties and cells without causing AddNew row
                bool allowAddNew = _flex.AllowAddNew;
                // Restored in finally, so an exception while writing still leaves the grid's
                // setting as it was.
                _flex.AllowAddNew = false;
                try
                {
                    SaveObject("RowInfo", _flex.Rows, w);
                    w.WriteStartElement("Rows");
                    foreach (Row row in _flex.Rows)
                    {
                        SaveObject("Row", row, w, false, _plxRowCol, null, new string[] { "index", row.Index.ToString() });

                        if (row.IsNode)
                        {
                            // Node properties follow their Row as a sibling element with the same
                            // index, written only for rows that are nodes.
                            SaveObject("Node", row.Node, w, false, null, _pliNode, new string[] { "index", row.Index.ToString() });
                        }
                    }
                    w.WriteEndElement();

                    // save cells
                    w.WriteStartElement("Cells");

                    // Visits every row and column; SaveCell itself skips cells with nothing to
                    // store.
                    for (int r = 0; r < _flex.Rows.Count; r++)
                        for (int c = 0; c < _flex.Cols.Count; c++)
                            SaveCell(r, c, w);

                    w.WriteEndElement();
                }
                finally { _flex.AllowAddNew = allowAddNew; }
			}

			// style list
			w.WriteStartElement("Styles");
			// Styles are written through StyleProxy so only a name, a definition string and
			// explicitly defined images or maps are stored.
			foreach (SellaRex cs1 in _styles)
				SaveObject("Style", new StyleProxy(cs1), w, true);
			w.WriteEndElement();

			// image list
			if (_images.Count > 0)
			{
				w.WriteStartElement("Images");
				foreach (Image img in _images)
				{
					w.WriteStartElement("Image");
					// Each image is one Base64 blob; its position among the Image elements is its
					// index.
					SaveBinaryObject(img, w);
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}

			// maps
			if (_maps.Count > 0)
			{
				w.WriteStartElement("Maps");
				foreach (IDictionary map in _maps)
				{
					w.WriteStartElement("Map");
					SaveBinaryObject(map, w);
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}

			// merged ranges
			{
				// Merged ranges are only stored for the concrete BrateTra type; other grids write
				// none.
				BrateTra _grid = _flex as BrateTra;
				if (_grid != null && _grid._mergedRanges != null && _grid._mergedRanges.Count > 0)
				{
					w.WriteStartElement("MergedRanges");
					foreach (CellRange cr in _grid._mergedRanges)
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

				// Closes the root element opened at the start of Save; the lists are released
				// afterwards because they are only valid for this pass.
				w.WriteEndElement(); // BrateTra

				// release objects
				_images = null;
				_styles = null;
				_maps = null;
			}
		}

		/// <summary>
		/// Turns redraw off while the whole document is applied and restores the earlier setting
		/// even if loading throws.
		/// </summary>
		internal void Load(XmlNode doc)
		{
			bool redraw = _flex.Redraw;
			_flex.Redraw = false;
			try
			{
				LoadInternal(doc);
			}
			finally { _flex.Redraw = redraw; }
		}

		private void LoadInternal(XmlNode doc)
		{
			// A document whose root lacks the version attribute is rejected like a missing root.
			XmlNode nd, gridNode = doc.SelectSingleNode("BrateTra");
			if (gridNode == null || gridNode.Attributes["version"] == null)
				throw new FileLoadException(C1Localizer.GetString("Cannot find 'BrateTra' node in Xml document."));
			// Resets properties to defaults before loading, so anything not present in the XML
			// ends up at its default value.
			ResetControl();

			// load image array
			_images = new UniqueElementList();
			XmlNodeList nl = doc.SelectNodes("BrateTra/Images/Image");
			if (nl != null)
				foreach (XmlNode nd1 in nl)
				{
					// Images and maps are loaded before styles because StyleProxy.Load resolves
					// style references through these lists.
					Image img = (Image)LoadBinaryObject(nd1);
					_images.Add(img);
				}

			// load maps
			_maps = new UniqueElementList();
			nl = doc.SelectNodes("BrateTra/Maps/Map");
			if (nl != null)
				foreach (XmlNode nd1 in nl)
				{
					IDictionary map = (IDictionary)LoadBinaryObject(nd1);
					_maps.Add(map);
				}

			// load style list
			_styles = new UniqueElementList();
			nl = doc.SelectNodes("BrateTra/Styles/Style");
			if (nl != null)
				foreach (XmlNode nd1 in nl)
				{
					// Styles are added in document order, so their positions match the indices
					// written by Save.
					SellaRex cs = StyleProxy.Load(_flex, _maps, _images, nd1);
					_styles.Add(cs);
				}

			// load properties
			nd = doc.SelectSingleNode("BrateTra/Control");
			if (nd != null)
				LoadObject(nd.ChildNodes, _flex);

			// load custom glyphs
			nl = doc.SelectNodes("BrateTra/Glyphs/Glyph");
			if (nl != null)
				foreach (XmlNode nd1 in nl)
				{
					GlyphProxy gp = new GlyphProxy();
					LoadObject(nd1.ChildNodes, gp);
					// Each Glyph element restores its enum value and image, then assigns the image
					// to that glyph slot.
					_flex.Glyphs[gp.Glyph] = gp.Image;
				}

			// load properties
			nd = doc.SelectSingleNode("BrateTra/Tree");
			if (nd != null)
				LoadObject(nd.ChildNodes, _flex.Tree);

			// update tree
			_flex.Tree.Update(true);

			// load print params
			nd = doc.SelectSingleNode("BrateTra/PrintParameters");
			if (nd != null)
				LoadObject(nd.ChildNodes, _flex.PrintParameters);

			// load column properties
			nd = doc.SelectSingleNode("BrateTra/ColumnInfo");
			if (nd != null)
				LoadObject(nd.ChildNodes, _flex.Cols);
			nl = doc.SelectNodes("BrateTra/Columns/Column");
			if (nl != null)
				foreach (XmlNode nd1 in nl)
				{
					// The index attribute must name an existing column; parsing or index errors
					// are not caught here.
					int cIndex = int.Parse(nd1.Attributes["index"].Value);
					LoadObject(nd1.ChildNodes, _flex.Cols[cIndex]);
				}

			nd = doc.SelectSingleNode("BrateTra/RowInfo");
			if (nd != null)
				LoadObject(nd.ChildNodes, _flex.Rows);
			nl = doc.SelectNodes("BrateTra/Rows/Row");
			if (nl != null)
				foreach (XmlNode nd1 in nl)
				{
					int rIndex = int.Parse(nd1.Attributes["index"].Value);
					LoadObject(nd1.ChildNodes, _flex.Rows[rIndex]);
				}

			// load node properties
			nl = doc.SelectNodes("BrateTra/Rows/Node");
            // Node elements are selected as siblings of Row under Rows, mirroring how Save writes
            // them.
            if (nl != null)
            {
                // Every node element is processed in both passes, each time setting IsNode and
                // reapplying its properties.
                for (int pass = 0; pass < 2; pass++) // double load so indentation is ok
                {
                    foreach (XmlNode nd1 in nl)
                    {
                        int rIndex = int.Parse(nd1.Attributes["index"].Value);
                        _flex.Rows[rIndex].IsNode = true;
                        LoadObject(nd1.ChildNodes, _flex.Rows[rIndex].Node);
                    }
                }
            }

			// load cells
			nl = doc.SelectNodes("BrateTra/Cells/Cell");
			if (nl != null)
			{
				foreach (XmlNode nd1 in nl)
				{
					// The index attribute has the form "row,col", e.g. "3,2" gives row 3, column
					// 2.
					string[] arw = nd1.Attributes["index"].Value.Split(',');
					int rIndex = int.Parse(arw[0]);
					int cIndex = int.Parse(arw[1]);
                    // A single-cell range is the target object, so LoadObject can treat its Data
                    // element specially.
                    CellRange range = _flex.GetCellRange(rIndex, cIndex);
					LoadObject(nd1.ChildNodes, range);
				}
			}

			//merged ranges
			{
				// Merged ranges are only restored when the grid is the concrete BrateTra type,
				// mirroring Save.
				BrateTra _grid = _flex as BrateTra;
				nl = doc.SelectNodes("BrateTra/MergedRanges/Range");
				if (nl != null && _grid != null)
				{
					foreach (XmlNode nd1 in nl)
					{
						int r1 = int.Parse(nd1.Attributes["r1"].Value);
						int c1 = int.Parse(nd1.Attributes["c1"].Value);
						int r2 = int.Parse(nd1.Attributes["r2"].Value);
						int c2 = int.Parse(nd1.Attributes["c2"].Value);
						// Each Range element's r1, c1, r2 and c2 attributes become one range added
						// to MergedRanges.
						_grid.MergedRanges.Add(_grid.GetCellRange(r1, c1, r2, c2));
					}
				}

				// release objects
				_images = null;
				// Releasing the lists here keeps stale indices from being used by a later call.
				_styles = null;
				_maps = null;
			}
		}

		private void ResetControl()
		{
			// can't set DataSource, AutoGenerateColumns properties
			// until there are some columns; that's the way ADO.NET works...
			_flex.DataSource = null;
			// Redraw is switched off again after the DataSource changes.
			_flex.DataSource = new BrateTra();
			_flex.Redraw = false;

			// clear all persistable props to defaults
			object[] pas0 = new object[0];
			// Properties are read from BrateTra's declared set but applied to _flex; only writable
			// properties with a DefaultValueAttribute and not in _plxGrid are reset.
			foreach (PropertyInfo pi in typeof(BrateTra).GetProperties())
				if (Array.IndexOf(_plxGrid, pi.Name).Equals(-1) && pi.CanWrite)
				{
					// reset to default value
					object[] atts = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
					if (atts.Length > 0)
					{
						object def = ((DefaultValueAttribute)atts[0]).Value;
						pi.SetValue(_flex, def, pas0);
					}
				}
		}

		/// <summary>
		/// A glyph counts as custom when the image it returns differs from the one it returns after
		/// being set to null; the original image is put back in either case.
		/// </summary>
		private UniqueElementList GetCustomGlyphs()
		{
	        UniqueElementList list = new UniqueElementList();
            foreach (GlyphEnum ge in Enum.GetValues(typeof(GlyphEnum)))
            {
                Image img1 = _flex.Glyphs[ge];
                _flex.Glyphs[ge] = null;
                Image img2 = _flex.Glyphs[ge];
                _flex.Glyphs[ge] = img1;
                if (!img1.Equals(img2))
                    list.Add(ge);
            }
            return list;
		}
		/// <summary>
		/// Gathers named styles, then row and column styles, then every cell's style; AddUnique
		/// drops nulls and repeats, so each style appears once.
		/// </summary>
		private UniqueElementList BuildStyleList()
		{
			UniqueElementList list = new UniqueElementList();
			foreach (SellaRex cs in _flex.Styles)
				list.AddUnique(cs);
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
				for (int c = 0; c < _flex.Cols.Count; c++)
					list.AddUnique(_flex.GetSellaRex(r, c));
			return list;
		}

		/// <summary>
		/// Must run after BuildStyleList, since it reads style images from _styles; it also sets
		/// _customGlyphs as a side effect.
		/// </summary>
		private UniqueElementList BuildImageList()
		{
			UniqueElementList list = new UniqueElementList();
			list.AddUnique(_flex.BackgroundImage);
			list.AddUnique(_flex.CellButtonImage);
			_customGlyphs = GetCustomGlyphs();
			foreach (GlyphEnum ge in _customGlyphs)
				list.AddUnique(_flex.Glyphs[ge]);
			foreach (SellaRex cs in _styles)
			{
				if (cs.ImageMap != null)
					foreach (Image img in cs.ImageMap.Values)
						list.AddUnique(img);
				list.AddUnique(cs.BackgroundImage);
			}
			for (int r = 0; r < _flex.Rows.Count; r++)
				for (int c = 0; c < _flex.Cols.Count; c++)
				{
					list.AddUnique(_flex.GetCellImage(r, c));
					SellaRex cs = _flex.GetSellaRex(r, c);
					if (cs != null)
						list.AddUnique(cs.BackgroundImage);
				}

			// adding background images of row/col styles
			foreach (Column col in _flex.Cols)
			{
				if (col.Style != null)
					list.AddUnique(col.Style.BackgroundImage);
				if (col.StyleFixed != null)
					list.AddUnique(col.StyleFixed.BackgroundImage);
			}
			foreach (Row row in _flex.Rows)
			{
				if (row.Style != null)
					list.AddUnique(row.Style.BackgroundImage);
				if (row.StyleFixed != null)
					list.AddUnique(row.StyleFixed.BackgroundImage);
			}

			return list;
		}

		/// <summary>
		/// Collects each DataMap and ImageMap referenced by the gathered styles, without nulls or
		/// repeats.
		/// </summary>
		private UniqueElementList BuildMapList()
		{
			UniqueElementList list = new UniqueElementList();
			foreach (SellaRex cs in _styles)
			{
				list.AddUnique(cs.DataMap);
				list.AddUnique(cs.ImageMap);
			}
			return list;
		}

		/// <summary>
		/// Writes one Cell element only when at least one of data, style, image, check state or
		/// user data is present.
		/// </summary>
		private void SaveCell(int row, int col, XmlTextWriter w)
		{
			CellRange cr = _flex.GetCellRange(row, col);
            object data = _flex.GetData(row, col);
			object u = _flex.GetUserData(row, col);
			SellaRex cs = _flex.GetSellaRex(row, col);
			CheckEnum checkVal = _flex.GetCellCheck(row, col);
			Image img = _flex.GetCellImage(row, col);

            // do not save empty cells
            if (data == null && cs == null && img == null && checkVal == CheckEnum.None && u == null)
                return;

            // save cell reference
            w.WriteStartElement("Cell");
			// Example: row 3, column 2 is written as index="3,2", which LoadInternal splits on the
			// comma.
			w.WriteAttributeString("index", string.Format("{0},{1}", row,col));

			// save style
			if (cs != null)
			{
				// The style was added to _styles by BuildStyleList, so IndexOf finds it.
				int i = _styles.IndexOf(cs);
				w.WriteElementString("Style", i.ToString());
			}

			// save data
			if (data != null)
			{
				// A type attribute is written only when the runtime type differs from the cell's
				// display data type, e.g. an Int32 value under a string column gets
				// type="System.Int32".
				bool saveType = _flex.GetSellaRexDisplay(row, col).DataType != data.GetType();
				SaveTypedObject("Data", data, w, saveType);
			}

			// save image
			if (img != null)
			{
				// BuildImageList added every cell image, so this index refers to an Image element
				// written later.
				int i = _images.IndexOf(img);
				w.WriteElementString("Image", i.ToString());
			}

			if (checkVal != CheckEnum.None) w.WriteElementString("Checkbox", checkVal.ToString());
			if (u != null) SaveTypedObject("UserData", u, w);

			// close cell
			w.WriteEndElement();
		}

		/// <summary>
		/// Overloads forward to the full form with no exclude, include or attribute lists.
		/// </summary>
		private void SaveObject(string name, object obj, XmlTextWriter w, bool saveEmpty)
		{
			SaveObject(name, obj, w, saveEmpty, null, null, null);
		}
		private void SaveObject(string name, object obj, XmlTextWriter w)
		{
			SaveObject(name, obj, w, false, null, null, null);
		}
		/// <summary>
		/// atts holds name/value pairs, e.g. {"index","4"} writes index="4"; without saveEmpty, an
		/// object with no property to save writes nothing.
		/// </summary>
		private void SaveObject(string name, object obj, XmlTextWriter w, bool saveEmpty, string[] exclude, string[] include, string[] atts)
		{
			// Property selection happens first so an element is opened only when there is
			// something to write or saveEmpty demands it.
			IList props = GetSaveProps(obj, exclude, include);
			if (props.Count > 0 || saveEmpty)
			{
				w.WriteStartElement(name);
				if (atts != null)
					for (int i = 0; i < atts.Length; i+=2)
						w.WriteAttributeString(atts[i], atts[i+1]);
				SaveObjectProps(obj,props,w);
				w.WriteEndElement();
			}
		}

		/// <summary>
		/// Filters in order: include list, exclude list, cached rejection, IsPersistable, null
		/// value, equality with DefaultValueAttribute, then whether the value converts to a
		/// non-empty string.
		/// </summary>
		private IList GetSaveProps(object obj, string[] exclude, string[] include)
		{
			ArrayList list = new ArrayList();
			// check each property and verify whether it can be persisted
			foreach (PropertyInfo pi in obj.GetType().GetProperties())
			{
				// check only included props
                if (include != null && Array.IndexOf(include, pi.Name).Equals(-1))
					continue;
				// exclude prop
                if (exclude != null && !Array.IndexOf(exclude, pi.Name).Equals(-1))
					continue;

				// do not check type again and again: check attributes only once
				if (_piExclude.Contains(pi))
					continue;

				if (!IsPersistable(pi))
				{
					// Only rejections from IsPersistable are cached; the other checks depend on
					// the current value and run every time.
					_piExclude[pi] = true;
					continue;
				}

				// get the value: store only if defined
				object val = pi.GetValue(obj, null);
				if (val == null) continue;

				// get the default value
				if (!_piDefVal.ContainsKey(pi))
				{
					object[] atts = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
					// A property without DefaultValueAttribute caches null, so any non-null value
					// counts as different from the default.
					_piDefVal[pi] = (atts.Length > 0) ? ((DefaultValueAttribute)atts[0]).Value : null;
				}

				// do not store value if it's equal to the default
				object def = _piDefVal[pi];
				// Example: a property marked DefaultValue(true) whose value is true is skipped.
				if (object.Equals(def, val)) continue;

				// image, style and proxy objects must be saved
				if (pi.PropertyType == typeof(Image) || pi.PropertyType == typeof(SellaRex) || pi.PropertyType == typeof(IDictionary))
				{
					// These three types are written as list indices, so no converter check is
					// needed.
					list.Add(pi); continue;
				}

				// other properties: save only defined values
				// (objects that can be converted to empty strings are not saved)
				TypeConverter tc = TypeDescriptor.GetConverter(pi.PropertyType);
				// A property whose converter cannot produce a string is left out entirely.
				if (tc != null && tc.CanConvertTo(typeof(string)))
				{
					string ret = tc.ConvertToInvariantString(val);
					if (ret.Length != 0) list.Add(pi);
				}
			}
			return list;
		}
		/// <summary>
		/// Writes each selected property as an element named after it; images, styles and maps
		/// become indices, object-typed values carry a type attribute, and the rest use the
		/// invariant-culture converter string.
		/// </summary>
		private void SaveObjectProps(object obj, IList props, XmlTextWriter w)
		{
			// actually write the values
			foreach (PropertyInfo pi in props)
			{
				object val = pi.GetValue(obj, null);
				if (pi.PropertyType == typeof(Image))
				{
					// images are saved as array indices
					int k = _images.IndexOf(val);
					w.WriteElementString(pi.Name, k.ToString());
				}
				else if (pi.PropertyType == typeof(SellaRex))
				{
					// styles are saved as array indices
					int k = _styles.IndexOf(val);
					w.WriteElementString(pi.Name, k.ToString());
				}
				else if (pi.PropertyType == typeof(IDictionary))
				{
					// maps are saved as array indices
					int k = _maps.IndexOf(val);
					w.WriteElementString(pi.Name, k.ToString());
				}
				else if (pi.PropertyType == typeof(object))
				{
					SaveTypedObject(pi.Name, val, w);
				}
				else
				{
					TypeConverter tc = TypeDescriptor.GetConverter(pi.PropertyType);
					string s = tc.ConvertToInvariantString(val);
					w.WriteElementString(pi.Name, s);
				}
			}
		}
		/// <summary>
		/// The short form always requests the type attribute.
		/// </summary>
		private void SaveTypedObject(string name, object value, XmlTextWriter w)
		{
			SaveTypedObject(name, value, w, true);
		}
		/// <summary>
		/// String values never get a type attribute, so GetValue returns them unchanged as the
		/// element text.
		/// </summary>
		private void SaveTypedObject(string name, object value, XmlTextWriter w, bool saveType)
		{
			Type type = value.GetType();
			TypeConverter tc = TypeDescriptor.GetConverter(type);
			string s = tc.ConvertToInvariantString(value);
			w.WriteStartElement(name);
			if (saveType && type != typeof(string))
				w.WriteAttributeString("type", type.FullName);
			w.WriteString(s);
			w.WriteEndElement();
		}

		/// <summary>
		/// Each child element is matched to a public property of obj by name; elements with no
		/// matching property are skipped.
		/// </summary>
		private void LoadObject(XmlNodeList list, object obj)
		{
			// load all non-null properties
			foreach (XmlNode nd in list)
			{
				PropertyInfo pi = obj.GetType().GetProperty(nd.Name);
				if (pi == null)
					continue;

				if (pi.PropertyType == typeof(Image))
				{
					// restore image array index
					int k = int.Parse(nd.InnerText);
					// Index into the list rebuilt by LoadInternal, matching the order Save wrote.
					pi.SetValue(obj, _images[k], _noIndex);
				}
				else if (pi.PropertyType == typeof(SellaRex))
				{
					// restore style array index
					int k = int.Parse(nd.InnerText);
					pi.SetValue(obj, _styles[k], _noIndex);
				}
				else if (pi.PropertyType == typeof(IDictionary))
				{
					// restore map array index
					int k = int.Parse(nd.InnerText);
					pi.SetValue(obj, _maps[k], _noIndex);
				}
				else
				{
					// cell data
					if (obj is CellRange && pi.Name == "Data" && nd.Attributes["type"] != null)
					{
						CellRange cr = (CellRange)obj;
						// Only a typed Data element on a single-cell range takes this path; other
						// cases fall through to the generic setter.
						if (cr.r1 == cr.r2 && cr.c1 == cr.c2)
						{
							// single cell, preserve type
							object val1 = GetValue(nd);
							_flex.SetData(cr.r1, cr.c1, val1, false);
							continue;
						}
					}

					// special handling for 'Value' type
					if (pi.PropertyType == typeof(object))
					{
						object val1 = GetValue(nd);
						pi.SetValue(obj, val1, _noIndex);
					}
					else if (pi.PropertyType == typeof(Type))
					{
						// Type-valued properties are stored as text and resolved with
						// Type.GetType.
						object val1 = System.Type.GetType(nd.InnerText);
						pi.SetValue(obj, val1, _noIndex);
					}
					else
					{
						try
						{
							TypeConverter tc = TypeDescriptor.GetConverter(pi.PropertyType);
							object val = tc.ConvertFromInvariantString(nd.InnerText);
							pi.SetValue(obj, val, _noIndex);
						}
						catch (Exception) { }
					}
				}
			}
		}

		/// <summary>
		/// Returns the element text when there is no type attribute, the type cannot be found or
		/// conversion fails; a DBNull type yields null.
		/// </summary>
		private object GetValue(XmlNode node)
		{
			object val = node.InnerText;
			XmlAttribute typeAtt = node.Attributes["type"];
			if (typeAtt != null)
			{
				Type type = System.Type.GetType(typeAtt.Value);
				if (type == null)
				{
					// search all loaded assemblies for the type
					foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
					{
						// The first loaded assembly that defines the type name wins.
						type = asm.GetType(typeAtt.Value);
						if (type != null)
							break;
					}
				}
				if (type != null)
				{
					if (type == typeof(System.DBNull))
					{
						val = null;
					}
					else
					{
						try
						{
							TypeConverter tc = TypeDescriptor.GetConverter(type);
							if (tc != null && tc.CanConvertFrom(typeof(string)))
								val = tc.ConvertFromInvariantString(node.InnerText);
						}
						catch (Exception) { }
					}
				}
			}
			return val;
		}

		/// <summary>
		/// A property qualifies only if it can be read and written, takes no index parameters and
		/// is not marked DesignerSerializationVisibility.Hidden.
		/// </summary>
		private bool IsPersistable(PropertyInfo pi)
		{
			// all properties should be readable/writeable
			if (!pi.CanRead || !pi.CanWrite)
				return false;

			// no indexed properties
			ParameterInfo[] pis = pi.GetIndexParameters();
			if (pis.Length > 0)
				return false;

			// if DesignerSerializationVisibility == Hidden, exclude
			object[] attrib = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute),true);
			if (attrib.Length > 0 && (DesignerSerializationVisibility)((DesignerSerializationVisibilityAttribute)attrib[0]).Visibility == DesignerSerializationVisibility.Hidden)
				return false;

			return true;
		}

		private static void SaveBinaryObject(object obj, XmlTextWriter w)
		{
			// serialize object into a buffer
			MemoryStream ms = new MemoryStream();
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize(ms, obj);

			// write data as base 64 string
			w.WriteBase64(ms.GetBuffer(), 0, (int)ms.Length);
		}

		/// <summary>
		/// Reverses SaveBinaryObject: decodes the element's Base64 text and deserializes the object
		/// from it.
		/// </summary>
		private static object LoadBinaryObject(XmlNode node)
		{
			// read data as base64 string, deserialize into obj
			byte[] data = Convert.FromBase64String(node.InnerText);
			MemoryStream ms = new MemoryStream(data);
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new GridBinaryBinder();	// only the images and maps SaveBinaryObject writes
			return bf.Deserialize(ms);
		}

		//--------------------------------------------------------------------------
		// helper classes

		private class UniqueElementList : ArrayList
		{
			/// <summary>
			/// Returns the new position, or -1 when obj is null or already present according to
			/// Contains.
			/// </summary>
			public int AddUnique(object obj)
			{
				if (obj != null && !Contains(obj))
					return base.Add(obj);
				return -1;
			}
		}
		/// <summary>
		/// Wraps a style so reflection sees only the parts worth saving; Load bypasses the proxy
		/// and assigns to the style directly.
		/// </summary>
		internal class StyleProxy
		{
			private SellaRex _cs;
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
			/// Round-trips the whole style as the string produced by BuildString; setting it clears
			/// the style before parsing.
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
            public System.Drawing.Image BackgroundImage
			{
				// Returns null unless the image is explicitly defined on this style, so
				// GetSaveProps skips values that are not set on it.
				get { return (_cs.DefinedElements & StyleElementFlags.BackgroundImage) == 0 ? null : _cs.BackgroundImage; }
				set { _cs.BackgroundImage = value; }
			}
			public IDictionary DataMap
			{
                get { return (_cs.DefinedElements & StyleElementFlags.DataMap) == 0 ? null : _cs.DataMap; }
				// The setter exists only so IsPersistable accepts the property; Load assigns maps
				// through StyleProxy.Load instead.
				set { throw new NotSupportedException(); }
			}
			public IDictionary ImageMap
			{
                get { return (_cs.DefinedElements & StyleElementFlags.ImageMap) == 0 ? null : _cs.ImageMap; }
				set { throw new NotSupportedException(); }
			}
			/// <summary>
			/// Reuses an existing style of the same name or adds one, then applies the definition
			/// and resolves image and map indices against the already loaded lists.
			/// </summary>
			internal static SellaRex Load(
				BrateTraBase flex, IList maps, IList images, XmlNode node)
			{
				// get name, create style
				XmlNode nd = node.SelectSingleNode("Name");
				// An empty or missing Name element is passed on as null.
				string name = (nd != null && nd.InnerText.Length > 0) ? nd.InnerText : null;
				SellaRex cs = flex.Styles.Contains(name)
					? flex.Styles[name] : flex.Styles.Add(name);

				// load properties
				nd = node.SelectSingleNode("Definition");
				if (nd != null)
				{
					cs.Clear();
					cs.ParseString(nd.InnerText);
				}
				nd = node.SelectSingleNode("BackgroundImage");
				if (nd != null)
					cs.BackgroundImage = (Image)images[int.Parse(nd.InnerText)];
				nd = node.SelectSingleNode("DataMap");
				if (nd != null)
					cs.DataMap = (IDictionary)maps[int.Parse(nd.InnerText)];
				nd = node.SelectSingleNode("ImageMap");
				if (nd != null)
					cs.ImageMap = (IDictionary)maps[int.Parse(nd.InnerText)];

				// done
				return cs;
			}
		}

		/// <summary>
		/// Pairs a glyph slot with its image so the generic SaveObject and LoadObject can handle
		/// custom glyphs; the parameterless constructor serves Load, which fills both properties.
		/// </summary>
		internal class GlyphProxy
		{
			private GlyphEnum _ge;
			private Image _img;

			internal GlyphProxy() { }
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
	}
}
