namespace C1.WPF.BarCode.Design
{
    /// <summary>
    /// Provides the design-time attribute table for the C1.WPF.BarCode.BarCode control.
    /// </summary>
    public class ProvideAttributeTable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProvideAttributeTable"/> class.
        /// </summary>
        public ProvideAttributeTable()
        {
        }
    }
}
