using System;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Localization;
// ReSharper disable RedundantUsingDirective

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// ComboBox control.
    /// 
    /// </summary>
    [HtmlTargetElement("c1-combo-box")]
    [RestrictChildren("c1-items-source", "c1-odata-source", "c1-odata-virtual-source", "galdazo-item-template")]
    public class ComboBoxTagHelper : ComboBoxBaseTagHelper<object, ComboBox<object>>
    {
        /// <summary>
        /// Gets or sets the name of the input element bound to the Text property (bound to NameProperty).
        /// </summary>
        /// <value>The name.</value>
        public String Name
        {
            get { return TObject.Name; }
            set { TObject.Name = value; }
        }

        /// <summary>
        /// Gets or sets the model expression.
        /// </summary>
        /// <value>The model expression.</value>
        public ModelExpression For { get; set; }

        /// <inheritdoc/>
        protected override void Render(TagHelperOutput output)
        {
            // The input type is forced to "text" on every render, whatever the markup sets.
            TObject.HtmlAttributes["type"] = "text";
            base.Render(output);
        }

        /// <inheritdoc/>
        protected override void ProcessAttributes(TagHelperContext context, object parent)
        {
            // Base attributes are applied first so the bound values below take precedence.
            base.ProcessAttributes(context, parent);
            if (For == null) { return; }
            // The bound model becomes the single value, and the name is prefixed to match model
            // binding.
            TObject.Values = new object[] {For.Model};
            TObject.Name = ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(For.Name);
            // The result can be null, and once a field is rendered only the date rule is produced
            // for that name again.
            TObject.ValidationAttributes = HtmlHelper.GetUnobtrusiveValidationAttributes(TObject.Name, For.ModelExplorer);
        }
    }
}
