/*
 * Applies property values to a component by name through TypeDescriptor, walking dotted paths into
 * nested property values, with a Control's layout suspended around the whole batch.
 */
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.GaldaZo;

internal static class ControlPropertySetter
{
	public static void SetVisualStyle(object component, VisualStyle style)
	{
		TypeDescriptor.GetProperties(component)["VisualStyle"].SetValue(component, style);
	}

	public static void SetProperties(object component, params PropertyAssignment[] assignments)
	{
		Control control = component as Control;
		object root = component;
		if (control != null)
			control.SuspendLayout();

		// Example "Border.Color": Border is read from root, descriptors are re-fetched on that
		// value, Color is found and index ends at 2, so the setter runs. A missing segment breaks
		// early and skips the assignment, and an equal value is not set again.
		foreach (PropertyAssignment assignment in assignments)
		{
			object target = root;
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(target);
			string[] path = assignment.PropertyPath.Split('.');
			int index = 0;
			for (; index < path.Length; index++)
			{
				if (properties[path[index]] == null)
					break;
				if (index < path.Length - 1)
				{
					target = properties[path[index]].GetValue(target);
					properties = TypeDescriptor.GetProperties(target);
				}
			}
			if (index == path.Length && !object.Equals(properties[path[index - 1]].GetValue(target), assignment.Value))
				properties[path[index - 1]].SetValue(target, assignment.Value);
		}

		if (control != null)
			control.ResumeLayout();
	}

	public struct PropertyAssignment
	{
		public string PropertyPath;
		public object Value;

		public PropertyAssignment(string propertyPath, object value)
		{
			PropertyPath = propertyPath;
			Value = value;
		}
	}
}
