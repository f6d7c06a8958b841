// Written from its callers (ChartAnimation's default, its builder and tag helper): the easing functions of a chart
// animation, named as the XAML chart (391's DorviRo.Easing) names the same functions; written to the client by name.
namespace C1.Web.Mvc
{
    /// <summary>
    /// Specifies the easing function of a chart animation.
    /// </summary>
    public enum Easing
    {
        /// <summary>Linear.</summary>
        Linear = 0,
        /// <summary>Swing, the default.</summary>
        Swing = 1,
        /// <summary>Exponential in.</summary>
        ExpIn = 2,
        /// <summary>Exponential out.</summary>
        ExpOut = 3,
        /// <summary>Exponential in and out.</summary>
        ExpInOut = 4,
        /// <summary>Back in.</summary>
        BackIn = 5,
        /// <summary>Back out.</summary>
        BackOut = 6,
        /// <summary>Back in and out.</summary>
        BackInOut = 7,
        /// <summary>Bounce in.</summary>
        BounceIn = 8,
        /// <summary>Bounce out.</summary>
        BounceOut = 9,
        /// <summary>Bounce in and out.</summary>
        BounceInOut = 10,
        /// <summary>Circle in.</summary>
        CircleIn = 11,
        /// <summary>Circle out.</summary>
        CircleOut = 12,
        /// <summary>Circle in and out.</summary>
        CircleInOut = 13,
        /// <summary>Cubic in.</summary>
        CubicIn = 14,
        /// <summary>Cubic out.</summary>
        CubicOut = 15,
        /// <summary>Cubic in and out.</summary>
        CubicInOut = 16,
        /// <summary>Elastic in.</summary>
        ElasticIn = 17,
        /// <summary>Elastic out.</summary>
        ElasticOut = 18,
        /// <summary>Elastic in and out.</summary>
        ElasticInOut = 19,
    }
}
