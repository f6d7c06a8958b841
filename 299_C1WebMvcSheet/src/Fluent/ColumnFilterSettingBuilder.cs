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
    /// Represents the setting for the column filter used on the FlexSheet.
    /// </summary>
    public class ColumnFilterSettingBuilder : BaseBuilder<ColumnFilterSetting, ColumnFilterSettingBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFilterSettingBuilder"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="ColumnFilterSetting"/> object.</param>
        public ColumnFilterSettingBuilder(ColumnFilterSetting obj) : base(obj)
        {
        }

        /// <summary>
        /// Sets the column name within a filtering range.
        /// </summary>
		/// <param name="value">The passed in value</param>
        public ColumnFilterSettingBuilder Column(string value)
        {
            Object.Column = value;
            return this;
        }

        /// <summary>
        /// Sets the FilterType of the column to use.
        /// </summary>
		/// <param name="value">The passed in value</param>
        public ColumnFilterSettingBuilder FilterType(FilterType? value)
        {
            Object.FilterType = value;
            return this;
        }

        /// <summary>
        /// Sets the settings that are related to the column per value filtering.
        /// </summary>
		/// <param name="build">builder delegation</param>        
        public ColumnFilterSettingBuilder ValueFilter(Action<ValueFilterSettingBuilder> build)
        {
            build(new ValueFilterSettingBuilder(Object.ValueFilter));
            return this;
        }

        /// <summary>
        /// Sets the settings that are related to the column for condition filtering.
        /// </summary>
		/// <param name="build">builder delegation</param>        
        public ColumnFilterSettingBuilder ConditionFilter(Action<ConditionFilterSettingBuilder> build)
        {
            build(new ConditionFilterSettingBuilder(Object.ConditionFilter));
            return this;
        }

        /// <summary>
        /// Sets the data map to filter the string/numeric value into friendly string for clients.
        /// </summary>
		/// <param name="build">builder delegation</param>        
        public ColumnFilterSettingBuilder DataMap(Action<DataMapBuilder> build)
        {
            build(new DataMapBuilder(Object.DataMap));
            return this;
        }
    }
}
