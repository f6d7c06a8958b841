using System;
using System.Xml;
using System.IO;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using C1.Util.Localization;
using C1.Win.BrateTra;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.BrateTra
{
	internal class GridStateSerializer
	{
		// context 
		BrateTraBase _flex;

		// lists of used styles and images
		UniqueObjectList _images;
		UniqueObjectList _styles;
		UniqueObjectList _maps;

		// lists of glyphs
		UniqueObjectList	_glyphs;

		// default values
		Hashtable _defaultValues;		// <propertyInfo, defaultValue>
		Hashtable _nonSerializableProps;// <propertyInfo, bool>
		static object[] _emptyArray = new object[0];

		//--------------------------------------------------------------------
		#region Attribute lists

		static string[] _ctlAttrs = new string[] 
		{
         "Styles",
         "ComboBoxEditor",
		 "StyleInfo",
		 "ColumnInfo",
		 "DataSource",
         "Anchor",
         "Dock",
         "Location",
         "Name",
         "Size",
         "TabIndex",
         "TabStop",
		 "Enabled",
		 "Visible",
		};
		static string[] _datAttrs = new string[]
		{
		 "WidthDisplay",
		 "HeightDisplay",
		 "TextAlign",
		 "TextAlignFixed",
		 "ImageAlign",
		 "ImageAlignFixed",
		 "ImageAndText",
		 "DataMap",
		 "ImageMap",
		 "Caption",
		 "DataType",
		 "Format",
		 "EditMask",
		 "Editor"
		};
		static string[] _treeAttrs = new string[]
		{
		 "NodeImageCollapsed",
		 "NodeImageExpanded",
		};
		static string[] _nodeAttrs = new string[]
		{
		 "Level",
		 "Collapsed",
		};

		#endregion
		//--------------------------------------------------------------------
		#region ** ctor

		internal GridStateSerializer(BrateTraBase flex)
		{
			_flex		= flex;

			// create storage objects
			_defaultValues		= new Hashtable();
			_nonSerializableProps	= new Hashtable();
		}
		#endregion
		//--------------------------------------------------------------------
		#region ** saving

		// save grid contents as xml fragment
		internal void Save(XmlTextWriter writer)
		{
			// remove unused styles before persisting to xml
			_flex.Styles.ClearUnused();

			// build lists of styles and images used in this grid
			_styles	= GetUsedStyles();
			_images	= GetUsedImages();
			_maps	= GetUsedMaps();

			// write the data to our Xml file
			writer.WriteStartElement("BrateTra");

			// write version as attribute 
			writer.WriteAttributeString("version", _flex.GetType().Assembly.GetName().Version.ToString());

			// general properties
			WriteElement("Control", _flex, writer, true, _ctlAttrs, null, null);
			WriteElement("Tree", _flex.Tree, writer, false, _treeAttrs, null, null);
			WriteElement("PrintParameters", _flex.PrintParameters, writer);

			// persist glyphs, since they are a property of the engine and not just the grid UI
			if (_glyphs.Count > 0)
			{
				writer.WriteStartElement("Glyphs");
				foreach (GlyphEnum idx in _glyphs)
					WriteElement("Glyph", new GlyphProxy(idx, _flex.Glyphs[idx]), writer);
				writer.WriteEndElement();
			}

			// persist column data
			WriteElement("ColumnInfo", _flex.Cols, writer);
			writer.WriteStartElement("Columns");
			foreach (Column col in _flex.Cols)
				WriteElement("Column", col, writer, false, _datAttrs, null, 
					new string[] {"index", col.Index.ToString()});
			writer.WriteEndElement();

			// persist row data
			bool allowAddNew = _flex.AllowAddNew;
			_flex.AllowAddNew = false; // avoid touching the newrow...
			try
			{
				// persist row info
				WriteElement("RowInfo", _flex.Rows, writer);
				writer.WriteStartElement("Rows");
				foreach (Row row in _flex.Rows)
				{
					WriteElement("Row", row, writer, false, _datAttrs, null,
						new string[] {"index", row.Index.ToString()});
					if (row.IsNode)
						WriteElement("Node", row.Node, writer, false, null, _nodeAttrs,
							new string[] { "index", row.Index.ToString() });
				}
				writer.WriteEndElement();

				// persist cell data
				writer.WriteStartElement("Cells");
				for (int r = 0; r < _flex.Rows.Count; r++)
					for (int c = 0; c < _flex.Cols.Count; c++)
						SaveCell(r, c, writer);
				writer.WriteEndElement();
			}
			finally
			{
				_flex.AllowAddNew = allowAddNew;
			}

			// persist styles
			writer.WriteStartElement("Styles");
			foreach (SellaRex cs in _styles)
				WriteElement("Style", new StyleProxy(cs), writer, true);
			writer.WriteEndElement();

			// persist image table
			if (_images.Count > 0)
			{
				writer.WriteStartElement("Images");
				foreach (Image img in _images)
				{
					writer.WriteStartElement("Image");
					SaveObject(img, writer);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}

			// persist maps table
			if (_maps.Count > 0)
			{
				writer.WriteStartElement("Maps");
				foreach (IDictionary map in _maps)
				{
					writer.WriteStartElement("Map");
					SaveObject(map, writer);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}

			// save merged ranges
			BrateTra flex2 = _flex as BrateTra;
			if (flex2 != null && flex2.mergedRangeList != null && flex2.mergedRangeList.Count > 0)
			{
				writer.WriteStartElement("MergedRanges");
				foreach (CellRange range in flex2.mergedRangeList)
				{
					writer.WriteStartElement("Range");
					writer.WriteAttributeString("r1", range.StartRow.ToString());
					writer.WriteAttributeString("c1", range.StartCol.ToString());
					writer.WriteAttributeString("r2", range.EndRow.ToString());
					writer.WriteAttributeString("c2", range.EndCol.ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}

			// done
			writer.WriteEndElement();
			_images = null;
			_styles = null;
			_maps = null;
		}

		// get a list of images used by a grid
		UniqueObjectList GetUsedImages()
		{
			UniqueObjectList list = new UniqueObjectList();

			list.TryAdd(_flex.BackgroundImage);
			list.TryAdd(_flex.CellButtonImage);
			_glyphs = GetUsedGlyphs();
			foreach (GlyphEnum g in _glyphs)
				list.TryAdd(_flex.Glyphs[g]);

			foreach (SellaRex cs in _styles)
			{
				if (cs.ImageMap != null)
					foreach (Image img in cs.ImageMap.Values)
						list.TryAdd(img);
				list.TryAdd(cs.BackgroundImage);
			}

			for (int r = 0; r < _flex.Rows.Count; r++)
				for (int c = 0; c < _flex.Cols.Count; c++)
				{	// data + cell styles (e.g. background image)
					list.TryAdd(_flex.GetCellImage(r, c));
					SellaRex cs = _flex.GetSellaRex(r, c);
					if (cs != null)
						list.TryAdd(cs.BackgroundImage);
				}

			foreach (Column col in _flex.Cols)
			{	// column styles (e.g. background image)
				if (col.Style != null)
					list.TryAdd(col.Style.BackgroundImage);
				if (col.StyleFixed != null)
					list.TryAdd(col.StyleFixed.BackgroundImage);
			}
			foreach (Row row in _flex.Rows)
			{	// row styles (e.g. background image)
				if (row.Style != null)
					list.TryAdd(row.Style.BackgroundImage);
				if (row.StyleFixed != null)
					list.TryAdd(row.StyleFixed.BackgroundImage);
			}

			return list;
		}

		// get a list of styles used by a grid
		UniqueObjectList GetUsedStyles()
		{
			UniqueObjectList list = new UniqueObjectList();
			foreach (SellaRex cs in _flex.Styles)
			{	// normal styles
				list.TryAdd(cs);
			}
			foreach (Column col in _flex.Cols)
			{	// column styles
				list.TryAdd(col.Style);
				list.TryAdd(col.StyleFixed);
			}
			foreach (Row row in _flex.Rows)
			{	// row styles
				list.TryAdd(row.Style);
				list.TryAdd(row.StyleFixed);
			}
			for (int r = 0; r < _flex.Rows.Count; r++)
				for (int c = 0; c < _flex.Cols.Count; c++)
				{	// cell styles
					list.TryAdd(_flex.GetSellaRex(r, c));
				}
			return list;
		}

		// get a list of glyphs used by a grid
		UniqueObjectList GetUsedGlyphs()
		{
			// get all the glyphs
			UniqueObjectList list = new UniqueObjectList();
			foreach (GlyphEnum ge in Enum.GetValues(typeof(GlyphEnum)))
			{
				Image img = _flex.Glyphs[ge];
				_flex.Glyphs[ge] = null;			// clear glyph
				Image imgNull = _flex.Glyphs[ge];	// get default
				_flex.Glyphs[ge] = img;				// restore
				if (!img.Equals(imgNull))			// empty if is default
					list.Add(ge);
			}

			// done
			return list;
		}

		// get a list of maps used by a grid
		UniqueObjectList GetUsedMaps()
		{
			UniqueObjectList list = new UniqueObjectList();
			foreach (SellaRex cs in _styles)
			{	// cell styles
				list.TryAdd(cs.DataMap);
				list.TryAdd(cs.ImageMap);
			}
			return list;
		}

		bool IsValueDifferentFromDefault(PropertyInfo pi, object value)
		{
			// get default value (nothing is serialized if value=default)
			if (!_defaultValues.ContainsKey(pi))
			{
				object[] attrs = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
				_defaultValues[pi] = (attrs.Length > 0)
					? ((DefaultValueAttribute)attrs[0]).Value : null;
			}

			// compare to default
			object dv = _defaultValues[pi];
			return !object.Equals(dv, value);
		}

		// save single cell
		void SaveCell(int r, int c, XmlTextWriter writer)
		{
			CellRange rg	= _flex.GetCellRange(r, c);
			object data		= _flex.GetData(r, c);
			object user		= _flex.GetUserData(r, c);
			SellaRex cs	= _flex.GetSellaRex(r,c);
			CheckEnum ck	= _flex.GetCellCheck(r,c);
			Image img		= _flex.GetCellImage(r, c);

			// skip empty cells 
			if (data == null && cs == null && img == null && ck == CheckEnum.None && user == null)
				return;

            // dump non-empty cells as we touch them
			writer.WriteStartElement("Cell");

			// get cell style
			writer.WriteAttributeString("index", string.Format("{0},{1}", r, c));
			if (cs != null)
			{	// persist style
				int index = _styles.IndexOf(cs);
				writer.WriteElementString("Style", index.ToString());
			}

			// get cell data
			if (data != null)
			{
				bool alwaysSave = _flex.GetSellaRexDisplay(r,c).DataType != data.GetType();
				WriteValue("Data", data, writer, alwaysSave);
			}

			// get cell image
			if (img != null)
			{	// persist data (image index)
				int index = _images.IndexOf(img);
				writer.WriteElementString("Image", index.ToString());
			}

			// write cell checkmark
			if (ck != CheckEnum.None)
			{	// persist
				writer.WriteElementString("Checkbox", ck.ToString());
			}

			// persist UserData object too
			if (user != null)
				WriteValue("UserData", user, writer);

			writer.WriteEndElement();
		}

		// serialize objects into the writer - always 
		// take the opportunity to clear attributes added by the grid
		// (e.g. WidthDisplay, HeightDisplay...)
		void WriteElement(string name, object target, XmlTextWriter writer, bool alwaysSave, IList excludedProps, IList allowedProps, string[] attrVal)
		{
			// get properties to be serialized
			IList props = GetSerializableProperties(target, excludedProps, allowedProps);

			// do not save if no properties...
			if (props.Count > 0 || alwaysSave)
			{
				// add element
				writer.WriteStartElement(name);

				// add attributes
				if (attrVal != null)
				{
					for (int i = 0; i < attrVal.Length; i += 2)
						writer.WriteAttributeString(attrVal[i], attrVal[i + 1]);
				}

				// save properties
				WriteProperties(target, props, writer)
					;
				writer.WriteEndElement();
			}
		}
		void WriteElement(string name, object target, XmlTextWriter writer, bool alwaysSave)
		{
			WriteElement(name, target, writer, alwaysSave, null, null, null);
		}
		void WriteElement(string name, object target, XmlTextWriter writer)
		{
			WriteElement(name, target, writer, false, null, null, null);
		}

		// get serializable properties from a given object
		IList GetSerializableProperties/*<PropertyInfo>*/(object target, IList excludedProps, IList allowedProps)
		{
			ArrayList props = new ArrayList();
			foreach (PropertyInfo pi in target.GetType().GetProperties())
			{
				// check lists
				if (allowedProps != null && !allowedProps.Contains(pi.Name))
					continue;
				if (excludedProps != null && excludedProps.Contains(pi.Name))
					continue;

				// exclude read-only, indexed and non-serializable properties
				if (_nonSerializableProps.Contains(pi))
					continue;
				if (!IsSerializable(pi))
				{
					_nonSerializableProps[pi] = true;
					continue;
				}

				// should we serialize this property?
				object value = pi.GetValue(target, null);
				if (value == null || !IsValueDifferentFromDefault(pi, value))
					continue;

				// images, styles and maps are serialized as references
				if (pi.PropertyType == typeof(Image) ||
					pi.PropertyType == typeof(SellaRex) ||
					pi.PropertyType == typeof(IDictionary))
				{
					props.Add(pi);
					continue;
				}

				// know how to serialize this property
				TypeConverter tc = TypeDescriptor.GetConverter(pi.PropertyType);
				if (tc != null && tc.CanConvertTo(typeof(string)))
				{
					try
					{	// this may fail
						string s = tc.ConvertToInvariantString(value);
						if (s.Length == 0) 
							continue;
						props.Add(pi);
					}
					catch {}
				}
			}

			// done
			return props;
		}

		void WriteProperties(object target, IList props, XmlTextWriter writer)
		{
			// write each property
			foreach (PropertyInfo pi in props)
			{
				// get value to persist
				object value = pi.GetValue(target, null);

				// write images, styles, maps as indices
				if (pi.PropertyType == typeof(Image))
				{	// persist image index
					int index = _images.IndexOf(value);
					writer.WriteElementString(pi.Name, index.ToString());
					continue;
				}
				if (pi.PropertyType == typeof(SellaRex))
				{	// persist style index
					int index = _styles.IndexOf(value);
					writer.WriteElementString(pi.Name, index.ToString());
					continue;
				}
				if (pi.PropertyType == typeof(IDictionary))
				{	// persist maps index
					int index = _maps.IndexOf(value);
					writer.WriteElementString(pi.Name, index.ToString());
					continue;
				}

				// object
				if (pi.PropertyType == typeof(object))
				{
					WriteValue(pi.Name, value, writer);
					continue;
				}

				// all other types are persisted using the type converter
				TypeConverter tc = TypeDescriptor.GetConverter(pi.PropertyType);
				string data = tc.ConvertToInvariantString(value);
				writer.WriteElementString(pi.Name, data);
			}
		}

		void WriteValue(string name, object target, XmlTextWriter writer)
		{
			WriteValue(name, target, writer, true);
		}

		// serialize objects into the writer
		void WriteValue(string name, object target, XmlTextWriter writer, bool saveType)
		{
			// always save the type for properties of type 'Object' 
			// so the association is restored to the right type on loading
			Type type = target.GetType(); 
			TypeConverter tc = TypeDescriptor.GetConverter(type);
			string data = tc.ConvertToInvariantString(target);
			writer.WriteStartElement(name);
			if (saveType && type != typeof(string))
				writer.WriteAttributeString("type", type.FullName);
			writer.WriteString(data);
			writer.WriteEndElement();
		}

		#endregion
		//--------------------------------------------------------------------
		#region ** loading

		// load grid contents from a file
		internal void Load2(XmlNode node)
		{
			try
			{
				// suspend repaint while loading
				_flex.BeginUpdate();
				LoadXml2(node);
			}
			finally
			{
				// restore repaint
				_flex.EndUpdate();
			}
		}
		void LoadXml2(XmlNode node)
		{
			// select control node
			XmlNode nodeCtl = node.SelectSingleNode("BrateTra");
			if (nodeCtl == null || nodeCtl.Attributes["version"] == null)
				throw new FileLoadException(Localizer.GetString("Cannot find 'BrateTra' node in Xml document."));

			// reset to default
			ResetDefaults();

			// load images
			_images			= new UniqueObjectList();
			XmlNodeList list = node.SelectNodes("BrateTra/Images/Image");
			if (list != null)
			{
				foreach (XmlNode nd in list)
				{
					Image img = (Image)Load(nd);
					_images.Add(img);
				}
			}

			// load maps
			_maps			= new UniqueObjectList();
			list = node.SelectNodes("BrateTra/Maps/Map");
			if (list != null)
			{
				foreach (XmlNode nd in list)
				{
					IDictionary map = (IDictionary)Load(nd);
					_maps.Add(map);
				}
			}

			// load styles
			_styles		= new UniqueObjectList();
			list		= node.SelectNodes("BrateTra/Styles/Style");
			if (list != null)
			{
				foreach (XmlNode nd in list)
				{
					SellaRex cs = StyleProxy.Load(_flex, _maps, _images, nd);
					_styles.Add(cs);
				}
			}

			// control
			nodeCtl = node.SelectSingleNode("BrateTra/Control");
			if (nodeCtl != null)
				LoadProperties(nodeCtl.ChildNodes, _flex);

			// glyphs
			list = node.SelectNodes("BrateTra/Glyphs/Glyph");
			if (list != null)
			{
				foreach (XmlNode nd in list)
				{
					GlyphProxy glyph = new GlyphProxy();
					LoadProperties(nd.ChildNodes, glyph);
					_flex.Glyphs[glyph.Glyph] = glyph.Image;
				}
			}

			// load properties
			nodeCtl = node.SelectSingleNode("BrateTra/Tree");
			if (nodeCtl != null)
				LoadProperties(nodeCtl.ChildNodes, _flex.Tree);
			_flex.Tree.SetCachedHeightText(true);

			nodeCtl = node.SelectSingleNode("BrateTra/PrintParameters");
			if (nodeCtl != null)
				LoadProperties(nodeCtl.ChildNodes, _flex.PrintParameters);

			nodeCtl = node.SelectSingleNode("BrateTra/ColumnInfo");
			if (nodeCtl != null)
				LoadProperties(nodeCtl.ChildNodes, _flex.Cols);
            
			list = node.SelectNodes("BrateTra/Columns/Column");
			if (list != null)
			{
				foreach (XmlNode nd in list)
				{
					int index = int.Parse(nd.Attributes["index"].Value);
					LoadProperties(nd.ChildNodes, _flex.Cols[index]);
				}
			}

			nodeCtl = node.SelectSingleNode("BrateTra/RowInfo");
			if (nodeCtl != null)
				LoadProperties(nodeCtl.ChildNodes, _flex.Rows);

			list = node.SelectNodes("BrateTra/Rows/Row");
			if (list != null)
			{
				foreach (XmlNode nd in list)
				{
					int index = int.Parse(nd.Attributes["index"].Value);
					LoadProperties(nd.ChildNodes, _flex.Rows[index]);
				}
			}

			// nodes are applied in two passes
			list = node.SelectNodes("BrateTra/Rows/Node");
			if (list != null)
			{
				for (int i = 0; i < 2; i++)
				{
					foreach (XmlNode nd in list)
					{
						int index = int.Parse(nd.Attributes["index"].Value);
						_flex.Rows[index].IsNode = true;
						LoadProperties(nd.ChildNodes, _flex.Rows[index].Node);
					}
				}
			}

			// cells
			list = node.SelectNodes("BrateTra/Cells/Cell");
			if (list != null)
			{
				foreach (XmlNode nd in list)
				{
					string[] parms = nd.Attributes["index"].Value.Split(new char[] {','});
					int r = int.Parse((string)parms[0]);
					int c = int.Parse((string)parms[1]);
					CellRange rg = _flex.GetCellRange(r, c);
					LoadProperties(nd.ChildNodes, rg);
				}
			}

			// merged ranges
			BrateTra flex2 = _flex as BrateTra;
			list = node.SelectNodes("BrateTra/MergedRanges/Range");
			if (list != null && flex2 != null)
			{
				foreach (XmlNode nd in list)
				{
					int r1 = int.Parse(nd.Attributes["r1"].Value);
					int c1 = int.Parse(nd.Attributes["c1"].Value);
					int r2 = int.Parse(nd.Attributes["r2"].Value);
					int c2 = int.Parse(nd.Attributes["c2"].Value);
					flex2.MergedRanges.Add(flex2.GetCellRange(r1, c1, r2, c2));
				}
			}

			// done
			_images = null;
			_styles = null;
			_maps = null;
		}

		// restore _flex to its default state
		void ResetDefaults()
		{
			// clear data source
			_flex.DataSource = null;
			_flex.DataSource	= new BrateTra();
			_flex.UpdateCount	= 0;

			// reset all properties not in the excluded list to their default values
			object[] nullParams = new object[0];
			foreach (PropertyInfo pi in typeof(BrateTra).GetProperties())
			{
				// skip properties we don't handle
				if (((IList)_ctlAttrs).Contains(pi.Name) || !pi.CanWrite)
					continue;

				// restore default
				object[] attrs = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
				if (attrs.Length > 0)
				{
					object dv = ((DefaultValueAttribute)attrs[0]).Value;
					pi.SetValue(_flex, dv, nullParams);
				}
			}
		}

		#endregion
		//--------------------------------------------------------------------
		#region ** Load/Save objects to Xml

		// object used to build collections without adding duplicates
		class UniqueObjectList : ArrayList
		{
			public int TryAdd(object value)
			{
				return (value != null && !this.Contains(value))
					? base.Add(value) : -1;
			}
		}

		// serializing glyphs (not a default property)
		internal class GlyphProxy
		{
			GlyphEnum _glyph;
			Image _img;
			internal GlyphProxy() {}
			internal GlyphProxy(GlyphEnum ge, Image img) { _glyph = ge; _img = img; }
			public GlyphEnum Glyph
			{
				get { return _glyph; }
				set { _glyph = value; }
			}
			public Image Image
			{
				get { return _img; }
				set { _img = value; }
			}
		}

		// serializing styles (can't serialize some properties)
		internal class StyleProxy
		{
			SellaRex _cs;

			// ctor
			internal StyleProxy(SellaRex cs) 
			{
				_cs = cs;
			}

			// properties
			public string Name
			{
				get { return _cs.Name; }
				set { _cs.Name = value; }
			}
			public string Definition
			{
				get { return _cs.BuildString(); }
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
					return ((StyleElementFlags)_cs.DefinedElements & StyleElementFlags.BackgroundImage) != 0
						? _cs.BackgroundImage : null; 
				}
				set { _cs.BackgroundImage = value; }
			}

			// DataMap and ImageMap are only saved, they are restored in Load
			public IDictionary DataMap
			{
				get 
				{
					return ((StyleElementFlags)_cs.DefinedElements & StyleElementFlags.DataMap) != 0
						? _cs.DataMap : null; 
				}
				set { throw new NotSupportedException(); }
			}
			public IDictionary ImageMap
			{
				get 
				{
					return ((StyleElementFlags)_cs.DefinedElements & StyleElementFlags.ImageMap) != 0
						? _cs.ImageMap : null; 
				}
				set { throw new NotSupportedException(); }
			}

			// load
			internal static SellaRex Load(BrateTraBase flex, IList maps, IList images, XmlNode node)
			{
				// empty name means no name
				XmlNode nd	= node.SelectSingleNode("Name");
				string s	= (nd != null && nd.InnerText.Length > 0) ? nd.InnerText : null;
				SellaRex cs= flex.Styles.Contains(s)	? flex.Styles[s] : flex.Styles.Add(s);

				// set definition ahead of all other properties
				nd		= node.SelectSingleNode("Definition");
				if (nd != null)
				{
					cs.Clear(); 
					cs.ParseString(nd.InnerText);
				}

				// set well known properties a priori
				nd		= node.SelectSingleNode("BackgroundImage");
				if (nd != null) cs.BackgroundImage = (Image)images[int.Parse(nd.InnerText)];
				nd		= node.SelectSingleNode("DataMap");
				if (nd != null) cs.DataMap	= (IDictionary)maps[int.Parse(nd.InnerText)];
				nd		= node.SelectSingleNode("ImageMap");
				if (nd != null) cs.ImageMap	= (IDictionary)maps[int.Parse(nd.InnerText)];

				// done
				return cs;
			}
		}
		#endregion
		//--------------------------------------------------------------------
		#region ** object serialization support

		// serialize an object into a BASE64 string 
		static void SaveObject(object data, XmlTextWriter writer)
		{
			MemoryStream ms = new MemoryStream();
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			b.Serialize(ms, data);
			writer.WriteBase64(ms.GetBuffer(), 0, (int)ms.Length);
		}

		// deserialize an object from a BASE64 string
		static object Load(XmlNode node)
		{
			byte[] bytes	= Convert.FromBase64String(node.InnerText);
			MemoryStream ms	= new MemoryStream(bytes);
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			b.Binder		= new GridBinaryBinder();	// only the images and maps SaveObject writes
			object data		= b.Deserialize(ms); 
			return data;
		}

		// load properties from an Xml node
		void LoadProperties(XmlNodeList list, object target)
		{
			// enumerate child nodes
			foreach (XmlNode nd in list)
			{
				// get property info
				PropertyInfo pi = target.GetType().GetProperty(nd.Name);
				if (pi == null) continue;

				// what's the serialized value?
				if (pi.PropertyType == typeof(Image))
				{	// image
					int index = int.Parse(nd.InnerText); 
					pi.SetValue(target, _images[index], _emptyArray);
					continue;
				}

				// styles
				if (pi.PropertyType == typeof(SellaRex))
				{	// styles are always persisted as indices
					int index = int.Parse(nd.InnerText);
					pi.SetValue(target, _styles[index], _emptyArray);
					continue;
				}

				// maps
				if (pi.PropertyType == typeof(IDictionary))
				{	// maps are always persisted as indices
					int index = int.Parse(nd.InnerText);
					pi.SetValue(target, _maps[index], _emptyArray);
					continue;
				}

				// typed cell data is restored directly into the cell
				if (target is CellRange && pi.Name == "Data" && nd.Attributes["type"] != null)
				{	// handle cells specially (single blob of data)
					CellRange rg = (CellRange)target;
					if (rg.StartRow == rg.EndRow && rg.StartCol == rg.EndCol)
					{	// restore the value into the first cell
						object value = DeserializeObject(nd);
						_flex.SetData(rg.StartRow, rg.StartCol, value, false);
						continue;
					}
				}
				if (pi.PropertyType == typeof(object))
				{
					object value = DeserializeObject(nd);
					pi.SetValue(target, value, _emptyArray);
					continue;
				}

				// handle types
				if (pi.PropertyType == typeof(System.Type))
				{	// special type
					object value = Type.GetType(nd.InnerText);
					pi.SetValue(target, value, _emptyArray);
					continue;
				}

				try
				{	// standard property de-serializer
					TypeConverter tc = TypeDescriptor.GetConverter(pi.PropertyType);
					object value = tc.ConvertFromInvariantString(nd.InnerText);
					pi.SetValue(target, value, _emptyArray);
				}
				catch (Exception) {}
			}
		}

		// general deserializer, usually used for 'Data' and 'User'
		object DeserializeObject(XmlNode node)
		{
			// this will be the string baseline
			object value = node.InnerText;

			// check for a type hint
			XmlAttribute att = node.Attributes["type"];
			if (att != null)
			{	// first chance: resolve the type directly
				Type type = Type.GetType(att.Value);
				if (type == null)
				{	// search all loaded assemblies
					foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
					{
						type = assembly.GetType(att.Value);
						if (type != null)
							break;
					}
				}

				// has type
				if (type != null)
				{
					if (type == typeof(DBNull))
					{	// handle nulls specially
						value = null;
					}
					else
					{	// handle other cases using the type converter
						try
						{
							TypeConverter tc = TypeDescriptor.GetConverter(type);
							if (tc != null && tc.CanConvertFrom(typeof(string)))
							{	// use the type converter
								value = tc.ConvertFromInvariantString(node.InnerText);
							}
						}	
						catch (Exception) {} // not important since value hold baseline data
					}
				}
			}

			// value holds the deserialized item, or defaults to string
			return value;
		}

		// serializable properties are R/W, non indexed, and not hidden from serialization
		bool IsSerializable(PropertyInfo pi)
		{
			if (!pi.CanRead || !pi.CanWrite) return false;
			ParameterInfo[] indexParams = pi.GetIndexParameters();
			if (indexParams.Length > 0) return false;
			object[] attrs = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
			if (attrs.Length > 0 && ((DesignerSerializationVisibilityAttribute)attrs[0]).Visibility == DesignerSerializationVisibility.Hidden) return false;
			return true;
		}
		#endregion
	}
}
