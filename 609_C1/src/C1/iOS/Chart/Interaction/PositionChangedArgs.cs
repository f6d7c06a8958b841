using System;
using CoreGraphics;

namespace C1.iOS.Chart.Interaction
{
    /// <summary>
    /// Defines positionChanged argument event to get chart axis.
    /// </summary>
    public class PositionChangedArgs:EventArgs
    {
        /// <summary>
        /// Screen point supplied at construction; Position returns it unchanged.
        /// </summary>
        CGPoint _pt;

        /// <summary>
        /// initializes a new instance of <see cref="PositionChangedArgs"/> class.
        /// </summary>
        /// <param name="pt"></param>
        public PositionChangedArgs(CGPoint pt)
        {
            _pt = pt;
        }

        /// <summary>
        /// Gets position.
        /// </summary>
        public CGPoint Position
        {
            get{
                return _pt;
            }
        }
    }
}
