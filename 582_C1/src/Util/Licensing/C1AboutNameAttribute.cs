/*
 * Attribute that holds one name string, set once in the constructor and read back through
 * AboutName; it may go on any target and is not inherited.
 */
namespace C1.Util.Licensing
{
	using System;
	using System.Reflection;

	[AttributeUsage(AttributeTargets.All, Inherited = false)]
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	internal sealed class C1AboutNameAttribute : Attribute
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
