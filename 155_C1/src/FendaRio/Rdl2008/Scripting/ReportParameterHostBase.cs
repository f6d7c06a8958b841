using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region ReportParameterHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ReportParameterHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Index of Prompt in the array GetProps returns; keep it equal to that entry's position.
        /// </summary>
        internal const int c_Prompt = 0;
        /// <summary>
        /// Represents the "Prompt" property.
        /// </summary>
        public abstract object Prompt();

        /// <summary>
        /// Returns a single delegate, so c_Prompt is the only valid index into the result.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.Prompt)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion// namespace C1.FendaRio.Rdl2008.Scripting
