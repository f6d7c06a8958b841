namespace C1.Util.Componentmodel
{
	using System.ComponentModel;

	// Written from its caller (586's Design/DatePropertyConverter, which reads the edited instance's DateIsNull);
	// no part holds it.
	internal static class PropertyDescriptorUtil
	{
		/// <summary>
		/// Reads the named property of the instance through its property descriptors (as a designer's property grid
		/// does), so a property the designer shadows reads its shadowed value.
		/// </summary>
		internal static T GetPropertyValue<T>(object instance, string propertyName)
		{
			return (T)TypeDescriptor.GetProperties(instance)[propertyName].GetValue(instance);
		}
	}
}
