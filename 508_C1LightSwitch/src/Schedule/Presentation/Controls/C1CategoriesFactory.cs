/*
 * Registers, through MEF, an IControlFactory for the C1Categories control id. The factory parses
 * its DataTemplate from the XAML string on first access and caches it. No display-mode template is
 * supplied, so GetDisplayModeDataTemplate returns null.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;
using Microsoft.LightSwitch.Presentation;

namespace C1.LightSwitch.Schedule.Presentation.Controls
{
	[ControlFactory("C1.LightSwitch.Schedule:C1Categories")]
	[Export(typeof(IControlFactory))]
	class C1CategoriesFactory : IControlFactory
	{
		#region ** fields

		private const string ControlTemplate = "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:ctl=\"clr-namespace:C1.LightSwitch.Schedule.Presentation.Controls;assembly=C1.LightSwitch.Schedule.Client\"><ctl:C1Categories/></DataTemplate>";
		private DataTemplate dataTemplate;

		#endregion

		#region ** IControlFactory Members

		public DataTemplate DataTemplate
		{
			get
			{
				if (dataTemplate == null)
				{
					// If the parsed XAML is not a DataTemplate, the field stays null and parsing
					// is retried on the next access.
					dataTemplate = XamlReader.Load(ControlTemplate) as DataTemplate;
				}
				return dataTemplate;
			}
		}

		public DataTemplate GetDisplayModeDataTemplate(IContentItem contentItem)
		{
			return null;
		}

		#endregion
	}
}
