/*
 * Empty base class that RenderContext derives from.
 */
namespace C1.C1PrintDocument
{
	internal class ContextBase
	{
		public ContextBase()
		{
		}
	}
}
