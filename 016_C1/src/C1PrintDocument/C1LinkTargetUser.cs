using System;
using System.Drawing.Design;

namespace C1.C1PrintDocument
{
	#region ** C1LinkTargetUser
	/// <summary>
	/// Represents a hyperlink target of which application does not know anything.
	/// </summary>
	/// <remarks>
	/// Derive from this class to create your own sort of link targets.
	/// </remarks>
	public class C1LinkTargetUser : C1LinkTarget
	{
		/// <summary>
		/// Initializes a new default instance of the <see cref="C1LinkTargetUser"/> class.
		/// </summary>
		public C1LinkTargetUser()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1LinkTargetUser"/> class.
		/// </summary>
		/// <remarks>
		/// For compatibility only.
		/// </remarks>
		/// <param name="destInfo">User-defined string; not used by this class.</param>
		public C1LinkTargetUser(string destInfo)
		{
		}


		#region ** overrides
		/// <summary>
		/// Clones this instance into a new <see cref="C1.C1PrintDocument.C1LinkTargetUser"/> object.
		/// </summary>
		public override object Clone()
		{
			// The clone carries no state, because the class keeps none; subclasses that hold data
			// have to override this.
			return new C1LinkTargetUser();
		}

		/// <summary>
		/// Returns an empty string since it is not used for this link target.
		/// </summary>
		public override string URL
		{
			get
			{
				// Empty rather than null, so callers can use the value without a null check.
				return String.Empty;
			}
		}

		/// <summary>
		/// Returns an empty string since it is not used for this link target.
		/// </summary>
		public override string PdfURL
		{
			get
			{
				return String.Empty;
			}
		}
		#endregion
	}
	#endregion
}
