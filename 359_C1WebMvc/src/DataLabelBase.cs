using System.Linq;
using Microsoft.AspNetCore.Mvc.Rendering;
using SmartAssembly.Attributes;
using C1.Web.Mvc;
using Microsoft.AspNetCore.Html;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Descripts the labels for markers in Hi-Lo, symbol, arearange, 
    /// bar, bubble, candlestick, column, or scatter chart.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public partial class DataLabelBase
    {
        #region ** ctors
        /// <summary>
        /// Internal, so only DataLabel and PieDataLabel-style subclasses in this assembly create
        /// it.
        /// </summary>
        internal DataLabelBase()
        {
            Initialize();
        }

        /// <summary>
        /// Sets nothing, so Border and ConnectingLine default to false and Offset to 0, and Content
        /// stays null.
        /// </summary>
        private void Initialize()
        {
        }

        #endregion
        #region ** object models

        /// <summary>
        /// Gets or sets the data label content. The content can contain any character with some
        /// predefined syntax to display different value as part of the label.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the data label has border.
        /// </summary>
        public bool Border { get; set; }
        /// <summary>
        /// Gets or sets the event handler which will be invoked when new label is generated.
        /// </summary>
        public string OnClientRendering { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether the connecting 
        /// line will be displayed between the point and its data label.
        /// </summary>
        public bool ConnectingLine { get; set; }

        /// <summary>
        /// Gets or sets offset from default label position in percentages
        /// </summary>
        public double Offset { get; set; }
        #endregion
    }
}
