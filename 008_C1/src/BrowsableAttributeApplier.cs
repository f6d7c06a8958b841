// Written from its callers (C1DataView, ConnectionOpener): stands in no part. Only the members the built files call.
using System;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Design-time helpers of the view engine: the startup folder that resolves |DataDirectory|, and the
/// registration of a view's owner component with the view set's designer container.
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
}
