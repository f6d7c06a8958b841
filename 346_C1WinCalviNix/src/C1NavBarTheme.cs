/*
 * Holds the colour scheme a C1NavBar paints with and ties each colour to one of five shared preset
 * instances built in the static constructor. An owned instance starts as a copy of the classic
 * preset. The BaseStyle setter later moves it to another preset and keeps colours the user
 * changed, while SetVisualStyle overwrites them. Each public colour has a ShouldSerialize and
 * Reset pair that compare against, or copy from, the current base preset in _baseTheme, so that
 * field must be set before either is called. Public colour setters store the value and then ask
 * the owner, when there is one, to invalidate.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing;
using C1.Win.Localization;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Represents appearance settings of <see cref="C1NavBar"/>.
    /// </summary>
    [TypeConverter(typeof(C1GenericExpandableConverter))]
    public class C1NavBarTheme
    {
        #region Static members

        /// <summary>
        /// Five preset instances, filled once by the static constructor and handed out by the
        /// static properties below. They are the baselines that owned themes compare against in
        /// ShouldSerialize, copy from in Reset and move between in SetBaseStyle. The presets have
        /// no owner, so setting a colour on one repaints nothing. Because the static properties and
        /// the colour setters are public, such a change moves the baseline for every owned theme
        /// that uses that preset.
        /// </summary>
        private static C1NavBarTheme _classicTheme;
        private static C1NavBarTheme _blueTheme;
        private static C1NavBarTheme _oliveGreenTheme;
        private static C1NavBarTheme _silverTheme;
        private static C1NavBarTheme _royaleTheme;

        /// <summary>
        /// Runs once, before the type is first used, and builds each preset through the private
        /// constructor, so every preset has a null owner and a null base theme. Only the 23 public
        /// colours are assigned, and the internal border, icon and brush members of the presets
        /// keep their default values. Any colour edited here must be edited the same way in the
        /// matching case of SetVisualStyle, or themes set through that method will report that
        /// colour as changed from the base preset.
        /// </summary>
        static C1NavBarTheme()
        {
            // classic style settings.
            _classicTheme = new C1NavBarTheme();
            // The classic panel header uses the same grey, 128,128,128, for both gradient ends, so
            // a gradient between them is one flat colour. Highlighted, pressed and checked buttons
            // likewise use equal begin and end values here.
            _classicTheme._panelHeaderForeColor = Color.FromArgb(255, 255, 255);
            _classicTheme._panelHeaderGradientBegin = Color.FromArgb(128, 128, 128);
            _classicTheme._panelHeaderGradientEnd = Color.FromArgb(128, 128, 128);

            _classicTheme._sectionHeaderForeColor = Color.FromArgb(0, 0, 0);
            _classicTheme._sectionHeaderGradientBegin = Color.FromArgb(246, 245, 244);
            _classicTheme._sectionHeaderGradientEnd = Color.FromArgb(214, 210, 203);

            _classicTheme._separatorLightColor = Color.FromArgb(212, 208, 200);
            _classicTheme._separatorNormalColor = Color.FromArgb(212, 208, 200);

            _classicTheme._gripGradientBegin = Color.FromArgb(212, 208, 200);
            _classicTheme._gripGradientEnd = Color.FromArgb(142, 141, 140);

            _classicTheme._buttonNormalForeColor = Color.FromArgb(0, 0, 0);
            _classicTheme._buttonNormalGradientBegin = Color.FromArgb(255, 255, 255);
            _classicTheme._buttonNormalGradientEnd = Color.FromArgb(214, 210, 202);
            _classicTheme._buttonHighlightedForeColor = Color.FromArgb(0, 0, 0);
            _classicTheme._buttonHighlightedGradientBegin = Color.FromArgb(182, 189, 210);
            _classicTheme._buttonHighlightedGradientEnd = Color.FromArgb(182, 189, 210);
            // Classic pressed buttons use white text, 255,255,255, on a darker 133,146,181
            // background. Blue, OliveGreen and Silver use black for this colour, and Royale uses
            // 68,68,68.
            _classicTheme._buttonPressedForeColor = Color.FromArgb(255, 255, 255);
            _classicTheme._buttonPressedGradientBegin = Color.FromArgb(133, 146, 181);
            _classicTheme._buttonPressedGradientEnd = Color.FromArgb(133, 146, 181);
            _classicTheme._buttonCheckedForeColor = Color.FromArgb(0, 0, 0);
            _classicTheme._buttonCheckedGradientBegin = Color.FromArgb(212, 213, 216);
            _classicTheme._buttonCheckedGradientEnd = Color.FromArgb(212, 213, 216);

            _classicTheme._borderColor = Color.FromArgb(128, 128, 128);

            // blue style settings.
            _blueTheme = new C1NavBarTheme();
            // The blue, olive green and silver presets share identical fore colours and identical
            // highlighted, pressed and checked button gradients. They differ only in the panel
            // header gradient, section header gradient, separators, grip, normal button gradient
            // and border.
            _blueTheme._panelHeaderForeColor = Color.FromArgb(255, 255, 255);
            _blueTheme._panelHeaderGradientBegin = Color.FromArgb(89, 135, 214);
            _blueTheme._panelHeaderGradientEnd = Color.FromArgb(4, 57, 148);

            _blueTheme._sectionHeaderForeColor = Color.FromArgb(0, 0, 0);
            _blueTheme._sectionHeaderGradientBegin = Color.FromArgb(196, 218, 250);
            _blueTheme._sectionHeaderGradientEnd = Color.FromArgb(160, 192, 245);

            _blueTheme._separatorLightColor = Color.FromArgb(158, 190, 245);
            _blueTheme._separatorNormalColor = Color.FromArgb(123, 164, 224);

            _blueTheme._gripGradientBegin = Color.FromArgb(89, 135, 214);
            _blueTheme._gripGradientEnd = Color.FromArgb(15, 67, 157);

            _blueTheme._buttonNormalForeColor = Color.FromArgb(0, 0, 0);
            _blueTheme._buttonNormalGradientBegin = Color.FromArgb(203, 225, 252);
            _blueTheme._buttonNormalGradientEnd = Color.FromArgb(126, 166, 225);
            _blueTheme._buttonHighlightedForeColor = Color.FromArgb(0, 0, 0);
            _blueTheme._buttonHighlightedGradientBegin = Color.FromArgb(255, 255, 220);
            _blueTheme._buttonHighlightedGradientEnd = Color.FromArgb(247, 192, 91);
            _blueTheme._buttonPressedForeColor = Color.FromArgb(0, 0, 0);
            _blueTheme._buttonPressedGradientBegin = Color.FromArgb(232, 127, 8);
            _blueTheme._buttonPressedGradientEnd = Color.FromArgb(248, 219, 124);
            _blueTheme._buttonCheckedForeColor = Color.FromArgb(0, 0, 0);
            _blueTheme._buttonCheckedGradientBegin = Color.FromArgb(251, 230, 148);
            _blueTheme._buttonCheckedGradientEnd = Color.FromArgb(239, 150, 21);

            _blueTheme._borderColor =Color.FromArgb(0, 45, 150);

            // olive style.
            _oliveGreenTheme = new C1NavBarTheme();
            // These olive green values must stay equal to those written by the Office2003Olive
            // case of SetVisualStyle. After that method makes this instance the base theme,
            // ShouldSerialize compares field by field against it.
            _oliveGreenTheme._panelHeaderForeColor = Color.FromArgb(255, 255, 255);
            _oliveGreenTheme._panelHeaderGradientBegin = Color.FromArgb(175, 192, 130);
            _oliveGreenTheme._panelHeaderGradientEnd = Color.FromArgb(99, 122, 69);

            _oliveGreenTheme._sectionHeaderForeColor = Color.FromArgb(0, 0, 0);
            _oliveGreenTheme._sectionHeaderGradientBegin = Color.FromArgb(242, 241, 228);
            _oliveGreenTheme._sectionHeaderGradientEnd = Color.FromArgb(219, 219, 171);

            _oliveGreenTheme._separatorLightColor = Color.FromArgb(217, 217, 167);
            _oliveGreenTheme._separatorNormalColor = Color.FromArgb(181, 196, 143);

            _oliveGreenTheme._gripGradientBegin = Color.FromArgb(120, 142, 111);
            _oliveGreenTheme._gripGradientEnd = Color.FromArgb(73, 91, 68);

            _oliveGreenTheme._buttonNormalForeColor = Color.FromArgb(0, 0, 0);
            _oliveGreenTheme._buttonNormalGradientBegin = Color.FromArgb(234, 240, 207);
            _oliveGreenTheme._buttonNormalGradientEnd = Color.FromArgb(178, 193, 140);
            _oliveGreenTheme._buttonHighlightedForeColor = Color.FromArgb(0, 0, 0);
            _oliveGreenTheme._buttonHighlightedGradientBegin = Color.FromArgb(255, 255, 220);
            _oliveGreenTheme._buttonHighlightedGradientEnd = Color.FromArgb(247, 192, 91);
            _oliveGreenTheme._buttonPressedForeColor = Color.FromArgb(0, 0, 0);
            _oliveGreenTheme._buttonPressedGradientBegin = Color.FromArgb(232, 127, 8);
            _oliveGreenTheme._buttonPressedGradientEnd = Color.FromArgb(248, 219, 124);
            _oliveGreenTheme._buttonCheckedForeColor = Color.FromArgb(0, 0, 0);
            _oliveGreenTheme._buttonCheckedGradientBegin = Color.FromArgb(251, 230, 148);
            _oliveGreenTheme._buttonCheckedGradientEnd = Color.FromArgb(239, 150, 21);

            _oliveGreenTheme._borderColor = Color.FromArgb(96, 128, 88);

            // silver style.
            _silverTheme = new C1NavBarTheme();
            // Silver is the target of the Office2003Silver case of SetVisualStyle, which writes
            // these same 23 values straight into the owned theme and makes this instance its base.
            _silverTheme._panelHeaderForeColor = Color.FromArgb(255, 255, 255);
            _silverTheme._panelHeaderGradientBegin = Color.FromArgb(168, 167, 191);
            _silverTheme._panelHeaderGradientEnd = Color.FromArgb(113, 112, 145);

            _silverTheme._sectionHeaderForeColor = Color.FromArgb(0, 0, 0);
            _silverTheme._sectionHeaderGradientBegin = Color.FromArgb(243, 243, 247);
            _silverTheme._sectionHeaderGradientEnd = Color.FromArgb(217, 217, 230);

            _silverTheme._separatorLightColor = Color.FromArgb(215, 215, 229);
            _silverTheme._separatorNormalColor = Color.FromArgb(147, 145, 176);

            _silverTheme._gripGradientBegin = Color.FromArgb(168, 167, 191);
            _silverTheme._gripGradientEnd = Color.FromArgb(120, 119, 151);

            _silverTheme._buttonNormalForeColor = Color.FromArgb(0, 0, 0);
            _silverTheme._buttonNormalGradientBegin = Color.FromArgb(225, 226, 236);
            _silverTheme._buttonNormalGradientEnd = Color.FromArgb(150, 148, 178);
            _silverTheme._buttonHighlightedForeColor = Color.FromArgb(0, 0, 0);
            _silverTheme._buttonHighlightedGradientBegin = Color.FromArgb(255, 255, 220);
            _silverTheme._buttonHighlightedGradientEnd = Color.FromArgb(247, 192, 91);
            _silverTheme._buttonPressedForeColor = Color.FromArgb(0, 0, 0);
            _silverTheme._buttonPressedGradientBegin = Color.FromArgb(232, 127, 8);
            _silverTheme._buttonPressedGradientEnd = Color.FromArgb(248, 219, 124);
            _silverTheme._buttonCheckedForeColor = Color.FromArgb(0, 0, 0);
            _silverTheme._buttonCheckedGradientBegin = Color.FromArgb(251, 230, 148);
            _silverTheme._buttonCheckedGradientEnd = Color.FromArgb(239, 150, 21);

            _silverTheme._borderColor = Color.FromArgb(124, 124, 148);

            // royale style.
            _royaleTheme = new C1NavBarTheme();
            // Within this class, an owned theme gets this preset as its base only when the
            // BaseStyle setter is given C1NavBarVisualStyle.Royale.
            _royaleTheme._panelHeaderForeColor = Color.FromArgb(255, 255, 255);
            _royaleTheme._panelHeaderGradientBegin = Color.FromArgb(167, 166, 170);
            _royaleTheme._panelHeaderGradientEnd = Color.FromArgb(167, 166, 170);

            _royaleTheme._sectionHeaderForeColor = Color.FromArgb(0, 0, 0);
            _royaleTheme._sectionHeaderGradientBegin = Color.FromArgb(251, 250, 251);
            _royaleTheme._sectionHeaderGradientEnd = Color.FromArgb(235, 234, 237);

            _royaleTheme._separatorLightColor = Color.FromArgb(235, 233, 237);
            _royaleTheme._separatorNormalColor = Color.FromArgb(235, 233, 237);

            _royaleTheme._gripGradientBegin = Color.FromArgb(235, 233, 237);
            _royaleTheme._gripGradientEnd = Color.FromArgb(178, 177, 181);

            _royaleTheme._buttonNormalForeColor = Color.FromArgb(0, 0, 0);
            _royaleTheme._buttonNormalGradientBegin = Color.FromArgb(255, 255, 255);
            _royaleTheme._buttonNormalGradientEnd = Color.FromArgb(235, 233, 237);
            _royaleTheme._buttonHighlightedForeColor = Color.FromArgb(0, 0, 0);
            _royaleTheme._buttonHighlightedGradientBegin = Color.FromArgb(194, 207, 229);
            _royaleTheme._buttonHighlightedGradientEnd = Color.FromArgb(194, 207, 229);
            // Royale is the only preset whose pressed button text is a dark grey, 68,68,68, rather
            // than black or white.
            _royaleTheme._buttonPressedForeColor = Color.FromArgb(68, 68, 68);
            _royaleTheme._buttonPressedGradientBegin = Color.FromArgb(153, 175, 212);
            _royaleTheme._buttonPressedGradientEnd = Color.FromArgb(153, 175, 212);
            _royaleTheme._buttonCheckedForeColor = Color.FromArgb(0, 0, 0);
            _royaleTheme._buttonCheckedGradientBegin = Color.FromArgb(226, 229, 238);
            _royaleTheme._buttonCheckedGradientEnd = Color.FromArgb(226, 229, 238);

            _royaleTheme._borderColor = Color.FromArgb(167, 166,170);

        }

        #endregion

        /// <summary>
        /// The navigation bar that is invalidated when a colour changes. It is null on the five
        /// presets, which is why every setter checks it before calling Invalidate.
        /// </summary>
        C1NavBar _owner;
        /// <summary>
        /// The style whose preset _baseTheme holds. The BaseStyle setter compares its value with
        /// this field, so assigning the same style again skips all work. On the presets it keeps
        /// the enum's default value.
        /// </summary>
        C1NavBarVisualStyle _baseStyle;
        /// <summary>
        /// The preset that colours are measured against. ShouldSerialize reports a colour as
        /// changed when it differs from this instance, Reset copies from it, and SetBaseStyle uses
        /// it to tell untouched colours from customised ones. It is null only on the presets, and
        /// the public constructor sets it before returning.
        /// </summary>
        C1NavBarTheme _baseTheme;

        #region Ctors

        /// <summary>
        /// Used only by the static constructor to build the presets. It sets no owner and no base
        /// theme, so every colour starts as default(Color) until the static constructor assigns it.
        /// </summary>
        private C1NavBarTheme()
        {
        }

        /// <summary>
        /// Overwrites every colour with the preset that matches the given VisualStyle, whether or
        /// not the user customised it. This differs from SetBaseStyle, which keeps custom colours.
        /// Only _baseStyle, _baseTheme and the colour fields change here, and the owner is not invalidated. No
        /// case maps to Royale. Values that are not listed fall through to Classic.
        /// </summary>
        internal void SetVisualStyle(VisualStyle visualStyle)
        {
            // Each named case writes values equal, field by field, to the preset it assigns to
            // _baseTheme, so once a case has run every ShouldSerialize method returns false. For
            // example, Office2003Blue sets the border to 0,45,150, the same value BlueTheme holds,
            // so ShouldSerializeBorderColor compares two equal FromArgb colours.
            switch (visualStyle)
            {
                case VisualStyle.Office2003Blue:
                    _baseStyle = C1NavBarVisualStyle.Blue;
                    // Setting _baseStyle and _baseTheme together keeps BaseStyle consistent with
                    // the colours. A later BaseStyle = Blue then finds an equal style and a
                    // non-null base and does nothing.
                    _baseTheme = C1NavBarTheme.BlueTheme;

                    _panelHeaderForeColor = Color.FromArgb(255, 255, 255);
                    _panelHeaderGradientBegin = Color.FromArgb(89, 135, 214);
                    _panelHeaderGradientEnd = Color.FromArgb(4, 57, 148);

                    _sectionHeaderForeColor = Color.FromArgb(0, 0, 0);
                    _sectionHeaderGradientBegin = Color.FromArgb(196, 218, 250);
                    _sectionHeaderGradientEnd = Color.FromArgb(160, 192, 245);

                    _separatorLightColor = Color.FromArgb(158, 190, 245);
                    _separatorNormalColor = Color.FromArgb(123, 164, 224);

                    _gripGradientBegin = Color.FromArgb(89, 135, 214);
                    _gripGradientEnd = Color.FromArgb(15, 67, 157);

                    _buttonNormalForeColor = Color.FromArgb(0, 0, 0);
                    _buttonNormalGradientBegin = Color.FromArgb(203, 225, 252);
                    _buttonNormalGradientEnd = Color.FromArgb(126, 166, 225);
                    _buttonHighlightedForeColor = Color.FromArgb(0, 0, 0);
                    _buttonHighlightedGradientBegin = Color.FromArgb(255, 255, 220);
                    _buttonHighlightedGradientEnd = Color.FromArgb(247, 192, 91);
                    _buttonPressedForeColor = Color.FromArgb(0, 0, 0);
                    _buttonPressedGradientBegin = Color.FromArgb(232, 127, 8);
                    _buttonPressedGradientEnd = Color.FromArgb(248, 219, 124);
                    _buttonCheckedForeColor = Color.FromArgb(0, 0, 0);
                    _buttonCheckedGradientBegin = Color.FromArgb(251, 230, 148);
                    _buttonCheckedGradientEnd = Color.FromArgb(239, 150, 21);

                    _borderColor = Color.FromArgb(0, 45, 150);
                    break;
                // After this case, ShouldSerializeSeparatorNormalColor, for instance, compares
                // 181,196,143 against OliveGreenTheme's 181,196,143 and returns false until the
                // user changes that colour.
                case VisualStyle.Office2003Olive:
                    _baseStyle = C1NavBarVisualStyle.OliveGreen;
                    _baseTheme = C1NavBarTheme.OliveGreenTheme;

                    _panelHeaderForeColor = Color.FromArgb(255, 255, 255);
                    _panelHeaderGradientBegin = Color.FromArgb(175, 192, 130);
                    _panelHeaderGradientEnd = Color.FromArgb(99, 122, 69);

            _sectionHeaderForeColor = Color.FromArgb(0, 0, 0);
            _sectionHeaderGradientBegin = Color.FromArgb(242, 241, 228);
            _sectionHeaderGradientEnd = Color.FromArgb(219, 219, 171);

            _separatorLightColor = Color.FromArgb(217, 217, 167);
            _separatorNormalColor = Color.FromArgb(181, 196, 143);

            _gripGradientBegin = Color.FromArgb(120, 142, 111);
            _gripGradientEnd = Color.FromArgb(73, 91, 68);

            _buttonNormalForeColor = Color.FromArgb(0, 0, 0);
            _buttonNormalGradientBegin = Color.FromArgb(234, 240, 207);
            _buttonNormalGradientEnd = Color.FromArgb(178, 193, 140);
            _buttonHighlightedForeColor = Color.FromArgb(0, 0, 0);
            _buttonHighlightedGradientBegin = Color.FromArgb(255, 255, 220);
            _buttonHighlightedGradientEnd = Color.FromArgb(247, 192, 91);
            _buttonPressedForeColor = Color.FromArgb(0, 0, 0);
            _buttonPressedGradientBegin = Color.FromArgb(232, 127, 8);
            _buttonPressedGradientEnd = Color.FromArgb(248, 219, 124);
            _buttonCheckedForeColor = Color.FromArgb(0, 0, 0);
            _buttonCheckedGradientBegin = Color.FromArgb(251, 230, 148);
            _buttonCheckedGradientEnd = Color.FromArgb(239, 150, 21);

            _borderColor = Color.FromArgb(96, 128, 88);
                    break;
                // Like Blue and Olive, Silver writes the shared highlighted gradient, 255,255,220
                // to 247,192,91, and the shared pressed gradient, 232,127,8 to 248,219,124. Only
                // the header, separator, grip, normal button and border values are specific to
                // silver.
                case VisualStyle.Office2003Silver:
                    _baseStyle = C1NavBarVisualStyle.Silver;
                    _baseTheme = C1NavBarTheme.SilverTheme;

                    _panelHeaderForeColor = Color.FromArgb(255, 255, 255);
                    _panelHeaderGradientBegin = Color.FromArgb(168, 167, 191);
                    _panelHeaderGradientEnd = Color.FromArgb(113, 112, 145);

                    _sectionHeaderForeColor = Color.FromArgb(0, 0, 0);
                    _sectionHeaderGradientBegin = Color.FromArgb(243, 243, 247);
                    _sectionHeaderGradientEnd = Color.FromArgb(217, 217, 230);

                    _separatorLightColor = Color.FromArgb(215, 215, 229);
                    _separatorNormalColor = Color.FromArgb(147, 145, 176);

                    _gripGradientBegin = Color.FromArgb(168, 167, 191);
                    _gripGradientEnd = Color.FromArgb(120, 119, 151);

                    _buttonNormalForeColor = Color.FromArgb(0, 0, 0);
                    _buttonNormalGradientBegin = Color.FromArgb(225, 226, 236);
                    _buttonNormalGradientEnd = Color.FromArgb(150, 148, 178);
                    _buttonHighlightedForeColor = Color.FromArgb(0, 0, 0);
                    _buttonHighlightedGradientBegin = Color.FromArgb(255, 255, 220);
                    _buttonHighlightedGradientEnd = Color.FromArgb(247, 192, 91);
                    _buttonPressedForeColor = Color.FromArgb(0, 0, 0);
                    _buttonPressedGradientBegin = Color.FromArgb(232, 127, 8);
                    _buttonPressedGradientEnd = Color.FromArgb(248, 219, 124);
                    _buttonCheckedForeColor = Color.FromArgb(0, 0, 0);
                    _buttonCheckedGradientBegin = Color.FromArgb(251, 230, 148);
                    _buttonCheckedGradientEnd = Color.FromArgb(239, 150, 21);

                    _borderColor = Color.FromArgb(124, 124, 148);
                    break;
                // System leaves _baseStyle, _baseTheme and every colour as they were, so the
                // previous base preset and any customised colours survive the call.
                case VisualStyle.System:
                    //Do Nothing
                    break;
                // The values written here match ClassicTheme field for field, so the theme ends up
                // exactly as the public constructor leaves it.
                default:
                    _baseStyle = C1NavBarVisualStyle.Classic;
                    _baseTheme = C1NavBarTheme.ClassicTheme;

            _panelHeaderForeColor = Color.FromArgb(255, 255, 255);
            _panelHeaderGradientBegin = Color.FromArgb(128, 128, 128);
            _panelHeaderGradientEnd = Color.FromArgb(128, 128, 128);

            _sectionHeaderForeColor = Color.FromArgb(0, 0, 0);
            _sectionHeaderGradientBegin = Color.FromArgb(246, 245, 244);
            _sectionHeaderGradientEnd = Color.FromArgb(214, 210, 203);

            _separatorLightColor = Color.FromArgb(212, 208, 200);
            _separatorNormalColor = Color.FromArgb(212, 208, 200);

            _gripGradientBegin = Color.FromArgb(212, 208, 200);
            _gripGradientEnd = Color.FromArgb(142, 141, 140);

            _buttonNormalForeColor = Color.FromArgb(0, 0, 0);
            _buttonNormalGradientBegin = Color.FromArgb(255, 255, 255);
            _buttonNormalGradientEnd = Color.FromArgb(214, 210, 202);
            _buttonHighlightedForeColor = Color.FromArgb(0, 0, 0);
            _buttonHighlightedGradientBegin = Color.FromArgb(182, 189, 210);
            _buttonHighlightedGradientEnd = Color.FromArgb(182, 189, 210);
            _buttonPressedForeColor = Color.FromArgb(255, 255, 255);
            _buttonPressedGradientBegin = Color.FromArgb(133, 146, 181);
            _buttonPressedGradientEnd = Color.FromArgb(133, 146, 181);
            _buttonCheckedForeColor = Color.FromArgb(0, 0, 0);
            _buttonCheckedGradientBegin = Color.FromArgb(212, 213, 216);
            _buttonCheckedGradientEnd = Color.FromArgb(212, 213, 216);

            _borderColor = Color.FromArgb(128, 128, 128);
                    break;
            }
        }
        /// <summary>
        /// Creates new instance.
        /// </summary>
        public C1NavBarTheme(C1NavBar owner)
        {
            // The owner is stored first so that later setters can invalidate it. SetBaseStyle
            // itself never touches the owner, so construction causes no invalidation.
            _owner = owner;
            // _baseTheme is still null here, so SetBaseStyle takes its copy-all branch and fills
            // all 23 public colours from ClassicTheme. From then on _baseTheme is non-null, which
            // the ShouldSerialize and Reset methods depend on.
            SetBaseStyle(C1NavBarVisualStyle.Classic);
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Gets the classic style settings.
        /// </summary>
        public static C1NavBarTheme ClassicTheme
        {
            // Returns the same shared instance on every call, not a copy, so changes made through
            // it reach every theme that uses it as a base.
            get { return _classicTheme; }
        }
        /// <summary>
        /// Gets the blue style settings.
        /// </summary>
        public static C1NavBarTheme BlueTheme
        {
            get { return _blueTheme; }
        }
        /// <summary>
        /// Gets the olive style settings.
        /// </summary>
        public static C1NavBarTheme OliveGreenTheme
        {
            get { return _oliveGreenTheme; }
        }
        /// <summary>
        /// Gets the silver style settings.
        /// </summary>
        public static C1NavBarTheme SilverTheme
        {
            get { return _silverTheme; }
        }
        /// <summary>
        /// Gets the royale style settings.
        /// </summary>
        public static C1NavBarTheme RoyaleTheme
        {
            get { return _royaleTheme; }
        }


        /// <summary>
        /// Default C1NavBarVisualStyle.
        /// </summary>
        internal C1NavBarVisualStyle BaseStyle
        {
            get
            {
                // Reports the style last applied by SetBaseStyle or by a non-System case of
                // SetVisualStyle. After construction it is Classic.
                return _baseStyle;
            }
            set
            {
                // A null _baseTheme means SetBaseStyle has not yet run, which in this class is
                // true only for the presets. Otherwise, assigning the current style is a no-op
                // with no repaint. For example, BaseStyle = Classic right after construction
                // changes nothing, while BaseStyle = Blue runs the merge.
                if (_baseTheme == null || _baseStyle != value)
                {
                    // SetBaseStyle writes the fields directly and bypasses the property setters,
                    // so the single Invalidate below is the only repaint for the whole style
                    // change.
                    SetBaseStyle(value);

                    if (_owner != null)
                    {
                        _owner.Invalidate();
                    }
                }
            }
        }

        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.PanelHeaderForeColor", "Represents foreground color of panel header.")
        ]
        public Color PanelHeaderForeColor
        {
            get { return _panelHeaderForeColor; }
            set 
            {
                // The setter does not compare with the old value, so assigning an unchanged colour
                // still stores it and still invalidates the owner.
                _panelHeaderForeColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Designer serialization calls this to decide whether to write PanelHeaderForeColor, and
        /// it returns true only when the value differs from the current base preset. Color equality
        /// also compares how a colour was made, so Color.White and FromArgb(255, 255, 255) are
        /// unequal. A white set by name is therefore written even though the preset holds the same
        /// ARGB value.
        /// </summary>
        protected bool ShouldSerializePanelHeaderForeColor()
        {
            return _panelHeaderForeColor != _baseTheme._panelHeaderForeColor;
        }
        /// <summary>
        /// Assigns through the property rather than the field so the owner is invalidated.
        /// Afterwards ShouldSerializePanelHeaderForeColor returns false.
        /// </summary>
        protected void ResetPanelHeaderForeColor()
        {
            PanelHeaderForeColor = _baseTheme._panelHeaderForeColor;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.PanelHeaderGradientBegin", "Represents 1st background gradient color of panel header.")
        ]
        public Color PanelHeaderGradientBegin
        {
            get { return _panelHeaderGradientBegin; }
            set 
            {
                _panelHeaderGradientBegin = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Under the blue base, a PanelHeaderGradientBegin of 89,135,214 built with FromArgb equals
        /// BlueTheme's value and is not written, while 100,135,214 is written.
        /// </summary>
        protected bool ShouldSerializePanelHeaderGradientBegin()
        {
            return _panelHeaderGradientBegin != _baseTheme._panelHeaderGradientBegin;
        }
        /// <summary>
        /// Copies from whichever preset is the current base, not from Classic. After BaseStyle =
        /// Silver, this sets 168,167,191.
        /// </summary>
        protected void ResetPanelHeaderGradientBegin()
        {
            PanelHeaderGradientBegin = _baseTheme._panelHeaderGradientBegin;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.PanelHeaderGradientEnd", "Represents 2nd background gradient color of panel header.")
        ]
        public Color PanelHeaderGradientEnd
        {
            get { return _panelHeaderGradientEnd; }
            set 
            { 
                _panelHeaderGradientEnd = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Each gradient end is compared on its own, so changing only the begin colour leaves this
        /// method returning false.
        /// </summary>
        protected bool ShouldSerializePanelHeaderGradientEnd()
        {
            return _panelHeaderGradientEnd != _baseTheme._panelHeaderGradientEnd;
        }
        /// <summary>
        /// Under the olive green base, this restores 99,122,69.
        /// </summary>
        protected void ResetPanelHeaderGradientEnd()
        {
            PanelHeaderGradientEnd = _baseTheme._panelHeaderGradientEnd;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.SectionHeaderForeColor", "Represents foreground color of section header.")
        ]
        public Color SectionHeaderForeColor
        {
            get { return _sectionHeaderForeColor; }
            set 
            {
                _sectionHeaderForeColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// All five presets hold black, 0,0,0, for the section header text, so any other value
        /// makes this return true whichever base is current. For the same reason, switching
        /// BaseStyle never changes this colour.
        /// </summary>
        protected bool ShouldSerializeSectionHeaderForeColor()
        {
            return _sectionHeaderForeColor != _baseTheme._sectionHeaderForeColor;
        }
        /// <summary>
        /// Goes through SectionHeaderForeColor so the owner is invalidated, even when the value was
        /// already black.
        /// </summary>
        protected void ResetSectionHeaderForeColor()
        {
            SectionHeaderForeColor = _baseTheme._sectionHeaderForeColor;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.SectionHeaderGradientBegin", "Represents 1st background gradient color of section header.")
        ]
        public Color SectionHeaderGradientBegin
        {
            get { return _sectionHeaderGradientBegin; }
            set 
            { 
                _sectionHeaderGradientBegin = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Under the royale base, this returns false for 251,250,251 and true for any other value.
        /// </summary>
        protected bool ShouldSerializeSectionHeaderGradientBegin()
        {
            return _sectionHeaderGradientBegin != _baseTheme._sectionHeaderGradientBegin;
        }
        protected void ResetSectionHeaderGradientBegin()
        {
            // Under the classic base, this writes 246,245,244.
            SectionHeaderGradientBegin = _baseTheme._sectionHeaderGradientBegin;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.SectionHeaderGradientEnd", "Represents 2nd background gradient color of section header.")
        ]
        public Color SectionHeaderGradientEnd
        {
            get { return _sectionHeaderGradientEnd; }
            set 
            { 
                _sectionHeaderGradientEnd = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// In the silver preset this gradient end is 217,217,230, so under that base only a
        /// different value is written.
        /// </summary>
        protected bool ShouldSerializeSectionHeaderGradientEnd()
        {
            return _sectionHeaderGradientEnd != _baseTheme._sectionHeaderGradientEnd;
        }
        protected void ResetSectionHeaderGradientEnd()
        {
            SectionHeaderGradientEnd = _baseTheme._sectionHeaderGradientEnd;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.SeparatorLightColor", "Represents color of horizontal rule in C1NavBar section header.")
        ]
        public Color SeparatorLightColor
        {
            get { return _separatorLightColor; }
            set 
            { 
                _separatorLightColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Classic and Royale each use one value for both separator colours, 212,208,200 and
        /// 235,233,237 respectively. Each separator is still tested against its own preset field.
        /// </summary>
        protected bool ShouldSerializeSeparatorLightColor()
        {
            return _separatorLightColor != _baseTheme._separatorLightColor;
        }
        protected void ResetSeparatorLightColor()
        {
            SeparatorLightColor = _baseTheme._separatorLightColor;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.SeparatorNormalColor", "Represents color of horizontal rule between C1NavBar sections.")
        ]
        public Color SeparatorNormalColor
        {
            get { return _separatorNormalColor; }
            set 
            { 
                _separatorNormalColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Only the matching field of the base preset counts. Under Blue, a normal separator set to
        /// the light separator's 158,190,245 still differs from 123,164,224 and is written.
        /// </summary>
        protected bool ShouldSerializeSeparatorNormalColor()
        {
            return _separatorNormalColor != _baseTheme._separatorNormalColor;
        }
        protected void ResetSeparatorNormalColor()
        {
            SeparatorNormalColor = _baseTheme._separatorNormalColor;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.GripGradientBegin", "Represents 1st gradient color of grip line.")
        ]
        public Color GripGradientBegin
        {
            get { return _gripGradientBegin; }
            set 
            { 
                _gripGradientBegin = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Under Blue the grip begins at 89,135,214, the same colour as the first end of the blue
        /// panel header gradient, but the two properties are tested separately.
        /// </summary>
        protected bool ShouldSerializeGripGradientBegin()
        {
            return _gripGradientBegin != _baseTheme._gripGradientBegin;
        }
        protected void ResetGripGradientBegin()
        {
            GripGradientBegin = _baseTheme._gripGradientBegin;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.GripGradientEnd", "Represents 2nd gradient color of grip line.")
        ]
        public Color GripGradientEnd
        {
            get { return _gripGradientEnd; }
            set
            { 
                _gripGradientEnd = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Under OliveGreen the base value for this end is 73,91,68.
        /// </summary>
        protected bool ShouldSerializeGripGradientEnd()
        {
            return _gripGradientEnd != _baseTheme._gripGradientEnd;
        }
        protected void ResetGripGradientEnd()
        {
            GripGradientEnd = _baseTheme._gripGradientEnd;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.ButtonNormalForeColor", "Represents foreground color of button in normal state.")
        ]
        public Color ButtonNormalForeColor
        {
            get { return _buttonNormalForeColor; }
            set 
            {
                _buttonNormalForeColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// All five presets hold black here, so normal button text built with FromArgb(0, 0, 0) is
        /// never written for this property, whatever the base.
        /// </summary>
        protected bool ShouldSerializeButtonNormalForeColor()
        {
            return _buttonNormalForeColor != _baseTheme._buttonNormalForeColor;
        }
        protected void ResetButtonNormalForeColor()
        {
            ButtonNormalForeColor = _baseTheme._buttonNormalForeColor;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.ButtonNormalGradientBegin", "Represents 1st gradient color of button background in normal state.")
        ]
        public Color ButtonNormalGradientBegin
        {
            get { return _buttonNormalGradientBegin; }
            set 
            { 
                _buttonNormalGradientBegin = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Classic and Royale both hold 255,255,255 here, so switching between those two bases
        /// leaves an untouched value unchanged.
        /// </summary>
        protected bool ShouldSerializeButtonNormalGradientBegin()
        {
            return _buttonNormalGradientBegin != _baseTheme._buttonNormalGradientBegin;
        }
        protected void ResetButtonNormalGradientBegin()
        {
            ButtonNormalGradientBegin = _baseTheme._buttonNormalGradientBegin;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.ButtonNormalGradientEnd", "Represents 2nd gradient color of button background in normal state.")
        ]
        public Color ButtonNormalGradientEnd
        {
            get { return _buttonNormalGradientEnd; }
            set
            { 
                _buttonNormalGradientEnd = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        protected bool ShouldSerializeButtonNormalGradientEnd()
        {
            return _buttonNormalGradientEnd != _baseTheme._buttonNormalGradientEnd;
        }
        protected void ResetButtonNormalGradientEnd()
        {
            ButtonNormalGradientEnd = _baseTheme._buttonNormalGradientEnd;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.ButtonHighlightedForeColor", "Represents foreground color of button when it is highlighted.")
        ]
        public Color ButtonHighlightedForeColor
        {
            get { return _buttonHighlightedForeColor; }
            set 
            { 
                _buttonHighlightedForeColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        protected bool ShouldSerializeButtonHighlightedForeColor()
        {
            return _buttonHighlightedForeColor != _baseTheme._buttonHighlightedForeColor;
        }
        protected void ResetButtonHighlightedForeColor()
        {
            ButtonHighlightedForeColor = _baseTheme._buttonHighlightedForeColor;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.ButtonHighlightedGradientBegin", "Represents 1st gradient color of button background when it is highlighted.")
        ]
        public Color ButtonHighlightedGradientBegin
        {
            get { return _buttonHighlightedGradientBegin; }
            set 
            { 
                _buttonHighlightedGradientBegin = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Blue, OliveGreen and Silver share 255,255,220 here, so moving between those bases leaves
        /// this colour as it is, whether or not it was customised. Classic uses 182,189,210 and
        /// Royale uses 194,207,229.
        /// </summary>
        protected bool ShouldSerializeButtonHighlightedGradientBegin()
        {
            return _buttonHighlightedGradientBegin != _baseTheme._buttonHighlightedGradientBegin;
        }
        protected void ResetButtonHighlightedGradientBegin()
        {
            ButtonHighlightedGradientBegin = _baseTheme._buttonHighlightedGradientBegin;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.ButtonHighlightedGradientEnd", "Represents 2nd gradient color of button background when it is highlighted.")
        ]
        public Color ButtonHighlightedGradientEnd
        {
            get { return _buttonHighlightedGradientEnd; }
            set 
            {
                _buttonHighlightedGradientEnd = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        protected bool ShouldSerializeButtonHighlightedGradientEnd()
        {
            return _buttonHighlightedGradientEnd != _baseTheme._buttonHighlightedGradientEnd;
        }
        protected void ResetButtonHighlightedGradientEnd()
        {
            ButtonHighlightedGradientEnd = _baseTheme._buttonHighlightedGradientEnd;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.ButtonPressedForeColor", "Represents foreground color of button when it is pressed.")
        ]
        public Color ButtonPressedForeColor
        {
            get { return _buttonPressedForeColor; }
            set
            { 
                _buttonPressedForeColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// This is the only button fore colour on which the presets disagree: Classic holds
        /// 255,255,255, Royale 68,68,68 and the others 0,0,0. A value left at the classic white
        /// therefore becomes black when BaseStyle moves to Blue.
        /// </summary>
        protected bool ShouldSerializeButtonPressedForeColor()
        {
            return _buttonPressedForeColor != _baseTheme._buttonPressedForeColor;
        }
        protected void ResetButtonPressedForeColor()
        {
            ButtonPressedForeColor = _baseTheme._buttonPressedForeColor;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.ButtonPressedGradientBegin", "Represents 1st gradient color of button background when it is pressed.")
        ]
        public Color ButtonPressedGradientBegin
        {
            get { return _buttonPressedGradientBegin; }
            set 
            { 
                _buttonPressedGradientBegin = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Under Classic both pressed gradient ends are 133,146,181, while under Blue this begin
        /// end is 232,127,8.
        /// </summary>
        protected bool ShouldSerializeButtonPressedGradientBegin()
        {
            return _buttonPressedGradientBegin != _baseTheme._buttonPressedGradientBegin;
        }
        protected void ResetButtonPressedGradientBegin()
        {
            ButtonPressedGradientBegin = _baseTheme._buttonPressedGradientBegin;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.ButtonPressedGradientEnd", "Represents 2nd gradient color of button background when it is pressed.")
        ]
        public Color ButtonPressedGradientEnd
        {
            get { return _buttonPressedGradientEnd; }
            set 
            { 
                _buttonPressedGradientEnd = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        protected bool ShouldSerializeButtonPressedGradientEnd()
        {
            return _buttonPressedGradientEnd != _baseTheme._buttonPressedGradientEnd;
        }
        protected void ResetButtonPressedGradientEnd()
        {
            ButtonPressedGradientEnd = _baseTheme._buttonPressedGradientEnd;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.ButtonCheckedForeColor", "Represents foreground color of button when it is in checked state.")
        ]
        public Color ButtonCheckedForeColor
        {
            get { return _buttonCheckedForeColor; }
            set 
            { 
                _buttonCheckedForeColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        protected bool ShouldSerializeButtonCheckedForeColor()
        {
            return _buttonCheckedForeColor != _baseTheme._buttonCheckedForeColor;
        }
        protected void ResetButtonCheckedForeColor()
        {
            ButtonCheckedForeColor = _baseTheme._buttonCheckedForeColor;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.ButtonCheckedGradientBegin", "Represents 1st gradient color of button background when it is in checked state.")
        ]
        public Color ButtonCheckedGradientBegin
        {
            get { return _buttonCheckedGradientBegin; }
            set 
            { 
                _buttonCheckedGradientBegin = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Under Royale this is 226,229,238, the same as the end colour, so the base values give
        /// the two ends one shared colour.
        /// </summary>
        protected bool ShouldSerializeButtonCheckedGradientBegin()
        {
            return _buttonCheckedGradientBegin != _baseTheme._buttonCheckedGradientBegin;
        }
        protected void ResetButtonCheckedGradientBegin()
        {
            ButtonCheckedGradientBegin = _baseTheme._buttonCheckedGradientBegin;
        }


        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.ButtonCheckedGradientEnd", "Represents 2nd gradient color of button background when it is in checked state.")
        ]
        public Color ButtonCheckedGradientEnd
        {
            get { return _buttonCheckedGradientEnd; }
            set 
            { 
                _buttonCheckedGradientEnd = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        protected bool ShouldSerializeButtonCheckedGradientEnd()
        {
            return _buttonCheckedGradientEnd != _baseTheme._buttonCheckedGradientEnd;
        }
        protected void ResetButtonCheckedGradientEnd()
        {
            ButtonCheckedGradientEnd = _baseTheme._buttonCheckedGradientEnd;
        }


        /// <summary>
        /// Visible is the default serialization visibility, so ShouldSerializeBorderColor below
        /// still decides whether the value is written.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1NavBarTheme.BorderColor", "Represents border color."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
        ]
        public Color BorderColor
        {
            get { return _borderColor; }
            set 
            { 
                _borderColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Restores all 23 public colours from the current base preset by calling each Reset
        /// method. Each of those assigns through its property, so the owner is invalidated once per
        /// colour, 23 times in all. _baseStyle, _baseTheme and the internal border, icon and brush
        /// members stay as they are.
        /// </summary>
        internal void Reset()
        {
            // The order of these calls does not matter, because each Reset reads one field of
            // _baseTheme and writes one property, independent of the others.
            ResetBorderColor();
            ResetButtonCheckedForeColor();
            ResetButtonCheckedGradientBegin();
            ResetButtonCheckedGradientEnd();
            ResetButtonHighlightedForeColor();
            ResetButtonHighlightedGradientBegin();
            ResetButtonHighlightedGradientEnd();
            ResetButtonNormalForeColor();
            ResetButtonNormalGradientBegin();
            ResetButtonNormalGradientEnd();
            ResetButtonPressedForeColor();
            ResetButtonPressedGradientBegin();
            ResetButtonPressedGradientEnd();
            ResetGripGradientBegin();
            ResetGripGradientEnd();
            ResetPanelHeaderForeColor();
            ResetPanelHeaderGradientBegin();
            ResetPanelHeaderGradientEnd();
            ResetSectionHeaderForeColor();
            ResetSectionHeaderGradientBegin();
            ResetSectionHeaderGradientEnd();
            ResetSeparatorLightColor();
            ResetSeparatorNormalColor();
        }


        protected bool ShouldSerializeBorderColor()
        {
            // Under Classic, a border of 128,128,128 built with FromArgb matches and is not
            // written. Under Blue the base value is 0,45,150.
            return _borderColor != _baseTheme._borderColor;
        }
        protected void ResetBorderColor()
        {
            BorderColor = _baseTheme._borderColor;
        }



        #endregion

        /// <summary>
        /// These internal border colours have no preset values. The static constructor,
        /// SetBaseStyle, SetVisualStyle and Reset never write them, so they stay default(Color),
        /// which is Color.Empty, until assigned. Their setters invalidate the owner in the same way
        /// as the public colours.
        /// </summary>
        internal Color ButtonNormalBorderColor
        {
            get { return _buttonNormalBorderColor; }
            set
            {
                _buttonNormalBorderColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }
        internal Color ButtonCheckedBorderColor
        {
            get { return _buttonCheckedBorderColor; }
            set
            {
                _buttonCheckedBorderColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }
        internal Color ButtonPressedBorderColor
        {
            get { return _buttonPressedBorderColor; }
            set
            {
                _buttonPressedBorderColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }
        internal Color ButtonHighlightedBorderColor
        {
            get { return _buttonHighlightedBorderColor; }
            set
            {
                _buttonHighlightedBorderColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }
        internal Color GripBorderColor
        {
            get { return _gripBorderColor; }
            set
            {
                _gripBorderColor = value;
                if (_owner != null)
                {
                    _owner.Invalidate();
                }
            }
        }
        /// <summary>
        /// Unlike the properties above, these auto-properties do not invalidate the owner when set,
        /// so assigning one causes no repaint by itself.
        /// </summary>
        internal Color MoreIconDefaultColor { get; set; }
        internal Color MoreIconHotColor { get; set; }
        internal Color MoreIconPressedColor { get; set; }
        internal Color CollapseIconDefaultColor { get; set; }
        internal Color CollapseIconHotColor { get; set; }
        internal Color CollapseIconPressedColor { get; set; }
        /// <summary>
        /// These brush helpers start null, and nothing in this class assigns or reads them. They
        /// play no part in the presets, Reset or SetBaseStyle.
        /// </summary>
        internal C1.Win.C1Themes.Shared.ThemeBrushHelper ButtonNormalBackground { get; set; }
        internal C1.Win.C1Themes.Shared.ThemeBrushHelper ButtonHighlightedBackground { get; set; }
        internal C1.Win.C1Themes.Shared.ThemeBrushHelper ButtonPressedBackground { get; set; }
        internal C1.Win.C1Themes.Shared.ThemeBrushHelper ButtonCheckedBackground { get; set; }
        internal C1.Win.C1Themes.Shared.ThemeBrushHelper GripBackground { get; set; }
        internal C1.Win.C1Themes.Shared.ThemeBrushHelper PanelHeaderBackground { get; set; }
        internal C1.Win.C1Themes.Shared.ThemeBrushHelper SectionHeaderBackground { get; set; }

        /// <summary>
        /// Moves the theme onto the preset for baseStyle. The first call copies every colour. Later
        /// calls replace only the colours that still equal the old base, so user changes survive.
        /// </summary>
        private void SetBaseStyle(C1NavBarVisualStyle baseStyle)
        {
            // Stays null unless baseStyle is one of the five styles handled below, so callers pass
            // one of those five.
            C1NavBarTheme baseTheme = null;

            switch (baseStyle)
            {
                case C1NavBarVisualStyle.Classic:
                    baseTheme = C1NavBarTheme.ClassicTheme;
                    break;
                case C1NavBarVisualStyle.Blue:
                    baseTheme = C1NavBarTheme.BlueTheme;
                    break;
                case C1NavBarVisualStyle.OliveGreen:
                    baseTheme = C1NavBarTheme.OliveGreenTheme;
                    break;
                case C1NavBarVisualStyle.Silver:
                    baseTheme = C1NavBarTheme.SilverTheme;
                    break;
                case C1NavBarVisualStyle.Royale:
                    baseTheme = C1NavBarTheme.RoyaleTheme;
                    break;
            }

            // A non-null _baseTheme means the colours already follow a preset, so each one is
            // compared with the old preset to tell untouched values from customised ones.
            if (_baseTheme != null)
            {
                // Example: when moving from Classic to Blue, a header text still at 255,255,255
                // matches ClassicTheme and takes BlueTheme's 255,255,255, while a text the user
                // set to 255,0,0 fails the test and is kept. A custom value that happens to equal
                // the old preset is treated as untouched and is replaced.
                if (_panelHeaderForeColor == _baseTheme._panelHeaderForeColor)
                {
                    _panelHeaderForeColor = baseTheme._panelHeaderForeColor;
                }

                if (_panelHeaderGradientBegin == _baseTheme._panelHeaderGradientBegin)
                {
                    _panelHeaderGradientBegin = baseTheme._panelHeaderGradientBegin;
                }

                if (_panelHeaderGradientEnd == _baseTheme._panelHeaderGradientEnd)
                {
                    _panelHeaderGradientEnd = baseTheme._panelHeaderGradientEnd;
                }

                if (_sectionHeaderForeColor == _baseTheme._sectionHeaderForeColor)
                {
                    _sectionHeaderForeColor = baseTheme._sectionHeaderForeColor;
                }

                if (_sectionHeaderGradientBegin == _baseTheme._sectionHeaderGradientBegin)
                {
                    _sectionHeaderGradientBegin = baseTheme._sectionHeaderGradientBegin;
                }

                if (_sectionHeaderGradientEnd == _baseTheme._sectionHeaderGradientEnd)
                {
                    _sectionHeaderGradientEnd = baseTheme._sectionHeaderGradientEnd;
                }

                if (_separatorLightColor == _baseTheme._separatorLightColor)
                {
                    _separatorLightColor = baseTheme._separatorLightColor;
                }

                if (_separatorNormalColor == _baseTheme._separatorNormalColor)
                {
                    _separatorNormalColor = baseTheme._separatorNormalColor;
                }

                // Example: when moving from Classic to Silver, an untouched grip start of
                // 212,208,200 becomes 168,167,191.
                if (_gripGradientBegin == _baseTheme._gripGradientBegin)
                {
                    _gripGradientBegin = baseTheme._gripGradientBegin;
                }

                if (_gripGradientEnd == _baseTheme._gripGradientEnd)
                {
                    _gripGradientEnd = baseTheme._gripGradientEnd;
                }

                if (_buttonNormalForeColor == _baseTheme._buttonNormalForeColor)
                {
                    _buttonNormalForeColor = baseTheme._buttonNormalForeColor;
                }

                if (_buttonNormalGradientBegin == _baseTheme._buttonNormalGradientBegin)
                {
                    _buttonNormalGradientBegin = baseTheme._buttonNormalGradientBegin;
                }

                if (_buttonNormalGradientEnd == _baseTheme._buttonNormalGradientEnd)
                {
                    _buttonNormalGradientEnd = baseTheme._buttonNormalGradientEnd;
                }

                if (_buttonHighlightedForeColor == _baseTheme._buttonHighlightedForeColor)
                {
                    _buttonHighlightedForeColor = baseTheme._buttonHighlightedForeColor;
                }

                if (_buttonHighlightedGradientBegin == _baseTheme._buttonHighlightedGradientBegin)
                {
                    _buttonHighlightedGradientBegin = baseTheme._buttonHighlightedGradientBegin;
                }

                if (_buttonHighlightedGradientEnd == _baseTheme._buttonHighlightedGradientEnd)
                {
                    _buttonHighlightedGradientEnd = baseTheme._buttonHighlightedGradientEnd;
                }

                if (_buttonPressedForeColor == _baseTheme._buttonPressedForeColor)
                {
                    _buttonPressedForeColor = baseTheme._buttonPressedForeColor;
                }

                if (_buttonPressedGradientBegin == _baseTheme._buttonPressedGradientBegin)
                {
                    _buttonPressedGradientBegin = baseTheme._buttonPressedGradientBegin;
                }

                if (_buttonPressedGradientEnd == _baseTheme._buttonPressedGradientEnd)
                {
                    _buttonPressedGradientEnd = baseTheme._buttonPressedGradientEnd;
                }

                if (_buttonCheckedForeColor == _baseTheme._buttonCheckedForeColor)
                {
                    _buttonCheckedForeColor = baseTheme._buttonCheckedForeColor;
                }

                if (_buttonCheckedGradientBegin == _baseTheme._buttonCheckedGradientBegin)
                {
                    _buttonCheckedGradientBegin = baseTheme._buttonCheckedGradientBegin;
                }

                if (_buttonCheckedGradientEnd == _baseTheme._buttonCheckedGradientEnd)
                {
                    _buttonCheckedGradientEnd = baseTheme._buttonCheckedGradientEnd;
                }

                // Example: when moving from Blue to Royale, an untouched border of 0,45,150
                // becomes 167,166,170, while a border set to 0,0,0 stays black.
                if (_borderColor == _baseTheme._borderColor)
                {
                    _borderColor = baseTheme._borderColor;
                }
            }
            else
            {
                // Reached when no base exists yet, as from the public constructor. All 23 colours
                // are then taken from the new preset, whatever their current values.
                _panelHeaderForeColor = baseTheme._panelHeaderForeColor;
                _panelHeaderGradientBegin = baseTheme._panelHeaderGradientBegin;
                _panelHeaderGradientEnd = baseTheme._panelHeaderGradientEnd;

                _sectionHeaderForeColor = baseTheme._sectionHeaderForeColor;
                _sectionHeaderGradientBegin = baseTheme._sectionHeaderGradientBegin;
                _sectionHeaderGradientEnd = baseTheme._sectionHeaderGradientEnd;

                _separatorLightColor = baseTheme._separatorLightColor;
                _separatorNormalColor = baseTheme._separatorNormalColor;

                _gripGradientBegin = baseTheme._gripGradientBegin;
                _gripGradientEnd = baseTheme._gripGradientEnd;

                _buttonNormalForeColor = baseTheme._buttonNormalForeColor;
                _buttonNormalGradientBegin = baseTheme._buttonNormalGradientBegin;
                _buttonNormalGradientEnd = baseTheme._buttonNormalGradientEnd;
                _buttonHighlightedForeColor = baseTheme._buttonHighlightedForeColor;
                _buttonHighlightedGradientBegin = baseTheme._buttonHighlightedGradientBegin;
                _buttonHighlightedGradientEnd = baseTheme._buttonHighlightedGradientEnd;
                _buttonPressedForeColor = baseTheme._buttonPressedForeColor;
                _buttonPressedGradientBegin = baseTheme._buttonPressedGradientBegin;
                _buttonPressedGradientEnd = baseTheme._buttonPressedGradientEnd;
                _buttonCheckedForeColor = baseTheme._buttonCheckedForeColor;
                _buttonCheckedGradientBegin = baseTheme._buttonCheckedGradientBegin;
                _buttonCheckedGradientEnd = baseTheme._buttonCheckedGradientEnd;

                _borderColor = baseTheme._borderColor;
            }

            // These two are assigned last because every comparison above must read the old
            // _baseTheme. Assigning them earlier would compare each colour with the new preset and
            // leave untouched colours on the old preset's values.
            _baseStyle = baseStyle;
            _baseTheme = baseTheme;
        }

        #region privates

        /// <summary>
        /// Current values of the 23 public colours. The presets, SetBaseStyle, SetVisualStyle and
        /// Reset all work on this same set.
        /// </summary>
        private Color _panelHeaderForeColor;
        private Color _panelHeaderGradientBegin;
        private Color _panelHeaderGradientEnd;
        private Color _sectionHeaderForeColor;
        private Color _sectionHeaderGradientBegin;
        private Color _sectionHeaderGradientEnd;
        private Color _separatorLightColor;
        private Color _separatorNormalColor;
        private Color _gripGradientBegin;
        private Color _gripGradientEnd;

        private Color _buttonNormalForeColor;
        private Color _buttonNormalGradientBegin;
        private Color _buttonNormalGradientEnd;
        private Color _buttonHighlightedForeColor;
        private Color _buttonHighlightedGradientBegin;
        private Color _buttonHighlightedGradientEnd;
        private Color _buttonPressedForeColor;
        private Color _buttonPressedGradientBegin;
        private Color _buttonPressedGradientEnd;
        private Color _buttonCheckedForeColor;
        private Color _buttonCheckedGradientBegin;
        private Color _buttonCheckedGradientEnd;
        private Color _borderColor;
        /// <summary>
        /// Backing fields for the internal border colours. They sit outside the preset system and
        /// keep default(Color) until their properties are set.
        /// </summary>
        private Color _buttonNormalBorderColor;
        private Color _buttonHighlightedBorderColor;
        private Color _buttonPressedBorderColor;
        private Color _buttonCheckedBorderColor;
        private Color _gripBorderColor;

        #endregion
    }
}
