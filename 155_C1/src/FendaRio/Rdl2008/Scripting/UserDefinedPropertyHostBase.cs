using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region UserDefinedPropertyHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class UserDefinedPropertyHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Name is index 0 and Value is index 1 in the array GetProps returns.
        /// </summary>
        internal const int c_Name = 0;
        /// <summary>
        /// Represents the "?Name?" property.
        /// </summary>
        public abstract object Name();

        internal const int c_Value = 1;
        /// <summary>
        /// Represents the "?Value?" property.
        /// </summary>
        public abstract object Value();

        /// <summary>
        /// The array order must match c_Name then c_Value; a reorder swaps the evaluated name and
        /// value.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.Name),
                    new GetPropertyValue(this.Value)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
