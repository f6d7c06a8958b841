using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region ParameterHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ParameterHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Value is index 0 and Omit is index 1 in the array GetProps returns.
        /// </summary>
        internal const int c_Value = 0;
        /// <summary>
        /// Represents the "?Value?" property.
        /// </summary>
        public abstract object Value();

        internal const int c_Omit = 1;
        /// <summary>
        /// Represents the "?Omit?" property.
        /// </summary>
        public abstract object Omit();

        /// <summary>
        /// The array order must match c_Value then c_Omit; a reorder silently swaps the two
        /// evaluated properties.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.Value),
                    new GetPropertyValue(this.Omit)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
