/*
 * Declares the treemap contract. It gives binding paths for values, names and child items, a
 * layout type, a maximum depth, the items and the selected item. It also has paired before and
 * after rendering hooks for labels and nodes.
 */
namespace C1.Xamarin.Forms.Chart
{
    using System.Collections;
    using System.Collections.Generic;
    using C1.Xamarin.Forms.Core;

    /// <summary>
    /// Provides the methods and properties required to format <see cref="C1TreeMap"/>
    /// </summary>
    public interface ITreeMap : IChartBase
    {
        string Binding { get; }

        string BindingName { get; }

        string ChildItemsPath { get; }

        TreeMapType ChartType { get; }

        string[] GetLegendLabels();

        int MaxDepth { get; }

        IEnumerable Items { get; }

        object SelectedItem { get; }

        /// <summary>
        /// Gets the data label associated with treemap.
        /// </summary>       
        IChartDataLabel DataLabel { get; }

        /// <summary>
        /// The text is passed by ref, so changes the handler makes reach the caller;
        /// OnLabelRendered then receives the text by value.
        /// </summary>
        bool OnLabelRendering(IRenderEngine engine, ref string text, object item, _Point pt);

        void OnLabelRendered(IRenderEngine engine, string text, object item, _Point pt);

        void OnNodeRendering(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle);

        void OnNodeRendered(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle);
    }
}
