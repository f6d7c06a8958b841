/*
 * Column is the grid's column object: it converts between its position in the owning grid and its
 * index in the data source, and it raises grid change notifications when its selection, name or
 * position changes. Its filter is built lazily: the Filter getter picks a filter type from
 * AllowFiltering and DataType, and ActiveFilter exposes the filter only once it is active.
 * SerializeProperties writes the column's read-write browsable properties and its explicit styles
 * as "Name:value;" text in the invariant culture. ApplyProperties reads that text back by name, so
 * both sides must agree on the same property names.
 */
using System;
using System.ComponentModel;
using System.Data;
using C1.Win.BrateTra.Util;
using System.Globalization;
using System.Reflection;
using C1.Win.BrateTra.Util.Styles;
using System.Windows.Forms;
using C1.Win.BrateTra.Design;
using System.Drawing;
using C1.Util.Localization;

//----------------------------------------------------------------------------

namespace C1.Win.BrateTra
{
	

	public class Column : RowCol
	{
		// ** fields

		internal string		columnName;
		internal SortFlags		sortFlags;
		/// <summary>
		/// Stays null until the Filter getter first creates it, so ActiveFilter can return null for
		/// a column that has never been filtered.
		/// </summary>
		internal IC1ColumnFilter filter;
		/// <summary>
		/// Affects only which filter type the Filter getter creates when no filter exists yet.
		/// </summary>
		internal AllowFiltering filterMode;

		//-------------------------------------------------------------------
		// ** constructor

		internal Column(ColumnCollection owner, int index)
		{
			_owner = owner;
			// Index does not read this value; Index is always recomputed from the column's
			// position in the grid's column list.
			_posData = index;
		}

		//-------------------------------------------------------------------
		// ** public properties

		[Browsable(false)]
		public object this[int rowIndex]	{ get { return OwnerGrid.GetData(rowIndex, Index); } set { OwnerGrid.SetData(rowIndex, Index, value); } }

		/// <summary>
		/// Gets left (first inclusive) position.
		/// </summary>
		[Browsable(false)]
		public int Left { get { return Beg; } }

		/// <summary>
		/// Gets right (last inclusive) position.
		/// </summary>
		[Browsable(false)]
		public int Right { get { return End; } }

		//-------------------------------------------------------------------
		// ** public properties

		/// <summary>
		/// Gets or sets the width for this column (-1 means use default width).
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("RC.Width", "Gets or sets the width for this column (-1 means use default width)."),
		DefaultValue(-1)
		]
		public int Width { get { return Size; } set { Size = value; } }

		/// <summary>
		/// Gets or sets the display width for this column.
		/// This takes into account hidden columns and sizing.
		/// </summary>
		[Browsable(false)]
		public int WidthDisplay { get { return SizeDisplay; } set { SizeDisplay = value; } }

		/// <summary>
		/// Same as Index, but a detached column (Index of -1) throws InvalidOperationException
		/// instead of returning -1.
		/// </summary>
		[Browsable(false)]
		public virtual int SafeIndex
		{
			get
			{
				int index = Index;
				if (index < 0) 
				{
                    string message = Localizer.GetString("Column does not belong to grid.");
					throw new InvalidOperationException(message);
				}
				return index;
			}
		}

		
		/// <summary>
		/// When bound, the index is looked up by column name in the data info. Otherwise it is the
		/// position after the fixed columns: with 1 fixed column, Index 3 gives 2. Fixed and
		/// detached columns give -1.
		/// </summary>
		[Browsable(false)]
		public int DataIndex
		{
			get
			{
				GridModel grid = OwnerGrid;
				if (grid.IsDataBound())
				{
					return grid.dataInfo.GetColIndex(columnName);
				}

				int index = Index - _owner.fixedCount;
				if (index >= 0)
					return index;
				return -1;
			}
		}

		/// <summary>
		/// Flag8 is stored inverted: a set flag means sorting is disabled, so the default cleared
		/// flag reads as true.
		/// </summary>
		[
		C1Category("Behavior"),
		DefaultValue(true),
		C1Description("RC.AllowSorting", "Gets or sets whether this column can be sorted by clicking on the column header.")
		]
		public bool AllowSorting	{ get { return (_flags & GridOptionFlags.Flag8) == 0; } set { _bt(GridOptionFlags.Flag8, !value); } }

