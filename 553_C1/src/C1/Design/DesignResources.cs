/*
 * Loads one design-time ResourceDictionary from an assembly's component XAML and keeps it in a
 * static cache. If the first load throws, it tries a fallback path in the assembly root.
 */
using System;
using System.Reflection;
using System.Windows;
using Microsoft.VisualStudio.DesignTools.Extensibility;

namespace C1.Design
{
	public class DesignResources
	{
		private static ResourceDictionary _resources;
		public static ResourceDictionary GetResources(Assembly assembly = null, string resourcePath = null)
		{
			// Only the first call loads anything, so arguments passed on later calls are ignored.
			// With the defaults, an assembly named A resolves to
			// A;component/Resources/DesignResources.xaml.
			if (DesignResources._resources == null)
			{
				var an = (assembly ?? typeof(DesignResources).Assembly).GetName().Name;
				var uri = new Uri(an + (resourcePath ?? ";component/Resources/DesignResources.xaml"), UriKind.RelativeOrAbsolute);
				try
				{
					_resources = (ResourceDictionary)Application.LoadComponent(uri);
				}
				catch
				{
					_resources = (ResourceDictionary)Application.LoadComponent(new Uri(an + ";component/DesignResources.xaml", UriKind.RelativeOrAbsolute));
				}
			}

			return _resources;
		}
	}
}
