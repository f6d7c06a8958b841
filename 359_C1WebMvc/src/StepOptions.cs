using SmartAssembly.Attributes;
using C1.JsonNet.Converters;
using C1.JsonNet;
namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the options for line step chart.
    /// </summary>
    [DoNotObfuscate]
    public partial class StepOptions
    {
        #region ctors
        /// <summary>
        /// Internal; Position is left at the enum's default member.
        /// </summary>
        internal StepOptions()
        {
            Initialize();
        }
        /// <summary>
        /// No defaults set here, so Position serialises as the first StepPosition member.
        /// </summary>
        private void Initialize()
        {
        }
        #endregion

        #region object model
        /// <summary>
        /// Gets or sets a value indicating the position of the step chart.
        /// </summary>
        [JsonConverter(typeof(EnumToStringConverter))]
        public StepPosition Position { get; set; }
        #endregion
    }
}
