using System;
using System.ComponentModel;

namespace C1.Silverlight.Maps
{
	#region ** Enumerations

	/// <summary>
	/// Specifies the <see cref="C1MapLegend"/>'s long and lat format.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use the LongLatFormat instead.")]
	public enum LatLongFormat
	{
		/// <summary>
		/// Signed degrees.
		/// </summary>
        SignedDegrees,
		/// <summary>
		/// Degrees and minutes.
		/// </summary>
        DegreesMinutes,
		/// <summary>
		/// Degrees, minutes and seconds.
		/// </summary>
        DegreesMinutesSeconds
	}


    /// <summary>
    /// Specifies the <see cref="C1MapLegend"/>'s long and lat format.
    /// </summary>
    public enum LongLatFormat
    {
        /// <summary>
        /// Signed degrees.
        /// </summary>
        SignedDegrees,
        /// <summary>
        /// Degrees and minutes.
        /// </summary>
        DegreesMinutes,
        /// <summary>
        /// Degrees, minutes and seconds.
        /// </summary>
        DegreesMinutesSeconds
    }

	#endregion
}
