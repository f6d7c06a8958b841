/*
 * Builds the string names of designer endpoints, grouped by area: each nested class defines a
 * private Prefix of its own name plus a slash and appends each member's name to it, so
 * Calendar.CreateWorkDays holds "Calendar/CreateWorkDays". Because every part comes from nameof,
 * renaming a nested class changes the prefix of all its names, and renaming a member changes that
 * one value. The constants are public, so other assemblies embed these strings when compiled and
 * see a change only after rebuilding.
 */
namespace C1.Win.Design.Protocol.Endpoints
{
    /// <summary>
    /// Only a container for the nested groups; it holds no values of its own, and a value's group
    /// is the text before its slash.
    /// </summary>
    public static class EndpointNames
    {
        public static class Calendar
        {
            /// <summary>
            /// Private, so it is visible only inside Calendar; each group declares its own Prefix,
            /// and the same member identifier in another group yields a different string.
            /// </summary>
            private const string Prefix = nameof(Calendar) + "/";

            public const string CreateWorkDays = Prefix + nameof(CreateWorkDays);

            public const string GetCalendarTypes = Prefix + nameof(GetCalendarTypes);

            /// <summary>
            /// Yields "Calendar/GetWorkDays", differing from CreateWorkDays only after the slash.
            /// </summary>
            public const string GetWorkDays = Prefix + nameof(GetWorkDays);
        }

        public static class Command
        {
            private const string Prefix = nameof(Command) + "/";

            public const string GetCommand = Prefix + nameof(GetCommand);

            public const string GetCommands = Prefix + nameof(GetCommands);

            public const string GetCommandTypeName = Prefix + nameof(GetCommandTypeName);

            public const string GetCommandTypeDescription = Prefix + nameof(GetCommandTypeDescription);

            public const string GetCommandTypeNames = Prefix + nameof(GetCommandTypeNames);

            public const string GetCommandText = Prefix + nameof(GetCommandText);

            public const string CreateCommandName = Prefix + nameof(CreateCommandName);

            /// <summary>
            /// Yields "Command/GetImage"; FlexGrid and Ribbon also declare GetImage, giving
            /// "FlexGrid/GetImage" and "Ribbon/GetImage", so the three never collide.
            /// </summary>
            public const string GetImage = Prefix + nameof(GetImage);

            public const string GetImageFromResource = Prefix + nameof(GetImageFromResource);

            public const string DeleteLink = Prefix + nameof(DeleteLink);

            /// <summary>
            /// Last Command name, "Command/UpdateLink", the counterpart of DeleteLink above.
            /// </summary>
            public const string UpdateLink = Prefix + nameof(UpdateLink);
        }

        public static class DataFilter
        {
            private const string Prefix = nameof(DataFilter) + "/";

            public const string GenerateFilters = Prefix + nameof(GenerateFilters);

            /// <summary>
            /// Yields "DataFilter/RemoveFilters", the counterpart of GenerateFilters in the same
            /// group.
            /// </summary>
            public const string RemoveFilters = Prefix + nameof(RemoveFilters);
        }

        public static class Editor
        {
            private const string Prefix = nameof(Editor) + "/";

            /// <summary>
            /// The slash ends the group name, so no "Editor/..." value is a prefix of an
            /// "ExpressionEditor/..." value or the other way round, even though one class name ends
            /// with the other.
            /// </summary>
            public const string StartEditingOptions = Prefix + nameof(StartEditingOptions);

            public const string EndEditingOptions = Prefix + nameof(EndEditingOptions);
        }

        public static class ExpressionEditor
        {
            private const string Prefix = nameof(ExpressionEditor) + "/";

            /// <summary>
            /// The longest name here,
            /// "ExpressionEditor/GetExpressionItemCategoriesCollectionEditorStrings"; the text
            /// after the slash contains the ExpressionItemCategoriesCollectionEditor key from
            /// CollectionEditorNames, but the two constants are unrelated in code.
            /// </summary>
            public const string GetExpressionItemCategoriesCollectionEditorStrings = Prefix + nameof(GetExpressionItemCategoriesCollectionEditorStrings);

            public const string ResetCategories = Prefix + nameof(ResetCategories);
        }

        public static class FlexGrid
        {
            private const string Prefix = nameof(FlexGrid) + "/";

            /// <summary>
            /// Not every entry is a verb: "FlexGrid/BandEditorModel" is formed the same way as the
            /// action names around it.
            /// </summary>
            public const string BandEditorModel = Prefix + nameof(BandEditorModel);

            public const string GetImage = Prefix + nameof(GetImage);

            public const string SetImage = Prefix + nameof(SetImage);

            /// <summary>
            /// GetBands and SetBands form a pair, as do GetImage/SetImage and
            /// GetStyleInfo/SetStyleInfo; each side has its own value.
            /// </summary>
            public const string GetBands = Prefix + nameof(GetBands);

