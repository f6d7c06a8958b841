using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region ReportItemHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ReportItemHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Indexes 0 to 2 are fixed here; subclass properties appended by InternalGetProps start at
        /// 3.
        /// </summary>
        internal const int c_ToolTip = 0;
        /// <summary>
        /// Represents the "?ToolTip?" property.
        /// </summary>
        public abstract object ToolTip();

        internal const int c_DocumentMapLabel = 1;
        /// <summary>
        /// Represents the "?DocumentMapLabel?" property.
        /// </summary>
        public abstract object DocumentMapLabel();

        internal const int c_Bookmark = 2;
        /// <summary>
        /// Represents the "?Bookmark?" property.
        /// </summary>
        public abstract object Bookmark();

        /// <summary>
        /// Subclasses append their own delegates here; they must only add, since removing or
        /// inserting would shift the base indexes 0 to 2.
        /// </summary>
        internal virtual void InternalGetProps(List<GetPropertyValue> props)
        {
        }

        /// <summary>
        /// The base properties go in first so their indexes stay fixed whatever a subclass appends.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            List<GetPropertyValue> props = new List<GetPropertyValue>();
            props.Add(new GetPropertyValue(this.ToolTip));
            props.Add(new GetPropertyValue(this.DocumentMapLabel));
            props.Add(new GetPropertyValue(this.Bookmark));
            // Called after the three base entries, so a subclass's first property lands at index
            // 3.
            InternalGetProps(props);
            return props.ToArray();
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
