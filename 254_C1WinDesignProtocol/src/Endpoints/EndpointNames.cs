/*
 * Defines the string names of design-time endpoints, grouped in nested static classes. Each group
 * has a private prefix made of the group's own name and a slash, followed by the constant's name
 * taken with nameof, so Calendar.GetWorkDays is "Calendar/GetWorkDays". Both halves come from
 * identifiers, so renaming a nested class or a constant changes the string itself, and anything
 * matching on the old text stops matching. All values are const, so other assemblies copy them
 * when compiled and must be rebuilt after a change.
 */
namespace C1.Win.Design.Protocol.Endpoints
{
	/// <summary>
	/// A short name can appear in several groups, for example GetIsCanceledState in GanttView,
	/// Input and Tile. The prefix keeps the full strings distinct, so a short name only needs to be
	/// unique within its group.
	/// </summary>
	public static class EndpointNames
	{
		/// <summary>
		/// Calendar group: three names, from "Calendar/CreateWorkDays" to "Calendar/GetWorkDays".
		/// </summary>
		public static class Calendar
		{
			/// <summary>
			/// Inside this nested class, nameof(Calendar) refers to the class itself and gives the
			/// prefix "Calendar/". Every group below repeats this pattern.
			/// </summary>
			private const string Prefix = nameof(Calendar) + "/";

			/// <summary>
			/// In its own initializer, nameof(CreateWorkDays) yields "CreateWorkDays", so the value
			/// is "Calendar/CreateWorkDays" and follows the field name.
			/// </summary>
			public const string CreateWorkDays = Prefix + nameof(CreateWorkDays);
			public const string GetCalendarTypes = Prefix + nameof(GetCalendarTypes);
			public const string GetWorkDays = Prefix + nameof(GetWorkDays);
		}

		/// <summary>
		/// Command names run from "Command/GetLinkBar" to "Command/IsCommandEmpty".
		/// GetCommandTypeName and GetCommandTypeNames differ by one letter, so exact spelling
		/// matters.
		/// </summary>
		public static class Command
		{
			private const string Prefix = nameof(Command) + "/";

			public const string GetLinkBar = Prefix + nameof(GetLinkBar);
			public const string CreateCommandLink = Prefix + nameof(CreateCommandLink);
			public const string CreateCommandName = Prefix + nameof(CreateCommandName);
			public const string DeleteLink = Prefix + nameof(DeleteLink);
			public const string GetCommandHolder = Prefix + nameof(GetCommandHolder);
			public const string GetCommands = Prefix + nameof(GetCommands);
			public const string GetCommandTypeName = Prefix + nameof(GetCommandTypeName);
			public const string GetCommandTypeDescription = Prefix + nameof(GetCommandTypeDescription);
			public const string GetCommandTypeNames = Prefix + nameof(GetCommandTypeNames);
			public const string GetCommandText = Prefix + nameof(GetCommandText);
			public const string GetImageFromResource = Prefix + nameof(GetImageFromResource);
			public const string GetNewCommandTypeDialogLocation = Prefix + nameof(GetNewCommandTypeDialogLocation);
			public const string InvokeSubmenuMouseUp = Prefix + nameof(InvokeSubmenuMouseUp);
			public const string IsCommandEmpty = Prefix + nameof(IsCommandEmpty);
		}

		/// <summary>
		/// Common group, for example "Common/GetDesigner". Its Floatie names (GetFloatieService,
		/// FloatieFormShown, FloatieFormHidden, FloatieToolStripItemClick) sit beside the
		/// ShowFloatieForm and UpdateFloatieForm notifications in NotificationNames.Common.
		/// </summary>
		public static class Common
		{
			private const string Prefix = nameof(Common) + "/";

