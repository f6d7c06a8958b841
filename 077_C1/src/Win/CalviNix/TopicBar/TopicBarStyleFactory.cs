/*
 * Builds the TopicBarStyle and TopicBarPagesStyle objects for a topic bar. Each kind has two
 * overloads: one picks a theme object from the bar's VisualStyleBase and reads colors and fonts
 * from it, and the other copies the values straight from a TopicBarAppearance. A pages style is
 * made of two TopicPageStyle values, and each of those is built from three TopicPageCaptionStyle
 * values plus two more values. On every path the finished style is passed the bar through its a()
 * method before it is returned. The factory has no fields, so nothing is shared between calls.
 */
using System.Drawing;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix.TopicBar
{
    /// <summary>
    /// This class has no fields. Each method builds new objects using only its arguments and the
    /// theme objects it creates from the bar.
    /// </summary>
    class TopicBarStyleFactory
    {
        /// <summary>
        /// This method uses only two theme classes. Custom, System and WindowsXP use
        /// WindowsXpTheme, and every other VisualStyle uses Office2003Theme. CreatePagesStyle maps
        /// the same values differently.
        /// </summary>
        public TopicBarStyle CreateStyle(C1TopicBar topicBar) {
            Color color;
            Color color2;
            Color color3;
            Color color4;
            Font font;
            Font font2;
            Font font3;
            Font font4;
            VisualStyle visualStyleBase = topicBar.VisualStyleBase;
            if (visualStyleBase == VisualStyle.Custom || visualStyleBase == VisualStyle.System || visualStyleBase == VisualStyle.WindowsXP)
            {
                WindowsXpTheme xpTheme = new WindowsXpTheme(topicBar);
                // A single background color fills three of the four color slots, and a single base
                // font fills three of the four font slots. The fourth color comes from by() and
                // the fourth font comes from b5().
                Color background = xpTheme.ExplorerBarBackground();
                color3 = background;
                color = background;
                color2 = background;
                // In this branch the second color slot is then replaced by the title color. In the
                // Office2003 branch that slot stays equal to the background.
                color2 = xpTheme.ExplorerBarTitle();
                color4 = xpTheme.by();
                Font baseFont = xpTheme.b0();
                font2 = baseFont;
                font = baseFont;
                font3 = baseFont;
                font4 = xpTheme.b5();
            }
            else
            {
                // Office2003Theme gives its background through an(). The rest of this branch
                // follows the same pattern as the branch above.
                Office2003Theme office2003Theme = new Office2003Theme(topicBar);
                Color background = office2003Theme.an();
                color3 = background;
                color = background;
                color2 = background;
                color4 = office2003Theme.by();
                Font baseFont = office2003Theme.b0();
                font2 = baseFont;
                font = baseFont;
                font3 = baseFont;
                font4 = office2003Theme.b5();
            }
            // The constructor arguments alternate between fonts and colors in this order: base
            // font, background, b5() font, title-or-background color, base font, by() color, base
            // font, background.
            TopicBarStyle style = new TopicBarStyle(font3, color3, font4, color2, font2, color4, font, color);
            // a(topicBar) is called on the new style before it is returned, for both theme
            // branches.
            style.a(topicBar);
            return style;
        }

        /// <summary>
        /// This overload uses no theme at all. All eight constructor arguments are read from the
        /// appearance accessors and passed in the same alternating font and color positions.
        /// </summary>
        public TopicBarStyle CreateStyle(C1TopicBar topicBar, C1TopicBar.TopicBarAppearance appearance)
        {
            TopicBarStyle style = new TopicBarStyle(appearance.b(), appearance.k(), appearance.ah(), appearance.u(), appearance.p(), appearance.l(), appearance.ag(), appearance.ad());
            style.a(topicBar);
            return style;
        }
        /// <summary>
        /// Here only WindowsXP maps to WindowsXpTheme. Custom and System fall through to the
        /// default ClassicTheme branch, whereas CreateStyle sends them to WindowsXpTheme.
        /// </summary>
        public TopicBarPagesStyle CreatePagesStyle(C1TopicBar topicBar) {
            TopicPageCaptionStyle style;
            TopicPageCaptionStyle style2;
            TopicPageCaptionStyle style3;
            TopicPageCaptionStyle style4;
            TopicPageCaptionStyle style5;
            TopicPageStyle style8;
            TopicPageStyle style9;
            VisualStyle visualStyleBase = topicBar.VisualStyleBase;
            switch (visualStyleBase)
            {
                case VisualStyle.WindowsXP:
                {
                    WindowsXpTheme xpTheme = new WindowsXpTheme(topicBar);
                    // Each branch builds six caption styles. The first three go into style8 and
                    // the last three go into style9, and each caption takes one leading accessor
                    // value followed by three more.
                    style = new TopicPageCaptionStyle(xpTheme.ExplorerBarBorder(), xpTheme.b3(), xpTheme.cb(), xpTheme.ao());
                    style2 = new TopicPageCaptionStyle(xpTheme.ExplorerBarText(), xpTheme.cj(), xpTheme.ch(), xpTheme.ai());
                    style3 = new TopicPageCaptionStyle(xpTheme.ExplorerBarPanel(), xpTheme.ci(), xpTheme.b2(), xpTheme.ar());
                    TopicPageCaptionStyle style6 = new TopicPageCaptionStyle(xpTheme.ExplorerBarGroupHeader(), xpTheme.bw(), xpTheme.bu(), xpTheme.aj());
                    style4 = new TopicPageCaptionStyle(xpTheme.ExplorerBarGroupText(), xpTheme.b4(), xpTheme.cc(), xpTheme.ak());
                    style5 = new TopicPageCaptionStyle(xpTheme.ExplorerBarGroupBorder(), xpTheme.ca(), xpTheme.cf(), xpTheme.am());
                    style8 = new TopicPageStyle(style, style2, style3, xpTheme.ap(), xpTheme.o());
                    style9 = new TopicPageStyle(style6, style4, style5, xpTheme.av(), xpTheme.r());
                    break;
                }
                case VisualStyle.Office2010Blue:
                case VisualStyle.Office2010Black:
                case VisualStyle.Office2010Silver:
                case VisualStyle.Office2007Blue:
                case VisualStyle.Office2007Black:
                case VisualStyle.Office2007Silver:
                {
                    Office2007Scheme scheme;
                    visualStyleBase = topicBar.VisualStyleBase;
                    // Office2010Blue and Office2010Silver reuse the 2007 blue and silver scheme
                    // classes. Office2010Black is the only value that reaches the default case and
                    // gets Office2010BlackTheme.
                    switch (visualStyleBase)
                    {
                        case VisualStyle.Office2007Black:
                            scheme = new Office2007BlackTheme(topicBar);
                            break;

                        case VisualStyle.Office2007Blue:
                            scheme = new Office2007BlueStyle(topicBar);
                            break;

                        case VisualStyle.Office2007Silver:
                            scheme = new Office2007SilverStyle(topicBar);
                            break;

                        case VisualStyle.Office2010Blue:
                            scheme = new Office2007BlueStyle(topicBar);
                            break;

                        case VisualStyle.Office2010Silver:
                            scheme = new Office2007SilverStyle(topicBar);
                            break;

                        default:
                            scheme = new Office2010BlackTheme(topicBar);
                            break;
                    }
                    // b8() is called on the scheme before any accessor is read. The Office2003
                    // branch makes the same call first, while the WindowsXP and classic branches
                    // make none.
                    scheme.b8();
                    style = new TopicPageCaptionStyle(scheme.p(), scheme.b3(), scheme.cb(), scheme.ao());
                    style2 = new TopicPageCaptionStyle(scheme.al(), scheme.cj(), scheme.ch(), scheme.ai());
                    style3 = new TopicPageCaptionStyle(scheme.@as(), scheme.ci(), scheme.b2(), scheme.ar());
                    TopicPageCaptionStyle style15 = new TopicPageCaptionStyle(scheme.q(), scheme.bw(), scheme.bu(), scheme.aj());
                    style4 = new TopicPageCaptionStyle(scheme.aw(), scheme.b4(), scheme.cc(), scheme.ak());
                    style5 = new TopicPageCaptionStyle(scheme.au(), scheme.ca(), scheme.cf(), scheme.am());
                    style8 = new TopicPageStyle(style, style2, style3, scheme.ap(), scheme.o());
                    style9 = new TopicPageStyle(style15, style4, style5, scheme.av(), scheme.r());
                    break;
                }
                case VisualStyle.Office2003Blue:
                case VisualStyle.Office2003Olive:
                case VisualStyle.Office2003Silver:
                {
                    Office2003Theme office2003Theme = new Office2003Theme(topicBar);
                    office2003Theme.b8();
                    style = new TopicPageCaptionStyle(office2003Theme.p(), office2003Theme.b3(), office2003Theme.cb(), office2003Theme.ao());
                    style2 = new TopicPageCaptionStyle(office2003Theme.al(), office2003Theme.cj(), office2003Theme.ch(), office2003Theme.ai());
                    style3 = new TopicPageCaptionStyle(office2003Theme.@as(), office2003Theme.ci(), office2003Theme.b2(), office2003Theme.ar());
                    TopicPageCaptionStyle style12 = new TopicPageCaptionStyle(office2003Theme.q(), office2003Theme.bw(), office2003Theme.bu(), office2003Theme.aj());
                    style4 = new TopicPageCaptionStyle(office2003Theme.aw(), office2003Theme.b4(), office2003Theme.cc(), office2003Theme.ak());
                    style5 = new TopicPageCaptionStyle(office2003Theme.au(), office2003Theme.ca(), office2003Theme.cf(), office2003Theme.am());
                    // The Office2003 page styles end with BorderShade() and ShadowBorder(), where
                    // the other branches pass o() and r().
                    style8 = new TopicPageStyle(style, style2, style3, office2003Theme.ap(), office2003Theme.BorderShade());
                    style9 = new TopicPageStyle(style12, style4, style5, office2003Theme.av(), office2003Theme.ShadowBorder());
                    break;
                }
                default:
                {
                    ClassicTheme classicTheme = new ClassicTheme(topicBar);
                    style = new TopicPageCaptionStyle(classicTheme.p(), classicTheme.b3(), classicTheme.cb(), classicTheme.ao());
                    style2 = new TopicPageCaptionStyle(classicTheme.al(), classicTheme.cj(), classicTheme.ch(), classicTheme.ai());
                    style3 = new TopicPageCaptionStyle(classicTheme.@as(), classicTheme.ci(), classicTheme.b2(), classicTheme.ar());
                    TopicPageCaptionStyle style16 = new TopicPageCaptionStyle(classicTheme.q(), classicTheme.bw(), classicTheme.bu(), classicTheme.aj());
                    style4 = new TopicPageCaptionStyle(classicTheme.aw(), classicTheme.b4(), classicTheme.cc(), classicTheme.ak());
                    style5 = new TopicPageCaptionStyle(classicTheme.au(), classicTheme.ca(), classicTheme.cf(), classicTheme.am());
                    style8 = new TopicPageStyle(style, style2, style3, classicTheme.ap(), classicTheme.o());
                    style9 = new TopicPageStyle(style16, style4, style5, classicTheme.av(), classicTheme.r());
                    break;
                }
            }
            // Every branch assigns both style8 and style9, so the pages style always receives two
            // page styles.
            TopicBarPagesStyle style18 = new TopicBarPagesStyle(style8, style9);
            style18.a(topicBar);
            return style18;
        }

        /// <summary>
        /// This has the same shape as the theme version, but every caption and page value is pulled
        /// from the appearance accessors and no VisualStyle check is made.
        /// </summary>
        public TopicBarPagesStyle CreatePagesStyle(C1TopicBar topicBar, C1TopicBar.TopicBarAppearance appearance)
        {
            TopicPageCaptionStyle style = new TopicPageCaptionStyle(appearance.w(), appearance.i(), appearance.r(), appearance.t());
            TopicPageCaptionStyle style2 = new TopicPageCaptionStyle(appearance.z(), appearance.ai(), appearance.a(), appearance.e());
            TopicPageCaptionStyle style3 = new TopicPageCaptionStyle(appearance.h(), appearance.s(), appearance.h(), appearance.q());
            TopicPageCaptionStyle style4 = new TopicPageCaptionStyle(appearance.v(), appearance.af(), appearance.c(), appearance.ae());
            TopicPageCaptionStyle style5 = new TopicPageCaptionStyle(appearance.ab(), appearance.o(), appearance.f(), appearance.y());
            TopicPageCaptionStyle style6 = new TopicPageCaptionStyle(appearance.j(), appearance.x(), appearance.n(), appearance.m());
            TopicPageStyle style8 = new TopicPageStyle(style, style2, style3, appearance.d(), appearance.ak());
            TopicPageStyle style9 = new TopicPageStyle(style4, style5, style6, appearance.al(), appearance.g());
            TopicBarPagesStyle style7 = new TopicBarPagesStyle(style8, style9);
            style7.a(topicBar);
            return style7;
        }
    }
}
