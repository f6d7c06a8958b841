using SmartAssembly.Attributes;

namespace C1.Web.Api.Report
{
	// Commands parsed from report URL
	[DoNotObfuscateType]
	enum ReportCommand
	{
		/// <summary>
		/// The names are matched against the URL's last segment, so renaming a member changes the
		/// public routes.
		/// </summary>
		Load,
		Export,
		SupportedFormats,
		Parameters
	}
}
