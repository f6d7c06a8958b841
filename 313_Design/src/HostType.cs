/*
 * Enumerates two host kinds, Expression and VisualStudio.
 */
using Microsoft.VisualStudio.DesignTools.InstanceBuilders;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.Win32;

enum HostType
{
	Expression,
	VisualStudio
}
