using System.ComponentModel;
using System.Web.Mvc;
using System.Web.UI;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides ASP.NET MVC interface for <see cref="LayoutBase"/>.
    /// </summary>
    [Scripts(typeof(Definitions.Nav))]
    public abstract class LayoutBase : Service
    {
        internal override string ClientSubModule
        {
            get
            {
                return "nav.";
            }
        }

        /// <summary>
        /// The layout's unique id is kept out of the serialized JSON and hidden from editors, while
        /// the base value still backs it.
        /// </summary>
        [C1.JsonNet.Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string UniqueId
        {
            get
            {
                return base.UniqueId;
            }
        }

        private void Initialize()
        {
            
        }

        /// <summary>
        /// Initializes a new instance of <see cref="LayoutBase"/> class with <see cref="HtmlHelper"/>.
        /// </summary>
        /// <param name="helper">An HtmlHelper object that is used to create a new instance.</param>
        protected LayoutBase(HtmlHelper helper):base(helper)
        {
            Initialize();
        }
    }
}
