/*
 * Carries one run's font, colors, alignment, direction and wrapping as plain auto-properties with
 * no checks. Being a struct, it is copied on assignment. new C1TextFormat() leaves every property
 * zero, false or null, and C1TextMeasurementContextExt uses exactly that as a reusable layout's
 * first format. C1TextLayout's LayoutFormat fills one of these from the layout's options and a
 * run's format.
 */
using System.ComponentModel;
using C1.Xaml.Document.Util;
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document.Util
{
    using Windows.UI.Xaml.Documents;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct C1TextFormat : IC1TextFormat
    {
        /// <exclude/>
        public string FontName
        {
            get;
            set;
        }

        /// <exclude/>
        public C1FontWeight FontWeight
        {
            get;
            set;
        }

        /// <exclude/>
        public C1FontStyle FontStyle
        {
            get;
            set;
        }

        /// <exclude/>
        public float FontSize
        {
            get;
            set;
        }

        /// <exclude/>
        public System.Globalization.CultureInfo Culture
        {
            get;
            set;
        }

        /// <exclude/>
        public bool RightToLeft
        {
            // LayoutFormat ORs this with the layout's own RightToLeft, so either one turns
            // right-to-left on.
            get;
            set;
        }

        /// <exclude/>
        public WritingMode WritingMode
        {
            get;
            set;
        }

        /// <exclude/>
        public AlignHorzEnum TextAlignHorz
        {
            get;
            set;
        }

        /// <exclude/>
        public AlignVertEnum TextAlignVert
        {
            get;
            set;
        }

        /// <exclude/>
        public C1TextDecoration TextDecoration
        {
            get;
            set;
        }

        /// <exclude/>
        public Color BackColor
        {
            get;
            set;
        }

        /// <exclude/>
        public C1Brush Brush
        {
            get;
            set;
        }

        /// <exclude/>
        public Color ForeColor
        {
            get;
            set;
        }

        /// <exclude/>
        public bool WordWrap
        {
            // LayoutFormat takes this value, both alignments and WritingMode from the layout alone
            // and ignores the run's values for them.
            get;
            set;
        }
    }
}
