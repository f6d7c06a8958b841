using System;
using C1.FenleVel;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Represents the <see cref="Length"/> that specified auto width.
	/// </summary>
	[Serializable]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class LengthAuto : LengthBase
	{
		internal LengthAuto()
		{
		}

		/// <summary>
		/// Determines whether the specified object is equal to the stored value.
		/// </summary>
		/// <param name="obj">The object to compare with the current <see cref="LengthAuto"/>.</param>
		/// <returns>True if the specified object is equal to the stored value.</returns>
		public override bool Equals(object obj)
		{
			// Every LengthAuto equals every other, because it carries no value. Other kinds of
			// object are left to the base comparison.
			return (obj is LengthAuto || base.Equals(obj));
		}


		/// <summary>
		/// Returns a hash code for the current <see cref="LengthAuto"/>.
		/// </summary>
		/// <returns>Returns a hash code for the current <see cref="LengthAuto"/>.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2303:Do not hardcode locale-specific strings as generic exception messages", Justification = "Internal API")]
		public override int GetHashCode()
		{
			// The hash comes from the base class. Two equal instances stay consistent only if the
			// base hash is equal for both.
			return base.GetHashCode();
		}

		/// <summary>
		/// Converts the current <see cref="LengthAuto"/> to the <see cref="String"/>.
		/// </summary>
		/// <returns>The <see cref="String"/> which converted from the <see cref="LengthAuto"/>.</returns>
		public override string ToString()
		{
			// The text is fixed, since an auto length has no number or unit to show.
			return "auto";
		}
	}
}
