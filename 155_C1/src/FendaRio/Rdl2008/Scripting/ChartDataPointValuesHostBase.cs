/*
 * Abstract expression host for a chart data point's values: nine abstract methods from X to
 * Median, each returning an evaluated object, and constants 0 through 8 naming their slots. A
 * derived class implements the methods, and GetProps exposes them as delegates in the constants'
 * order.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartDataPointValuesHostBase : ExpressionHostBase
    {
        internal const int c_X = 0;

        internal const int c_Y=1;

        internal const int c_Size = 2;

        internal const int c_High =3;

        internal const int c_Low = 4;

        internal const int c_Start = 5 ;

        internal const int c_End=6;

        internal const int c_Mean=7;

        internal const int c_Median = 8;

        public abstract object X();

        public abstract object Y();

        public abstract object Size();

        public abstract object High();

        public abstract object Low();

        public abstract object Start();

        public abstract object End();

        public abstract object Mean();

        public abstract object Median();


        /// <summary>
        /// Returns a new nine-entry array bound to this instance; position 3 holds High and
        /// position 8 holds Median, matching c_High and c_Median, so the two lists must change
        /// together.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new[] {

            new GetPropertyValue(X),
            new GetPropertyValue(Y),
            new GetPropertyValue(Size),
            new GetPropertyValue(High),
            new GetPropertyValue(Low),
            new GetPropertyValue(Start),
            new GetPropertyValue(End),
            new GetPropertyValue(Mean),
            new GetPropertyValue(Median)
            };
        }
    }
}
