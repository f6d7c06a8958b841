using System;

namespace C1.Win.C1ScrollBar.Style
{
    /// <summary>
    /// Allows to set the brush properties of the applicable characters that follow the same naming rule: (H|V)(brush)(ButtonType). 
    /// Horizontal and Vertical are vertical and horizontal type of the scroll bar.
    /// ButtonType include: Background, Margin, Button, Thumb, and Track. 
    /// </summary>
    [Serializable]
    public enum StyleBrush
    {
        /// <summary>
        /// The brush is not set.
        /// </summary>
        None,

        /// <summary>
        /// Sets the horizontal scroll bar background brush.
        /// </summary>
        HBackground,

        /// <summary>
        /// Sets the vertical scroll bar background brush.
        /// </summary>
        VBackground,

        /// <summary>
        /// Sets the horizontal scroll bar inner margin brush.
        /// </summary>
        HMarginInner,

        /// <summary>
        /// Sets the vertical scroll bar inner margin brush.
        /// </summary>
        VMarginInner,

        /// <summary>
        /// Sets the horizontal scroll bar button brush.
        /// </summary>
        HButtonNormal,

        /// <summary>
        /// Sets the vertical scroll bar button brush.
        /// </summary>
        VButtonNormal,

        /// <summary>
        /// Sets the horizontal scroll bar button brush of the hot state.
        /// </summary>
        HButtonHot,

        /// <summary>
        /// Sets the vertical scroll bar button brush of the hot state.
        /// </summary>
        VButtonHot,

        /// <summary>
        /// Sets the horizontal scroll bar button brush of the pressed state.
        /// </summary>
        HButtonPressed,

        /// <summary>
        /// Sets the vertical scroll bar button brush of the pressed state.
        /// </summary>
        VButtonPressed,

        /// <summary>
        /// Sets the horizontal scroll bar button brush of the disabled state.
        /// For now, this attribute is not supported and preserved for the exclusive use of C1 Inc.
        /// </summary>
        HButtonDisabled,

        /// <summary>
        /// Sets the vertical scroll bar button brush of the disabled state.
        /// For now, this attribute is not supported and preserved for the exclusive use of C1 Inc.
        /// </summary>
        VButtonDisabled,

        /// <summary>
        /// Sets the horizontal scroll bar button brush of the hover state.
        /// For now, this attribute is not supported and preserved for the exclusive use of C1 Inc.
        /// </summary>
        HButtonHover,

        /// <summary>
        /// Sets the vertical scroll bar button brush of the hover state.
        /// For now, this attribute is not supported and preserved for the exclusive use of C1 Inc.
        /// </summary>
        VButtonHover,

        /// <summary>
        /// Sets the horizontal scroll bar thumb brush.
        /// </summary>
        HThumbNormal,

        /// <summary>
        /// Sets the vertical scroll bar thumb brush.
        /// </summary>
        VThumbNormal,

        /// <summary>
        /// Sets the horizontal scroll bar thumb brush of the hot state.
        /// </summary>
        HThumbHot,

        /// <summary>
        /// Sets the vertical scroll bar thumb brush of the hot state.
        /// </summary>
        VThumbHot,

        /// <summary>
        /// Sets the horizontal scroll bar thumb brush of the pressed state.
        /// </summary>
        HThumbPressed,

        /// <summary>
        /// Sets the vertical scroll bar thumb brush of the pressed state.
        /// </summary>
        VThumbPressed,
        
        /// <summary>
        /// Sets the horizontal scroll bar thumb brush of the hover state.
        /// For now, this attribute is not supported and preserved for the exclusive use of C1 Inc.
        /// </summary>
        HThumbHover,

        /// <summary>
        /// Sets the vertical scroll bar thumb brush of the hover state.
        /// For now, this attribute is not supported and preserved for the exclusive use of C1 Inc.
        /// </summary>
        VThumbHover,

        /// <summary>
        /// Sets the horizontal scroll bar track brush.
        /// </summary>
        HTrackNormal,

        /// <summary>
        /// Sets the vertical scroll bar track brush.
        /// </summary>
        VTrackNormal,

        /// <summary>
        /// Sets the horizontal scroll bar track brush of the hot state.
        /// </summary>
        HTrackHot,

        /// <summary>
        /// Sets the vertical scroll bar track brush of the hot state.
        /// </summary>
        VTrackHot,

        /// <summary>
        /// Sets the horizontal scroll bar track brush of the pressed state.
        /// </summary>
        HTrackPressed,

        /// <summary>
        /// Sets the vertical scroll bar track brush of the pressed state.
        /// </summary>
        VTrackPressed,

        /// <summary>
        /// Sets the horizontal scroll bar track brush of the disabled state.
        /// For now, this attribute is not supported and preserved for the exclusive use of C1 Inc.
        /// </summary>
        HTrackDisabled,

        /// <summary>
        /// Sets the vertical scroll bar track brush of the disabled state.
        /// For now, this attribute is not supported and preserved for the exclusive use of C1 Inc.
        /// </summary>
        VTrackDisabled,

        /// <summary>
        /// Sets the horizontal scroll bar track brush of the hover state.
        /// For now, this attribute is not supported and preserved for the exclusive use of C1 Inc.
        /// </summary>
        HTrackHover,

        /// <summary>
        /// Sets the vertical scroll bar track brush of the hover state.
        /// For now, this attribute is not supported and preserved for the exclusive use of C1 Inc.
        /// </summary>
        VTrackHover
    }
}
