using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;
using System.ComponentModel;


namespace C1.Web.TorveVia
{
	/// <summary>
	/// HttpHandler that returns the chart image when a particular URL is requested.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
    public class ImageHttpHandler : C1.Web.MiviToBase.baseImageHttpHandler
    {
    } // end of class ImageHttpHandler
} // end of namespace C1.Web.TorveVia
