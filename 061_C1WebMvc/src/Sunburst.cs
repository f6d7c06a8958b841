using System.Web.Mvc;
using static C1.Web.Mvc.WebResources.Definitions;
using C1.Web.Mvc.Localization;

namespace C1.Web.Mvc
{    
    /// <summary>
    /// Represents radial hierarchical charts.
    /// </summary>
    public class Sunburst<T> : FlexPieBase<T>
    {
        /// <summary>
        /// Sunburst chart builder; ChildItemsPath names the property that holds each item's
        /// children.
        /// </summary>
        public Sunburst(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        #region Ctors

        void Initialize()
        {
        }        

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the binding for the chart.
        /// </summary>
        public override string BindingName { get; set; }

        /// <summary>
        /// Gets or sets the name of the property used to generate child items.
        /// </summary>
        public string ChildItemsPath { get; set; }

        #endregion

        #region Implementation

        internal override string ClientSubModule
        {
            // Created under the hierarchical chart namespace, not the flat chart namespace.
            get { return "chart.hierarchical."; }
        }
        #endregion
    }
}
