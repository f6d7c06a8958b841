using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder class for <see cref="ValueFilter"/>.
    /// </summary>
    public class ValueFilterBuilder : BaseBuilder<ValueFilter, ValueFilterBuilder>
    {
        /// <summary>
        /// Sets the <see cref="ValueFilter.UniqueValues"/> property ">
        /// that gets or sets the column's unique values with which the filter will be populated initially.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public ValueFilterBuilder UniqueValues(params object[] value)
        {
            // With params, UniqueValues(1, 2, 3) stores a new three-item array and UniqueValues()
            // stores an empty one. Passing an existing object[] stores that same array, not a
            // copy.
            this.Object.UniqueValues = value;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueFilterBuilder"/> class.
        /// </summary>
        /// <param name="obj">The object to be configured.</param>
        public ValueFilterBuilder(ValueFilter obj) : 
            base(obj)
        {
 
        }

        /// <summary>
        /// Sets the <see cref="ValueFilter.FilterText"/> property ">
        /// that gets or sets the text to be used for filtering the list of available values.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public ValueFilterBuilder FilterText(string value)
        {
            // The text is stored as given; an empty string is not treated specially here.
            this.Object.FilterText = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="ValueFilter.MaxValues"/> property ">
        /// that gets or sets the maximum number of unique values that this filter allows.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public ValueFilterBuilder MaxValues(int value)
        {
            // Stored as given, with no check for zero or negative counts.
            this.Object.MaxValues = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="ValueFilter.UniqueValues"/> property ">
        /// that gets or sets the column's unique values with which the filter will be populated initially.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public ValueFilterBuilder UniqueValues(IEnumerable<object> value)
        {
            // Both UniqueValues overloads write the same property, so the last call wins.
            this.Object.UniqueValues = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="ValueFilter.SortValues"/> property ">
        /// that gets or sets a value indicating whether to sort the values displayed in the unique values list.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public ValueFilterBuilder SortValues(bool value)
        {
            this.Object.SortValues = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="ValueFilter.ExclusiveValueSearch"/> property ">
        /// that gets or sets a value indicating whether to search for non-space characters exclusively.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public ValueFilterBuilder ExclusiveValueSearch(bool value)
        {
            // The flag is stored as given; the search itself runs on the client.
            this.Object.ExclusiveValueSearch = value;
            return this;
        }

        /// <summary>
        /// Configures the <see cref="ValueFilter.DataMap"/> property ">
        /// that gets the data map used to display unique values.
        /// </summary>
        /// <param name="build">The build action.</param>
        /// <returns>The current builder.</returns>
        public ValueFilterBuilder DataMap(Action<DataMapBuilder> build)
        {
            // The action edits the filter's existing DataMap in place; no new map is assigned.
            build(new DataMapBuilder(this.Object.DataMap));
            return this;
        }
    }
}
