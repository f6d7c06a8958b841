using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Attribute that request body will parse to <see cref="VelteNor"/> server side type.
    /// </summary>
    public class C1JsonRequestAttribute : ModelBinderAttribute
    {
        /// <summary>
        /// Create C1JsonRequestAttribute.
        /// </summary>
        public C1JsonRequestAttribute()
        {
            // Parameters marked with this attribute are bound by C1JsonRequestModelBinder instead
            // of the default binders.
            BinderType = typeof(C1JsonRequestModelBinder);
        }
    }
}
