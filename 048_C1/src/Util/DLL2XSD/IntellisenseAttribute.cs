/*
 * Attribute marking classes, enums, properties and events as needing intellisense or not, with Yes
 * and No as shared instances. Match compares only the flag, and a false flag counts as the default
 * value.
 */
namespace C1.Util.DLL2XSD
{
	using System;
	
	/// <summary>
	/// Marks whether a type or member needs intellisense.
	/// </summary>
	[AttributeUsageAttribute(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Event, Inherited=true, AllowMultiple=false)]
	internal class IntellisenseAttribute : Attribute
	{
		private bool _needsIntellisense;
		private bool _topLevel;
		public static readonly IntellisenseAttribute Yes = new IntellisenseAttribute(true);
		public static readonly IntellisenseAttribute No = new IntellisenseAttribute(false);

		public IntellisenseAttribute()
		{
		}

		public IntellisenseAttribute(bool needsIntellisense)
		{
			_needsIntellisense = needsIntellisense;
			_topLevel = false;
		}

		/// <summary>
		/// Copies only the flag from the given attribute, so TopLevel starts false here.
		/// </summary>
		public IntellisenseAttribute(IntellisenseAttribute intellisense)
		{
			_needsIntellisense = intellisense.NeedsIntelliense;
		}

		public bool NeedsIntelliense
		{
			get 
			{
				return _needsIntellisense;
			}
		}

		public bool TopLevel
		{
			get 
			{
				return _topLevel;
			}
			set
			{
				_topLevel = value;
			}
		}

		public override object TypeId
		{
			get
			{
				// Each instance gets its own hash-based id.
				return this.GetHashCode();
			}
		}

		public override bool IsDefaultAttribute()
		{
			return (!_needsIntellisense);
		}

		public override bool Match(object obj)
		{
			IntellisenseAttribute o = obj as IntellisenseAttribute;
			if (o == null)
			{
				return false;
			}
			// TopLevel plays no part in matching, so two attributes differing only in TopLevel
			// match.
			if(o.NeedsIntelliense != _needsIntellisense)
			{
				return false;
			}
			return true;
		}

	}
}
