/*
 * Holds the names of client-side script modules and sub-modules, and builds wrapper names from
 * fixed patterns. A component's client path is made by joining a module, a sub-module and a class
 * name. Each module and sub-module constant ends with a dot, so plain concatenation gives a dotted
 * path such as "c1.mvc.grid.filter." plus a class.
 */
namespace C1.Web.Mvc
{
    internal static class ClientModules
    {
        public const string TemplateUidPrefix = "{{uid}}_";
        public const string TemplateScopeName = "$data";

        public const string PrivatePrefix = "_";
        public const string WrapperSuffix = "Wrapper";
        /// <summary>
        /// Expands to "_{0}Wrapper".
        /// </summary>
        public const string WrapperPattern = PrivatePrefix + "{0}" + WrapperSuffix;
        /// <summary>
        /// Appends ".control" to the wrapper id.
        /// </summary>
        public const string WrapperControlPropertyPattern = "{0}.control";

        public const string C1 = "c1.";
        public const string C1Mvc = "c1.mvc.";

        /// <summary>
        /// Sub-module names leave out the "c1." or "c1.mvc." prefix, which the module constants
        /// supply.
        /// </summary>
        public const string Chart = "chart.";
        public const string ChartAnnotation = "chart.annotation.";
        public const string ChartInteraction = "chart.interaction.";
        public const string ChartAnimation = "chart.animation.";
        public const string ChartHierarchical = "chart.hierarchical.";
        public const string ChartRadar = "chart.radar.";
        public const string ChartWebGL = "chart.webgl.";
        public const string ChartMap = "chart.map.";

        public const string Collections = "collections.";
        /// <summary>
        /// Class names carry no trailing dot, because they end the path.
        /// </summary>
        public const string CallbackCollectionViewClass = "CallbackCollectionView";

        public const string OData = "odata.";
        public const string ODataCollectionViewService = "ODataCollectionView";
        public const string ODataVirtualCollectionViewService = "ODataVirtualCollectionView";

        public const string Gauge = "gauge.";

        public const string Input = "input.";

        public const string Grid = "grid.";
        public const string GridFilter = "grid.filter.";
        public const string GridDetail = "grid.detail.";
        public const string GridSearch = "grid.search.";
        public const string GridSelector = "grid.selector.";
        public const string GridCellMaker = "grid.cellmaker.";
        public const string GridGroupPanel = "grid.grouppanel.";
        public const string GroupPanelClass = "GroupPanel";

        public const string Nav = "nav.";

        public const string Touch = "touch.";

        public const string Barcode = "barcode.";

        public const string Undo = "undo.";

        /// <summary>
        /// Fills WrapperPattern, so "Grid" gives "_GridWrapper". A null name gives "_Wrapper".
        /// </summary>
        public static string GetWrapperName(string controlName) {
            return string.Format(WrapperPattern, controlName);
        }

        /// <summary>
        /// Fills WrapperControlPropertyPattern, so "w1" gives "w1.control".
        /// </summary>
        public static string GetWrapperControl(string wrapperId) {
            return string.Format(WrapperControlPropertyPattern, wrapperId);
        }
    }
}
