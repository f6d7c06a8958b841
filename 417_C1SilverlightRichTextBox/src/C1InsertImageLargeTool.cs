/*
 * Image-insertion button that differs from its base only in its default style key.
 */
namespace C1.Silverlight.RichTextBox
{
	public class C1InsertImageLargeTool : C1InsertImageTool
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public C1InsertImageLargeTool()
			: base()
		{
			DefaultStyleKey = typeof(C1InsertImageLargeTool);
		}
	}
}
