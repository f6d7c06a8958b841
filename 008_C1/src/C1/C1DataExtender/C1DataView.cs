using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;

using C1.C1DataExtender.SchemaExtender;
using C1.C1DataExtender.Design;


namespace C1.C1DataExtender
{

	/// <summary>
	/// Represents a customized view over a DataSet object.
	/// </summary>
	[
		DesignTimeVisible(false),
		ToolboxItem(false),
		DefaultProperty("Definition"),
		Designer("ModifiersHidingDesigner, C1.C1DataExtender.2", typeof(IDesigner)),
		DesignerSerializer("C1.C1DataExtender.Design.C1DataViewCodeDomSerializer, C1.C1DataExtender.2", typeof(CodeDomSerializer))
	]
	public class C1DataView : MarshalByValueComponent, IBindingListView, ITypedList, IViewListener, ICurrencyManagerProvider
	{

		#region Fields

		private C1DataViewSet					viewSet;
		private CompositeViewAdapter			viewProvider;
		private readonly C1ViewColumnCollection	columns;
		private readonly ViewRowCollection		rows;
		private C1ViewRelation					parentRelation;
		private C1ViewRow						parentRow;
		private readonly CurrencyManager		cm;

		private PropertyDescriptorCollection	currencyManagerProperties = PropertyDescriptorCollection.Empty;
		private string							viewName = "";

		private readonly C1ViewColumnDefCollection columnDefs;

		private readonly List<C1ViewRelation>	childRelations = new List<C1ViewRelation>();
		private readonly C1ViewSchemaTableCollection baseSchemaTables = new C1ViewSchemaTableCollection();
		private bool							allowNew = true;
		private bool							allowDelete = true;
		private bool							allowEdit = true;
		private string							viewDefinition = "";
		private C1ViewColumn[]					primaryKey = new C1ViewColumn[0];
		private readonly SortColumnCollection	sortColumnsDefined;
		private readonly SortColumnCollection	sortColumnsEffective;

		private string							viewSort = "";
		private ListSortDescriptionCollection	sortDescriptions = new ListSortDescriptionCollection();
		private readonly ViewRowFilter			rowFilterExpressionEvaluator;
		private readonly ConstraintExpression	constraintExpression;

		private bool							rowsResetted;
		private CalculationDependency			widestCalculationDependency;
		private int								fillDisabledRefCount;
		private AutoFetchModeEnum				autoFetch;
		private readonly IComponent				owner;
		private System.Type						rowType;
		private	bool							raiseFilterRowEvent;
		private VirtualModeEnum					virtualMode;
		private string							diagramXML = "";
		#endregion

		#region Constructors

		/// <overloads>Initializes a new instance of the <see cref="C1DataView" /> class.</overloads>
		/// <summary>
		/// Initializes a new instance of the <see cref="C1DataView" /> class.
		/// </summary>
		/// <param name="viewSet">The <see cref="C1DataViewSet" /> object with which the new instance of the <see cref="C1DataView" /> is associated.</param>
		public C1DataView(C1DataViewSet viewSet)
		{
			this.owner = this;
			this.columns = new C1ViewColumnCollection();
			this.columnDefs = new C1ViewColumnDefCollection(this);
			this.rows = new ViewRowCollection(this);
			this.cm = DataUtils.CreateCurrencyManager(this);
			this.sortColumnsDefined = new SortColumnCollection(this);
			this.sortColumnsEffective = new SortColumnCollection(this);
			this.rowFilterExpressionEvaluator = new ViewRowFilter(this);
			constraintExpression = new ConstraintExpression(new RowExpression());
			BindCurrencyManager();
			if (viewSet != null)
				viewSet.Views.Add(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DataView" /> class.
		/// </summary>
		public C1DataView() : this(null)
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the <see cref="C1DataViewSet" /> object the <see cref="C1DataView" /> is contained by.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DataViewSet ViewSet
		{
			get { return viewSet; }
		}

		/// <summary>
		/// Gets or sets the name of the <see cref="C1DataView" />.
		/// </summary>
		public string ViewName
		{
			// Without an explicit name, the name comes from the root table when the definition has
			// exactly one main view node, and "DataView" otherwise. The result is stored, so later
			// reads return the same name. DefinitionModel is non-null only while a view set is
			// attached.
			get
			{
				if (!ViewNameDefined && DefinitionModel != null)
				{
					string baseName = "DataView";
					if (DefinitionModel.RootNode != null && DefinitionModel.MainViewNodes.Count == 1)
						baseName = DefinitionModel.RootNode.Table.TableName;
					viewName = ViewSet.GenerateUniqueViewName(this, baseName);
				}
				return viewName;
			}
			set
			{
				if (viewName == value)
					return;
				if (ViewSet == null)
				{
					viewName = value;
					return;
				}
				// Uniqueness is checked only for non-blank names. A blank name is accepted, and a
				// name is generated on the next read.
				if (IsNameDefined(value))
				{
					if (!ViewSet.IsViewNameAvailable(this, value))
						throw new ArgumentException("The specified view name is not unique.");
					viewName = value;
				}
				else
					viewName = value;
			}
		}

		/// <summary>
		/// Gets or sets the VDL expression that defines the columns and rows contained by the <see cref="C1DataView" />.
		/// </summary>
		[Editor("C1.C1DataExtender.Design.VDLEditor, C1.C1DataExtender.2", typeof(UITypeEditor))]
		public string Definition
		{
			get 
			{
				if (DefinitionModel == null)
					return viewDefinition;
				else
					return DefinitionModel.DefinitionStatement;
			}
			// Without a provider, the text is kept normalized and passed to the provider when a
			// view set is attached.
			set 
			{
				if (DefinitionModel != null)
					DefinitionModel.DefinitionStatement = value;
				else
					viewDefinition = StringHelper.ToSearchNormal(value); 
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1ViewModel DefinitionModel
		{
			get
			{
				if (CompositeViewProvider == null)
					return null;
				return CompositeViewProvider.ViewModel;
			}
		}

		/// <summary>
		/// Gets or sets the XML string of the diagram displaying associations between objects of the <see cref="C1DataView" /> object's VDL expression.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string DefinitionDiagramXML
		{
			get { return diagramXML; }
			set { diagramXML = value; }
		}

		/// <summary>
		/// Gets the table aliases representing the base tables of the <see cref="C1DataView" />.
		/// </summary>
		/// <remarks>
		/// The returned collection is read-only.
		/// <para>If the definition of a <see cref="C1DataView" /> object is empty, the collection is empty as well.</para>
		/// <para>If you want to set base tables, set the <see cref="Definition" /> that contains the table expressions (the expressions in the <b>from</b> part of the definition). </para>
		/// <para>Use the <see cref="C1DataViewSet.GetBaseTableAlias" /> method to get names of base tables assigned to aliases.</para>
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BaseTableCollection BaseTables
		{
			get { if (CompositeViewProvider != null) return CompositeViewProvider.BaseTables; else return new BaseTableCollection(); }
		}

		/// <summary>
		/// Gets a collection of <see cref="C1.C1DataExtender.SchemaExtender.DataTableExtender " /> objects representing schema of tables accessible through the <see cref="BaseTables" /> property.
		/// </summary>
		/// <remarks>
		/// The returned collection is read-only.
		/// <para>If the <see cref="BaseTables" /> collection is empty or is not bound to a <see cref="C1DataViewSet" /> object, the collection is empty as well.</para>
		/// The indexes of the <see cref="C1DataView.BaseSchemaTables" /> collection are corresponding to indexes of the <see cref="C1DataView.BaseTables" /> collection.
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1ViewSchemaTableCollection BaseSchemaTables
		{
			get { return baseSchemaTables; }
		}

		/// <summary>
		/// Represents a collection of columns of the <see cref="C1DataView" /> object.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Editor(typeof(C1ViewColumnCollectionEditor), typeof(UITypeEditor))]
		public C1ViewColumnCollection Columns
		{
			get { return columns; }
		}

		/// <summary>
		/// Represents a collections of column definitions of the <see cref="C1DataView" /> object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1ViewColumnDefCollection ColumnDefs
		{
			get { return columnDefs; }
		}

		/// <summary>
		/// Returns row at the specified index.
		/// </summary>
		/// <param name="index">A zero-based index of the row.</param>
		public C1ViewRow this[int index]
		{
			get { return Rows[index]; }
		}

		/// <summary>
		/// Gets the number of rows in the current <see cref="C1DataView" />.
		/// </summary>
		[Browsable(false)]
		public int Count
		{
			get { return Rows.GetRowCount(); }
		}

		/// <summary>
		/// Gets the current row.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1ViewRow Current
		{
			// Returns null when Position is -1 or past the end, for example on an empty view.
			get { if (this.cm.Position >= 0 && this.cm.Position < this.cm.Count) return (C1ViewRow)this.cm.Current; else return null; }
		}

		/// <summary>
		/// Gets or sets the position of the current row of the current <see cref="C1DataView" />.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Position
		{
			get { if (cm == null) return -1; else return cm.Position; }
			set { if (cm != null) cm.Position = value; }
		}

		/// <summary>
		/// Indicates whether modification of rows via <see cref="AddNew" /> method call is allowed for the current <see cref="C1DataView" />.
		/// </summary>
		/// <remarks>
		/// An application can use this property to discover whether the <see cref="AddNew" /> method can be successfullly called.
		/// </remarks>
		public bool AllowNew
		{
			// The effective value also needs a view set and schema permission. The setters raise
			// PropertyDescriptorChanged only when that effective value flips. Without a view set
			// it stays false and nothing is raised.
			get { return allowNew && ViewSet != null && AllowNewSchemaBased; }
			set
			{
				if (allowNew != value)
				{
					bool old = AllowNew;
					allowNew = value;
					if (old != AllowNew)
						OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, -1));
				}
			}
		}

		/// <summary>
		/// Indicates whether modification of the specified row via <see cref="Delete" /> method call is allowed.
		/// </summary>
		/// <remarks>
		/// An application can use this property to discover whether the <see cref="Delete" /> method can be successfullly called.
		/// </remarks>
		public bool AllowDelete
		{
			get { return allowDelete && ViewSet != null && AllowDeleteSchemaBased; }
			set
			{
				if (allowDelete != value)
				{
					bool old = AllowDelete;
					allowDelete = value;
					if (old != AllowDelete)
						OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, -1));
				}
			}
		}

