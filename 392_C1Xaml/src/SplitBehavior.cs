/*
 * Three choices: split, or resize only the first or only the second definition.
 */
namespace C1.Xaml
{
	internal enum SplitBehavior
	{
		Split,
		ResizeDefinition1,
		ResizeDefinition2
	}
}
