using System;

namespace C1.Win.C1ScrollBar.Style
{
    /// <summary>
    /// Allows to set the properties.
    /// </summary>
    [Serializable]
    public enum StyleConst
    {
        /// <summary>
        /// The constant is not set.
        /// </summary>
        None,

        /// <summary>
        /// Sets the size of the two scroll bar buttons (down / up and left / right arrows).
        /// </summary>
        ButtonSize,

        /// <summary>
        /// Sets the corner size of both scroll bar buttons.
        /// Wnen the corner size is (0,0), there is no rounded corner displayed.
        /// </summary>
        ButtonCorners,

        /// <summary>
        /// Sets the minimum thumb size along the oritation.
        /// </summary>
        MinThumbSize,

        /// <summary>
        /// Sets the thumb padding along the oritation.
        /// </summary>
        ThumbPaddingAlong,

        /// <summary>
        /// Sets the thumb padding aside.
        /// </summary>
        ThumbPaddingAside,

        /// <summary>
        /// Sets the corner size of the thumb. Wnen the corner size is (0,0), 
        /// there is no rounded corner displayed.
        /// </summary>
        ThumbCorners,

        /// <summary>
        /// Sets the scroll bar margin along the orientation.
        /// </summary>
        MarginAlong,

        /// <summary>
        /// Sets the scroll bar inner margin around.
        /// </summary>
        MarginInner,

        /// <summary>
        /// Sets the scroll bar outer margin around.
        /// For now, this attribute is not supported and preserved for the exclusive use of C1 Inc.
        /// </summary>
        MarginOuter,

        /// <summary>
        /// Sets the interval in millisecond of the consecutive move event triggerred when a scroll bar arrow is clicked and pressed.
        /// </summary>
        ArrowScrollInterval,

        /// <summary>
        /// Sets the interval in milli-seconds of the consecutive move event triggerred when a scroll bar track is clicked and pressed.
        /// </summary>
        TrackScrollInterval,

        /// <summary>
        /// Sets the corner size of track. Wnen the corner size is (0,0), there is no rounded corner displayed.
        /// </summary>
        TrackCorners,

        /// <summary>
        /// Sets the initial scrolling delay of the arrow and the track after pressing in milli-seconds.
        /// </summary>
        FirstScrollDelay,

        /// <summary>
        /// Sets the animation duration when mouse enter or leave the scroll bar.
        /// </summary>
        AnimationDuration
    }
}
