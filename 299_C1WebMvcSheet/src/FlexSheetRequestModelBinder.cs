// Moved out of C1/JsonNet/Converters/C1.AspNetCore.Mvc.FlexSheet.mvc.cs as it stood, so that the MVC 5 build (062's
// files) compiles it too: there the binder is MVC 5's IModelBinder, which reads the same form field through the
// action's value providers, and the attribute MVC 5's CustomModelBinderAttribute.
using System;
using System.Collections;
using System.IO;
using C1.JsonNet;
#if ASPNETCORE
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
#else
using System.Web.Mvc;
#endif

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Represents a class which defines the interfaces for custom model-bound of <see cref="FlexSheetSaveRequest"/> type when request the FlexSheet control with
    /// <see cref="HttpRequestExtension.GetFlexSheetRequest(C1.Web.Mvc.Sheet.FlexSheetRequestModelBinder)"/> method.
    /// </summary>
    public class FlexSheetRequestModelBinder
#if ASPNETCORE
        : ModelBinderBase
#else
        : IModelBinder
#endif
    {
        /// <summary>
        /// The attribute name of form data which contains the request content.
        /// </summary>
        private const string REQUEST_KEY = "flexSheetRequest";

#if ASPNETCORE
        /// <summary>
        /// Overrides method to get request content from Form data.
        /// </summary>
        /// <param name="request">The HttpRequest.</param>
        /// <returns>The json request content.</returns>
        protected override string GetRequestContent(HttpRequest request)
        {
            // The save request arrives as a single form field, not as the request body, so a
            // posted body without this field yields a null content string.
            return request.Form[REQUEST_KEY];
        }

#else
        /// <summary>
        /// Binds the save request from the posted form field, read as MVC 5 reads any form value (its request
        /// validation applies); a "file" field that is no Base64 is a model-state error, as in ASP.NET Core's binder base.
        /// </summary>
        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            var value = bindingContext.ValueProvider.GetValue(REQUEST_KEY);
            try
            {
                var model = DeserializeSaveRequest(value == null ? null : value.AttemptedValue);
                bindingContext.ModelState.SetModelValue(bindingContext.ModelName, value);
                return model;
            }
            catch (FormatException ex)
            {
                bindingContext.ModelState.AddModelError(bindingContext.ModelName, ex.Message);
                return null;
            }
        }
#endif

        /// <summary>
        /// Builds the save request in two passes: the typed properties first, then the base64
        /// "file" field, which is read by hand from the raw JSON.
        /// </summary>
        private static FlexSheetSaveRequest DeserializeSaveRequest(string requestContent)
        {
            var serializer = new JsonSetting
            {
                IsPropertyNameCamel = true
            };

            // Property names are matched in camel case, so the client must send "workbook" and
            // "extraData" rather than the Pascal case names.
            var modelResult = JsonHelper.DeserializeObject<FlexSheetSaveRequest>(requestContent, serializer);
            // The second pass decodes hex unicode escapes before parsing; the typed pass above
            // reads the text without that step.
            using (TextReader reader = new StringReader(requestContent.FromHexUnicode()))
            {
                var jsonReader = new JsonReader(reader, serializer);
                // Only a top-level JSON object yields a Hashtable; for any other shape the file
                // stream is left unset and the typed result is still returned.
                var values = jsonReader.ReadValue() as Hashtable;
                if (values != null)
                {
                    // A missing "file" key or a non-string value leaves GetFileStream returning
                    // null.
                    var fileStreamValue = values["file"] as string;
                    if (fileStreamValue != null)
                    {
                        var v = Convert.FromBase64String(fileStreamValue);
                        // The decoded bytes are held in memory, so a large workbook costs its full
                        // size in RAM plus the base64 text.
                        modelResult.SetFileStream(new MemoryStream(v));
                    }

                }
            }
            return modelResult;
        }

#if ASPNETCORE
        /// <summary>
        /// Overrides method to deserialize json string to specified model <see cref="FlexSheetSaveRequest"/> type.
        /// </summary>
        /// <param name="text">The json string.</param>
        /// <param name="modelType">The model type.</param>
        /// <returns>The deserialized <see cref="FlexSheetSaveRequest"/> object.</returns>
        protected override object DeserializeModel(string text, Type modelType)
        {
           return DeserializeSaveRequest(text);
        }
#endif
    }

    /// <summary>
    /// Represents a class which defines the <see cref="ModelBinderAttribute"/> attribute of model type <see cref="FlexSheetSaveRequest"/>
    /// and specifies <see cref="FlexSheetRequestModelBinder"/> type.
    /// </summary>
#if ASPNETCORE
    public class FlexSheetRequestAttribute : ModelBinderAttribute
#else
    public class FlexSheetRequestAttribute : CustomModelBinderAttribute
#endif
    {
        /// <summary>
        /// Initializes a new instance of <see cref="FlexSheetRequestAttribute"/> class.
        /// </summary>
        public FlexSheetRequestAttribute()
        {
#if ASPNETCORE
            // Applying this attribute to an action parameter routes it through
            // FlexSheetRequestModelBinder instead of the default binder.
            BinderType = typeof(FlexSheetRequestModelBinder);
#endif
        }
#if !ASPNETCORE

        /// <summary>
        /// Gets the binder of the save request.
        /// </summary>
        public override IModelBinder GetBinder()
        {
            return new FlexSheetRequestModelBinder();
        }
#endif
    }
}
