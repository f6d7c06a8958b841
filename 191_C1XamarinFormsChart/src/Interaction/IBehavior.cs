namespace C1.Xamarin.Forms.Chart.Interaction
{
    using Xamarin.Forms;

    /// <summary>
    /// Behavior support for <see cref="C1CartesianChart"/>
    /// </summary>
    public interface IBehavior
    {
        IChartBase Chart { get; set; }

        /// <summary>
        /// OnAttach and OnDetach take no arguments; the chart comes through the settable Chart
        /// property.
        /// </summary>
        void OnAttach();

        void OnDetach();
    }
}
