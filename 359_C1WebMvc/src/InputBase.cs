using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The InputBase class is the base class for the input controls.
    /// </summary>
    [Scripts(typeof(Input))]
    public abstract class InputBase : Control
    {
        #region ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="InputBase"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param>
        /// <param name="selector">The jQuery expression for the element to contain the control.</param>
        protected InputBase(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }
        #endregion ctors

        #region override

        /// <summary>
        /// This sub-module prefix selects the client-side namespace the startup script uses, so
        /// every input-module control returns the same value.
        /// </summary>
        internal override string ClientSubModule
        {
            get
            {
                return "input.";
            }
        }

        /// <summary>
        /// Nothing to initialize. The hook is kept for symmetry with the other controls.
        /// </summary>
        private void Initialize()
        {
        }
        #endregion override
    }
}
