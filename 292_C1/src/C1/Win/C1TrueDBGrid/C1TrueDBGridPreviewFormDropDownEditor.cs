/*
 * Overrides the base form class name, so the inherited drop-down editor works from the full name
 * of the PrintForm type.
 */
namespace C1.Win.C1TrueDBGrid
{
    public class C1TrueDBGridPreviewFormDropDownEditor : DropDownFormClassNameEditor
    {
        protected override string BaseFormClassName
        {
            get
            {
                return typeof(C1.Win.C1TrueDBGrid.PrintForm).FullName;
            }
        }
    }
}
