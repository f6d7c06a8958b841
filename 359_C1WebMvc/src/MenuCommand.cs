using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Serialization;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Specifies command functionality for a menu item.
    /// </summary>
    [DoNotObfuscate]
    public partial class MenuCommand
    {
        #region ctor
        /// <summary>
        /// Internal; commands are created by the assembly, e.g. the Menu constructor.
        /// </summary>
        internal MenuCommand()
        {
            Initialize();
        }

        /// <summary>
        /// Both expressions stay null until set.
        /// </summary>
        private void Initialize()
        {
        }
        #endregion

        #region object model
        /// <summary>
        /// Gets or sets a string containing an expression expressed in a restricted form of JavaScript
        /// that will be executed when this command is invoked.
        /// </summary>
        [Json("executeCommand")]
        [JsonConverter(typeof(FunctionConverter))]
        public string ExecuteCommand { get; set; }

        /// <summary>
        /// Gets or sets a string containing an expression expressed in a restricted form of JavaScript
        /// returning true if this command can be executed.
        /// </summary>
        [Json("canExecuteCommand")]
        [JsonConverter(typeof(FunctionConverter))]
        public string CanExecuteCommand { get; set; }
        #endregion object model
    }
}
