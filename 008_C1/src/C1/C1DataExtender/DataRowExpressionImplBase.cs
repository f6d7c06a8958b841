using System;
using System.Data;
using System.ComponentModel;

namespace C1.C1DataExtender
{
    /// <summary>
    /// Represents the base implementation controller for <see cref="DataRow"/> expressions.
    /// </summary>
    /// <remarks>
    /// It shouldn't be used directly.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class DataRowExpressionImplBase : ExpressionImplBase
    {
        /// <summary>
        /// Assigned by the evaluator before each row is evaluated. Nothing here checks for null.
        /// </summary>
        private DataRow _row;

        /// <summary>
        /// Gets or sets <see cref="DataRow"/> for which the expression is evaluated.
        /// </summary>
        /// <remarks>Should be set by expression evaluator before evaluation.</remarks>
        /// <value>
        /// The <see cref="DataRow"/> for which the expression is evaluated.
        /// </value>
        public DataRow CurrentRow
        {
            get { return _row; }
            set { _row = value; }
        }
    }

    /// <summary>
    /// Represents the base implementation controller for <see cref="DataColumn"/> expressions.
    /// </summary>
    /// <remarks>
    /// It shouldn't be used directly.
    /// </remarks>
    public abstract class DataColumnExpressionImplBase : DataRowExpressionImplBase
    {
        private DataColumn _column;

        /// <summary>
        /// Gets or sets <see cref="DataColumn"/> for which the expression is evaluated.
        /// </summary>
        /// <remarks>Should be set by expression evaluator before evaluation.</remarks>
        /// <value>
        /// The <see cref="DataColumn"/> for which the expression is evaluated.
        /// </value>
        public DataColumn column
        {
            get { return _column; }
            set { _column = value; }
        }

        /// <summary>
        /// Gets or sets new computed value for <see cref="DataColumn"/> for which the expression is evaluated.
        /// </summary>
        /// <value>
        /// The new computed value for <see cref="DataColumn"/> for which the expression is evaluated.
        /// </value>
        public object newValue
        {
            get { return _newValue; }
            set { _newValue = value; }
        }

        /// <summary>
        /// Gets the base value for <see cref="DataColumn"/> for which the expression is evaluated.
        /// </summary>
        /// <value>
        /// The base value for <see cref="DataColumn"/> for which the expression is evaluated.
        /// </value>
        public object baseValue
        {
            // Reads the row's existing value for the column, independent of newValue.
            get { return this.CurrentRow[this.column]; }
        }

        /// <summary>
        /// Starts as DBNull.Value rather than null, so reading it before any assignment yields a
        /// database null, which IsNull treats as null.
        /// </summary>
        private object _newValue = DBNull.Value;
    }
}
