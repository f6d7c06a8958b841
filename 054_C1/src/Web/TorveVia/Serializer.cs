using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;
using System.ComponentModel;

namespace C1.Web.TorveVia
{
	/// <summary>
	/// Holds a serialized property value.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
    public class Serializer : C1.Web.MiviToBase.baseSerializer
    {
    }
}
