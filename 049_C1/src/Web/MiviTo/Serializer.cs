/*
 * Concrete serializer for this namespace; the Value string and its modified flag come from
 * baseSerializer.
 */
namespace C1.Web.MiviTo
{
    using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
    using C1.Web.MiviToBase;

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	public class Serializer : baseSerializer
	{
	}
}
