using System;

namespace C1.FlexMap
{
	/// <summary>
	/// Defines position of label relative to the marker.
	/// </summary>
	[Flags]
	public enum LabelPosition
	{
		/// <summary>
		/// Label is centered on the marker.
		/// </summary>
		Center,
		/// <summary>
		/// Label is placed to the left of the marker.
		/// </summary>
		Left,
		/// <summary>
		/// Label is placed to the right of the marker.
		/// </summary>
		Right,
		/// <summary>
		/// Label is placed above the marker.
		/// </summary>
		Top,
		/// <summary>
		/// Label is placed below the marker.
		/// </summary>
		Bottom
	}

	/// <summary>
	/// Defines mode of visibility of labels.
	/// </summary>
	public enum LabelVisibility
	{
		/// <summary>
		/// Labels are hidden automatically when they don't fit.
		/// </summary>
		AutoHide,
		/// <summary>
		/// Labels are hidden.
		/// </summary>
		Hidden,
		/// <summary>
		/// Labels are visible.
		/// </summary>
		Visible
	}

	/// <summary>
	/// Defines shape of marker.
	/// </summary>
	public enum MarkerShape
	{
		/// <summary>
		/// No shape.
		/// </summary>
		None,
		/// <summary>
		/// Circle.
		/// </summary>
		Circle,
		/// <summary>
		/// Triangle.
		/// </summary>
		Triangle,
		/// <summary>
		/// Square.
		/// </summary>
		Square,
		/// <summary>
		/// Diamond.
		/// </summary>
		Diamond,
		/// <summary>
		/// Star.
		/// </summary>
		Star,
		/// <summary>
		/// Custom shape.
		/// </summary>
		Custom = -1
	}
}
