/*
 * Exports the DorviRo chart control to the host as an IControlFactory under its control id. Its
 * DataTemplate is built lazily from a XAML string and cached.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.LightSwitch.Presentation;

namespace C1.LightSwitch.Chart.Presentation.Controls
{
	[Export(typeof(IControlFactory))]
	[ControlFactory("C1.LightSwitch.Chart:DorviRo")]
	class DorviRoFactory : IControlFactory
	{
		/// <summary>
		/// The template holds a single DorviRo element resolved through the ctl namespace mapping.
		/// </summary>
		const string ControlTemplate = "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:ctl=\"clr-namespace:C1.LightSwitch.Chart.Presentation.Controls;assembly=C1.LightSwitch.Chart.Client\"><ctl:DorviRo/></DataTemplate>";

		DataTemplate dataTemplate;
		public DataTemplate DataTemplate
		{
			get
			{
				// Parsed only when no cached template exists.
				if (dataTemplate == null)
				{
					dataTemplate = XamlReader.Load(ControlTemplate) as DataTemplate;
				}
				return dataTemplate;
			}
		}

		/// <summary>
		/// Always returns null.
		/// </summary>
		public DataTemplate GetDisplayModeDataTemplate(IContentItem contentItem)
		{
			return null;
		}
	}
}
