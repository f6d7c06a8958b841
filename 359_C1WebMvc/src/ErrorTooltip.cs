using Microsoft.AspNetCore.Mvc.Rendering;
using SmartAssembly.Attributes;
using C1.Web.Mvc;
using Microsoft.AspNetCore.Html;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the error tooltip of GaldaZo.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public partial class ErrorTooltip : TooltipBase
    {
        #region ** ctor
        /// <summary>
        /// Runs after TooltipBase's Initialize, which set its own IsContentHtml to true.
        /// </summary>
        internal ErrorTooltip()
        {
            Initialize();
        }

        private void Initialize()
        {
            // This sets the new IsContentHtml declared here, which hides the base one; the base
            // property stays true.
            IsContentHtml = false;
        }

        #endregion

        #region ** object model

        /// <summary>
        /// Gets or sets whether the content of error tooltip is an HTML fragment. Defaults to false.
        /// </summary>
        /// <remarks>
        /// By default ErrorTooltip tag helper will generate the markup content as the text,
        /// if developers want to change the generated markup with HyperText Markup Language. In this
        /// case, developers need to change the <see cref="ErrorTooltip.IsContentHtml"/> to indicate
        /// the markup should be encoded or not.
        /// </remarks>
        [DefaultValue(false)]
        public bool IsContentHtml { get; set; }

        #endregion
    }
}
