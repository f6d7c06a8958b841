namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Specifies the ZoomMode enabled to FlexGrid Control. 
    /// </summary>
    public enum GridZoomMode
    {
        /// <summary>
        /// No Zoom support in FlexGrid.
        /// </summary>
        Disabled,
        /// <summary>
        /// Enable Zoom Support in FlexGrid.
        /// </summary>
        Enabled
    }
}
