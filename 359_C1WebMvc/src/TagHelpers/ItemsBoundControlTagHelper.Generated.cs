using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="ItemsBoundControl{T}"/> TagHelper.
    /// </summary>
    public abstract partial class ItemsBoundControlTagHelper<T, TControl> : ControlTagHelper<TControl>
        where TControl : ItemsBoundControl<T>
    {
        /// <summary>
        /// <para>Gets or sets the ID of the element that is bound to the control.</para>
        /// </summary>
        public virtual string ItemsSourceId
        {
            // ItemsSourceId names an element on the page by its ID; the string is passed on to the
            // control as written.
            get { return TObject.ItemsSourceId; }
            set { TObject.ItemsSourceId = value; }
        }
    }
}
