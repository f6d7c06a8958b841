using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Chart;
using C1.JsonNet;
using C1.Web.Mvc.WebResources;
using Microsoft.AspNetCore.Mvc.Rendering;
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The TreeMap control.
    /// </summary>
    public class TreeMap<T> : FlexChartBase<T>
    {
        /// <summary>
        /// Data label, legend and palette are created lazily on first access.
        /// </summary>
        private DataLabel _dataLabel;
        private ChartLegend _legend;
        private List<object> _palette;

        internal override string ClientSubModule
        {
            get
            {
                return "chart.hierarchical.";
            }
        }

        private DataLabel _GetDataLabel()
        {
            return _dataLabel ?? (_dataLabel = new DataLabel());
        }

        private ChartLegend _GetLegend()
        {
            // The TreeMap always supplies a TreeMapLegend for the legend.
            return _legend ?? (_legend = new TreeMapLegend());
        }

        /// <summary>
        /// Gets the color palette to use for this TreeMap.
        /// </summary>
        public List<object> Palette
        {
            get
            {
                return _palette ?? (_palette = new List<object>());
            }
        }

        /// <summary>
        /// Gets or sets the selection changed client event handler.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string OnClientSelectionChanged { get; set; }

        /// <summary>
        /// Gets or sets itemFormatter option.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ItemFormatter { get; set; }

        /// <summary>
        /// Creates a new instance of <see cref="TreeMap{T}"/>.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/></param>
        /// <param name="selector">CSS selector string that defines the part of the document that the control will wrap.</param>
        public TreeMap(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // -1 means no depth limit; it matches the DefaultValue attribute on MaxDepth.
            MaxDepth = -1;
        }

        /// <summary>
        /// Gets or sets binding option. This option join all path values in one string with separation symbol. If Binding option is set then BindingName option set is ignored.
        /// </summary>
        public string Binding { get; set; }

        /// <summary>
        /// Gets or sets bindingName option. This option allow to bind only several values of a path and set general value according to custom path. This option set is ignored when Binding option is set.
        /// </summary>
        public string[] BindingName { get; set; }

        /// <summary>
        /// Gets or sets childItemsPath option. Set the index or indexes of path to find nested data. There can be several child pathes, so you can use array indexes for child items.
        /// </summary>
        public string[] ChildItemsPath { get; set; }

        /// <summary>
        /// Gets the data labels of chart.
        /// </summary>
        public DataLabel DataLabel
        {
            get
            {
                return _GetDataLabel();
            }
        }

        /// <summary>
        /// Gets the Legend of FlexChart.
        /// </summary>
        public override ChartLegend Legend
        {
            get
            {
                return _GetLegend();
            }
        }

        /// <summary>
        /// Gets or sets maxDepth option. Set max levels to render, it builds according to that parameter. The default value is -1(no limit).
        /// </summary>
        [DefaultValue(-1)]
        public int MaxDepth { get; set; }

        /// <summary>
        /// Gets or sets layout option. Set TreeMap layout.
        /// </summary>
        public TreeMapType Type { get; set; }
    }
}
