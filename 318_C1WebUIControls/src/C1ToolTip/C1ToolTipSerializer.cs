// C1ToolTipSerializer stands in no part; written here from its callers (the tooltip's SaveLayout and LoadLayout),
// as the window's and the slider's serializers bind the shared serializer to their control.
namespace C1.Web.UI.Controls.C1ToolTip
{
	internal class C1ToolTipSerializer : C1BaseSerializer<C1ToolTip, object, object>
	{
		public C1ToolTipSerializer(object serializableObject) : base(serializableObject)
		{
		}
	}
}
