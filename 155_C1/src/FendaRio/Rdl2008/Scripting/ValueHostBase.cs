using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region ValueHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ValueHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Index of V in the array GetProps returns; keep it equal to that entry's position.
        /// </summary>
        internal const int c_V = 0;
        /// <summary>
        /// Represents the "?V?" property.
        /// </summary>
        public abstract object V();

        /// <summary>
        /// Returns a single delegate, so c_V is the only valid index into the result.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.V)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
