// Written from its caller (FlexSheet's obsolete <c1-flex-sheet-resources> tag derives from it): the tag of a resource
// manager, which renders the manager's script references as the other component tags render theirs.
using System;
using System.ComponentModel;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// The base of the tags of the resource managers.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use <c1-scripts> instead.")]
    public abstract class WebResourcesManagerBaseTagHelper<TControl> : ComponentTagHelper<TControl>
        where TControl : WebResourcesManagerBase
    {
    }
}
