using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region ChartTickMarksHostBase
    /// <summary>
    /// C# wrapper for implementation of Report Definition Language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartTickMarksHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Tick mark indexes run 0 to 6 without gaps, from Enabled through Length.
        /// </summary>
        internal const int c_Enabled = 0;
        /// <summary>
        /// Represents the "Enabled" property.
        /// </summary>
        public abstract object Enabled();

        internal const int c_Interval = 1;
        /// <summary>
        /// Represents the "Interval" property.
        /// </summary>
        public abstract object Interval();

        internal const int c_IntervalType = 2;
        /// <summary>
        /// Represents the "IntervalType" property.
        /// </summary>
        public abstract object IntervalType();

        /// <summary>
        /// The offset pair at 3 and 4 follows the interval pair at 1 and 2, each value directly
        /// before its type.
        /// </summary>
        internal const int c_IntervalOffset = 3;
        /// <summary>
        /// Represents the "IntervalOffset" property.
        /// </summary>
        public abstract object IntervalOffset();

        internal const int c_IntervalOffsetType = 4;
        /// <summary>
        /// Represents the "IntervalOffsetType" property.
        /// </summary>
        public abstract object IntervalOffsetType();

        internal const int c_Type = 5;
        /// <summary>
        /// Represents the "Type" property.
        /// </summary>
        public abstract object Type();

        internal const int c_Length = 6;
        /// <summary>
        /// Represents the "Length" property.
        /// </summary>
        public abstract object Length();

        /// <summary>
        /// Returns seven delegates; each position must equal its constant, for example c_Type (5)
        /// must pick the Type delegate.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] {
                    new GetPropertyValue(this.Enabled),
                    new GetPropertyValue(this.Interval),
                    new GetPropertyValue(this.IntervalType),
                    new GetPropertyValue(this.IntervalOffset),
                    new GetPropertyValue(this.IntervalOffsetType),
                    new GetPropertyValue(this.Type),
                    new GetPropertyValue(this.Length)};
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion// namespace C1.FendaRio.Rdl2008.Scripting
