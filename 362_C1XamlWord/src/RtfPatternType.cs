#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Contains possible pattern types used for cell shading.
    /// </summary>
    public enum RtfPatternType
    {
        /// <summary>
        /// Specifies the automatic shading pattern.
        /// </summary>
        Automatic = 0,

        /// <summary>
        /// Specifies the solid shading pattern.
        /// </summary>
        Solid = 1,

        /// <summary>
        /// Specifies the 5% shading pattern.
        /// </summary>
        Percent5 = 2,

        /// <summary>
        /// Specifies the 10% shading pattern.
        /// </summary>
        Percent10 = 3,

        /// <summary>
        /// Specifies the 20% shading pattern.
        /// </summary>
        Percent20 = 4,

        /// <summary>
        /// Specifies the 25% shading pattern.
        /// </summary>
        Percent25 = 5,

        /// <summary>
        /// Specifies the 30% shading pattern.
        /// </summary>
        Percent30 = 6,

        /// <summary>
        /// Specifies the 40% shading pattern.
        /// </summary>
        Percent40 = 7,

        /// <summary>
        /// Specifies the 50% shading pattern.
        /// </summary>
        Percent50 = 8,

        /// <summary>
        /// Specifies the 60% shading pattern.
        /// </summary>
        Percent60 = 9,

        /// <summary>
        /// Specifies the 70% shading pattern.
        /// </summary>
        Percent70 = 10,

        /// <summary>
        /// Specifies the 75% shading pattern.
        /// </summary>
        Percent75 = 11,

        /// <summary>
        /// Specifies the 80% shading pattern.
        /// </summary>
        Percent80 = 12,

        /// <summary>
        /// Specifies the 90% shading pattern.
        /// </summary>
        Percent90 = 13,

        /// <summary>
        /// Specifies the dark horizontal shading pattern.
        /// </summary>
        DarkHorizontal = 14,

        /// <summary>
        /// Specifies the dark vertical shading pattern.
        /// </summary>
        DarkVertical = 15,

        /// <summary>
        /// Specifies the dark forward diagonal shading pattern.
        /// </summary>
        DarkForwardDiagonal = 16,

        /// <summary>
        /// Specifies the dark backward diagonal shading pattern.
        /// </summary>
        DarkBackwardDiagonal = 17,

        /// <summary>
        /// Specifies the dark cross shading pattern.
        /// </summary>
        DarkCross = 18,

        /// <summary>
        /// Specifies the dark diagonal cross shading pattern.
        /// </summary>
        DarkDiagonalCross = 19,

        /// <summary>
        /// Specifies the horizontal shading pattern.
        /// </summary>
        Horizontal = 20,

        /// <summary>
        /// Specifies the vertical shading pattern.
        /// </summary>
        Vertical = 21,

        /// <summary>
        /// Specifies the forward diagonal shading pattern.
        /// </summary>
        ForwardDiagonal = 22,

        /// <summary>
        /// Specifies the backward diagonal shading pattern.
        /// </summary>
        BackwardDiagonal = 23,

        /// <summary>
        /// Specifies the cross shading pattern.
        /// </summary>
        Cross = 24,

        /// <summary>
        /// Specifies the diagonal cross shading pattern.
        /// </summary>
        DiagonalCross = 25,

        /// <summary>
        /// Specifies the 2.5% shading pattern.
        /// </summary>
        Percent2_5 = 35,

        /// <summary>
        /// Specifies the 7.5% shading pattern.
        /// </summary>
        Percent7_5 = 36,

        /// <summary>
        /// Specifies the 12.5% shading pattern.
        /// </summary>
        Percent12_5 = 37,

        /// <summary>
        /// Specifies the 15% shading pattern.
        /// </summary>
        Percent15 = 38,

        /// <summary>
        /// Specifies the 17.5% shading pattern.
        /// </summary>
        Percent17_5 = 39,

        /// <summary>
        /// Specifies the 22.5% shading pattern.
        /// </summary>
        Percent22_5 = 40,

        /// <summary>
        /// Specifies the 27.5% shading pattern.
        /// </summary>
        Percent27_5 = 41,

        /// <summary>
        /// Specifies the 32.5% shading pattern.
        /// </summary>
        Percent32_5 = 42,

        /// <summary>
        /// Specifies the 35% shading pattern.
        /// </summary>
        Percent35 = 43,

        /// <summary>
        /// Specifies the 37.5% shading pattern.
        /// </summary>
        Percent37_5 = 44,

        /// <summary>
        /// Specifies the 42.5% shading pattern.
        /// </summary>
        Percent42_5 = 45,

        /// <summary>
        /// Specifies the 45% shading pattern.
        /// </summary>
        Percent45 = 46,

        /// <summary>
        /// Specifies the 47.5% shading pattern.
        /// </summary>
        Percent47_5 = 47,

        /// <summary>
        /// Specifies the 52.5% shading pattern.
        /// </summary>
        Percent52_5 = 48,

        /// <summary>
        /// Specifies the 55% shading pattern.
        /// </summary>
        Percent55 = 49,

        /// <summary>
        /// Specifies the 57.5% shading pattern.
        /// </summary>
        Percent57_5 = 50,

        /// <summary>
        /// Specifies the 62.5% shading pattern.
        /// </summary>
        Percent62_5 = 51,

        /// <summary>
        /// Specifies the 65% shading pattern.
        /// </summary>
        Percent65 = 52,

        /// <summary>
        /// Specifies the 67.5% shading pattern.
        /// </summary>
        Percent67_5 = 53,

        /// <summary>
        /// Specifies the 72.5% shading pattern.
        /// </summary>
        Percent72_5 = 54,

        /// <summary>
        /// Specifies the 77.5% shading pattern.
        /// </summary>
        Percent77_5 = 55,

        /// <summary>
        /// Specifies the 82.5% shading pattern.
        /// </summary>
        Percent82_5 = 56,

        /// <summary>
        /// Specifies the 85% shading pattern.
        /// </summary>
        Percent85 = 57,

        /// <summary>
        /// Specifies the 87.5% shading pattern.
        /// </summary>
        Percent87_5 = 58,

        /// <summary>
        /// Specifies the 92.5% shading pattern.
        /// </summary>
        Percent92_5 = 59,

        /// <summary>
        /// Specifies the 95% shading pattern.
        /// </summary>
        Percent95 = 60,

        /// <summary>
        /// Specifies the 97.5% shading pattern.
        /// </summary>
        Percent97_5 = 61
    }
}
