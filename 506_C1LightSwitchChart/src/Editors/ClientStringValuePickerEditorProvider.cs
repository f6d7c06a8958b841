using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;

namespace C1.LightSwitch.Chart.Editors
{
	/// <summary>
	/// Implementation of the custom StringValuePicker using PropertyValueEditorProvider.
	/// </summary>
	[Export(typeof(IPropertyValueEditorProvider))]
	[PropertyValueEditorName("C1.LightSwitch.Chart:StringValuePicker")]
	[PropertyValueEditorType("System.String")]
	public class ClientStringValuePickerEditorProvider: IPropertyValueEditorProvider
	{

		/// <summary>
		/// LightSwitch calls this method to see which property editor should be used when presenting the property.
		/// For extension usage that will apply the editor provider to primitive types, this method should return the editor
		/// unless the property type does not match what the editor supports.
		/// </summary>
		/// <param name="entry">The property that might best be edited by this kind of property value editor.</param>
		/// <returns>A value editor designed to handle editing the property. If this provier does not have a suitable editor, this method should null.</returns>
		public IPropertyValueEditor GetEditor(IPropertyEntry entry)
		{
			// Entry is never inspected, and this never returns null; the attributes above alone
			// decide where this editor appears.
			return new Editor();
		}

		/// <summary>
		/// Holds no state; GetEditor creates one for each request.
		/// </summary>
		private class Editor: IPropertyValueEditor
		{
			public DataTemplate GetEditorTemplate(IPropertyEntry entry)
			{
				// Each call parses ControlTemplate into a new DataTemplate. Renaming
				// StringValuePicker, its namespace or its assembly breaks this load, because the
				// XAML string is not checked at compile time.
				return (DataTemplate)System.Windows.Markup.XamlReader.Load(C1.LightSwitch.Chart.Editors.ClientStringValuePickerEditorProvider.ControlTemplate);
			}



		}


		/// <summary>
		/// The XAML for the control we will use to edit the property.
		/// </summary>
		private const string ControlTemplate =
		    "<DataTemplate " +
			"	xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
			"	xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" " +
			"	xmlns:editors=\"clr-namespace:C1.LightSwitch.Chart.Editors;assembly=C1.LightSwitch.Chart.Client.Design\">" +
			"   <editors:StringValuePicker/>" +
			"</DataTemplate>";

	}

}
