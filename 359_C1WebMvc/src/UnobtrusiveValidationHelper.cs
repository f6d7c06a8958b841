/*
 * Builds the unobtrusive client validation attributes for one form field. It takes MVC view
 * options, the metadata provider and the client validator cache from the request's services, and
 * gives up with null if any of them is missing. Validators are run at most once per field name
 * within a form context; a DateTime field also gets a data-val-date message. That message is
 * either a default one or taken from a DataTypeAttribute.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Validation;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Encodings.Web;

namespace C1.Web.Mvc
{
    internal static class UnobtrusiveValidationHelper
    {
        internal static IDictionary<string, object> GetUnobtrusiveValidationAttributes(this IHtmlHelper helper, string name, ModelExplorer modelExplorer)
        {
            // Only the explorer's metadata is used; the explorer itself is not otherwise read.
            return GetUnobtrusiveValidationAttributes(helper, name, modelExplorer.Metadata);
        }

        internal static IEnumerable<ModelMetadata> GetMetadataForProperties(this IHtmlHelper helper, Type modelType)
        {
            var httpContext = helper.ViewContext.HttpContext;
            // If there is no HttpContext, or no provider comes back from the lookup, the result is
            // null rather than an empty sequence.
            var metadataProvider = httpContext == null ? null : HttpExtension.GetService<IModelMetadataProvider>(httpContext.RequestServices);
            return metadataProvider?.GetMetadataForProperties(modelType);
        }

        internal static IDictionary<string, object> GetUnobtrusiveValidationAttributes(this IHtmlHelper helper, string name, ModelMetadata metadata)
        {
            ViewContext viewContext = helper.ViewContext;
            var opts = viewContext.HttpContext == null ? null : HttpExtension.GetService<IOptions<MvcViewOptions>>(viewContext.HttpContext.RequestServices);
            var metadataProvider = viewContext.HttpContext == null ? null : HttpExtension.GetService<IModelMetadataProvider>(viewContext.HttpContext.RequestServices);
            var cache = viewContext.HttpContext == null ? null : HttpExtension.GetService<ClientValidatorCache>(viewContext.HttpContext.RequestServices);

            // Callers receive null here, not an empty dictionary.
            if (opts == null || metadataProvider == null || cache == null)
            {
                return null;
            }
            var attrDictionary = new Dictionary<string, string>();
            CompositeClientModelValidatorProvider cccmvp = new CompositeClientModelValidatorProvider(opts.Value.ClientModelValidatorProviders);
            // When client validation is off, no validators run, but a DateTime field can still get
            // data-val-date below.
            var formContext = viewContext.ClientValidationEnabled ? viewContext.FormContext : null;
            // The field is marked as rendered before its validators run, so a second field with
            // the same name in the same form gets no validator attributes.
            if (formContext != null && !formContext.RenderedField(name))
            {
                formContext.RenderedField(name, true);
                var validators = cache.GetValidators(metadata, (IClientModelValidatorProvider)cccmvp);
                if (validators.Count > 0)
                {
                    var context = new ClientModelValidationContext(viewContext, metadata, metadataProvider, attrDictionary);
                    for (var i = 0; i < validators.Count; i++)
                    {
                        validators[i].AddValidation(context);
                    }
                }
            }
            // String values become object values so the result fits an attribute dictionary.
            var output = attrDictionary.ToDictionary(i => i.Key, i => (object)i.Value);
            // Only an exact DateTime model type matches here; a nullable DateTime does not.
            if (metadata.ModelType == typeof(DateTime))
            {
                // For example, the name "Order.Date" gives "The Order.Date field must be a date."
                var defaultDateMessage = $"The {name} field must be a date.";
                if (metadata.ValidatorMetadata.Count > 0)
                {
                    foreach (var attribute in metadata.ValidatorMetadata)
                    {
                        // The type is compared exactly, so classes derived from DataTypeAttribute
                        // are not matched.
                        if (attribute.GetType() == typeof(DataTypeAttribute))
                        {
                            var x = (DataTypeAttribute)attribute;
                            if (x.DataType == DataType.Date || x.DataType == DataType.DateTime)
                            {
                                if (!string.IsNullOrEmpty(x.ErrorMessage))
                                {
                                    defaultDateMessage = x.ErrorMessage;
                                    // The first Date or DateTime attribute that has a non-empty
                                    // message is used, and the loop stops there.
                                    break;
                                }
                            }
                        }
                    }
                }
                output.Add("data-val-date", defaultDateMessage);
            }
            return output;
        }
    }
}
