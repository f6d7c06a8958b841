#if SCRIPTS
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides ASP.NET MVC interface for TreeMap.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A <see cref="TreeMap{T}"/> is a visual representation of hierarchical <see cref="Lib.TreeMap"/> that enables
    /// <see cref="Lib.TreeMap{T}.Binding"/> of the chart to data object.
    /// </para>
    /// <para>
    /// To create the <see cref="TreeMap{T}"/> component in an ASP.NET MVC view, use the <see cref="ControlExtension.TreeMap{T}(HtmlHelper, string)"/> methods
    /// or <see cref="PartialControlExtension.C1TreeMap{T}(HtmlHelper, string)"/> methods in lowercase
    /// for Razor-based applications using an '@' symbol.
    /// </para>
    /// <para>
    /// To set the properties, use C# syntax in Razor-based applications to create a method chain by calling each
    /// property separated with a '.' symbol.
    /// </para>
    /// <para>
    /// To get the methods to function properly when posted to the server, the last method call should be <see cref="Control{T}.GetHtml()"/>.
    /// </para>
    /// </remarks>
    public class TreeMap<T> : FlexChartBase<T>
    {
        internal override String ClientSubModule
        {
            get
            {
                return "chart.hierarchical.";
            }
        }

        private DataLabel _dataLabel;
        private ChartLegend _legend;
        private List<Object> _palette;

        private DataLabel _GetDataLabel()
        {
            return this._dataLabel ?? (this._dataLabel = new DataLabel());
        }

        private ChartLegend _GetLegend()
        {
            return this._legend ?? (this._legend = new TreeMapLegend());
        }

        /// <summary>
        /// Gets a collection of brushes or colors to use in rendering chart series so you can associate different colors with the x-axes.
        /// </summary>
        public List<Object> Palette
        {
            get
            {
                return this._palette ?? (this._palette = new List<Object>());
            }
        }

        /// <summary>
        /// Gets or sets a JavaScript function that is called when selection is changed.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string OnClientSelectionChanged
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a JavaScript function that customizes the tooltips and labels.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ItemFormatter
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeMap{T}"/> class.
        /// </summary>
        /// <param name="helper">An HtmlHelper object that is used to create a new instance.</param>
        /// <param name="selector">
        /// A CSS selector string to attach.  
        /// If not set (null) <see cref="Control.Id"/> will be automatically generated and used as the selector string.
        /// </param>
        public TreeMap(System.Web.Mvc.HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.MaxDepth = -1;
        }

        /// <summary>
        /// Gets or sets the property path to use to retrieve the value of tile.
        /// </summary>
        public string Binding { get; set; }

        /// <summary>
        /// Gets or sets the property path to use to retrieve values of tile(for multi value binding).
        /// </summary>
        public string[] BindingName { get; set; }

        /// <summary>
        /// Gets or sets the property path to use to retrieve child items of the item.
        /// </summary>
        public string[] ChildItemsPath { get; set; }

        /// <summary>
        /// Gets a <see cref="Lib.DataLabel" /> that contains options related to the data labels.
        /// </summary>
        public DataLabel DataLabel
        {
            get
            {
                return this._GetDataLabel();
            }
        }

        /// <inheritdoc />
        public override ChartLegend Legend
        {
            get
            {
                return this._GetLegend();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how many levels of more will be displayed in the TreeMap component.
        /// </summary>
		[DefaultValue(-1)]
        public int MaxDepth { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the way of how to show totallable items.
        /// </summary>
        public TreeMapType Type { get; set; }


    }
}
#endif
