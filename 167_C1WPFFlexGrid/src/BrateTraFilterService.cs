using System.Linq;
using System.Windows;


namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// Provides access to the <see cref="BrateTraFilter"/> class. 
    /// </summary>
    /// <remarks>
    /// You need to create a single instance of the <see cref="BrateTraFilter"/> class for the <see cref="BrateTra"/>. 
    /// This enables the filtering capabilities for the specified <see cref="BrateTra"/>. 
    /// </remarks>
    public static class BrateTraFilterService
    {
        #region Attached property members

        /// <summary>
        /// Gets the <see cref="BrateTraFilter"/> object on a <see cref="BrateTra"/> control.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="BrateTra"/> control to get the <see cref="BrateTraFilter"/> object from.
        /// </param>
        /// <returns>The specified <see cref="BrateTraFilter"/> object.</returns>
        /// <remarks>If the <see cref="BrateTraFilter"/> object is not specified, then the grid cannot be filtered. 
        ///</remarks>
        public static BrateTraFilter GetFlexGridFilter(DependencyObject obj)
        {
            // Returns null when no filter has been attached, since the property is registered with
            // a null default.
            return (BrateTraFilter)obj.GetValue(FlexGridFilterProperty);
        }

        /// <summary>
        /// Sets the specified <see cref="BrateTraFilter"/> object on a <see cref="BrateTra"/> control. Required for filtering.
        /// </summary>
        /// <param name="obj">The <see cref="BrateTra"/> control to set the <see cref="BrateTraFilter"/> object on.</param>
        /// <param name="value">An instance of the <see cref="BrateTraFilter"/> class.</param>
        /// <remarks>
        /// You must set the <see cref="BrateTraFilter"/> for the grid that you want to be filtered.
        /// </remarks>
        public static void SetFlexGridFilter(DependencyObject obj, BrateTraFilter value)
        {
            // Owner is assigned in the change callback, not here, so setting the same instance
            // again raises no change and leaves Owner alone.
            obj.SetValue(FlexGridFilterProperty, value);
        }

        /// <summary>
        /// Keeps Owner in step with the attached value: the filter that was attached before is
        /// unhooked first, then the new one is hooked, so when a filter is replaced the old one no
        /// longer points at this grid.
        /// </summary>
        private static void OnFlexGridFilterChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            BrateTra brateTra = o as BrateTra;
            
            // Setting the property on anything that is not a BrateTra stores the value but
            // leaves every filter's Owner unchanged.
            if (brateTra != null)
            {
                // The old value is null on the first attach, and the new value is null when the
                // filter is cleared, so each side is checked on its own.
                if (e.OldValue is BrateTraFilter)
                {
                    ((BrateTraFilter)e.OldValue).Owner = null;
                }
                if (e.NewValue is BrateTraFilter)
                {
                    ((BrateTraFilter)e.NewValue).Owner = brateTra;
                }  
            }
        }

        /// <summary>
        /// Identifies the <see cref="GetFlexGridFilter"/> and <see cref="SetFlexGridFilter"/> methods.
        /// This field is read only.
        /// </summary>
        /// <remarks>
        /// The <see cref="BrateTraFilterService"/> class provides the DependencyProperty of the BrateTraFilter for use in animation, styling, and binding scenarios.
        /// </remarks>
        public static readonly DependencyProperty FlexGridFilterProperty =
          DependencyProperty.RegisterAttached(
            "FlexGridFilter",
            typeof(BrateTraFilter),
            typeof(BrateTraFilterService),
            new PropertyMetadata(null,
              new PropertyChangedCallback(OnFlexGridFilterChanged)));

        #endregion
    }
}
