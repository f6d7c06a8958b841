using System;

namespace C1.Util.DLL2XSD
{
	/// <summary>
	/// Marks a class to be exported to XML
	/// </summary>
	[
	AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum |AttributeTargets.Property | AttributeTargets.Event, Inherited = true, AllowMultiple = false)
	]
	internal class IntellisenseAttribute : Attribute
	{
		private bool _needsIntellisense = false;
		private bool _topLevel = false;

		/// <summary>
		/// Mark as not to be exported to XML
		/// </summary>
		public IntellisenseAttribute()
		{
		}
		/// <summary>
		/// Mark as class to be exported to XML
		/// </summary>
		/// <param name="needsIntellisense"></param>
		public IntellisenseAttribute(bool needsIntellisense)
		{
			_needsIntellisense = needsIntellisense;
			// by default a member should not be a Top level member
			_topLevel = false;
		}

		/// <summary>
		/// Mark as class to be exported to XML
		/// </summary>
		/// <param name="intellisense"></param>
		public IntellisenseAttribute(IntellisenseAttribute intellisense)
		{
			// TopLevel is not copied from the source attribute and stays false.
			_needsIntellisense = intellisense.NeedsIntelliense;
		}


		/// <summary>
		/// Convenience member for single yes.
		/// </summary>
		public static readonly IntellisenseAttribute Yes = new IntellisenseAttribute(true);

		/// <summary>
		/// Convenience member for single no.
		/// </summary>
		public static readonly IntellisenseAttribute No = new IntellisenseAttribute(false);

		/// <summary>
		/// Indicates if the marked class should exported to XML
		/// </summary>
		public bool NeedsIntelliense
		{
			get
			{
				return _needsIntellisense;
			}
		}
		/// <remarks>
		/// <para>Some members will most likely not be toplevel member of a class that 
		/// means it is not a Component of the class. These members should be marked as false.
		/// </para>
		/// </remarks>
		public bool TopLevel
		{
			get{ return _topLevel;}
			set{ _topLevel = value;}
		}

		/// <summary>
		/// Returns a unique ID for this Attribute instance.
		/// </summary>
		public override object TypeId
		{
			get
			{
				// The instance hash code is the TypeId, so several instances on one member are
				// kept apart instead of being treated as one attribute type.
				return GetHashCode();
			}
		}

		/// <summary>
		/// Default to no request for Intelliesense
		/// </summary>
		/// <returns></returns>
		public override bool IsDefaultAttribute()
		{
			// An attribute with NeedsIntelliense false counts as the default.
			return _needsIntellisense == false;
		}

		/// <summary>
		/// Compare the attributes
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Match(object obj)
		{
			// Match compares only NeedsIntelliense; TopLevel is ignored.
			IntellisenseAttribute intellisense = obj as IntellisenseAttribute;
			if(intellisense == null)
				return false;
			if(intellisense.NeedsIntelliense != _needsIntellisense)
				return false;
			return true;
		}
	}
}
