/*
 * Keeps per-style lookup tables for a ribbon style. Each table is indexed by the integer value of
 * a style enum and holds one of five kinds of value: brushes, colors, pixel constants, on/off
 * flags or font adjustments. Every public setter compares the new value with the stored one,
 * stores it, disposes any brush cached for that slot, and then calls the owning RibbonStyle's
 * OnStyleChanged. Slot 0 stands for None, and the setters never change it. The brush providers
 * read their table lazily at draw time. StyleFontDelta tracks which font properties were set
 * explicitly and applies only those to a base font in GetFont, keeping a small cache of results.
 */
namespace C1.Win.Ribbon
{
    using System;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Collections;
    using System.Collections.Generic;
    using C1.Framework;
    using System.Runtime.InteropServices;
    using System.Drawing.Drawing2D;



    /// <summary>
    /// Defines a mapping between <see cref="StyleBrush"/> and <see cref="Brush"/>.
    /// </summary>
    public class StyleBrushSet
    {
        /// <summary>
        /// Enum names in the order Enum.GetNames returns them, shared by all instances. The arrays
        /// below are sized by this count and indexed by the cast enum value, so that indexing
        /// expects every StyleBrush value to be below the number of names.
        /// </summary>
        private static String[] s_names;
        private static int s_length;
        private RibbonStyle m_parent;
        /// <summary>
        /// Parallel per-slot arrays. A slot's brush can come from a plain color, a custom
        /// BrushSource, or a Brush given to SetBrush. Each setter clears the other sources for that
        /// slot, and m_brushes also caches the brush made from a color or a non-disposable source.
        /// </summary>
        private Color[] m_colors;
        private BrushSource[] m_customs;
        private Brush[] m_brushes;

        /// <summary>
        /// Looks up a slot by enum name with a case-insensitive ordinal compare, skipping slot 0. A
        /// null, empty or unknown name yields index 0 and false.
        /// </summary>
        private static bool GetStyleBrush(string name, out int index)
        {
            if (String.IsNullOrEmpty(name) == false)
            {
                for (int i = 1; i < s_length; ++i)
                {
                    if (name.Equals(s_names[i], StringComparison.OrdinalIgnoreCase))
                    {
                        index = i;
                        return true;
                    }
                }
            }

            index = 0;
            return false;
        }

        /// <summary>
        /// Runs once per type, so every instance sees the same name list and array length.
        /// </summary>
        static StyleBrushSet()
        {
            s_names = Enum.GetNames(typeof(StyleBrush));
            s_length = s_names.Length;
        }

        /// <summary>
        /// All slots start empty (Color.Empty, no source, no brush), so a new set's providers
        /// return null brushes until something is assigned.
        /// </summary>
        internal StyleBrushSet(RibbonStyle parent)
        {
            m_parent = parent;

            // create arrays
            m_colors = new Color[s_length];
            m_customs = new BrushSource[s_length];
            m_brushes = new Brush[s_length];
        }

        /// <summary>
        /// The provider stores only this set and the slot index. It reads the slot again on every
        /// call, so later SetColor or SetBrush calls affect providers that already exist.
        /// </summary>
        internal IBrushProvider GetBrushProvider(StyleBrush styleBrush)
        {
            return new BrushProvider(this, styleBrush);
        }

        /// <summary>
        /// Like GetBrushProvider, but a disposable custom source is sized to this fixed rectangle
        /// instead of the rectangle passed at draw time, as long as its width is positive.
        /// </summary>
        internal IBrushProvider GetBoundedBrushProvider(StyleBrush styleBrush, Rectangle rect)
        {
            return new BrushProvider(this, styleBrush, rect);
        }

        ///<summary>
        /// Sets the color for the specified style brush.
        ///</summary>
        ///<param name="styleBrush"><see cref="StyleBrush"/> element to set.</param>
        ///<param name="color"><see cref="Color"/> to set for the specified <see cref="StyleBrush"/> element.</param>
        public void SetColor(StyleBrush styleBrush, Color color)
        {
            // The comparison with the stored color comes first, so setting the same color again
            // changes nothing and raises no notification. Index 0 (None) is always ignored.
            int index = (int)styleBrush;

            // disallow None
            if (m_colors[index] != color && index > 0)
            {
                m_colors[index] = color;
                // A color replaces any custom source. The old cached brush is disposed and the
                // slot left null, so the next GetBrush builds a SolidBrush from the new color.
                m_customs[index] = null;
                Brush brush = m_brushes[index];
                if (brush != null)
                {
                    m_brushes[index] = null;
                    brush.Dispose();
                }

                // Notification happens only when something actually changed.
                m_parent.OnStyleChanged();
            }
        }

        ///<summary>
        /// Gets the color for the specified style brush.
        ///</summary>
        ///<param name="styleBrush"><see cref="StyleBrush"/> element to get.</param>
        ///<returns><see cref="Color"/> for the specified <see cref="StyleBrush"/> element.</returns>
        public Color GetColor(StyleBrush styleBrush)
        {
            return m_colors[(int)styleBrush];
        }

