/*
 * Binds C1Window to the generic C1BaseSerializer, adding only constructors that pass the object,
 * and optionally a component change service, to the base.
 */
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace C1.Web.UI.Controls.C1Window
{
	internal class C1WindowSerializer : C1BaseSerializer<C1Window, object, object>
	{
		public C1WindowSerializer(object serializableObject) : base(serializableObject)
		{
		}

		public C1WindowSerializer(IComponentChangeService componentChangeService, object serializableObject) : base(componentChangeService, serializableObject)
		{
		}
	}
}
