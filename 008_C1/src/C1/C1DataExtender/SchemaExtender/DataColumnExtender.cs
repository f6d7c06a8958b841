using System;
using System.Data;
using System.ComponentModel;
using C1.C1DataExtender;

namespace C1.C1DataExtender.SchemaExtender
{
	/// <summary>
	///		<para>Contains information about data extension settings specific to a <see cref="DataColumn">DataColumn</see> object.</para>
	/// </summary>
    /// <seealso cref="C1.C1DataExtender.SchemaExtender.DataTableExtender">DataTableExtender Class</seealso>
    /// <seealso cref="SchemaExtender.DataTableExtender.Columns">DataTableExtender.Columns Property</seealso>
	[ToolboxItem(false)]
	public class DataColumnExtender : MarshalByValueComponent, IViewColumn
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="DataColumnExtender">DataColumnExtender</see> class.
        /// </summary>
        public DataColumnExtender()
        {
            // Each column owns its style and expression objects. The getters below have no
            // setters, so these objects are changed in place and never replaced.
            _columnStyle = new DataSchemaColumnStyle(this);
            _filterExpression = new ConstraintExpression(new ColumnExpressionEvaluator());
            _calculationExpression = new C1ExpressionDef(new ColumnExpressionEvaluator());
        }

        #region Properties
	    #region Read-Write Properties
		/// <summary>
		///		<para>Gets a reference to a <see cref="DataTableExtender">DataTableExtender</see> object that contains information about the columns in the current collection.</para>
		/// </summary>
		/// <returns>
		///		<para>A reference to a <see cref="DataTableExtender">DataTableExtender</see> object.</para>
		/// </returns>
        /// <remarks>
        /// The <see cref="SchemaTable">SchemaTable</see> object contains information about data extension settings specific to a <see cref="DataTable">DataTable</see> object. 
        /// To get full data extension information about a <see cref="DataSet"/> object, use a <see cref="DataSetExtender">DataSetExtender</see> component that contains a collection of <see cref="DataTableExtender">DataTableExtender</see> objects. 
        /// Each <see cref="DataTableExtender">DataTableExtender</see> object contains a collection of <see cref="DataColumnExtender">DataColumnExtender</see> objects. 
        /// Every <see cref="DataColumnExtender">DataColumnExtender</see> object contains information about data extension settings specific to a <see cref="DataColumn">DataColumn</see> object. 
        /// </remarks>
        [Browsable(false)]
		public DataTableExtender SchemaTable
        {
			get
			{
				// Null until SetSchemaTable attaches the column to a table extender.
				return _tableProperties;
            }
		}
		/// <summary>
		///		<para>Gets or sets the name of the column.</para>
		/// </summary>
		/// <value>
		///		<para>The name of the column.</para>
		/// </value>
        /// <remarks>
        /// Typically, you will not use this method directly in your code.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public string DataColumnName
        {
			get
			{
				return _columnName;
            }
			set
			{
                // Null is stored as an empty string, so the name is never null.
                _columnName = NullHelper.ToNotNullString(value);
            }
		}
        /// <summary>
        /// Returns <see cref="DataColumn"/> that corresponds to this DataColumnExtender.
        /// </summary>
        [Browsable(false)]
        public DataColumn DataColumn
        {
            get
            {
                // Resolved by name from the owner's table on every read. Returns null when the
                // column is detached, when the table is missing, or when no column has that name.
                if (SchemaTable != null && SchemaTable.DataTable != null)
                {
                    return SchemaTable.DataTable.Columns[DataColumnName];
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        ///		<para>Gets or sets the constraint applied to a <see cref="DataColumn">DataColumn</see> object.</para>
        /// </summary>
        /// <value>
        ///		<para>The constraint applied to a <see cref="DataColumn">DataColumn</see> object.</para>
        /// </value>
        /// <remarks>
        /// The expression will be the value of the Expression property for the appropriate <see cref="DataColumn">DataColumn</see> object.
        /// Empty expression is treated as missing constraint expression.
        /// <para> 
        /// The methods of <see cref="ConstraintExpression">ConstraintExpression</see> object 
		/// like <strong>
		///				<see cref="ConstraintExpression.SetFilterExpression">SetFilterExpression</see>
		///			</strong> or 
		///		<strong>
		///				<see cref="ConstraintExpression.ClearFilterExpression">ClearFilterExpression</see>
        ///	</strong> simplify the work and usage of data binding extender.
        /// </para>
        /// </remarks>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
        public ConstraintExpression ConstraintExpression
        {
            get
            {
                // Returns the same instance each time; with Content serialization the designer
                // persists its contents, not the object.
                return _filterExpression;
            }
        }
        /// <summary>
        ///		<para>Gets or sets the calculation expression associated with a <see cref="DataColumn">DataColumn</see> object.</para>
        /// </summary>
        /// <value>
        ///		<para>The calculation expression associated with a DataColumn object.</para>
        /// </value>
        /// <remarks>
        /// The expression will be the value of the <strong>
        ///				<see cref="DataColumn.Expression">Expression</see>
        ///			</strong> property for the appropriate <see cref="DataColumn">DataColumn</see> object.
        /// Empty expression is treated as missing constraint expression.
        /// <para> 
        /// The methods of <see cref="C1ExpressionDef">C1ExpressionDef</see> object 
		/// like <strong>
		///				<see cref="C1ExpressionDef.SetClause(System.String)">SetClause</see>
		///			</strong> or 
		///		<strong>
		///				<see cref="C1ExpressionDef.ClearClause">ClearClause</see>
        ///	</strong> simplify the work and usage of data binding extender.
        /// </para>
        /// </remarks>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
		public C1ExpressionDef CalculationExpression
		{
			get
			{
				return _calculationExpression;
			}
		}

		/// <summary>
		///		<para>Gets the look-up settings for the column, which are used to determine how the values are displayed in the <see cref="C1.Win.C1TrueDBGrid.C1TrueDBGrid">C1TrueDBGrid</see> control.</para>
		/// </summary>
		/// <value>
		///		<para>A <see cref="DataSchemaColumnStyle">DataSchemaColumnStyle</see> object that contains the look-up settings for the column.</para>
		/// </value>
        /// <remarks>
        /// The <see cref="DataSchemaColumnStyle">DataSchemaColumnStyle</see> property of a <see cref="DataColumnExtender">DataColumnExtender</see> object is the property
        /// that determines the details of look up operations. 
        /// </remarks>
        /// <seealso cref="C1.C1DataExtender.ExtraColumnStyle">ExtraColumnStyle Class</seealso>
        /// <seealso cref="SchemaExtender.DataColumnExtender.ColumnStyleRule">DataColumnExtender.ColumnStyleRule Property</seealso>
        /// <seealso cref="Win.C1TrueDBGrid.C1.C1DataExtender.SellaRexExtender">SellaRexExtender Class</seealso>
        /// <example>
        ///     <para><strong>Code sample:</strong> The following code snippet shows how to set up look-up parameters and how to set up automatic generation 
        ///     of <see cref="C1.C1DataExtender.DataSchemaColumnStyle">DataSchemaColumnStyle</see> settings for descendant fields connected to a foreign key.
        ///     <code lang="vbnet">
        /// 
        ///        #Region "Constructors"
        /// 
        ///        Public Sub New()
        ///        MyBase.New()
        /// 
        ///        This.DataSetConstructor()
        /// 
        ///        C1DataExtender1.Tables(0).Columns("EmployeeID").ColumnStyle.LookupGeneratorActive = False
        ///        C1DataExtender1.Tables("Orders").Columns("EmployeeID").ColumnStyle.DefaultName = ColumnStyle.SpecialStyleDefault.LookupString
        ///        C1DataExtender1.Tables("Orders").Columns("EmployeeID").ColumnStyle.LookupBindMemberName = "LastName"
        ///        C1DataExtender1.Tables("Orders").Columns("EmployeeID").ColumnStyle.LookupColumnNames.Clear()
        ///        C1DataExtender1.Tables("Orders").Columns("EmployeeID").ColumnStyle.LookupColumnNames.Add(New C1.C1DataExtender.DataSchemaLookupColumn("LastName"))
        ///        C1DataExtender1.Tables("Orders").Columns("EmployeeID").ColumnStyle.LookupColumnNames.Add(New C1.C1DataExtender.DataSchemaLookupColumn("FirstName"))
        ///        C1DataExtender1.Tables("Orders").Columns("EmployeeID").ColumnStyle.LookupColumnNames.Add(New C1.C1DataExtender.DataSchemaLookupColumn("City"))
        /// 
        ///        C1DataExtender1.Tables("Orders").Columns("CustomerID").ColumnStyle.DefaultName = ColumnStyle.SpecialStyleDefault.LookupString
        ///        C1DataExtender1.Tables("Orders").Columns("CustomerID").ColumnStyle.LookupBindMemberName = "CompanyName"
        ///        C1DataExtender1.Tables("Orders").Columns("CustomerID").ColumnStyle.LookupColumnNames.Clear()
        ///        C1DataExtender1.Tables("Orders").Columns("CustomerID").ColumnStyle.LookupColumnNames.Add(New C1.C1DataExtender.DataSchemaLookupColumn("CompanyName"))
        ///        C1DataExtender1.Tables("Orders").Columns("CustomerID").ColumnStyle.LookupColumnNames.Add(New C1.C1DataExtender.DataSchemaLookupColumn("ContactName"))
        ///        C1DataExtender1.Tables("Orders").Columns("CustomerID").ColumnStyle.LookupColumnNames.Add(New C1.C1DataExtender.DataSchemaLookupColumn("Country"))
        /// 
        ///        #End Region
        ///
        ///     </code>
        ///     </para>
        /// </example>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
		public DataSchemaColumnStyle ColumnStyle
		{
			get
			{
				return _columnStyle;
            }
		}

		/// <summary>
		///		<para>Gets or sets a value indicating whether the data should be displayed in the <see cref="C1.Win.C1TrueDBGrid.C1TrueDBGrid">C1TrueDBGrid</see> control at run time.</para>
		/// </summary>
		/// <value>
		///		<para>True if data should be displayed in the <see cref="C1.Win.C1TrueDBGrid.C1TrueDBGrid">C1TrueDBGrid</see> control at run time; otherwise, False.</para>
		/// </value>
        /// <remarks>
        /// The property allows the appropriate control and the function to display information in the row, represented by the current record in the data grid due to unusual column position set by a data column.
        /// </remarks>
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool RowDisplayValue
        {
			get
			{
                // Not stored here. The value is whether the owner's row-display list holds this
                // column name, which is why it is hidden from serialization. A detached column
                // reads false.
                return SchemaTable != null && SchemaTable.RowDisplay.RowDisplayColumns.Contains(this.DataColumnName);
            }
			set
			{
                RowDisplayColumnCollection coll = SchemaTable != null? SchemaTable.RowDisplay.RowDisplayColumns: null;
                // Without an owner table the assignment is ignored.
                if (coll != null)
                {
                    if (value)
                    {
                        // Checked first so that a column name is listed at most once.
                        if (!coll.Contains(this.DataColumnName))
                        {

                            RowDisplayColumnRef cRef = new RowDisplayColumnRef();
                            cRef.ColumnName = this.DataColumnName;
                            coll.Add(cRef);
                        }
                    }
                    else
                    {
                        // Clearing the flag removes the entry by column name.
                        coll.Remove(this.DataColumnName);
                    }
                }
            }
        }
        public override string ToString()
        {
            // Used as display text; an unnamed column gives an empty string.
            return this.DataColumnName;
        }
        #endregion

        #endregion

        #region Internals
        internal void SetSchemaTable(DataTableExtender newOwner)
        {
            // Only the reference is set; nothing is resolved until DataColumn is read.
            _tableProperties = newOwner;
        }

        internal bool IsPrimaryKey
        {
            get
            {
                // Both key checks use the resolved DataColumn, which is null for a detached
                // column.
                return DataUtils.IsPrimaryKeyColumn(DataColumn);
                
            }
        }

        internal bool IsForeighnKey
        {
            get
            {
                return DataUtils.IsChildColumn(DataColumn);
            }
        }
        #endregion

        #region Implementation

        #region ColumnStyleOwner Members
        /// <summary>
        /// IViewColumn inherits ColumnStyleOwner, so its members are implemented explicitly here.
        /// </summary>
        ColumnStyleBase ColumnStyleOwner.GetBaseColumnStyle(ColumnStyleBase forStyle)
        {
            // forStyle is only checked for null; the result depends on this column alone.
            if (forStyle == null)
            {
                return null;
            }
            ColumnStyleBase style = null;
            // A detached column, or a table with no owning DataSetExtender, has no style.
            if (this.SchemaTable != null && this.SchemaTable.DataSchema != null)
            {
                DefaultColumnStyles host = this.SchemaTable.DataSchema.ColumnStyleHost;
                // An explicit base style name takes precedence; otherwise the host chooses a style
                // for this column.
                if (this.ColumnStyle.IsBaseStyleNameDefined)
                {
                    style = host.FindStyleByName(this.ColumnStyle.BaseStyleName);
                }
                else
                {
                    style = host.FindStyleForColumn(this);
                }
            }
            return style;
        }
        string[] ColumnStyleOwner.GetStyleNames()
        {
            if (this.SchemaTable != null && this.SchemaTable.DataSchema != null)
            {
                DefaultColumnStyles host = this.SchemaTable.DataSchema.ColumnStyleHost;
                // The names follow the order of the global style collection. A detached column
                // gets an empty array.
                string[] names = new string[host.GetGlobalStyles().Count];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = host.GetGlobalStyles()[i].Name;
                }
                return names;
            }
            return new string[0];
        }
        #endregion

        #region IViewColumn Members
        ColumnStyleBase IViewColumn.ColumnStyle
        {
            get
            {
                return this.ColumnStyle;
            }
        }

        Type IViewColumn.DataType
        {
            get
            {
                // Null when the column cannot be resolved.
                DataColumn column = DataColumn;
                if (column != null)
                {
                    return column.DataType;
                }
                return null;
            }
        }

        bool IViewColumn.IsPrimaryKey
        {
            get
            {
                return IsPrimaryKey;
            }
        }

        bool IViewColumn.IsForeignKey
        {
            get
            {
                return IsForeighnKey;
            }
        }
        #endregion
        #endregion

        #region Fields
        private DataTableExtender _tableProperties;
        private string _columnName = "";
        private readonly DataSchemaColumnStyle _columnStyle;
        private readonly ConstraintExpression _filterExpression;
        private readonly C1ExpressionDef _calculationExpression;
        #endregion
    }
}
