using System; 
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing; 
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

using C1.Win.DorviRoBase;
using C1.Util.Localization;
using System.Xml.Serialization;

namespace C1.Win.VeldeRix
{
		#region Chart3DAxisCollection
		/// <summary>
		/// Chart 3D axis collection
		/// </summary>
		[
		Editor(typeof(Chart3DAxisCollection.ReadOnlyCollectionEditor), typeof(UITypeEditor)),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public class Chart3DAxisCollection : ReadOnlyCollectionBase
		{
			internal Chart3DArea Area;

			internal Chart3DAxisCollection()
			{

			}

			internal Chart3DAxisCollection(Chart3DArea area)
			{
				Area = area;
			}

			/// <summary>
			/// Gets Chart3DAxis using numeric index
			/// </summary>
			public Chart3DAxis this[int index]
			{
				get
				{
					return (Chart3DAxis)InnerList[index];
				}
			}

			/// <summary>
			/// Gets Chart3DAxis using string indentifier (X, x, Y, y, Z or z)
			/// </summary>
			public Chart3DAxis this[string name]
			{
				get
				{
					// Only the six listed spellings are recognised; any other name returns null
					// rather than throwing. A null name throws, because Equals is called on it.
					// The slots are fixed: 0 is X, 1 is Y and 2 is Z.
					if(name.Equals("X") || name.Equals("x"))
						return this[0];
					if(name.Equals("Y") || name.Equals("y"))
						return this[1];
					if(name.Equals("Z") || name.Equals("z"))
						return this[2];
					return null;				
				}
			}

			internal void AddAxis(Chart3DAxis axis)
			{
				InnerList.Add(axis);
			}

			/// <summary>
			/// Only non-null arguments replace the axis in their slot, and the collection must
			/// already hold three axes or the indexed assignment throws. Every axis is
			/// re-initialized afterwards, including the ones that were not replaced, and then
			/// scales are refreshed.
			/// </summary>
			internal void SetAxes(Chart3DAxis xAxis, Chart3DAxis yAxis, Chart3DAxis zAxis)
			{
				if(xAxis != null)
				{
					InnerList[0] = xAxis;
					Area.xAxis = xAxis;
				}
				if(yAxis != null )
				{
					InnerList[1] = yAxis;
					Area.yAxis = yAxis;
				}
				if(zAxis != null)
				{
					InnerList[2] = zAxis;
					Area.zAxis = zAxis;
				}
				// Initialization runs after all replacements so that each axis sees the final trio
				// stored on Area.
				foreach(Chart3DAxis a in this)
				{
					a.Initialize(Area.ParentChart,Area);
				}
				RefreshAxes();
			}

			/// <summary>
			/// Gets or sets the font used to display the Chart3DAxis titles.
			/// </summary>
			[
			LocalizedDescription("Gets the axis title font"),
			RefreshProperties(RefreshProperties.All)
			]
			public Font AxisTitleFont 
			{ 
				get 
				{ 
					return Area.View.AxisTitleFont;
				} 
				set 
				{ 
					Area.View.AxisTitleFont = value;
				}
			}
			
			/// <summary>
			/// Gets or sets the font used to display the Chart3DAxis labels.
			/// </summary>
			[
			LocalizedDescription("Gets the axis label font"),
			RefreshProperties(RefreshProperties.All)
			]
			public Font AxisFont 
			{ 
				get 
				{ 
					return Area.View.AxisFont;
				} 
				set 
				{ 
					Area.View.AxisFont = value;
				}
			}

			/// <summary>
			/// Gets a <see cref="String" /> that represents the current
			/// <see cref="Chart3DAxisCollection" />.
			/// </summary>
			public override String ToString()
			{
				return "(Collection)";
			}

			/// <summary>
			/// Scales are updated before invalidating, so the repaint uses the new ranges.
			/// </summary>
			internal void RefreshAxes()
			{
				foreach(Chart3DAxis c in this)
				{
					c.UpdateScale();
				}
				Area.Invalidate();
			}

			/// <summary>
			/// This reads the axes from Area's fields, not from the list, so SetAxes must keep both
			/// in step. A null axis field throws here.
			/// </summary>
			internal void PaintAxes(System.Drawing.Graphics g, bool isMeas)
			{
				Area.xAxis.DrawEdges(g,isMeas);
				Area.yAxis.DrawEdges(g,isMeas);
				Area.zAxis.DrawEdges(g,isMeas);
			}

			/// <summary>
			/// Copies the elements of the <see cref="Chart3DAxisCollection" /> to a new array.
			/// </summary>
			/// <param name="array">
			/// The destination array.
			/// </param>
			/// <param name="index">
			/// The index of <paramref name="array"/> at which to start copying.
			/// </param>
			public void CopyTo(Chart3DAxis[] array, int index) 
			{
				InnerList.CopyTo(array, index);
			}
		
			[EditorBrowsable(EditorBrowsableState.Never)]		
			[Browsable(false)]
			public class ReadOnlyCollectionEditor : c1PreorderedReadOnlyCollectionEditor
			{
				public ReadOnlyCollectionEditor(Type type)
						: base(type)
				{
				}

				public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
				{
					if(value is Chart3DAxisCollection)
					{
						Chart3DAxisCollection axisCollection = (Chart3DAxisCollection)value;
						// The editor needs the owning chart before the base editor opens. If the
						// value is not an axis collection, the field keeps whatever value it had
						// before.
						m_chart = axisCollection.Area.chart3D;
					}
					object val = base.EditValue(context, provider, value);
					// Collapse the property grid entry after editing, so the expanded axis rows
					// are rebuilt from the edited values.
					CollapseGridEntry(context);
					return val;
				}
			}
		}
		#endregion

		#region AnnoMethodTypeConverter
		/// <summary>
		/// A type converter that presents the Annotation Method's enum values within a PropertyGrid as a drop-down list of strings. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public class AnnoMethodTypeConverter : EnumConverter
		{
			/// <summary>
			/// Constructor for AnnoMethodTypeConverter.
			/// </summary>
			public AnnoMethodTypeConverter() : base(typeof(AnnotationMethodEnum))
			{
			}

			/// <summary>
			/// Given a container service, determines what values belong in the drop-down list. 
			/// </summary>
			/// <param name="context">
			/// The context container.
			/// </param>
			/// <returns>
			/// A standard list of anno method enum values.
			/// </returns>
			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				// Only the Z axis has its drop-down limited to Values and ValueLabels. Every other
				// context gets all enum values.
				if (context != null && context.Instance is Chart3DAxis)
				{
					Chart3DAxis a = (Chart3DAxis)context.Instance;
					if (a.AxisType == AxisTypeEnum.AxisZ)
					{
						AnnotationMethodEnum[] vals = new AnnotationMethodEnum[] {AnnotationMethodEnum.Values, AnnotationMethodEnum.ValueLabels};
						return new StandardValuesCollection(vals);
					}
				}
				return base.GetStandardValues(context);
			}
		}
		#endregion

