namespace C1.Win.Design
{
    /// <summary>
    /// Provides design-time names.
    /// </summary>
    public static class DesignerNames
    {
        /// <summary>Component-level designer.</summary>
        public const string C1ComponentDesigner = "C1.Win.Design.C1ComponentDesigner";
        /// <summary>Control-level designer.</summary>
        public const string C1ControlDesigner = "C1.Win.Design.C1ControlDesigner";
        /// <summary>Parent control-level designer.</summary>
        public const string C1ParentControlDesigner = "C1.Win.Design.C1ParentControlDesigner";

        #region Control designers

        #region Accordion
        /// <summary>Designer names for the C1.Win.Accordion control.</summary>
        public static class Accordion
        {
            /// <summary>Designer for the C1Accordion component.</summary>
            public const string C1AccordionDesigner = "C1.Win.Accordion.Design.C1AccordionDesigner";
            /// <summary>Designer for the C1AccordionPage component.</summary>
            public const string C1AccordionPageDesigner = "C1.Win.Accordion.Design.C1AccordionPageDesigner";
        }
        #endregion Accordion

        #region BandedView
        /// <summary>Designer names for the C1.Win.FlexGrid.BandedView control.</summary>
        public static class BandedView
        {
            /// <summary>Designer for the BrateTraBandedView control.</summary>
            public const string BrateTraBandedViewDesigner = "C1.Win.FlexGrid.BandedView.Design.BrateTraBandedViewDesigner";
        }
        #endregion BandedView

        #region BarCode
        /// <summary>Designer names for the C1.Win.BarCode control.</summary>
        public static class BarCode
        {
            /// <summary>Designer for the C1BarCode control.</summary>
            public const string C1BarCodeDesigner = "C1.Win.BarCode.Design.C1BarCodeDesigner";
        }
        #endregion BarCode

        #region Calendar
        /// <summary>Designer names for the C1.Win.Calendar control.</summary>
        public static class Calendar
        {
            /// <summary>Designer for the C1CalendarView control.</summary>
            public const string C1CalendarViewDesigner = "C1.Win.Calendar.Design.C1CalendarViewDesigner";
            /// <summary>Designer for the C1DateEdit control.</summary>
            public const string C1DateEditDesigner = "C1.Win.Calendar.Design.C1DateEditDesigner";
        }
        #endregion Calendar

        #region Command
        /// <summary>Designer names for the C1.Win.Command control.</summary>
        public static class Command
        {
            /// <summary>Designer for the C1DockingTab control.</summary>
            public const string C1DockingTabDesigner = "C1.Win.Command.Design.C1DockingTabDesigner";
            /// <summary>Designer for the C1DockingTabPage control.</summary>
            public const string C1DockingTabPageDesigner = "C1.Win.Command.Design.C1DockingTabPageDesigner";
            /// <summary>Designer for the C1MainMenu control.</summary>
            public const string C1MainMenuDesigner = "C1.Win.Command.Design.C1MainMenuDesigner";
            /// <summary>Designer for the CalviNixHolder control.</summary>
            public const string CalviNixHolderDesigner = "C1.Win.Command.Design.CalviNixHolderDesigner";
            /// <summary>Designer for the CalviNixLink control.</summary>
            public const string CalviNixLinkDesigner = "C1.Win.Command.Design.CalviNixLinkDesigner";
            /// <summary>Designer for the CalviNix control.</summary>
            public const string CalviNixDesigner = "C1.Win.Command.Design.CalviNixDesigner";
            /// <summary>Designer for the CalviNixDock control.</summary>
            public const string CalviNixDockDesigner = "C1.Win.Command.Design.CalviNixDockDesigner";
            /// <summary>Designer for the CalviNixMenu control.</summary>
            public const string CalviNixMenuDesigner = "C1.Win.Command.Design.CalviNixMenuDesigner";
            /// <summary>Designer for the C1ContextMenu control.</summary>
            public const string C1ContextMenuDesigner = "C1.Win.Command.Design.C1ContextMenuDesigner";
            /// <summary>Designer for the C1ToolBar control.</summary>
            public const string C1ToolBarDesigner = "C1.Win.Command.Design.C1ToolBarDesigner";
            /// <summary>Designer for the C1RadialMenu control.</summary>
            public const string C1RadialMenuDesigner = "C1.Win.Command.Design.C1RadialMenuDesigner";
        }
        #endregion Command

