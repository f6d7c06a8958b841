/*
 * Binds an ImportSource parameter from a multipart form by taking the name and read stream of its
 * first uploaded file. ImportModelBinderAttribute attaches this binder to an action parameter by
 * setting BinderType.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Api
{
    public class ImportSourceModelBinder : IModelBinder
    {
        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            var request = bindingContext.HttpContext.Request;
            var form = request.Form;
            if (form.Files != null && form.Files.Count > 0)
            {
                // Only the first file is used; any further files in the form are ignored.
                var file = form.Files[0];
                var result = new ImportSource(file.FileName, file.OpenReadStream());
                bindingContext.Result = ModelBindingResult.Success(result);
            }
            else
            {
                // A form with no files marks binding as failed instead of supplying a null model.
                bindingContext.Result = ModelBindingResult.Failed();
            }
            return Task.FromResult(0);
        }
    }

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public class ImportModelBinderAttribute : ModelBinderAttribute
    {
        public ImportModelBinderAttribute()
        {
            BinderType = typeof(ImportSourceModelBinder);
        }
    }
}