		[
		C1Category("Behavior"),
		DefaultValue(AllowFiltering.Default),
		C1Description("RC.AllowFiltering", "Gets or sets whether this column can be filtered.")
		]
		public AllowFiltering AllowFiltering 
		{
			get
			{
				return this.filterMode;
			}
			
			set
			{
				// Re-applying the grid's filters only when the mode actually changes avoids
				// refiltering on no-op assignments.
				if (value != this.filterMode)
				{
					this.filterMode = value;

					// reset column filter
					this.Grid.ApplyFilters();
				}
			}
		}	
	
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public IC1ColumnFilter Filter
		{
			get
			{
				if (this.filter == null)
				{
					// Any mode other than the three listed leaves the filter null, so the getter
					// returns null.
					switch (this.AllowFiltering)
					{
						case AllowFiltering.ByValue:
							this.filter = new ValueFilter();
							break;
						case AllowFiltering.ByCondition:
							this.filter = new ConditionFilter();
							break;
						case AllowFiltering.Default:
							// For the Default mode, bool and enum columns get a ValueFilter. Every
							// other type, including an unknown DataType, gets a ColumnFilter.
							if (this.DataType != null)
							{
								if (this.DataType == typeof(bool) || this.DataType.IsEnum)
									this.filter = new ValueFilter();
								else
									this.filter = new ColumnFilter();
							}
							else
								this.filter = new ColumnFilter();
							break;
					}
				}
				return this.filter;
			}

			set
			{
				// Reference comparison: assigning the same filter instance does not refilter the
				// grid.
				if (value != this.filter)
				{
					this.filter = value;

					// reset column filter
					this.Grid.ApplyFilters();
				}
			}
		}

		[
		Browsable(false),
		]
		public IC1ColumnFilter ActiveFilter
		{
			get
			{
				// Never creates a filter, unlike Filter; it returns one only if it already exists
				// and reports IsActive.
				if (this.filter == null || !this.filter.IsActive)
					return null;

				return this.filter;
			}
		}
	
		[
		C1Description("RC.Name", "Gets or sets the name for this column (can be used as an indexer)."), MergableProperty(false), DefaultValue(null),
		C1Category("Layout")
		]
		public string Name
		{ 
			get 
			{
				// A null name is reported as an empty string. Setting the name repaints the whole
				// grid.
				if (this.columnName == null)
					return string.Empty;

				return this.columnName;
			}
			set
			{
				this.columnName = value;
				OnChanged(GridChangedTypeEnum.RepaintGrid);
			}
		}
	
		[DefaultValue(SortFlags.None), Browsable(false)]
		public SortFlags Sort {get {return this.sortFlags;} set {this.sortFlags = value;}}
	
		//-------------------------------------------------------------------
		// ** overrides

		[Browsable(false)]
		public override int Index
		{
			// Linear IndexOf over the grid's column list, so each call costs O(column count). It
			// returns -1 when the collection or grid link is missing.
			get { return (_owner == null || _owner.ownerGrid == null) ? -1 : _owner.ownerGrid.cols.items.IndexOf(this); }
		}

		[DefaultValue(false)]
		[Browsable(false)]
		public override bool Selected	
		{
			get { return (_flags & GridOptionFlags.Flag2) != 0; } 
			set 
			{
				// The early return keeps notifications from firing on no-op assignments. The order
				// is BeforeSelChange, flag update, ColSelected, then AfterSelChange, with row -1
				// meaning the whole column.
				if (Selected == value) return;
				OnChanged(GridChangedTypeEnum.BeforeSelChange);
				_bt(GridOptionFlags.Flag2, value);
				OnChanged(GridChangedTypeEnum.ColSelected, -1, Index);
				OnChanged(GridChangedTypeEnum.AfterSelChange, -1, Index);
			}
		}

		public override void Invalidate()
		{
			// Repaints are skipped while the grid's suspend count is positive.
			if (_owner != null && _owner.ownerGrid != null && _owner.ownerGrid.GetSuspendCount() <= 0)
				OnChanged(GridChangedTypeEnum.RepaintRange, -1, Index);
		}

		[
		C1Category("Layout"),
		DefaultValue(null),
		C1Description("RC.Caption", "Gets or sets the text of the column's header cell.")
		]
		public string Caption 
		{ 
			get 
			{
				GridModel g = OwnerGrid;
				// The caption is the content of row 0. Without fixed rows the getter returns an
				// empty string and the setter does nothing.
				if (g == null || g.rows.fixedCount <= 0) return string.Empty;
				return g.GetDataDisplay(0, SafeIndex);
			}
			set 
			{
				GridModel g = OwnerGrid;
				if (g != null && g.rows.fixedCount > 0)
					g.SetData(0, SafeIndex, value, false);
			}
		}

		[Browsable(false)]
		public override void Clear(ClearFlags clearFlags)
		{
			base.Clear(clearFlags);
			// Content clearing also resets the name and clears every cell in the column, unless
			// bit 1024 of _flags is set.
			if ((clearFlags & ClearFlags.Content) != 0 && (_flags & (GridOptionFlags)1024) == 0)
			{
				Name = string.Empty;
				GridModel grid = OwnerGrid;
				int index = Index;
				for (int r = 0; r < grid.rows.Count; r++)
					grid.ClearCell(r, index, ClearFlags.Content);
			}
		}

