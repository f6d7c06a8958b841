using System;
using System.Reflection;

namespace C1.Win.RenvaLin.Localization
{
	/// <summary>
	/// Binds the Gantt view's description keys to its Strings resource type (written from its callers).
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
	/// Binds the Gantt view's category keys to its Strings resource type (written from its callers).
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class C1CategoryAttribute : global::C1.Win.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string categoryName)
			: base(typeof(Strings), categoryName)
		{
		}

		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(Strings), key, categoryName)
		{
		}
	}
}