			public const string CreateFontFromProperties = Prefix + nameof(CreateFontFromProperties);
			public const string GetImageListCount = Prefix + nameof(GetImageListCount);
			public const string CreateImageFromImageData = Prefix + nameof(CreateImageFromImageData);
			public const string GetDesigner = Prefix + nameof(GetDesigner);
			public const string CreateCursorByName = Prefix + nameof(CreateCursorByName);
			public const string GetFloatieService = Prefix + nameof(GetFloatieService);
			public const string FloatieFormShown = Prefix + nameof(FloatieFormShown);
			public const string FloatieFormHidden = Prefix + nameof(FloatieFormHidden);
			public const string FloatieToolStripItemClick = Prefix + nameof(FloatieToolStripItemClick);
			public const string UpdateComponentText = Prefix + nameof(UpdateComponentText);
			public const string GetNewEntries = Prefix + nameof(GetNewEntries);
		}

		/// <summary>
		/// Produces "DataFilter/GenerateFilters" and "DataFilter/RemoveFilters". These are the same
		/// strings as the DataFilter notifications, but they are kept in a separate class.
		/// </summary>
		public static class DataFilter
		{
			private const string Prefix = nameof(DataFilter) + "/";

			public const string GenerateFilters = Prefix + nameof(GenerateFilters);
			public const string RemoveFilters = Prefix + nameof(RemoveFilters);
		}

		/// <summary>
		/// A start/end pair: "Editor/StartEditingOptions" and "Editor/EndEditingOptions".
		/// </summary>
		public static class Editor
		{
			private const string Prefix = nameof(Editor) + "/";

			public const string StartEditingOptions = Prefix + nameof(StartEditingOptions);
			public const string EndEditingOptions = Prefix + nameof(EndEditingOptions);
		}

		/// <summary>
		/// Long names are kept as written. The first becomes
		/// "ExpressionEditor/GetExpressionItemCategoriesCollectionEditorStrings", and nothing here
		/// shortens or checks it.
		/// </summary>
		public static class ExpressionEditor
		{
			private const string Prefix = nameof(ExpressionEditor) + "/";

			public const string GetExpressionItemCategoriesCollectionEditorStrings = Prefix + nameof(GetExpressionItemCategoriesCollectionEditorStrings);
			public const string ResetCategories = Prefix + nameof(ResetCategories);
		}

		/// <summary>
		/// FlexGrid names include Get/Set pairs for Image, Bands and StyleInfo. They also include
		/// LoadContent and SaveContent, whose strings, such as "FlexGrid/LoadContent", equal the
		/// FlexGrid notifications.
		/// </summary>
		public static class FlexGrid
		{
			private const string Prefix = nameof(FlexGrid) + "/";

			/// <summary>
			/// Names that are not verbs follow the same rule, giving "FlexGrid/BandEditorModel".
			/// </summary>
			public const string BandEditorModel = Prefix + nameof(BandEditorModel);
			/// <summary>
			/// GetImage and SetImage also exist in Ribbon; the prefix separates "FlexGrid/GetImage"
			/// from "Ribbon/GetImage".
			/// </summary>
			public const string GetImage = Prefix + nameof(GetImage);
			public const string SetImage = Prefix + nameof(SetImage);
			public const string GetBands = Prefix + nameof(GetBands);
			public const string SetBands = Prefix + nameof(SetBands);
			public const string AddBand = Prefix + nameof(AddBand);
			public const string FindBand = Prefix + nameof(FindBand);
			public const string GetParent = Prefix + nameof(GetParent);
			public const string RemoveBand = Prefix + nameof(RemoveBand);
			public const string GetStyleInfo = Prefix + nameof(GetStyleInfo);
			public const string SetStyleInfo = Prefix + nameof(SetStyleInfo);
			public const string LoadContent = Prefix + nameof(LoadContent);
			public const string SaveContent = Prefix + nameof(SaveContent);
			public const string GetFlexGridData = Prefix + nameof(GetFlexGridData);
			public const string IsReadOnlyProperty = Prefix + nameof(IsReadOnlyProperty);
		}

