/*
 * Exposes baseSerializer in this namespace unchanged, hidden from IntelliSense and property
 * browsers.
 */
using System.ComponentModel;

using C1.Web.MiviTo;
using System.Web.UI;
namespace C1.Web.MiviTo
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class Serializer : C1.Web.MiviToBase.baseSerializer
	{
	}
}
