/*
 * Binds the time tag to an InputTime<object> control through the combo-box base, and passes most
 * attributes straight to the control's properties. Unlike the date helpers, it declares its own
 * Name and For. When For is set, ProcessAttributes copies the model's DateTime into Value, builds
 * the HTML field name from the view's template prefix, and then generates unobtrusive validation
 * attributes keyed by that name.
 */
using System;
using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="InputTime"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("galdazo-time")]
    public partial class InputTimeTagHelper : ComboBoxBaseTagHelper<object, InputTime<object>>
    {
        /// <inheritdoc cref="GaldaZoTimeBuilder{T}.Value(Nullable{DateTime})"/>
        public DateTime? Value
        {
            get { return TObject.Value; }
            set { TObject.Value = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.Min(Nullable{DateTime})"/>
        public DateTime Min
        {
            get { return TObject.Min; }
            set { TObject.Min = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.Max(Nullable{DateTime})"/>
        public DateTime Max
        {
            get { return TObject.Max; }
            set { TObject.Max = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.Format(string)"/>
        public string Format
        {
            get { return TObject.Format; }
            set { TObject.Format = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.Mask(string)"/>
        public string Mask
        {
            get { return TObject.Mask; }
            set { TObject.Mask = value; }
        }

        /// <summary>
        /// <para>Gets or sets the name of the event that occurs when the value is changed.</para>
        /// </summary>
        public string ValueChanged
        {
            get { return TObject.OnClientValueChanged; }
            set { TObject.OnClientValueChanged = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.InputType(string)"/>
        public string InputType
        {
            get { return TObject.InputType; }
            set { TObject.InputType = value; }
        }

        /// <summary>
        /// <para>Gets or sets the name of the event that occurs when user entered an invalid text.</para>
        /// </summary>
        public string InvalidInput
        {
            get { return TObject.OnClientInvalidInput; }
            set { TObject.OnClientInvalidInput = value; }
        }

        /// <inheritdoc/>
        public string Name
        {
            get { return TObject.Name; }
            set { TObject.Name = value; }
        }

        /// <inheritdoc/>
        public ModelExpression For { get; set; }

        /// <inheritdoc />
        public double Step
        {
            get { return TObject.Step; }
            // The cast truncates toward zero, so 15.9 is stored as 15 and the getter then returns
            // 15, not 15.9; -2.5 becomes -2.
            set { TObject.Step = (int) value; }
        }

        /// <inheritdoc />
        protected override void ProcessAttributes(Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext context, object parent)
        {
            base.ProcessAttributes(context, parent);

            // Without For, the Value, Name and validation attributes stay as the tag's own
            // attributes set them.
            if (For == null) return;
            DateTime? model = null;
            // Any model that is not a DateTime, including null, leaves model null, and the
            // assignment below then clears Value.
            if (For.Model is DateTime datetime)
            {
                model = datetime;
            }

            TObject.Value = model;
            // GetFullHtmlFieldName prepends the current template prefix, so inside a template with
            // prefix Order a For name of Start becomes Order.Start; this replaces any Name
            // attribute.
            TObject.Name = ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(For.Name);
            // The validation attributes are built for the prefixed name just computed, together
            // with the model explorer's metadata, so this step has to come after the Name
            // assignment.
            TObject.ValidationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(HtmlHelper, TObject.Name, For.ModelExplorer);
        }
    }
}
