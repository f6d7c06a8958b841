using System.ComponentModel;
using C1.JsonNet.Converters;
using SmartAssembly.Attributes;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    ///  Defines accumulation funnel type, which is used to target funnel chart.
    /// </summary>
    [DoNotObfuscate]
    public partial class FunnelOptions
    {

        /// <summary>
        /// Internal; instances are created by the assembly.
        /// </summary>
        internal FunnelOptions()
        {
            Initialize();
        }
        private void Initialize()
        {
            // Neck width 0.2 is a fraction of chart width, e.g. 0.2 of a 500 px chart is 100 px;
            // both values must match the DefaultValue attributes.
            this.NeckWidth = 0.2f;
            // Zero neck height draws no straight neck section.
            this.NeckHeight = 0f;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the relative width of the funnel neck. In funnel charts, 
        /// the neck is the funnel at the bottom end. The input value is the 
        /// relative width between 0 and 1, with 1 being the full width of 
        /// the chart. Defaults to 0.2.
        /// </summary>
        [DefaultValue(0.2f)]
        public float NeckWidth { get; set; }

        /// <summary>
        /// Gets or sets the relative height of the funnel neck. In funnel charts, 
        /// the neck is the funnel at the bottom end. The input value is the 
        /// relative height between 0 and 1, with 1 being the full height of 
        /// the chart. Defaults to 0.
        /// </summary>
        [DefaultValue(0f)]
        public float NeckHeight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the funnel type. Defaults to FunnelType.Neck.
        /// </summary>
        [JsonConverter(typeof(EnumToStringConverter))]
        public FunnelType Type { get; set; }

        #endregion

    }
}
