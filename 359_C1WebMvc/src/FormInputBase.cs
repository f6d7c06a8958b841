using C1.JsonNet;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides base functionality for FormInput controls.
    /// </summary>
    public abstract class FormInputBase : InputBase
    {
        /// <summary>
        /// Gets or sets a dictionary that specifies how to validate the input value when
        /// the ASP.NET unobtrusive validation is present.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IDictionary<string, object> ValidationAttributes { get; set; }

        /// <summary>
        /// Gets or sets the name of the input.
        /// </summary>
        [Ignore]
        public string Name
        {
            // The name is stored only as the "wj-name" HTML attribute, with no backing field. Its
            // value comes from, and is written to, whatever HtmlAttributes holds under that key.
            get { return HtmlAttributes["wj-name"]; }
            set { HtmlAttributes["wj-name"] = value; }
        }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FormInputBase"/> class on the given element.
        /// </summary>
        /// <param name="selector">
        /// jQuery selector string, DOM element, or jQuery object to be used as the host element.
        /// </param>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        protected FormInputBase(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Nothing is initialized at this level. Derived classes set their own defaults after
            // this runs.
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion Constructor
    }
}
