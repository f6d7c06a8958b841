using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region VisibilityHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class VisibilityHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Index of Hidden in the array GetProps returns; keep it equal to that entry's position.
        /// </summary>
        internal const int c_Hidden = 0;
        /// <summary>
        /// Represents the "?Hidden?" property.
        /// </summary>
        public abstract object Hidden();

        /// <summary>
        /// Returns a single delegate, so c_Hidden is the only valid index into the result.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.Hidden)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