		#region BarColor
		/// <summary>
		/// Provides to set the bar's color. 
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class BarColor : Notifier, System.ICloneable 
		{
			int _row = 0;
			int _column = 0;
			Color _color = Color.Empty;

			/// <summary>
			/// Constructor for BarColor class.
			/// </summary>
			public BarColor()
			{
			}

			/// <summary>
			/// Gets or sets the row number. 
			/// </summary>
			[RefreshProperties(RefreshProperties.All)]
			[DefaultValue(0)]
			[LocalizedDescription("Row number. If -1 then color applied to all row")]
			[XmlAttribute]
			public int Row
			{
				get
				{
					return _row;
				}
				set
				{
					_row = value;
					NotifyChanges();
				}
			}

			/// <summary>
			/// Gets or sets the column number.
			/// </summary>
			[DefaultValue(0)]
			[RefreshProperties(RefreshProperties.All)]
			[LocalizedDescription("Column number. If -1 then color applied to all column")]
			[XmlAttribute]
			public int Column
			{
				get
				{
					return _column;
				}
				set
				{
					_column = value;
					NotifyChanges();
				}
			}

			/// <summary>
			/// Gets or sets the color of the cell in the data matrix.
			/// </summary>
			[LocalizedDescription("Bar color")]
			[RefreshProperties(RefreshProperties.All)]
			[XmlAttribute]
			public Color Color
			{
				get
				{
					return _color;
				}
				set
				{
					_color = value;
					NotifyChanges();
				}
			}

			/// <summary>
			/// Creates a new BarColor instance.
			/// </summary>
			/// <returns>
			/// The cloned BarColor object. 
			/// </returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object Clone()
			{
				BarColor bc = new BarColor();
				bc._color = this._color;
				bc._column = this._column;
				bc._row = this._row;
				return bc;
			}
		}
		#endregion

