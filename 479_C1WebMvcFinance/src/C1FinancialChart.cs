using System;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc.Finance
{
    using Definitions = WebResources.Definitions;

    /// <exclude/>
    [ScriptsAttribute(typeof(Definitions.FinancialChart))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class C1FinancialChart // backwards-compatibility
    {
    }
}
