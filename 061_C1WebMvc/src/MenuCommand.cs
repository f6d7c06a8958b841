namespace C1.Web.Mvc
{
    using C1.JsonNet;
    using C1.JsonNet.Converters;
    using C1.Web.Mvc.Serialization;

    /// <summary>
    /// Represents the abstract command class which used in the ContextMenu and Toolbar.
    /// </summary>
    public class MenuCommand
    {
        internal MenuCommand()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the function executed when the menu command is activated.
        /// </summary>
        [Json("executeCommand")]
        [JsonConverter(typeof(FunctionConverter))]
        public string ExecuteCommand { get; set; }
        /// <summary>
        /// Gets or sets the function used to determine whether the menu command can be activated.
        /// </summary>
        [Json("canExecuteCommand")]
        [JsonConverter(typeof(FunctionConverter))]
        public string CanExecuteCommand { get; set; }
    }
}
