using System;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums

	/// <summary>
	/// Specifies how a dropdown window is attached relative to the editor control.
	/// </summary>
	[Serializable]
	internal enum AttachAlignment
	{
		/// <summary>
		/// Attach to the left side middle.
		/// </summary>
		Left = 256,
		/// <summary>
		/// Attach to the left side top.
		/// </summary>
		LeftTop = Left + 1,
		/// <summary>
		/// Attach to the left side middle.
		/// </summary>
		LeftMiddle = Left + 2,
		/// <summary>
		/// Attach to the left side bottom.
		/// </summary>
		LeftBottom = Left + 3,
		/// <summary>
		/// Attach to the top middle.
		/// </summary>
		Top = 0,
		/// <summary>
		/// Attach to the top left.
		/// </summary>
		TopLeft = Top + 1,
		/// <summary>
		/// Attach to the top center.
		/// </summary>
		TopCenter = Top + 2,
		/// <summary>
		/// Attach to the top right.
		/// </summary>
		TopRight = Top + 3,
		/// <summary>
		/// Attach to the right side middle.
		/// </summary>
		Right = 512,
		/// <summary>
		/// Attach to the right side top.
		/// </summary>
		RightTop = Right + 1,
		/// <summary>
		/// Attach to the right side middle.
		/// </summary>
		RightMiddle = Right + 2,
		/// <summary>
		/// Attach to the right side bottom.
		/// </summary>
		RightBottom = Right + 3,
		/// <summary>
		/// Attach to the bottom middle.
		/// </summary>
		Bottom = 1024,
		/// <summary>
		/// Attach to the bottom left.
		/// </summary>
		BottomLeft = Bottom + 1,
		/// <summary>
		/// Attach to the bottom center.
		/// </summary>
		BottomCenter = Bottom + 2,
		/// <summary>
		/// Attach to the bottom right.
		/// </summary>
		BottomRight = Bottom + 3
	}
	#endregion
}
