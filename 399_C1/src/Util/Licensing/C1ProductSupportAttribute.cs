/*
 * Defines a repeatable attribute for assemblies or classes that holds three strings; because its
 * Obsolete attribute passes true, any use of it is a compile error.
 */
using System;

namespace C1.Util.Licensing
{
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	[Obsolete("This is no longer used, just remove it.", true)]
	internal class C1ProductSupportAttribute : Attribute
	{
		internal readonly string Support;
		internal readonly string NewsGroup;
		internal readonly string Updates;

		/// <summary>
		/// Constructor.
		/// </summary>
		public C1ProductSupportAttribute(string supportURL, string newsgroupURL, string updatesURL)
		{
			// A null or empty argument becomes string.Empty, so none of the three fields is ever
			// null.
			this.Support = string.IsNullOrEmpty(supportURL) ? string.Empty : supportURL;
			this.NewsGroup = string.IsNullOrEmpty(newsgroupURL) ? string.Empty : newsgroupURL;
			this.Updates = string.IsNullOrEmpty(updatesURL) ? string.Empty : updatesURL;
		}
	}
}
