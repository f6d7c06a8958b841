using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region ParagraphHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ParagraphHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Indexes 0 to 4 run LeftIndent, RightIndent, HangingIndent, SpaceBefore, SpaceAfter
        /// without gaps.
        /// </summary>
        internal const int c_LeftIndent = 0;
        /// <summary>
        /// Represents the "?LeftIndent?" property.
        /// </summary>
        public abstract object LeftIndent();

        internal const int c_RightIndent = 1;
        /// <summary>
        /// Represents the "?RightIndent?" property.
        /// </summary>
        public abstract object RightIndent();

        internal const int c_HangingIndent = 2;
        /// <summary>
        /// Represents the "?HangingIndent?" property.
        /// </summary>
        public abstract object HangingIndent();

        internal const int c_SpaceBefore = 3;
        /// <summary>
        /// Represents the "?SpaceBefore?" property.
        /// </summary>
        public abstract object SpaceBefore();

        internal const int c_SpaceAfter = 4;
        /// <summary>
        /// Represents the "?SpaceAfter?" property.
        /// </summary>
        public abstract object SpaceAfter();

        /// <summary>
        /// Entry order must follow the c_ constants exactly; swapping two entries would, for
        /// example, make c_SpaceBefore (3) return the hanging indent.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.LeftIndent),
                    new GetPropertyValue(this.RightIndent),
                    new GetPropertyValue(this.HangingIndent),
                    new GetPropertyValue(this.SpaceBefore),
                    new GetPropertyValue(this.SpaceAfter)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
