/*
 * For string models, binds the first value that the value provider holds for the model name, or
 * null when it has none. For any other model type it leaves Result untouched, so this binder does
 * not report success for them.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.Threading.Tasks;

namespace C1.Web.Api
{
    public class StringModelBinder : IModelBinder
    {
        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            if(bindingContext.ModelType == typeof(string))
            {
                string value;
                var modelName = bindingContext.ModelName;
                value = bindingContext.ValueProvider.GetValue(modelName).FirstValue;

                bindingContext.Result = ModelBindingResult.Success(value);
            }
            return Task.FromResult(0);
        }
    }
}
