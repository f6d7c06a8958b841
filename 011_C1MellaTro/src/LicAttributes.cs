/*
 * Defines two design-time attributes. One picks its default value from the engine's IsPro result,
 * once, at construction. The other fetches its description text from SettingsResources by resource
 * name.
 */
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using C1.MellaTro.Properties;
using System.Resources;

namespace C1.MellaTro
{
	internal class DefaultValueLicAttribute:DefaultValueAttribute
	{
		/// <summary>
		/// Takes licValue when an engine exists and IsPro() returns false, and unlicValue
		/// otherwise.
		/// </summary>
		public DefaultValueLicAttribute(object licValue, object unlicValue) :
			base((MellaTro.Engine != null && !MellaTro.Engine.IsPro())? licValue : unlicValue)
		{}
	}

	internal class DescriptionResxAttribute:DescriptionAttribute
	{
		private string _resourceName;
		private bool _isValueSetted;

		public DescriptionResxAttribute(string resourceName):base()
		{
			_resourceName = resourceName;
			
		}

		public override string Description
		{
			get
			{
				if (!_isValueSetted)
				{
					_isValueSetted = true;
					// Looked up only on the first read. Later reads return the stored text, even
					// if the lookup gave null.
					DescriptionValue = SettingsResources.ResourceManager.GetString(_resourceName);
				}
				return base.Description;
			}
		}
	}
}
