namespace C1.Win.DorviRoBase
{
    /// <summary>
    /// Provides an event register for a chart style
    /// </summary>
    public delegate void baseChartStyleEventHandler(object sender, baseChartStyleEvent e);
}
