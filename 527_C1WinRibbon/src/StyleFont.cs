namespace C1.Win.Ribbon
{
    /// <summary>
    /// Contains enumerate constants for all of the system fonts available in the ribbon, qat, form, dialog, etc.
    /// </summary>
    public enum StyleFont
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        #region FormMetrics
        /// <summary>
        /// Title font
        /// </summary>
        FormTitle,
        #endregion FormMetrics

        #region RibbonMetrics
        /// <summary>
        /// General text font
        /// </summary>
        Text,
        /// <summary>
        /// Font used when drawing label of application button
        /// </summary>
        AppButtonText,
        /// <summary>
        /// Font used when drawing label of mouse-hovering application button
        /// </summary>
        AppButtonHotText,
        /// <summary>
        /// Font used when drawing label of tab group
        /// </summary>
        TabGroup,
        /// <summary>
        /// Font used when drawing label of tab
        /// </summary>
        TabText,
        /// <summary>
        /// Font used when drawing label of mouse-hovering tab
        /// </summary>
        TabHotText,
        /// <summary>
        /// Font used when drawing label of group caption
        /// </summary>
        GroupText,
        /// <summary>
        /// Font used when drawing label of bold text menu
        /// </summary>
        MenuBold,
        /// <summary>
        /// Font used when drawing label of menu header
        /// </summary>
        MenuHeader,
        #endregion RibbonMetrics

        #region DialogMetrics
        /// <summary>
        /// Font used when drawing label of tooltip
        /// </summary>
        Tooltip,
        #endregion DialogMetrics

        #region Others
        /// <summary>
        /// Font used when drawing free text in preview form
        /// </summary>
        FontSample, 
        #endregion

        /// <summary>
        /// Font of the ribbon form's content (C1RibbonForm sets it as the form's font)
        /// </summary>
        FormContent,
    }
}
