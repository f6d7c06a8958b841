/*
 * Component-model attributes whose values are resolved at runtime: one picks its default by
 * licensing state, and two look up their description or display name in the settings resource
 * table by key.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.MellaTro;


namespace C1.MellaTro
{
	#region DefaultValueLicAttribute

	internal class DefaultValueLicAttribute : DefaultValueAttribute
	{
		/// <summary>
		/// The licensed value is used only when a license object exists and its trial has not
		/// expired; otherwise the unlicensed value becomes the default, fixed when the attribute is
		/// constructed.
		/// </summary>
		public DefaultValueLicAttribute(object licValue, object unlicValue)
			: base(MellaTro.Lic != null && !MellaTro.Lic.IsTrialExpired ? licValue : unlicValue)
		{ }
	}
	#endregion

	#region DescriptionResxAttribute

	internal class DescriptionResxAttribute : System.ComponentModel.DescriptionAttribute
	{
		private string _resourceName;
		private bool _isLoaded;

		public DescriptionResxAttribute(string resourceName)
		{
			_resourceName = resourceName;
		}

		public override string Description
		{
			get
			{
				// The lookup runs once, on first read; a missing key leaves the description null
				// and is not retried, because the flag is already set.
				if (!_isLoaded)
				{
					_isLoaded = true;
					DescriptionValue = C1.MellaTro.Properties.SettingsResources.ResourceManager.GetString(_resourceName);
				}
				return base.Description;
			}
		}
	}
	#endregion

	#region DisplayNameResxAttribute

	internal class DisplayNameResxAttribute : System.ComponentModel.DisplayNameAttribute
	{
		private string _resourceName;
		private bool _isLoaded;

		public DisplayNameResxAttribute(string resourceName)
		{
			_resourceName = resourceName;
		}

		public override string DisplayName
		{
			get
			{
				// Same one-time lazy lookup as DescriptionResxAttribute, here filling the display
				// name.
				if (!_isLoaded)
				{
					_isLoaded = true;
					DisplayNameValue = C1.MellaTro.Properties.SettingsResources.ResourceManager.GetString(_resourceName);
				}
				return base.DisplayName;
			}
		}
	}
	#endregion
}
