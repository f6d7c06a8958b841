namespace C1.FlexMap
{
    /// <summary>
    /// The style a vector item, a placemark's label or a legend text is drawn with. The map's drawing
    /// device takes it as the Windows Forms map's Style (C1.Win.Map.Style implements it). It stood in
    /// no part; written from its callers, which ask nothing of it but to be that style.
    /// </summary>
    public interface IMapStyle
    {
    }
}
