/*
 * Tells whether hosted content is one tab control or a group.
 */
namespace C1.WPF.Docking
{
	internal enum ContentType
	{
		Tab,
		Group,
	}
}