		#region BarColorCollection
		/// <summary>
		/// Contains information what bar color data matrix. Include row, column and color indexes.
		/// </summary>
		[ Editor(typeof(BarColorCollection.Editor), typeof(UITypeEditor))]
		public class BarColorCollection : NotifiersCollection 
		{
			internal BarColorCollection() : base(null)			{}

			/// <summary>
			/// Gets the object of type BarColors from the specified index. 
			/// </summary>
			public new BarColor this[int index]
			{
				get{ return (BarColor)List[index];}
			}

			/// <summary>
			/// Adds a new BarColor object to the collection. 
			/// </summary>
			/// <param name="bc">BarColor object to add</param>
			/// <returns>The index of the added object.</returns>
			public int Add(BarColor bc)
			{ 
				return List.Add(bc);
			}
			/// <summary>
			/// Checks to see whether the collection contains an object. 
			/// </summary>
			/// <param name="bc">The BarColor object to search for.</param>
			/// <returns>true if the item is contained in the collection; otherwise, false.</returns>
			public bool Contains(BarColor bc)
			{
				return List.Contains(bc);
			}

			/// <summary>
			/// Copies the elements of a BarColorCollection to an array. One dimensional array of type BarColor
			/// </summary>
			/// <param name="array">The destination array.</param>
			/// <param name="index">The index of the destination array where the copying begins.</param>
			public void CopyTo(BarColor[] array, int index)
			{
				((ICollection) List).CopyTo(array, index);
			}
			
			/// <summary>
			/// Retrieves the index of the BarColor object from a BarColorCollection. 
			/// </summary>
			/// <param name="bc">The BarColor object to search for.</param>
			/// <returns>The index of the specified object if found, otherwise -1.</returns>
			public int IndexOf(BarColor bc)
			{
				return List.IndexOf(bc);
			}

			/// <summary>
			/// Inserts a BarColor object into a BarColorCollection at the specified location.
			/// </summary>
			/// <param name="index">The zero-based index where the BarColor object should
			/// be inserted. </param>
			/// <param name="bc">The BarColor object to insert.</param>
			public void Insert(int index, BarColor bc)
			{
				List.Insert(index,bc);
			}

			/// <summary>
			/// Removes the first occurrence of a specific object from a BarColorCollection. 
			/// </summary>
			/// <param name="bc">The object to remove from the collection.</param>
			public void Remove(BarColor bc)
			{
				List.Remove(bc);
			}

			/// <summary>
			/// Provides for the ability to edit a collection containing objects of type BarColorCollection within
			/// design-time environments that provide integrated windowing for editors. This class inherits from
			/// CollectionEditor.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
			public class Editor : c1CollectionEditor
			{
				public Editor(Type type) : base(type)			{}

