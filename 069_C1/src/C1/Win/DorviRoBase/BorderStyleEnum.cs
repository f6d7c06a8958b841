using System;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Specifies the border style of an element.
	/// </summary>
    public enum BorderStyleEnum
	{
		/// <summary>
        /// Not set (internal use).
		/// </summary>
		NotSet,
		/// <summary>
        /// No border.
		/// </summary>
		None,
		/// <summary>
		/// Border with an empty fill.
		/// </summary>
		Empty,
		/// <summary>
		/// Border with a solid fill.
		/// </summary>
		Solid,
		/// <summary>
		/// Border with a three-dimensional raised appearance.
		/// </summary>
		Raised,
		/// <summary>
        /// Border with a three-dimensional inset appearance.
		/// </summary>
		Inset,
		/// <summary>
        /// Border with a flattened, three-dimensional raised appearance.
		/// </summary>
		RaisedBevel,
		/// <summary>
        /// Border with a flattened, three-dimensional inset appearance.
		/// </summary>
		InsetBevel,
		/// <summary>
        /// Border with a crease along the edge.
		/// </summary>
		Groove,
		/// <summary>
        /// Border with a small rounded edge.
		/// </summary>
		Fillet,
		/// <summary>
        /// Border with a double line.
		/// </summary>
		Double,
		/// <summary>
		/// Border with a dashed outline.	
		/// </summary>
		Dashed					
	}
}
