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
    /// Represents the setting for the conditional filter used on the FlexSheet.
    /// </summary>
    public class ConditionFilterSettingBuilder : BaseBuilder<ConditionFilterSetting, ConditionFilterSettingBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionFilterSettingBuilder"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="ConditionFilterSetting"/> object.</param>
        public ConditionFilterSettingBuilder(ConditionFilterSetting obj) : base(obj)
        {
        }

        /// <summary>
        /// Sets the data map to filter the string/numeric value into friendly string for clients.
        /// </summary>
		/// <param name="build">builder delegation</param>        
        public ConditionFilterSettingBuilder DataMap(Action<DataMapBuilder> build)
        {
            build(new DataMapBuilder(Object.DataMap));
            return this;
        }
    }
}
