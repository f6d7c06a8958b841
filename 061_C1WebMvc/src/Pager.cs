/*
 * Declares a pager control built from an HtmlHelper and an optional selector; its only own setting
 * is the Owner string, and it uses the input scripts and client sub-module.
 */
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    [Scripts(typeof(Input))]
    public class Pager : Control
    {
        public Pager(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // Initialize is empty, so a new Pager keeps only the defaults set by the base Control.
            Initialize();
        }

        #region Ctors

        void Initialize()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The element to which this instance owns
        /// </summary>
        public string Owner { get; set; }
        #endregion

        #region Implementation

        internal override string ClientSubModule
        {
            get { return "input."; }
        }
        #endregion
    }
}
