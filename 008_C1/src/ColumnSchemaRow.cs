#pragma warning disable 1591

using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

/// <summary>Provides easy access to a DataRow column schema definition.</summary>
/// <remarks>
/// <para>This type syntactically simplifies code that deals with complex schema metadata.</para>
/// </remarks>
internal class ColumnSchemaRow
{
    #region * fields

    private readonly DataRow _record;

    #endregion

    /// <summary>
    /// Rejecting a null row here lets every getter dereference _record without checking it.
    /// </summary>
    internal ColumnSchemaRow(DataRow row)
    {
        if (row == null)
        {
            throw new ArgumentNullException();
        }
        this._record = row;
    }

    #region * public simple properties (schema columns)

    /// <summary>Gets the underlying DataRow.</summary>
    public DataRow Row
    {
        get { return this._record;; }
    }

    /// <summary>Gets the schema column AllowDBNull value.</summary>
    public bool? AllowDbNull
    {
        get { return this.GetBool(SchemaTableColumn.AllowDBNull); }
    }

    /// <summary>Gets the schema column BaseColumnName.</summary>
    /// <remarks>
    /// <para>This is the name of a column in a database.</para>
    /// </remarks>
    public string BaseColumnName
    {
        get { return this.GetString(SchemaTableColumn.BaseColumnName); }
    }

    /// <summary>Gets the schema column BaseSchemaName.</summary>
    public string BaseSchemaName
    {
        get { return this.GetString(SchemaTableColumn.BaseSchemaName); }
    }

    /// <summary>Gets the schema column BaseTableName.</summary>
    public string BaseTableName
    {
        get { return this.GetString(SchemaTableColumn.BaseTableName); }
    }

    /// <summary>Gets the schema column ColumnName.</summary>
    /// <remarks>
    /// <para>Depending on query syntax, this may be an alias to the database column name.</para>
    /// </remarks>
    public string ColumnName
    {
        get { return this.GetString(SchemaTableColumn.ColumnName); }
    }

    /// <summary>Gets the schema column ColumnOrdinal value.</summary>
    public int? ColumnOrdinal
    {
        get { return this.GetInt32(SchemaTableColumn.ColumnOrdinal); }
    }

    /// <summary>Gets the schema column ColumnSize value.</summary>
    /// <remarks>
    /// <para>For string type columns this represents it's length.</para>
    /// </remarks>
    public int? ColumnSize
    {
        get { return this.GetInt32(SchemaTableColumn.ColumnSize); }
    }

    /// <summary>Gets the schema column DataType name.</summary>
    public string DataType
    {
        get { return this.GetString(SchemaTableColumn.DataType); }
    }

    /// <summary>Gets the schema column IsAliased value.</summary>
    public bool? IsAliased
    {
        get { return this.GetBool(SchemaTableColumn.IsAliased); }
    }

    /// <summary>Gets the schema column IsExpression value.</summary>
    public bool? IsExpression
    {
        get { return this.GetBool(SchemaTableColumn.IsExpression); }
    }

    /// <summary>Gets the schema column IsKey value.</summary>
    public bool? IsKey
    {
        get { return this.GetBool(SchemaTableColumn.IsKey); }
    }

    /// <summary>Gets the schema column IsLong value.</summary>
    public bool? IsLong
    {
        get { return this.GetBool(SchemaTableColumn.IsLong); }
    }

    /// <summary>Gets the schema column IsUnique value.</summary>
    public bool? IsUnique
    {
        get { return this.GetBool(SchemaTableColumn.IsUnique); }
    }

    /// <summary>Gets the schema column NumericPrecision value.</summary>
    public int? NumericPrecision
    {
        get { return this.GetInt32(SchemaTableColumn.NumericPrecision); }
    }

    /// <summary>Gets the schema column NumericScale value.</summary>
    public int? NumericScale
    {
        get { return this.GetInt32(SchemaTableColumn.NumericScale); }
    }

