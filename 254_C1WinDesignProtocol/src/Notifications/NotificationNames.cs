/*
 * Defines notification names in the same form as EndpointNames: a private per-group prefix of the
 * nested class name and a slash, then the field name via nameof, so Tile.AddCommands is
 * "Tile/AddCommands". Many values, such as "Ribbon/LoadTemplate" and "TrueDBGrid/SaveLayout",
 * match endpoint names character for character, yet the two sets live in separate classes.
 * Renaming a class or a field changes the string it carries.
 */
namespace C1.Win.Design.Protocol.Notifications
{
	public static class NotificationNames
	{
		/// <summary>
		/// None of these four strings matches a Command endpoint name.
		/// </summary>
		public static class Command
		{
			private const string Prefix = nameof(Command) + "/";

			public const string AddChild = Prefix + nameof(AddChild);
			public const string ShowNewCommandTypeDialog = Prefix + nameof(ShowNewCommandTypeDialog);
			public const string InsertCommandLink = Prefix + nameof(InsertCommandLink);
			public const string ShowError = Prefix + nameof(ShowError);
		}

		/// <summary>
		/// ShowFloatieForm and UpdateFloatieForm sit beside the Floatie endpoints in
		/// EndpointNames.Common.
		/// </summary>
		public static class Common
		{
			private const string Prefix = nameof(Common) + "/";

			public const string ShowAboutBox = Prefix + nameof(ShowAboutBox);
			public const string EditValue = Prefix + nameof(EditValue);
			public const string UpdateFloatieForm = Prefix + nameof(UpdateFloatieForm);
			public const string ShowFloatieForm = Prefix + nameof(ShowFloatieForm);
			public const string ShowInplaceTextForm = Prefix + nameof(ShowInplaceTextForm);
			public const string SetButtonState = Prefix + nameof(SetButtonState);
		}

		public static class DataFilter
		{
			private const string Prefix = nameof(DataFilter) + "/";

			public const string GenerateFilters = Prefix + nameof(GenerateFilters);
			public const string RemoveFilters = Prefix + nameof(RemoveFilters);
		}

		public static class FlexGrid
		{
			private const string Prefix = nameof(FlexGrid) + "/";

			public const string LoadContent = Prefix + nameof(LoadContent);
			public const string SaveContent = Prefix + nameof(SaveContent);
		}

		public static class GanttView
		{
			private const string Prefix = nameof(GanttView) + "/";

			public const string LoadXml = Prefix + nameof(LoadXml);
			public const string SaveXml = Prefix + nameof(SaveXml);
		}

		public static class InputPanel
		{
			private const string Prefix = nameof(InputPanel) + "/";

			public const string ClearAll = Prefix + nameof(ClearAll);
			public const string LoadXml = Prefix + nameof(LoadXml);
			public const string SaveXml = Prefix + nameof(SaveXml);
		}

		public static class Map
		{
			private const string Prefix = nameof(Map) + "/";

			public const string LoadVectorFile = Prefix + nameof(LoadVectorFile);
		}

		public static class Ribbon
		{
			private const string Prefix = nameof(Ribbon) + "/";

			public const string LoadTemplate = Prefix + nameof(LoadTemplate);
			public const string SaveTemplate = Prefix + nameof(SaveTemplate);
		}

		/// <summary>
		/// "Sizer/GridEditor" equals the Sizer endpoint of the same name.
		/// </summary>
		public static class Sizer
		{
			private const string Prefix = nameof(Sizer) + "/";

			public const string GridEditor = Prefix + nameof(GridEditor);
		}

		/// <summary>
		/// RestoreCommands and RevokeCommands share no name with this group's single endpoint.
		/// </summary>
		public static class SplitContainer
		{
			private const string Prefix = nameof(SplitContainer) + "/";

			public const string RestoreCommands = Prefix + nameof(RestoreCommands);
			public const string RevokeCommands = Prefix + nameof(RevokeCommands);
		}

		/// <summary>
		/// LoadXml and SaveXml equal the Tile endpoints. RevokeCommands also appears under the
		/// SplitContainer prefix.
		/// </summary>
		public static class Tile
		{
			private const string Prefix = nameof(Tile) + "/";

			public const string LoadXml = Prefix + nameof(LoadXml);
			public const string SaveXml = Prefix + nameof(SaveXml);
			public const string AddCommands = Prefix + nameof(AddCommands);
			public const string RevokeCommands = Prefix + nameof(RevokeCommands);
		}

		public static class TrueDBGrid
		{
			private const string Prefix = nameof(TrueDBGrid) + "/";

			public const string LoadLayout = Prefix + nameof(LoadLayout);
			public const string SaveLayout = Prefix + nameof(SaveLayout);
		}
	}
}
