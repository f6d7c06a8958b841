using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region TextRunHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class TextRunHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Value, ToolTip and MarkupType take indexes 0, 1 and 2.
        /// </summary>
        internal const int c_Value = 0;
        /// <summary>
        /// Represents the "?Value?" property.
        /// </summary>
        public abstract object Value();

        internal const int c_ToolTip = 1;
        /// <summary>
        /// Represents the "?ToolTip?" property.
        /// </summary>
        public abstract object ToolTip();

        internal const int c_MarkupType = 2;
        /// <summary>
        /// Represents the "?MarkupType?" property.
        /// </summary>
        public abstract object MarkupType();

        /// <summary>
        /// The array order must match c_Value, c_ToolTip, c_MarkupType; a reorder evaluates the
        /// wrong property for a given constant.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.Value),
                    new GetPropertyValue(this.ToolTip),
                    new GetPropertyValue(this.MarkupType)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
