namespace C1.DataEngine
{
    using System;

    /// <summary>
    /// Defines the supported condition operators.
    /// </summary>
#if REPEATED_MEMBER
    internal enum ConditionOperator
    {
        /// <summary>
        /// Unknown operator.
        /// </summary>
        None,

        /// <summary>
        /// Equals operator.
        /// </summary>
        Equals,

        /// <summary>
        /// Not equals operator.
        /// </summary>
        NotEquals,

        /// <summary>
        /// Greater than operator.
        /// </summary>
        GreaterThan,

        /// <summary>
        /// Less than operator.
        /// </summary>
        LessThan,

        /// <summary>
        /// Greater than or equal to operator.
        /// </summary>
        GreaterThanOrEqualTo,

        /// <summary>
        /// Less than or equal to operator.
        /// </summary>
        LessThanOrEqualTo,

        /// <summary>
        /// Contains operator relevant only to string operations.
        /// </summary>
        Contains,

        /// <summary>
        /// Does not contain operator relevant only to string operations.
        /// </summary>
        DoesNotContain,

        /// <summary>
        /// Begins with operator relevant only to string operations.
        /// </summary>
        BeginsWith,

        /// <summary>
        /// Ends with operator relevant only to string operations.
        /// </summary>
        EndsWith
    }
#endif

    /// <summary>
    /// Defines the supported two-element condition codes.
    /// </summary>
#if REPEATED_MEMBER
    internal enum ConditionCode
    {
        /// <summary>
        /// Equals condition code.
        /// </summary>
        Eq,

        /// <summary>
        /// Greater than condition code.
        /// </summary>
        Gt,

        /// <summary>
        /// Less than condition code.
        /// </summary>
        Lt,

        /// <summary>
        /// Greater than or equal to condition code.
        /// </summary>
        Gte,

        /// <summary>
        /// Less than or equal to condition code.
        /// </summary>
        Lte
    };
#endif
}


namespace C1.DataEngine
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines a column-selection-style interface.
    /// </summary>
#if REPEATED_MEMBER
    internal interface IColumn
    {
        /// <summary>
        /// Gets a number indicating the size of data store file in bytes.
        /// </summary>
        long Size { get; }


        /// <summary>
        /// Gets a value indicating the number of value containers.
        /// </summary>
        long Count { get;}

        /// <summary>
        /// Gets the name of this column.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the total count of unindexed values.
        /// </summary>
        long UnindexedValues { get;}

        /// <summary>
        /// Called before a read/select operation.
        /// This creates memory references so the performance
        /// would not be the best for random access operations.
        /// If the underlying implementation is not respecting this
        /// directive the methods would throw an exception.
        /// </summary>
        void BeginRead(bool force=true);

        /// <summary>
        /// Read directive is removed - back to default operation.
        /// </summary>
        void EndRead(bool force=true);

        /// <summary>
        /// Called before a write/update/delete/ operation.
        /// </summary>
        void BeginWrite(bool force=true);

        /// <summary>
        /// Closes all internal streams and finishes up all operation.
        /// This method by-passes the Count-dependency.
        /// </summary>
        void EndWrite(bool force=true);

        /// <summary>
        /// Opens this column.
        /// </summary>
        void Open();

        /// <summary>
        /// Closes this column.
        /// When called with the dispose=true argument the column should be disposed.
        /// </summary>
        void Close(bool dispose = true);

    }
#endif

    /// <summary>
    /// Defines interface for a column name container.
    /// This mechanism is used to return information about columns of an en-cached table.
    /// </summary>
    internal interface IColumnNameContainer
    {
        /// <summary>
        /// Gets or sets the list of column names this object may contain.
        /// </summary>
        string[] ColumnNames { get; set; }

        /// <summary>
        /// Gets or sets the name of the result column from the operation.
        /// </summary>
        string ResultColumnName { get;set; }
    }

    /// <summary>
    /// Defines an interface for an index.
    /// </summary>
