/*
 * Assembly-level attribute that splits a GUID list on commas, spaces and semicolons, and sets
 * HasDotNet, HasAspNet or HasMobile when one of three fixed GUIDs appears. Matching uses exact,
 * case-sensitive string equality, so braces or different letter case do not match.
 */
namespace Bridge.Win
{
	using System;

	[AttributeUsageAttribute(
		 AttributeTargets.Assembly
		, Inherited=false
		, AllowMultiple=false)]
	internal class StudioSupportAttribute
		: Attribute
	{
		static internal bool IsKnownStudioGuid(string guid)
		{
			// A null argument returns false before any comparison.
			return (guid != null) &&
				(guid.Equals("21B11D57-9478-420e-A2B2-4C6AAEF98E46") ||
				 guid.Equals("08F7D405-7096-4b5f-A288-F749B8C83E6A") ||
				 guid.Equals("5C114645-719C-4545-891F-1DE9152952A4"));
		}

		internal bool HasKnownStudio()
		{
			// When the constructor received null, _designerGuids stays null and this loop throws.
			foreach (string guid in _designerGuids)
			{
				if (IsKnownStudioGuid(guid))
					return true;
			}
			return false;
		}

		private bool IsEmptyOrValidGuid(string guid)
		{
			return (guid.Length == 0) || IsKnownStudioGuid(guid);
		}

		private string[] _designerGuids = null;
		internal bool HasDotNet = false;
		internal bool HasAspNet = false;
		internal bool HasMobile = false;

		public StudioSupportAttribute(string studioGUIDs)
		{
			if (studioGUIDs != null)
			{
				// Adjacent separators leave empty entries: "a, b" splits into "a", "" and "b".
				_designerGuids = studioGUIDs.Split(new char[] {',', ' ', ';'});

				foreach (string guid in _designerGuids)
				{
					if (guid.Equals("21B11D57-9478-420e-A2B2-4C6AAEF98E46"))
						HasDotNet = true;
					else if (guid.Equals("08F7D405-7096-4b5f-A288-F749B8C83E6A"))
						HasAspNet = true;
					else if (guid.Equals("5C114645-719C-4545-891F-1DE9152952A4"))
						HasMobile = true;
				}
			}
		}

		internal string FirstStudioGuid
		{
			get 
			{
				if (_designerGuids == null)
					return null;
				// Split always returns at least one element, so index 0 exists whenever the array
				// is set.
				return _designerGuids[0] as string;
			}
		}

		internal string[] AllStudioGuids
		{
			get
			{
				return (string[])_designerGuids.Clone();
			}
		}
	}
}