            public const string SetBands = Prefix + nameof(SetBands);

            public const string AddBand = Prefix + nameof(AddBand);

            public const string RemoveBand = Prefix + nameof(RemoveBand);

            public const string GetStyleInfo = Prefix + nameof(GetStyleInfo);

            public const string SetStyleInfo = Prefix + nameof(SetStyleInfo);
        }

        public static class GanttView
        {
            private const string Prefix = nameof(GanttView) + "/";

            /// <summary>
            /// Yields "GanttView/LoadXml"; InputPanel and Tile declare LoadXml and SaveXml too, and
            /// the prefix keeps all six values distinct.
            /// </summary>
            public const string LoadXml = Prefix + nameof(LoadXml);

            public const string SaveXml = Prefix + nameof(SaveXml);

            public const string GetIsCanceledState = Prefix + nameof(GetIsCanceledState);

            public const string DestroyPrevItems = Prefix + nameof(DestroyPrevItems);

            public const string RemoveTask = Prefix + nameof(RemoveTask);

            /// <summary>
            /// Yields "GanttView/BaseCollectionEditorViewModel"; Tile has a member with the same
            /// identifier whose value is "Tile/BaseCollectionEditorViewModel".
            /// </summary>
            public const string BaseCollectionEditorViewModel = Prefix + nameof(BaseCollectionEditorViewModel);

            public const string CloneItem = Prefix + nameof(CloneItem);

            public const string GetUnitsName = Prefix + nameof(GetUnitsName);

            public const string GetCaption = Prefix + nameof(GetCaption);

            public const string GetShapeCount = Prefix + nameof(GetShapeCount);

            public const string GetShapeImage = Prefix + nameof(GetShapeImage);

            /// <summary>
            /// Last GanttView name, "GanttView/GetNullableDateEditUIStrings".
            /// </summary>
            public const string GetNullableDateEditUIStrings = Prefix + nameof(GetNullableDateEditUIStrings);
        }

        public static class InputPanel
        {
            private const string Prefix = nameof(InputPanel) + "/";

            public const string AddNewItem = Prefix + nameof(AddNewItem);

            /// <summary>
            /// ClearAll and ClearCollection are separate names here, and Sizer's Clear yields
            /// "Sizer/Clear", so none of them share a value.
            /// </summary>
            public const string ClearAll = Prefix + nameof(ClearAll);

            public const string LoadXml = Prefix + nameof(LoadXml);

            public const string SaveXml = Prefix + nameof(SaveXml);

            public const string InputControlHostForm = Prefix + nameof(InputControlHostForm);

            public const string InputControlHostTypeInfo = Prefix + nameof(InputControlHostTypeInfo);

            public const string ClearCollection = Prefix + nameof(ClearCollection);

            public const string CreateItem = Prefix + nameof(CreateItem);

            public const string GetItem = Prefix + nameof(GetItem);

            public const string GetItemIndex = Prefix + nameof(GetItemIndex);

            public const string GetItems = Prefix + nameof(GetItems);

            public const string InitializeNewItem = Prefix + nameof(InitializeNewItem);

            public const string InputCollectionEditor = Prefix + nameof(InputCollectionEditor);

            public const string InsertItem = Prefix + nameof(InsertItem);

            public const string MoveItem = Prefix + nameof(MoveItem);

            public const string RemoveItem = Prefix + nameof(RemoveItem);
        }

        public static class Map
        {
            private const string Prefix = nameof(Map) + "/";

            /// <summary>
            /// The only name in Map, "Map/LoadVectorFile".
            /// </summary>
            public const string LoadVectorFile = Prefix + nameof(LoadVectorFile);
        }

        public static class Ribbon
        {
            private const string Prefix = nameof(Ribbon) + "/";

            public const string CheckItemType = Prefix + nameof(CheckItemType);

            public const string CreateAndAddHostControl = Prefix + nameof(CreateAndAddHostControl);

            public const string GetContextualTabGroups = Prefix + nameof(GetContextualTabGroups);

            public const string GetQatItemsHolder = Prefix + nameof(GetQatItemsHolder);

            public const string GetRibbonTabs = Prefix + nameof(GetRibbonTabs);

            public const string UpdateComponentText = Prefix + nameof(UpdateComponentText);

            public const string LoadTemplate = Prefix + nameof(LoadTemplate);

            public const string SaveTemplate = Prefix + nameof(SaveTemplate);

            public const string CollectionEditorViewModel = Prefix + nameof(CollectionEditorViewModel);

            public const string RibbonControlHostForm = Prefix + nameof(RibbonControlHostForm);

            public const string RibbonControlHostTypeInfo = Prefix + nameof(RibbonControlHostTypeInfo);