		/// <summary>
		/// GanttView shares GetIsCanceledState, DestroyPrevItems, BaseCollectionEditorViewModel and
		/// CloneItem with Input, SplitContainer or Tile. Its LoadXml and SaveXml equal the
		/// GanttView notifications string for string.
		/// </summary>
		public static class GanttView
		{
			private const string Prefix = nameof(GanttView) + "/";

			public const string LoadXml = Prefix + nameof(LoadXml);
			public const string SaveXml = Prefix + nameof(SaveXml);
			public const string GetIsCanceledState = Prefix + nameof(GetIsCanceledState);
			public const string DestroyPrevItems = Prefix + nameof(DestroyPrevItems);
			public const string RemoveTask = Prefix + nameof(RemoveTask);
			public const string BaseCollectionEditorViewModel = Prefix + nameof(BaseCollectionEditorViewModel);
			public const string CloneItem = Prefix + nameof(CloneItem);
			public const string GetUnitsName = Prefix + nameof(GetUnitsName);
			public const string GetCaption = Prefix + nameof(GetCaption);
			public const string GetShapeCount = Prefix + nameof(GetShapeCount);
			public const string GetShapeImage = Prefix + nameof(GetShapeImage);
			public const string GetNullableDateEditUIStrings = Prefix + nameof(GetNullableDateEditUIStrings);
		}

		/// <summary>
		/// Because of the slash, "Input/" is not a leading substring of "InputPanel/". As a result,
		/// "Input/GetIsCanceledState" cannot be confused with any InputPanel name.
		/// </summary>
		public static class Input
		{
			private const string Prefix = nameof(Input) + "/";

			public const string GetPostValidationItemType = Prefix + nameof(GetPostValidationItemType);
			public const string GenericCollectionEditorViewModel = Prefix + nameof(GenericCollectionEditorViewModel);
			public const string GetIsCanceledState = Prefix + nameof(GetIsCanceledState);
			public const string DestroyPrevItems = Prefix + nameof(DestroyPrevItems);
		}

		/// <summary>
		/// InputPanel holds item names such as CreateItem, InsertItem, MoveItem and RemoveItem. It
		/// also holds GetEffectiveTooltip, TryAddImageToToolTip, SaveTooltipSettings and
		/// LoadTooltipSettings, all four of which Ribbon repeats under its own prefix.
		/// </summary>
		public static class InputPanel
		{
			private const string Prefix = nameof(InputPanel) + "/";

			public const string AddNewItem = Prefix + nameof(AddNewItem);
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
			public const string GetInputComponentInfo = Prefix + nameof(GetInputComponentInfo);
			public const string GetEffectiveTooltip = Prefix + nameof(GetEffectiveTooltip);
			/// <summary>
			/// TryAddImageToToolTip appears in InputPanel, Ribbon and SuperTooltip. Its casing,
			/// "ToolTip" rather than the "Tooltip" of neighbouring names, is part of the string and
			/// must match exactly.
			/// </summary>
			public const string TryAddImageToToolTip = Prefix + nameof(TryAddImageToToolTip);
			public const string SaveTooltipSettings = Prefix + nameof(SaveTooltipSettings);
			public const string LoadTooltipSettings = Prefix + nameof(LoadTooltipSettings);
			public const string GetInputMask = Prefix + nameof(GetInputMask);
		}

		/// <summary>
		/// Has a single name, "Map/LoadVectorFile", spelled the same as the notification in
		/// NotificationNames.Map.
		/// </summary>
		public static class Map
		{
			private const string Prefix = nameof(Map) + "/";

			public const string LoadVectorFile = Prefix + nameof(LoadVectorFile);
		}

		/// <summary>
		/// Ribbon is the largest group, covering names for tabs, groups, items, Qat lists, icons,
		/// images and templates, for example "Ribbon/GetQatMenuItems".
		/// </summary>
		public static class Ribbon
		{
			private const string Prefix = nameof(Ribbon) + "/";

