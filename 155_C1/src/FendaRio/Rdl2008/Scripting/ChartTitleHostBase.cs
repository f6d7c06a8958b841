using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region ChartTitleHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartTitleHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Chart title indexes run 0 to 6, from Caption through TextOrientation.
        /// </summary>
        internal const int c_Caption = 0;
        /// <summary>
        /// Represents the "Caption" property.
        /// </summary>
        public abstract object Caption();

        internal const int c_Hidden = 1;
        /// <summary>
        /// Represents the "Hidden" property.
        /// </summary>
        public abstract object Hidden();

        internal const int c_DockOutsideChartArea = 2;
        /// <summary>
        /// Represents the "DockOutsideChartArea" property.
        /// </summary>
        public abstract object DockOutsideChartArea();

        internal const int c_DockOffset = 3;
        /// <summary>
        /// Represents the "DockOffset" property.
        /// </summary>
        public abstract object DockOffset();

        internal const int c_Position = 4;
        /// <summary>
        /// Represents the "Position" property.
        /// </summary>
        public abstract object Position();

        /// <summary>
        /// ToolTip sits at 5, between Position and TextOrientation, so it cannot be moved without
        /// renumbering later constants.
        /// </summary>
        internal const int c_ToolTip = 5;
        /// <summary>
        /// Represents the "?ToolTip?" property.
        /// </summary>
        public abstract object ToolTip();

        internal const int c_TextOrientation = 6;
        /// <summary>
        /// Represents the "TextOrientation" property.
        /// </summary>
        public abstract object TextOrientation();

        /// <summary>
        /// Returns seven delegates in constant order; a reorder makes lookups by constant evaluate
        /// the wrong title property.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.Caption),
                    new GetPropertyValue(this.Hidden),
                    new GetPropertyValue(this.DockOutsideChartArea),
                    new GetPropertyValue(this.DockOffset),
                    new GetPropertyValue(this.Position),
                    new GetPropertyValue(this.ToolTip),
                    new GetPropertyValue(this.TextOrientation)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion// namespace C1.FendaRio.Rdl2008.Scripting