    /// <summary>Gets the schema column ProviderType value.</summary>
    public int? ProviderType
    {
        get { return this.GetInt32(SchemaTableColumn.ProviderType); }
    }

    /// <summary>Gets the schema column IsReadOnly value.</summary>
    public bool? IsReadOnly
    {
        get { return this.GetBool(SchemaTableOptionalColumn.IsReadOnly); }
    }

    /// <summary>Gets the schema column IsHidden value.</summary>
    public bool? IsHidden
    {
        get { return this.GetBool(SchemaTableOptionalColumn.IsHidden); }
    }

    /// <summary>Gets the schema column IsAutoIncrement value.</summary>
    public bool? IsAutoIncrement
    {
        get { return this.GetBool(SchemaTableOptionalColumn.IsAutoIncrement); }
    }

    /// <summary>Gets the schema column IsRowVersion value.</summary>
    public bool? IsRowVersion
    {
        get { return this.GetBool(SchemaTableOptionalColumn.IsRowVersion); }
    }

    #endregion

    #region * public custom properties

    /// <summary>
    /// Returns true if this column is an expression, has no base column name,
    /// or has neither a base table name nor a base schema name.
    /// </summary>
    public bool IsPhysicalColumn()
    {
        bool? isExpression = this.IsExpression;
        return (isExpression != null && this.IsExpression.Value) ||
               (string.IsNullOrEmpty(this.BaseColumnName) || (string.IsNullOrEmpty(this.BaseTableName) && string.IsNullOrEmpty(this.BaseSchemaName)));
    }

    /// <summary>
    /// Gets the schema column DataTypeName value, completed with size, precision or scale.
    /// </summary>
    /// <returns>
    /// Provider specific native platform data type, or null if not reported.
    /// </returns>
    public string GetSqlTypeName()
    {
        // This key is a literal, not a SchemaTableColumn constant. When the schema table has no
        // such column, or the value is not a string, the method returns null.
        string dataRecordDataTypeName = this.GetString("DataTypeName");
        if (string.IsNullOrEmpty(dataRecordDataTypeName)) return null;

        // Trimming and lowercasing with the invariant culture make the case labels match
        // regardless of how the provider capitalizes the name. The returned text is therefore
        // always lowercase, and any type not listed below comes back as the bare name.
        dataRecordDataTypeName = dataRecordDataTypeName.Trim().ToLower(CultureInfo.InvariantCulture);
        switch (dataRecordDataTypeName)
        {
            case "binary":
            case "nchar":
            case "char":
                // concat size
                int? charLengthInt32 = this.ColumnSize;
                // With no reported size the bare name is returned, for example "char" rather than
                // "char(0)".
                if (charLengthInt32 == null)
                {
                    break;
                }
                // For example, a ColumnSize of 10 gives "nchar(10)".
                dataRecordDataTypeName = dataRecordDataTypeName + "(" + charLengthInt32.Value.ToString(CultureInfo.InvariantCulture) + ")";
                break;
            case "varbinary":
            case "nvarchar":
            case "varchar":
                // concat size, or max when above the type's limit
                int maxLength = 8000;
                if (dataRecordDataTypeName == "nvarchar")
                {
                    maxLength = 4000;
                }
                int? varLengthInt32 = this.ColumnSize;
                if (varLengthInt32 == null)
                {
                    break;
                }
                // The limit itself is kept as a number. For example, varchar with size 8000 gives
                // "varchar(8000)", nvarchar with size 4001 gives "nvarchar(max)", and nvarchar
                // with size 50 gives "nvarchar(50)".
                if (varLengthInt32.Value <= maxLength)
                {
                    dataRecordDataTypeName = dataRecordDataTypeName + "(" + varLengthInt32.Value.ToString(CultureInfo.InvariantCulture) + ")";
                }
                else
                {
                    dataRecordDataTypeName = dataRecordDataTypeName + "(max)";
                }
                break;
            case "numeric":
            case "decimal":
                // numeric and decimal, concat precision
                int? precisionInt32 = this.NumericPrecision;
                // Without a precision the scale is ignored, so the result is plain "decimal" even
                // when a scale is reported.
                if (precisionInt32 == null)
                {
                    break;
                }
                dataRecordDataTypeName = dataRecordDataTypeName + "(" + precisionInt32.Value.ToString(CultureInfo.InvariantCulture);
                // concat scale if any
                int? scaleInt32 = this.NumericScale;
                // For example, precision 10 with scale 2 gives "decimal(10,2)", while precision 10
                // with no scale gives "decimal(10)".
                if (scaleInt32 != null)
                {
                    dataRecordDataTypeName = dataRecordDataTypeName + "," + scaleInt32.Value.ToString(CultureInfo.InvariantCulture);
                }
                dataRecordDataTypeName = dataRecordDataTypeName + ")";
                break;
            case "time":
            case "datetime2":
            case "datetimeoffset":
                // concat scale
                int? dateScaleInt32 = this.NumericScale;
                if (dateScaleInt32 == null)
                {
                    break;
                }
                // For example, a NumericScale of 7 gives "datetime2(7)".
                dataRecordDataTypeName = dataRecordDataTypeName + "(" + dateScaleInt32.Value.ToString(CultureInfo.InvariantCulture) + ")";
                break;
        }
        return dataRecordDataTypeName;
    }

