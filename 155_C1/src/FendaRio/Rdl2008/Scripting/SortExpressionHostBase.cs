using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region SortExpressionHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class SortExpressionHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Index of Value in the array GetProps returns; keep it equal to that entry's position.
        /// </summary>
        internal const int c_Value = 0;
        /// <summary>
        /// Represents the "?Value?" property.
        /// </summary>
        public abstract object Value();

        /// <summary>
        /// Returns a single delegate, so c_Value is the only valid index into the result.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.Value)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
