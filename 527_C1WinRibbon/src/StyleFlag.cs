namespace C1.Win.Ribbon
{
    /// <summary>
    /// Contains enumerate constants for Boolean constant(form, ribbon, dialog etc) available in the ribbon.
    /// </summary>
    public enum StyleFlag
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        #region FormMetrics
        /// <summary>
        /// TopLevelForm.DisplayBorder is allowed.
        /// </summary>
        TooltipBorder,
        /// <summary>
        /// TopLevelForm.DropShadow is allowed.
        /// </summary>
        TooltipShadow,
        /// <summary>
        /// Not supported.
        /// </summary>
        TooltipRoundedCorners,
        /// <summary>
        /// Window blending(fade-in, fade-out) effect is allowed.
        /// </summary>
        TooltipUseFading, 
        #endregion FormMetrics

        #region RibbonMetrics
        /// <summary>
        /// Padding is added even if baseline is the same when drawing general text.
        /// </summary>
        TextFontPadding,
        /// <summary>
        /// Padding is added even if baseline is the same when drawing label of application button.
        /// </summary>
        AppButtonTextFontPadding,
        /// <summary>
        /// Padding is added even if baseline is the same when drawing label of tab group.
        /// </summary>
        TabGroupFontPadding,
        /// <summary>
        /// Padding is added even if baseline is the same when drawing label of tab.
        /// </summary>
        TabTextFontPadding,
        /// <summary>
        /// Padding is added even if baseline is the same when drawing label of group caption.
        /// </summary>
        GroupTextFontPadding,
        /// <summary>
        /// Padding is added even if baseline is the same when drawing label of MenuBold menu.
        /// </summary>
        MenuBoldFontPadding,
        /// <summary>
        /// Padding is added even if baseline is the same when drawing label of MenuHeader menu.
        /// </summary>
        MenuHeaderFontPadding, 
        #endregion RibbonMetrics
    }
}
