using C1.Web.MiviToBase;
using System.ComponentModel;

namespace C1.Web.TorveVia
{
    /// <summary>
    /// Defines a custom HttpHandler used by the <see cref="TorveVia"/>.
    /// </summary>
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class ImageHttpHandler : baseImageHttpHandler
    {
    } 
}
