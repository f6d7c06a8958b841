/*
 * Abstract expression host for eight direction values, Up through DownRight, each an abstract
 * evaluator returning object. The constants give each direction a slot from 0 to 7, and GetProps
 * returns delegates in the same order, so a slot number picks the matching method.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartNoMoveDirectionsHostBase : ExpressionHostBase
    {
        /// <summary>
        /// The order is the four straight directions, Up, Left, Right and Down, then the four
        /// diagonals; it is not alphabetical.
        /// </summary>
        internal const int c_Up = 0;

        internal const int c_Left = 1;

        internal const int c_Right = 2;

        internal const int c_Down = 3;

        internal const int c_UpLeft = 4;

        internal const int c_UpRight = 5;

        internal const int c_DownLeft = 6;

        internal const int c_DownRight = 7;

       


        public abstract object Up();

        public abstract object Left();

        public abstract object Right();

        public abstract object Down();

        public abstract object UpLeft();

        public abstract object UpRight();

        public abstract object DownLeft();

        public abstract object DownRight();

        
        /// <summary>
        /// Builds a new eight-entry array per call, bound to this instance; position 5 is UpRight,
        /// as c_UpRight says.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new[] { 
            new GetPropertyValue(Up)    ,  
            new GetPropertyValue(Left)   ,  
            new GetPropertyValue(Right)   ,  
            new GetPropertyValue(Down)     ,
            new GetPropertyValue(UpLeft)    ,  
            new GetPropertyValue(UpRight)   ,  
            new GetPropertyValue(DownLeft)   ,  
            new GetPropertyValue(DownRight)  
                      };

        }

      
    }
}
