using System.Collections.Generic;
using System.ComponentModel;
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
    /// Defines a <see cref="FormInputBase"/> control.
    /// </summary>
    public abstract class FormInputBase : InputBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormInputBase"/> class.
        /// </summary>
        /// <param name="helper">Helper object for creating C1 controls.</param>
        /// <param name="selector">The selector of the host element.</param>
        protected FormInputBase(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Sets this level's own defaults after the InputBase constructor has run, so the base
            // values are in place first.
            Initialize();
        }

        private void Initialize() { }
        /// <summary>
        /// Gets or sets the validation attributes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.Generic.IDictionary<string, object> ValidationAttributes { get; set; }
        /// <summary>
        /// Gets or sets the 'wj-name' html attribute
        /// </summary>
        [Ignore]
        public string Name
        {
            // Reads straight from HtmlAttributes, so the name lives only in the rendered
            // attributes and is not serialized as an option, which [Ignore] also ensures.
            get
            {
                return HtmlAttributes["wj-name"];
            }
            set {
                // Assigning null stores a null entry under "wj-name" rather than removing the key.
                HtmlAttributes["wj-name"] = value;
            }
        }
    }
}