    /// <summary>
    /// Gets the schema column value of type bool?.
    /// </summary>
    /// <param name="key">
    /// Name of the schema column to query.
    /// </param>
    /// <returns>
    /// Bool? value if column exists and valid value is found, else null.
    /// </returns>
    private bool? GetBool(string key)
    {
        bool? constfalse = null;
        // The DataRow string indexer throws for an unknown column name, while Columns[key] returns
        // null. A schema column the provider did not report therefore reads as null instead of
        // failing.
        if (this._record.Table.Columns[key] != null)
        {
            constfalse = this.Convert<bool>(this._record[key]);
        }
        return constfalse;
    }

    /// <summary>
    /// Gets the schema column value of type string.
    /// </summary>
    /// <param name="key">
    /// Name of the schema column to query.
    /// </param>
    /// <returns>
    /// String value if column exists and valid value is found, else null.
    /// </returns>
    private string GetString(string key)
    {
        string str = null;
        if (this._record.Table.Columns[key] != null)
        {
            // The "as" cast turns DBNull and any non-string value into null.
            str = this._record[key] as string;
        }
        return str;
    }

    /// <summary>
    /// Gets the schema column value of type int?.
    /// </summary>
    /// <param name="key">
    /// Name of the schema column to query.
    /// </param>
    /// <returns>
    /// Int32? value if column exists and valid value is found, else null.
    /// </returns>
    private int? GetInt32(string key)
    {
        int? constfalse = null;
        if (this._record.Table.Columns[key] != null)
        {
            // Whether a non-int value becomes a number depends on Convert and
            // StringHelper.TryConvert.
            constfalse = this.Convert<int>(this._record[key]);
        }
        return constfalse;
    }

    #endregion

    #region * private methods

    /// <summary>
    /// Converts schema metadata value to nullable value type.
    /// </summary>
    /// <param name="value">
    /// Value to convert.
    /// </param>
    /// <returns>
    /// If valid object is passed, value of nullable value type, or null.
    /// </returns>
    private T? Convert<T>(object value)
        where T : struct
    {
        T? result = null;
        if (value != null)
        {
            // A value already boxed as T is unboxed directly, without going through StringHelper.
            if (value is T)
            {
                result = (T)value;
            }
            else if (StringHelper.TryConvert(ref value, typeof(T), CultureInfo.InvariantCulture) == null)
            {
                result = (T)value;
            }
        }
        return result;
    }

    #endregion
}