			public const string SetComponentVisibleState = Prefix + nameof(SetComponentVisibleState);
			public const string FloatieAddControlHost = Prefix + nameof(FloatieAddControlHost);
			public const string CheckItemType = Prefix + nameof(CheckItemType);
			public const string CreateAndAddHostControl = Prefix + nameof(CreateAndAddHostControl);
			public const string GetContextualTabGroups = Prefix + nameof(GetContextualTabGroups);
			public const string GetQatItemsHolder = Prefix + nameof(GetQatItemsHolder);
			public const string GetRibbonTabs = Prefix + nameof(GetRibbonTabs);
			public const string GetHostedInToggleGroup = Prefix + nameof(GetHostedInToggleGroup);
			public const string LoadTemplate = Prefix + nameof(LoadTemplate);
			public const string SaveTemplate = Prefix + nameof(SaveTemplate);
			public const string CollectionEditorViewModel = Prefix + nameof(CollectionEditorViewModel);
			public const string RibbonControlHostForm = Prefix + nameof(RibbonControlHostForm);
			public const string RibbonControlHostTypeInfo = Prefix + nameof(RibbonControlHostTypeInfo);
			public const string GetC1IconClone = Prefix + nameof(GetC1IconClone);
			public const string GetC1Icon = Prefix + nameof(GetC1Icon);
			public const string GetC1Icons = Prefix + nameof(GetC1Icons);
			public const string GetImage = Prefix + nameof(GetImage);
			public const string GetPresetImageNames = Prefix + nameof(GetPresetImageNames);
			public const string SetC1Icons = Prefix + nameof(SetC1Icons);
			public const string SetImage = Prefix + nameof(SetImage);
			public const string GetItemSmallIcon = Prefix + nameof(GetItemSmallIcon);
			public const string GetTextLabel = Prefix + nameof(GetTextLabel);
			public const string IsItemEquals = Prefix + nameof(IsItemEquals);
			public const string QatItemsEditor = Prefix + nameof(QatItemsEditor);
			public const string UpdateQatItems = Prefix + nameof(UpdateQatItems);
			public const string UpdateQatMenuItems = Prefix + nameof(UpdateQatMenuItems);
			public const string CanBeAddedToQat = Prefix + nameof(CanBeAddedToQat);
			public const string GetRibbonItems = Prefix + nameof(GetRibbonItems);
			public const string GetQatItems = Prefix + nameof(GetQatItems);
			public const string GetQatMenuItems = Prefix + nameof(GetQatMenuItems);
			public const string GetRibbonGroups = Prefix + nameof(GetRibbonGroups);
			public const string GetIRibbonItemInfo = Prefix + nameof(GetIRibbonItemInfo);
			public const string GetEffectiveTooltip = Prefix + nameof(GetEffectiveTooltip);
			public const string TryAddImageToToolTip = Prefix + nameof(TryAddImageToToolTip);
			public const string SaveTooltipSettings = Prefix + nameof(SaveTooltipSettings);
			public const string LoadTooltipSettings = Prefix + nameof(LoadTooltipSettings);
		}

		/// <summary>
		/// Sizer pairs row and column names: GetRows/GetCols, InsertRow/InsertCol,
		/// RemoveRow/RemoveCol and SetRowSizes/SetColSizes. "Sizer/GridEditor" also exists as a
		/// notification.
		/// </summary>
		public static class Sizer
		{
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
			public const string UpdateGrid = Prefix + nameof(UpdateGrid);
			public const string UpdateSelectedBands = Prefix + nameof(UpdateSelectedBands);
		}

		/// <summary>
		/// Has one endpoint, "SplitContainer/BaseCollectionEditorViewModel". Its notifications use
		/// other names.
		/// </summary>
		public static class SplitContainer
		{
			private const string Prefix = nameof(SplitContainer) + "/";

			public const string BaseCollectionEditorViewModel = Prefix + nameof(BaseCollectionEditorViewModel);
		}

