/*
 * Assembly-level attribute that keeps three URL strings given to its constructor, each replaced by
 * an empty string when null, and exposes them through read-only internal getters.
 */
using System;

namespace C1.Win
{
	[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	internal class C1ProductSupportAttribute : Attribute
	{
		// ** methods
		public C1ProductSupportAttribute(string supportURL, string newsgroupURL, string updatesURL)
		{
			// Null arguments become empty strings, so none of the getters below returns null.
			if (supportURL != null)
				mSupportURL = supportURL;
			else
				mSupportURL = "";
			if (newsgroupURL != null)
				mNewsgroupURL = newsgroupURL;
			else
				mNewsgroupURL = "";
			if (updatesURL != null)
				mUpdatesURL = updatesURL;
			else
				mUpdatesURL = "";
		}
		// ** properties
		internal string SupportURL
		{
			get { return mSupportURL; }
		}
		internal string NewsgroupURL
		{
			get { return mNewsgroupURL; }
		}
		internal string UpdatesURL
		{
			get { return mUpdatesURL; }
		}
		// ** fields
		private string mSupportURL;
		private string mNewsgroupURL;
		private string mUpdatesURL;
	}
}