            /// <summary>
            /// GetC1Icon is the leading part of both GetC1IconClone and GetC1Icons, so these three
            /// values can be told apart only by exact comparison, not by StartsWith.
            /// </summary>
            public const string GetC1IconClone = Prefix + nameof(GetC1IconClone);

            public const string GetC1Icon = Prefix + nameof(GetC1Icon);

            public const string GetC1Icons = Prefix + nameof(GetC1Icons);

            public const string GetImage = Prefix + nameof(GetImage);

            public const string GetPresetImageNames = Prefix + nameof(GetPresetImageNames);

            public const string IconSetEditor = Prefix + nameof(IconSetEditor);

            public const string SetC1Icons = Prefix + nameof(SetC1Icons);

            public const string SetImage = Prefix + nameof(SetImage);

            public const string GetItemSmallIcon = Prefix + nameof(GetItemSmallIcon);

            public const string GetTextLabel = Prefix + nameof(GetTextLabel);

            /// <summary>
            /// Yields "Ribbon/IsItemEquals"; as everywhere here, the identifier text is used
            /// unchanged.
            /// </summary>
            public const string IsItemEquals = Prefix + nameof(IsItemEquals);

            public const string QatItemsEditor = Prefix + nameof(QatItemsEditor);

            public const string UpdateQatItems = Prefix + nameof(UpdateQatItems);

            public const string UpdateQatMenuItems = Prefix + nameof(UpdateQatMenuItems);

            /// <summary>
            /// The Qat names are spread across the group: GetQatItemsHolder, QatItemsEditor,
            /// UpdateQatItems, UpdateQatMenuItems, CanBeAddedToQat, GetQatItems and GetQatMenuItems
            /// all start with "Ribbon/".
            /// </summary>
            public const string CanBeAddedToQat = Prefix + nameof(CanBeAddedToQat);

            public const string GetRibbonItems = Prefix + nameof(GetRibbonItems);

            public const string GetQatItems = Prefix + nameof(GetQatItems);

            public const string GetQatMenuItems = Prefix + nameof(GetQatMenuItems);

            public const string GetRibbonGroups = Prefix + nameof(GetRibbonGroups);
        }

        public static class Sizer
        {
            /// <summary>
            /// Gives "Sizer/"; the group mixes row and column names such as InsertRow and
            /// InsertCol, each a separate value.
            /// </summary>
            private const string Prefix = nameof(Sizer) + "/";

            public const string AutoGenerate = Prefix + nameof(AutoGenerate);

            public const string Clear = Prefix + nameof(Clear);

            public const string GetCols = Prefix + nameof(GetCols);

            public const string GetRows = Prefix + nameof(GetRows);

            public const string GridEditor = Prefix + nameof(GridEditor);

            public const string InsertCol = Prefix + nameof(InsertCol);

            public const string InsertRow = Prefix + nameof(InsertRow);

            public const string RemoveCol = Prefix + nameof(RemoveCol);

            public const string RemoveRow = Prefix + nameof(RemoveRow);

            public const string SetColSizes = Prefix + nameof(SetColSizes);

            public const string SetRowSizes = Prefix + nameof(SetRowSizes);

            public const string SetSelectedObjects = Prefix + nameof(SetSelectedObjects);

            /// <summary>
            /// UpdateGrid and UpdateSelectedBands end the group, with values "Sizer/UpdateGrid" and
            /// "Sizer/UpdateSelectedBands".
            /// </summary>
            public const string UpdateGrid = Prefix + nameof(UpdateGrid);

            public const string UpdateSelectedBands = Prefix + nameof(UpdateSelectedBands);
        }

        public static class Tile
        {
            private const string Prefix = nameof(Tile) + "/";

            public const string LoadXml = Prefix + nameof(LoadXml);

            public const string SaveXml = Prefix + nameof(SaveXml);

            public const string BaseCollectionEditorViewModel = Prefix + nameof(BaseCollectionEditorViewModel);

            public const string GetIsCanceledState = Prefix + nameof(GetIsCanceledState);

            public const string DestroyPrevItems = Prefix + nameof(DestroyPrevItems);

            public const string CloneItem = Prefix + nameof(CloneItem);

            /// <summary>
            /// Yields "Tile/SetInCollectionEditor"; no other group has this member.
            /// </summary>
            public const string SetInCollectionEditor = Prefix + nameof(SetInCollectionEditor);

            public const string GetSymbolImage = Prefix + nameof(GetSymbolImage);
        }

        public static class TrueDBGrid
        {
            /// <summary>
            /// Gives "TrueDBGrid/", spelled exactly as the class name, including letter case.
            /// </summary>
            private const string Prefix = nameof(TrueDBGrid) + "/";

            public const string LoadLayout = Prefix + nameof(LoadLayout);

            /// <summary>
            /// Yields "TrueDBGrid/SaveLayout", the counterpart of LoadLayout.
            /// </summary>
            public const string SaveLayout = Prefix + nameof(SaveLayout);
        }
    }
}
