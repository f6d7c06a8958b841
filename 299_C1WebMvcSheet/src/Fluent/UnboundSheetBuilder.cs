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
    /// Represents the worksheet containing unbound cells.
    /// </summary>
    public class UnboundSheetBuilder : SheetBuilder<UnboundSheet, UnboundSheetBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnboundSheetBuilder"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="UnboundSheet"/> object.</param>
        public UnboundSheetBuilder(UnboundSheet obj) : base(obj)
        {
        }

        /// <summary>
        /// Sets the number of columns in this worksheet.
        /// </summary>
		/// <param name="value">The passed in value</param>
        public UnboundSheetBuilder ColumnCount(int value)
        {
            Object.ColumnCount = value;
            return this;
        }

        /// <summary>
        /// Sets the number of rows in this worksheet.
        /// </summary>
		/// <param name="value">The passed in value</param>
        public UnboundSheetBuilder RowCount(int value)
        {
            Object.RowCount = value;
            return this;
        }
    }
}
