/*
 * Identifier strings for the package's components, held as constants so they can serve wherever
 * compile-time values are required.
 */
namespace C1.MellaTro
{
	using System;

	internal static class ComponentIds
	{
		public const string ToolWindowGuid = "1deb34ef-cd05-484e-80e4-c66b42919c87";
		public const string PackageGuidText = "1fb28e11-98bd-46f3-a66d-e3880577eaa1";
		public const string LicenseGuid = "4cdce460-924f-48a9-80b8-e62703f258c3";
		public const string ServiceGuidText = "68CE2436-234C-440d-96D6-A7DFD9F7D743";
		public const string OptionsGuid = "A4149E8F-F2C4-4497-92F8-A6A0295D28D0";
		public const string EditorGuid = "E65E5A22-390C-40db-A65C-5A6A2CA2472E";
		public const string CommandSetGuid = "D601ABAB-9F5F-4458-9EAB-0506F88DABA7";

		/// <summary>
		/// Two of the identifiers are also parsed into Guid values once, when the class is first
		/// used, so each Guid always matches its string.
		/// </summary>
		public static readonly Guid PackageGuid = new Guid(ComponentIds.PackageGuidText);
		public static readonly Guid ServiceGuid = new Guid(ComponentIds.ServiceGuidText);
	}
}
