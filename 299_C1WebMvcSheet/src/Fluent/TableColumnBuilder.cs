using System;

#if ASPNETCORE
using Microsoft.AspNetCore.Mvc.ViewFeatures;
#else
using System.Web.Mvc;
#endif

using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Sheet.Fluent
{
    /// <summary>
    /// Represents the column definition of the table.
    /// </summary>
    public class TableColumnBuilder : BaseBuilder<TableColumn, TableColumnBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableColumnBuilder"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="TableColumn"/> object.</param>
        public TableColumnBuilder(TableColumn obj) : base(obj)
        {
        }

        /// <summary>
        /// Sets the name of the column.
        /// </summary>
		/// <param name="value">The passed in value</param>
        public TableColumnBuilder Name(string value)
        {
            Object.Name = value;
            return this;
        }

        /// <summary>
        /// Sets the label to show in the row of the column.
        /// </summary>
		/// <param name="value">The passed in value</param>
        public TableColumnBuilder TotalRowLabel(string value)
        {
            Object.TotalRowLabel = value;
            return this;
        }

        /// <summary>
        /// Sets the function to calculate the total value of the column.
        /// </summary>
		/// <param name="value">The passed in value</param>
        public TableColumnBuilder TotalRowFunction(string value)
        {
            Object.TotalRowFunction = value;
            return this;
        }
    }
}
