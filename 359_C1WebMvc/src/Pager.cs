using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Html;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The Pager class uses a <see cref="CollectionViewService{T}"/> to manipulate a collection.
    /// </summary>
    [Scripts(typeof(Input))]
    public class Pager : Control
    {
        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="Pager"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param>
        /// <param name="selector">The jQuery expression for the element to contain the control.</param>
        public Pager(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Pager has no defaults to set beyond those of Control.
            Initialize();
        }
        #endregion ctor

        #region object model

        /// <summary>
        /// Gets or sets the id of the HTML element that hosts this control or the Control that this control owns.
        /// </summary>
        /// <remarks>
        /// If not null, pager will be hidden after initialization and will act as an input for its owner.
        /// <para> For example, if <see cref="Owner"/> is the id of a <see cref="ListBox{T}"/> control,
        /// <see cref="Pager"/> will provide paging for this list box.</para>
        /// </remarks>
        public string Owner { get; set; }

        #endregion object model

        #region override

        /// <summary>
        /// The Pager derives straight from Control but lives in the input client module, so it
        /// repeats the prefix here.
        /// </summary>
        internal override string ClientSubModule
        {
            get
            {
                return "input.";
            }
        }

        private void Initialize()
        {
        }
        #endregion override
    }
}
