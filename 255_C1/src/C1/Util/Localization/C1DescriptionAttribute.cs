using System;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Util.Localization
{
	/// <summary>
	/// Represents the description of a property, event, or extender control.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class C1DescriptionAttribute : DescriptionAttribute  // DescriptionAttribute is not localizable, but it's Description property virtual.
	{
		/// <summary>
		/// The localization key. It is cleared after the first lookup so the lookup runs at most
		/// once per instance.
		/// </summary>
		private string _key;

		/// <devdoc>
		///    <para>Constructs a new instance of the DescriptionAttribute class.</para>
		/// </devdoc>
		public C1DescriptionAttribute(string key)
		{
			_key = key;
			// Until a lookup succeeds the key itself serves as the description.
			DescriptionValue = key;
		}

		public C1DescriptionAttribute(string key, string description)
		{
			_key = key;
			DescriptionValue = description;
		}

		public override string Description
		{
			get
			{
				if (_key != null)
				{
					var descr = LocalizedStrings.GetDescription(_key);
					// When the lookup finds nothing, the description passed to the constructor, or
					// the key, is kept.
					if (descr != null) DescriptionValue = descr;
					_key = null;
				}

				return base.Description;
			}
		}

	}
}
