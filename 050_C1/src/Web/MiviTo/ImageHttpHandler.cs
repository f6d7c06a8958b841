/*
 * Exposes baseImageHttpHandler in this namespace with no added members, hidden from IntelliSense
 * and property browsers.
 */
using C1.Web.MiviTo;
using C1.Win.DorviRo;
using System.Drawing.Imaging;
using System.Web;
namespace C1.Web.MiviTo
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	public class ImageHttpHandler : C1.Web.MiviToBase.baseImageHttpHandler
	{
	}
}