				protected override void DestroyInstance(object inst)
				{
					// After the base editor removes an item, call the item's NotifyChanges through
					// reflection so the chart redraws. This assumes the type has such a method; if
					// GetMethod returns null, Invoke throws.
					base.DestroyInstance (inst);
					Type type = inst.GetType();
					BindingFlags bindFlags = BindingFlags.NonPublic |BindingFlags.Public | BindingFlags.Instance;
					MethodInfo mi = type.GetMethod("NotifyChanges", bindFlags);
					mi.Invoke(inst, null);
				}
				
				public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
				{
					// The items are snapshotted before editing so that Cancel can restore them.
					this.SaveItems(value);
					return base.EditValue (context, provider, value);
				}
				protected override void OnCancelButtonClick(object sender, EventArgs e)
				{
					// Cancel puts back the snapshot taken in EditValue instead of relying on the
					// base behaviour.
					RestoreItems(m_value);
				}
			}
		}
		#endregion

		#region Chart3DBar
		/// <summary>
		/// Provides to assign the values ​​of the widths bars of matrix.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class Chart3DBar
		{
			private Chart3DGroup _owner;
			private Chart3DData _data;

			internal Chart3DGroup OwnerGroup
			{
				set{ _owner = value;}
			}

			internal Chart3DData DataSource
			{
				set{ _data = value;}
			}

			float _colWidth = 80;
			float _rowWidth = 80;
			private double _z = 0d;
			bool _isColfixed = true;
			bool _isRowfixed = true;
			private BarColorCollection _colors = new BarColorCollection();
			
			/// <summary>
			/// _owner is still null here, so Colors starts with no owner. The same holds for the
			/// width constructor below.
			/// </summary>
			internal Chart3DBar()
			{
				_colors.Owner = _owner;
			}

			internal Chart3DBar(Chart3DGroup owner, Chart3DData data)
			{
				_owner = owner;
				_data = data;
				_colors.Owner = _owner;
			}

			internal Chart3DBar(float rowWidth, float colWidth, bool isRowFixed, bool isColFixed)
			{
				_rowWidth = rowWidth;
				_colWidth = colWidth;
				_isColfixed = isColFixed;
				_isRowfixed = isRowFixed;
				_colors.Owner = _owner;
			}

			/// <summary>
			/// Gets or sets the value of the data matrix column width. Defines the distance between the center points of each cell column.
			/// </summary>
			/// <remarks>
			/// Does not apply to 3D surface charts.
			/// </remarks>
			[LocalizedDescription("Bar column width(%)")]
			[XmlAttribute()]
			[DefaultValue(80f)]
			[RefreshProperties(RefreshProperties.All)]
			public float ColumnWidth
			{
				get
				{
					return _colWidth;
				}
				set
				{
					_colWidth = value;
					RefreshChart();
				}
			}

			/// <summary>
			/// Gets or sets the value of the data matrix row width. Defines the distance between the center points of each cell row.
			/// </summary>
			/// <remarks>
			/// Does not apply to 3D surface charts.
			/// </remarks>
			[LocalizedDescription("Bar row width(%)")]
			[XmlAttribute()]
			[DefaultValue(80f)]
			[RefreshProperties(RefreshProperties.All)]
			public float RowWidth
			{
				get
				{
					return _rowWidth;
				}
				set
				{
					_rowWidth = value;
					RefreshChart();
				}
			}

			/// <summary>
			/// Gets the boolean value indicates whether the column width uses fixed column.
			/// </summary>
			[LocalizedDescription("Is column width fixed")]
			[RefreshProperties(RefreshProperties.All)]
			[DefaultValue(true)]
			[XmlAttribute()]
			internal bool IsColumnWidthFixed
			{
				get
				{
					return _isColfixed;
				}
				set
				{
					_isColfixed = value;
					RefreshChart();
				}
			}

			/// <summary>
			/// Gets the boolean value indicates whether the row width uses fixed row.
			/// </summary>
			[LocalizedDescription("Is row width fixed")]
			[RefreshProperties(RefreshProperties.All)]
			[DefaultValue(true)]
			[XmlAttribute()]
			internal bool IsRowWidthFixed
			{
				get
				{
					return _isRowfixed;
				}
				set
				{
					_isRowfixed = value;
					RefreshChart();
				}
			}

			/// <summary>
			/// Gets or sets the row format. 
			/// </summary>
			[LocalizedDescription("Gets or sets row format")]
			[RefreshProperties(RefreshProperties.All)]
			[DefaultValue(BarFormatEnum.Fixed)]
			[XmlAttribute()]
			public BarFormatEnum RowFormat
			{
				get
				{
					// The format is derived from the fixed flag, where Fixed maps to true and
					// every other value maps to Histogram. The setter therefore refreshes twice:
					// once through the flag setter and once directly.
					if(IsRowWidthFixed)
					{
						return BarFormatEnum.Fixed;
					}
					else
					{
						return BarFormatEnum.Histogram;
					}
				}
				set
				{
					if(value == BarFormatEnum.Fixed)
					{
						IsRowWidthFixed = true;
					}
					else
					{
						IsRowWidthFixed = false;
					}
					RefreshChart();
				}
			}

			/// <summary>
			/// Gets or sets the culumn format. 
			/// </summary>
			[LocalizedDescription("Gets or sets column format")]
			[RefreshProperties(RefreshProperties.All)]
			[DefaultValue(BarFormatEnum.Fixed)]
			[XmlAttribute()]
			public BarFormatEnum ColumnFormat
			{
				get
				{
					if(IsColumnWidthFixed)
					{
						return BarFormatEnum.Fixed;
					}
					else
					{
						return BarFormatEnum.Histogram;
					}
				}
				set
				{
					if(value == BarFormatEnum.Fixed)
					{
						IsColumnWidthFixed = true;
					}
					else
					{
						IsColumnWidthFixed = false;
					}
					RefreshChart();
				}
			}

			/// <summary>
			/// Gets or sets z-coordinate value from where bars start to plot. 
			/// </summary>
			[LocalizedDescription("Bar origin(z-coordinate)")]
			[RefreshProperties(RefreshProperties.All)]
			[DefaultValue(0)]
			[XmlAttribute()]
			public double Origin
			{
				get
				{
					return _z;
				}
				set
				{
					_z = value;
					// Changing the origin changes the z range, so the axes are refreshed before
					// the chart is notified.
					if(_owner != null)
						_owner.RefreshAxes();
					RefreshChart();
				}
			}
			
			/// <summary>
			/// Gets the bar colors collection.
			/// </summary>
			[LocalizedDescription("Gets bar color collection.")]
			[RefreshProperties(RefreshProperties.All)]
			[C1.Win.DorviRoBase.CollectionElementType(typeof(BarColor))]
			public BarColorCollection Colors
			{
				get
				{
					return _colors;
				}
			}

			/// <summary>
			/// Sets specified data matrix cell color.
			/// </summary>
			/// <param name="column">
			/// The column index from the data matrix. 
			/// </param>
			/// <param name="row">
			/// The row index from the data matrix. 
			/// </param>
			/// <param name="color">
			/// The color to use for specified cell. 
			/// </param>
			public void SetBarColor(int column, int row, Color color)
			{
				// Only an entry with exactly this column and row is updated. Wildcard entries
				// using -1 are separate entries, so setting cell (2,5) leaves an entry (2,-1)
				// unchanged.
				bool isNew = true;
				for(int i = 0; i < _colors.Count; i++)
				{
					if( _colors[i].Column == column && _colors[i].Row == row )
					{
						_colors[i].Color = color;
						isNew = false;
						break;
					}
				}
				if( isNew )
				{
					BarColor bc = new BarColor();
					bc.Row = row;
					bc.Column = column;
					bc.Color = color;
					_colors.Add(bc);
				}
				RefreshChart();
			}

			/// <summary>
			/// Gets the color of specified data matrix cell.
			/// </summary>
			/// <param name="column">
			/// Column of data matrix. 
			/// </param>
			/// <param name="row">
			/// Row of data matrix. 
			/// </param>
			/// <returns>
			/// The color of specified cell.
			/// </returns>
			public Color GetBarColor(int column, int row)
			{
				// Lookup order is an exact cell match first, then a column or row wildcard, then
				// the last entry with both row and column at -1, and finally Color.Empty when
				// nothing matches. For example, with entries (-1,-1)=Red and (2,-1)=Blue, cell
				// (2,5) gets Blue and cell (3,5) gets Red.
				Color retColor = Color.Empty;
				int i = 0;

				// While scanning for an exact match, remember the all-cells entry. If several
				// entries have both row and column at -1, the last one in the list is kept.
				for(; i < _colors.Count; i++)
				{
					if( _colors[i].Column == column && _colors[i].Row == row )
					{
						return _colors[i].Color;
					}
					else if( _colors[i].Column == -1 && _colors[i].Row == -1)
						retColor = _colors[i].Color;
				}
				
				// Second pass runs only when no exact cell entry matched. A whole-column entry
				// (row -1) or whole-row entry (column -1) wins over the all-cells entry, and
				// whichever of the two comes first in the list is returned.
				for(i=0; i < _colors.Count; i++)
				{
					if( _colors[i].Column == column && _colors[i].Row == -1 )
					{
						return _colors[i].Color;
					}
					else if( _colors[i].Column == -1 && _colors[i].Row == row)
						return _colors[i].Color;
				}
				return retColor;
			}

			/// <summary>
			/// Refreshes a chart.
			/// </summary>
			private void RefreshChart()
			{
				// With no owner group, property changes are stored but nothing is redrawn.
				if(_owner != null)
					_owner.NotifyChanges();
			}		
		
			internal bool IsDefault()
			{
				// These must match the field initializers: 80, 80, origin 0, both flags fixed, and
				// no colors. If a default changes, update both places.
				if( _colors.Count == 0 && _z == 0 && _colWidth == 80 && _rowWidth == 80 && _isColfixed &&
					_isRowfixed)
					{
					return true;
					}
				else
					return false;
			}

		}
		#endregion
		
