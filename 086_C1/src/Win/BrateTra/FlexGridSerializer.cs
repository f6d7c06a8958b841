/*
 * Writes a grid's layout, settings, shared objects and cell contents into one XML element, and
 * rebuilds a grid from such an element. On write, WriteTo first gathers every style, image and map
 * in use into the styles, images and maps lists. The properties and cells it then writes refer to
 * those objects by their position in the lists, and the lists themselves are written last, in the
 * same order. On read, ReadGrid resets the grid and rebuilds images and maps before styles,
 * because styles refer to both. Only then does it apply the properties, which resolve the same
 * positions back into objects. The three lists are shared with the helpers for one call and
 * cleared at its end, while the two reflection caches live as long as the serializer.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Collections;
using System.Reflection;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Reads and writes the grid layout and contents as XML.
	/// </summary>
	internal class FlexGridSerializer
	{
		// parent grid
		private BrateTraBase grid;

		// lists of used objects
		private UniqueList images;	// images
		/// <summary>
		/// A cell, row, column or property that uses a style writes that style's position in this
		/// list, and the Styles section is written in list order, so position N on write is
		/// position N again on read.
		/// </summary>
		private UniqueList styles;	// styles
		/// <summary>
		/// Holds the data maps and image maps referenced by styles; a map used by several styles is
		/// stored once and referred to by a single index.
		/// </summary>
		private UniqueList maps;	// maps

		// glyphs
		private UniqueList glyphs;	// list of ID of non-null glyphs

		// optimization
		private Hashtable defaultValues;	// hash default property values
		/// <summary>
		/// Keyed by PropertyInfo and kept for the serializer's lifetime, so each property fails
		/// IsSerializable at most once; defaultValues above caches each property's
		/// DefaultValueAttribute value, or null, the same way.
		/// </summary>
		private Hashtable unserializableProperties;	// not serializable properties

		// static and helper objects
		static private object[] emptyArgs = new object[0];

		/// <summary>
		/// Used twice: as the exclude list for the Control element, and by ResetGrid, which also
		/// leaves these properties untouched when restoring defaults.
		/// </summary>
		static string[] controlExcludedProperties = new string[] {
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

		/// <summary>
		/// Excluded from every Row and Column element that WriteTo writes.
		/// </summary>
		static string[] rowColExcludedProperties = new string[] {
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
			"Editor",
		};

		static string[] treeExcludedProperties = new string[] {
			"NodeImageCollapsed",
			"NodeImageExpanded"
		};

		/// <summary>
		/// Passed as an include list, so a Node element carries only these two properties whatever
		/// else the node object exposes.
		/// </summary>
		static string[] nodeIncludedProperties = new string[] {
			"Level",
			"Collapsed"
		};

		/// <summary>
		/// Both caches start empty here and fill lazily as properties are first seen.
		/// </summary>
		internal FlexGridSerializer( BrateTraBase grid )
		{
			this.grid = grid;
			defaultValues = new Hashtable();
			unserializableProperties = new Hashtable();
		}

		internal void WriteTo( XmlTextWriter writer )
		{
			// Unused styles are dropped before collecting, so they never reach the Styles section.
			grid.Styles.ClearUnused();
			// Order matters here: CollectImages and CollectMaps both walk the styles list, and
			// CollectImages also fills the glyphs field that is tested further down.
			styles = CollectStyles();
			images = CollectImages();
			maps = CollectMaps();

			writer.WriteStartElement( "BrateTra" );
			// ReadGrid rejects a document whose BrateTra element lacks this attribute.
			writer.WriteAttributeString( "version", grid.GetType().Assembly.GetName().Version.ToString() );

			// always is true, so a Control element is written even when every property is at its
			// default.
			WriteProperties( "Control", grid, writer, true, controlExcludedProperties, null, null );
			WriteProperties( "Tree", grid.Tree, writer, false, treeExcludedProperties, null, null );
			WriteProperties( "PrintParameters", grid.PrintParameters, writer );

			if ( glyphs.Count > 0 )
			{
				writer.WriteStartElement( "Glyphs" );
				foreach( GlyphEnum id in glyphs )
				{
					// GlyphEntry gives WriteProperties two reflectable properties; the Image
					// property is written as its index in images, which CollectImages filled with
					// every non-default glyph.
					WriteProperties( "Glyph", new GlyphEntry( id, grid.Glyphs[id] ), writer );
				}
				writer.WriteEndElement();
			}

			WriteProperties( "ColumnInfo", grid.Cols, writer );
			writer.WriteStartElement( "Columns" );
			foreach( Column col in grid.Cols )
			{
				// The attribute array holds name/value pairs, so column 3 produces index="3",
				// which ReadGrid uses to find the column again.
				WriteProperties( "Column", col, writer, false, rowColExcludedProperties, null, new string[] { "index", col.Index.ToString() } );
			}
			writer.WriteEndElement();

			bool allowAddNew = grid.AllowAddNew;
			// AllowAddNew stays off while rows and cells are written, and the finally block
			// restores the caller's value even if writing throws.
			grid.AllowAddNew = false;
			try
			{
				WriteProperties( "RowInfo", grid.Rows, writer );
				writer.WriteStartElement( "Rows" );
				foreach( Row row in grid.Rows )
				{
					WriteProperties( "Row", row, writer, false, rowColExcludedProperties, null, new string[] { "index", row.Index.ToString() } );
					if ( row.IsNode )
					{
						// The Node element is written right after its Row with the same index;
						// ReadGrid uses that index to turn the row back into a node.
						WriteProperties( "Node", row.Node, writer, false, null, nodeIncludedProperties, new string[] { "index", row.Index.ToString() } );
					}
				}
				writer.WriteEndElement();

				writer.WriteStartElement( "Cells" );
				// Every cell of the full grid is visited, fixed rows and columns included;
				// WriteCell itself drops cells that hold nothing.
				for (int r = 0; r < grid.Rows.Count; ++r)
				{
					for (int c = 0; c < grid.Cols.Count; ++c)
					{
						WriteCell( r, c, writer );
					}
				}
				writer.WriteEndElement();
			}
			finally
			{
				grid.AllowAddNew = allowAddNew;
			}
			writer.WriteStartElement( "Styles" );
			foreach( SellaRex style in styles )
			{
				// always is true so every style gets an element even when nothing differs from
				// defaults; without it a position would be missing and every later style index
				// would shift on read.
				WriteProperties( "Style", new StyleWrapper( style ), writer, true );
			}
			writer.WriteEndElement();

			if ( images.Count > 0 )
			{
				writer.WriteStartElement( "Images" );
				foreach( Image image in images )
				{
					writer.WriteStartElement( "Image" );
					// Each image is serialized whole and base64-encoded as the element's text; its
					// position here is the index used by all Image references above.
					WriteBinary( image, writer );
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}

			if ( maps.Count > 0 )
			{
				writer.WriteStartElement( "Maps" );
				foreach( IDictionary map in maps )
				{
					writer.WriteStartElement( "Map" );
					WriteBinary( map, writer );
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}

			BrateTra flex = grid as BrateTra;
			// Merged ranges exist only on the BrateTra subclass, so a plain BrateTraBase writes no
			// MergedRanges section.
			if ( flex != null && flex.mergedRangeList != null && flex.mergedRangeList.Count > 0 )
			{
				writer.WriteStartElement( "MergedRanges" );
				foreach ( CellRange range in flex.mergedRangeList )
				{
					writer.WriteStartElement( "Range" );
					writer.WriteAttributeString( "r1", range.r1.ToString() );
					writer.WriteAttributeString( "c1", range.c1.ToString() );
					writer.WriteAttributeString( "r2", range.r2.ToString() );
					writer.WriteAttributeString( "c2", range.c2.ToString() );
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}

			writer.WriteEndElement();

			// free temporary objects
			images = null; styles = null; maps = null;
		}

		internal void ReadFrom( XmlNode doc )
		{
			try
			{
				// EndUpdate in the finally block runs even when the document is rejected or a
				// parse fails part-way.
				grid.BeginUpdate();
				ReadGrid( doc );
			}
			finally
			{
				grid.EndUpdate();
			}
		}

		private void ReadGrid( XmlNode doc )
		{
			XmlNode node = doc.SelectSingleNode( "BrateTra" );
			// Both the root element and its version attribute are required before anything in the
			// grid is changed.
			if ( node == null || node.Attributes["version"] == null )
				throw new FileLoadException( RuntimeStrings.Errors.NoFlexGridInXml );

			// clear grid
			ResetGrid();

			// read used objects
			images = new UniqueList();
			// Images and maps must be read before styles, because CreateStyle resolves
			// BackgroundImage, DataMap and ImageMap indices into these lists.
			XmlNodeList imageNodes = doc.SelectNodes( "BrateTra/Images/Image" );
			if ( imageNodes != null )
			{
				foreach ( XmlNode img in imageNodes )
				{
					Image imgobj = (Image) ReadBinary( img );
					images.Add( imgobj );
				}
			}

			maps = new UniqueList();
			XmlNodeList mapNodes = doc.SelectNodes( "BrateTra/Maps/Map" );
			if ( mapNodes != null )
			{
				foreach ( XmlNode map in mapNodes )
				{
					IDictionary mapobj = (IDictionary) ReadBinary( map );
					maps.Add( mapobj );
				}
			}

			styles = new UniqueList();
			XmlNodeList styleNodes = doc.SelectNodes( "BrateTra/Styles/Style" );
			if ( styleNodes != null )
			{
				foreach ( XmlNode style in styleNodes )
				{
					// Styles are added in document order, so the index of each one in this list
					// matches the index written by WriteTo.
					SellaRex styleobj = StyleWrapper.CreateStyle( grid, maps, images, style );
					styles.Add( styleobj );
				}
			}

			XmlNodeList list;

			// update grid
			node = doc.SelectSingleNode( "BrateTra/Control" );
			if ( node != null )
			{
				ReadProperties( node.ChildNodes, grid );
			}

			list = doc.SelectNodes( "BrateTra/Glyphs/Glyph" );
			if ( list != null )
			{
				foreach ( XmlNode n in list )
				{
					GlyphEntry glyph = new GlyphEntry();
					ReadProperties( n.ChildNodes, glyph );
					// The glyph is applied after both of its child elements are read, so the
					// entry's Glyph and Image values are in place together.
					grid.Glyphs[ glyph.Glyph ] = glyph.Image;
				}
			}

			node = doc.SelectSingleNode( "BrateTra/Tree" );
			if ( node != null )
			{
				ReadProperties( node.ChildNodes, grid.Tree );
			}
			// The tree layout is refreshed once after the tree properties are applied, before any
			// rows are touched.
			grid.Core.Tree.RefreshLayout(true);
#pragma warning disable 618
			// Warning 618 reports use of obsolete members and is suppressed only around the
			// PrintParameters access.
			node = doc.SelectSingleNode( "BrateTra/PrintParameters" );
			if ( node != null )
			{
				ReadProperties( node.ChildNodes, grid.PrintParameters );
			}
#pragma warning restore 618

			node = doc.SelectSingleNode( "BrateTra/ColumnInfo" );
			if ( node != null )
			{
				// Collection-level settings are applied before any column is looked up by index,
				// so the columns addressed below exist in the collection by then.
				ReadProperties( node.ChildNodes, grid.Cols );
			}
			list = doc.SelectNodes( "BrateTra/Columns/Column" );
			if ( list != null )
			{
				foreach ( XmlNode n in list )
				{
					// The index attribute is required; int.Parse throws if it is missing or not a
					// number, and Cols[idx] must be an existing column.
					int idx = int.Parse( n.Attributes["index"].Value );
					ReadProperties( n.ChildNodes, grid.Cols[idx] );
				}
			}

			node = doc.SelectSingleNode( "BrateTra/RowInfo" );
			if ( node != null )
			{
				ReadProperties( node.ChildNodes, grid.Rows );
			}
			list = doc.SelectNodes( "BrateTra/Rows/Row" );
			if ( list != null )
			{
				foreach ( XmlNode n in list )
				{
					int idx = int.Parse( n.Attributes["index"].Value );
					ReadProperties( n.ChildNodes, grid.Rows[idx] );
				}
			}
			list = doc.SelectNodes( "BrateTra/Rows/Node" );
			if ( list != null )
			{
				// All Node elements are applied in two full passes, so each row's Level and
				// Collapsed values are set again after the first pass has made every listed row a
				// node.
				for ( int i = 0; i < 2; ++i )
				{
					foreach ( XmlNode n in list )
					{
						int idx = int.Parse( n.Attributes["index"].Value );
						grid.Rows[idx].IsNode = true;
						ReadProperties( n.ChildNodes, grid.Rows[idx].Node );
					}
				}
			}

			list = doc.SelectNodes( "BrateTra/Cells/Cell" );
			if ( list != null )
			{
				foreach ( XmlNode n in list )
				{
					// determine cell range
					string[] index = n.Attributes["index"].Value.Split( ',' );
					// The index text is "row,col" as WriteCell wrote it, e.g. "4,2" gives row 4,
					// column 2.
					int row = int.Parse( index[0] );
					int col = int.Parse( index[1] );
					// A single-cell range is the reflection target, so Data, Style, Image,
					// Checkbox and UserData elements map onto CellRange properties of the same
					// names.
					CellRange range = grid.GetCellRange( row, col );

					// restore this cell
					ReadProperties( n.ChildNodes, range );
				}
			}

			BrateTra flex = grid as BrateTra;
			list = doc.SelectNodes( "BrateTra/MergedRanges/Range" );
			if ( list != null && flex != null )
			{
				foreach( XmlNode n in list )
				{
					int r1 = int.Parse( n.Attributes["r1"].Value );
					int c1 = int.Parse( n.Attributes["c1"].Value );
					int r2 = int.Parse( n.Attributes["r2"].Value );
					int c2 = int.Parse( n.Attributes["c2"].Value );
					// Ranges are rebuilt from their corners and added after all cell data is in
					// place.
					flex.MergedRanges.Add( flex.GetCellRange( r1, c1, r2, c2 ) );
				}
			}
			// free temporary objects
			images = null; styles = null; maps = null;
		}

		private void ResetGrid()
		{
			// reset values
			grid.DataSource = null;
			grid.DataSource = new BrateTra();
			// Every public writable property with a DefaultValueAttribute, except the
			// control-excluded ones, is set back to that default; properties without the attribute
			// keep their current values.
			foreach ( PropertyInfo prop in grid.GetType().GetProperties() )
			{
				if ( !( (IList) controlExcludedProperties ).Contains( prop.Name ) && prop.CanWrite )
				{
					object[] attrs = prop.GetCustomAttributes( typeof( DefaultValueAttribute ), true );
					if ( attrs.Length > 0 )
					{
						object defval = ( (DefaultValueAttribute) attrs[0] ).Value;
						prop.SetValue( grid, defval, emptyArgs );
					}
				}
			}
		}

		// builds list of glyphs that differ from their defaults
		private UniqueList CollectGlyphs()
		{
			// For each glyph the current image is saved, the slot is set to null, and the image
			// the grid then reports is taken as the default before the saved image is put back.
			UniqueList lst = new UniqueList();
			foreach ( GlyphEnum id in Enum.GetValues( typeof( GlyphEnum ) ) )
			{
				Image a = grid.Glyphs[id];
				grid.Glyphs[id] = null;
				Image b = grid.Glyphs[id];
				grid.Glyphs[id] = a;

				// A glyph counts as customized when the saved image does not equal the default one
				// read after the null assignment.
				if ( !a.Equals( b ) )
				{
					lst.Add( id );
				}
			}
			return lst;
		}

		// build list of cell styles as they appear in order.
		// checks cell styles of rows and columns as well.
		private UniqueList CollectStyles()
		{
			// Named styles come first, then row and column styles, then per-cell styles; TryAdd
			// skips nulls and repeats, so each style keeps the index of its first appearance.
			UniqueList lst = new UniqueList();

			foreach ( SellaRex cs in grid.Styles )
			{
				lst.TryAdd( cs );
			}
			foreach ( Column c in grid.Cols )
			{
				lst.TryAdd( c.Style );
				lst.TryAdd( c.StyleFixed );
			}
			foreach ( Row r in grid.Rows )
			{
				lst.TryAdd( r.Style );
				lst.TryAdd( r.StyleFixed );
			}
			for ( int r = 0; r < grid.Rows.Count; ++r )
			{
				for ( int c = 0; c < grid.Cols.Count; ++c )
				{
					lst.TryAdd( grid.GetSellaRex( r, c ) );
				}
			}
			return lst;
		}

		// takes image list from grid control and style elements,
		// appends cell images as well and adds non-zero glyphs.
		private UniqueList CollectImages()
		{
			// Requires the styles list to be built already, because style background images and
			// image-map values are gathered from it.
			UniqueList lst = new UniqueList();

			// control images
			lst.TryAdd( grid.BackgroundImage );
			lst.TryAdd( grid.CellButtonImage );

			// glyphs
			glyphs = CollectGlyphs();
			// Fills the glyphs field as a side effect; WriteTo relies on it when deciding whether
			// to write the Glyphs section.
			foreach ( GlyphEnum id in glyphs )
			{
				lst.TryAdd( grid.Glyphs[id] );
			}

			// images from cell styles, including those in rows and columns
			foreach ( SellaRex cs in styles )
			{
				if ( cs.ImageMap != null )
				{
					// Only the values of an image map are images; its keys go into the map itself
					// through CollectMaps.
					foreach ( Image img in cs.ImageMap.Values )
					{
						lst.TryAdd( img );
					}
				}
				lst.TryAdd( cs.BackgroundImage );
			}

			// images from grid and cells
			for ( int r = 0; r < grid.Rows.Count; ++r )
			{
				for ( int c = 0; c < grid.Cols.Count; ++c )
				{
					Image img;

					img = grid.GetCellImage( r, c );
					lst.TryAdd( img );
					SellaRex style = grid.GetSellaRex( r, c );
					if ( style != null )
					{
						lst.TryAdd( style.BackgroundImage );
					}
				}
			}

			// images in columns and rows
			foreach ( Column c in grid.Cols )
			{
				if ( c.Style != null )
				{
					lst.TryAdd( c.Style.BackgroundImage );
				}
				if ( c.StyleFixed != null )
				{
					lst.TryAdd( c.StyleFixed.BackgroundImage );
				}
			}
			foreach ( Row r in grid.Rows )
			{
				if ( r.Style != null )
				{
					lst.TryAdd( r.Style.BackgroundImage );
				}
				if ( r.StyleFixed != null )
				{
					lst.TryAdd( r.StyleFixed.BackgroundImage );
				}
			}

			return lst;
		}

		private UniqueList CollectMaps()
		{
			UniqueList lst = new UniqueList();

			// Styles report maps through the DataMap and ImageMap getters; TryAdd ignores the
			// nulls that undefined maps produce.
			foreach ( SellaRex cs in styles )
			{
				lst.TryAdd( cs.DataMap );
				lst.TryAdd( cs.ImageMap );
			}

			return lst;
		}

		// stores a cell's properties and all contents
		private void WriteCell( int row, int col, XmlTextWriter writer )
		{
			CellRange r = grid.GetCellRange( row, col );
			object data = grid.GetData( row, col );
			object udata = grid.GetUserData( row, col );
			// Only the cell's own style is considered here, while the display style is used
			// further down just to compare data types.
			SellaRex style = grid.GetSellaRex( row, col );
			CheckEnum check = grid.GetCellCheck( row, col );
			Image img = grid.GetCellImage( row, col );

			// save cell only if it contains something
			if ( data == null && style == null && img == null && check == CheckEnum.None && udata == null )
				return;

			// Reached only when at least one of data, style, image, check state or user data is
			// set.
			writer.WriteStartElement( "Cell" );
			writer.WriteAttributeString( "index", string.Format( "{0},{1}", row, col ) );

			if ( style != null )
			{
				int idx = styles.IndexOf( style );
				writer.WriteElementString( "Style", idx.ToString() );
			}
			if ( data != null )
			{
				// write type attribute for property only if it's not standard.
				bool wtype = grid.GetSellaRexDisplay( row, col ).DataType != data.GetType();
				// The type attribute is written only when the value's type differs from the
				// display style's DataType; e.g. an int in an int-typed column is written bare and
				// converted back to int from that column type on read.
				WriteValue( "Data", data, writer, wtype );
			}
			if ( img != null )
			{
				int idx = images.IndexOf( img );
				writer.WriteElementString( "Image", idx.ToString() );
			}
			if ( check != CheckEnum.None )
			{
				writer.WriteElementString( "Checkbox", check.ToString() );
			}
			if ( udata != null )
			{
				// UserData always carries a type attribute unless it is a string, because the
				// reader has no column type to fall back on.
				WriteValue( "UserData", udata, writer );
			}

			writer.WriteEndElement();
		}

		// stores all serializable PUBLIC properties of an object.
		// properties with value of null are ignored.
		private void WriteProperties( string name, object obj, XmlTextWriter writer, bool always )
		{
			WriteProperties( name, obj, writer, always, null, null, null );
		}

		private void WriteProperties( string name, object obj, XmlTextWriter writer )
		{
			WriteProperties( name, obj, writer, false, null, null, null );
		}

		private void WriteProperties( string name, object obj, XmlTextWriter writer, bool always, IList exclude, IList include, string[] attributes )
		{
			IList list = GetSerializableProperties( obj, exclude, include );
			// The property list is computed first, so an object with nothing to write produces no
			// element at all unless always is set.
			if ( list.Count > 0 || always )
			{
				writer.WriteStartElement( name );
				if ( attributes != null )
				{
					for ( int i = 0; i < attributes.Length; i += 2 )
					{
						// Attributes are read two at a time as name then value; an odd-length
						// array would index past its end.
						writer.WriteAttributeString( attributes[i], attributes[i + 1] );
					}
				}
				WritePropertyValues( obj, list, writer );
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Filters in a fixed order: include and exclude lists, the cached rejects, IsSerializable,
		/// a null value, a value equal to the DefaultValueAttribute, and finally whether a type
		/// converter yields a non-empty invariant string.
		/// </summary>
		private IList GetSerializableProperties( object obj, IList exclude, IList include )
		{
			ArrayList list = new ArrayList();

			foreach ( PropertyInfo prop in obj.GetType().GetProperties() )
			{
				if ( include != null && !include.Contains( prop.Name ) )
					continue;
				if ( exclude != null && exclude.Contains( prop.Name ) )
					continue;
				if ( unserializableProperties.Contains( prop ) )	// check whether this property was marked incompatible to avoid checking compatibility twice
					continue;
				if ( !IsSerializable( prop ) )
				{
					unserializableProperties[prop] = true;	// mark property as incompatible to avoid checking it again
					continue;
				}

				// The value is read on every call, because only the reflection results are cached
				// and each target object differs.
				object val = prop.GetValue( obj, null );
				if ( val == null )
					continue;

				if ( !defaultValues.ContainsKey( prop ) )		// determine default value of property only if it's first time in here
				{
					object[] attrs = prop.GetCustomAttributes( typeof( DefaultValueAttribute ), true );
					defaultValues[prop] = attrs.Length > 0 ? ( (DefaultValueAttribute) attrs[0] ).Value : null;
				}
				// A value equal to its declared default is omitted; on read, such a property keeps
				// whatever value the target already has.
				if ( Object.Equals( defaultValues[prop], val ) )
					continue;

				// Images, styles and dictionaries skip the converter check because
				// WritePropertyValues writes them as list indices.
				if ( prop.PropertyType == typeof( Image ) || prop.PropertyType == typeof( SellaRex ) || prop.PropertyType == typeof( IDictionary ) )
				{
					list.Add( prop );
					continue;
				}

				TypeConverter cv = TypeDescriptor.GetConverter( prop.PropertyType );
				if ( cv == null || !cv.CanConvertTo( typeof( string ) ) )
					continue;

				try
				{
					// A converter that throws or returns an empty string drops only this property;
					// the rest of the object is still written.
					string str = cv.ConvertToInvariantString( val );
					if ( str.Length == 0 )
						continue;

					list.Add( prop );
				}
				catch
				{
					// ignore unserializable properties
				}
			}

			return list;
		}

		/// <summary>
		/// Expects each Image, SellaRex and IDictionary value to be present in the list built by
		/// WriteTo, since only its IndexOf position is written.
		/// </summary>
		private void WritePropertyValues( object obj, IList properties, XmlTextWriter writer )
		{
			foreach ( PropertyInfo prop in properties )
			{
				object val = prop.GetValue( obj, null );

				if ( prop.PropertyType == typeof( Image ) )
				{
					int idx = images.IndexOf( val );
					writer.WriteElementString( prop.Name, idx.ToString() );
					continue;
				}
				if ( prop.PropertyType == typeof( SellaRex ) )
				{
					int idx = styles.IndexOf( val );
					writer.WriteElementString( prop.Name, idx.ToString() );
					continue;
				}
				if ( prop.PropertyType == typeof( IDictionary ) )
				{
					int idx = maps.IndexOf( val );
					writer.WriteElementString( prop.Name, idx.ToString() );
					continue;
				}
				if ( prop.PropertyType == typeof( object ) )
				{
					// Properties typed as object go through WriteValue so the runtime type is
					// recorded and ReadValue can convert the text back.
					WriteValue( prop.Name, val, writer );
					continue;
				}

				// any other properties serialized via type converter
				TypeConverter cv = TypeDescriptor.GetConverter( prop.PropertyType );
				string str = cv.ConvertToInvariantString( val );
				writer.WriteElementString( prop.Name, str );
			}
		}

		private void WriteValue( string name, object value, XmlTextWriter writer )
		{
			WriteValue( name, value, writer, true );
		}

		private void WriteValue( string name, object value, XmlTextWriter writer, bool writeType )
		{
			// The converter is chosen from the runtime type, not the declared one, so the text
			// matches what ReadValue converts once it resolves the type attribute.
			Type type = value.GetType();
			TypeConverter cv = TypeDescriptor.GetConverter( type );
			string str = cv.ConvertToInvariantString( value );
			writer.WriteStartElement( name );
			// Strings need no type attribute because ReadValue returns the element text as a
			// string when the attribute is absent.
			if ( writeType && type != typeof( string ) ) 
				writer.WriteAttributeString( "type", type.FullName );	// always write type for generic objects
			writer.WriteString( str );
			writer.WriteEndElement();
		}

		private void ReadProperties( XmlNodeList nodes, object target )
		{
			foreach ( XmlNode node in nodes )
			{
				// Element names are matched to public properties of the target by name; names with
				// no matching property are skipped silently.
				PropertyInfo prop = target.GetType().GetProperty( node.Name );
				if ( prop == null )
					continue;

				// Reference-typed properties hold list indices, so the images, styles and maps
				// lists must be loaded before any properties are read.
				if ( prop.PropertyType == typeof( Image ) )
				{
					int idx = int.Parse( node.InnerText );
					prop.SetValue( target, images[idx], emptyArgs );
					continue;
				}
				if ( prop.PropertyType == typeof( SellaRex ) )
				{
					int idx = int.Parse( node.InnerText );
					prop.SetValue( target, styles[idx], emptyArgs );
					continue;
				}
				if ( prop.PropertyType == typeof( IDictionary ) )
				{
					int idx = int.Parse( node.InnerText );
					prop.SetValue( target, maps[idx], emptyArgs );
					continue;
				}

				// read type converted properties
				if ( target is CellRange && prop.Name == "Data" )	// set this way to ensure map is used (if exists) and data formatting is not broken
				{
					// Cell data bypasses reflection and goes through SetData, using the cell's
					// data type taken from its top-left cell.
					CellRange r = (CellRange) target;
					Type type = r.grid.GetCellDataType( r.r1, r.c1 );
					object val = ReadValue( node );
					// Conversion to the cell's type happens only when no explicit type was stored;
					// e.g. "42" in an int cell becomes 42, and if ChangeType fails the value stays
					// a string.
					if ( type != null && type != typeof( object ) && node.Attributes["type"] == null )
					{
						try
						{
							val = Convert.ChangeType( val, type, System.Globalization.CultureInfo.InvariantCulture );			// workaround for FormatException
						}
						catch
						{
							// ignore
						}
					}
					// The third argument is true only when the element had no type attribute, i.e.
					// when the value is meant to follow the cell's own type.
					grid.SetData( r, val, node.Attributes["type"] == null );
					continue;
				}

				// read object property or standard property
				if ( prop.PropertyType == typeof( object ) )
				{
					object val = ReadValue( node );
					prop.SetValue( target, val, emptyArgs );
					continue;
				}
				if ( prop.PropertyType == typeof( Type ) )
				{
					// Type.GetType returns null for a name it cannot resolve, and that null is
					// assigned to the property.
					object val = Type.GetType( node.InnerText );
					prop.SetValue( target, val, emptyArgs );
					continue;
				}
				
				try
				{
					// Any conversion or assignment failure is swallowed, so one bad element leaves
					// that property unchanged and reading continues.
					TypeConverter cv = TypeDescriptor.GetConverter( prop.PropertyType );
					object val = cv.ConvertFromInvariantString( node.InnerText );
					prop.SetValue( target, val, emptyArgs );
				}
				catch ( Exception )
				{
				}
			}
		}

		private object ReadValue( XmlNode node )
		{
			// Without a type attribute, or when the type cannot be found or converted, the raw
			// element text is returned as a string.
			object obj = node.InnerText;
			XmlAttribute attrType = node.Attributes["type"];
			if ( attrType != null )
			{
				Type type = Type.GetType( attrType.Value, false );
				if ( type == null )
				{
					// When Type.GetType fails, every assembly loaded in the current domain is
					// searched and the first match is used.
					foreach ( Assembly asm in AppDomain.CurrentDomain.GetAssemblies() )
					{
						type = asm.GetType( attrType.Value, false );
						if ( type != null )
						{
							break;
						}
					}
				}
				if ( type != null )
				{
					if ( type == typeof( DBNull ) )
					{
						// A stored DBNull value comes back as null rather than as a DBNull
						// instance.
						obj = null;
					}
					else
					{
						try
						{
							TypeConverter cv = TypeDescriptor.GetConverter( type );
							if ( cv != null && cv.CanConvertFrom( typeof( string ) ) )
							{
								obj = cv.ConvertFromInvariantString( node.InnerText );
							}
						}
						catch ( Exception )
						{
							// unsupported type
						}
					}
				}
			}
			return obj;
		}

		/// <summary>
		/// A property qualifies only when it is readable and writable, has no index parameters, and
		/// is not marked DesignerSerializationVisibility.Hidden.
		/// </summary>
		private bool IsSerializable( PropertyInfo prop )
		{
			// abort if the property is read-only
			if ( !prop.CanRead || !prop.CanWrite )
				return false;

			// abort if the property's an indexed property
			ParameterInfo[] indexers = prop.GetIndexParameters();
			if ( indexers.Length > 0 )
				return false;

			// abort if the property's serialization visibility is explicitly disabled
			object[] attrs = prop.GetCustomAttributes( typeof( DesignerSerializationVisibilityAttribute ), true );
			if ( attrs.Length > 0 && ( (DesignerSerializationVisibilityAttribute) attrs[0] ).Visibility == DesignerSerializationVisibility.Hidden )
				return false;

			return true;
		}

		private static void WriteBinary( object obj, XmlTextWriter writer )
		{
			MemoryStream str = new MemoryStream();
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize( str, obj );
			// GetBuffer can be longer than the data written, so only the first Length bytes are
			// encoded.
			writer.WriteBase64( str.GetBuffer(), 0, (int) str.Length );
		}

		private static object ReadBinary( XmlNode node )
		{
			// The element text is the base64 produced by WriteBinary and is decoded back into the
			// same bytes before deserializing.
			byte[] bytes = Convert.FromBase64String( node.InnerText );
			MemoryStream str = new MemoryStream( bytes );
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new GridBinaryBinder();	// only the images and maps WriteBinary writes
			return formatter.Deserialize( str );
		}

		#region ** object model

		// just a simple ArrayList helper
		private class UniqueList : ArrayList
		{
			// returns index of newly added item, or -1 if null or already present
			public int TryAdd( object item )
			{
				// Contains compares with Equals, so two items that are equal count as one and
				// share the same index.
				if ( item != null && !Contains( item ) )
				{
					return base.Add( item );
				}
				return -1;
			}
		}

		// serializable view of a cell style
		internal class StyleWrapper
		{
			/// <summary>
			/// Wraps a style so WriteProperties can reflect over a fixed set of properties; the
			/// three reference getters return null for elements the style does not itself define,
			/// and null values are not written.
			/// </summary>
			private SellaRex style;

			internal StyleWrapper( SellaRex style )
			{
				this.style = style;
			}

			public string Name
			{
				get { return style.Name; }
				set { style.Name = value; }
			}

			public string Definition
			{
				// Definition round-trips the style through its text form; the setter clears first
				// so elements absent from the text do not survive from before.
				get { return style.BuildString(); }
				set
				{
					style.Clear();
					style.ParseString( value );
				}
			}

			public Image BackgroundImage
			{
				get
				{
					if ( ( style.DefinedElements & StyleElementFlags.BackgroundImage ) == 0 )
					{
						return null;
					}
					return style.BackgroundImage;
				}
				set { style.BackgroundImage = value; }
			}

			public IDictionary DataMap
			{
				get
				{
					if ( ( style.DefinedElements & StyleElementFlags.DataMap ) == 0 )
					{
						return null;
					}
					return style.DataMap;
				}
				// Maps and images are restored through CreateStyle instead, which assigns them
				// directly on the style.
				set { throw new NotSupportedException(); }
			}

			public IDictionary ImageMap
			{
				get
				{
					if ( ( style.DefinedElements & StyleElementFlags.ImageMap ) == 0 )
					{
						return null;
					}
					return style.ImageMap;
				}
				set { throw new NotSupportedException(); }
			}

			internal static SellaRex CreateStyle( BrateTraBase grid, IList maps, IList images, XmlNode styleNode )
			{
				XmlNode keynode = styleNode.SelectSingleNode( "Name" );
				// A missing or empty Name element gives a null key.
				string key = keynode != null && keynode.InnerText.Length > 0 ? keynode.InnerText : null;
				
				// simple clone constructor will not apply, because it uses another grid object!
				SellaRex obj = grid.Styles.Contains( key ) ? grid.Styles[key] : grid.Styles.Add( key );

				// restore style
				XmlNode node = styleNode.SelectSingleNode( "Definition" );
				if ( node != null )
				{
					obj.Clear();
					obj.ParseString( node.InnerText );
				}
				// handle special elements
				node = styleNode.SelectSingleNode( "BackgroundImage" );
				if ( node != null )
				{
					// The index refers to the images list that ReadGrid filled from the Images
					// section before reading any styles.
					obj.BackgroundImage = (Image) images[int.Parse( node.InnerText )];
				}
				node = styleNode.SelectSingleNode( "DataMap" );
				if ( node != null )
				{
					obj.DataMap = (IDictionary) maps[int.Parse( node.InnerText )];
				}
				node = styleNode.SelectSingleNode( "ImageMap" );
				if ( node != null )
				{
					obj.ImageMap = (IDictionary) maps[int.Parse( node.InnerText )];
				}
				return obj;
			}
		}

		// just a custom serializable object for glyphs
		internal class GlyphEntry
		{
			private GlyphEnum glyph;
			private Image image;

			/// <summary>
			/// Used by ReadGrid, which fills Glyph and Image through ReadProperties before applying
			/// the entry to the grid.
			/// </summary>
			internal GlyphEntry()
			{
			}

			internal GlyphEntry( GlyphEnum glyph, Image image )
			{
				this.glyph = glyph;
				this.image = image;
			}

			public GlyphEnum Glyph
			{
				get { return glyph; }
				set { glyph = value; }
			}

			public Image Image
			{
				get { return image; }
				set { image = value; }
			}
		}
		#endregion
	}
}
