// Written from its callers (TorveVia.GeneralCallback): the handler of the 3D web chart's client callback, as
// 049's MiviToCallbackEventHandler is the 2D web chart's.
namespace C1.Web.TorveVia
{
    /// <summary>
    /// Represents the method that handles the <see cref="TorveVia.GeneralCallback"/> event.
    /// </summary>
    public delegate void TorveViaCallbackEventHandler(object sender, TorveViaCallbackEventArgs e);
}
