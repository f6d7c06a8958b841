using System;

namespace C1.Win.NormeRel.Internal.HTML
{
    /// <summary>
    /// 2D affine transform in the GDI XFORM field order: x' = x*eM11 + y*eM21 + eDx, y' = x*eM12 +
    /// y*eM22 + eDy; for example eM11 = eM22 = 2 with eDx = 10 maps (1,1) to (12,2).
    /// </summary>
    public struct HTML_PAINT_XFORM
    {
        public float eM11;
        public float eM12;
        public float eM21;
        public float eM22;
        public float eDx;
        public float eDy;
    };

    /// <summary>
    /// Bit flags that may be combined; the _Max member pins the underlying size at 32 bits.
    /// </summary>
    internal enum HTML_PAINT_DRAW_INFO_FLAGS
    {
        HTMLPAINT_DRAWINFO_VIEWPORT = 0x00000001,
        HTMLPAINT_DRAWINFO_UPDATEREGION = 0x00000002,
        HTMLPAINT_DRAWINFO_XFORM = 0x00000004,

        HTML_PAINT_DRAW_INFO_FLAGS_Max = 0x7FFFFFFF
    }

    public struct HTML_PAINT_DRAW_INFO
    {
        /// <summary>
        /// Field order and types set the memory layout read by native code, so fields must not be
        /// reordered.
        /// </summary>
        public tagRECT rcViewport;
        public UInt32 hrgnUpdate;
        public HTML_PAINT_XFORM xform;
    }

    internal enum HTML_PAINT_DRAW_FLAGS
    {
        HTMLPAINT_DRAW_UPDATEREGION = 0x00000001,
        HTMLPAINT_DRAW_USE_XFORM = 0x00000002,

        HTML_PAINT_DRAW_FLAGS_Max = 0x7FFFFFFF
    }

    internal enum HTML_PAINT_EVENT_FLAGS
    {
        /// <summary>
        /// Only the object producing the hit test geometry gets this flag.
        /// </summary>
        HTMLPAINT_EVENT_TARGET = 0x00000001,    // the mouse is over the object that produce the hit test geometry
        HTMLPAINT_EVENT_SETCURSOR = 0x00000002,    // the mouse is over it but the object doesn't produce hit test geometry
        //  I still recieve the message but only the object that contains the mouse will actually set the cursor

        HTML_PAINT_EVENT_FLAGS_Max = 0x7FFFFFFF
    }

    /// <summary>
    /// Plain values, not flags; a painter picks exactly one layer.
    /// </summary>
    internal enum HTML_PAINT_ZORDER
    {
        HTMLPAINT_ZORDER_NONE = 0,
        HTMLPAINT_ZORDER_REPLACE_ALL = 1,
        HTMLPAINT_ZORDER_REPLACE_CONTENT = 2,
        HTMLPAINT_ZORDER_REPLACE_BACKGROUND = 3,
        HTMLPAINT_ZORDER_BELOW_CONTENT = 4,
        HTMLPAINT_ZORDER_BELOW_FLOW = 5,
        HTMLPAINT_ZORDER_ABOVE_FLOW = 6,
        HTMLPAINT_ZORDER_ABOVE_CONTENT = 7,
        HTMLPAINT_ZORDER_WINDOW_TOP = 8,

        HTML_PAINT_ZORDER_Max = 0x7FFFFFFF
    };

    internal enum HT_RESULTS
    {
        HT_RESULTS_Glyph = 0x0001,

        HT_RESULTS_Max = 0x7FFFFFFF
    };

    internal enum HT_OPTIONS
    {
        HT_OPT_AllowAfterEOL = 0x0001,

        HT_OPTIONS_Max = 0x7FFFFFFF
    }

    /// <summary>
    /// Capability bits combined with OR; the high bits from 0x100 upward are not contiguous, so new
    /// values must not reuse the gaps.
    /// </summary>
    internal enum HTML_PAINTER
    {
        HTMLPAINTER_OPAQUE = 0x00000001,
        HTMLPAINTER_TRANSPARENT = 0x00000002,
        HTMLPAINTER_ALPHA = 0x00000004,
        HTMLPAINTER_COMPLEX = 0x00000008,
        HTMLPAINTER_OVERLAY = 0x00000010,   // never scrolls 
        HTMLPAINTER_HITTEST = 0x00000020,   // supports hit testing 
        HTMLPAINTER_SURFACE = 0x00000100,   // outputs to a surface rather than drawing into memory dc 
        HTMLPAINTER_3DSURFACE = 0x00000200,   // supports 3d surfaces 
        HTMLPAINTER_NOBAND = 0x00000400,   // supports redraw of updated areas only - will not support banding
        HTMLPAINTER_NODC = 0x00001000,   // does not use an HDC, only device independent interfaces 
        HTMLPAINTER_NOPHYSICALCLIP = 0x00002000,    //  painter sets/resets clipping explicitly and does not use
                                                    //  the cliprect passed as a function parameter for clipping 
        HTMLPAINTER_NOSAVEDC = 0x00004000,    // painter does not call SaveDC/RestoreDC to set/reset state of dc
        HTMLPAINTER_SUPPORTS_XFORM = 0x00008000,    // painter knows how to handle the 2d transform 
        HTMLPAINTER_EXPAND = 0x00010000,    // changes from a static layout to a run-time layout when rendering complete
        HTMLPAINTER_NOSCROLLBITS = 0x00020000,    // do not use ScrollDC api. Invalidate full window instead.

        HTML_PAINTER_Max = 0x7FFFFFFF
    };
}
