/*
 * Marks a parameter to be bound as ExcelExportSource by BodyModelBinder.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace C1.Web.Api.Excel
{
    /// <summary>
    /// Excel Export Model Binder.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public class ExcelExportModelBinderAttribute : ModelBinderAttribute
    {
        /// <summary>
        /// Construct a ExcelExportModelBinderAttribute intance.
        /// </summary>
        public ExcelExportModelBinderAttribute()
        {
            BinderType = typeof(BodyModelBinder<ExcelExportSource>);
            // Copies the default binding source's id, display name and greediness, but sets
            // isFromRequest to false.
            BindingSource = new BindingSource(BindingSource.Id, BindingSource.DisplayName, BindingSource.IsGreedy, false);
        }
    }
}
