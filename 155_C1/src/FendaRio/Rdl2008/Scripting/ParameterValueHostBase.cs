using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region ParameterValueHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ParameterValueHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Value is index 0 and Label is index 1 in the array GetProps returns.
        /// </summary>
        internal const int c_Value = 0;
        /// <summary>
        /// Represents the "?Value?" property.
        /// </summary>
        public abstract object Value();

        internal const int c_Label = 1;
        /// <summary>
        /// Represents the "?Label?" property.
        /// </summary>
        public abstract object Label();

        /// <summary>
        /// The array order must match c_Value then c_Label; a reorder silently swaps value and
        /// label.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.Value),
                    new GetPropertyValue(this.Label)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
