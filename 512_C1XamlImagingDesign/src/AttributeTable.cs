/*
 * Holds a version string, plus an attribute-table provider whose overriding hook calls inherited
 * Main with C1Image and null.
 */
using System;
using Microsoft.Windows.Design.Metadata;

internal class VersionInfo
{
	internal const string Version = "20223.777";
}

namespace C1.Xaml.Imaging.Design
{
	public class ProvideAttributeTable : global::ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
			Main<C1Image>(null);
		}
	}
}
