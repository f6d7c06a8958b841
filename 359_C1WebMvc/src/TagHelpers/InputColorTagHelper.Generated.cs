using System.Collections.Generic;
using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.ComponentModel;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="InputColor"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("galdazo-color")]
    public partial class InputColorTagHelper : DropDownTagHelper<InputColor>
    {
        /// <summary>
        /// <para>Gets or sets a value indicating whether to allow no values.</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        public bool Required
        {
            // The obsolete Required is still wired to the control so that existing markup keeps
            // working; new markup should use IsRequired.
            get { return TObject.Required; }
            set { TObject.Required = value; }
        }

        /// <inheritdoc cref="Required"/>
        public override bool IsRequired
        {
            get { return TObject.IsRequired; }
            set { TObject.IsRequired = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to show the alpha (transparency) channel.</para>
        /// </summary>
        public bool ShowAlphaChannel
        {
            get { return TObject.ShowAlphaChannel; }
            set { TObject.ShowAlphaChannel = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to show color string in the text input area.</para>
        /// </summary>
        public bool ShowColorString
        {
            get { return TObject.ShowColorString; }
            set { TObject.ShowColorString = value; }
        }

        /// <summary>
        /// <para>Gets or sets the name of the event that occurs when the value is changed.</para>
        /// </summary>
        public string ValueChanged
        {
            get { return TObject.OnClientValueChanged; }
            set { TObject.OnClientValueChanged = value; }
        }

        /// <summary>
        /// <para>Gets or sets the name of the event that occurs when user entered an invalid text.</para>
        /// </summary>
        public string InvalidInput
        {
            get { return TObject.OnClientInvalidInput; }
            set { TObject.OnClientInvalidInput = value; }
        }

        /// <inheritdoc cref="GaldaZoColorBuilder.Value(string)"/>
        public string Value
        {
            get { return TObject.Value; }
            set { TObject.Value = value; }
        }

        /// <inheritdoc cref="InputColor.Palette"/>
        public List<string> Palette
        {
            // The palette list is handed to the control as is, not copied, so later changes to the
            // list are seen by the control.
            get { return TObject.Palette; }
            set { TObject.Palette = value; }
        }

        /// <inheritdoc />
        protected override void ProcessAttributes(TagHelperContext context, object parent)
        {
            // The base call runs first, so a bound model value written below overrides any Value
            // attribute set in markup.
            base.ProcessAttributes(context, parent);

            // Without an asp-for binding, the Value attribute is the only source of the color.
            if (For == null) return;
            // A null model clears the value; any other object is sent in the text form its
            // ToString returns.
            TObject.Value = For.Model == null ? null : For.Model.ToString();
        }
    }
}