        ///<summary>
        /// Sets the brush for the specified style brush.
        ///</summary>
        ///<param name="styleBrush"><see cref="StyleBrush"/> element to set.</param>
        ///<param name="brush"><see cref="Brush"/> to set for the specified <see cref="StyleBrush"/> element.</param>
        ///<remarks>
        ///<para>Setting a brush clears any previous settings for the custom brush.</para>
        ///<para>The created provider will not dispose the brush after use.</para>
        ///</remarks>
        public void SetBrush(StyleBrush styleBrush, Brush brush)
        {
            int index = (int)styleBrush;

            // The stored brush is disposed below when it is replaced, even if it was passed in by
            // an earlier SetBrush call. The set therefore owns any brush handed to it.
            Brush oldBrush = m_brushes[index];
            // disallow None
            if (Brush.ReferenceEquals(oldBrush, brush) == false && index > 0)
            {
                // Records the solid color, if any, so GetColor and the provider's GetBrushColor
                // still report a color. Any other brush type, or null, leaves the color empty.
                m_colors[index] = (brush as SolidBrush)?.Color ?? Color.Empty;
                m_customs[index] = null;
                m_brushes[index] = brush;

                // Passing null clears the slot entirely after the old brush is disposed.
                if (oldBrush != null)
                {
                    oldBrush.Dispose();
                }

                m_parent.OnStyleChanged();
            }
        }


        /// <summary>
        /// Replaces any color or cached brush with a custom source. The comparison uses
        /// BrushSource.Equals, so an equal source changes nothing. This method does not skip index
        /// 0.
        /// </summary>
        internal void SetBrushSource(StyleBrush styleBrush, BrushSource custom)
        {
            int index = (int)styleBrush;
            if (BrushSource.Equals(m_customs[index], custom) == false)
            {
                // The color is cleared so the provider's lookup order (brush, then color, then
                // source) reaches the new source.
                m_colors[index] = Color.Empty;
                Brush brush = m_brushes[index];
                if (brush != null)
                {
                    m_brushes[index] = null;
                    brush.Dispose();
                }
                m_customs[index] = custom;

                m_parent.OnStyleChanged();
            }
        }

        internal Color GetColor(int index)
        {
            return m_colors[index];
        }

        internal BrushSource GetBrushSource(int index)
        {
            return m_customs[index];
        }

        internal Brush GetBrushObject(int index)
        {
            return m_brushes[index];
        }

        /// <summary>
        /// Stores the brush without disposing the previous one. The provider only calls this when
        /// the slot was null.
        /// </summary>
        internal void SetBrushObject(int index, Brush brush)
        {
            m_brushes[index] = brush;
        }

        /// <summary>
        /// Clears every slot except None and disposes cached brushes. It does not call
        /// OnStyleChanged.
        /// </summary>
        internal void ResetBrushes()
        {
            for (int i = 1; i < s_length; ++i)
            {
                m_colors[i] = Color.Empty;
                m_customs[i] = null;
                Brush brush = m_brushes[i];
                if (brush != null)
                {
                    m_brushes[i] = null;
                    brush.Dispose();
                }
            }
        }

        /// <summary>
        /// Resolves a slot to a Brush when asked, following a fixed order: cached brush, then
        /// color, then custom source.
        /// </summary>
        private class BrushProvider : IBrushProvider
        {
            private StyleBrushSet m_parent;
            private Rectangle m_rect;
            private int m_index;

            internal BrushProvider(StyleBrushSet parent, StyleBrush styleBrush)
            {
                m_parent = parent;

                m_index = (int)styleBrush;
            }

            internal BrushProvider(StyleBrushSet parent, StyleBrush styleBrush, Rectangle rect)
            {
                m_parent = parent;

                m_index = (int)styleBrush;
                m_rect = rect;
            }


            /// <summary>
            /// True only when the slot currently has a custom source that asks to be disposed after
            /// use. In that case GetBrush returns a new brush each call, and the caller must
            /// dispose it.
            /// </summary>
            public bool DisposeBrushAfterUse
            {
                get
                {
                    BrushSource custom = m_parent.GetBrushSource(m_index);
                    return custom != null && custom.DisposeAfterUse;
                }
            }

            public Brush GetBrush(Rectangle rect)
            {
                // check brush
                Brush b = m_parent.GetBrushObject(m_index);
                // A brush from SetBrush, or one cached by an earlier call, is returned as is and
                // stays owned by the set.
                if (b != null)
                {
                    return b;
                }

                // check color
                Color c = m_parent.GetColor(m_index);
                if (c.IsEmpty == false)
                {
                    // Created once and cached in the set, so repeated draws share the same
                    // SolidBrush until the color changes.
                    b = new SolidBrush(c);
                    m_parent.SetBrushObject(m_index, b);
                    return b;
                }

                // check custom
                BrushSource custom = m_parent.GetBrushSource(m_index);
                if (custom != null)
                {
                    if (custom.DisposeAfterUse == false)
                    {
                        // A non-disposable source is asked once with an empty rectangle, and the
                        // result is cached like a color brush.
                        b = custom.GetBrush(Rectangle.Empty);
                        m_parent.SetBrushObject(m_index, b);
                        return b;
                    }
                    else
                    {
                        // A zero-width bounded rectangle falls back to the rectangle the caller
                        // passed.
                        if (m_rect.Width > 0)
                        {
                            // get rid of the border and apply a little padding for gradients
                            rect = m_rect;
                        }
                        // Grows the rectangle by one pixel on each side. For example, (10, 10,
                        // 100, 20) becomes (9, 9, 102, 22).
                        rect.Inflate(1, 1);
                        return custom.GetBrush(rect);
                    }
                }

                // No color, brush or source is set, so there is nothing to paint with.
                return null;
            }

