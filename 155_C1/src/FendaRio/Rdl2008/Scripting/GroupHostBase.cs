using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region GroupHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class GroupHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Index 0 of GetProps; c_Parent follows at 1, matching the order of the array entries.
        /// </summary>
        internal const int c_DocumentMapLabel = 0;
        /// <summary>
        /// Represents the "?DocumentMapLabel?" property.
        /// </summary>
        public abstract object DocumentMapLabel();

        internal const int c_Parent = 1;
        /// <summary>
        /// Represents the "?Parent?" property.
        /// </summary>
        public abstract object Parent();

        /// <summary>
        /// The array order must match c_DocumentMapLabel then c_Parent, or a lookup by constant
        /// evaluates the wrong property.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.DocumentMapLabel),
                    new GetPropertyValue(this.Parent)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
