// Written from its callers (C1DataView, ConnectionOpener, DteWrappers, VsProjectHelper): stands in no part. Only the
// members the built files call.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// Design-time helpers of the view engine: the startup folder that resolves |DataDirectory|, and the
/// registration of a view's owner component with the view set's designer container, and the late-bound access
/// (by name, through reflection) to Visual Studio's automation objects that DteWrappers and VsProjectHelper use.
/// </summary>
internal static class BrowsableAttributeApplier
{
	/// <summary>The folder the program started from.</summary>
	public static string GetStartupPath()
	{
		return Application.StartupPath;
	}

	/// <summary>Adds the component to the container, unless it is sited already.</summary>
	public static void AddComponent(IContainer container, IComponent component)
	{
		if (container != null && component != null && component.Site == null)
			container.Add(component);
	}

	/// <summary>Removes the component from the container it is sited in.</summary>
	public static void RemoveComponent(IComponent component)
	{
		if (component != null && component.Site != null && component.Site.Container != null)
			component.Site.Container.Remove(component);
	}

	/// <summary>The type of this full name from the assemblies loaded in the program, or null.</summary>
	public static Type FindType(string fullName)
	{
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type type = assembly.GetType(fullName, false);
			if (type != null)
				return type;
		}
		return null;
	}

	/// <summary>
	/// Follows the property path (each name read on the value of the one before it); null as soon as a
	/// step gives null.
	/// </summary>
	public static object GetProperty(object target, string[] names)
	{
		object value = target;
		foreach (string name in names)
		{
			if (value == null)
				return null;
			value = value.GetType().InvokeMember(name, BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance, null, value, null);
		}
		return value;
	}

	/// <summary>Sets the last property of the path on the object that the names before it lead to.</summary>
	public static void SetProperty(object value, object target, string[] names)
	{
		string[] path = new string[names.Length - 1];
		Array.Copy(names, path, path.Length);
		object owner = GetProperty(target, path);
		if (owner != null)
			owner.GetType().InvokeMember(names[names.Length - 1], BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.Instance, null, owner, new object[] { value });
	}

	/// <summary>Calls the named public method of the object with these arguments.</summary>
	public static object InvokeMethod(object target, string name, object[] args)
	{
		return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, target, args);
	}
}
