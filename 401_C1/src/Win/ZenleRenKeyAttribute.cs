/*
 * Assembly-level attribute that splits a delimited string into pieces and compares each piece with
 * three fixed values. The constructor sets one flag per fixed value it finds, and guidCheck
 * reports whether any stored piece matches one of them.
 */
using System;

namespace C1.Win
{
	[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	internal class ZenleRenKeyAttribute : Attribute
	{
		//** methods
		internal static bool sguidCheck(string studioGUID)
		{
			return ((studioGUID != null) && (studioGUID.Equals("21B11D57-9478-420e-A2B2-4C6AAEF98E46") || studioGUID.Equals("08F7D405-7096-4b5f-A288-F749B8C83E6A") || studioGUID.Equals("5C114645-719C-4545-891F-1DE9152952A4")));
		}
		internal bool guidCheck()
		{
			foreach (string id in mStudioGUIDs)
			{
				if (sguidCheck(id))
					return true;
			}
			return false;
		}
		private bool paramCheck(string studioGUID)
		{
			return ((studioGUID.Length == 0) || sguidCheck(studioGUID));
		}
		public ZenleRenKeyAttribute(string studioGUIDs)
		{
			if (studioGUIDs != null)
			{
				// Split keeps empty entries, so "a, b" yields three pieces: "a", an empty string
				// and "b".
				mStudioGUIDs = studioGUIDs.Split(new char[]{',', ' ', ';'});
				foreach (string id in mStudioGUIDs)
				{
					if (id.Equals("21B11D57-9478-420e-A2B2-4C6AAEF98E46"))
						mAllowWinForms = true;
					else if (id.Equals("08F7D405-7096-4b5f-A288-F749B8C83E6A"))
						mAllowWebForms = true;
					else if (id.Equals("5C114645-719C-4545-891F-1DE9152952A4"))
						mAllowMobileForms = true;
				}
			}
		}
		// ** properties
		internal string StudioGUID
		{
			get
			{ 
				// Null only when the constructor got null; otherwise Split returns at least one
				// element, so index 0 exists.
				if (mStudioGUIDs == null)
					return null;
				else
					return mStudioGUIDs[0];
			}
		}
		internal string[] StudioGUIDs
		{
			get { return (string[])mStudioGUIDs.Clone(); }
		}
		// ** fields
		private string[] mStudioGUIDs;
		internal bool mAllowWinForms;
		internal bool mAllowWebForms;
		internal bool mAllowMobileForms;
	}
}
