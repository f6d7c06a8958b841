namespace C1.WPF.Docking
{
    /// <summary>
    /// Represents a Picker that has arrow parts to drop items in inner of TabControl.
    /// </summary>
    public class C1DockInnerPicker : C1DockPicker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DockInnerPicker"/>.
        /// </summary>
        public C1DockInnerPicker()
        {
            // Makes the control look up the template keyed by C1DockInnerPicker rather than a base
            // type's.
            this.DefaultStyleKey = typeof(C1DockInnerPicker);
        }
    }
}
