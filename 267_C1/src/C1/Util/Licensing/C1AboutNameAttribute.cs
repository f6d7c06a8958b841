using System;

namespace C1.Util.Licensing
{
	/// <summary>
	/// Specifies the name shown in the about box.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	internal sealed class C1AboutNameAttribute : Attribute
	{
		/// <summary>
		/// Read through AboutName and shown as the product name in the about box.
		/// </summary>
		private string _aboutName;

		public C1AboutNameAttribute(string aboutName)
		{
			_aboutName = aboutName;
		}

		public string AboutName
		{
			get
			{
				return _aboutName;
			}
		}
	}
}
