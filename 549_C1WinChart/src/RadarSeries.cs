namespace C1.Win.Chart
{
    /// <summary>
    /// A series of a FlexRadar chart: the radar draws it as it draws any series, along its spokes. Written from its
    /// caller (145's FlexRadarDesigner, which adds one to a new radar chart).
    /// </summary>
    public class RadarSeries : Series
    {
    }
}