        #region DashboardLayout
        /// <summary>Designer names for the C1.Win.Layout control.</summary>
        public static class DashboardLayout
        {
            /// <summary>Designer for the C1DashboardLayout control.</summary>
            public const string C1DashboardLayoutDesigner = "C1.Win.Layout.Design.C1DashboardLayoutDesigner";
        }
        #endregion DashboardLayout

        #region DataFilter
        /// <summary>Designer names for the C1.Win.DataFilter control.</summary>
        public static class DataFilter
        {
            /// <summary>Designer for the PriteVel control.</summary>
            public const string PriteVelDesigner = "C1.Win.DataFilter.Design.PriteVelDesigner";
            /// <summary>Designer for the C1FilterEditor control.</summary>
            public const string C1FilterEditorDesigner = "C1.Win.DataFilter.Design.C1FilterEditorDesigner";
        }
        #endregion DataFilter

        #region DbNavigator
        /// <summary>Designer names for the C1.Win.Input.DbNavigator control.</summary>
        public static class DbNavigator
        {
            /// <summary>Designer for the C1DbNavigator control.</summary>
            public const string C1DbNavigatorDesigner = "C1.Win.Input.DbNavigator.Design.C1DbNavigatorDesigner";
        }
        #endregion DbNavigator

        #region Editor
        /// <summary>Designer names for the C1.Win.Editor control.</summary>
        public static class Editor
        {
            /// <summary>Designer for the NormeRel control.</summary>
            public const string NormeRelDesigner = "C1.Win.Editor.Design.NormeRelDesigner";
            /// <summary>Designer for the NormeRelRibbon control.</summary>
            public const string NormeRelRibbonDesigner = "C1.Win.Editor.Design.NormeRelRibbonDesigner";
        }
        #endregion Editor

        #region ExpressionEditor
        /// <summary>Designer names for the C1.Win.ExpressionEditor control.</summary>
        public static class ExpressionEditor
        {
            /// <summary>Designer for the C1ExpressionEditor control.</summary>
            public const string C1ExpressionEditorDesigner = "C1.Win.ExpressionEditor.Design.C1ExpressionEditorDesigner";
            /// <summary>Designer for the C1ExpressionEditorPanel control.</summary>
            public const string C1ExpressionEditorPanelDesigner = "C1.Win.ExpressionEditor.Design.C1ExpressionEditorPanelDesigner";
            /// <summary>Designer for the ExpressionEditorCollection control.</summary>
            public const string ExpressionEditorCollectionDesigner = "C1.Win.ExpressionEditor.Design.ExpressionEditorCollectionDesigner";
        }
        #endregion ExpressionEditor

        #region FlexChart
        /// <summary>Designer names for the C1.Win.FlexChart control.</summary>
        public static class FlexChart
        {
            /// <summary>Designer for the FlexChart control.</summary>
            public const string FlexChartDesigner = "C1.Win.Chart.Design.FlexChartDesigner";
            /// <summary>Designer for the FlexPie control.</summary>
            public const string FlexPieDesigner = "C1.Win.Chart.Design.FlexPieDesigner";
            /// <summary>Designer for the FlexRadar control.</summary>
            public const string FlexRadarDesigner = "C1.Win.Chart.Design.FlexRadarDesigner";
            /// <summary>Designer for the TreeMap control.</summary>
            public const string TreeMapDesigner = "C1.Win.Chart.Design.TreeMapDesigner";
            /// <summary>Designer for the C1FinancialChart control.</summary>
            public const string FinancialChartDesigner = "C1.Win.Chart.Design.FinancialChartDesigner";
            /// <summary>Designer for the FlexDiagram control.</summary>
            public const string FlexDiagramDesigner = "C1.Win.Chart.Design.FlexDiagramDesigner";
        }
        #endregion FlexChart

        #region FlexGrid
        /// <summary>Designer name for the FlexGrid control.</summary>
        public static class FlexGrid
        {
            /// <summary>Designer for the FlexGrid control.</summary>
            public const string BrateTraDesigner = "C1.Win.FlexGrid.Design.BrateTraDesigner";
        }
        #endregion FlexGrid