            public Color GetBrushColor()
            {
                // check color
                Color c = m_parent.GetColor(m_index);
                if (c.IsEmpty == false)
                {
                    return c;
                }

                // Only a SolidColorSource can supply a color. Other source types give Color.Empty.
                SolidColorSource custom = m_parent.GetBrushSource(m_index) as SolidColorSource;
                if (custom != null)
                {
                    return custom.Color;
                }

                return Color.Empty;
            }
        }
    }

    /// <summary>
    /// Defines a mapping between <see cref="StyleBrush"/> and <see cref="Color"/>.
    /// </summary>
    public class StyleColorSet
    {
        private static string[] s_names;
        private static int s_length;
        private RibbonStyle m_parent;
        /// <summary>
        /// Holds the colors plus a lazily built SolidBrush for each slot, which is disposed
        /// whenever that slot's color changes.
        /// </summary>
        private Color[] m_colors;
        private Brush[] m_brushes;

        /// <summary>
        /// Same case-insensitive name lookup as the brush set, skipping None and returning 0 and
        /// false on a miss.
        /// </summary>
        private static bool GetStyleColor(string name, out int index)
        {
            if (String.IsNullOrEmpty(name) == false)
            {
                for (int i = 1; i < s_length; ++i)
                {
                    if (name.Equals(s_names[i], StringComparison.OrdinalIgnoreCase))
                    {
                        index = i;
                        return true;
                    }
                }
            }

            index = 0;
            return false;
        }

        /// <summary>
        /// The name list and array length come from StyleColor and are shared by all instances.
        /// </summary>
        static StyleColorSet()
        {
            s_names = Enum.GetNames(typeof(StyleColor));
            s_length = s_names.Length;
        }

        internal StyleColorSet(RibbonStyle parent)
        {
            m_parent = parent;

            // create arrays
            m_colors = new Color[s_length];
            m_brushes = new Brush[s_length];
        }

