/*
 * Exposes the shared image-serving handler in this namespace; all request handling is inherited
 * from baseImageHttpHandler.
 */
namespace C1.Web.MiviTo
{
	using C1.Web.MiviToBase;
	using System.Web;
	using System.Web.SessionState;

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	public class ImageHttpHandler : baseImageHttpHandler
	{
	}
}
