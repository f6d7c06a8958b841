/*
 * Tells the out-of-process designer client which client-side editor type to use for each editor
 * that components name by a type-name string. Each RerouteEditor entry pairs a client editor type,
 * given as the generic argument, with the full name string it stands in for. GetDefinitions hands
 * the whole table to the routing infrastructure, which finds this provider through its export
 * attribute. The client type does not have to share the string's namespace, as the input mask and
 * format string entries show. Adding a client editor means adding one entry to the table.
 */
using System.Collections.Generic;
using C1.Win.Design.Client.Editors;
using C1.Win.Design.Client.Editors.Accordion;
using C1.Win.Design.Client.Editors.Calendar;
using C1.Win.Design.Client.Editors.DataFilter;
using C1.Win.Design.Client.Editors.DbNavigator;
using C1.Win.Design.Client.Editors.ExpressionEditor;
using C1.Win.Design.Client.Editors.GanttView;
using C1.Win.Design.Client.Editors.Input;
using C1.Win.Design.Client.Editors.InputPanel;
using C1.Win.Design.Client.Editors.Map;
using C1.Win.Design.Client.Editors.MultiColumnCombo;
using C1.Win.Design.Client.Editors.RulesManager;
using C1.Win.Design.Client.Editors.Sizer;
using C1.Win.Design.Client.Editors.SplitContainer;
using C1.Win.Design.Client.Editors.SuperTooltip;
using C1.Win.Design.Client.Editors.Themes;
using C1.Win.Design.Client.Editors.Tile;

