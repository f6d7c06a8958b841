namespace C1.Win.C1List
{
    /// <summary>
    /// Used at design-time to customize the <see cref="PrintOptionsFormClassName"/> 
    /// design-time experience.
    /// </summary>
    public class C1TrueDBGridPrintOptionsFormDropDownEditor : C1.Win.CalviNix.DropDownFormClassNameEditor
    {
        /// <summary>
        /// Defines the name of the class that the Windows Form must inherit from and be visible
        /// in the drop-down.
        /// </summary>
        protected override string BaseFormClassName
        {
            // Only forms deriving from PrintOptionsForm are listed in the drop-down, because this
            // returns its full type name.
            get { return typeof(PrintOptionsForm).FullName; }
        }
    }
}
