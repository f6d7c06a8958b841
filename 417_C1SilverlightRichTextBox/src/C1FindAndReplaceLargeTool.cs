/*
 * Find-and-replace drop-down that changes only its default style key, so a theme can give it a
 * separate template.
 */
namespace C1.Silverlight.RichTextBox
{
    public class C1FindAndReplaceLargeTool : C1FindAndReplaceTool
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public C1FindAndReplaceLargeTool()
            : base()
        {
            DefaultStyleKey = typeof(C1FindAndReplaceLargeTool);
        }
    }
}
