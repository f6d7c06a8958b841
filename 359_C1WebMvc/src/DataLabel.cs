using Microsoft.AspNetCore.Mvc.Rendering;
using SmartAssembly.Attributes;
using C1.Web.Mvc;
using Microsoft.AspNetCore.Html;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Descripts the labels for markers in Hi-Lo, symbol, arearange, 
    /// bar, bubble, candlestick, column, or scatter chart.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public partial class DataLabel : DataLabelBase
    {
        #region ** ctors
        /// <summary>
        /// Internal constructor; the base Initialize runs first, then this one sets Position.
        /// </summary>
        internal DataLabel()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Top must match the DefaultValue attribute on Position.
            Position = LabelPosition.Top;
        }
        #endregion
        #region ** object models

        /// <summary>
        /// Gets or sets a value indicating the desired position of the data label.
        /// Defaults to <see cref="LabelPosition.Top"/>.
        /// </summary>
        [DefaultValue(LabelPosition.Top)]
        public LabelPosition Position { get; set; }

        #endregion
    }
}
