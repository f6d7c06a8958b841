using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace C1.Web.UI.Controls.C1Slider
{
	/// <summary>
	/// Binds the shared base serializer to C1Slider; the two object type arguments leave the
	/// remaining base slots untyped.
	/// </summary>
	public class C1SliderSerializer : C1BaseSerializer<C1Slider, object, object>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="obj">The object to be serialized.</param>
		public C1SliderSerializer(object obj) : base(obj)
		{
		}
	}
}
