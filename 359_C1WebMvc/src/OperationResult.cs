using System.CodeDom.Compiler;
using System;
using SmartAssembly.Attributes;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a description of a success or failure result.
    /// </summary>
    [DoNotObfuscate]
    [GeneratedCode(AssemblyInfo.Version, "")]
    public partial class OperationResult
    {
        private bool _success = true;

        #region methods
        private bool _GetSuccess()
        {
            return string.IsNullOrEmpty(Error) && _success;
        }

        private void _SetSuccess(bool value)
        {
            _success = value;
        }

        private string _error;
        private string _GetError()
        {
            return _error ?? (_error = String.Empty);
        }

        private void _SetError(string value)
        {
            _error = value;
        }

        #endregion methods

        #region initialization
        private void Initialize()
        {
        }
        #endregion initialization
        #region Object Model
        /// <summary>
        /// This property has been deprecated. Please use Error instead of it.
        /// </summary>
        public bool Success { get { return _GetSuccess(); } set { _SetSuccess(value); } }

        /// <summary>
        /// Gets or sets and error Message.
        /// </summary>
        public string Error { get { return _GetError(); } set { _SetError(value); } }
        #endregion Object Model
    }
}