		#region Chart3DContourStile

		/// <summary>
		/// Chart3DContourStyle contains the contour line and fill styles
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class Chart3DContourStyle: IDisposable, ICloneable
		{
			private Chart3DLineStyle _lineStyle = new Chart3DLineStyle();
			private Color _fillColor;
			private SolidBrush _fill = null;
			private Pen _border = null;
			/// <summary>
			/// Occurs when the style changes.
			/// </summary>
			protected internal event EventHandler Changed;
			private void OnChanged(EventArgs e)
			{
				if(Changed!=null) Changed(this,e);
			}

			/// <summary>
			/// Creates a new instance of Chart3DContourStyle initializing with default values
			/// </summary>
			public Chart3DContourStyle()
			{
				_lineStyle.Color = Color.Black;
				_lineStyle.Pattern = LinePatternEnum.Solid;
			}

			/// <summary>
			/// Creates a new instance of Chart3DContourStyle initializing with predefined values
			/// </summary>
			/// <param name="fillColor"> Indicate to color for fill</param>
			/// <param name="lineColor">Indicate to color for line</param>
			/// <param name="width">Indicate to width for line</param>
			/// <param name="pattern">Indicate to pattern for line</param>
			public Chart3DContourStyle(Color fillColor, Color lineColor, float width, LinePatternEnum pattern)
			{
				_fillColor = fillColor;
				_lineStyle.Color = lineColor;
				_lineStyle.Thickness = width;
				_lineStyle.Pattern = pattern;
			}

			/// <summary>
			/// Indicate to color that will using for regions which located between contour lines
			/// </summary>
			[LocalizedDescription("Gets or set zone fill color")]
			[RefreshProperties(RefreshProperties.All)]
			[XmlAttribute()]
			public Color FillColor
			{
				get{ return _fillColor;}
				set
				{
					// Cached GDI objects are recoloured in place, so existing brush and pen
					// references stay valid. Nothing happens when the colour is unchanged.
					if (!_fillColor.Equals(value))
					{
						_fillColor = value;
						// The outline pen deliberately uses the fill colour, not the line style's
						// colour.
						if (_fill!=null) _fill.Color = _fillColor;
						if (_border!=null) _border.Color = _fillColor;
						Changing();
					}
				}
			}

			/// <summary>
			/// This property provide access to the line style parameters for drawing contours
			/// </summary>
			[LocalizedDescription("Gets or set line style for drawing contours"), RefreshProperties(RefreshProperties.All)]
			public Chart3DLineStyle LineStyle
			{
				get{return _lineStyle;}
				// Replacing the line style raises Changed. Edits made inside the existing style
				// object do not raise it from here.
				set{_lineStyle = value;Changing();}
			}

			private void Changing() 
			{
				OnChanged(EventArgs.Empty);
			}

			internal bool IsDefaultLine
			{
				get
				{
					// Thickness 0 together with black and solid counts as the default line. The
					// parameterless constructor never sets Thickness, so whether a
					// default-constructed style counts depends on Chart3DLineStyle's own initial
					// thickness.
					if (LineStyle.Thickness == 0)
						if (LineStyle.Color.Equals(Color.Black))
						return (LineStyle.Pattern == LinePatternEnum.Solid);
					return false;
				}
			}

			/// <summary>
			/// This instance of type Chart3DContourStyle in string format.
			/// </summary>
			public override string ToString()
			{
				return "Chart3DContourStyle";
			}

			internal SolidBrush FillBrush
			{
				get
				{
					// The brush is created lazily and then reused. Dispose releases it, and the
					// next access recreates it.
					if (_fill==null)_fill = new SolidBrush(_fillColor);
					return _fill;
				}
			}
			internal Pen OutlinePen
			{
				get
				{
					// A pen width of 0 draws one pixel wide regardless of any transform.
					if (_border == null) _border = new Pen(_fillColor,0);
					return _border;
				}
			}

			/// <summary>
			/// Releases managed and unmanaged resources used by Chart3DContourStyle.
			/// </summary>
			public void Dispose()
			{
				if (_fill!=null)
				{
					_fill.Dispose();
					_fill = null;
				}

				if (_border!=null)
				{
					_border.Dispose();
					_border = null;
				}
			}

			/// <summary>
			/// Creates a new Chart3DContourStyle object that is a copy of the current instance.
			/// </summary>
			/// <returns>A new Chart3DContourStyle object that is a copy of this instance.</returns>
			object System.ICloneable.Clone()
			{
				// The clone copies values only and does not share the cached brush or pen, or the
				// Changed subscribers.
				return new Chart3DContourStyle(FillColor, LineStyle.Color, LineStyle.Thickness, LineStyle.Pattern);
			}
		}
		#endregion

