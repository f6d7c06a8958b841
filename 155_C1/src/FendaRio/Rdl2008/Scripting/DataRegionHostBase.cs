using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region DataRegionHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class DataRegionHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Index of NoRowsMessage in the array GetProps returns; keep it equal to that entry's
        /// position.
        /// </summary>
        internal const int c_NoRowsMessage = 0;
        /// <summary>
        /// Represents the "?NoRowsMessage?" property.
        /// </summary>
        public abstract object NoRowsMessage();

        /// <summary>
        /// Returns a single delegate, so c_NoRowsMessage is the only valid index into the result.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.NoRowsMessage)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion// namespace C1.FendaRio.Rdl2008.Scripting
