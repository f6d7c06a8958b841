using System.IO;
using C1.Web.Mvc.WebResources;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the control that allows to specify input string and suggests possible completion variants based on this text input.
    /// </summary>
	/// <typeparam name="T">The type of the data items.</typeparam>
    public class AutoComplete<T> : AutoCompleteBase<T>
    {
        /// <summary>
        /// Values bound for this control. It is only consulted when rendering.
        /// </summary>
        internal object[] Values { get; set; }

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the AutoComplete class.
        /// </summary>
		/// <param name="helper">
        /// An HtmlHelper instance used while rendering the control.
        /// </param>
        /// <param name="selector">
        /// The selector used to individualize the HTML tag when rendering the control.
        /// </param>
        public AutoComplete(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion

        #region Render
        /// <summary>
        /// Call the control's RenderStyles that will generate "input" tag or RenderHtml
		/// that will output to text writer an opening tag, attributes, and a closing tag,
		/// along with associated script.
        /// </summary>
        /// <param name="writer">The TextWriter by which will be generated HTML-code of the section of the markup that provides the control on the page.</param>
        /// <param name="encoder">HTML-encoder to encode values.</param>
        public override void Render(TextWriter writer, HtmlEncoder encoder)
        {
            // Only an array with exactly one value is taken as the selected value. Null, empty or
            // multi-value arrays leave SelectedValue as it is.
            if (Values != null && Values.Length == 1)
            {  
                object v = (object)Values[0];
                SelectedValue = v;
            }

            // SelectedValue has to be set before the base render so that the value is written into
            // the output.
            base.Render(writer, encoder);
        }
        #endregion
    }

}
