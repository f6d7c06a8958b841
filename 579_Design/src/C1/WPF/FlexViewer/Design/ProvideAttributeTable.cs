/*
 * Declares a public class with no members or behaviour in this namespace.
 */
namespace C1.WPF.FlexViewer.Design
{
	public class ProvideAttributeTable
	{
	}
}
