// The localized category and description attributes of C1.Web.Wijmo.Controls: stand in no part under this
// namespace; the web UI framework's (570_C1WebUI, C1.Web.UI.Localization) do the work, looking the key up in its
// resources and falling back to the key.
namespace C1.Web.Wijmo.Controls.Localization
{
	public class C1CategoryAttribute : C1.Web.UI.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string name) : base(name)
		{
		}
	}

	public class C1DescriptionAttribute : C1.Web.UI.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key) : base(key)
		{
		}
	}
}