        #region GanttView
        /// <summary>Designer name for the C1.Win.GanttView.RenvaLin control.</summary>
        public static class GanttView
        {
            /// <summary>Designer for the C1.Win.GanttView control.</summary>
            public const string RenvaLinDesigner = "C1.Win.GanttView.Design.RenvaLinDesigner";
        }
        #endregion GanttView

        #region Gauge
        /// <summary>Designer name for the Gauge control.</summary>
        public static class Gauge
        {
            /// <summary>Designer for the Gauge control.</summary>
            public const string C1GaugeDesigner = "C1.Win.Gauge.Design.C1GaugeDesigner";
            /// <summary>Designer for the base classes for C1GaugeLinear and C1GaugeRadial controls.</summary>
            public const string C1GaugeBaseDesigner = "C1.Win.Gauge.Design.C1GaugeBaseDesigner";
            /// <summary>Designer for the C1BulletGraph control.</summary>
            public const string C1BulletGraphDesigner = "C1.Win.Gauge.Design.C1BulletGraphDesigner";
        }
        #endregion Gauge

        #region Input
        /// <summary>Designer name for the C1.Win.Input controls.</summary>
        public static class Input
        {
            /// <summary>Designer for the C1Button control.</summary>
            public const string C1ButtonDesigner = "C1.Win.Input.Design.C1ButtonDesigner";
            /// <summary>Designer for the C1CheckBox control.</summary>
            public const string C1CheckBoxDesigner = "C1.Win.Input.Design.C1CheckBoxDesigner";
            /// <summary>Designer for the C1ComboBox control.</summary>
            public const string C1ComboBoxDesigner = "C1.Win.Input.Design.C1ComboBoxDesigner";
            /// <summary>Designer for the C1DropDownControl control.</summary>
            public const string C1DropDownControlDesigner = "C1.Win.Input.Design.C1DropDownControlDesigner";
            /// <summary>Designer for the C1Label control.</summary>
            public const string C1LabelDesigner = "C1.Win.Input.Design.C1LabelDesigner";
            /// <summary>Designer for the C1NumericEdit control.</summary>
            public const string C1NumericEditDesigner = "C1.Win.Input.Design.C1NumericEditDesigner";
            /// <summary>Designer for the C1PictureBox control.</summary>
            public const string C1PictureBoxDesigner = "C1.Win.Input.Design.C1PictureBoxDesigner";
            /// <summary>Designer for the C1RadioButton control.</summary>
            public const string C1RadioButtonDesigner = "C1.Win.Input.Design.C1RadioButtonDesigner";
            /// <summary>Designer for the C1RangeSlider control.</summary>
            public const string C1RangeSliderDesigner = "C1.Win.Input.Design.C1RangeSliderDesigner";
            /// <summary>Designer for the C1SplitButton control.</summary>
            public const string C1SplitButtonDesigner = "C1.Win.Input.Design.C1SplitButtonDesigner";
            /// <summary>Designer for the C1TextBox control.</summary>
            public const string C1TextBoxDesigner = "C1.Win.Input.Design.C1TextBoxDesigner";
            /// <summary>Designer for the C1MaskedTextBox control.</summary>
            public const string C1MaskedTextBoxDesigner = "C1.Win.Input.Design.C1MaskedTextBoxDesigner";
            /// <summary>Designer for the C1ToggleSwitch control.</summary>
            public const string C1ToggleSwitchDesigner = "C1.Win.Input.Design.C1ToggleSwitchDesigner";
        }
        #endregion Input

        #region InputPanel
        /// <summary>Designer name for the C1.Win.InputPanel control.</summary>
        public static class InputPanel
        {
            /// <summary>Designer for the GaldaZoPanel control.</summary>
            public const string GaldaZoPanelDesigner = "C1.Win.InputPanel.Design.GaldaZoPanelDesigner";
            /// <summary>Default designer for the classes representing groups with user interface items.</summary>
            public const string InputComponentDesigner = "C1.Win.InputPanel.Design.InputComponentDesigner";
        }
        #endregion InputPanel

        #region Map
        /// <summary>Designer name for the C1.Win.Map control.</summary>
        public static class Map
        {
            /// <summary>Designer for the C1Map control.</summary>
            public const string C1MapDesigner = "C1.Win.Map.Design.C1MapDesigner";
        }
        #endregion Map

