using System;

namespace C1.Silverlight.Maps
{
	#region ** Label Marker Enumerations

	/// <summary>
	/// Defines the label position of <see cref="C1MarkersLayer"/>.
	/// </summary>
	/// <seealso cref="C1MarkersLayer.LabelPosition"/>
	[Flags]
	public enum LabelPosition
	{
		/// <summary>
		/// Specifies absolute center position of the polygon/marker.
		/// </summary>
		Center = 0,

		/// <summary>
		/// Specifies the label of the polygon/marker to show on the left side.
		/// </summary>
		Left = 1,

		/// <summary>
		/// Specifies the label of the polygon/marker to show on the right side.
		/// </summary>
		Right = 2,


		/// <summary>
		/// Specifies the label of the polygon/marker to show on the top side.
		/// </summary>
		Top = 3,


		/// <summary>
		/// Specifies the label of the polygon/marker to show on the bottom side.
		/// </summary>
		Bottom = 4,
	}

	#endregion

}
