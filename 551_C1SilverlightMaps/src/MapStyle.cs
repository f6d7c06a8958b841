using System.ComponentModel;

namespace C1.Silverlight.Maps
{
    /// <summary>
    /// Specifies the map <see cref="C1Map"/>'s <see cref="VirtualEarthSource"/>  style.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum MapStyle
    {
        /// <summary>
        /// Display 3 dimension maps.
        /// </summary>
        Aerial,
        /// <summary>
        /// Displays satellite imagery with road and popular place-names overlayed.
        /// </summary>
        AerialWithLabels,
        /// <summary>
        /// Displays roads.
        /// </summary>
        Road,
    }
}
