/*
 * Draft-view toggle that differs from its base only in its default style key.
 */
namespace C1.Silverlight.RichTextBox
{
	public class C1DraftViewLargeTool : C1DraftViewTool
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public C1DraftViewLargeTool()
			: base()
		{
			DefaultStyleKey = typeof(C1DraftViewLargeTool);
		}
	}
}
