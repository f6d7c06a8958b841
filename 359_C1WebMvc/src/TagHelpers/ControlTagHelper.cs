using System.ComponentModel;
using System.Linq;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// TagHelper for <see cref="Control"/> controls.
    /// </summary>
    /// <typeparam name="TControl">
    /// Type of Wijmo Control which uses this TagHelper.
    /// </typeparam>
    public abstract class ControlTagHelper<TControl>
        : ComponentTagHelper<TControl>
        , ITemplateTagHelper
        where TControl : Control
    {
        #region properties

        /// <summary>
        /// CSS class to be applied to this control.
        /// </summary>
        [HtmlAttributeName("class")]
        public string CssClass
        {
            get { return TObject.CssClass; }
            set { TObject.CssClass = value; }
        }

        /// <summary>
        /// Control width.
        /// </summary>
        public string Width
        {
            get { return TObject.Width; }
            set { TObject.Width = value; }
        }

        /// <summary>
        /// Control height.
        /// </summary>
        public string Height
        {
            get { return TObject.Height; }
            set { TObject.Height = value; }
        }

        /// <summary>
        /// Sets or gets the client side gotFocus event function handler.
        /// </summary>
        public string GotFocus
        {
            get { return TObject.OnClientGotFocus; }
            set { TObject.OnClientGotFocus = value; }
        }

        /// <summary>
        /// Sets or gets the client side lostFocus event function handler.
        /// </summary>
        public string LostFocus
        {
            get { return TObject.OnClientLostFocus; }
            set { TObject.OnClientLostFocus = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the control will respond to user 
        /// input.
        /// </summary>
        public bool IsDisabled
        {
            get { return TObject.IsDisabled; }
            set { TObject.IsDisabled = value; }
        }

        /// <summary>
        /// Gets or sets whether the current control is a template.
        /// </summary>
        public bool IsTemplate
        {
            get { return TObject.IsTemplate; }
            set { TObject.IsTemplate = value; }
        }

        /// <summary>
        /// Deprecated: use IsDisabled instead to avoid confusion with 'disabled' HTML attribute.
        /// </summary>
        [System.Obsolete("Deprecated: use IsDisabled instead to avoid confusion with 'disabled' HTML attribute.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Disabled
        {
            get { return TObject.Disabled; }
            set { TObject.Disabled = value; }
        }

        /// <summary>
        /// Gets or sets a handler that will be called after refreshing the control binding.
        /// </summary>
        public string Refreshed
        {
            get { return TObject.OnClientRefreshed; }
            set { TObject.OnClientRefreshed = value; }
        }

        /// <summary>
        /// Gets or sets a handler that will be called before refreshing the control binding.
        /// </summary>
        /// <remarks>
        /// You may cancel the Refresh action by returning <b>false</b> in the 
        /// Refreshing handler.
        /// </remarks>
        public string Refreshing
        {
            get { return TObject.OnClientRefreshing; }
            set { TObject.OnClientRefreshing = value; }
        }

        /// <summary>
        /// Gets or sets the control order of focus within the page or container.
        /// </summary>
        /// <remarks>
        /// Use this property to change the order in which the controls receive 
        /// focus when pressing the TAB key.
        /// </remarks>
        public int TabOrder
        {
            get { return TObject.TabOrder; }
            set { TObject.TabOrder = value; }
        }

        /// <summary>
        /// Gets or sets the id of this control.
        /// </summary>
        public virtual string Id
        {
            get { return TObject.Id; }
            set { TObject.Id = value; }
        }

        /// <summary>
        /// Gets or sets css style of this control.
        /// </summary>
        [HtmlAttributeName("style")]
        public string CssStyle
        {
            get { return TObject.HtmlAttributes["style"]; }
            set { TObject.HtmlAttributes["style"] = value; }
        }

        /// <summary>
        /// Collection of bindings for template parts that bind to properties of this template.
        /// </summary>
        public object TemplateBindings
        {
            // Returns the live collection, so edits made through the getter change the control
            // directly.
            get => TObject.TemplateBindings;
            set
            {
                // Assigning the property replaces every binding. Null clears the collection and
                // adds nothing.
                TObject.TemplateBindings.Clear();
                if (value != null)
                {
                    // Each public property of the assigned object becomes one binding named after
                    // the property. For example, new { Text = "Name" } adds the entry Text mapped
                    // to "Name".
                    foreach (var prop in value.GetType().GetProperties())
                    {
                        // The cast throws InvalidCastException for any property that is not a
                        // string. A null string value is stored as null.
                        var val = (string)prop.GetValue(value);
                        TObject.TemplateBindings.Add(prop.Name, val);
                    }
                }
            }
        }

        #endregion properties

        #region ** overrides

        /// <summary>
        /// Renders Wijmo Control.
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(TagHelperOutput output)
        {
            // Forces an explicit end tag even when the markup used a self-closing tag, because
            // widget hosts need a proper container element.
            output.TagMode = TagMode.StartTagAndEndTag;
            // Markup and attributes are copied to the output before UpdateCssStyle changes the
            // style. As a result, the width and height merged there reach TObject but not the
            // attributes already written to the output.
            UpdateMarkup(output);
            UpdateCssStyle();
            base.Render(output);
        }
        #endregion ** overrides


        #region ** implementation

        /// <summary>
        /// Updates TagHelper's output markup.
        /// </summary>
        /// <param name="output"></param>
        protected virtual void UpdateMarkup(TagHelperOutput output)
        {
            output.TagName = TObject.TagName;
            TObject.UpdateAttributes();
            // The client script finds the widget by element id, so an empty Id gives the selector
            // "#" and no element is bound.
            TObject.Selector = "#" + Id;
            // Attributes are copied after UpdateAttributes so that values the control computed
            // take precedence over the ones set on the output.
            foreach (var kvp in TObject.HtmlAttributes)
            {
                output.Attributes.SetAttribute(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Merges Width and Height into the inline style by appending them after any existing
        /// style. For example, style "color:red" with Width "100px" and Height "50px" becomes
        /// "color:red; width: 100px; height: 50px".
        /// </summary>
        private void UpdateCssStyle()
        {
            var css = string.Empty;
            if (!string.IsNullOrEmpty(Width))
            {
                css += string.Format("width: {0}", Width);
            }
            if (!string.IsNullOrEmpty(Height))
            {
                if (css.Length > 0)
                {
                    css += "; ";
                }
                css += string.Format("height: {0}", Height);
            }
            // When neither size is set the existing style is left untouched, and no stray
            // separator is added.
            if (string.IsNullOrEmpty(css))
            {
                return;
            }
            if (string.IsNullOrEmpty(CssStyle))
            {
                CssStyle = css;
            }
            else
            {
                CssStyle = string.Concat(CssStyle, "; ", css);
            }
        }
        #endregion ** implementation
    }
}
