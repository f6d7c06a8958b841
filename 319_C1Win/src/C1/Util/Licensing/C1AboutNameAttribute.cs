/*
 * Defines an attribute that attaches a fixed name string to any code element, exposed read-only
 * through AboutName.
 */
using System;
namespace C1.Util.Licensing
{
	/// <summary>
	/// Inherited = false means subclasses of a marked class do not report this attribute through
	/// inherited lookups.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	internal sealed class C1AboutNameAttribute: Attribute
	{
		private string _aboutName;

		public C1AboutNameAttribute(string aboutName)
		{
			_aboutName = aboutName;
		}

		public string AboutName
		{
			get { return _aboutName; }
		}
	}

}
