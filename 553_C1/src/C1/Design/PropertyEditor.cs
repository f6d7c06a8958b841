/*
 * Defines two designer property value editors. Each gets its inline template by key from the
 * shared design resource dictionary, and an entry that is not a DataTemplate leaves the template
 * null.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using C1.Design;
using C1.Xaml.Calendar.Design;

namespace C1.Design
{
	public class EmptyEditor : PropertyValueEditor
	{
		public EmptyEditor()
		{
			this.InlineEditorTemplate = DesignResources.GetResources()["EmptyEditorTemplate"] as System.Windows.DataTemplate;
		}
	}
	public class UntypedStringEditor : PropertyValueEditor
	{
		public UntypedStringEditor()
		{
			this.InlineEditorTemplate = DesignResources.GetResources()["UntypedStringEditorTemplate"] as System.Windows.DataTemplate;
		}
	}
}
