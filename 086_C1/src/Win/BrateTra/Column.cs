using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using C1.Win.BrateTra.Util;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Represents a column in the grid.
	/// </summary>
	public class Column : RowCol
	{
		internal string columnName;
		internal SortFlags sortFlags;
		internal IC1ColumnFilter columnFilter;
		internal AllowFiltering allowFiltering;
		ValidationRuleCollection editorValidation;

		internal Column(ColumnCollection columns, int index)
		{
			parentCollection = columns;
			dataIndex = index;
		}

		/// <summary>
		/// Gets the rules that validate this column's editor value when an edit ends.
		/// </summary>
		[Browsable(false)]
		public ValidationRuleCollection EditorValidation
		{
			get
			{
				if (editorValidation == null) editorValidation = new ValidationRuleCollection(this);
				return editorValidation;
			}
		}

		/// <summary>
		/// Gets or sets the value of the cell in this column at the given row.
		/// </summary>
		[Browsable(false)]
		public object this[int rowIndex]
		{
			get
			{
				return OwnerGrid.GetCellValue(rowIndex, Index);
			}
			set
			{
				OwnerGrid.SetCellValue(rowIndex, Index, value);
			}
		}

		/// <summary>
		/// Gets the left edge of the column.
		/// </summary>
		[Browsable(false)]
		public int Left
		{
			get { return Beg; }
		}

		/// <summary>
		/// Gets the right edge of the column.
		/// </summary>
		[Browsable(false)]
		public int Right
		{
			get { return End; }
		}

		/// <summary>
		/// Gets or sets the width for this column (-1 means use default width).
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(RuntimeStrings), "RC.Width", "Gets or sets the width for this column (-1 means use default width).")]
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Layout")]
		[DefaultValue(-1)]
		public int Width
		{
			get { return Size; }
			set { Size = value; }
		}

		/// <summary>
		/// Gets or sets the width used to display this column.
		/// </summary>
		[Browsable(false)]
		public int WidthDisplay
		{
			get { return SizeDisplay; }
			set { base.SizeDisplay = value; }
		}

		/// <summary>
		/// Gets the index of this column, throwing if the column is not in the grid.
		/// </summary>
		[Browsable(false)]
		public virtual int SafeIndex
		{
			get
			{
				int index = Index;
				if (index < 0)
				{
					throw new InvalidOperationException(RuntimeStrings.Errors.ColNotInGrid);
				}
				return index;
			}
		}

		/// <summary>
		/// Gets the index of the data source field bound to this column.
		/// </summary>
		[Browsable(false)]
		public int DataIndex
		{
			get
			{
				GridCore grid = OwnerGrid;
				if (grid.IsDataBound())
				{
					return grid.Binding.GetPropertyIndex(columnName);
				}
				int index = Index - parentCollection.fixedCount;
				if (index >= 0)
				{
					return index;
				}
				return -1;
			}
		}

		/// <summary>
		/// Gets or sets whether this column can be sorted by clicking on the column header.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(RuntimeStrings), "RC.AllowSorting", "Gets or sets whether this column can be sorted by clicking on the column header.")]
		[DefaultValue(true)]
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Behavior")]
		public bool AllowSorting
		{
			get { return (flags & RowFlags.NoSort) == 0; }
			set { SetFlag(RowFlags.NoSort, !value); }
		}

		/// <summary>
		/// Gets or sets whether this column can be filtered.
		/// </summary>
		[DefaultValue(C1.Win.BrateTra.AllowFiltering.Default)]
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Behavior")]
		[C1.Win.Localization.C1Description(typeof(RuntimeStrings), "RC.AllowFiltering", "Gets or sets whether this column can be filtered.")]
		public AllowFiltering AllowFiltering
		{
			get { return allowFiltering; }
			set
			{
				if (value != allowFiltering)
				{
					allowFiltering = value;
					Grid.ApplyFilters();
				}
			}
		}

		/// <summary>
		/// Gets or sets the filter used for this column.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IC1ColumnFilter Filter
		{
			get
			{
				if (columnFilter == null)
				{
					switch (this.AllowFiltering)
					{
						case C1.Win.BrateTra.AllowFiltering.ByValue:
							columnFilter = new ValueFilter();
							break;
						case C1.Win.BrateTra.AllowFiltering.ByCondition:
							columnFilter = new ConditionFilter();
							break;
						case C1.Win.BrateTra.AllowFiltering.Default:
							if (DataType != null && (DataType == typeof(bool) || DataType.IsEnum))
							{
								columnFilter = new ValueFilter();
							}
							else
							{
								columnFilter = new ColumnFilter();
							}
							break;
					}
				}
				return columnFilter;
			}
			set
			{
				if (!ReferenceEquals(value, columnFilter))
				{
					bool wasOrIsActive = (columnFilter != null && columnFilter.IsActive) || (value != null && value.IsActive);
					columnFilter = value;
					if (wasOrIsActive)
					{
						Grid.ApplyFilters();
					}
				}
			}
		}

		/// <summary>
		/// Gets the filter of this column if it is active, or null.
		/// </summary>
		[Browsable(false)]
		public IC1ColumnFilter ActiveFilter
		{
			get
			{
				if (columnFilter == null || !columnFilter.IsActive)
				{
					return null;
				}
				return columnFilter;
			}
		}

		/// <summary>
		/// Gets or sets the name for this column (can be used as an indexer).
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(RuntimeStrings), "RC.Name", "Gets or sets the name for this column (can be used as an indexer).")]
		[MergableProperty(false)]
		[DefaultValue((string)null)]
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Layout")]
		public string Name
		{
			get
			{
				if (columnName == null)
				{
					return string.Empty;
				}
				return columnName;
			}
			set
			{
				columnName = value;
				NotifyChanged(GridChangedTypeEnum.RepaintGrid);
			}
		}

		/// <summary>
		/// Gets or sets the sort flags of this column.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(SortFlags.None)]
		public SortFlags Sort
		{
			get { return sortFlags; }
			set { sortFlags = value; }
		}

		/// <summary>
		/// Gets the index of this column in the grid, or -1.
		/// </summary>
		[Browsable(false)]
		public override int Index
		{
			get
			{
				if (parentCollection == null || parentCollection.owner == null)
				{
					return -1;
				}
				return parentCollection.owner.Columns.items.IndexOf(this);
			}
		}

		/// <summary>
		/// Gets or sets whether this column is selected.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(false)]
		public override bool Selected
		{
			get { return (flags & RowFlags.Selected) != 0; }
			set
			{
				if (Selected == value)
				{
					return;
				}
				NotifyChanged(GridChangedTypeEnum.BeforeSelChange);
				SetFlag(RowFlags.Selected, value);
				NotifyChanged(GridChangedTypeEnum.ColSelected, -1, Index);
				NotifyChanged(GridChangedTypeEnum.AfterSelChange, -1, Index);
			}
		}

		/// <summary>
		/// Repaints this column.
		/// </summary>
		public override void Invalidate()
		{
			if (parentCollection != null && parentCollection.owner != null && parentCollection.owner.GetUpdateDepth() <= 0)
			{
				NotifyChanged(GridChangedTypeEnum.RepaintRange, -1, Index);
			}
		}

		/// <summary>
		/// Gets or sets the text of the column's header cell.
		/// </summary>
		[DefaultValue((string)null)]
		[C1.Win.Localization.C1Description(typeof(RuntimeStrings), "RC.Caption", "Gets or sets the text of the column's header cell.")]
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Layout")]
		public string Caption
		{
			get
			{
				GridCore grid = OwnerGrid;
				if (grid == null || grid.Rows.fixedCount <= 0)
				{
					return string.Empty;
				}
				return grid.GetCellText(0, SafeIndex);
			}
			set
			{
				GridCore grid = OwnerGrid;
				if (grid != null && grid.Rows.fixedCount > 0)
				{
					grid.SetCellValue(0, SafeIndex, value, false);
				}
			}
		}

		/// <summary>
		/// Clears the column contents, style or user data.
		/// </summary>
		/// <param name="clearFlags">What to clear.</param>
		[Browsable(false)]
		public override void Clear(ClearFlags clearFlags)
		{
			base.Clear(clearFlags);
			if ((clearFlags & ClearFlags.Content) != 0 && (flags & RowFlags.NewItem) == 0)
			{
				Name = string.Empty;
				this.AllowFiltering = C1.Win.BrateTra.AllowFiltering.Default;
				Sort = SortFlags.None;
				GridCore grid = OwnerGrid;
				int col = Index;
				for (int row = 0; row < grid.Rows.Count; row++)
				{
					grid.ClearCell(row, col, ClearFlags.Content);
				}
			}
		}

		/// <summary>
		/// Moves this column to a new position.
		/// </summary>
		/// <param name="indexNew">The new index.</param>
		public override void Move(int indexNew)
		{
			int indexOld = Index;
			if (indexOld != indexNew)
			{
				base.Move(indexNew);
				NotifyChanged(GridChangedTypeEnum.ColMoved, -1, indexOld, -1, indexNew);
			}
		}

		internal DataColumn GetDataColumn()
		{
			if (OwnerGrid != null && OwnerGrid.Binding != null)
			{
				DataView view = OwnerGrid.Binding.BindingList as DataView;
				if (view != null)
				{
					return view.Table.Columns[Name];
				}
			}
			return null;
		}

		internal string SerializeProperties(bool includeDefaults)
		{
			StringBuilder sb = new StringBuilder();
			foreach (PropertyInfo property in GetType().GetProperties())
			{
				if (!IsBrowsable(property) || !IsSerializable(property))
				{
					continue;
				}
				object value = property.GetValue(this, null);
				if (value == null || (!includeDefaults && IsDefaultValue(property, value)))
				{
					continue;
				}
				if (value is Control)
				{
					value = ((Control)value).Name;
				}
				if (value is string)
				{
					if (((string)value).Length == 0)
					{
						continue;
					}
					value = GridValues.QuoteField((string)value);
				}
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1};", property.Name, GridValues.ConvertToString(value));
			}
			if (style != null)
			{
				string styleText = GridValues.QuoteField(Style.BuildString());
				sb.AppendFormat(CultureInfo.InvariantCulture, "Style:{0};", styleText);
			}
			if (fixedStyle != null)
			{
				string styleFixedText = GridValues.QuoteField(StyleFixed.BuildString());
				sb.AppendFormat(CultureInfo.InvariantCulture, "StyleFixed:{0};", styleFixedText);
			}
			return sb.ToString();
		}

		internal bool DeserializeProperties(BrateTraBase grid, string text)
		{
			foreach (PropertyInfo property in GetType().GetProperties())
			{
				if (!IsBrowsable(property))
				{
					continue;
				}
				string valueText = GridValues.ExtractValue(text, property.Name);
				if (valueText == null)
				{
					continue;
				}
				try
				{
					object value = GridValues.ConvertFromString(valueText, property.PropertyType);
					if (property.PropertyType == typeof(Control))
					{
						value = BrateTraBase.GetControl(grid, valueText);
						if (value == null)
						{
							continue;
						}
					}
					property.SetValue(this, value, null);
				}
				catch
				{
					// properties that cannot be restored keep their current values
				}
			}
			string styleDefinition = GridValues.ExtractValue(text, "Style");
			if (styleDefinition != null && styleDefinition.Length > 0)
			{
				StyleNew.ParseString(styleDefinition);
			}
			styleDefinition = GridValues.ExtractValue(text, "StyleFixed");
			if (styleDefinition != null && styleDefinition.Length > 0)
			{
				StyleFixedNew.ParseString(styleDefinition);
			}
			return true;
		}

		internal bool IsSerializable(PropertyInfo property)
		{
			object[] attributes = property.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
			if (attributes.Length == 0)
			{
				return true;
			}
			DesignerSerializationVisibilityAttribute visibility = (DesignerSerializationVisibilityAttribute)attributes[0];
			return !Equals(visibility, DesignerSerializationVisibilityAttribute.Hidden);
		}

		internal bool IsBrowsable(PropertyInfo property)
		{
			if (!property.CanRead || !property.CanWrite)
			{
				return false;
			}
			object[] attributes = property.GetCustomAttributes(typeof(BrowsableAttribute), true);
			if (attributes.Length == 0)
			{
				return true;
			}
			return ((BrowsableAttribute)attributes[0]).Browsable;
		}

		internal bool IsDefaultValue(PropertyInfo property, object value)
		{
			if (value == null)
			{
				return true;
			}
			object[] attributes = property.GetCustomAttributes(typeof(DefaultValueAttribute), true);
			if (attributes.Length == 0)
			{
				return false;
			}
			return value.Equals(((DefaultValueAttribute)attributes[0]).Value);
		}
	}
}
