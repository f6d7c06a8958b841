/*
 * Supplies MVC model binding that reads the whole request body as text and hands it to a
 * subclass's DeserializeModel for the target type. BindModelAsync records the model and outcome in
 * the binding context and model state, and completes synchronously.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;

namespace C1.Web.Mvc
{
    public abstract class ModelBinderBase : IModelBinder
    {
        protected abstract object DeserializeModel(string text, Type modelType);

        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            object model;

            var text = GetRequestContent(bindingContext.HttpContext.Request);
            var isSuccess = 
                BindModel(text, bindingContext.ModelName, bindingContext.ModelType, bindingContext.ModelState, out model);

            bindingContext.Model = model;
            bindingContext.Result = isSuccess ? 
                ModelBindingResult.Success(bindingContext.Model) : ModelBindingResult.Failed();

            return Task.FromResult(0);
        }

        protected virtual string GetRequestContent(HttpRequest request)
        {
            // Servers such as Kestrel reject synchronous reads by default, so the feature is
            // switched on before ReadToEnd.
            var syncIOFeature = request.HttpContext.Features.Get<IHttpBodyControlFeature>();
            if (syncIOFeature != null)
            {
                syncIOFeature.AllowSynchronousIO = true;
            }
            var body = request.Body;

            using (var reader = new StreamReader(body))
            {
                // Rewinding lets the body be read even if something earlier in the pipeline
                // already consumed it; a stream that can't seek is read from its current position.
                if (body.CanSeek)
                {
                    body.Seek(0, SeekOrigin.Begin);
                }
                return reader.ReadToEnd();
            }
        }

        private bool BindModel(string text, string modelName, Type modelType, ModelStateDictionary modelState, out object model)
        {
            // Only FormatException becomes a model error and a failed result; any other exception
            // from DeserializeModel propagates to the caller.
            try
            {
                model = DeserializeModel(text, modelType);
                modelState.SetModelValue(modelName, model, text);
                return true;
            }
            catch (FormatException ex)
            {
                modelState.AddModelError(modelName, ex.Message);
                model = null;
                return false;
            }
        }
    }
}