        public Color this[StyleColor styleColor]
        {
            get { return m_colors[(int)styleColor]; }
            set
            {
                int index = (int)styleColor;

                // Setting the same color again, or writing to None, does nothing. Otherwise the
                // cached brush is disposed and the parent is notified.
                if (m_colors[index] != value && index > 0)        // ignore StyleColor.None
                {
                    m_colors[index] = value;
                    Brush brush = m_brushes[index];
                    if (brush != null)
                    {
                        m_brushes[index] = null;
                        brush.Dispose();
                    }

                    m_parent.OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// Builds the SolidBrush on first request and caches it. An empty color (including None,
        /// which is never set) returns null, and the set keeps ownership of the brush.
        /// </summary>
        public Brush GetBrush(StyleColor styleColor)
        {
            int index = (int)styleColor;
            Brush brush = m_brushes[index];
            if (brush == null)
            {
                Color c = m_colors[index];
                if (c.IsEmpty == false)
                {
                    brush = new SolidBrush(c);
                    m_brushes[index] = brush;
                }
            }
            return brush;
        }

        /// <summary>
        /// The provider reads this set each time it is used, so it follows later color changes.
        /// </summary>
        internal IBrushProvider GetBrushProvider(StyleColor styleColor)
        {
            return new ColorBrushProvider(this, styleColor);
        }


        /// <summary>
        /// Empties every slot except None and disposes cached brushes. It does not notify the
        /// parent.
        /// </summary>
        internal void ResetColors()
        {
            for (int i = 1; i < s_length; ++i)
            {
                m_colors[i] = Color.Empty;
                Brush brush = m_brushes[i];
                if (brush != null)
                {
                    m_brushes[i] = null;
                    brush.Dispose();
                }
            }
        }

        /// <summary>
        /// Wraps one color slot. Its brushes are the set's cached ones, so it never asks the caller
        /// to dispose them.
        /// </summary>
        private class ColorBrushProvider : IBrushProvider
        {
            private StyleColorSet m_parent;
            private StyleColor m_styleColor;

            internal ColorBrushProvider(StyleColorSet parent, StyleColor styleColor)
            {
                m_parent = parent;
                m_styleColor = styleColor;
            }

            public bool DisposeBrushAfterUse
            {
                get { return false; }
            }

            public Brush GetBrush(Rectangle rect)
            {
                // The rectangle is ignored because a solid brush does not depend on bounds.
                return m_parent.GetBrush(m_styleColor);
            }

            public Color GetBrushColor()
            {
                return m_parent[m_styleColor];
            }
        }
    }



    /// <summary>
    /// Defines a mapping between <see cref="StyleConst"/> and <see cref="int"/>.
    /// </summary>
    /// <remarks>
    /// <para>The integer values are used as a measurement in pixels to draw the internal UI elements.</para>
    /// </remarks>
    public class StyleConstSet
    {
        private static string[] s_names;
        private static int s_length;
        private RibbonStyle m_parent;
        /// <summary>
        /// Pixel measurements, one per StyleConst value. All start at 0.
        /// </summary>
        private int[] m_consts;

        /// <summary>
        /// Case-insensitive lookup by enum name. A miss gives index 0 and false.
        /// </summary>
        private static bool GetStyleConst(string name, out int index)
        {
            if (String.IsNullOrEmpty(name) == false)
            {
                for (int i = 1; i < s_length; ++i)
                {
                    if (name.Equals(s_names[i], StringComparison.OrdinalIgnoreCase))
                    {
                        index = i;
                        return true;
                    }
                }
            }

            index = 0;
            return false;
        }

        static StyleConstSet()
        {
            s_names = Enum.GetNames(typeof(StyleConst));
            s_length = s_names.Length;
        }

        internal StyleConstSet(RibbonStyle parent)
        {
            m_parent = parent;

            // create array
            m_consts = new int[s_length];
        }

        ///<summary>
        /// Gets or sets the const for the specified style const.
        ///</summary>
        ///<param name="styleConst"><see cref="StyleConst"/> element to set.</param>
        ///<returns><see cref="int"/> for the specified <see cref="StyleConst"/> element.</returns>
        public int this[StyleConst styleConst]
        {
            get { return m_consts[(int)styleConst]; }
            set
            {
                // Negative values are clamped, so setting -5 stores 0.
                if (value < 0)
                {
                    value = 0;
                }
                int index = (int)styleConst;
                // Clamping happens first, so -5 over a stored 0 counts as no change and does not
                // notify.
                if (m_consts[index] != value && index > 0)    // ignore StyleConst.None
                {
                    m_consts[index] = value;

                    m_parent.OnStyleChanged();
                }
            }
        }


        /// <summary>
        /// Zeroes all slots, None included, without calling OnStyleChanged.
        /// </summary>
        internal void ClearValues()
        {
            Array.Clear(m_consts, 0, s_length);
        }
    }

    /// <summary>
    /// Defines a mapping between <see cref="StyleFlag"/> and Boolean value.
    /// </summary>
    /// <remarks>
    /// <para>The Boolean values enable or disable internal UI elements by specifying a value as <b>True</b> or <b>False</b>.</para>
    /// </remarks>
    public class StyleFlagSet
    {
        private static string[] s_names;
        private static int s_length;
        private RibbonStyle m_parent;
        /// <summary>
        /// One bit per StyleFlag value, all false at first.
        /// </summary>
        private BitArray m_flags;

        /// <summary>
        /// Same name lookup as the other sets, skipping None.
        /// </summary>
        private static bool GetStyleFlag(string name, out int index)
        {
            if (String.IsNullOrEmpty(name) == false)
            {
                for (int i = 1; i < s_length; ++i)
                {
                    if (name.Equals(s_names[i], StringComparison.OrdinalIgnoreCase))
                    {
                        index = i;
                        return true;
                    }
                }
            }

            index = 0;
            return false;
        }

        static StyleFlagSet()
        {
            s_names = Enum.GetNames(typeof(StyleFlag));
            s_length = s_names.Length;
        }

        internal StyleFlagSet(RibbonStyle parent)
        {
            m_parent = parent;

            // create array
            m_flags = new BitArray(s_length, false);
        }


        ///<summary>
        /// Gets or sets the flag for the specified style flag.
        ///</summary>
        ///<param name="styleFlag"><see cref="StyleFlag"/> element to set.</param>
        ///<returns>True|False for the specified <see cref="StyleFlag"/> element.</returns>
        public bool this[StyleFlag styleFlag]
        {
            get { return m_flags[(int)styleFlag]; }
            set
            {
                int index = (int)styleFlag;
                // Only a real change on a slot other than None is stored and reported.
                if (m_flags[index] != value && index > 0)     // ignore StyleFlag.None
                {
                    m_flags[index] = value;

                    m_parent.OnStyleChanged();
                }
            }
        }


        /// <summary>
        /// Clears every bit without notifying the parent.
        /// </summary>
        internal void ClearFlags()
        {
            m_flags.SetAll(false);
        }
    }

    /// <summary>
    /// Defines a mapping between <see cref="StyleFont"/> and <see cref="StyleFontDelta"/>.
    /// </summary>
    public class StyleFontSet
    {
        private static string[] s_names;
        private static int s_length;
        /// <summary>
        /// Every slot, None included, gets its own StyleFontDelta at construction, so the indexer
        /// never returns null.
        /// </summary>
        private StyleFontDelta[] m_fontDeltas;

        /// <summary>
        /// Case-insensitive name lookup, with a miss returning 0 and false.
        /// </summary>
        private static bool GetStyleFont(string name, out int index)
        {
            if (String.IsNullOrEmpty(name) == false)
            {
                for (int i = 1; i < s_length; ++i)
                {
                    if (name.Equals(s_names[i], StringComparison.OrdinalIgnoreCase))
                    {
                        index = i;
                        return true;
                    }
                }
            }

            index = 0;
            return false;
        }

        static StyleFontSet()
        {
            s_names = Enum.GetNames(typeof(StyleFont));
            s_length = s_names.Length;
        }

        internal StyleFontSet(RibbonStyle parent)
        {
            // create array
            m_fontDeltas = new StyleFontDelta[s_length];
            // Each delta keeps the parent, so it can report its own changes.
            for (int f = 0; f < s_length; ++f)
            {
                StyleFontDelta fd = new StyleFontDelta(parent);
                m_fontDeltas[f] = fd;
            }
        }

        ///<summary>
        /// Gets the font delta for the specified style font.
        ///</summary>
        ///<param name="styleFont"><see cref="StyleFont"/> element to get.</param>
        ///<returns><see cref="StyleFontDelta"/> for the specified <see cref="StyleFont"/> element.</returns>
        public StyleFontDelta this[StyleFont styleFont]
        {
            get { return m_fontDeltas[(int)styleFont]; }
        }

        /// <summary>
        /// Calls Reset on every delta. Each delta that had settings notifies the parent separately,
        /// so one call can raise several notifications.
        /// </summary>
        internal void ResetDeltas()
        {
            for (int i = 0; i < s_length; ++i)
            {
                m_fontDeltas[i].Reset();
            }
        }
    }

    /// <summary>
    /// Defines the font chosen in the <b>Font</b> area of the visual style.
    /// </summary>
    public class StyleFontDelta
    {
        /// <summary>
        /// Each bit marks a property that was set explicitly. GetFont applies a stored value only
        /// when its bit is on, and otherwise keeps the base font's value.
        /// </summary>
        [Flags]
        private enum FontDeltaFlags
        {
            None2 = 0,
            SpecificFontFlag = 0x1,
            FamilyNameFlag = 0x2,
            SizeFlag = 0x4,
            SizeFactorFlag = 0x8,
            SizeDeltaFlag = 0x10,
            MaxSizeFlag = 0x20,
            MinSizeFlag = 0x40,
            BoldFlag = 0x80,
            ItalicFlag = 0x100,
            StrikeoutFlag = 0x200,
            UnderlineFlag = 0x400,
        }
        #region fields
        private RibbonStyle m_parent;
        /// <summary>
        /// m_prevFont and m_currFont hold the first base font seen and its result. m_cache is
        /// created only once a second, different base font arrives.
        /// </summary>
        private Dictionary<Font, Font> m_cache;
        private Font m_prevFont, m_currFont;
        // flags
        private FontDeltaFlags m_flags = FontDeltaFlags.None2;
        // specific font
        private Font m_specificFont;

        // system family name
        private string m_familyName = String.Empty;
        // same as Graphics.PageUnit = GraphicsUnit.Point
        // same as char height "X"
        private float m_size = 9.0f;
        // measured in points
        private float m_minSize = Single.NaN;
        private float m_maxSize = Single.NaN;

        // apply (size*factor)+delta
        private float m_sizeFactor = 1.0f;
        private float m_sizeDelta = 0.0f;

        /// <summary>
        /// Holds the wanted Bold, Italic, Strikeout and Underline bits. A bit matters only when its
        /// matching flag is set.
        /// </summary>
        private FontStyle m_fontStyle;

        /// <summary>
        /// Installed families captured once when the type is first used, so fonts installed later
        /// are not found by GetFontFamily.
        /// </summary>
        private static FontFamily[] s_fontFamilies;
        #endregion

        static StyleFontDelta()
        {
            InstalledFontCollection ifc = new InstalledFontCollection();
            s_fontFamilies = ifc.Families;
            ifc.Dispose();

        }

        internal StyleFontDelta(RibbonStyle parent)
        {
            m_parent = parent;
        }

        #region utils for StyleFontDelta
        /// <summary>
        /// Case-insensitive match against each family's name for language id 0. An empty name or no
        /// match returns null.
        /// </summary>
        private static FontFamily GetFontFamily(string name)
        {
            if (name.Length > 0)
            {
                for (int fc = 0; fc < s_fontFamilies.Length; ++fc)
                {
                    FontFamily family = s_fontFamilies[fc];
                    if (name.Equals(family.GetName(0), StringComparison.OrdinalIgnoreCase))
                    {
                        return family;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Turns one bit on or off without touching the others.
        /// </summary>
        private void SetFlag(FontDeltaFlags flag, bool value)
        {
            if (value)
            {
                m_flags |= flag;
            }
            else
            {
                m_flags &= ~flag;
            }
        }

        /// <summary>
        /// True only if every bit in the given value is set.
        /// </summary>
        private bool GetFlag(FontDeltaFlags flag)
        {
            return (m_flags & flag) == flag;
        }

        /// <summary>
        /// Drops cached results without disposing them, because they may still be in use.
        /// </summary>
        private void ClearCache()
        {
            if (m_cache != null)
            {
                m_cache.Clear();
            }
            m_prevFont = null;
            m_currFont = null;
        }

        /// <summary>
        /// Every setter goes through here, so no stale cached font outlives a change.
        /// </summary>
        private void OnChanged()
        {
            ClearCache();

            m_parent.OnStyleChanged();
        }

        private static FontStyle GetAvailableFontStyle(FontFamily family, FontStyle style)
        {
            // Starts from the requested style without Bold or Italic and tries the combinations in
            // a fixed order: plain, then Italic, then Bold, then Bold plus Italic, keeping
            // Underline and Strikeout. For example, if Bold|Underline is requested from a family
            // that has only an italic face, Underline fails and Underline|Italic is returned.
            style &= ~(FontStyle.Bold | FontStyle.Italic);

            if (family.IsStyleAvailable(style) == false)
            {
                // try italic
                style |= FontStyle.Italic;
                if (family.IsStyleAvailable(style) == false)
                {
                    // try bold
                    style &= ~FontStyle.Italic;
                    style |= FontStyle.Bold;
                    if (family.IsStyleAvailable(style) == false)
                    {
                        // try bold & italic
                        style |= FontStyle.Italic;
                        if (family.IsStyleAvailable(style) == false)
                        {
                            // try just whatever we can get, e.g. Arial
                            style = FontStyle.Regular;
                            // The later fallbacks drop Underline and Strikeout and try Regular,
                            // Italic and Bold alone. If none works, Bold|Italic is returned
                            // without a further check.
                            if (family.IsStyleAvailable(style) == false)
                            {
                                style = FontStyle.Italic;
                                if (family.IsStyleAvailable(style) == false)
                                {
                                    style = FontStyle.Bold;
                                    if (family.IsStyleAvailable(style) == false)
                                    {
                                        style |= FontStyle.Italic;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return style;
        }
        #endregion

        #region utils for scaling
        /// <summary>
        /// Holds the scale factor, passed by reference to ScaleFont.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        struct ScaleState
        {
            public float scaleFactorFont;
        }

        /// <summary>
        /// Multiplies by the DPI ratio. For example, a 9-point size going from 96 to 144 DPI
        /// becomes 13.5.
        /// </summary>
        private static float ScaleFont(float value, ref ScaleState vs)
        {
            return value * vs.scaleFactorFont;
        }
        #endregion


        /// <summary>
        /// True when nothing has been set, so GetFont returns the base font unchanged.
        /// </summary>
        internal bool IsEmpty()
        {
            return m_flags == FontDeltaFlags.None2;
        }

        /// <summary>
        /// Gets or sets a specific font to apply.
        /// </summary>
        public Font SpecificFont
        {
            get { return m_specificFont; }
            set
            {
                // Fonts are compared with Font.Equals, so setting an equal font does nothing.
                // Setting null when the current value is already null also does nothing.
                if ((m_specificFont == null && value != null) || (m_specificFont != null && !m_specificFont.Equals(value)))
                {
                    m_specificFont = value;

                    // Setting null clears the flag, which lets the other properties apply again.
                    SetFlag(FontDeltaFlags.SpecificFontFlag, value != null);

                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the font family.
        /// </summary>
        public String FamilyName
        {
            get { return m_familyName; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                // Because the comparison ignores case, changing only the case of the name neither
                // stores the new name nor notifies.
                if (!m_familyName.Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    m_familyName = value;

                    // The name is stored either way, but the flag is set only when an installed
                    // family matches. An unknown name makes GetFont keep the base font's family.
                    SetFlag(FontDeltaFlags.FamilyNameFlag, StyleFontDelta.GetFontFamily(value) != null);

                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to apply bold font style
        /// </summary>
        public bool Bold
        {
            get { return (m_fontStyle & FontStyle.Bold) == FontStyle.Bold; }
            set
            {
                // The first assignment always sets the flag, even for false. Setting false
                // therefore forces "not bold" instead of inheriting the base font's bold, and only
                // Reset makes it inherit again.
                if (!GetFlag(FontDeltaFlags.BoldFlag) || Bold != value)
                {
                    if (value)
                    {
                        m_fontStyle |= FontStyle.Bold;
                    }
                    else
                    {
                        m_fontStyle &= ~FontStyle.Bold;
                    }

                    SetFlag(FontDeltaFlags.BoldFlag, true);

                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to apply italic font style
        /// </summary>
        public bool Italic
        {
            get { return (m_fontStyle & FontStyle.Italic) == FontStyle.Italic; }
            set
            {
                // Like Bold: once assigned, the Italic value overrides the base font until Reset.
                if (!GetFlag(FontDeltaFlags.ItalicFlag) || Italic != value)
                {
                    if (value)
                    {
                        m_fontStyle |= FontStyle.Italic;
                    }
                    else
                    {
                        m_fontStyle &= ~FontStyle.Italic;
                    }

                    SetFlag(FontDeltaFlags.ItalicFlag, true);

                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to apply strikeout font style
        /// </summary>
        public bool Strikeout
        {
            get { return (m_fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout; }
            set
            {
                // The first assignment always records an override, even one that equals the
                // current bit.
                if (!GetFlag(FontDeltaFlags.StrikeoutFlag) || Strikeout != value)
                {
                    if (value)
                    {
                        m_fontStyle |= FontStyle.Strikeout;
                    }
                    else
                    {
                        m_fontStyle &= ~FontStyle.Strikeout;
                    }

                    SetFlag(FontDeltaFlags.StrikeoutFlag, true);

                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to apply underline font style
        /// </summary>
        public bool Underline
        {
            get { return (m_fontStyle & FontStyle.Underline) == FontStyle.Underline; }
            set
            {
                // After this, the base font's underline bit is ignored until Reset.
                if (!GetFlag(FontDeltaFlags.UnderlineFlag) || Underline != value)
                {
                    if (value)
                    {
                        m_fontStyle |= FontStyle.Underline;
                    }
                    else
                    {
                        m_fontStyle &= ~FontStyle.Underline;
                    }

                    SetFlag(FontDeltaFlags.UnderlineFlag, true);

                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the size to apply
        /// </summary>
        public float Size
        {
            get { return m_size; }
            set
            {
                // range check
                if (value < 0.1f || value > 1000.0f || Single.IsInfinity(value) || Single.IsNaN(value))
                {
                    // Values outside 0.1 to 1000 points, infinities and NaN are silently ignored
                    // and leave the old size and flag in place.
                    return;
                }

                // Once set, Size wins over SizeFactor, SizeDelta, MinSize and MaxSize in GetFont.
                if (!GetFlag(FontDeltaFlags.SizeFlag) || m_size != value)
                {
                    m_size = value;

                    SetFlag(FontDeltaFlags.SizeFlag, true);

                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum size to apply
        /// </summary>
        public float MinSize
        {
            get { return m_minSize; }
            set
            {
                // range check
                if (Single.IsNaN(value) || value < 0.1f || value > 1000.0f || Single.IsInfinity(value))
                {
                    // Out-of-range values are dropped, so MinSize stays NaN (unset) until a valid
                    // value arrives.
                    return;
                }

                // The minimum applies only when Size is not set, and it replaces GetFont's default
                // lower bound of 0.1.
                if (!GetFlag(FontDeltaFlags.MinSizeFlag) || m_minSize != value)
                {
                    m_minSize = value;

                    SetFlag(FontDeltaFlags.MinSizeFlag, true);

                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum size to apply
        /// </summary>
        public float MaxSize
        {
            get { return m_maxSize; }
            set
            {
                // range check
                if (Single.IsNaN(value) || value < 0.1f || value > 1000.0f || Single.IsInfinity(value))
                {
                    // Rejected values leave the previous maximum and its flag unchanged.
                    return;
                }

                if (!GetFlag(FontDeltaFlags.MaxSizeFlag) || m_maxSize != value)
                {
                    m_maxSize = value;

                    SetFlag(FontDeltaFlags.MaxSizeFlag, true);

                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the factor to apply to a base size.
        /// </summary>
        public float SizeFactor      // factor
        {
            get { return m_sizeFactor; }
            set
            {
                // There is no range check here. The lower and upper bounds applied later in
                // GetFont keep the result in bounds.
                if (!GetFlag(FontDeltaFlags.SizeFactorFlag) || m_sizeFactor != value)
                {
                    m_sizeFactor = value;

                    SetFlag(FontDeltaFlags.SizeFactorFlag, true);

                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the amount to add to a base size.
        /// </summary>
        public float SizeDelta       // additional
        {
            get { return m_sizeDelta; }
            set
            {
                // Not range-checked. It is added after SizeFactor, so a negative delta can be
                // caught only by the lower bound in GetFont.
                if (!GetFlag(FontDeltaFlags.SizeDeltaFlag) || m_sizeDelta != value)
                {
                    m_sizeDelta = value;

                    SetFlag(FontDeltaFlags.SizeDeltaFlag, true);

                    OnChanged();
                }
            }
        }

        // scaling related
        internal void ScaleFonts(int fromDpi, int toDpi)
        {
            // clear cache
            m_cache = null;
            // The cache is discarded rather than cleared, because the scaled settings make every
            // cached result outdated.
            m_prevFont = null;
            m_currFont = null;

            // stuff scaling related
            ScaleState vs;
            // The ratio toDpi/fromDpi. SizeFactor is not scaled because it is already relative.
            vs.scaleFactorFont = (float)toDpi / (float)fromDpi;

            // specific font
            if (GetFlag(FontDeltaFlags.SpecificFontFlag))
            {
                // Assigning through the property replaces the font with a scaled copy. The copy
                // differs in size, so this also runs OnChanged and notifies the parent.
                SpecificFont = new Font(SpecificFont.FontFamily,
                    StyleFontDelta.ScaleFont(SpecificFont.Size, ref vs),
                    SpecificFont.Style,
                    SpecificFont.Unit,
                    SpecificFont.GdiCharSet,
                    SpecificFont.GdiVerticalFont);
            }
            // size
            if (GetFlag(FontDeltaFlags.SizeFlag))
            {
                // The fields below are assigned directly, so they do not notify the parent. Only
                // fields whose flag is set are scaled.
                m_size = StyleFontDelta.ScaleFont(m_size, ref vs);
            }
            // max size
            if (GetFlag(FontDeltaFlags.MaxSizeFlag))
            {
                m_maxSize = StyleFontDelta.ScaleFont(m_maxSize, ref vs);
            }
            // min size
            if (GetFlag(FontDeltaFlags.MinSizeFlag))
            {
                m_minSize = StyleFontDelta.ScaleFont(m_minSize, ref vs);
            }
            // size delta
            if (GetFlag(FontDeltaFlags.SizeDeltaFlag))
            {
                m_sizeDelta = StyleFontDelta.ScaleFont(m_sizeDelta, ref vs);
            }
        }

        /// <summary>
        /// Gets a <see cref="Font"/> for this font delta.
        /// </summary>
        /// <param name="baseFont">Base <see cref="Font"/> to apply delta.</param>
        /// <returns><see cref="Font"/> based on this font delta.</returns>
        public Font GetFont(Font baseFont)
        {
            // SpecificFont supercedes all settings
            if (m_specificFont != null)
            {
                // A specific font is returned even when baseFont is null.
                return m_specificFont;
            }

            // A null base font yields null. With no overrides the base font is returned unchanged,
            // not copied.
            if (baseFont == null || m_flags == FontDeltaFlags.None2)
            {
                return baseFont;
            }

            // Fast path for repeated calls with an equal base font (compared by Font.Equals).
            if (baseFont.Equals(m_prevFont))
            {
                return m_currFont;
            }

            Font font;
            // A second distinct base font triggers the dictionary. The first result stays only in
            // m_prevFont and m_currFont.
            if (m_prevFont != null)
            {
                if (m_cache == null)
                {
                    m_cache = new Dictionary<Font, Font>();
                }
                else if (m_cache.TryGetValue(baseFont, out font))
                {
                    return font;
                }
            }

            // When the flag is set, the lookup cannot return null, because the flag is set only
            // when a family was found.
            FontFamily family;
            if (GetFlag(FontDeltaFlags.FamilyNameFlag))
            {
                family = GetFontFamily(m_familyName);
            }
            else
            {
                family = baseFont.FontFamily;
            }

            float value;

            // An explicit Size is used as is, with no factor, delta or bounds applied.
            if (GetFlag(FontDeltaFlags.SizeFlag))
            {
                value = m_size;
            }
            else
            {
                // Worked example: with a 9-point base, factor 1.5 and delta 1, the value is 14.5.
                // A MaxSize of 12 would then lower it to 12.
                value = baseFont.SizeInPoints;

                if (GetFlag(FontDeltaFlags.SizeFactorFlag))
                {
                    value = value * m_sizeFactor;
                }

                if (GetFlag(FontDeltaFlags.SizeDeltaFlag))
                {
                    value = value + m_sizeDelta;
                }

                // A set minimum replaces the default lower bound of 0.1. Without one, the value is
                // only kept at or above 0.1.
                if (GetFlag(FontDeltaFlags.MinSizeFlag))
                {
                    if (value < m_minSize)
                    {
                        value = m_minSize;
                    }
                }
                else if (value < 0.1f)
                {
                    value = 0.1f;
                }

                // A set maximum replaces the default upper bound of 1000 points.
                if (GetFlag(FontDeltaFlags.MaxSizeFlag))
                {
                    if (value > m_maxSize)
                    {
                        value = m_maxSize;
                    }
                }
                else if (value > 1000.0f)
                {
                    value = 1000.0f;
                }
            }

            // Starts from the base style and swaps in only the bits with overrides. For example, a
            // Bold|Underline base with Bold set to false and Italic set to true gives
            // Italic|Underline.
            FontStyle fontStyle = baseFont.Style;
            if (GetFlag(FontDeltaFlags.BoldFlag))
            {
                // remove bold
                fontStyle &= ~FontStyle.Bold;
                // add new bit
                fontStyle |= m_fontStyle & FontStyle.Bold;
            }
            if (GetFlag(FontDeltaFlags.ItalicFlag))
            {
                // remove italic
                fontStyle &= ~FontStyle.Italic;
                // add new bit
                fontStyle |= m_fontStyle & FontStyle.Italic;
            }
            if (GetFlag(FontDeltaFlags.StrikeoutFlag))
            {
                // remove strikeout
                fontStyle &= ~FontStyle.Strikeout;
                // add new bit
                fontStyle |= m_fontStyle & FontStyle.Strikeout;
            }
            if (GetFlag(FontDeltaFlags.UnderlineFlag))
            {
                // remove underline
                fontStyle &= ~FontStyle.Underline;
                // add new bit
                fontStyle |= m_fontStyle & FontStyle.Underline;
            }

            // Families that lack the merged style fall back to the nearest style
            // GetAvailableFontStyle can find.
            if (family.IsStyleAvailable(fontStyle) == false)
            {
                // try getting an available style
                fontStyle = StyleFontDelta.GetAvailableFontStyle(family, fontStyle);
            }

            // Sizes are always in points, matching SizeInPoints used above.
            font = new Font(family, value, fontStyle, GraphicsUnit.Point, 1, false);

            // Once the dictionary exists, each new result goes into it. Otherwise the first pair
            // is remembered in the two fields.
            if (m_cache != null)
            {
                m_cache.Add(baseFont, font);
            }
            else
            {
                m_prevFont = baseFont;
                m_currFont = font;
            }

            return font;
        }


        /// <summary>
        /// Clears all settings of this font delta.
        /// </summary>
        public void Reset()
        {
            // Does nothing when no flag is set, so a delta with no settings never notifies.
            if (m_flags != FontDeltaFlags.None2)
            {
                ClearCache();
                // The dictionary is dropped as well as cleared, so the next GetFont starts again
                // with the single-entry fast path.
                m_cache = null;
                m_flags = FontDeltaFlags.None2;
                m_specificFont = null;
                m_familyName = String.Empty;
                m_fontStyle = FontStyle.Regular;
                m_size = 9.0f;
                m_minSize = Single.NaN;
                m_maxSize = Single.NaN;
                m_sizeFactor = 1.0f;
                m_sizeDelta = 0.0f;
                // Every field has been restored to its initial value before the parent is told.
                m_parent.OnStyleChanged();
            }
        }
    }
}
