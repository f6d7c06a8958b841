using System;
using System.Security.Permissions;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Defines an abstract base class for all classes that represent a hyperlink target.
	/// </summary>
	public abstract class C1LinkTarget : ICloneable
	{
		/// <summary>
		/// Gets URL for which this object is defined.
		/// </summary>
		public abstract string URL{get;}

		/// <summary>
		/// Gets a string that defines the target in PDF output.
		/// </summary>
		public abstract string PdfURL{get;}

		/// <summary>
		/// Initializes a new default instance of the <see cref="C1LinkTarget"/> class.
		/// </summary>
		public C1LinkTarget()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1LinkTarget"/> class.
		/// </summary>
		/// <param name="destInfo">Destination info; not used by this class.</param>
		public C1LinkTarget(string destInfo)
		{
		}

		/// <summary>
		/// Returns null; derived classes return a copy of themselves.
		/// </summary>
		public virtual Object Clone()
		{
			// Derived classes that do not override Clone return null, so callers need to handle a
			// null copy.
			return null;
		}

		#region ** Helper methods

		/// <summary>
		/// These short tags identify the type in stored data. They must match GetTargetTypeFromTag
		/// in both directions, so changing a tag breaks data that was already written. Subclasses
		/// get null, because the exact type is compared.
		/// </summary>
		internal static string GetTargetTypeTag(object o)
		{
			Type type = o.GetType();
			if (type == typeof(C1LinkTargetAnchor)) return "da";
			if (type == typeof(C1LinkTargetExternalAnchor)) return "dda";
			if (type == typeof(C1LinkTargetFile)) return "de";
			if (type == typeof(C1LinkTargetUser)) return "du";
			if (type == typeof(C1HyperlinkTextAttrs)) return "htat";
			if (type == typeof(C1LinkTargetPage)) return "pg";
			return null;
		}

		/// <summary>
		/// An unknown or null tag returns null, not an exception.
		/// </summary>
		internal static Type GetTargetTypeFromTag(string tag)
		{
			switch (tag)
			{
				case "da":
					return typeof(C1LinkTargetAnchor);
				case "dda":
					return typeof(C1LinkTargetExternalAnchor);
				case "de":
					return typeof(C1LinkTargetFile);
				case "htat":
					return typeof(C1HyperlinkTextAttrs);
				case "du":
					return typeof(C1LinkTargetUser);
				case "pg":
					return typeof(C1LinkTargetPage);
				default:
					return null;
			}
		}
		#endregion
	}
}
