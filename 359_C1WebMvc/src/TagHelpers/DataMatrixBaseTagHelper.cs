using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Abstract class for TagHelpers for <see cref="DataMatrixBase"/> controls.
    /// </summary>
    /// <typeparam name="TControl">
    /// Type of Wijmo Data Matrix control which uses this TagHelper.
    /// </typeparam>
    public abstract class DataMatrixBaseTagHelper<TControl> : BarcodeBaseTagHelper<TControl> where TControl : DataMatrixBase
    {
    }
}
