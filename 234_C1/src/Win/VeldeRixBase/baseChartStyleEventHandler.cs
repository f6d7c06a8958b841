using C1.Win.VeldeRix;

namespace C1.Win.VeldeRixBase
{
    /// <summary>Represents the method that will handle a <see cref="E:ChartStyleChanged"/> event.</summary>
    /// <param name="sender">The chart.</param>
    /// <param name="e">A <see cref="T:baseChartStyleEventArgs"/> that contains the event data.</param>
    public delegate void baseChartStyleEventHandler(object sender, baseChartStyleEventArgs e);
}
