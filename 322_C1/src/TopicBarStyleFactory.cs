/*
 * Builds the style objects a C1TopicBar uses for its links and pages, either from a built-in color
 * scheme or from a caller's TopicBarAppearance. A link style pairs a font and color for each of
 * four states (normal, hot, disabled, pressed) and is bound to the bar with SetOwner. A pages
 * style combines three caption styles (default, hot, pressed) with a back and border color, once
 * for ordinary pages and once for special pages, and the pair is bound with AttachToBar. The
 * default builders choose a scheme object, reset most of them, and copy their values across; the
 * appearance builders copy straight from the appearance.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Localization;

internal class TopicBarStyleFactory
{
    /// <summary>
    /// Uses Office2010BlueColors whatever the bar's visual style. The eight constructor arguments
    /// are font and color pairs for normal, hot, disabled and pressed links, in the order
    /// CreateTopicBarStyle shows. Here normal and pressed reuse the plain font and color, the hot
    /// state changes only the font, and the disabled state changes only the color.
    /// </summary>
    public TopicBarStyle CreateDefaultTopicBarStyle(C1TopicBar topicBar)
    { // create the default topic link
        Office2010BlueColors baseStyle;
        baseStyle = new Office2010BlueColors(topicBar);

        // Reset runs before any DefaultTopicLink value is read, matching the Office and System
        // branches of CreateDefaultPagesStyle.
        baseStyle.Reset();

        Color linkColor = baseStyle.DefaultTopicLinkTextColor;
        Font linkFont = baseStyle.DefaultTopicLinkTextFont;

        TopicBarStyle itemStyle = new TopicBarStyle(linkFont, linkColor,
            baseStyle.DefaultTopicLinkTextFontHot, linkColor,
            linkFont, baseStyle.DefaultTopicLinkTextColorDisabled,
            linkFont, linkColor);

        // The factory keeps no reference to what it builds, so each call yields a separate style
        // bound to topicBar.
        itemStyle.SetOwner(topicBar);

        return itemStyle;
    }

    /// <summary>
    /// Create the topic bar style.
    /// </summary>
    /// <param name="topicBar"></param>
    /// <param name="appearance"></param>
    /// <returns></returns>
    public TopicBarStyle CreateTopicBarStyle(C1TopicBar topicBar, C1TopicBar.TopicBarAppearance appearance)
    { // create the topic link style from the appearance
        // Copies the eight link values from the appearance unchanged, in the same font and color
        // order as CreateDefaultTopicBarStyle.
        TopicBarStyle itemStyle = new TopicBarStyle(appearance.LinkFont,
            appearance.LinkForeColor, appearance.LinkHotFont,
            appearance.LinkHotForeColor,
            appearance.LinkDisabledFont,
            appearance.LinkDisabledForeColor,
            appearance.LinkPressedFont,
            appearance.LinkPressedForeColor);

        itemStyle.SetOwner(topicBar);

        return itemStyle;
    }

    /// <summary>
    /// Create the Topic button pages styles from the visual style.
    /// </summary>
    /// <param name="topicBar"></param>
    /// <returns></returns>
    public TopicBarPagesStyle CreateDefaultPagesStyle(C1TopicBar topicBar)
    {
        TopicPageCaptionStyle defaultCaptionStyle;
        TopicPageCaptionStyle defaultCaptionStyleHot;
        TopicPageCaptionStyle defaultCaptionStylePressed;
        TopicPageCaptionStyle specialCaptionStyle;
        TopicPageCaptionStyle specialCaptionStyleHot;
        TopicPageCaptionStyle specialCaptionStylePressed;
        TopicPageStyle defaultPageStyle;
        TopicPageStyle specialPageStyle;

        // The six Office values share one branch and choose their scheme in the inner switch.
        // System uses Office2010BlueColors, and every other value uses ClassicStyleDescriptor.
        switch (topicBar.VisualStyleBase)
        {
            case VisualStyle.Office2007Blue:
            case VisualStyle.Office2007Black:
            case VisualStyle.Office2007Silver:
            case VisualStyle.Office2010Blue:
            case VisualStyle.Office2010Black:
            case VisualStyle.Office2010Silver:
                VsdOffice2007 vsdoffice2007;
                // Office2010Blue maps to the same Office2007BlueStyle as Office2007Blue, and
                // Office2010Silver to Office2007SilverColors. Only Office2010Black reaches the
                // default case, which gives BlackOffice2010ColorScheme.
                switch (topicBar.VisualStyleBase)
                {
                    case VisualStyle.Office2007Black:
                        vsdoffice2007 = new Office2007BlackColors(topicBar);
                        break;
                    case VisualStyle.Office2007Blue:
                        vsdoffice2007 = new Office2007BlueStyle(topicBar);
                        break;
                    case VisualStyle.Office2007Silver:
                        vsdoffice2007 = new Office2007SilverColors(topicBar);
                        break;
                    case VisualStyle.Office2010Blue:
                        vsdoffice2007 = new Office2007BlueStyle(topicBar);
                        break;
                    case VisualStyle.Office2010Silver:
                        vsdoffice2007 = new Office2007SilverColors(topicBar);
                        break;
                    default:
                        vsdoffice2007 = new BlackOffice2010ColorScheme(topicBar);
                        break;
                }
                // Reset is called once on whichever scheme was chosen, before any of its
                // properties are read below.
                vsdoffice2007.Reset();

                // Each TopicPageCaptionStyle takes fore color, font, back color and arrow color in
                // that order. Six are built: default, hot and pressed for ordinary pages, and the
                // same three for special pages.
                defaultCaptionStyle = new TopicPageCaptionStyle(
                    vsdoffice2007.DefaultPageCaptionForeColor,
                    vsdoffice2007.DefaultPageCaptionFont,
                    vsdoffice2007.DefaultPageCaptionBackColor,
                    vsdoffice2007.DefaultPageArrowColor);

                defaultCaptionStyleHot = new TopicPageCaptionStyle(
                    vsdoffice2007.DefaultPageCaptionForeColorHot,
                    vsdoffice2007.DefaultPageCaptionFontHot,
                    vsdoffice2007.DefaultPageCaptionBackColorHot,
                    vsdoffice2007.DefaultPageArrowColorHot);

                defaultCaptionStylePressed = new TopicPageCaptionStyle(
                    vsdoffice2007.DefaultPageCaptionForeColorPressed,
                    vsdoffice2007.DefaultPageCaptionFontPressed,
                    vsdoffice2007.DefaultPageCaptionBackColorPressed,
                    vsdoffice2007.DefaultPageArrowColorPressed);

                specialCaptionStyle = new TopicPageCaptionStyle(
                    vsdoffice2007.SpecialPageCaptionForeColor,
                    vsdoffice2007.SpecialPageCaptionFont,
                    vsdoffice2007.SpecialPageCaptionBackColor,
                    vsdoffice2007.SpecialPageArrowColor);

                specialCaptionStyleHot = new TopicPageCaptionStyle(
                    vsdoffice2007.SpecialPageCaptionForeColorHot,
                    vsdoffice2007.SpecialPageCaptionFontHot,
                    vsdoffice2007.SpecialPageCaptionBackColorHot,
                    vsdoffice2007.SpecialPageArrowColorHot);

                specialCaptionStylePressed = new TopicPageCaptionStyle(
                    vsdoffice2007.SpecialPageCaptionForeColorPressed,
                    vsdoffice2007.SpecialPageCaptionFontPressed,
                    vsdoffice2007.SpecialPageCaptionBackColorPressed,
                    vsdoffice2007.SpecialPageArrowColorPressed);

                // A page style bundles the three caption states with the page body's back and
                // border colors.
                defaultPageStyle = new TopicPageStyle(defaultCaptionStyle, defaultCaptionStyleHot, defaultCaptionStylePressed, vsdoffice2007.DefaultPageBackColor, vsdoffice2007.DefaultPageBorderColor);
                specialPageStyle = new TopicPageStyle(specialCaptionStyle, specialCaptionStyleHot, specialCaptionStylePressed, vsdoffice2007.SpecialPageBackColor, vsdoffice2007.SpecialPageBorderColor);
                break;
            // System uses the same Office2010BlueColors scheme that CreateDefaultTopicBarStyle
            // uses for links, and it reads the same members as the Office branch.
            case VisualStyle.System:
                Office2010BlueColors vsdBase;
                vsdBase = new Office2010BlueColors(topicBar);
                vsdBase.Reset();

                defaultCaptionStyle = new TopicPageCaptionStyle(
                    vsdBase.DefaultPageCaptionForeColor,
                    vsdBase.DefaultPageCaptionFont,
                    vsdBase.DefaultPageCaptionBackColor,
                    vsdBase.DefaultPageArrowColor);

                defaultCaptionStyleHot = new TopicPageCaptionStyle(
                    vsdBase.DefaultPageCaptionForeColorHot,
                    vsdBase.DefaultPageCaptionFontHot,
                    vsdBase.DefaultPageCaptionBackColorHot,
                    vsdBase.DefaultPageArrowColorHot);

                defaultCaptionStylePressed = new TopicPageCaptionStyle(
                    vsdBase.DefaultPageCaptionForeColorPressed,
                    vsdBase.DefaultPageCaptionFontPressed,
                    vsdBase.DefaultPageCaptionBackColorPressed,
                    vsdBase.DefaultPageArrowColorPressed);

                specialCaptionStyle = new TopicPageCaptionStyle(
                    vsdBase.SpecialPageCaptionForeColor,
                    vsdBase.SpecialPageCaptionFont,
                    vsdBase.SpecialPageCaptionBackColor,
                    vsdBase.SpecialPageArrowColor);

                specialCaptionStyleHot = new TopicPageCaptionStyle(
                    vsdBase.SpecialPageCaptionForeColorHot,
                    vsdBase.SpecialPageCaptionFontHot,
                    vsdBase.SpecialPageCaptionBackColorHot,
                    vsdBase.SpecialPageArrowColorHot);

                specialCaptionStylePressed = new TopicPageCaptionStyle(
                    vsdBase.SpecialPageCaptionForeColorPressed,
                    vsdBase.SpecialPageCaptionFontPressed,
                    vsdBase.SpecialPageCaptionBackColorPressed,
                    vsdBase.SpecialPageArrowColorPressed);

                defaultPageStyle = new TopicPageStyle(defaultCaptionStyle, defaultCaptionStyleHot, defaultCaptionStylePressed, vsdBase.DefaultPageBackColor, vsdBase.DefaultPageBorderColor);
                specialPageStyle = new TopicPageStyle(specialCaptionStyle, specialCaptionStyleHot, specialCaptionStylePressed, vsdBase.SpecialPageBackColor, vsdBase.SpecialPageBorderColor);

                break;
            default:
                {
                    // The classic descriptor is read without a Reset call, unlike the other two
                    // branches.
                    ClassicStyleDescriptor baseStyles;
                    baseStyles = new ClassicStyleDescriptor(topicBar);

                    defaultCaptionStyle = new TopicPageCaptionStyle(
                        baseStyles.DefaultPageCaptionForeColor,
                        baseStyles.DefaultPageCaptionFont,
                        baseStyles.DefaultPageCaptionBackColor,
                        baseStyles.DefaultPageArrowColor);
                    defaultCaptionStyleHot = new TopicPageCaptionStyle(
                        baseStyles.DefaultPageCaptionForeColorHot,
                        baseStyles.DefaultPageCaptionFontHot,
                        baseStyles.DefaultPageCaptionBackColorHot,
                        baseStyles.DefaultPageArrowColorHot);
                    defaultCaptionStylePressed = new TopicPageCaptionStyle(
                        baseStyles.DefaultPageCaptionForeColorPressed,
                        baseStyles.DefaultPageCaptionFontPressed,
                        baseStyles.DefaultPageCaptionBackColorPressed,
                        baseStyles.DefaultPageArrowColorPressed);

                    specialCaptionStyle = new TopicPageCaptionStyle(
                        baseStyles.SpecialPageCaptionForeColor,
                        baseStyles.SpecialPageCaptionFont,
                        baseStyles.SpecialPageCaptionBackColor,
                        baseStyles.SpecialPageArrowColor);
                    specialCaptionStyleHot = new TopicPageCaptionStyle(
                        baseStyles.SpecialPageCaptionForeColorHot,
                        baseStyles.SpecialPageCaptionFontHot,
                        baseStyles.SpecialPageCaptionBackColorHot,
                        baseStyles.SpecialPageArrowColorHot);
                    specialCaptionStylePressed = new TopicPageCaptionStyle(
                        baseStyles.SpecialPageCaptionForeColorPressed,
                        baseStyles.SpecialPageCaptionFontPressed,
                        baseStyles.SpecialPageCaptionBackColorPressed,
                        baseStyles.SpecialPageArrowColorPressed);

                    // Mirrors the Office branch, with the same argument order for both page
                    // styles.
                    defaultPageStyle = new TopicPageStyle(defaultCaptionStyle, defaultCaptionStyleHot, defaultCaptionStylePressed, baseStyles.DefaultPageBackColor, baseStyles.DefaultPageBorderColor);
                    specialPageStyle = new TopicPageStyle(specialCaptionStyle, specialCaptionStyleHot, specialCaptionStylePressed, baseStyles.SpecialPageBackColor, baseStyles.SpecialPageBorderColor);
                }
                break;
        }

        // Every branch assigns all eight locals, which the compiler requires before this point.
        // The pair is then attached to the bar so the caller receives a bound style.
        TopicBarPagesStyle buttonPagesStyle = new TopicBarPagesStyle(defaultPageStyle, specialPageStyle);
        buttonPagesStyle.AttachToBar(topicBar);

        return buttonPagesStyle;
    }

    /// <summary>
    /// Maps the appearance directly: the Page members feed the ordinary page and the Special
    /// members the special page, each with Default, Hot and Pressed fore color, font, back color
    /// and arrow color.
    /// </summary>
    public TopicBarPagesStyle CreatePagesStyle(C1TopicBar topicBar, C1TopicBar.TopicBarAppearance appearance)
    {
        TopicPageCaptionStyle defaultCaptionStyle = new TopicPageCaptionStyle(
            appearance.PageDefaultForeColor,
            appearance.PageDefaultFont,
            appearance.PageDefaultBackColor,
            appearance.PageDefaultArrowColor);
        TopicPageCaptionStyle defaultCaptionStyleHot = new TopicPageCaptionStyle(
            appearance.PageHotForeColor,
            appearance.PageHotFont,
            appearance.PageHotBackColor,
            appearance.PageHotArrowColor);
        TopicPageCaptionStyle defaultCaptionStylePressed = new TopicPageCaptionStyle(
            appearance.PagePressedForeColor,
            appearance.PagePressedFont,
            appearance.PagePressedBackColor,
            appearance.PagePressedArrowColor);
        TopicPageCaptionStyle specialCaptionStyle = new TopicPageCaptionStyle(
            appearance.SpecialDefaultForeColor,
            appearance.SpecialDefaultFont,
            appearance.SpecialDefaultBackColor,
            appearance.SpecialDefaultArrowColor);
        TopicPageCaptionStyle specialCaptionStyleHot = new TopicPageCaptionStyle(
            appearance.SpecialHotForeColor,
            appearance.SpecialHotFont,
            appearance.SpecialHotBackColor,
            appearance.SpecialHotArrowColor);
        TopicPageCaptionStyle specialCaptionStylePressed = new TopicPageCaptionStyle(
            appearance.SpecialPressedForeColor,
            appearance.SpecialPressedFont,
            appearance.SpecialPressedBackColor,
            appearance.SpecialPressedArrowColor);

        // The page body's colors come from PageBackColor and PageBorderColor, which are separate
        // from the caption's PageDefaultBackColor.
        TopicPageStyle defaultPageStyle = new TopicPageStyle(defaultCaptionStyle, defaultCaptionStyleHot, defaultCaptionStylePressed,
            appearance.PageBackColor, appearance.PageBorderColor);
        TopicPageStyle specialPageStyle = new TopicPageStyle(specialCaptionStyle, specialCaptionStyleHot, specialCaptionStylePressed,
            appearance.SpecialBackColor, appearance.SpecialBorderColor);

        // Attached the same way as in CreateDefaultPagesStyle, so both builders return a style
        // already bound to topicBar.
        TopicBarPagesStyle buttonPagesStyle = new TopicBarPagesStyle(defaultPageStyle, specialPageStyle);
        buttonPagesStyle.AttachToBar(topicBar);

        return buttonPagesStyle;
    }
}
