using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="InputBase"/> TagHelper.
    /// </summary>
    public abstract partial class InputBaseTagHelper<TControl> : ControlTagHelper<TControl>
        where TControl : InputBase
    {
    }
}
