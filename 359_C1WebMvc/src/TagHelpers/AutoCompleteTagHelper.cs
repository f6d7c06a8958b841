/*
 * Binds the auto-complete control to a model expression: after the base attributes are handled, it
 * sets the control's value, its input name and its client validation attributes from the
 * expression. Without a For attribute it leaves the control as set by the other attributes.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
// ReSharper disable RedundantUsingDirective

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// AutoComplete control.
    /// 
    /// </summary>
    [HtmlTargetElement("c1-auto-complete")]
    [RestrictChildren("c1-items-source", "c1-odata-source", "c1-odata-virtual-source", "galdazo-item-template")]
    public class AutoCompleteTagHelper : AutoCompleteBaseTagHelper<object, AutoComplete<object>>
    {
        /// <inheritdoc/>
        protected override void ProcessAttributes(TagHelperContext context, object parent)
        {
            base.ProcessAttributes(context, parent);
            if (For == null) { return; }
            // The model's current value becomes the only entry in Values.
            TObject.Values = new object[] { this.For.Model};
            // The template prefix is added to the expression name, so "City" rendered under prefix
            // "Address" becomes "Address.City".
            TObject.Name = ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(For.Name);
            // This runs after the name is set because validation attributes are looked up and
            // tracked by that full name.
            TObject.ValidationAttributes = HtmlHelper.GetUnobtrusiveValidationAttributes(TObject.Name, For.ModelExplorer);
        }
    }
}