using Microsoft.DotNet.DesignTools.Client.TypeRouting;
namespace C1.Win.Design.Client.TypeRouting
{
	/// <summary>
	/// Shared makes the composition container create one instance and reuse it, so the table below
	/// is built once per container. The export attribute is what lets the designer discover this
	/// provider; without it, none of the entries would take effect.
	/// </summary>
	[System.Composition.Shared]
	[ExportTypeRoutingDefinitionProvider]
	internal class NormeRelRoutingDefinitionProvider : TypeRoutingDefinitionProvider
	{
		/// <summary>
		/// Each entry maps one name string to one client type, grouped by component family: input
		/// panel, calendar, map, Gantt view, tile, super tooltip and others. The string side has to
		/// equal the name the component's editor attribute uses. If a server-side editor is renamed
		/// or moved to another namespace, its string here must change with it, or properties that
		/// name it no longer reach the client editor. Some keys do not follow the class they map
		/// to; for example, C1.Win.Design.InputMaskEditor routes to
		/// C1.Design.GaldaZoMaskUITypeEditor. Keep such pairs as written, because the key comes
		/// from the component side.
		/// </summary>
		private readonly TypeRoutingDefinition[] _definitions = new TypeRoutingDefinition[]
		{
			RerouteEditor<C1.Win.Design.Client.Editors.FlagEditor>("C1.Win.Design.FlagEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.IconCollectionEditor>("C1.Win.Design.IconCollectionEditor"),
			RerouteEditor<C1.Design.GaldaZoMaskUITypeEditor>("C1.Win.Design.InputMaskEditor"),
			RerouteEditor<C1.Design.C1FormatStringUITypeEditor>("C1.Win.Design.C1FormatStringUITypeEditor"),
            RerouteEditor<C1.Win.Design.Client.Editors.DropDownItemsCollectionEditor>("C1.Win.Design.DropDownItemsCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.InputPanel.InputCollectionEditor>("C1.Win.InputPanel.Design.InputCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.InputPanel.NewItemEditor>("C1.Win.InputPanel.Design.NewItemEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.InputPanel.ImageAlignmentEditor>("C1.Win.InputPanel.Design.ImageAlignmentEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.InputPanel.ToolTipEditor>("C1.Win.InputPanel.Design.ToolTipEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.InputPanel.InputMaskPropertyEditor>("C1.Win.InputPanel.Design.InputMaskPropertyEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.InputPanel.InputMaskedTextEditor>("C1.Win.InputPanel.Design.InputMaskedTextEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Calendar.CalendarTypeEditor>("C1.Win.Calendar.Design.CalendarTypeEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Calendar.WorkDaysEditor>("C1.Win.Calendar.Design.WorkDaysEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Sizer.GridEditor>("C1.Win.Sizer.Design.GridEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Accordion.AccordionPageCollectionEditor>("C1.Win.Accordion.Design.AccordionPageCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.DbNavigator.NavItemsCollectionEditor>("C1.Win.Input.DbNavigator.Design.NavItemsCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.DataFilter.FilterCollectionEditor>("C1.Win.DataFilter.Design.FilterCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.RulesManager.RulesUITypeEditor>("C1.Win.RulesManager.Design.RulesUITypeEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.RulesManager.SelectionRangeUITypeEditor>("C1.Win.RulesManager.Design.SelectionRangeUITypeEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.ExpressionEditor.ExpressionItemCategoriesCollectionEditor>("C1.Win.ExpressionEditor.Design.ExpressionItemCategoriesCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Map.MapLayersCollectionEditor>("C1.Win.Map.Design.MapLayersCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Map.MapLegendItemsCollectionEditor>("C1.Win.Map.Design.MapLegendItemsCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Map.MapLegendsCollectionEditor>("C1.Win.Map.Design.MapLegendsCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Map.MapSlicesCollectionEditor>("C1.Win.Map.Design.MapSlicesCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Map.VectorItemsCollectionEditor>("C1.Win.Map.Design.VectorItemsCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.BarStyleCollectionEditor>("C1.Win.GanttView.Design.BarStyleCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.CalendarExceptionCollectionEditor>("C1.Win.GanttView.Design.CalendarExceptionCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.ColumnCollectionEditor>("C1.Win.GanttView.Design.ColumnCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.CustomCalendarCollectionEditor>("C1.Win.GanttView.Design.CustomCalendarCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.FieldStyleCollectionEditor>("C1.Win.GanttView.Design.FieldStyleCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.PredecessorCollectionEditor>("C1.Win.GanttView.Design.PredecessorCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.ResourceCollectionEditor>("C1.Win.GanttView.Design.ResourceCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.ResourceRefCollectionEditor>("C1.Win.GanttView.Design.ResourceRefCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.TaskCollectionEditor>("C1.Win.GanttView.Design.TaskCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.WorkWeekCollectionEditor>("C1.Win.GanttView.Design.WorkWeekCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.TimescaleFormatEditor>("C1.Win.GanttView.Design.TimescaleFormatEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.StyleSourceEditor>("C1.Win.GanttView.Design.StyleSourceEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.ShapeEditor>("C1.Win.GanttView.Design.ShapeEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.NullableDateTimeEditor>("C1.Win.GanttView.Design.NullableDateTimeEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.GanttView.NullableDateEditor>("C1.Win.GanttView.Design.NullableDateEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Tile.ElementCollectionEditor>("C1.Win.Tile.Design.ElementCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Tile.GroupCollectionEditor>("C1.Win.Tile.Design.GroupCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Tile.MappingCollectionEditor>("C1.Win.Tile.Design.MappingCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Tile.SlideCollectionEditor>("C1.Win.Tile.Design.SlideCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Tile.TemplateCollectionEditor>("C1.Win.Tile.Design.TemplateCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Tile.TileCollectionEditor>("C1.Win.Tile.Design.TileCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Tile.SymbolEditor>("C1.Win.Tile.Design.SymbolEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.MultiColumnCombo.DisplayColumnCollectionEdtor>("C1.Win.Input.MultiColumnCombo.Design.DisplayColumnCollectionEdtor"),
			RerouteEditor<C1.Win.Design.Client.Editors.SuperTooltip.SuperLabelEditor>("C1.Win.SuperTooltip.Design.SuperLabelEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.SuperTooltip.SuperTooltipEditor>("C1.Win.SuperTooltip.Design.SuperTooltipEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.SuperTooltip.ImageCollectionEditor>("C1.Win.SuperTooltip.Design.ImageCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Themes.ThemePropertyEditor>("C1.Win.Themes.Design.ThemePropertyEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Input.MultitypeValueEditor>("C1.Win.Input.Design.MultitypeValueEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Input.GenericCollectionEditor>("C1.Win.Input.Design.GenericCollectionEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.Input.MultitypeListEditor>("C1.Win.Input.Design.MultitypeListEditor"),
			RerouteEditor<C1.Win.Design.Client.Editors.SplitContainer.PanelCollectionEditor>("C1.Win.SplitContainer.Design.PanelCollectionEditor")
		};

		/// <summary>
		/// Returns the same array instance on every call, not a copy, so every caller sees the one
		/// table built in the field initializer. Entries keep their list order, and no two entries
		/// in the table share a name string.
		/// </summary>
		public override IEnumerable<TypeRoutingDefinition> GetDefinitions() => _definitions;
	}
}