#if REPEATED_MEMBER
    internal interface IIndex
    {
        /// <summary>
        /// Gets a value indicating whether there are columns in this index that are open for write.
        /// </summary>
        bool ReadOnly { get; }

        #region ** methods
        /// <summary>
        /// Gets the name of this index.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the OiDs column.
        /// </summary>
        Column Oids { get; }

        /// <summary>
        /// Gets the number of items in this index.
        /// </summary>
        long Count { get; }

        /// <summary>
        /// Gets the number of columns in this index.
        /// </summary>
        int ColumnsCount { get; }

        /// <summary>
        /// Gets the groups column.
        /// </summary>
        Column Groups { get; }

        /// <summary>
        /// Closes this index.
        /// </summary>
        void Close();

        /// <summary>
        /// Opens this index.
        /// </summary>
        void Open();

        /// <summary>
        /// Creates group definitions.
        /// </summary>
        void CreateGrouping();

        /// <summary>
        /// Gets a projection column of some other column of this table.
        /// </summary>
        /// <param name="col">A column expected to be from the same table as this index.</param>
        /// <param name="name">A name of this col as it should be presented in the table.</param>
        /// <param name="nullValue">A member of a value set to be used as an equivalent of a 'null' object.</param>
        /// <returns>A Column that holds the same values as the col parameter is, but in a different sorting order dictated by this index.</returns>
        Column GetProjection(Column col, string name = null, object nullValue = null);

        /// <summary>
        /// Executes this table's scripts and flushes all open columns.
        /// </summary>
        void Exec();

        /// <summary>
        /// Executes this table's scripts and flushes all open columns limited by a record count.
        /// </summary>
        /// <param name="count">The row count to be used as a limit of the script execution.</param>
        void Exec(long count);


        #endregion

    }
#endif

    /// <summary>
    /// Defines an interface for an operation.
    /// i.e. sort, group, flatten, etc.
    /// </summary>
#if REPEATED_MEMBER
    internal interface IOperation
    {
        /// <summary>
        /// Gets a name of an operation.
        /// </summary>
        string GetName();

        /// <summary>
        /// Gets the name of the result column.
        /// </summary>
        string GetResultColumn();

        /// <summary>
        /// Gets an array of columns involved in this operation.
        /// </summary>
        string[] GetColumns();

        /// <summary>
        /// Gets the properties of a column - depending on the type of operation.
        /// </summary>
        string GetProperties();

        /// <summary>
        /// Gets a column list - as a string, used as a source of the projection.
        /// </summary>
        /// <returns>A string representing a source of columnn(s), 
        /// involved in this operation.</returns>
        string GetSource();

        /// <summary>
        /// Gets the type of result to be produced by this operation.
        /// </summary>
        /// <returns>A System.Type of result to be produced by this operation.</returns>
        Type GetResultDisplayType();

        /// <summary>
        /// Defines the execute method.
        /// </summary>
        /// <returns>A Column containing the oids rearranged in the way this individual operation requires.</returns>
        Column Exec(Range range = null, Column filterOids = null);

        /// <summary>
        /// Gets the name of a temp (output) table that is the result of execution of this operation.
        /// </summary>
        string GetResultTable();
    }
#endif
}


namespace C1.DataEngine
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Common types that expected in value sets.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    internal partial struct any
    {

        /// <summary>
        /// 64-bit signed int.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public Int64 longValue;

        /// <summary>
        /// 32-bit signed int.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public Int32 intValue;

        /// <summary>
        /// 16-bit signed int.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public Int16 shortValue;

        /// <summary>
        /// Unsigned byte.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public byte byteValue;

        /// <summary>
        /// Signed byte.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public sbyte sbyteValue;

        /// <summary>
        /// Unicode char.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public char charValue;

        /// <summary>
        /// Double precision fp.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public Double doubleValue;

        /// <summary>
        /// Single precision fp.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public float floatValue;

        /// <summary>
        /// 128-bit floating point type.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public decimal decimalValue;
    }

    /// <summary>
    /// Common enumeration for member functions.
    /// Relevant values are 0-8.
    /// </summary>
#if REPEATED_MEMBER
    internal enum DateTimeParts
    {
        /// <summary>
        /// Gets or sets a constant value that indicates a Year datepart.
        /// </summary>
        Year,

        /// <summary>
        /// Gets or sets a constant value that indicates a Month datepart.
        /// </summary>
        Month,

        /// <summary>
        /// Gets or sets a constant value that indicates a Day datepart.
        /// </summary>
        Day,

        /// <summary>
        /// Gets or sets a constant value that indicates a DayOfYear datepart.
        /// </summary>
        DayOfYear,

        /// <summary>
        /// Gets or sets a constant value that indicates a DayOfWeek datepart.
        /// </summary>
        DayOfWeek,

        /// <summary>
        /// Gets or sets a constant value that indicates a Hour datepart.
        /// </summary>
        Hour,

        /// <summary>
        /// Gets or sets a constant value that indicates a Minute datepart.
        /// </summary>
        Minute,

        /// <summary>
        /// Gets or sets a constant value that indicates a Second datepart.
        /// </summary>
        Second,

        /// <summary>
        /// Gets or sets a constant value that indicates a Millisecond datepart.
        /// </summary>
        Millisecond
    }
#endif
}
