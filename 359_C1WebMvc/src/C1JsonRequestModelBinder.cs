/*
 * Binds a request body to a model by deserializing its JSON text through JsonHelper, with
 * IsPropertyNameCamel set.
 */
using System;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    public class C1JsonRequestModelBinder : ModelBinderBase
    {
        protected override object DeserializeModel(string text, Type modelType)
        {
            return JsonHelper.DeserializeObject(text, modelType, new JsonSetting { IsPropertyNameCamel = true });
        }
    }
}
