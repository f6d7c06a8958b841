/*
 * Defines the string names of notifications, grouped by control into nested static classes; each
 * name is the group's prefix, a slash and an action, such as "GanttView/LoadXml".
 */
namespace C1.Win.Design.Protocol.Notifications
{
    /// <summary>
    /// Since these are const fields, their values are copied into each assembly that uses them when
    /// it compiles, so changing a name means rebuilding every caller for both sides to keep
    /// matching.
    /// </summary>
    public static class NotificationNames
    {
        public static class Command
        {
            /// <summary>
            /// Each group keeps its own private prefix, so ShowError here yields
            /// "Command/ShowError" and cannot collide with a name in another group.
            /// </summary>
            private const string Prefix = "Command/";
            public const string ShowNewCommandForm = Prefix + "ShowNewCommandForm";
            public const string ShowError = Prefix + "ShowError";
        }

        public static class Common
        {
            private const string Prefix = "Common/";
            public const string ShowAboutBox = Prefix + "ShowAboutBox";
            public const string EditValue = Prefix + "EditValue";
        }

        public static class DataFilter
        {
            private const string Prefix = "DataFilter/";
            public const string GenerateFilters = Prefix + "GenerateFilters";
            public const string RemoveFilters = Prefix + "RemoveFilters";
        }

        public static class GanttView
        {
            private const string Prefix = "GanttView/";
            /// <summary>
            /// LoadXml and SaveXml also appear in InputPanel and Tile, but the values still differ:
            /// "GanttView/LoadXml", "InputPanel/LoadXml" and "Tile/LoadXml".
            /// </summary>
            public const string LoadXml = Prefix + "LoadXml";
            public const string SaveXml = Prefix + "SaveXml";
        }

        public static class InputPanel
        {
            private const string Prefix = "InputPanel/";
            public const string ClearAll = Prefix + "ClearAll";
            public const string LoadXml = Prefix + "LoadXml";
            public const string SaveXml = Prefix + "SaveXml";
        }

        public static class Map
        {
            private const string Prefix = "Map/";
            public const string LoadVectorFile = Prefix + "LoadVectorFile";
        }

        public static class Ribbon
        {
            private const string Prefix = "Ribbon/";
            public const string ShowInplaceTextForm = Prefix + "ShowInplaceTextForm";
            public const string LoadTemplate = Prefix + "LoadTemplate";
            public const string SaveTemplate = Prefix + "SaveTemplate";
        }

        public static class Sizer
        {
            private const string Prefix = "Sizer/";
            public const string GridEditor = Prefix + "GridEditor";
        }

        public static class SplitContainer
        {
            private const string Prefix = "SplitContainer/";
            public const string RestoreCommands = Prefix + "RestoreCommands";
            /// <summary>
            /// This value is "SplitContainer/RevokeCommands", distinct from Tile's
            /// "Tile/RevokeCommands" even though the member names match.
            /// </summary>
            public const string RevokeCommands = Prefix + "RevokeCommands";
        }

        public static class Tile
        {
            private const string Prefix = "Tile/";
            public const string LoadXml = Prefix + "LoadXml";
            public const string SaveXml = Prefix + "SaveXml";
            public const string AddCommands = Prefix + "AddCommands";
            public const string RevokeCommands = Prefix + "RevokeCommands";
        }

        public static class TrueDBGrid
        {
            private const string Prefix = "TrueDBGrid/";
            /// <summary>
            /// Names are case-sensitive strings, so "TrueDBGrid/LoadLayout" only matches an
            /// identical string, including the capitalised DBG.
            /// </summary>
            public const string LoadLayout = Prefix + "LoadLayout";
            public const string SaveLayout = Prefix + "SaveLayout";
        }
    }
}
