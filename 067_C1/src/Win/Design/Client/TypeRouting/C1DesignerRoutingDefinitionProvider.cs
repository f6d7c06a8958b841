/*
 * Supplies the design-tools client with a fixed table that reroutes designer types, named by their
 * full type names as strings, to client-side proxy designer classes. The class derives from
 * TypeRoutingDefinitionProvider and is exported through System.Composition, so the host finds it
 * by composition rather than by direct construction and then calls GetDefinitions to read the
 * table. Each entry is built by the inherited RerouteDesigner helper: the generic argument names
 * the proxy type and the string names the designer it stands in for. The table does not change
 * after the instance is created.
 */
using System.Collections.Generic;
using System.Composition;
using C1.Win.Design.Client.Designers;
using C1.Win.Design.Client.Designers.FlexChart;
using C1.Win.Design.Client.Designers.GanttView;
using C1.Win.Design.Client.Designers.DataFilter;
using C1.Win.Design.Client.Designers.InputPanel;
using C1.Win.Design.Client.Designers.Map;
using C1.Win.Design.Client.Designers.Sizer;
using C1.Win.Design.Client.Designers.SplitContainer;
using C1.Win.Design.Client.Designers.Tile;
using C1.Win.Design.Client.Designers.TrueDBGrid;
using Microsoft.DotNet.DesignTools.Client.Designers;
using Microsoft.DotNet.DesignTools.Client.TypeRouting;

namespace C1.Win.Design.Client.TypeRouting
{
  /// <summary>
  /// Shared makes the composition container hand out a single instance, so the definition array
  /// below is built once per container. The export attribute is what lets the type-routing
  /// infrastructure discover this provider.
  /// </summary>
  [Shared]
  [ExportTypeRoutingDefinitionProvider]
  internal class C1DesignerRoutingDefinitionProvider : TypeRoutingDefinitionProvider
  {
    /// <summary>
    /// Built once, when the instance is created. Many designer names share one proxy: for example,
    /// the button, check box, combo box and text box designers in C1.Win.Input.Design all map to
    /// C1ControlProxyDesigner, while the chart, map, tile, sizer, split container and grid
    /// designers get their own proxy types. The names are plain strings that the compiler does not
    /// check, so a renamed or moved designer type needs its string updated here, or its entry will
    /// no longer match. Each designer name appears once in the table, and InputComponentDesigner is
    /// the one entry mapped to the library's own ComponentProxyDesigner.
    /// </summary>
    private readonly TypeRoutingDefinition[] _definitions = new[]
    {
      RerouteDesigner<C1ComponentProxyDesigner>("C1.Win.Design.C1ComponentDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Design.C1ControlDesigner"),
      RerouteDesigner<C1ParentControlProxyDesigner>("C1.Win.Design.C1ParentControlDesigner"),

      // Proprietary c1 controls
      RerouteDesigner<GaldaZoPanelProxyDesigner>("C1.Win.InputPanel.Design.GaldaZoPanelDesigner"),
      RerouteDesigner<ComponentProxyDesigner>("C1.Win.InputPanel.Design.InputComponentDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Calendar.Design.C1CalendarViewDesigner"),
      RerouteDesigner<RenvaLinProxyDesigner>("C1.Win.GanttView.Design.RenvaLinDesigner"),
      RerouteDesigner<C1FlexChartProxyDesigner>("C1.Win.Chart.Design.FlexChartDesigner"),
      RerouteDesigner<C1FlexPieProxyDesigner>("C1.Win.Chart.Design.FlexPieDesigner"),
      RerouteDesigner<C1FlexRadarProxyDesigner>("C1.Win.Chart.Design.FlexRadarDesigner"),
      RerouteDesigner<C1TreeMapProxyDesigner>("C1.Win.Chart.Design.TreeMapDesigner"),
      RerouteDesigner<C1FinancialChartDesigner>("C1.Win.Chart.Design.FinancialChartDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Design.C1ButtonDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Design.C1CheckBoxDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Design.C1ComboBoxDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Design.C1DropDownControlDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Design.C1LabelDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Design.C1NumericEditDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Design.C1PictureBoxDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Design.C1RadioButtonDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Design.C1RangeSliderDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Design.C1SplitButtonDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Design.C1TextBoxDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Design.C1MaskedTextBoxDesigner"),
      RerouteDesigner<C1SizerProxyDesigner>("C1.Win.Sizer.Design.C1SizerDesigner"),
      RerouteDesigner<C1ComponentProxyDesigner>("C1.Win.Sizer.Design.C1SizerLightDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Accordion.Design.C1AccordionDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Accordion.Design.C1AccordionPageDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.BarCode.Design.C1BarCodeDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.DbNavigator.Design.C1DbNavigatorDesigner"),
      RerouteDesigner<C1TrueDBGridProxyDesigner>("C1.Win.TrueDBGrid.Design.C1TrueDBGridDesigner"),
      RerouteDesigner<PriteVelProxyDesigner>("C1.Win.DataFilter.Design.PriteVelDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.DataFilter.Design.C1FilterEditorDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.RulesManager.Design.C1RulesManagerDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.ExpressionEditor.Design.C1ExpressionEditorDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.ExpressionEditor.Design.C1ExpressionEditorPanelDesigner"),
      RerouteDesigner<C1ComponentProxyDesigner>("C1.Win.ExpressionEditor.Design.ExpressionEditorCollectionDesigner"),
      RerouteDesigner<C1MapProxyDesigner>("C1.Win.Map.Design.C1MapDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Sparkline.Design.C1SparklineDesigner"),
      RerouteDesigner<C1SplitContainerProxyDesigner>("C1.Win.SplitContainer.Design.C1SplitContainerDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.SplitContainer.Design.C1SplitterPanelDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Pickers.Design.C1FontPickerDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.Pickers.Design.C1ColorPickerDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Schedule.Design.MisaViaDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Schedule.Design.C1CalendarDesigner"),
      RerouteDesigner<C1TileControlProxyDesigner>("C1.Win.Tile.Design.C1TileControlDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Editor.Design.NormeRelDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.MultiSelect.Design.C1MultiSelectDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.MultiSelect.Design.C1TagEditorDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.Input.MultiColumnCombo.Design.C1MultiColumnComboDesigner"),
      RerouteDesigner<C1ControlProxyDesigner>("C1.Win.SuperTooltip.Design.C1SuperLabelDesigner"),
      RerouteDesigner<C1ComponentProxyDesigner>("C1.Win.SuperTooltip.Design.C1SuperTooltipDesigner"),
      RerouteDesigner<C1ComponentProxyDesigner>("C1.Win.SuperTooltip.Design.C1SuperErrorProviderDesigner")
    };

    /// <summary>
    /// Returns the same array instance on every call, without copying it, so every caller sees the
    /// single table built above in its listed order.
    /// </summary>
    public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
    {
      return _definitions;
    }
  }
}
