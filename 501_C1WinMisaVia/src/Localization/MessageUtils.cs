using System;
using System.Reflection;

namespace C1.Win.MisaVia.Localization
{
	/// <summary>
	/// Binds the scheduler's description keys to its Strings resource type.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class C1DescriptionAttribute : global::C1.Win.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(Strings), key, description)
		{
		}
	}

	/// <summary>
	/// Binds the scheduler's category keys to its Strings resource type.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class C1CategoryAttribute : global::C1.Win.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string categoryName)
			: base(typeof(Strings), categoryName)
		{
		}
	}
}
