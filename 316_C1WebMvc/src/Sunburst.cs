using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;
namespace C1.Web.Mvc
{
    /// <summary>
    /// Chart settings for a sunburst. The chart type is fixed, and the parsed source settings are
    /// kept so that updates can rewrite the existing markup.
    /// </summary>
    public class Sunburst<T> : FlexPieBase<T>, ISupportUpdater
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Sunburst{T}"/> class.
        /// </summary>
        public Sunburst()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the name of the property used to generate the chart's data series.
        /// </summary>
        public override string BindingName { get; set; }

        /// <summary>
        /// Gets or sets the property name used to find child data items recursively.
        /// </summary>
        public string ChildItemsPath { get; set; }

        #region Ignored
        /// <summary>
        /// Gets the type of the chart, which is Sunburst.
        /// </summary>
        [C1Ignore]
        public override ChartControlType ControlType
        {
            // The value is fixed, so the control type cannot be changed through this model.
            get { return ChartControlType.Sunburst; }
        }

        /// <summary>
        /// Gets or sets the settings parsed from the source code.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
        #endregion Ignored
    }
}
