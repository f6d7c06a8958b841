using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace C1.Silverlight.Maps
{
    /// <summary>
    /// Maps virtual source interface.
    /// </summary>
    public interface IMapVirtualSource
    {
        /// <summary>
        /// Requests the specified min zoom.
        /// </summary>
        /// <param name="minZoom">The min zoom.</param>
        /// <param name="maxZoom">The max zoom.</param>
        /// <param name="lowerLeft">The lower left.</param>
        /// <param name="upperRight">The upper right.</param>
        /// <param name="callback">The callback.</param>
        void Request(double minZoom, double maxZoom, Point lowerLeft, Point upperRight, Action<ICollection> callback);
    }
}