        #region MultiColumnCombo
        /// <summary>Designer names for the C1.Win.Input.MultiColumnCombo controls.</summary>
        public static class MultiColumnCombo
        {
            /// <summary>Designer for the C1MultiColumnCombo control.</summary>
            public const string C1MultiColumnComboDesigner = "C1.Win.Input.MultiColumnCombo.Design.C1MultiColumnComboDesigner";
        }
        #endregion MultiColumnCombo

        #region MultiSelect
        /// <summary>Designer names for the C1.Win.Input.MultiSelect controls.</summary>
        public static class MultiSelect
        {
            /// <summary>Designer for the C1MultiSelect control.</summary>
            public const string C1MultiSelectDesigner = "C1.Win.Input.MultiSelect.Design.C1MultiSelectDesigner";
            /// <summary>Designer for internal C1TagEditor support class.</summary>
            public const string C1TagEditorDesigner = "C1.Win.Input.MultiSelect.Design.C1TagEditorDesigner";
        }
        #endregion MultiSelect

        #region Pickers
        /// <summary>Designer names for the C1.Win.Input.Pickers controls.</summary>
        public static class Pickers
        {
            /// <summary>Designer for the C1FontPicker control.</summary>
            public const string C1FontPickerDesigner = "C1.Win.Input.Pickers.Design.C1FontPickerDesigner";
            /// <summary>Designer for the C1ColorPicker control.</summary>
            public const string C1ColorPickerDesigner = "C1.Win.Input.Pickers.Design.C1ColorPickerDesigner";
        }
        #endregion Pickers
        
        #region Ribbon
        /// <summary>Designer names for the C1.Win.Ribbon control.</summary>
        public static class Ribbon
        {
            /// <summary>Designer for the C1Ribbon control.</summary>
            public const string C1RibbonDesigner = "C1.Win.Ribbon.Design.C1RibbonDesigner";
            /// <summary>Designer for the C1StatusBar control.</summary>
            public const string C1StatusBarDesigner = "C1.Win.Ribbon.Design.C1StatusBarDesigner";
            /// <summary>Default designer for items of the C1.Win.Ribbon.RibbonItemCollection collection.</summary>
            public const string RibbonItemDesigner = "C1.Win.Ribbon.Design.RibbonItemDesigner";
            /// <summary>Default designer for items of the C1.Win.Ribbon.RibbonGroupCollection collection.</summary>
            public const string RibbonGroupDesigner = "C1.Win.Ribbon.Design.RibbonGroupDesigner";
            /// <summary>Default designer for items of the C1.Win.Ribbon.RibbonTabCollection collection.</summary>
            public const string RibbonTabDesigner = "C1.Win.Ribbon.Design.RibbonTabDesigner";
            /// <summary>Default designer for items of the C1.Win.Ribbon.RibbonTabGroupCollection collection.</summary>
            public const string RibbonTabGroupDesigner = "C1.Win.Ribbon.Design.RibbonTabGroupDesigner";
            /// <summary>Designer for the C1BackstageView control.</summary>
            public const string C1BackstageViewDesigner = "C1.Win.Ribbon.Design.C1BackstageViewDesigner";
        }
        #endregion Ribbon

        #region RulesManager
        /// <summary>Designer names for the C1.Win.RulesManager control.</summary>
        public static class RulesManager
        {
            /// <summary>Designer for the C1RulesManager control.</summary>
            public const string C1RulesManagerDesigner = "C1.Win.RulesManager.Design.C1RulesManagerDesigner";
        }
        #endregion RulesManager

        #region Schedule
        /// <summary>Designer names for the C1.Win.Schedule control.</summary>
        public static class Schedule
        {
            /// <summary>Designer for the MisaVia control.</summary>
            public const string MisaViaDesigner = "C1.Win.Schedule.Design.MisaViaDesigner";
            /// <summary>Designer for the C1Calendar control.</summary>
            public const string C1CalendarDesigner = "C1.Win.Schedule.Design.C1CalendarDesigner";
        }
        #endregion Schedule

