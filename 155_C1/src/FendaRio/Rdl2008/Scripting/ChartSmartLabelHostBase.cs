/*
 * Abstract expression host for chart smart-label settings: twelve abstract evaluators, from
 * Disabled to MinMovingDistance, each returning an object and numbered 0 to 11 by the constants.
 * GetProps returns delegates to them in the same order, bound to this instance, so the entry at a
 * constant's value is the method of the same name.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartSmartLabelHostBase : ExpressionHostBase
    {
        internal const int c_Disabled = 0;

        internal const int c_AllowOutSidePlotArea = 1;

        /// <summary>
        /// Indices 2 to 7 are the Callout settings: back colour, line anchor, line colour, line
        /// style, line width and callout style. They form one contiguous block in both lists.
        /// </summary>
        internal const int c_CalloutBackColor = 2;

        internal const int c_CalloutLineAnchor = 3;

        internal const int c_CalloutLineColor = 4;

        internal const int c_CalloutLineStyle = 5; 
        
        internal const int c_CalloutLineWidth = 6;

        internal const int c_CalloutStyle = 7;

        internal const int c_ShowOverlapped = 8;

        internal const int c_MarkerOverlapping = 9; 
        
        internal const int c_MaxMovingDistance = 10;

        internal const int c_MinMovingDistance = 11;

        public abstract object Disabled();

        public abstract object AllowOutSidePlotArea();

        public abstract object CalloutBackColor();

        public abstract object CalloutLineAnchor();

        public abstract object CalloutLineColor();

        public abstract object CalloutLineStyle();

        public abstract object CalloutLineWidth();

        public abstract object CalloutStyle();

        public abstract object ShowOverlapped();

        public abstract object MarkerOverlapping();

        public abstract object MaxMovingDistance();

        public abstract object MinMovingDistance();



        /// <summary>
        /// Creates a new twelve-entry array per call; for example c_MaxMovingDistance is 10 and the
        /// entry at position 10 is MaxMovingDistance. Reordering either list without the other
        /// breaks that link.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new[] { 
            new GetPropertyValue(Disabled),
            new GetPropertyValue(AllowOutSidePlotArea),
            new GetPropertyValue(CalloutBackColor),
            new GetPropertyValue(CalloutLineAnchor),
            new GetPropertyValue(CalloutLineColor),
            new GetPropertyValue(CalloutLineStyle),
            new GetPropertyValue(CalloutLineWidth),
            new GetPropertyValue(CalloutStyle),
            new GetPropertyValue(ShowOverlapped),
            new GetPropertyValue(MarkerOverlapping),
            new GetPropertyValue(MaxMovingDistance),
            new GetPropertyValue(MinMovingDistance)
                      };

        }
    }
}
