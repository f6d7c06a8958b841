// C1ResourceLoader of the extenders: stands in no part under this namespace; the web UI framework's loader
// (570_C1WebUI, C1.Web.UI.Localization) does the work over this assembly's resources.
namespace C1.Web.Wijmo.Extenders.Localization
{
	internal class C1ResourceLoader : C1.Web.UI.Localization.C1ResourceLoader
	{
		public C1ResourceLoader()
			: base("C1.Web.Wijmo.Extenders.Localization.Resources.C1Resource", typeof(C1ResourceLoader).Assembly)
		{
		}
	}
}