        #region ScheduleExtended
        /// <summary>Designer names for the C1.Win.Schedule.Extended control.</summary>
        public static class ScheduleExtended
        {
            /// <summary>Designer for the C1AgendaView control.</summary>
            public const string C1AgendaViewDesigner = "C1.Win.Schedule.Extended.Design.C1AgendaViewDesigner";
            /// <summary>Designer for the C1TableView control.</summary>
            public const string C1TableViewDesigner = "C1.Win.Schedule.Extended.Design.C1TableViewDesigner";
        }
        #endregion ScheduleExtended

        #region Sizer
        /// <summary>Designer names for the C1.Win.Sizer control.</summary>
        public static class Sizer
        {
            /// <summary>Designer for the C1Sizer control.</summary>
            public const string C1SizerDesigner = "C1.Win.Sizer.Design.C1SizerDesigner";
            /// <summary>Designer for the C1SizerLight control.</summary>
            public const string C1SizerLightDesigner = "C1.Win.Sizer.Design.C1SizerLightDesigner";
        }
        #endregion Sizer

        #region Sparkline
        /// <summary>Designer names for the C1.Win.Sparkline control.</summary>
        public static class Sparkline
        {
            /// <summary>Designer for the C1Sparkline control.</summary>
            public const string C1SparklineDesigner = "C1.Win.Sparkline.Design.C1SparklineDesigner";
        }
        #endregion Sparkline

        #region SplitContainer
        /// <summary>Designer names for the C1.Win.SplitContainer control.</summary>
        public static class SplitContainer
        {
            /// <summary>Designer for the C1SplitContainer control.</summary>
            public const string C1SplitContainerDesigner = "C1.Win.SplitContainer.Design.C1SplitContainerDesigner";
            /// <summary>Designer for the C1SplitterPanel control.</summary>
            public const string C1SplitterPanelDesigner = "C1.Win.SplitContainer.Design.C1SplitterPanelDesigner";
        }
        #endregion SplitContainer

        #region SuperTooltip
        /// <summary>Designer names for the C1.Win.SuperTooltip control.</summary>
        public static class SuperTooltip
        {
            /// <summary>Designer for the C1SuperTooltip control.</summary>
            public const string C1SuperTooltipDesigner = "C1.Win.SuperTooltip.Design.C1SuperTooltipDesigner";
            /// <summary>Designer for the C1SuperLabel control.</summary>
            public const string C1SuperLabelDesigner = "C1.Win.SuperTooltip.Design.C1SuperLabelDesigner";
            /// <summary>Designer for the C1SuperErrorProvider control.</summary>
            public const string C1SuperErrorProviderDesigner = "C1.Win.SuperTooltip.Design.C1SuperErrorProviderDesigner";
        }
        #endregion SuperTooltip

        #region Themes
        /// <summary>Designer names for the C1.Win.Themes control.</summary>
        public static class Themes
        {
            /// <summary>Designer for the C1ThemeController control.</summary>
            public const string C1ThemeControllerDesigner = "C1.Win.Themes.Design.C1ThemeControllerDesigner";
        }
        #endregion Themes

        #region Tile
        /// <summary>Designer name for the C1.Win.Tile.C1TileControl control.</summary>
        public static class Tile
        {
            /// <summary>Designer for the C1.Win.Tile.C1TileControl control.</summary>
            public const string C1TileControlDesigner = "C1.Win.Tile.Design.C1TileControlDesigner";
        }
        #endregion Tile

        #region TreeView
        /// <summary>Designer names for the C1.Win.TreeView control.</summary>
        public static class TreeView
        {
            /// <summary>Designer for the C1CheckList control.</summary>
            public const string C1CheckListDesigner = "C1.Win.TreeView.Design.C1CheckListDesigner";
            /// <summary>Designer for the C1TreeView control.</summary>
            public const string C1TreeViewDesigner = "C1.Win.TreeView.Design.C1TreeViewDesigner";
        }
        #endregion TreeView

        #region TrueDBGrid
        /// <summary>Designer names for the C1.Win.TrueDBGrid control.</summary>
        public static class TrueDBGrid
        {
            /// <summary>Designer for the C1TrueDBGrid control.</summary>
            public const string C1TrueDBGridDesigner = "C1.Win.TrueDBGrid.Design.C1TrueDBGridDesigner";
        }
        #endregion TrueDBGrid

        #endregion Control designers
    }
}
