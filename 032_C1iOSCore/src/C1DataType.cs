using System;
namespace C1.iOS.Core
{
    /// <summary>
    /// Defines an enumeration with the possible data types for json data source.
    /// </summary>
    internal enum C1DataType
    {
        /// <summary>
        /// null value.
        /// </summary>
		Null,
        /// <summary>
        /// Object value.
        /// </summary>
		Object,
        /// <summary>
        /// String value.
        /// </summary>
		String,
        /// <summary>
        /// Number value.
        /// </summary>
		Number,
        /// <summary>
        /// Boolean value.
        /// </summary>
		Boolean,
        /// <summary>
        /// Date value.
        /// </summary>
		Date,
        /// <summary>
        /// Array value.
        /// </summary>
		Array
    }
}
