using GrapeCity.Common;

namespace C1.Xaml
{
    #region enum

    /// <summary>
    /// Specifies the popup/dropdown direction.
    /// </summary>
    public enum DropDownDirection
    {
        /// <summary>
        /// The popup/dropdown will be shown next to the control.
        /// If there is not enough space, the popup/dropdown will be shown in opposite direction.
        /// </summary>
        BelowOrAbove,
        /// <summary>
        /// The popup/dropdown will be shown on top of the control.
        /// If there is not enough space, the popup/dropdown will be shown in opposite direction.
        /// </summary>
        AboveOrBelow,
        /// <summary>
        /// The popup/dropdown will be shown next to the control.
        /// </summary>
        ForceBelow,
        /// <summary>
        /// The popup/dropdown will be shown on top of the control.
        /// </summary>
        ForceAbove
    }

    #endregion
}
