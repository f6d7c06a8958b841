/*
 * Declares the expression entry points for a chart data point's custom properties: twenty-three
 * abstract methods, each returning an evaluated value as object, plus integer constants that give
 * each method a slot. GetProps gathers delegates to those methods into an array whose order
 * matches the constants, so the entry at c_PriceUpColor (20) is the delegate for PriceUpColor. A
 * derived class supplies the method bodies. Because the delegates are bound to this instance,
 * calling one runs the derived override.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    /// <summary>
    /// The attribute keeps the type out of editor member lists such as IntelliSense; it does not
    /// change what can be called or compiled.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartDataPointCustomPropertiesHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Each constant equals the position of the matching delegate in the array GetProps
        /// returns, running 0 to 22 with no gaps; adding, removing or reordering an entry there
        /// means renumbering every constant after it.
        /// </summary>
        internal const int c_DrawingStyle = 0;

        internal const int c_LabelStyle = 1;

        internal const int c_Exploded = 2;

        internal const int c_PieLabelStyle = 3;

        internal const int c_PieLineColor = 4;

        internal const int c_LabelsHorizontalLineSize = 5;

        internal const int c_LabelsRadialLineSize = 6;

        internal const int c_ShowMarkerLines = 7;

        internal const int c_CalloutLineColor = 8;

        internal const int c_FunnelInsideLabelAlignment = 9;

        internal const int c_FunnelLabelStyle = 10;

        internal const int c_FunnelOutsideLabelPlacement = 11;

        internal const int c_BarLabelStyle = 12;

        internal const int c_PyramidInsideLabelAlignment = 13;

        internal const int c_PyramidLabelStyle = 14;

        internal const int c_PyramidOutsideLabelPlacement = 15;

        internal const int c_LabelValueType = 16;

        internal const int c_OpenCloseStyle = 17;

        internal const int c_ShowOpenClose = 18;

        internal const int c_PriceDownColor = 19;

        internal const int c_PriceUpColor = 20;

        internal const int c_ErrorBarCenterMarkerStyle = 21;

        internal const int c_ErrorBarStyle = 22;

        /// <summary>
        /// Each abstract method is implemented by a derived host and returns the property's value
        /// as object, so callers must convert or type-check the result themselves; the base class
        /// gives no default body.
        /// </summary>
        public abstract object DrawingStyle();

        public abstract object LabelStyle();

        public abstract object Exploded();

        public abstract object PieLabelStyle();

        public abstract object PieLineColor();

        public abstract object LabelsHorizontalLineSize();

        public abstract object LabelsRadialLineSize();

        public abstract object ShowMarkerLines();

        public abstract object CalloutLineColor();

        public abstract object FunnelInsideLabelAlignment();

        public abstract object FunnelLabelStyle();

        public abstract object FunnelOutsideLabelPlacement();

        public abstract object BarLabelStyle();

        public abstract object PyramidInsideLabelAlignment();

        public abstract object PyramidLabelStyle();

        public abstract object PyramidOutsideLabelPlacement();

        public abstract object LabelValueType();

        public abstract object OpenCloseStyle();

        public abstract object ShowOpenClose();

        public abstract object PriceDownColor();

        public abstract object PriceUpColor();

        public abstract object ErrorBarCenterMarkerStyle();

        public abstract object ErrorBarStyle();


        
        /// <summary>
        /// Builds a fresh 23-element array on every call, one delegate per abstract method, each
        /// bound to this instance so a call dispatches to the derived override; nothing is cached,
        /// so repeated calls allocate repeated arrays.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            // The trailing numbers in the comments are the c_ values; for example the entry marked
            // 12 is BarLabelStyle, the same value as c_BarLabelStyle.
            return new[] { 
            new GetPropertyValue(DrawingStyle)      ,    //0
            new GetPropertyValue(LabelStyle)        ,    //1
            new GetPropertyValue(Exploded)          ,    //2
            new GetPropertyValue(PieLabelStyle)     ,    //3
            new GetPropertyValue(PieLineColor)      ,    //4
            new GetPropertyValue(LabelsHorizontalLineSize)    ,   //5
            new GetPropertyValue(LabelsRadialLineSize)        ,   //6
            new GetPropertyValue(ShowMarkerLines)             ,   //7
            new GetPropertyValue(CalloutLineColor)            ,   //8
            new GetPropertyValue(FunnelInsideLabelAlignment)  ,  //9
            new GetPropertyValue(FunnelLabelStyle)            ,  //10
            new GetPropertyValue(FunnelOutsideLabelPlacement) ,  //11
            new GetPropertyValue(BarLabelStyle)               ,  //12
            new GetPropertyValue(PyramidInsideLabelAlignment) ,  //13
            new GetPropertyValue(PyramidLabelStyle)           ,  //14
            new GetPropertyValue(PyramidOutsideLabelPlacement),  // 15                                                            
            new GetPropertyValue(LabelValueType)              , //16
            new GetPropertyValue(OpenCloseStyle)              , //17
            new GetPropertyValue(ShowOpenClose)               ,//18
            new GetPropertyValue(PriceDownColor)              ,//19
            new GetPropertyValue(PriceUpColor)                 , //20
            new GetPropertyValue(ErrorBarCenterMarkerStyle)   ,  //21
            new GetPropertyValue(ErrorBarStyle)              //22
                                    };

        }
    }
}
