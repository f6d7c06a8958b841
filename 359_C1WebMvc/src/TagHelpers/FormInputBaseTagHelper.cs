using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Tag helper for the <see cref="FormInputBase"/> control.
    /// </summary>
    /// <typeparam name="TControl"><see cref="FormInputBase"/> type which driven from this one.</typeparam>
    public abstract class FormInputBaseTagHelper<TControl> : InputBaseTagHelper<TControl> where TControl : FormInputBase
    {
        #region ** options

        /// <summary>
        /// Gets or sets the value of "name" attribute of the rendered input element.
        /// </summary>
        public string Name
        {
            get { return TObject.Name; }
            set { TObject.Name = value; }
        }

        /// <summary>
        /// An expression to be evaluated against the current model.
        /// </summary>
        public ModelExpression For { get; set; }
        #endregion

        #region ** overriden members

        /// <summary>
        /// Processes the specified <paramref name="output"/>.
        /// </summary>
        /// <param name="output">A stateful HTML element used to generate an HTML tag.</param>
        protected override void Render(Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput output)
        {
            // Sets the type attribute to "text" before the base class renders, so the input is
            // rendered as a text box. Any type attribute set earlier in HtmlAttributes is
            // overwritten.
            TObject.HtmlAttributes["type"] = "text";
            base.Render(output);
        }

        /// <summary>
        /// Processes the attributes.
        /// </summary>
        /// <param name="context">Contains information associated with the current HTML tag.</param>
        /// <param name="parent">Parent <see cref="ControlTagHelper{TControl}"/>.</param>
        protected override void ProcessAttributes(Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext context, object parent)
        {
            // Base attributes are processed first, so the name derived from For below overrides
            // any Name attribute the author set.
            base.ProcessAttributes(context, parent);

            // Without a model expression, Name stays as set by the author, and no validation
            // attributes are added.
            if (this.For == null)
            {
                return;
            }

            // Adds the current template's field prefix to the expression name. For example, "City"
            // inside an "Address" template becomes "Address.City", so model binding can match the
            // posted field.
            TObject.Name = ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(For.Name);

            // Validation attributes are built for the final prefixed name, so the client-side
            // validation rules match the field that is actually posted.
            TObject.ValidationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(
                HtmlHelper, 
                TObject.Name, 
                For.ModelExplorer);
        }
        #endregion
    }
}
