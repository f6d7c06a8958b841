/*
 * A RenderContainer whose only addition is producing a new RenderArea when a copy is made.
 */
using System.ComponentModel;

namespace C1.Xaml.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderArea : RenderContainer
	{
		public override object CreateSame()
		{
			return new RenderArea();
		}
	}
}
