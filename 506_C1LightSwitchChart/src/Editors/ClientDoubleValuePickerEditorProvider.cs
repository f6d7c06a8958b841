using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;

namespace C1.LightSwitch.Chart.Editors
{
	/// <summary>
	/// Implementation of the custom DoubleValuePicker using PropertyValueEditorProvider.
	/// </summary>
	[Export(typeof(IPropertyValueEditorProvider))]
	[PropertyValueEditorName("C1.LightSwitch.Chart:DoubleValuePicker")]
	[PropertyValueEditorType("System.String")]
	public class ClientDoubleValuePickerEditorProvider: IPropertyValueEditorProvider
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
			// This always returns an editor and ignores entry, so matching rests only on the
			// editor name and type attributes.
			return new Editor();
		}

		/// <summary>
		/// Holds no state; GetEditor creates one for each request.
		/// </summary>
		private class Editor: IPropertyValueEditor
		{
			public DataTemplate GetEditorTemplate(IPropertyEntry entry)
			{
				// The string is parsed into a new DataTemplate on every call. The xmlns assembly
				// and namespace must match where DoubleValuePicker is compiled, or loading fails
				// at design time.
				return (DataTemplate)System.Windows.Markup.XamlReader.Load(C1.LightSwitch.Chart.Editors.ClientDoubleValuePickerEditorProvider.ControlTemplate);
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
			"   <editors:DoubleValuePicker/>" +
			"</DataTemplate>";

	}

}
