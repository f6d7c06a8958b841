/*
 * Describes one column of a C1DataView. The column's name, type and source DataColumn come from a
 * ColumnBinding attached through SetCompositeColumn, and the owning view is attached through
 * SetDataView, which C1ViewColumnDefCollection.Add and Remove call. Caption, DefaultValue,
 * ReadOnly and the lookup fetch mode each resolve in layers: the column's own setting, then the
 * bound DataColumn, then the view, view set or schema extender. Lookup tables are filled and
 * refreshed through the view set, and the column collections store columns under their ColumnName.
 * The expression base classes at the end hold the row, column and new value that an expression is
 * evaluated against.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;

namespace C1.C1DataExtender
{
	/// <summary>
	/// Until SetCompositeColumn is called, every binding-based member falls back: DataColumn is
	/// null, ColumnName is the serialized name, and IsCalculated is false.
	/// </summary>
	public class C1ViewColumn
		: IViewColumn
	{
		/// <summary>
		/// Defines column view object.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public C1ViewColumn()
		{
			// The style and both expressions are created once here and held in readonly fields, so
			// their properties are filled in place by designer serialization (Content visibility)
			// rather than replaced.
			_cstyle = new ViewSetColumnStyle(this);
			_constraintExpression = new ConstraintExpression(new ColumnExpression3());
			_calculationExpression = new C1ExpressionDef(new ColumnExpression3());
		}
		private global::C1.C1DataExtender.C1DataView _dataView;

		private bool _readOnly = false;

		/// <summary>
		/// Gets C1DataView holding this view column.
		/// </summary>
		[global::System.ComponentModel.Browsable(false), global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public global::C1.C1DataExtender.C1DataView DataView
		{
			get { return _dataView; }
		}

		/// <summary>
		/// Gets DataColumn corresponding to this C1ViewColumn.
		/// </summary>
		[global::System.ComponentModel.Browsable(false), global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public global::System.Data.DataColumn DataColumn
		{
			get
			{
				// Null while the column is unbound, and also whenever the binding itself has no
				// DataColumn.
				return (_compositeViewColumn != null) ? _compositeViewColumn.DataColumn : null;
			}
		}

		private ColumnBinding _compositeViewColumn;

		/// <summary>
		/// Gets composite view column.
		/// </summary>
		internal ColumnBinding CompositeViewColumn
		{
			get { return _compositeViewColumn; }
		}

		private string _columnNameSerialized = "";

		/// <summary>
		/// Gets the original column name.
		/// </summary>
		[global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public string ColumnName
		{
			// Before a binding is attached, for example just after deserialization, the name set
			// through ColumnNameSerialized stands in for the real one.
			get { return (_compositeViewColumn != null) ? _compositeViewColumn.Name : _columnNameSerialized; }
		}

		/// <summary>
		/// Gets/sets serialized column name. Used by serialization only.
		/// </summary>
		[global::System.ComponentModel.Browsable(false), global::System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string ColumnNameSerialized
		{
			// The getter reports the live name, so once the column is bound, the bound name is
			// what gets serialized; the setter only feeds the unbound fallback.
			get { return ColumnName; }
			set { _columnNameSerialized = value; }
		}

		/// <summary>
		/// Gets the column data type.
		/// </summary>
		[global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public global::System.Type DataType
		{
			// Unlike IViewColumn.DataType, this reads the binding's result type directly and so
			// needs SetCompositeColumn to have run first.
			get { return _compositeViewColumn.ResultType; }
		}

		private string _caption = "";

		/// <summary>
		/// Gets/sets column caption.
		/// </summary>
		public string Caption
		{
			get
			{
				// An explicit caption wins; then the DataColumn caption, but only when it differs
				// from the table column name by a case-sensitive compare, so "qty" versus "Qty"
				// counts as different; otherwise the view column name.
				if (!NullHelper.IsNullOrEmpty((object)_caption))
					return _caption;

				if (DataColumn != null && string.Compare(DataColumn.Caption, DataColumn.ColumnName, false) != 0)
					return DataColumn.Caption;

				return ColumnName;
			}
			set
			{
				_caption = NullHelper.Normalize(value);
			}
		}

		private object _defaultValue = DBNull.Value;
		/// <summary>
		/// Gets/sets column default value.
		/// </summary>
		[global::System.ComponentModel.TypeConverter(typeof(StringConverter))]
		public object DefaultValue
		{
			get
			{
				// The column's own default is used only when NullHelper does not treat it as null
				// or empty; otherwise the DataColumn's default, or DBNull when unbound.
				if (HasOwnDefaultValue)
					return _defaultValue;
				else if (DataColumn != null)
					return DataColumn.DefaultValue;
				else
					return DBNull.Value;
			}
			set
			{
				_defaultValue = value;
			}
		}

		/// <summary>
		/// Gets/sets whether the column is read-only.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				// The checks run from the column outward, and the first one that says read-only
				// wins, so setting ReadOnly to false cannot make a column writable if the binding,
				// DataColumn, view or schema table forbids edits.
				if (_readOnly)
					return true;
				// Calculated columns are always read-only.
				if (_compositeViewColumn != null && _compositeViewColumn.IsExpressionColumn)
					return true;

				bool dataColReadOnly = (DataColumn != null) ? DataColumn.ReadOnly : false;
				if (dataColReadOnly)
					return true;

				// need consider the effect of datatable.
				global::C1.C1DataExtender.C1DataView dataView = DataView;
				if (dataView != null)
				{
					if (!dataView.AllowEdit)
						return true;

					C1.C1DataExtender.SchemaExtender.DataSetExtender ds = dataView.SchemaExtender;
					if (ds != null && DataColumn != null)
					{
						// The schema extender's table is found by the DataColumn's table name.
						C1.C1DataExtender.SchemaExtender.DataTableExtender schemaTable = ds.Tables[DataColumn.Table.TableName];
						if (schemaTable != null && !schemaTable.AllowEdit)
							return true;
					}
				}

				return false;
			}
			set
			{
				_readOnly = value;
			}
		}

		private readonly ConstraintExpression _constraintExpression;

		[global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[global::System.ComponentModel.TypeConverter(typeof(global::System.ComponentModel.ExpandableObjectConverter))]
		public ConstraintExpression ConstraintExpression
		{
			get { return _constraintExpression; }
		}

		private readonly C1ExpressionDef _calculationExpression;

		[global::System.ComponentModel.TypeConverter(typeof(global::System.ComponentModel.ExpandableObjectConverter))]
		[global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		public C1ExpressionDef CalculationExpression
		{
			get { return _calculationExpression; }
		}

		private readonly ViewSetColumnStyle _cstyle;
		[global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[global::System.ComponentModel.TypeConverter(typeof(global::System.ComponentModel.ExpandableObjectConverter))]
		public ViewSetColumnStyle ColumnStyle
		{
			get { return _cstyle; }
		}

		private bool _calcColEvent = false;

		[global::System.ComponentModel.DefaultValue(false)]
		public bool RaiseCalculateColumnEvents
		{
			get { return _calcColEvent; }
			set { _calcColEvent = value; }
		}

		public bool IsCalculated
		{
			get { return (_compositeViewColumn != null) ? _compositeViewColumn.IsExpressionColumn : false; }
		}

		private AutoFetchModeEnum _autoFetchLookup = AutoFetchModeEnum.Default;

		[global::System.ComponentModel.DefaultValue(AutoFetchModeEnum.Default)]
		public AutoFetchModeEnum AutoFetchLookupTable
		{
			get { return _autoFetchLookup; }
			set
			{
				// A lookup refresh runs only on a real change of mode.
				if (_autoFetchLookup != value)
				{
					_autoFetchLookup = value;
					RefreshLookup();
				}
			}
		}

		/// <summary>
		/// Fill lookup table into C1ViewSet if specified column is defined ForeignKey ItemListType.
		/// </summary>
		public void FillLookupTable()
		{
			LoadLookupTable(null);
		}

		/// <summary>
		/// Fill lookup table into C1ViewSet if specified column is defined ForeignKey ItemListType.
		/// </summary>
		/// <param name="forceFetch">
		/// Fill new data into lookup table even if it contains data already.
		/// </param>
		public void FillLookupTable(bool forceFetch)
		{
			LoadLookupTable(forceFetch);
		}

		/// <summary>
		/// Null forceFetch comes from the parameterless FillLookupTable and is passed on unchanged
		/// to FillCore. All five conditions must hold: attached to a view with a view set, bound,
		/// backed by a child column, and styled as a ForeignKey item list.
		/// </summary>
		internal void LoadLookupTable(Nullable<bool> forceFetch)
		{
			if (DataView != null && DataView.ViewSet != null
				&&_compositeViewColumn != null && CanHaveLookupView
				&& this.ColumnStyle.ItemListType == ItemListTypeEnum.ForeignKey)
			{
				C1DataView lookupDataView = DataView.ViewSet.GetLookupView(this);
				if (lookupDataView != null)
					lookupDataView.FillCore(false, forceFetch);
			}
		}

		public override string ToString()
		{
			return ColumnName;
		}

		#region internal members

		/// <summary>
		/// Returns true if this C1ViewColumn has own default value; otherwise, returns false.
		/// </summary>
		internal bool HasOwnDefaultValue
		{
			get { return !NullHelper.IsNullOrEmpty(_defaultValue); }
		}

		/// <summary>
		/// Returns true if default value of this column is set; otherwise, return false.
		/// </summary>
		internal bool HasDefaultValue
		{
			get { return !NullHelper.IsNullOrEmpty(DefaultValue); }
		}

		/// <summary>
		/// Returns type of dependency of column calculation on other records.
		/// </summary>
		internal CalculationDependency CalculationDependency
		{
			get
			{
				// Raising calculate events or defining a calculation expression takes priority
				// over the binding's own kind; an unbound column with neither reports None.
				if (_calcColEvent || _calculationExpression.IsDefined)
					return CalculationDependency.Expression;

				if (_compositeViewColumn != null)
					return _compositeViewColumn.GetColumnKind;

				return CalculationDependency.None;
			}
		}

		/// <summary>
		/// Returns whether LookupView property can be set to non-null.
		/// </summary>
		internal bool CanHaveLookupView
		{
			get
			{
				// Only a bound column whose DataColumn is a child column of a relation can have a
				// lookup view.
				return _compositeViewColumn != null
					&& (_compositeViewColumn.DataColumn != null)
					&& DataUtils.IsChildColumn(_compositeViewColumn.DataColumn);
			}
		}

		internal AutoFetchModeEnum AutoFetchLookupTableEffective
		{
			get
			{
				// Inside the designer, lookups are never fetched, whatever the column's or view's
				// setting.
				if (DataView != null && DataView.ViewSet != null
					&& DataView.ViewSet.Designer != null)
				{// do not auto fetch for designer
					return AutoFetchModeEnum.No;
				}

				// Default defers to the owning view's effective mode, and a column without a view
				// does not fetch.
				if (AutoFetchLookupTable == AutoFetchModeEnum.Default)
					return (DataView != null) ? DataView.AutoFetchEffective : AutoFetchModeEnum.No;  // defaults to C1DataView.
				else
					return AutoFetchLookupTable;
			}
		}

		internal void SetCompositeColumn(ColumnBinding compositeColumn)
		{
			// A binding can be replaced but never cleared back to null.
			if (compositeColumn == null)
				throw new global::System.ArgumentNullException();
			_compositeViewColumn = compositeColumn;
		}

		/// <summary>
		/// Null is accepted; the def collection passes it when a column is removed.
		/// </summary>
		internal void SetDataView(global::C1.C1DataExtender.C1DataView dataView)
		{
			_dataView = dataView;
		}

		/// <summary>
		/// Gets a list of column of underlining data table.
		/// </summary>
		internal global::System.Collections.Generic.IList<global::System.Data.DataColumn> GetDataColumns()
		{
			// An unbound column yields null, not an empty list.
			if (_compositeViewColumn != null)
				return _compositeViewColumn.GetDependentColumns();
			else
				return null;
		}

		/// <summary>
		/// Gets base style for column based on specified global style.
		/// </summary>
		ColumnStyleBase ColumnStyleOwner.GetBaseColumnStyle(ColumnStyleBase forStyle)
		{
			// Only ViewSetColumnStyle instances are resolved, and only once the column sits in a
			// view that belongs to a view set; any other case yields null.
			ViewSetColumnStyle viewColStyle = forStyle as ViewSetColumnStyle;
			if (viewColStyle == null)
				return null;
			if (DataView == null || DataView.ViewSet == null)
				return null;

			ColumnStyleBase baseStyle = null;
			switch (viewColStyle.BaseColumnStyle)
			{
				case BaseColumnStyleEnum.BaseField:
					if (_compositeViewColumn != null
						&& _compositeViewColumn.DataColumn != null)
					{
						// fetch base extender column
						C1.C1DataExtender.SchemaExtender.DataSetExtender dse = DataView.ViewSet.SchemaExtenderDefined;
						// When a schema extender is defined but has no extender for this column,
						// the result stays null; the style host is consulted only when no extender
						// exists at all.
						if (dse != null)
						{
							C1.C1DataExtender.SchemaExtender.DataColumnExtender columnExtender = dse.GetColumnExtender(_compositeViewColumn.DataColumn);
							if (columnExtender != null)
								baseStyle = columnExtender.ColumnStyle;
						}
						else
						{
							baseStyle = DataView.ViewSet.ColumnStyleHost.FindStyleForColumn((IViewColumn)this);
						}
					}
					break;
				case BaseColumnStyleEnum.ColumnStyleDefault:
					baseStyle = DataView.ViewSet.ColumnStyleHost.FindStyleForColumn((IViewColumn)this);
					break;
				case BaseColumnStyleEnum.None:
					// With no base kind, a base style is used only when a name was given
					// explicitly.
					if (viewColStyle.IsBaseStyleNameDefined)
						baseStyle = DataView.ViewSet.ColumnStyleHost.FindStyleByName(viewColStyle.BaseStyleName);
					break;
				default:
					return null;
			}
			return baseStyle;
		}

		/// <summary>
		/// Gets all global style names of this style instance.
		/// </summary>
		string[] ColumnStyleOwner.GetStyleNames()
		{
			if (DataView == null || DataView.ViewSet == null)
				return new string[0];

			// Names from the view set's styles and the host's global styles are merged
			// case-insensitively, so "Bold" and "bold" yield one entry. The result order follows
			// the Hashtable's keys and is not predictable.
			Hashtable table = CollectionsUtil.CreateCaseInsensitiveHashtable();

			ViewSetColumnStyleCollection vscStyle = DataView.ViewSet.ColumnStyles;
			foreach (ViewSetGlobalColumnStyle gstyle in vscStyle)
			{
				table[gstyle.Name] = gstyle.Name; // avoid duplicate.
			}

			if (DataView.ViewSet.ColumnStyleHost.GetGlobalStyles() != null)
			{
				foreach (GlobalColumnStyleBase style in DataView.ViewSet.ColumnStyleHost.GetGlobalStyles())
				{
					table[style.Name] = style.Name;
				}
			}

			string[] result = new string[table.Count];
			table.Keys.CopyTo(result, 0);
			return result;
		}

		ColumnStyleBase IViewColumn.ColumnStyle
		{
			get { return this.ColumnStyle; }
		}

		System.Type IViewColumn.DataType
		{
			get
			{
				// Reports the DataColumn's type, or null when unbound, rather than the binding's
				// result type used by the public DataType.
				if (_compositeViewColumn != null
					&& _compositeViewColumn.DataColumn != null)
				{
					return _compositeViewColumn.DataColumn.DataType;
				}
				return null;
			}
		}

		bool IViewColumn.IsPrimaryKey
		{
			get
			{
				return (_compositeViewColumn != null)
					&& DataUtils.IsPrimaryKeyColumn(_compositeViewColumn.DataColumn);
			}
		}

		bool IViewColumn.IsForeignKey
		{
			get
			{
				return (_compositeViewColumn != null)
					&& DataUtils.IsChildColumn(_compositeViewColumn.DataColumn);
			}
		}

		internal void UpdateLookupTable()
		{
			// Only columns following the view's fetch mode need refreshing here; columns with an
			// explicit mode are refreshed by their own setter.
			if (AutoFetchLookupTable == AutoFetchModeEnum.Default)
				RefreshLookup();
		}

		private void RefreshLookup()
		{
			if (DataView != null && DataView.ViewSet != null)
				DataView.ViewSet.UpdateLookupView(this);
		} 
		#endregion
		
		#region serialization support

		/// <summary>
		/// The designer serializer finds these methods by name. The caption is written only when
		/// set explicitly, so captions derived from the DataColumn or name are not persisted.
		/// </summary>
		private bool ShouldSerializeCaption()
		{
			return !NullHelper.IsNullOrEmpty((object)_caption);
		}

		/// <summary>
		/// Inherited DataColumn defaults are not persisted, only the column's own default.
		/// </summary>
		private bool ShouldSerializeDefaultValue()
		{
			return HasOwnDefaultValue;
		}

		private bool ShouldSerializeReadOnly()
		{
			return _readOnly;
		}
		#endregion

	}

	public abstract class C1ViewColumnCollectionBase : ImmutableKeyedCollectionBase
	{
		internal C1ViewColumnCollectionBase()
		{
		}

		/// <summary>
		/// Indexer by numeric index.
		/// </summary>
		public C1ViewColumn this[int index]
		{
			get
			{
				return (C1ViewColumn)this.List[index];
			}
		}

		/// <summary>
		/// Indexer by case-ignored column name.
		/// </summary>
		public C1ViewColumn this[string columnName]
		{
			get
			{
				return (C1ViewColumn)this.List[columnName];
			}
		}
	}

	/// <summary>
	/// View schema of column, that remap real column name to view column name.
	/// </summary>
	public class C1ViewColumnCollection
		: C1ViewColumnCollectionBase
	{
		internal C1ViewColumnCollection()
		{
		}

		internal void Add(C1ViewColumn viewColumn)
		{
			// The key is the name at the moment of adding, so the binding should be attached
			// first; otherwise the serialized name is used as the key.
			this.List.Add(viewColumn, viewColumn.ColumnName);
		}
	}

	/// <summary>
	/// Collection of C1ViewColumn in a single view.
	/// </summary>
	[global::System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class C1ViewColumnDefCollection
		: C1ViewColumnCollectionBase
	{
		private readonly global::C1.C1DataExtender.C1DataView _dataView;

		internal C1ViewColumnDefCollection(global::C1.C1DataExtender.C1DataView dataView)
		{
			if (dataView == null)
				throw new global::System.ArgumentNullException();
			_dataView = dataView;
		}

		public void Add(C1ViewColumn viewColumn)
		{
			// The column is registered under its name and then pointed at this collection's view.
			this.List.Add(viewColumn, viewColumn.ColumnName);
			viewColumn.SetDataView(DataView);
		}

		public void Remove(C1ViewColumn viewColumn)
		{
			// Detaches the view first, then removes the entry by the column's current name.
			viewColumn.SetDataView(null);
			this.List.RemoveByKey(viewColumn.ColumnName);
		}

		/// <summary>
		/// This hides the base RemoveAt rather than overriding it, so the view is detached only
		/// when the call is made through this type.
		/// </summary>
		public new void RemoveAt(int index)
		{
			this[index].SetDataView(null);

			base.RemoveAt(index);
		}

		internal global::C1.C1DataExtender.C1DataView DataView
		{
			get { return _dataView; }
		}
	}

	[global::System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class C1ViewRowExpressionImplBase : global::C1.C1DataExtender.ExpressionImplBase
	{
		private global::C1.C1DataExtender.C1ViewRow _row;
		/// <summary>
		/// The row against which an expression is evaluated.
		/// </summary>
		public global::C1.C1DataExtender.C1ViewRow row
		{
			get { return _row; }
			set { 
				_row = value; 
			}
		}
		protected C1ViewRowExpressionImplBase()
		{
		}
	}


	[global::System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class C1ViewColumnExpressionImplBase : C1ViewRowExpressionImplBase
	{
		private global::C1.C1DataExtender.C1ViewColumn _column;
		public global::C1.C1DataExtender.C1ViewColumn column
		{
			get { return _column; }
			set { 
				_column = value; 
			}
		}
		public object newValue { get { return _newValue; } set { _newValue = value; } }
		/// <summary>
		/// There is no separate stored base value; baseValue returns whatever newValue currently
		/// holds.
		/// </summary>
		public object baseValue { get { return newValue; } }
		/// <summary>
		/// The new value starts as DBNull until it is set.
		/// </summary>
		private object _newValue = System.DBNull.Value;
		protected C1ViewColumnExpressionImplBase()
		{
		}
	}
}
