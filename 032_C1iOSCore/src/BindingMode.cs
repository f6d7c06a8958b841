namespace C1.iOS.Core
{
    /// <summary>
    /// Defines enumeration listing the available binding updating modes.
    /// </summary>
    internal enum BindingMode
    {
        /// <summary>
        /// Indicates one-time binding, where changes in the property source do not update 
        /// the data-bound value.
        /// </summary>
        OneTime = 0,
        /// <summary>
        /// Indicates one-way binding, where the data-bound value is updated every time the 
        /// property source changes.
        /// </summary>
        OneWay = 1,
        /// <summary>
        /// Indicates two-way binding, where the data-bound value is updated on property source
        /// changes and also updates the property source upon changes to the bound value.
        /// </summary>
        TwoWay = 2
    }
}