		/// <summary>
		/// SuperTooltip uses names that include Label (GetLabelFont, GetLabelImageEntry), while
		/// SuperTooltipBase uses the forms without it.
		/// </summary>
		public static class SuperTooltip
		{
			private const string Prefix = nameof(SuperTooltip) + "/";

			public const string GetLabelFont = Prefix + nameof(GetLabelFont);
			public const string GetLabelBackgroundImage = Prefix + nameof(GetLabelBackgroundImage);
			public const string GetLabelImagesCount = Prefix + nameof(GetLabelImagesCount);
			public const string GetLabelImageEntry = Prefix + nameof(GetLabelImageEntry);
			public const string TryAddImageToLabel = Prefix + nameof(TryAddImageToLabel);
			public const string TryAddImageToToolTip = Prefix + nameof(TryAddImageToToolTip);
			public const string GetSuperTooltip = Prefix + nameof(GetSuperTooltip);
		}

		/// <summary>
		/// "SuperTooltipBase/" begins with "SuperTooltip" but not with "SuperTooltip/", so the
		/// slash keeps the two groups apart.
		/// </summary>
		public static class SuperTooltipBase
		{
			private const string Prefix = nameof(SuperTooltipBase) + "/";

			public const string GetFont = Prefix + nameof(GetFont);
			public const string GetBackgroundImage = Prefix + nameof(GetBackgroundImage);
			public const string GetImagesCount = Prefix + nameof(GetImagesCount);
			public const string GetImageEntry = Prefix + nameof(GetImageEntry);
		}

		/// <summary>
		/// Single name: "Themes/GetThemeNames".
		/// </summary>
		public static class Themes
		{
			private const string Prefix = nameof(Themes) + "/";

			public const string GetThemeNames = Prefix + nameof(GetThemeNames);
		}

		/// <summary>
		/// Tile repeats LoadXml, SaveXml, CloneItem, GetIsCanceledState, DestroyPrevItems and
		/// BaseCollectionEditorViewModel from other groups. SetInCollectionEditor and
		/// GetSymbolImage occur only here.
		/// </summary>
		public static class Tile
		{
			private const string Prefix = nameof(Tile) + "/";

			public const string LoadXml = Prefix + nameof(LoadXml);
			public const string SaveXml = Prefix + nameof(SaveXml);
			public const string BaseCollectionEditorViewModel = Prefix + nameof(BaseCollectionEditorViewModel);
			public const string GetIsCanceledState = Prefix + nameof(GetIsCanceledState);
			public const string DestroyPrevItems = Prefix + nameof(DestroyPrevItems);
			public const string CloneItem = Prefix + nameof(CloneItem);
			public const string SetInCollectionEditor = Prefix + nameof(SetInCollectionEditor);
			public const string GetSymbolImage = Prefix + nameof(GetSymbolImage);
		}

		/// <summary>
		/// Includes the image-list pair, for example "TreeView/UpdateCheckImageList".
		/// </summary>
		public static class TreeView
		{
			private const string Prefix = nameof(TreeView) + "/";

			public const string GetTreeInfo = Prefix + nameof(GetTreeInfo);
			public const string UpdateTreeInfo = Prefix + nameof(UpdateTreeInfo);
			public const string GetInternalTree = Prefix + nameof(GetInternalTree);
			public const string GetTreeWithImages = Prefix + nameof(GetTreeWithImages);
			public const string UpdateButtonImageList = Prefix + nameof(UpdateButtonImageList);
			public const string UpdateCheckImageList = Prefix + nameof(UpdateCheckImageList);
		}

		/// <summary>
		/// LoadLayout and SaveLayout are spelled the same as the TrueDBGrid notifications. The
		/// casing of the prefix is part of the match.
		/// </summary>
		public static class TrueDBGrid
		{
			private const string Prefix = nameof(TrueDBGrid) + "/";

			public const string LoadLayout = Prefix + nameof(LoadLayout);
			public const string SaveLayout = Prefix + nameof(SaveLayout);
		}
	}
}
