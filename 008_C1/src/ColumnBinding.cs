/*
 * Binds one named view column either to an underlying DataColumn or to a calculated expression
 * evaluated per row. A negative source ordinal selects expression mode: a RowExpressionEvaluator
 * is loaded with the view model column's generated code, and the result type comes from its
 * operand tree. Otherwise the ordinal and the view model column's DataColumn are kept. Whether the
 * evaluator exists (IsExpressionColumn) decides how ResultType, EvaluateValue, GetColumnKind and
 * GetDependentColumns answer. The schema column extender is looked up lazily through the view
 * controller's session and cached until ResetExtender clears it.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;

using C1.C1DataExtender;

/// <summary>
/// Definition of SourceCol and CalcCol
/// Responsible for grouping a DataColumn with a VDLExpression
/// or simple DataColumn mappping (without VDLExpression)
/// </summary>
internal class ColumnBinding
{
    #region ** fields

    readonly ViewColumnCollection _columnCollection;
    readonly DataColumn _linkedDataColumn;

    readonly string _targetColumnName;
    readonly int _sourceColumnOrdinal;

    readonly RowExpressionEvaluator _transformExpression;
    readonly Type _targetColumnType;

    C1.C1DataExtender.SchemaExtender.DataColumnExtender _columnExtender;

    readonly ViewModelColumn _structureLinkedToViewModel;

    #endregion

    #region ** initializer

    public ColumnBinding(ViewColumnCollection columnCollection, string targetColumnName, ViewModelColumn structureLinkedViewModel, int sourceColumnOrdinal)
    {
        // Any null argument, or a null or empty target name, throws ArgumentNullException without
        // a parameter name.
        if (columnCollection == null || structureLinkedViewModel == null || StringHelper.IsNullOrEmpty(targetColumnName))
        {
            throw new ArgumentNullException();
        }

        this._columnCollection = columnCollection;
        this._targetColumnName = targetColumnName;
        this._structureLinkedToViewModel = structureLinkedViewModel;

        // A negative ordinal marks an expression column, so every such column reports Index -1 and
        // keeps a null DataColumn.
        if (sourceColumnOrdinal < 0)
        {
            this._sourceColumnOrdinal = -1;
            this._transformExpression = new RowExpressionEvaluator();
            // The evaluator runs the transformer's GeneratedCode2 text. If that text is null or
            // empty, EvaluateValue yields DBNull instead of evaluating.
            this._transformExpression.Text = structureLinkedViewModel.ExpressionTransformer.GeneratedCode2;
            // The transformer's operand tree must already be built here, because its root operand
            // type becomes ResultType.
            this._targetColumnType = structureLinkedViewModel.ExpressionTransformer.OperandTree2.OperandType;
        } else 
        {
            if (sourceColumnOrdinal < 0)
            {
                throw new ArgumentException();
            }

            this._sourceColumnOrdinal = sourceColumnOrdinal;
            // The data column is taken from the view model column, not looked up by the ordinal.
            this._linkedDataColumn = structureLinkedViewModel.DataColumn;
        }
    }

    #endregion

    #region ** properties
    /// <summary>
    /// Each access asks the owning collection for its view controller again, so nothing is cached
    /// here.
    /// </summary>
    public ViewController ResolveSchema
    {
        get
        {
            return this.ColumnCollection.GetViewModel();
        }
    }

    public DataColumn DataColumn
    {
        get
        {
            return this._linkedDataColumn;
        }
    }

    public string Name
    {
        get
        {
            return this._targetColumnName;
        }
    }

    public int Index
    {
        get
        {
            return this._sourceColumnOrdinal;
        }
    }

    /// <summary>
    /// For a plain column this is the live DataColumn type; for an expression column it is the type
    /// captured at construction.
    /// </summary>
    public Type ResultType
    {
        get
        {
            if (!this.IsExpressionColumn)
            {
                return this.DataColumn.DataType;
            }

            return _targetColumnType;
        }
    }

    public ViewModelColumn ViewColumn2
    {
        get { return this._structureLinkedToViewModel; }
    }

    public bool IsExpressionColumn
    {
        get
        {
            return this._transformExpression != null;
        }
    }

    /// <summary>
    /// Stays null for expression columns, which have no DataColumn. The first successful lookup is
    /// cached until ResetExtender.
    /// </summary>
    public C1.C1DataExtender.SchemaExtender.DataColumnExtender ColumnExtender
    {
        get
        {
            if (this._columnExtender == null && this.DataColumn != null)
            {
                this._columnExtender = this.ResolveSchema.GetSession().GetDefaultSchemaExtender().GetColumnExtender(this.DataColumn);
            }
            return this._columnExtender;
        }
    }

    private ViewColumnCollection ColumnCollection
    {
        get
        {
            return this._columnCollection;
        }
    }
    #endregion

    #region ** methods
    /// <summary>
    /// Plain columns always return DBNull here. Expression columns are evaluated against the row
    /// with the controller's culture, and case-insensitively when the controller is not case
    /// sensitive.
    /// </summary>
    public object EvaluateValue(ViewRowSet sourceRow)
    {
        if (!this.IsExpressionColumn || StringHelper.IsNullOrEmpty(_transformExpression.Text))
        {
            return DBNull.Value;
        }

        ViewController viewController = this.ResolveSchema;
        object value = this._transformExpression.EvaluateObject(sourceRow, viewController.ResolveCulture(), !viewController.IsCaseSensitive);
        // A null result becomes DBNull, the marker DataRow uses for missing values.
        if (value == null)
        {
            return DBNull.Value;
        }

        return value;
    }

    /// <summary>
    /// A defined calculation expression on the extender wins over everything else. A plain column
    /// with one gives Override, an expression column gives Extended, and a plain column without one
    /// gives Regular.
    /// </summary>
    internal CalculationDependency GetColumnKind
    {
        get
        {
            C1.C1DataExtender.SchemaExtender.DataColumnExtender columnExtender = this.ColumnExtender;
            if (columnExtender != null && columnExtender.CalculationExpression.IsDefined)
            {
                return CalculationDependency.Override;
            }

            if (this.IsExpressionColumn)
            {
                return CalculationDependency.Extended;
            } 
                
            return CalculationDependency.Regular;
        }
    }

    /// <summary>
    /// get all SourceColumns used in the calculation of this CalcColumn. 
    /// </summary>
    /// <returns></returns>
    internal IList<DataColumn> GetDependentColumns()
    {
        // A plain column depends only on itself, so the list has exactly one entry.
        if (!this.IsExpressionColumn)
        {
            return new DataColumn[] { this.DataColumn };
        }

        // Walks the operand tree of the view model column's transformer and collects the data
        // columns it references.
        EomColumnResolver myCloner = new EomColumnResolver();

        return myCloner.ResolveDataColumns(this.ViewColumn2.ExpressionTransformer.OperandTree2);
    }

    /// <summary>
    /// The next ColumnExtender access resolves the extender again from the session's default schema
    /// extender.
    /// </summary>
    internal void ResetExtender()
    {
        this._columnExtender = null;
    }
    #endregion
}
