using System.Diagnostics.CodeAnalysis;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    #region enum

    /// <summary>
    /// Determines what the brush does when the <see cref="P:KeyValue"/> is outside the range of <see cref="P:Minimum"/> and <see cref="P:Maximum"/> limit.
    /// </summary>
    public enum BrushBuilderExtrapolationMethod
    {
        /// <summary>
        /// The brush maps the key value to one of the key values.
        /// </summary>
        Absolute,
    }

    #endregion
}