		#region Chart3DContourStyles
		/// <summary>
		/// The Chart3DContourStyles object provides access to contour colors and styles collection.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class Chart3DContourStyles
		{
			internal Chart3DContourStylesCollection StyleCollection = new Chart3DContourStylesCollection();
			internal Chart3DColorsCollection ColorCollection = new Chart3DColorsCollection();

			internal Chart3DContourStyles()
			{
				// The two collections are cross-linked so each can reach the other when
				// rebuilding.
				StyleCollection.Colors = ColorCollection;
				ColorCollection.ContourStyles = StyleCollection;
			}

			/// <summary>
			/// Collection of colors. Normally, you need no define colors manually - just set ColorSet property to predefined value.
			/// </summary>
			[LocalizedDescription("Gets colors collection for contour")]
			[RefreshProperties(RefreshProperties.All)]
			[C1.Win.DorviRoBase.CollectionElementType(typeof(System.Drawing.Color))]
			public Chart3DColorsCollection Colors{ get{return ColorCollection;}}

			///<exclude/>
			public bool ShouldSerializeColors()
			{
				// Colors are written only for a custom set that differs from the defaults.
				// Predefined sets are regenerated from ColorSet instead.
				return ((ColorSet == ColorSetEnum.Custom)&&(!ColorCollection.IsDefault()));
			}

			/// <summary>
			/// Indicate to color that will using for first contour line.
			/// </summary>
			[LocalizedDescription("Gets or set first color for contour")]
			[RefreshProperties(RefreshProperties.All)]
			[XmlAttribute()]
			internal Color FirstColor
			{
				get{return StyleCollection.StartColor;}
				set{StyleCollection.StartColor = value;}
			}
			
			/// <summary>
			/// Indicate to color that will using for last contour line. Color for intermediate contour lines
			/// will be colculated from first and last lines
			/// </summary>
			[LocalizedDescription("Gets or set second color for contour")]
			[RefreshProperties(RefreshProperties.All)]
			[XmlAttribute()]
			internal Color SecondColor
			{
				get{return StyleCollection.EndColor;}
				set{StyleCollection.EndColor = value;}
			}

			/// <summary>
			/// Contains the Chart3DContourStyle objects for each contour line and field.
			/// </summary>
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			[LocalizedDescription("Gets contour style collection")]
			[RefreshProperties(RefreshProperties.All)]
			[C1.Win.DorviRoBase.CollectionElementType(typeof(Chart3DContourStyle))]
			public Chart3DContourStylesCollection Styles{ get{return StyleCollection;}}

			///<exclude/>
			public bool ShouldSerializeStyles()
			{
				// Styles generated from gradient colours are rebuilt on load, so only styles that
				// are not gradient-based are persisted.
				return !StyleCollection.HasGradientColors;
			}

			/// <summary>
			/// Gets Chart3DContourStyle by index
			/// </summary>
			public Chart3DContourStyle this[int i]
			{
				get
				{
					return Styles[i];
				}
			}

			/// <summary>
			/// Indicate to use ContourStyle1 that you assigned directly or use predefined color.
			/// </summary>
			[LocalizedDescription("Gets or sets predefined colors for contour styles")]
			[RefreshProperties(RefreshProperties.All)]
			[XmlAttribute()]
			[DefaultValue(ColorSetEnum.Custom)]
			public ColorSetEnum ColorSet
			{
				// Any set other than Custom is reported only while the styles are still
				// gradient-generated. Once styles have been customized, the property reads as
				// Custom.
				get { return StyleCollection.HasGradientColors ? ColorCollection.ColorSet : ColorSetEnum.Custom;}
				set 
				{ 
					ColorCollection.ColorSet = value;
					// Choosing Custom keeps the current styles. Any predefined set regenerates
					// them.
					if (value != ColorSetEnum.Custom) StyleCollection.RebuildContours();
				}
			}

			internal ColorSetEnum ActiveColorSet
			{
				get { return ColorCollection.ColorSet;}
			}

			/// <summary>
			/// Reset all colors and styles to default
			/// </summary>
			public void Reset()
			{
				// Colors are reset before styles so that rebuilt styles use the default colours.
				// Per-level styles are then cleared so levels fall back to the collection, and the
				// owner is notified once at the end.
				ColorCollection.ResetToDefault();
				Styles.ResetStyles();
				if (StyleCollection.Owner!=null && StyleCollection.Owner.Levels!=null)
				{
					foreach (Chart3DContourLevel cl in StyleCollection.Owner.Levels) cl.style = null;
					StyleCollection.Owner.NotifyChanges();
				}

			}

			internal bool IsDefaultState()
			{
				return !ShouldSerializeColors() &&
					!ShouldSerializeStyles() &&
					ColorSet == ColorSetEnum.Custom;
			}
		}

		#endregion
}
