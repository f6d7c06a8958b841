using System.CodeDom.Compiler;
using SmartAssembly.Attributes;
using System;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines a calculated field that appends a read-only property to each item 
    /// in a <see cref="ICollectionView"/>.
    /// </summary>
    [DoNotObfuscate]
    [C1.Web.Mvc.Serialization.C1Item]
    [GeneratedCode(AssemblyInfo.Version, "")]
    public partial class CalculatedField
    {
        #region initialization
        private void Initialize()
        {
        }
        #endregion initialization
        #region Object Model
        /// <summary>
        /// Gets or sets the name of the calculated field.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the expression to calculate the value of the calculated field.
        /// </summary>
        /// <remarks>
        /// The expression can include any of the fields from the collection view, 
        /// property names, numeric constants, operators, functions and other calculated 
        /// fields.
        /// </remarks>
        public string Expression { get; set; }
        #endregion Object Model
    }
}