		public override void Move(int indexNew)
		{
			// The old index is captured before base.Move so the ColMoved notification can report
			// both the source and target positions.
			int iOld = Index;
			if (iOld != indexNew)
			{
				base.Move(indexNew);
				OnChanged(GridChangedTypeEnum.ColMoved, -1, iOld, -1, indexNew);
			}
		}

		//-------------------------------------------------------------------
		// ** implementation

		internal string SerializeProperties(bool includeDefaults)
		{
			// Uses reflection over the public properties. It skips null values, empty strings and,
			// unless includeDefaults is set, values equal to their DefaultValue attribute. A
			// Control value is written by its Name, and strings are quoted.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			PropertyInfo[] properties = GetType().GetProperties();
			foreach (PropertyInfo property in properties)
			{
				if (this.IsReadWriteBrowsable(property) && this.IsSerializable(property))
				{
					object value = property.GetValue(this, null);

					if (value == null) continue;

					if (!includeDefaults && this.IsDefaultValue(property, value))
						continue;

					if (value is Control)
						value = ((Control)value).Name;
					if (value is string)
					{
						if (((string) value).Length == 0)
							continue;
						value = ValueConverter.QuoteString((string) value);
					}

					sb.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1};", property.Name, ValueConverter.ToInvariantString(value));
				}
			}

			// Styles are appended only when the style objects have already been created; each one
			// is written as a quoted BuildString result.
			if (this._style != null)
			{
				string styleText = ValueConverter.QuoteString(this.Style.BuildString());
				sb.AppendFormat(CultureInfo.InvariantCulture, "Style:{0};", styleText);
			}
			if (this._styleFixed != null)
			{
				string styleText = ValueConverter.QuoteString(this.StyleFixed.BuildString());
				sb.AppendFormat(CultureInfo.InvariantCulture, "StyleFixed:{0};", styleText);
			}
			return sb.ToString();
		}

		internal bool ApplyProperties(BrateTraBase grid, string text)
		{
			// Unlike serialization, this step does not check IsSerializable. Any read-write
			// browsable property whose name appears in the text is applied.
			PropertyInfo[] properties = GetType().GetProperties();
			foreach (PropertyInfo property in properties)
			{
				if (this.IsReadWriteBrowsable(property))
				{
					string valueText = ValueConverter.GetNamedValue(text, property.Name);
					if (valueText != null)
					{
						// Conversion or setter failures are swallowed, so one bad entry leaves
						// that property unchanged while the rest are still applied.
						try
						{
							object value = ValueConverter.ConvertFromString(valueText, property.PropertyType);
							// Control-typed properties are resolved by name through the grid. A
							// name that finds no control is skipped instead of being assigned
							// null.
							if (property.PropertyType == typeof(Control))
							{
								value = GridColumnEditorConverter.GetControl(grid, valueText);
								if (value == null) continue;
							}
							property.SetValue(this, value, null);
						}
						catch
						{
						}
					}
				}
			}

			// Style text is parsed into StyleNew and StyleFixedNew; missing or empty entries leave
			// the styles untouched. The method always returns true.
			string styleText = ValueConverter.GetNamedValue(text, "Style");
			if (styleText != null && styleText.Length > 0)
			{
				this.StyleNew.ParseString(styleText);
			}
			styleText = ValueConverter.GetNamedValue(text, "StyleFixed");
			if (styleText != null && styleText.Length > 0)
			{
				this.StyleFixedNew.ParseString(styleText);
			}
			return true;
		}

		internal bool IsSerializable(PropertyInfo property)
		{
			// A property with no DesignerSerializationVisibility attribute counts as serializable.
			// Only Hidden, as on Filter, excludes it.
			object[] attributes = property.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
			if (attributes.Length == 0)
				return true;
			DesignerSerializationVisibilityAttribute visibility = (DesignerSerializationVisibilityAttribute) attributes[0];
			return !object.Equals(visibility, DesignerSerializationVisibilityAttribute.Hidden);
		}

		internal bool IsReadWriteBrowsable(PropertyInfo property)
		{
			// The property must have both a getter and a setter. One with no Browsable attribute
			// counts as browsable.
			if (!property.CanRead || !property.CanWrite)
				return false;
			object[] attributes = property.GetCustomAttributes(typeof(BrowsableAttribute), true);
			if (attributes.Length == 0)
				return true;
			BrowsableAttribute browsable = (BrowsableAttribute) attributes[0];
			return browsable.Browsable;
		}

		internal bool IsDefaultValue(PropertyInfo property, object value)
		{
			// Null always counts as default. Without a DefaultValue attribute nothing counts as
			// default. Equals requires matching types, so an int -1 matches DefaultValue(-1).
			if (value == null)
				return true;
			object[] attributes = property.GetCustomAttributes(typeof(DefaultValueAttribute), true);
			if (attributes.Length == 0)
				return false;
			DefaultValueAttribute defaultValue = (DefaultValueAttribute) attributes[0];
			return value.Equals(defaultValue.Value);
		}
	}
}
