namespace C1.Win.NormeRel
{
    /// <summary>
    /// Represents the method that handles the
    /// <see cref="NormeRel.HtmlKeyPress"/> and
    /// <see cref="NormeRel.HtmlKeyDown"/> events.
    /// </summary>
    public delegate void HtmlEventEventHandler(object sender, HtmlEventEventArgs e);
}
