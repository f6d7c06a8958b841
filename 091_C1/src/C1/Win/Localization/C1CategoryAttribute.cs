/*
 * Category attribute whose shown name comes from StringsManager under "Attributes.Category." plus
 * the key, for example "Attributes.Category.Behavior" for the key "Behavior", and is cached after
 * the first lookup.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace C1.Win.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true,
        ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	class C1CategoryAttribute : CategoryAttribute
	{
		private Type _stringsType;
		private string _value;
		private string _defaultValue;
		private readonly string _key;

		/// <summary>
		/// Here the category name is also the key, and there is no default text.
		/// </summary>
		public C1CategoryAttribute(Type stringsType, string categoryName)
			: base(categoryName)
		{
			if (stringsType == null)
				throw new ArgumentException("stringsType");
			_stringsType = stringsType;
			_key = categoryName;
		}

		/// <summary>
		/// The base receives the key, while categoryName is kept as the default passed to the
		/// lookup.
		/// </summary>
		public C1CategoryAttribute(Type stringsType, string key, string categoryName)
			: base(key)
		{
			if (stringsType == null)
				throw new ArgumentException("stringsType");
			_stringsType = stringsType;
			_defaultValue = categoryName;
			_key = key;
		}

		protected override string GetLocalizedString(string value)
		{
			if (_value != null)
				return _value;

			_value = StringsManager.GetCustomString(_stringsType, "Attributes.Category." + _key, _defaultValue);
			// A null lookup falls back to the base localization, then to the raw value, and that
			// result is cached too.
			if (_value == null)
				_value = base.GetLocalizedString(value) ?? value;
			return _value;
		}
	}
}
