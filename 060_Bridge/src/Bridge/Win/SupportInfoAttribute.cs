/*
 * Assembly-level attribute holding support, newsgroup and updates address strings; a null argument
 * is stored as an empty string, so none of the three getters returns null.
 */
namespace Bridge.Win
{
	using System;

	[AttributeUsageAttribute(
		 AttributeTargets.Assembly
		, Inherited=false
		, AllowMultiple=false)]
	internal class SupportInfoAttribute
		: Attribute
	{
		private string _supportURL;
		private string _newsgroupURL;
		private string _updatesURL;

		public SupportInfoAttribute(
			string supportURL, string newsgroupURL, string updatesURL)
		{
			// Normalizing here lets readers test Length or concatenate without their own null
			// checks.
			if (supportURL != null)
				_supportURL = supportURL;
			else
				_supportURL = "";

			if (newsgroupURL != null)
				_newsgroupURL = newsgroupURL;
			else
				_newsgroupURL = "";

			if (updatesURL != null)
				_updatesURL = updatesURL;
			else
				_updatesURL = "";

		}

		internal string SupportUrl
		{
			get { return _supportURL; }
		}

		internal string NewsgroupUrl
		{
			get { return _newsgroupURL; }
		}

		internal string UpdatesUrl
		{
			get { return _updatesURL; }
		}
	}
}
