using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    using Definitions = WebResources.Definitions;

    /// <summary>
    /// Defines a <see cref="InputBase"/> control.
    /// </summary>
    [Scripts(typeof(Definitions.Input))]
    public abstract class InputBase : Control
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputBase"/> class.
        /// </summary>
        /// <param name="helper">Helper object for creating C1 controls.</param>
        /// <param name="selector">The selector of the host element.</param>
        protected InputBase(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs before any subclass constructor body, so subclass Initialize methods may
            // override anything set here.
            Initialize();
        }

        private void Initialize() { }
        /// <summary>
        /// Every input control derived from this class loads the "input." client module.
        /// </summary>
        internal override string ClientSubModule
        {
            get { return "input."; }
        }
    }
}
