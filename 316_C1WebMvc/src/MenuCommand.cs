using C1.Web.Mvc;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// A menu command holds two client script strings, one run when the command executes and one
    /// that decides whether it is enabled.
    /// </summary>
    public class MenuCommand
    {

        /// <summary>
        /// Internal, so only code in this assembly can create a command.
        /// </summary>
        internal MenuCommand()
        {
            Initialize();
        }

        void Initialize()
        {
        }

        /// <summary>
        /// Specifies the js script executed when this command is executed.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1Ignore]
        [C1.JsonNet.Json("executeCommand")]
        public string ExecuteCommand { get; set; }

        /// <summary>
        /// Specifies the js script indicating whether the command is enabled or disabled.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1Ignore]
        [C1.JsonNet.Json("canExecuteCommand")]
        public string CanExecuteCommand { get; set; }
    }
}
