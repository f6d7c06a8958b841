/*
 * Abstract expression host for a chart's 3D settings: ten abstract evaluators, from Enabled to
 * Clustered, each returning an object, with constants 0 to 9 naming their slots. GetProps returns
 * delegates to them in the same order, bound to this instance so calls reach the derived
 * overrides.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartThreeDPropertiesHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Values run 0 to 9 without gaps, and each must equal the position of its method in the
        /// GetProps array.
        /// </summary>
        internal const int c_Enabled = 0;

        internal const int c_ProjectionMode = 1;

        internal const int c_Perspective = 2;

        internal const int c_Rotation = 3;

        internal const int c_Inclination = 4;

        internal const int c_DepthRatio = 5;

        internal const int c_Shading = 6;

        internal const int c_GapDepth = 7;
        
        internal const int c_WallThickness = 8;

        internal const int c_Clustered = 9;

        /// <summary>
        /// The base supplies no bodies, so a derived host overrides all ten.
        /// </summary>
        public abstract object Enabled();

        public abstract object ProjectionMode();

        public abstract object Perspective();

        public abstract object Rotation();

        public abstract object Inclination();

        public abstract object DepthRatio();

        public abstract object Shading();

        public abstract object GapDepth();

        public abstract object WallThickness();

        public abstract object Clustered();


        /// <summary>
        /// Builds a new ten-entry array per call; for example c_DepthRatio is 5 and position 5
        /// holds DepthRatio.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new[] { 
            new GetPropertyValue(Enabled),
            new GetPropertyValue(ProjectionMode),
            new GetPropertyValue(Perspective),
            new GetPropertyValue(Rotation),
            new GetPropertyValue(Inclination),
            new GetPropertyValue(DepthRatio),
            new GetPropertyValue(Shading),
            new GetPropertyValue(GapDepth),
            new GetPropertyValue(WallThickness),
            new GetPropertyValue(Clustered)
                      };
        }
    }
}
