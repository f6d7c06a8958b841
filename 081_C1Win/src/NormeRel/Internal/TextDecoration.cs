/*
 * Defines two formatting enums. BulletStyle covers list markers, from numbered, alphabetic and
 * roman forms to disc, circle, square or a custom image, plus NotSet. CharCasing lists the case
 * conversions for text.
 */
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;
namespace C1.Win.NormeRel.Internal
{
    #region BulletStyle
    // corresponds list-style-type property
    internal enum BulletStyle
    {
        NotSet,
        Numbered,
        LowerAlpha,
        UpperAlpha,
        LowerRoman,
        UpperRoman,
        Disc,
        Circle,
        Square,
        CustomImage
    }
    #endregion
    #region CharCasingTypes
    internal enum CharCasing
    {
        SentenceCase,
        LowerCase,
        UpperCase,
        CapitalizeWords,
        ToggleCase
    }
    #endregion
}
