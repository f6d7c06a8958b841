using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region FilterHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class FilterHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Index of Expression in the array GetProps returns; keep it equal to that entry's
        /// position.
        /// </summary>
        internal const int c_Expression = 0;
        /// <summary>
        /// Represents the "?Expression?" property.
        /// </summary>
        public abstract object Expression();

        /// <summary>
        /// Returns a single delegate, so c_Expression is the only valid index into the result.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.Expression)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