		/// <summary>
		/// Indicates whether modification of the specified row is allowed.
		/// </summary>
		/// <remarks>
		/// An application can use this property to discover whether the values of column can be changed.
		/// </remarks>
		public bool AllowEdit
		{
			get	{ return allowEdit && ViewSet != null && AllowEditSchemaBased; }
			set
			{
				if (allowEdit != value)
				{
					bool old = AllowEdit;
					allowEdit = value;
					if (old != AllowEdit)
						OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, -1));
				}
			}
		}


		/// <summary>
		/// Gets a collection of <see cref="C1ViewColumn" /> objects that represent the primary key for the <see cref="C1DataView" />.
		/// </summary>
		public C1ViewColumn[] PrimaryKey
		{
			// A copy is returned so callers cannot change the stored key.
			get { return (C1ViewColumn[])primaryKey.Clone(); }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		public ConstraintExpression ConstraintExpression
		{
			get { return constraintExpression; }
		}
		/// <summary>
		/// Gets or sets an expression used to filter which rows are viewed in the <see cref="C1DataView" />.
		/// </summary>
		[DefaultValue("")]
		public string RowFilter
		{
			get
			{
				return StringHelper.ToSearchNormal(RowFilterExpressionEvaluator.ExpressionText);
			}
			// Both sides are compared in normalized form. A refill happens only if a filter was
			// active before or is active now.
			set
			{
				if (RowFilter == StringHelper.ToSearchNormal(value))
					return;
				bool wasActive = RowFilterExpressionEvaluator.HasFilter();
				RowFilterExpressionEvaluator.ExpressionText = value;
				if (wasActive || RowFilterExpressionEvaluator.HasFilter())
					OnFilterChanged();
			}
		}

		/// <summary>
		/// Gets or sets the sort column(s) and sort order for the <see cref="C1DataView" />.
		/// </summary>
		[DefaultValue("")]
		public string Sort
		{
			get { return viewSort; }
			set
			{
				string filteredValue = StringHelper.ToSearchNormal(value);
				if (viewSort == filteredValue)
					return;
				bool wasDefaultSort = IsDefaultSort;
				viewSort = filteredValue;
				SortColumnsDefined.ParseSortExpression(viewSort);
				UpdateEffectiveSorts();
				// No sort change is raised when the sort is the default both before and after, for
				// example when the new sort names unresolved columns.
				if (!wasDefaultSort || !IsDefaultSort)
					OnSortChanged();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the data in the <see cref="C1DataView" /> is loaded.
		/// </summary>
		public bool IsActive
		{
			get { return viewProvider != null && viewProvider.IsAttached; }
		}

		[DefaultValue(AutoFetchModeEnum.Default)]
		public AutoFetchModeEnum AutoFetch
		{
			get { return autoFetch; }
			set
			{
				if (autoFetch != value)
				{
					autoFetch = value;
					OnAutoFetchChanged();
				}
			}
		}

		[DefaultValue(false)]
		public bool RaiseFilterRowEvent
		{
			get { return raiseFilterRowEvent; }
			set
			{
				if(raiseFilterRowEvent != value)
				{
					raiseFilterRowEvent = value;
					RefillView();
				}
			}
		}
		[DefaultValue(VirtualModeEnum.None)]
		public VirtualModeEnum VirtualMode
		{
			get { return virtualMode; }
			set{ virtualMode = value; }
		}
		#endregion

		#region Methods

		/// <overloads>Fills the <see cref="C1DataView" /> object with the data to be displayed without updating the data of lookup tables.</overloads>
		/// <summary>
		/// Fills the <see cref="C1DataView" /> object with the data to be displayed without updating the data of lookup tables.
		/// </summary>
		public void Fill()
		{
			FillCore(false, null);
		}

		/// <overloads>Fills the <see cref="C1DataView" /> object with the data to be displayed.</overloads>
		/// <summary>
		/// Fills the <see cref="C1DataView" /> object with the data to be displayed.
		/// </summary>
		/// <param name="includingLookupTables"><b>true</b> to indicate that the data of the lookup tables should be updated as well; otherwise <b>false</b>.</param>
		public void Fill(bool includingLookupTables)
		{
			FillCore(includingLookupTables, null);
		}

		/// <summary>
		/// Fills the <see cref="C1DataView" /> object with the data to be displayed.
		/// </summary>
		/// <param name="includingLookupTables"><b>true</b> to indicate that the data of the lookup tables should be updated as well; otherwise <b>false</b>.</param>
		/// <param name="forceFetch"><b>true</b> to indicate that the data should be updated even if all the necessary data is already loaded into the <see cref="C1DataView" />; otherwise <b>false</b>.</param>
		public void Fill(bool includingLookupTables, bool forceFetch)
		{
			FillCore(includingLookupTables, forceFetch);
		}

		/// <overloads>Opens the Visual Database Link Builder.</overloads>
		/// <summary>
		/// Opens the Visual Database Link Builder.
		/// </summary>
		public void ShowQueryBuilder()
		{
			ShowQueryBuilder(null);
		}

		/// <summary>
		/// Opens the Visual Database Link Builder.
		/// </summary>
		public void ShowQueryBuilder(System.Windows.Forms.IWin32Window ownerWindow)
		{
			VDLBuilderForm form = new VDLBuilderForm(this);
			form.ShowDialog(ownerWindow);
		}

		/// <summary>
		/// Bracketed by BeginInternalChange and EndInternalChange so the host treats the fill as
		/// internal. A given forceFetch overrides the provider setting only for this fill and is
		/// restored even if the fill throws. Null keeps the provider's own setting. Lookup tables
		/// are loaded even when no provider is attached.
		/// </summary>
		internal void FillCore(bool includingLookupTables, Nullable<bool> forceFetch)
		{
			IViewSetHost schemaProvider = ViewSet != null ? ViewSet.ViewSetProvider : null;
			if (schemaProvider != null)
				schemaProvider.BeginAutoFetch();
			try
			{
				if (CompositeViewProvider != null)
				{
					bool originalForceFetch = CompositeViewProvider.AutoRefresh;
					if (forceFetch.HasValue)
						CompositeViewProvider.AutoRefresh = forceFetch.Value;
					try
					{
						CompositeViewProvider.Fetch();
					}
					finally
					{
						if (forceFetch.HasValue)
							CompositeViewProvider.AutoRefresh = originalForceFetch;
					}
				}

				if (includingLookupTables)
					foreach (C1ViewColumn col in Columns)
						col.LoadLookupTable(forceFetch);
			}
			finally
			{
				if (schemaProvider != null)
					schemaProvider.EndAutoFetch();
			}
		}

		/// <summary>
		/// Adds a new <see cref="C1ViewRow" /> object to the <see cref="C1DataView" />.
		/// </summary>
		/// <returns>The added <see cref="C1ViewRow" />.</returns>
		public C1ViewRow AddNew()
		{
			// Only one row can be in the adding state. A pending one is committed before the new
			// row is created.
			if (!AllowNew)
				throw new InvalidOperationException("Row addition is prohibited.");
			if (Rows.GetAddingRow() != null)
				Rows.GetAddingRow().EndEdit();
			//
			CompositeRow crudeProvider = CompositeViewProvider.AddNew();
			C1ViewRow res = CreateRow(crudeProvider);
			Rows.SetAddingRow(res);
			//
			for (int i = 0; i < Columns.Count; ++i)
			{
				C1ViewColumn col = Columns[i];
				if (col.HasDefaultValue && col.CompositeViewColumn != null)
					crudeProvider[col.CompositeViewColumn, null, null] = col.DefaultValue;
			}

			// Parent key values are written after the defaults, so they win on shared child key
			// columns and the new row belongs to the current parent row.
			if (IsChildView && ParentRow != null)
			{
				for (int i = 0; i < ParentRelation.ParentColumns.Length; i++)
					crudeProvider[ParentRelation.ChildColumns[i].CompositeViewColumn, null, null] = ParentRow[ParentRelation.ParentColumns[i]];
			}

			// If a RowAddNew handler throws, the new row is dropped and cancelled in the provider
			// before the exception is rethrown, so no half-added row remains.
			try
			{
				C1ViewRowAddNewEventArgs e = CreateCrudeRowAddNewEventArgs();
				e.Initialize(res);
				OnRowAddNew(e);
			}
			catch
			{
				Rows.SetAddingRow(null);
				crudeProvider.CancelEdit();
				throw;
			}
			//
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, Rows.GetRowCount() - 1, -1));
			return res;
		}

		/// <summary>
		/// Deletes the row that has the specified index.
		/// </summary>
		/// <param name="index">Index of the row to be deleted.</param>
		public void Delete(int index)
		{
			C1ViewRow row = Rows[index];
			row.Delete();
		}

		/// <summary>
		/// Returns the index of the row represented by the specified key.
		/// </summary>
		/// <param name="sortKey">The first column value of sort key to search for.</param>
		/// <remarks>The C1DataView object must have as many sort columns as the <paramref name="sortKey">key</paramref> length.</remarks>
		public int Find(object sortKey)
		{
			return Find(new object[] { sortKey });
		}

		public int Find(object[] sortKey, DuplicateKeyOccurenceEnum duplicateKeyOccurence)
		{
			if (IsDefaultSort)
				throw new InvalidOperationException("Sort order is not specified for this C1DataView.");
			// The key may be shorter than the sort and then matches on the leading sort columns
			// only. Each value is converted to the type of the sort column at the same position.
			if (sortKey.Length > SortColumnsDefined.Count)
				throw new InvalidOperationException("Invalid key length.");
			C1ViewColumn[] keyColumn = new C1ViewColumn[sortKey.Length];
			for(int i = 0; i < keyColumn.Length; i ++)
				keyColumn[i] = SortColumnsDefined.ItemAt(i).Column;
			sortKey = ConvertValueArray(sortKey, keyColumn);
			int index = Rows.FindRowIndex(sortKey, sortKey.Length);
			// Accidental returns whichever matching index the lookup hit first. First and Last
			// then widen it to the edge of the run of equal keys.
			if(index >= 0 && duplicateKeyOccurence != DuplicateKeyOccurenceEnum.Accidental)
				index = FindDuplicateKeyOccurence(index, sortKey, duplicateKeyOccurence == DuplicateKeyOccurenceEnum.Last);
			return index;
		}
		public int Find(object[] sortKey)
		{
			return Find(sortKey, DuplicateKeyOccurenceEnum.Accidental);
		}

		/// <summary>
		/// Returns the index of the row with the specified primary key value.
		/// </summary>
		/// <param name="key">The first column value of primary key to search for.</param>
		/// <remarks>The primary key must be defined for the <see cref="C1DataView" /> and contain as many columns as the <paramref name="key">specified key</paramref> length.</remarks>
		public int FindByPrimaryKey(object key)
		{
			return FindByPrimaryKey(new object[] { key });
		}

		public int FindByPrimaryKey(object[] key)
		{
			if (key.Length != PrimaryKey.Length)
				throw new ArgumentException("Invalid key length.");

			// This check comes after the length check, so a wrong key length still throws when no
			// provider is attached.
			if (CompositeViewProvider == null)
				return -1;

			key = ConvertValueArray(key, PrimaryKey);

			C1ViewRow row = null;
			int index;

			// With the default sort, the effective sort is just the primary key, so the rows can
			// be searched directly by key. Otherwise the row is located in the provider and then
			// mapped to its view row.
			if (IsDefaultSort)
				index = Rows.FindRowIndex(key, key.Length);
			else
			{
				int baseIndex = CompositeViewProvider.Find(key);
				if(baseIndex < 0)
					return -1;
				row = Rows.GetRowByComposite(CompositeViewProvider[baseIndex]);
				// The row exists in the provider but is not in this view, for example because a
				// filter or parent relation excludes it.
				if(row == null)
					return -1;
				index = Rows.IndexOfRow(row);
			}
			if (index < 0)
				return -1;
			return index;
		}

		/// <summary>
		/// Tries three searches in turn. First, if the named columns cover exactly the leading sort
		/// columns in any order, it uses the sorted Find. Second, if they are exactly all primary
		/// key columns, it uses FindByPrimaryKey. Otherwise it scans every row in a linear search.
		/// Example: with sort City, Name, Id, the columns {Name, City} map to [1, 0], which covers
		/// 0..1, so the key becomes [city, name]. {Name} alone maps to [1] and falls through to the
		/// key check or the scan.
		/// </summary>
		public int Find(string[] columnNames, object[] columnValues)
		{
			if (columnNames.Length == 0 || columnNames.Length != columnValues.Length)
				throw new ArgumentException("Invalid key length.");

			int?[] primaryMapping = new Nullable<int>[columnNames.Length];

			C1ViewColumn[] primaryKey = PrimaryKey;
			// The key route is possible only when exactly as many columns are given as the key
			// has. Any named column outside the key turns it off below.
			bool primaryKeyOnly = primaryKey.Length == columnValues.Length;
		
			bool useSort = !IsDefaultSort;

			int?[] sortMapping = useSort ? new Nullable<int>[SortColumnsDefined.Count] : null;
			
			C1ViewColumn[] allColumns = new C1ViewColumn[columnNames.Length];

			for (int i = 0; i < columnNames.Length; i++)
			{
				string columnName = columnNames[i];
				C1ViewColumn column = Columns[columnName];
				if (column == null)
					throw new ArgumentException("C1DataView doesn't contains the specified column.");
				allColumns[i] = column;

				if (primaryKeyOnly)
				{
					int index = Array.IndexOf(primaryKey, column);
					if (index >= 0)
						primaryMapping[i] = index;
					else
						primaryKeyOnly = false;
				}

				if (useSort)
				{
					int index = SortColumnsDefined.IndexOfName(columnName);
					if (index >= 0)
						sortMapping[i] = index;
					else
						useSort = false;
				}
			}
			Nullable<int>[] rowMapping = null;

			// A usable sort prefix takes precedence over the primary key.
			useSort = useSort && NormalizeRowMapping(sortMapping, true);
			if (useSort)
				rowMapping = sortMapping;
			else
			{
				primaryKeyOnly = primaryKeyOnly && NormalizeRowMapping(primaryMapping, false);
				if (primaryKeyOnly)
					rowMapping = primaryMapping;
			}

			if (rowMapping != null)
			{
				object[] rowKey = new object[columnValues.Length];

				for (int i = 0; i < rowMapping.Length; i++)
				{
					if (rowMapping[i].HasValue)
						rowKey[rowMapping[i].Value] = columnValues[i];
				}

				if (useSort)
				{
					int row = Find(rowKey);
					if (row < 0)
						return -1;
					return row;
				}
				else
					return FindByPrimaryKey(rowKey);
			}
			else
			{
				object[] rowValues = new object[columnValues.Length];

				// The scan converts the values to the column types, then compares them using the
				// view's Locale and case sensitivity. It returns the first matching row in view
				// order, or -1.
				columnValues = ConvertValueArray(columnValues, allColumns);

				for (int i = 0; i < Rows.GetRowCount(); i++)
				{
					C1ViewRow row = Rows[i];
					for (int j = 0; j < allColumns.Length; j++)
						rowValues[j] = row[allColumns[j]];
					if (DataUtils.CompareValueArrays(rowValues, columnValues, Locale, CaseSensitive) == 0)
						return i;
				}
				return -1;
			}
		}

		/// <summary>
		/// Reloads the rows of the <see cref="C1DataView" /> and notifies bound controls.
		/// </summary>
		public void Reset()
		{
			RefillView();
		}

		/// <summary>
		/// Returns an enumerator that iterates through the rows of the <see cref="C1DataView" />.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			for (int rowIndex = 0; rowIndex < Rows.GetRowCount(); rowIndex++)
				yield return Rows[rowIndex];
		}

		public override string ToString()
		{
			if (ViewNameDefined)
				return ViewName;
			return base.ToString();
		}

		#endregion

		#region Events

		/// <summary>
		/// Event that is raised when the value of a <see cref="C1ViewColumn" /> object is being calculated.
		/// </summary>
		public event C1ViewColumnCalculateEventHandler CalculateColumn;

		/// <summary>
		/// Occurs when the current position is changed for the current <see cref="C1DataView" />.
		/// </summary>
		public event EventHandler PositionChanged;

		/// <summary>
		/// Occurs when a row in the current <see cref="C1DataView" /> is changing.
		/// </summary>
        public event C1ViewRowChangeEventHandler RowChanging;

		/// <summary>
		/// Occurs after a row in the current <see cref="C1DataView" /> has been changed.
		/// </summary>
        public event C1ViewRowChangeEventHandler RowChanged;

		/// <summary>
		/// Occurs when the value assigned to a <see cref="C1ViewColumn" /> object is changing.
		/// </summary>
        public event C1ViewColumnChangeEventHandler ColumnChanging;

		/// <summary>
		/// Occurs after the value assigned to a <see cref="C1ViewColumn" /> has been changed.
		/// </summary>
        public event C1ViewColumnChangeEventHandler ColumnChanged;

		/// <summary>
		/// Occurs when the current record has changed.
		/// </summary>
        public event C1ViewCurrentChangedEventHandler CurrentChanged;

		/// <summary>
		/// Occurs after a new <see cref="C1ViewRow" /> has been added to the <see cref="C1DataView" />.
		/// </summary>
        public event C1ViewRowAddNewEventHandler RowAddNew;
		
		/// <summary>
		/// Occurs when the <see cref="C1DataView" />is about to filter the given record.
		/// </summary>
		public event C1ViewFilterRowEventHandler FilterRow;

		#endregion

		#region Implementation

		/// <summary>
		/// Uses the provider's culture first, then the view set's, then the current culture.
		/// </summary>
		internal CultureInfo Locale
		{
			get
			{
				if (CompositeViewProvider != null)
					return CompositeViewProvider.Culture;
				else if (ViewSet != null)
					return ViewSet.Locale;
				else
					return CultureInfo.CurrentCulture;
			}
		}

		internal bool CaseSensitive
		{
			get { if (CompositeViewProvider != null) return CompositeViewProvider.CaseSensitive; else return (ViewSet != null && ViewSet.CaseSensitive); }
		}

		private bool Initializing
		{
			get {if (ViewSet == null) return false; else return ViewSet.Initializing; }
		}
		#endregion

		#region Methods
		void IViewListener.SchemaChanged()
		{
			InitializeViewPart();
		}

		void IViewListener.ViewChanged()
		{
			RefillView();
		}

		/// <summary>
		/// Maps a change from the composite provider onto the view rows and bound controls.
		/// DataRowAction.Nothing is ignored, and actions other than add, change and delete throw.
		/// </summary>
		void IViewListener.RowSourceChanged(CompositeRow row, DataRowAction action, int oldIndex, int newIndex)
		{
			if (action == DataRowAction.Nothing)
				return;
			C1ViewRow viewRow = Rows.GetRowByComposite(row);
			// An Add for a row this view already wraps is handled as a Change.
			if(viewRow != null && action == DataRowAction.Add)
				action = DataRowAction.Change;
			switch (action)
			{
				case DataRowAction.Add:
				{
					C1ViewRow wrap = CreateRow(row);
					if(!IsSelected(wrap))
						return;
					int index = Rows.AddRow(wrap);
					OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
					break;
				}
				case DataRowAction.Change:
				{
					RowSourceRowChanged(viewRow, row);
					break;
				}
				case DataRowAction.Delete:
				{
					if(viewRow == null)
						return;
					int index = Rows.IndexOfRow(viewRow);
					// The row still being added is only released from the adding slot. The index
					// used in the event is taken before anything is removed.
					if((object)Rows.GetAddingRow() == (object)viewRow)
						Rows.SetAddingRow(null);
					else
						Rows.RemoveRowAt(index);
					OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
					break;
				}
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Returns null rather than an empty list when neither filter nor sort needs base columns.
		/// Duplicates are removed.
		/// </summary>
		IList<DataColumn> IViewListener.GetRequiredBaseColumns()
		{
			List<DataColumn> baseColumns = new List<DataColumn>();

			if (RowFilterExpressionEvaluator.HasFilter())
			{
				DataColumnResolver resolver = new DataColumnResolver();
				IList<DataColumn> cols = resolver.ResolveDataColumns(RowFilterExpressionEvaluator.OperandTree2);
				if (cols != null)
					baseColumns.AddRange(cols);
			}

			if (!IsDefaultSort)
				foreach (ViewColumnBinding sort in SortColumnsDefined)
				{
					if (sort.Column != null)
					{
						IList<DataColumn> cols = sort.Column.GetDataColumns();
						if (cols != null)
							baseColumns.AddRange(cols);
					}
				}
			if (baseColumns.Count == 0)
				return null;
			return StringHelper.RemoveDuplicates(baseColumns);
		}

		IList<object> IViewListener.GetBaseRow(object consumerCookie, DataTable table)
		{
			return GetBaseRow(consumerCookie, table);
		}

		VirtualModeEnum IViewListener.VirtualMode
		{
			get
			{
				return this.VirtualMode;
			}
		}

		void IViewListener.RowIdentityChanged(CompositeRow row, bool editingStarted)
		{
			Rows.SetRowDirty(row, editingStarted);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		int ICollection.Count
		{
			get { return Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}
		void ICollection.CopyTo(Array array, int index)
		{
			throw new NotSupportedException();
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}
		bool IList.IsReadOnly
		{
			get { return false; }
		}
		object IList.this[int index]
		{
			get { return this[index]; }
			set { throw new InvalidOperationException(); }
		}
		/// <summary>
		/// Only null is accepted, and a new row is created through AddNew. The new row is reported
		/// at index Count - 1.
		/// </summary>
		int IList.Add(object value)
		{
			if(value != null)
				throw new NotSupportedException();
			this.AddNew();
			return Count - 1;
		}
		void IList.Clear()
		{
			throw new InvalidOperationException();
		}
		bool IList.Contains(object value)
		{
			return ((IList)this).IndexOf(value) >= 0;
		}
		/// <summary>
		/// Rows of another view are never found here.
		/// </summary>
		int IList.IndexOf(object value)
		{
			C1ViewRow row = value as C1ViewRow;
			if (row != null && row.View == this)
				return Rows.IndexOfRow(row);
			return -1;
		}
		void IList.Insert(int index, object value)
		{
			throw new InvalidOperationException();
		}
		void IList.Remove(object value)
		{
			int index = ((IList)this).IndexOf(value);
			if (index >= 0)
				((IList)this).RemoveAt(index);
		}
		void IList.RemoveAt(int index)
		{
			Delete(index);
		}

		bool IBindingList.AllowEdit
		{
			get { return this.AllowEdit; }
		}
		bool IBindingList.AllowNew
		{
			get { return this.AllowNew; }
		}
		bool IBindingList.AllowRemove
		{
			get { return this.AllowDelete; }
		}
		bool IBindingList.IsSorted
		{
			get { return !IsDefaultSort; }
		}
		ListSortDirection IBindingList.SortDirection
		{
			get
			{
				if(!IsDefaultSort && SortColumnsDefined.Count == 1)
					return DataUtils.ToSortDirection(SortColumnsDefined.ItemAt(0).IsChild);
				else
					return ListSortDirection.Ascending;
			}
		}
		PropertyDescriptor IBindingList.SortProperty
		{
			get
			{
				if(!IsDefaultSort && SortColumnsDefined.Count == 1)
					return SortColumnsDefined.ItemAt(0).GetDescriptor();
				else
					return null;
			}
		}
		bool IBindingList.SupportsChangeNotification
		{
			get { return true; }
		}
		bool IBindingList.SupportsSearching
		{
			get { return true; }
		}
		bool IBindingList.SupportsSorting
		{
			get { return true; }
		}

		void IBindingList.AddIndex(PropertyDescriptor property) {}
		object IBindingList.AddNew()
		{
			return this.AddNew();
		}
		/// <summary>
		/// Replaces any existing sort with this single column. The sort string is rebuilt from the
		/// collection so Sort reports it.
		/// </summary>
		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			bool wasDefaultSort = IsDefaultSort;
			SortColumnsDefined.Clear();
			SortColumnsDefined.Add(property.Name, DataUtils.IsDescending(direction));
			UpdateSortString();
			UpdateEffectiveSorts();

			if (!wasDefaultSort || !IsDefaultSort)
				OnSortChanged();
		}
		int IBindingList.Find(PropertyDescriptor property, object key)
		{
			return this.Find(new string[] { property.Name }, new object[] { key });
		}
		void IBindingList.RemoveIndex(PropertyDescriptor property) {}
		/// <summary>
		/// Does nothing when no sort columns are defined.
		/// </summary>
		void IBindingList.RemoveSort()
		{
			if(SortColumnsDefined.Count == 0)
				return;
			bool wasDefaultSort = IsDefaultSort;
			SortColumnsDefined.Clear();
			UpdateSortString();
			UpdateEffectiveSorts();
			if (!wasDefaultSort)
				OnSortChanged();
		}

        /// <summary>
        /// Notifies external objects about changes to this <see cref="C1DataView"/>.
        /// </summary>
        public event ListChangedEventHandler ListChanged;

		string IBindingListView.Filter
		{
			get { return RowFilter; }
			set { RowFilter = value; }
		}
		ListSortDescriptionCollection IBindingListView.SortDescriptions
		{
			get
			{
				return sortDescriptions;
			}
		}
		bool IBindingListView.SupportsAdvancedSorting
		{
			get { return true; }
		}
		bool IBindingListView.SupportsFiltering
		{
			get { return true; }
		}

		void IBindingListView.ApplySort(ListSortDescriptionCollection sorts)
		{
			bool wasDefaultSort = IsDefaultSort;
			SortColumnsDefined.Clear();
			foreach (ListSortDescription sd in sorts)
				SortColumnsDefined.Add(sd.PropertyDescriptor.Name, DataUtils.IsDescending(sd.SortDirection));
			UpdateSortString();
			UpdateEffectiveSorts();
			if (!wasDefaultSort || !IsDefaultSort)
				OnSortChanged();
		}
		void IBindingListView.RemoveFilter()
		{
			RowFilter = "";
		}

		PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return currencyManagerProperties;
		}

		string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
		{
			return ViewName;
		}

		CurrencyManager ICurrencyManagerProvider.CurrencyManager
		{
			get { return CurrencyManager; }
		}

		/// <summary>
		/// Only an empty data member is served. Related lists are not exposed through this method.
		/// </summary>
		CurrencyManager ICurrencyManagerProvider.GetRelatedCurrencyManager(string dataMember)
		{
			if (StringHelper.IsEmpty(dataMember))
				return CurrencyManager;
			else
				return null;
		}

		internal void ResetOnParentChange()
		{
			OnRelationsChanged();
		}

		/// <summary>
		/// Moves the view between view sets. Before detaching, the definition text is copied out of
		/// the old provider so it survives. After attaching, it is written into the new provider.
		/// The view is only initialized here when no provider is attached or the provider is not
		/// yet filled.
		/// </summary>
		internal void AssignViewSet(C1DataViewSet viewSet)
		{
			if (this.viewSet == viewSet)
				return;
			if (this.viewSet != null)
			{
				UnbindColumns();
				StoreDefinition();
				viewProvider.RemoveListener(this);
				this.viewSet.SetViewSetState(viewProvider);
				this.viewProvider = null;
				if (owner != null && IsTemplateCompatible(this.viewSet))
					BrowsableAttributeApplier.RemoveComponent(owner);
			}
			this.viewSet = viewSet;
			if (this.viewSet != null)
			{
				// The owner is registered with the designer container only for designer-compatible
				// view sets that are sited in a container.
				if (owner != null && IsTemplateCompatible(this.viewSet) && this.viewSet.Site != null && this.viewSet.Site.Container != null)
					BrowsableAttributeApplier.AddComponent(this.viewSet.Site.Container, owner);
				this.viewProvider = this.viewSet.GetViewSetState();
				viewProvider.AddListener(this);
				RestoreDefinition();
			}
			if (viewProvider == null || !viewProvider.IsAttached)
				Initialize();
		}

		private bool IsTemplateCompatible(C1DataViewSet viewSet)
		{
			return viewSet != null && viewSet.Designer != null && (viewSet.Designer.IsRootDesign || !viewSet.Designer.IsTyped);
		}

		internal void RebuildFromComposite()
		{
			Initialize();
		}

		internal void RaiseColumnChanging(C1ViewColumnChangeEventArgs e)
		{
			OnColumnChanging(e);
		}

		internal void RaiseColumnChanged(C1ViewColumnChangeEventArgs e)
		{
			OnColumnChanged(e);
		}

		internal void RaiseRowChanging(C1ViewRowChangeEventArgs e)
		{
			OnRowChanging(e);
		}

		internal void RaiseRowChanged(C1ViewRowChangeEventArgs e)
		{
			OnRowChanged(e);
		}

		internal void RaiseCalculateColumn(C1ViewColumnCalculateEventArgs e)
		{
			OnCalculateColumn(e);
		}

		internal void ClearRowsResetFlag()
		{
			RowsResetted = false;
		}

		/// <summary>
		/// Skipped if the rows were already refilled since ClearRowsResetFlag. Otherwise it refills
		/// only when the sort uses a string column or a row filter is active.
		/// </summary>
		internal void ReapplyIfNeeded()
		{
			if (!RowsResetted)
			{
				if (SortColumnsEffective.HasStringColumn() || IsRowFilterActive)
					RefillView();
			}
		}

		/// <summary>
		/// If a filter or an expression-based sort column is involved, a changed row may move or
		/// drop out, so it is fully re-evaluated. Otherwise an expression column anywhere only
		/// needs an ItemChanged so bound controls repaint the row.
		/// </summary>
		internal void NotifyRowChanged(C1ViewRow row)
		{
			if (row == null)
				return;
			if (IsRowFilterActive || SortColumnsEffective.GetMaxCalculationDependency() == CalculationDependency.Expression)
			{
				RowSourceRowChanged(row, row.CompositeViewRow);
				return;
			}
			if (WidestCalculationDependency == CalculationDependency.Expression)
			{
				int index = Rows.IndexOfRow(row);
				if (index >= 0)
					OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
			}
		}

		internal void RefreshDefaultAutoFetch()
		{
			if (AutoFetch == AutoFetchModeEnum.Default)
				OnAutoFetchChanged();
		}

		internal void ClearRowIndex()
		{
			Rows.CommitPendingEdits();
		}

		/// <summary>
		/// Key values are recorded for every row before Rows.Rebuild, so the rebuild orders rows by
		/// their current values. Bound controls then get a full reset.
		/// </summary>
		private void OnSortChanged()
		{
			EnsureRequiredColumns();
			for(int i = 0; i < Rows.GetRowCount(); i ++)
				Rows[i].CaptureKeyValues();
			Rows.Rebuild();
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		private void OnFilterChanged()
		{
			EnsureRequiredColumns();
			RefillView();
		}

		/// <summary>
		/// Raises the <see cref="ColumnChanging" /> event. 
		/// </summary>
		/// <param name="e">A <see cref="C1ViewColumnChangeEventArgs" /> object that contains the event data.</param>
		protected virtual void OnColumnChanging(C1ViewColumnChangeEventArgs e)
		{
			if (ColumnChanging != null)
				ColumnChanging(this, e);
			if (ViewSet != null)
				ViewSet.OnColumnChanging(e);
		}

		/// <summary>
		/// Raises the <see cref="ColumnChanged" /> event. 
		/// </summary>
		/// <param name="e">A <see cref="C1ViewColumnChangeEventArgs" /> object that contains the event data.</param>
		protected virtual void OnColumnChanged(C1ViewColumnChangeEventArgs e)
		{
			if (ColumnChanged != null)
				ColumnChanged(this, e);
			if (ViewSet != null)
				ViewSet.OnColumnChanged(e);
		}

		/// <summary>
		/// Raises the <see cref="RowChanging" /> event. 
		/// </summary>
		/// <param name="e">A <see cref="C1ViewRowChangeEventArgs" /> object that contains the event data.</param>
		protected virtual void OnRowChanging(C1ViewRowChangeEventArgs e)
		{
			if (RowChanging != null)
				RowChanging(this, e);
			if (ViewSet != null)
				ViewSet.OnRowChanging(e);
		}

		/// <summary>
		/// Raises the <see cref="RowChanged" /> event. 
		/// </summary>
		/// <param name="e">A <see cref="C1ViewRowChangeEventArgs" /> object that contains the event data.</param>
		protected virtual void OnRowChanged(C1ViewRowChangeEventArgs e)
		{
			if (RowChanged != null)
				RowChanged(this, e);
			if (ViewSet != null)
				ViewSet.OnRowChanged(e);
		}

		/// <summary>
		/// PositionChanged is raised first, then CurrentChanged with the reason AnotherCurrentRow.
		/// </summary>
		private void OnPositionChanged()
		{
			if (PositionChanged != null)
				PositionChanged(this, EventArgs.Empty);
			if (ViewSet != null)
				ViewSet.OnPositionChanged(new C1ViewPositionChangedEventArgs(this));

			C1ViewCurrentChangedEventArgs e = CreateCrudeCurrentChangedEventArgs();
			e.Initialize(this, C1CurrentChangedReasonEnum.AnotherCurrentRow);
			OnCurrentChanged(e);
		}

		/// <summary>
		/// After notifying listeners and the view set, decides whether the current row may have
		/// changed. A change counts when the current item changed, when a row at or before Position
		/// was deleted, when a move spans Position, or on any reset. Example: a move from 2 to 5
		/// while Position is 4 raises CurrentChanged. Additions never do.
		/// </summary>
		private void OnListChanged(ListChangedEventArgs e)
		{
			if (ListChanged != null)
				ListChanged(this, e);
			if (ViewSet != null)
			{
				C1ViewListChangedEventArgs viewArgs;
				if (e.PropertyDescriptor != null)
					viewArgs = new C1ViewListChangedEventArgs(this, e.ListChangedType, e.NewIndex, e.OldIndex);
				else
					viewArgs = new C1ViewListChangedEventArgs(this, e.ListChangedType, e.NewIndex, e.OldIndex);
				ViewSet.OnViewListChanged(viewArgs);
			}

			C1CurrentChangedReasonEnum? cause = null;
			switch(e.ListChangedType)
			{
				case ListChangedType.ItemChanged:
				{
					if(e.NewIndex == Position)
						cause = C1CurrentChangedReasonEnum.ColumnValueChange;
				} break;
				case ListChangedType.ItemDeleted:
				{
					if(e.NewIndex <= Position)
						cause = C1CurrentChangedReasonEnum.AnotherCurrentRow;
				} break;
				case ListChangedType.ItemMoved:
				{
					if((Position >= e.OldIndex && Position <= e.NewIndex) || (Position >= e.NewIndex && Position <= e.OldIndex))
						cause = C1CurrentChangedReasonEnum.AnotherCurrentRow;
				} break;
				case ListChangedType.Reset:
				{
					cause = C1CurrentChangedReasonEnum.AnotherCurrentRow;
				} break;
			}
			if(cause != null)
			{
				C1ViewCurrentChangedEventArgs args = CreateCrudeCurrentChangedEventArgs();
				args.Initialize(this, cause.Value);
				OnCurrentChanged(args);
			}
		}

		/// <summary>
		/// Raises the <see cref="CurrentChanged" /> event. 
		/// </summary>
		/// <param name="e">A <see cref="EventArgs" /> object that contains the event data.</param>
		protected virtual void OnCurrentChanged(C1ViewCurrentChangedEventArgs e)
		{
			if (CurrentChanged != null)
				CurrentChanged(this, e);
			if (ViewSet != null)
				ViewSet.OnCurrentChanged(e);
		}

		/// <summary>
		/// Raises the <see cref="CalculateColumn" /> event.
		/// </summary>
		/// <param name="e">A <see cref="C1ViewColumnCalculateEventArgs" /> object that contains the event data and that will be used to set the calculated value of the specified <see cref="C1ViewColumn" />.</param>
		protected virtual void OnCalculateColumn(C1ViewColumnCalculateEventArgs e)
		{
			if (CalculateColumn != null)
				CalculateColumn(this, e);
			if (ViewSet != null)
				ViewSet.OnCalculateColumn(e);
		}

		/// <summary>
		/// Raises the <see cref="RowAddNew" /> event.
		/// </summary>
		/// <param name="e">A <see cref="C1ViewRowAddNewEventArgs" /> object that contains the event data.</param>
		protected virtual void OnRowAddNew(C1ViewRowAddNewEventArgs e)
		{
			if (RowAddNew != null)
				RowAddNew(this, e);
			if (ViewSet != null)
				ViewSet.OnRowAddNew(e);
		}

		/// <summary>
		/// Raises the <see cref="FilterRow" /> event.
		/// </summary>
		/// <param name="e">A <see cref="C1ViewFilterRowEventArgs" /> object that contains the event data.</param>
		protected virtual void OnFilterRow(C1ViewFilterRowEventArgs e)
		{
			if (FilterRow != null)
				FilterRow(this, e);
			if (ViewSet != null)
				ViewSet.OnFilterRow(e);
		}

		private void OnAutoFetchChanged()
		{
			UpdateLookupTables();
			UpdateAutoFetch();
		}

		private void OnRelationsChanged()
		{
			RefillView();
		}

		private void OnParentRowChanged()
		{
			if (IsChildView)
				RefillView();
		}

		private void UpdateChildParentRows()
		{
			foreach (C1ViewRelation r in ChildRelations)
				r.ChildView.ParentRow = Current;
		}

		/// <summary>
		/// Does nothing while the view set is initializing or no provider is attached. The widest
		/// dependency across all columns decides how NotifyRowChanged treats edits.
		/// </summary>
		private void InitializeViewPart()
		{
			if (Initializing || CompositeViewProvider == null)
				return;
			BindColumnDefs();
			RebindColumns();
			widestCalculationDependency = CalculationDependency.None;
			foreach (C1ViewColumn col in Columns)
			{
				CalculationDependency dependency = col.CalculationDependency;
				if (dependency > widestCalculationDependency)
					widestCalculationDependency = dependency;
			}
			UpdateEffectiveSorts();
			RowFilterExpressionEvaluator.ResetCachedFilterResult();
			RefreshRelations();
			OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, -1, null));
		}

		private void Initialize()
		{
			InitializeViewPart();
			RefillView();
		}

		internal SortColumnCollection SortColumnsDefined
		{
			get { return sortColumnsDefined; }
		}

		internal SortColumnCollection SortColumnsEffective
		{
			get { return sortColumnsEffective; }
		}

		/// <summary>
		/// If any sort column cannot be resolved, the whole sort counts as the default order.
		/// </summary>
		internal bool IsDefaultSort
		{
			get { return SortColumnsDefined.Count == 0 || !SortColumnsDefined.AllColumnsResolved(); }
		}

		/// <summary>
		/// Rebuilds the effective sort as the defined sort columns, in order and with their
		/// directions, followed by every primary key column not already used, added ascending.
		/// Example: Sort "Name DESC" with key (Id, Name) gives Name DESC, Id. The row order is
		/// therefore fully determined whenever a primary key exists. Rows.Reindex runs last so the
		/// row index matches the new order.
		/// </summary>
		private void UpdateEffectiveSorts()
		{
			// PrimaryKey returns a copy, so setting entries to null below never changes the stored
			// key.
			C1ViewColumn[] primaryKeyClone = PrimaryKey;
			SortColumnsEffective.Clear();
			ListSortDescription[] descriptors;
			if (!IsDefaultSort)
			{
				descriptors = new ListSortDescription[SortColumnsDefined.Count];
				for (int i = 0; i < SortColumnsDefined.Count; i++)
				{
					ViewColumnBinding sort = SortColumnsDefined.ItemAt(i);
					SortColumnsEffective.Add(sort.ColumnName, sort.IsChild);

					descriptors[i] = new ListSortDescription(sort.GetDescriptor(), DataUtils.ToSortDirection(sort.IsChild));

					// remove sort columns from primary key
					int index = Array.IndexOf(primaryKeyClone, sort.Column);
					if (index >= 0)
						primaryKeyClone[index] = null;
				}
			}
			else
				descriptors = new ListSortDescription[0];
			sortDescriptions = new ListSortDescriptionCollection(descriptors);

			// add rest of the primary key to sortColumnsEffective
			foreach (C1ViewColumn pk in primaryKeyClone)
				if (pk != null)
					SortColumnsEffective.Add(pk.ColumnName, false);

			Rows.Reindex();
		}

		private void UpdateSortString()
		{
			viewSort = SortColumnsDefined.ToString();
		}

		/// <summary>
		/// A child view with no parent row selects nothing. Otherwise a row qualifies only if one
		/// of its parent rows wraps the same composite row as ParentRow. The filter is applied
		/// after that.
		/// </summary>
		private bool IsSelected(C1ViewRow row)
		{
			bool result = true;
			if (IsChildView)
			{
				if (ParentRow != null)
				{
					result = false;
					CompositeRow parentCompositeRow = ParentRow.CompositeViewRow;
					foreach (C1ViewRow parent in row.GetParentRows())
						if (parent.CompositeViewRow == parentCompositeRow)
						{
							result = true;
							break;
						}
				}
				else
					result = false;
			}
			return result && IsFilterAccepting(row);
		}

		/// <summary>
		/// FilterRow is raised only for rows that already pass the filter expression, and the
		/// handler's Accept value is final.
		/// </summary>
		private bool IsFilterAccepting(C1ViewRow row)
		{
			bool accept = this.RowFilterExpressionEvaluator.Matches(row);
			if (accept && RaiseFilterRowEvent)
			{
				C1ViewFilterRowEventArgs args = CreateCrudeFilterRowEventArgs();
				args.Initialize(row);
				OnFilterRow(args);
				accept = args.Accept;
			}
			return accept;
		}

		private ViewRowFilter RowFilterExpressionEvaluator
		{
			get { return rowFilterExpressionEvaluator; }
		}

		private bool IsRowFilterActive
		{
			get { return !StringHelper.IsEmpty(RowFilter) && RowFilterExpressionEvaluator.HasFilter(); }
		}

		private void UpdateLookupTables()
		{
			foreach (C1ViewColumn col in Columns)
				col.UpdateLookupTable();
		}

		/// <summary>
		/// Create an uninitialized object corresponding to the one derived from the <see cref="C1ViewColumn" /> class and that will be used as the value for the 
		/// <see cref="C1ViewColumnCalculateEventArgs.Column" /> property of a newly created value of the <see cref="C1ViewColumnCalculateEventHandler" /> delegate.
		/// </summary>
		/// <returns>A <see cref="C1ViewColumnCalculateEventArgs" /> object.</returns>
		protected internal virtual C1ViewColumnCalculateEventArgs CreateCrudeCalculateColumnEventArgs()
		{
			return C1ViewColumnCalculateEventArgs.Create();
		}

		/// <summary>
		/// Create an uninitialized object corresponding to the one derived from the <see cref="C1ViewRowChangeEventArgs" /> class and that will be used as the <see cref="EventArgs" /> 
		/// value of a newly created value of the <see cref="C1ViewRowChangeEventHandler" /> delegate.
		/// </summary>
		/// <returns>A <see cref="C1ViewRowChangeEventArgs" /> object.</returns>
		protected internal virtual C1ViewRowChangeEventArgs CreateCrudeRowChangeEventArgs()
		{
			return C1ViewRowChangeEventArgs.Create();
		}

		/// <summary>
		/// Create an uninitialized object corresponding to the one derived from the <see cref="C1ViewColumnChangeEventArgs" /> class and that will be used as the <see cref="EventArgs" /> 
		/// value of a newly created value of the <see cref="C1ViewColumnChangeEventHandler" /> delegate.
		/// </summary>
		/// <returns>A <see cref="C1ViewColumnChangeEventArgs" /> object.</returns>
		protected internal virtual C1ViewColumnChangeEventArgs CreateCrudeColumnChangeEventArgs()
		{
			return C1ViewColumnChangeEventArgs.Create();
		}

		/// <summary>
		/// Create an uninitialized object corresponding to the one derived from the <see cref="C1ViewRowAddNewEventArgs" /> class and that will be used as the <see cref="EventArgs" /> 
		/// value of a newly created value of the <see cref="C1ViewRowAddNewEventHandler" /> delegate.
		/// </summary>
		/// <returns>A <see cref="C1ViewRowAddNewEventArgs" /> object.</returns>
		protected internal virtual C1ViewRowAddNewEventArgs CreateCrudeRowAddNewEventArgs()
		{
			return C1ViewRowAddNewEventArgs.Create();
		}

		/// <summary>
		/// Create an uninitialized object corresponding to the one derived from the <see cref="C1ViewCurrentChangedEventArgs" /> class and that will be used as the <see cref="EventArgs" /> 
		/// value of a newly created value of the <see cref="C1ViewCurrentChangedEventHandler" /> delegate.
		/// </summary>
		/// <returns>A <see cref="C1ViewCurrentChangedEventArgs" /> object.</returns>
		protected internal virtual C1ViewCurrentChangedEventArgs CreateCrudeCurrentChangedEventArgs()
		{
			return C1ViewCurrentChangedEventArgs.Create();
		}

		/// <summary>
		/// Create an uninitialized object corresponding to the one derived from the <see cref="C1ViewFilterRowEventArgs" /> class and that will be used as the <see cref="EventArgs" /> 
		/// value of a newly created value of the <see cref="C1ViewFilterRowEventHandler" /> delegate.
		/// </summary>
		/// <returns>A <see cref="C1ViewFilterRowEventArgs" /> object.</returns>
		protected internal virtual C1ViewFilterRowEventArgs CreateCrudeFilterRowEventArgs()
		{
			return C1ViewFilterRowEventArgs.Create();
		}

		private C1ViewRow CreateRow(CompositeRow viewRow)
		{
			C1ViewRow res = CreateCrudeRow();
			res.Initialize(this, viewRow);
			return res;
		}

		/// <summary>
		/// When overridden in a child class, this method creates a new instance of the <see cref="C1ViewRow" /> class. 
		/// </summary>
		/// <returns>A <see cref="C1ViewRow" />.</returns>
		protected virtual C1ViewRow CreateCrudeRow()
		{
			return new C1ViewRow();
		}

		/// <summary>
		/// When overridden in a child class, this method returns a <see cref="System.Type" /> that represents the row type.
		/// </summary>
		/// <returns>A <see cref="System.Type" /> object.</returns>
		protected internal virtual System.Type GetRowType()
		{
			if(rowType == null)
			{
				if (Rows.GetRowCount() > 0)
					this.rowType = Rows[0].GetType();
				else
				{
					C1ViewRow row = CreateCrudeRow();
					this.rowType = row.GetType();
				}
			}
			return rowType;
		}

		/// <summary>
		/// Collects key values of base rows of the given table near the given view row. The budget
		/// of 100 is split evenly across the aliases of that table. Example: 3 aliases give 33
		/// each. Rows are read upward from the row itself, then downward from the next row.
		/// </summary>
		private IList<object> GetBaseRow(object consumerCookie, DataTable table)
		{
			C1ViewRow row = consumerCookie as C1ViewRow;
			if (table == null || row == null)
				return null;

			int index = Rows.IndexOfRow(row);
			if (index < 0)
				return null;

			int[] tblIndexes = BaseTables.GetTableIndexes(table);
			if (tblIndexes.Length == 0)
				return null;
			int tblAliquota = 100 / tblIndexes.Length;

			List<object> result = new List<object>(200);

			List<object> upper = GetAdjacentRawRows(index, tblAliquota, tblIndexes, true);
			if (upper != null)
				result.AddRange(upper);

			List<object> lower = GetAdjacentRawRows(index + 1, tblAliquota, tblIndexes, false);
			if (lower != null)
				result.AddRange(lower);
			return result;
		}

		/// <summary>
		/// Steps from start towards one end of the rows and gathers key values until maxCount base
		/// rows have been taken. The count is per base row, so one view row can add several. A
		/// single-column key adds the bare value, and a longer key adds the array of values. The
		/// key columns come from the first listed table. If that table has no primary key, the
		/// result is empty.
		/// </summary>
		private List<object> GetAdjacentRawRows(int start, int maxCount, int[] baseTableIndexes, bool up)
		{
			int step, lastIndex;
			List<object> result = new List<object>();
			if (up)
			{
				step = -1;
				lastIndex = -1;
				if (start <= lastIndex)
					return result;//no such
			}
			else
			{
				step = 1;
				lastIndex = Rows.GetRowCount();
				if (start >= lastIndex)
					return result;//no such
			}
			int count = 0;

			// get row pk from the first table
			DataTable dt = BaseTables[baseTableIndexes[0]];

			DataColumn[] pk = dt.PrimaryKey;
			if (pk.Length == 0)
				return result;

			DataColumn singlePKColumn = null;
			if (pk.Length == 1)
			{
				singlePKColumn = pk[0];
				pk = null;
			}

			int i = start;
			while (i != lastIndex)
			{
				if (count >= maxCount)
					break;
				C1ViewRow row = Rows[i];
				foreach (int tbl in baseTableIndexes)
				{
					DataRow raw = row.BaseRows[tbl];
					if (raw != null && ViewSet.ContainsRow(raw))
					{
						if (singlePKColumn != null)
							result.Add(raw[singlePKColumn]);
						else
							result.Add(DataUtils.GetRowValues(raw, pk));
						count++;
					}
				}
				i += step;
			}
			return result;
		}
		internal bool ViewNameDefined
		{
			get { return IsNameDefined(viewName); }
		}

		internal C1ViewRelation ParentRelation
		{
			get	{ return parentRelation; }
			set
			{
				if (parentRelation != value)
				{
					bool original = IsChildView;
					parentRelation = value;
					if (original != IsChildView)
						OnRelationsChanged();
				}
			}
		}

		internal C1ViewRow ParentRow
		{
			get { return parentRow; }
			set
			{
				if (parentRow != value)
				{
					parentRow = value;
					OnParentRowChanged();
				}
			}
		}

		/// <summary>
		/// In design mode fetching is always off. Default defers to the view set, or means No when
		/// there is none.
		/// </summary>
		internal AutoFetchModeEnum AutoFetchEffective
		{
			get
			{
				if (ViewSet != null && ViewSet.Designer != null)
					return AutoFetchModeEnum.No;
				if (autoFetch == AutoFetchModeEnum.Default)
				{
					if (ViewSet != null)
						return ViewSet.AutoFetch;
					else
						return AutoFetchModeEnum.No;
				}
				return autoFetch;
			}
		}
		/// <summary>
		/// A view can have only one parent relation, so adding a second one throws. ParentRow is
		/// cleared first so the refill caused by the new relation finds no parent row and selects
		/// nothing. The parent's current row is applied last.
		/// </summary>
		internal void AddChildRelation(C1ViewRelation relation)
		{
			if (!childRelations.Contains(relation))
			{
				if (relation.ChildView.ParentRelation != null)
					throw new InvalidOperationException();
				childRelations.Add(relation);
				relation.ChildView.ParentRow = null;
				relation.ChildView.ParentRelation = relation;
				relation.ChildView.ParentRow = this.Current;
			}
		}

		internal void RemoveChildRelation(C1ViewRelation relation)
		{
			if (childRelations.Contains(relation))
			{
				if (relation.ChildView != null)
					relation.ChildView.ParentRelation = null;
				childRelations.Remove(relation);
			}
		}

		/// <summary>
		/// The relation must link the given row's view with this view, in either direction. If the
		/// row has no base row for the relation's table alias, the result is an empty list. Each
		/// related composite row is wrapped in a new view row.
		/// </summary>
		internal IList<C1ViewRow> GetRelatedRows(C1ViewRow parentRow, C1ViewRelation relation)
		{
			if (parentRow == null || relation == null)
				throw new ArgumentNullException();
			if (!relation.IsActive)
				throw new InvalidOperationException("The specified C1ViewRelation is not active.");
			bool lookupFromParent;
			string tableName;
			if (parentRow.View == relation.ParentView)
			{
				lookupFromParent = true;
				tableName = relation.ParentTableAlias;
			}
			else if (parentRow.View == relation.ChildView)
			{
				lookupFromParent = false;
				tableName = relation.ChildTableAlias;
			}
			else
				throw new ArgumentException("The specified C1ViewRelation doesn't correspond to the specified C1DataView.");
			if (lookupFromParent)
			{
				if (relation.ChildView != this)
					throw new ArgumentException("The specified C1ViewRelation doesn't correspond to the specified C1DataView.");
			}
			else
			{
				if (relation.ParentView != this)
					throw new ArgumentException("The specified C1ViewRelation doesn't correspond to the specified C1DataView.");
			}
			int tableIndex = parentRow.View.BaseTables.IndexOfKey(tableName);
			DataRow tableRow = parentRow.CompositeViewRow.GetRow(tableIndex);
			ICollection<CompositeRow> manyRows = tableRow == null ?
				new System.Collections.ObjectModel.Collection<CompositeRow>() :
				CompositeViewProvider.GetRelatedRows(tableRow, relation.DataSetRelation,
				lookupFromParent ? relation.ChildTableAlias : relation.ParentTableAlias, 
				tableRow.Table == relation.DataSetRelation.ParentTable);
			List<C1ViewRow> relatedRows = new List<C1ViewRow>(manyRows.Count);
			foreach(CompositeRow manyRow in manyRows)
			{
				C1ViewRow row = CreateRow(manyRow);
				relatedRows.Add(row);
			}

			return relatedRows;
		}

		private CompositeViewAdapter CompositeViewProvider
		{
			get { return viewProvider; }
		}

		private ViewRowCollection Rows
		{
			get { return rows; }
		}

		private bool IsChildView
		{
			get { return ParentRelation != null && ParentRelation.IsActive; }
		}

		private CurrencyManager CurrencyManager
		{
			get { return cm; }
		}

		internal List<C1ViewRelation> ChildRelations
		{
			get { return childRelations; }
		}

		internal C1.C1DataExtender.SchemaExtender.DataSetExtender SchemaExtender
		{
			get { if (ViewSet != null) return ViewSet.SchemaExtender; else return null; }
		}

		/// <summary>
		/// Checks only definition nodes with Source semantics, and any such table whose schema
		/// forbids adding makes the result false. Index i is shared by BaseSchemaTables, BaseTables
		/// and AllViewNodes.
		/// </summary>
		private bool AllowNewSchemaBased
		{
			get
			{
				DataSetExtender dse = SchemaExtender;
				if (dse != null)
					for (int i = 0; i < BaseSchemaTables.Count; i ++)
					{
						if(DefinitionModel.AllViewNodes.GetNodeAt(i).NodeSemantics != JoinSemanticsEnum.Main)
							continue;
						DataTableExtender dte = dse.Tables[BaseTables[i].TableName];
						if(dte != null && !dte.AllowNew)
							return false;
					}
				return true;
			}
		}

		private bool AllowDeleteSchemaBased
		{
			get
			{
				DataSetExtender dse = SchemaExtender;
				if (dse != null)
					for (int i = 0; i < BaseSchemaTables.Count; i ++)
					{
						if (DefinitionModel.AllViewNodes.GetNodeAt(i).NodeSemantics != JoinSemanticsEnum.Main)
							continue;
						DataTableExtender dte = dse.Tables[BaseTables[i].TableName];
						if (dte != null && !dte.AllowDelete)
							return false;
					}
				return true;
			}
		}

		private bool AllowEditSchemaBased
		{
			get { return true; }
		}
		
		private CalculationDependency WidestCalculationDependency
		{
			get { return widestCalculationDependency; }
		}

		/// <summary>
		/// The count allows nested Begin/End pairs. Column definitions are kept until the outermost
		/// End, which then rebuilds the view part once. An End without a Begin is ignored.
		/// </summary>
		internal void BeginColumnKeep()
		{
			fillDisabledRefCount ++;
		}

		internal void EndColumnKeep()
		{
			if (fillDisabledRefCount > 0)
			{
				fillDisabledRefCount --;
				if (fillDisabledRefCount == 0)
					InitializeViewPart();
			}
		}

		internal bool KeepColumnDefs
		{
			get { return fillDisabledRefCount > 0; }
		}

		/// <summary>
		/// The primary key is mapped from the provider's key columns by name. One property
		/// descriptor per column is what ITypedList hands to bound controls. With no columns, both
		/// are empty.
		/// </summary>
		private void RebindColumns()
		{
			UnbindColumns();

			Columns.Clear();
			currencyManagerProperties = PropertyDescriptorCollection.Empty;

			CreateColumns();
			if (Columns.Count != 0)
			{
				ColumnBinding[] crudePrimaryKey = CompositeViewProvider.PrimaryKey;
				primaryKey = new C1ViewColumn[crudePrimaryKey.Length];
				for (int i = 0; i < crudePrimaryKey.Length; i++)
					primaryKey[i] = Columns[crudePrimaryKey[i].Name];

				PropertyDescriptor[] primaryKeyProperties = new PropertyDescriptor[Columns.Count];
				for (int i = 0; i < Columns.Count; i++)
					primaryKeyProperties[i] = new C1ViewColumnDescriptor(Columns[i]);
				currencyManagerProperties = new PropertyDescriptorCollection(primaryKeyProperties);
			}
			else
			{
				primaryKey = new C1ViewColumn[0];
			}

			BindColumnsToDesigner();
		}

		private void CreateColumns()
		{
			if (CompositeViewProvider != null && CompositeViewProvider.IsAttached)
				ShareCreatedColumns();
		}

		/// <summary>
		/// Pairs each provider column with an unused column definition, so that definitions keep
		/// their settings across rebuilds. A definition whose data column belongs to this view
		/// set's DataSet matches by DataColumn identity. Any other definition matches by name,
		/// ignoring case under Locale. Each definition is used at most once. Provider columns with
		/// no match get a new definition.
		/// </summary>
		private void ShareCreatedColumns()
		{
			// Trying to share/create C1ViewColumns
			Columns.Clear();
			ColumnBinding[] columns = CompositeViewProvider.GetColumns();
			int columnDefsCount = ColumnDefs.Count;
			bool[] columnsShared = new bool[columnDefsCount];
			DataSet ds = (ViewSet == null) ? null : ViewSet.DataSet;
			foreach (ColumnBinding retColumn in columns)
			{
				int r = -1;
				for (int i = 0; i < columnDefsCount; i++)
				{
					if (!columnsShared[i])
					{
						C1ViewColumn definedColumn = ColumnDefs[i];
						bool foreighDataSet = (definedColumn.CompositeViewColumn != null && 
							definedColumn.CompositeViewColumn.DataColumn != null &&
							definedColumn.CompositeViewColumn.DataColumn.Table != null &&
							definedColumn.CompositeViewColumn.DataColumn.Table.DataSet == ds);
						if ((!foreighDataSet && String.Compare(retColumn.Name, ColumnDefs[i].ColumnName, true, Locale) == 0) ||
							((foreighDataSet) && (definedColumn.CompositeViewColumn.DataColumn == retColumn.DataColumn)))
						{
							r = i;
							break;
						}
					}
				}

				if (r >= 0)
				{
					C1ViewColumn column = ColumnDefs[r];
					column.SetCompositeColumn(retColumn);
					Columns.Add(column);
					columnsShared[r] = true;
				}
				else
				{
					C1ViewColumn column = new C1ViewColumn();
					ColumnDefs.Add(column);
					column.SetCompositeColumn(retColumn);
					Columns.Add(column);
				}
			}
			// Unmatched definitions are removed back to front so the remaining indexes stay valid.
			// Definitions added in this pass lie beyond columnDefsCount and are never removed.
			// While a column keep is open, nothing is removed.
			if (!KeepColumnDefs)
			{
				for (int i = columnsShared.Length - 1; i >= 0; i--)
					if (!columnsShared[i])
						ColumnDefs.RemoveAt(i);
			}
		}

		private void BindColumnDefs()
		{
			BaseSchemaTables.Clear();
			DataSetExtender dse = SchemaExtender;
			if (dse != null && CompositeViewProvider != null)
				for (int i = 0; i < BaseTables.Count; i++)
					BaseSchemaTables.AddTable(BaseTables.GetTableAlias(i), dse.Tables[BaseTables[i].TableName]);
		}

		/// <summary>
		/// Rows are always cleared, even while the view set is initializing or no provider is
		/// attached. A child view reads only the rows related to its parent row, so only the filter
		/// is applied to them.
		/// </summary>
		private void FillView()
		{
			Rows.Clear();
			Rows.Reindex();
			if (Initializing || CompositeViewProvider == null)
				return;
			if (IsChildView)
			{
				if (ParentRow != null)
				{
					IList<C1ViewRow> many = GetRelatedRows(ParentRow, ParentRelation);
					foreach (C1ViewRow row in many)
					{
						if (IsFilterAccepting(row))
							Rows.AddRow(row);
					}
				}
			}
			else
			{
				int viewRowCount = CompositeViewProvider.Count;
				for (int i = 0; i < viewRowCount; i++)
				{
					CompositeRow viewRow = CompositeViewProvider[i];
					C1ViewRow row = CreateRow(viewRow);
					if (IsSelected(row))
						Rows.AddRow(row);
				}
			}
		}

		/// <summary>
		/// Marks the rows as reset so ReapplyIfNeeded skips a second refill, then sends bound
		/// controls a full reset.
		/// </summary>
		private void RefillView()
		{
			RowsResetted = true;
			FillView();
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		private void RefreshRelations()
		{
			if (ParentRelation != null)
				ParentRelation.Refresh();
			foreach (C1ViewRelation child in childRelations)
				child.Refresh();
		}

		private void BindColumnsToDesigner()
		{
			if (ViewSet != null)
				foreach (C1ViewColumn col in Columns)
					ViewSet.RemoveLookupView(col);
		}

		private void UnbindColumns()
		{
			if (ViewSet != null)
				foreach (C1ViewColumn col in Columns)
					ViewSet.InvalidateLookupView(col);
		}

		/// <summary>
		/// Re-evaluates a changed source row against this view. If the row is not listed, it is
		/// only tested again while a row filter is active, and it is inserted if it now qualifies.
		/// If it is listed, it stays and is repositioned, or it is removed.
		/// </summary>
		private void RowSourceRowChanged(C1ViewRow viewRow, CompositeRow row)
		{
			if (viewRow == null)
			{
				if (IsRowFilterActive)
				{
					C1ViewRow wrap = CreateRow(row);
					if (IsSelected(wrap))
					{
						int index = Rows.AddRow(wrap);
						OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
					}
				}
			}
			else
			{
				int oldIndex = Rows.IndexOfRow(viewRow);
				bool wANew = IsSelected(viewRow);
				if (wANew)
				{
					int newIndex;
					// The row being added is committed at this point. It leaves the adding slot,
					// its key values are recorded, and it is inserted at its sorted position.
					if((object)viewRow == (object)Rows.GetAddingRow())
					{
						Rows.SetAddingRow(null);
						viewRow.CaptureKeyValues();
						newIndex = Rows.AddRow(viewRow);
					}
					else
					{
						// Reports both the old and new positions before the stored key values are
						// refreshed.
						newIndex = Rows.TryGetRowIndex(viewRow, out oldIndex);
						viewRow.CaptureKeyValues();
					}
					// The same index means the row only changed. A different index is reported as
					// a move from oldIndex to newIndex.
					ListChangedType type = (ListChangedType)(oldIndex == newIndex ? ListChangedType.ItemChanged : ListChangedType.ItemMoved);
					OnListChanged(new ListChangedEventArgs(type, newIndex, oldIndex));
				}
				else
				{
					if((object)viewRow == (object)Rows.GetAddingRow())
						Rows.SetAddingRow(null);
					else
						Rows.RemoveRowAt(oldIndex);
					OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, oldIndex));
				}
			}
		}

		private void BindCurrencyManager()
		{
			CurrencyManager.CurrentItemChanged += new EventHandler(OnCurrencyManagerCurrentItemChanged);
			CurrencyManager.PositionChanged += new EventHandler(OnCurrencyManagerPositionChanged);
		}

		private static bool IsNameDefined(string name)
		{
			return name != null && name.Trim() != "";
		}

		private void RestoreDefinition()
		{
			if (CompositeViewProvider != null)
			{
				UpdateAutoFetch();
				CompositeViewProvider.ViewModel.DefinitionStatement = viewDefinition;
			}
		}

		private void StoreDefinition()
		{
			if (CompositeViewProvider != null)
				viewDefinition = CompositeViewProvider.ViewModel.DefinitionStatement;
		}

		/// <summary>
		/// Accepts a mapping only if its assigned target indexes, once sorted, are exactly 0, 1, 2,
		/// and so on. With allowMissing, unassigned slots are skipped, which lets a sort prefix
		/// work. Without it, any unassigned slot rejects the mapping, so every primary key column
		/// must be given.
		/// </summary>
		private bool NormalizeRowMapping(Nullable<int>[] mapping, bool allowMissing)
		{
			List<int> indexes = new List<int>(mapping.Length);
			foreach (Nullable<int> item in mapping)
			{
				if (item.HasValue)
					indexes.Add(item.Value);
				else if (!allowMissing)
					return false;
			}
			indexes.Sort();
			for (int i = 0; i < indexes.Count; i++)
			{
				if (indexes[i] != i)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Fills <paramref name="array" /> and exectutes type cast for each item to represent <paramref name="columns" />'s structure.
		/// </summary>
		/// <param name="columns">Columns the method will be casting to.</param>
		/// <param name="array">Array to be typecasted.</param>
		/// <returns>Typecasted <paramref name="array" />.</returns>
		private object[] ConvertValueArray(object[] array, C1ViewColumn[] columns)
		{
			if (array.Length != columns.Length)
				throw new ArgumentException();
			Type[] columnTypes = new Type[columns.Length];

			object[] rowValues = new object[columns.Length];
			for (int i = 0; i < columnTypes.Length; i++)
			{
				rowValues[i] = array[i];
				columnTypes[i] = columns[i].DataType;
			}
			StringHelper.EnforceValueTypes(rowValues, columnTypes, Locale);
			return rowValues;
		}


		/// <summary>
		/// Searches for duplicates of the key. Warning - this function depends on current Sort order 
		/// (including implicit sort columns) and will return invalid result if there is no sorting applied.
		/// </summary>
		/// <param name="startingIndex">Valid row index to start search from.</param>
		/// <param name="ascending">Whether sort order is ascending or descending.</param>
		private int FindDuplicateKeyOccurence(int startingIndex, object[] key, bool ascending)
		{
			// Walks away from a row that already matches the key while the neighbouring rows still
			// compare equal, and returns the last equal index. This works only because the
			// effective sort keeps equal keys next to each other. The flag is true when the last
			// occurrence is wanted, so the walk steps by +1 towards the end and stops before
			// Count. Otherwise it steps by -1 and stops before -1. Example: keys A,B,B,B,C with a
			// match at 2. Walking up checks 3 (B) and 4 (C), then returns 3. Walking down checks 1
			// (B) and 0 (A), then returns 1.
			int step, numRows;
			if (ascending)
			{
				numRows = Rows.GetRowCount();
				step = 1;
			}
			else
			{
				numRows = -1;
				step = -1;
			}
			ComparerFactory.KeyComparer2 comparer = new ComparerFactory.KeyComparer2(this, key.Length);

			int i = startingIndex + step;
			while (i != numRows)
			{
				if(comparer.Compare(key, Rows[i]) != 0)
					break;
				i += step;
			}
			return i - step;
		}

		private bool RowsResetted
		{
			get { return rowsResetted; }
			set { rowsResetted = value; }
		}

		/// <summary>
		/// Yes means automatic fetch with forced refetch. YesIfNoData means automatic fetch without
		/// forcing. No means manual fetch. Any other value leaves the provider settings unchanged.
		/// </summary>
		private void UpdateAutoFetch()
		{
			AutoFetchModeEnum effective = AutoFetchEffective;
			if (CompositeViewProvider != null)
			{
				switch (effective)
				{
					case AutoFetchModeEnum.Yes:
						CompositeViewProvider.FetchMode = FetchMode.Automatic;
						CompositeViewProvider.AutoRefresh = true;
						break;
					case AutoFetchModeEnum.YesIfNoData:
						CompositeViewProvider.FetchMode = FetchMode.Automatic;
						CompositeViewProvider.AutoRefresh = false;
						break;
					case AutoFetchModeEnum.No:
						CompositeViewProvider.FetchMode = FetchMode.Manual;
						CompositeViewProvider.AutoRefresh = true;
						break;
				}
			}
		}

		/// <summary>
		/// Registers the base columns the filter and sort read, so the provider supplies them
		/// before rows are refilled or re-sorted.
		/// </summary>
		private void EnsureRequiredColumns()
		{
			if (CompositeViewProvider != null)
			{
				IList<DataColumn> requiredColumns = ((IViewListener)this).GetRequiredBaseColumns();
				if (requiredColumns != null && requiredColumns.Count > 0)
					CompositeViewProvider.LoadColumns(requiredColumns);
			}
		}
		#endregion

		#region Handlers
		/// <summary>
		/// Keeps every child view showing the rows related to this view's current row.
		/// </summary>
		void OnCurrencyManagerCurrentItemChanged(object sender, EventArgs e)
		{
			UpdateChildParentRows();
		}

		void OnCurrencyManagerPositionChanged(object sender, EventArgs e)
		{
			OnPositionChanged();
		}
		#endregion

		#region Serialization
		/// <summary>
		/// The default is true, so only a false value is written out.
		/// </summary>
		private bool ShouldSerializeAllowNew()
		{
			return allowNew != true;
		}

		private bool ShouldSerializeAllowDelete()
		{
			return allowDelete != true;
		}

		private bool ShouldSerializeAllowEdit()
		{
			return allowEdit != true;
		}
		#endregion


	}
}
