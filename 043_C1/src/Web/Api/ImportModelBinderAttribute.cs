/*
 * Marks a parameter so that MVC binds it through ImportSourceModelBinder.
 */
using Microsoft.AspNet.Mvc;
using System;

namespace C1.Web.Api
{
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public class ImportModelBinderAttribute : ModelBinderAttribute
    {
        public ImportModelBinderAttribute()
        {
            BinderType = typeof(ImportSourceModelBinder);
        }
    }
}
