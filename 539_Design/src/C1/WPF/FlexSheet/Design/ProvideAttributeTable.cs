/*
 * Defines an empty public class whose only member is a constructor that does nothing.
 */
namespace C1.WPF.FlexSheet.Design
{
	public class ProvideAttributeTable
	{
		public ProvideAttributeTable()
		{
		}
	}
}
