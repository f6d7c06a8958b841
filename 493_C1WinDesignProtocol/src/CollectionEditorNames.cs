/*
 * Names designer editors by string, and each constant's value is exactly its own identifier
 * because it is built with nameof, so AccordionPageCollectionEditor holds the text
 * "AccordionPageCollectionEditor". Renaming a constant therefore changes the string it carries,
 * and any code that compares against the old text stops matching. Because these are public
 * constants, code in other assemblies embeds the value when it compiles, so a changed value
 * reaches those callers only after they are rebuilt.
 */
namespace C1.Win.Design.Protocol
{
    /// <summary>
    /// Static holder of keys only, with no state and no members other than string constants.
    /// </summary>
    public static class CollectionEditorNames
    {
        public const string AccordionPageCollectionEditor = nameof(AccordionPageCollectionEditor);
        public const string RibbonGalleryItemCollectionEditor = nameof(RibbonGalleryItemCollectionEditor);
        public const string RibbonGroupCollectionEditor = nameof(RibbonGroupCollectionEditor);
        public const string RibbonItemCollectionEditor = nameof(RibbonItemCollectionEditor);
        public const string RibbonTabCollectionEditor = nameof(RibbonTabCollectionEditor);
        public const string RibbonTabGroupCollectionEditor = nameof(RibbonTabGroupCollectionEditor);
        /// <summary>
        /// The value is "FlexGridColumnCollectionEditor", distinct from the shorter
        /// ColumnCollectionEditor key further down, since each value follows its own identifier.
        /// </summary>
        public const string FlexGridColumnCollectionEditor = nameof(FlexGridColumnCollectionEditor);
        public const string FlexGridStyleCollectionEditor = nameof(FlexGridStyleCollectionEditor);
        public const string FlexGridBandCollectionEditor = nameof(FlexGridBandCollectionEditor);
        public const string IconCollectionEditor = nameof(IconCollectionEditor);
        public const string NavItemsCollectionEditor = nameof(NavItemsCollectionEditor);
        public const string CommandsCollectionEditor = nameof(CommandsCollectionEditor);
        public const string CommandLinksCollectionEditor = nameof(CommandLinksCollectionEditor);
        public const string FilterCollectionEditor = nameof(FilterCollectionEditor);
        /// <summary>
        /// Keys ending in UITypeEditor sit beside the collection editor keys; nothing in the class
        /// separates the two kinds.
        /// </summary>
        public const string RulesUITypeEditor = nameof(RulesUITypeEditor);
        public const string SelectionRangeUITypeEditor = nameof(SelectionRangeUITypeEditor);
        public const string ExpressionItemCategoriesCollectionEditor = nameof(ExpressionItemCategoriesCollectionEditor);
        public const string MapLegendsCollectionEditor = nameof(MapLegendsCollectionEditor);
        public const string MapLegendItemsCollectionEditor = nameof(MapLegendItemsCollectionEditor);
        public const string MapLayersCollectionEditor = nameof(MapLayersCollectionEditor);
        public const string VectorItemsCollectionEditor = nameof(VectorItemsCollectionEditor);
        public const string MapSlicesCollectionEditor = nameof(MapSlicesCollectionEditor);
        public const string BarStyleCollectionEditor = nameof(BarStyleCollectionEditor);
        public const string CalendarExceptionCollectionEditor = nameof(CalendarExceptionCollectionEditor);
        /// <summary>
        /// From here to TileCollectionEditor the names carry no control prefix; their values stay
        /// unique only because no two identifiers in one class can be the same, which the compiler
        /// enforces.
        /// </summary>
        public const string ColumnCollectionEditor = nameof(ColumnCollectionEditor);
        public const string CustomCalendarCollectionEditor = nameof(CustomCalendarCollectionEditor);
        public const string PredecessorCollectionEditor = nameof(PredecessorCollectionEditor);
        public const string FieldStyleCollectionEditor = nameof(FieldStyleCollectionEditor);
        public const string ResourceCollectionEditor = nameof(ResourceCollectionEditor);
        public const string ResourceRefCollectionEditor = nameof(ResourceRefCollectionEditor);
        public const string TaskCollectionEditor = nameof(TaskCollectionEditor);
        public const string WorkWeekCollectionEditor = nameof(WorkWeekCollectionEditor);
        public const string ElementCollectionEditor = nameof(ElementCollectionEditor);
        public const string GroupCollectionEditor = nameof(GroupCollectionEditor);
        public const string MappingCollectionEditor = nameof(MappingCollectionEditor);
        public const string SlideCollectionEditor = nameof(SlideCollectionEditor);
        public const string TemplateCollectionEditor = nameof(TemplateCollectionEditor);
        public const string TileCollectionEditor = nameof(TileCollectionEditor);
        /// <summary>
        /// Built the same way as every key above; a new key declared with nameof gets a value equal
        /// to its own name without further code.
        /// </summary>
        public const string EditorToolOptionsCollectionEditor = nameof(EditorToolOptionsCollectionEditor);
        /// <summary>
        /// The value is the nameof this constant, so this key differs from
        /// EditorToolOptionsCollectionEditor and the two can be told apart by value.
        /// </summary>
        public const string C1CheckListItemCollectionEditor = nameof(C1CheckListItemCollectionEditor);
    }
}
