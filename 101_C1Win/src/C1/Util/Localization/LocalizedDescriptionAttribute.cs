using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
	/// <summary>
	/// DescriptionAttribute that supports localization.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		string liKey = null;
		
		/// <summary>
		/// Initializes a new instance of the LocalizedDescriptionAttribute class.
		/// The resource provided in the key is used for descriptions.
		/// </summary>
		/// <param name="key">The key to use when getting res. For example "C1Item.Text.Description".</param>
		public LocalizedDescriptionAttribute(string key)
		{
			liKey = key;
			base.DescriptionValue = key;
		}
		
		/// <summary>
		/// Initializes a new instance of the LocalizedDescriptionAttribute class.
		/// The value of the resource provided in the key is used for descriptions.
		/// </summary>
		/// <param name="key">The key to use when getting res. For example "C1Item.Text.Description".</param>
		/// <param name="description">The "default" description.</param>
		public LocalizedDescriptionAttribute(string key, string description)
		{
			liKey = key;
			base.DescriptionValue = description;
		}

		/// <summary>
		/// Gets the resource from the current culture.
		/// </summary>
		public override string Description
		{
			get
			{
				// The lookup runs once; clearing liKey caches the result for later reads.
				if (liKey != null)
				{					
					string str = LocalizationLookup.GetDescription(liKey);
					// When no resource exists, the key, or the given default description, is kept.
					if (str != null)
						base.DescriptionValue = str;
					liKey = null;
				}
				return base.Description;
			}
		}
	}
}
