using System;
using System.ComponentModel;
using C1.Web.Mvc.Sheet.WebResources.ResourceDefinitions;
using C1.Web.Mvc.WebResources;


namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Instances of FlexSheet javascript and CSS resources.
    /// </summary>
    [Scripts(typeof(WebResources.Definitions.FlexSheet))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class C1FlexSheet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1FlexSheet"/> class.
        /// </summary>
        protected C1FlexSheet()
        {
        }
    }

    /// <summary>
    /// Instances of FormulaBar javascript and CSS resources.
    /// </summary>
    [Scripts(typeof(WebResources.Definitions.FormulaBar))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class C1FormulaBar
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1FormulaBar"/> class.
        /// </summary>
        protected C1FormulaBar()
        {
        }
    }
}
