using System;

namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Represents a location in a document.
	/// </summary>
	/// <seealso cref="BeldaTorLocation"/>
	/// <seealso cref="BeldaTorTextPosition"/>
	/// <seealso cref="C1FoundPosition"/>
	/// <seealso cref="C1BookmarkPosition"/>
	public abstract class BeldaTorLocation
	{
		#region Constructors

		///<summary>
		/// Initializes a new instance of the BeldaTorLocation class.
		///</summary>
		protected BeldaTorLocation()
		{
		}

		#endregion

		#region Methods

		/// <overloads>Returns a value indicating whether two document location objects are equal.</overloads>
		/// <summary>
		/// Returns a value indicating whether this location object is equal to a specified location object. 
		/// </summary>
		/// <param name="v1">A document location to test for equality to <paramref name="v2"/>. </param>
		/// <param name="v2">A document location to test for equality to <paramref name="v1"/>. </param>
		/// <returns>true if the other parameter is not null and equal to the current location; otherwise, false.</returns>
		public static bool Equals(BeldaTorLocation v1, BeldaTorLocation v2)
		{
			// Two null locations count as equal; a single null never equals a non-null location.
			if(v1 == null && v2 == null) return true;
			// The per-instance Equals decides the rest, so subclasses define what makes two
			// locations the same.
			return v1 != null && v2 != null && v1.Equals(v2);
		}
		#endregion
	}
}
