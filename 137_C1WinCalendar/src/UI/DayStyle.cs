/*
 * Describes the look of one kind of day cell in the calendar, with padding, margins, colors,
 * border, alignment, font and text color held in the inherited property store. Every style except
 * Ordinary takes the owning DayTheme's Ordinary style as its parent. A style named Bolded whose
 * own font is not initialized derives a bold copy of its parent's font and caches it in
 * _boldedFont, keyed by the parent font instance, so repeated reads return the same object until
 * that parent font is replaced. The cache is disposed and rebuilt on parent change, refilled by
 * Copy and released in Dispose. ApplyToStyle pushes the resolved font into a Framework.Style for
 * every style but Ordinary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Represents the style for each type of day element.
    /// </summary>
    public class DayStyle : BaseStyle, IFontStyle
    {
        #region Fields

        private const string _ordinaryName = "Ordinary";
        private const string _boldedName = "Bolded";
        /// <summary>
        /// Key is the parent font the bold copy was made from; Value is the bold font this style
        /// created and disposes. Null until a bold font is first derived or copied.
        /// </summary>
        private KeyValuePair<Font, Font>? _boldedFont;

        #endregion Fields

        #region Ctors

        internal DayStyle() : base() { }

        /// <summary>
        /// Takes the source's name and copies nine visual values, so a Framework.Style can be
        /// turned back into a DayStyle.
        /// </summary>
        internal DayStyle(Framework.Style style) : base(style.Name)
        {
            Padding = style.Padding;
            Margins = style.Margins;
            BackColor = style.BackColor;
            Border = style.Border;
            BorderColor = style.BorderColor;
            HorizontalAlignment = style.HorizontalAlignment;
            VerticalAlignment = style.VerticalAlignment;
            Font = style.Font;
            ForeColor = style.ForeColor;
        }


        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets or sets text font of day element.
        /// </summary>
        [C1Description("DayStyle.Font", "Gets or sets text font of day element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Font Font
        {
            get
            {
                // This stored value is what the getter returns unless the bold derivation below
                // applies.
                var font = (Font)GetProperty("Font");
                if (Name == _boldedName)
                {
                    // Null when there is no parent or the parent is not a DayStyle, which skips
                    // derivation.
                    var ordinaryFont = (Parent as DayStyle)?.Font;

                    // Derivation happens only while this style's own Font has not been
                    // initialized, so a font set explicitly on the Bolded style wins.
                    if (ordinaryFont != null && !IsInitialized("Font"))
                    {
                        if (_boldedFont != null)
                        {
                            // The check is by reference: a new Font object on the parent, even one
                            // with equal values, misses the cache and causes a rebuild.
                            if (ReferenceEquals(_boldedFont.Value.Key, ordinaryFont))
                                return _boldedFont.Value.Value;
                        }

                        // An already bold parent font needs no copy, so control falls through to
                        // the stored font and the cache is left as is.
                        if (!ordinaryFont.Bold)
                        {
                            if (_boldedFont != null)
                            {
                                // The old bold font was created here, so it is disposed before the
                                // cache entry is replaced.
                                _boldedFont.Value.Value.Dispose();
                                _boldedFont = null;
                            }

                            // The copy keeps family and size but sets the style to exactly Bold;
                            // for example, a 9pt italic parent font yields 9pt bold without
                            // italic.
                            Font boldedFont = new Font(ordinaryFont, FontStyle.Bold);
                            _boldedFont = new KeyValuePair<Font, Font>(ordinaryFont, boldedFont);
                            return boldedFont;
                        }
                    }
                }

                return font;
            }
            set
            {
                SetProperty(value, "Font");
            }
        }

        /// <exclude />
        public bool ShouldSerializeFont()
        {
            return !IsDefaultProperty("Font");
        }

        /// <exclude />
        public void ResetFont()
        {
            // SystemFonts.DefaultFont is the font a reset restores.
            ResetProperty("Font", SystemFonts.DefaultFont);
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Color"/> used to paint the text of
        /// a day element.
        /// </summary>
        [C1Description("DayStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of a day element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color ForeColor
        {
            get { return (Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }

        internal bool ShouldSerializeForeColor()
        {
            return !IsDefaultProperty("ForeColor");
        }

        internal void ResetForeColor()
        {
            ResetProperty("ForeColor", Color.Black);
        }

        #endregion Properties

        #region Methods

        #region Public methods

        /// <summary>
        /// Specified whether this instance and specified object are equal.
        /// </summary>
        [C1Description("DayStyle.Equals", "Specified whether this instance and specified object are equal.")]
        public bool Equals(DayStyle style)
        {
            // Compares nine visual values, using the Font getter so a derived bold font counts,
            // and static Equals so two null fonts match.
            return
                Padding == style.Padding &&
                Margins == style.Margins &&
                BackColor == style.BackColor &&
                Border == style.Border &&
                BorderColor == style.BorderColor &&
                HorizontalAlignment == style.HorizontalAlignment &&
                VerticalAlignment == style.VerticalAlignment &&
                Equals(Font, style.Font) &&
                ForeColor == style.ForeColor;
        }

        /// <summary>
        /// Specified whether this instance and specified object are equal.
        /// </summary>
        [C1Description("DayStyle.Equals", "Specified whether this instance and specified object are equal.")]
        public bool Equals(Framework.Style style)
        {
            // Uses the same nine-value comparison against a plain Framework.Style.
            return
                Padding == style.Padding &&
                Margins == style.Margins &&
                BackColor == style.BackColor &&
                Border == style.Border &&
                BorderColor == style.BorderColor &&
                HorizontalAlignment == style.HorizontalAlignment &&
                VerticalAlignment == style.VerticalAlignment &&
                Equals(Font, style.Font) &&
                ForeColor == style.ForeColor;
        }

        #endregion

        #region Protected methods

        /// <exclude />
        [Obsolete]
        protected override void SetFont(Font font)
        {
            // For a style named Bolded, a non-bold font is replaced by a bold copy before storing;
            // other styles store the font unchanged.
            base.SetFont(Name == _boldedName && !font.Bold ? new Font(font, FontStyle.Bold) : font);
        }

        #endregion

        #endregion Methods

        #region BaseStyle

        /// <exclude />
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        protected override StyledPropertyCollection Parent
        {
            // Ordinary is the root with no parent; every other day style inherits from the owning
            // DayTheme's Ordinary, or gets null when the owner is not a DayTheme.
            get { return Name != _ordinaryName ? (Owner as DayTheme)?.Ordinary : null; }
        }

        /// <exclude />
        public override void Copy(BaseStyle prototype)
        {
            // The base copy runs first so the parent and the copied values are in place before the
            // cache is rebuilt.
            base.Copy(prototype);

            // After copying, the cache pairs the parent font with this style's own copy of the
            // prototype's font, so the getter reuses that font instead of rebuilding it.
            if (Name == _boldedName && prototype is DayStyle prototypeDayStyle)
            {
                // Reads through the prototype's getter, so a Bolded prototype may supply its own
                // derived bold font.
                Font prototypeFont = prototypeDayStyle.Font;
                if (_boldedFont != null)
                {
                    _boldedFont.Value.Value.Dispose();
                    _boldedFont = null;
                }
                if (prototypeFont != null)
                    _boldedFont = new KeyValuePair<Font, Font>((Parent as DayStyle)?.Font, new Font(prototypeFont, prototypeFont.Style));
            }
        }

        /// <exclude />
        public override bool ApplyToStyle(Framework.Style dst)
        {
            base.ApplyToStyle(dst);

            if (Name != _ordinaryName)
            {
                dst.Font = Font;
            }

            return true;
        }

        /// <exclude />
        protected override void Dispose(bool disposing)
        {
            // The cached bold font is released only on an explicit dispose, before the base class
            // disposes.
            if (disposing && _boldedFont != null)
            {
                _boldedFont.Value.Value.Dispose();
                _boldedFont = null;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
