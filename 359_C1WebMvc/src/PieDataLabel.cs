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
    /// Descripts the labels for markers in pie chart.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public partial class PieDataLabel : DataLabelBase
    {
        #region ** ctors
        /// <summary>
        /// Internal; base Initialize runs before this one.
        /// </summary>
        internal PieDataLabel()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Center must match the DefaultValue attribute on Position.
            Position = PieLabelPosition.Center;
        }
        #endregion
        #region ** object models

        /// <summary>
        /// Gets or sets a value indicating the desired position of the data label.
        /// Defaults to <see cref="PieLabelPosition.Center"/>.
        /// </summary>
        [DefaultValue(PieLabelPosition.Center)]
        public PieLabelPosition Position { get; set; }
        #endregion
    }
}
