/*
 * Gives the base serializer a concrete type in this namespace, adding no members.
 */
using C1.Web.MiviToBase;
using System.ComponentModel;

namespace C1.Web.TorveVia
{
	[EditorBrowsable(EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public class Serializer : baseSerializer
    {
    }

}
