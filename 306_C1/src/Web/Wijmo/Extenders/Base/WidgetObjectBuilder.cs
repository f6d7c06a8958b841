// The option writer that the combo box's data option names (DataSourceOption: WidgetObjectBuilder.SerializeOption(Items));
// stands in no part, written here from that caller over the extenders' JSON writer (WidgetJson).
namespace C1.Web.Wijmo.Extenders
{
	/// <summary>Writes an option value (an object, a list of objects, an enum, ...) as the widget reads it.</summary>
	public static class WidgetObjectBuilder
	{
		public static string SerializeOption(object value)
		{
			return WidgetJson.Serialize(value);
		}
	}
}
