namespace C1.Win.BrateTra
{
	using System;

	/// <summary>
	/// The grid's category attribute in the short form the newer files use (<c>[C1Category("Behavior")]</c>): its
	/// text is looked up in <see cref="RuntimeStrings"/>. Written from its callers (ValidationRules.cs); the
	/// long forms are kept, as this name is found before C1.Win.Localization's in the grid's namespace.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string categoryName) : base(typeof(RuntimeStrings), categoryName) { }
		public C1CategoryAttribute(Type stringsType, string categoryName) : base(stringsType, categoryName) { }
		public C1CategoryAttribute(Type stringsType, string key, string categoryName) : base(stringsType, key, categoryName) { }
	}

	/// <summary>
	/// The grid's description attribute in the short form (<c>[C1Description(key, text)]</c>), looked up in
	/// <see cref="RuntimeStrings"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description) : base(typeof(RuntimeStrings), key, description) { }
		public C1DescriptionAttribute(Type stringsType, string key, string description) : base(stringsType, key, description) { }
	}
}
