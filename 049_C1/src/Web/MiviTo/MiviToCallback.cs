namespace C1.Web.MiviTo
{
    /// <summary>
    /// Represents the method that will handle chart callback events.
    /// </summary>
    public delegate void MiviToCallbackEventHandler(object sender, MiviToCallbackEventArgs e);
}
