using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region DrillthroughHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class DrillthroughHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Index of ReportName in the array GetProps returns; it must equal that entry's position.
        /// </summary>
        internal const int c_ReportName = 0;
        /// <summary>
        /// Represents the "?ReportName?" property.
        /// </summary>
        public abstract object ReportName();

        /// <summary>
        /// Builds one delegate per evaluable property, in the order given by the c_ constants.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.ReportName)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
