namespace C1.Xaml.Maps
{
    /// <summary>
    /// Written from its callers (no part holds it): the imagery set that a keyed Virtual Earth tile source asks the
    /// imagery metadata service for; the member's name is the set's name in the request.
    /// </summary>
    public enum MapStyle
    {
        /// <summary>Roads.</summary>
        Road,
        /// <summary>Aerial imagery.</summary>
        Aerial,
        /// <summary>Aerial imagery with labels.</summary>
        AerialWithLabels
    }
}
