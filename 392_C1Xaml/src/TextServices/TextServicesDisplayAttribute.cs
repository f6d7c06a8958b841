// The display attributes of an input method's composition (underline style, bold line, text, background and line
// colours) and the ranges that carry them, read from the Text Services Framework when an edit ends. Written from
// their callers (415_C1Xaml's TextStore.OnEndEdit/Ranges, TextBoxTextView.OnRenderCompositionAdorner): no part holds
// them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Windows.UI;
using Windows.UI.ViewManagement;
using C1.Xaml;

namespace C1.Xaml.TextServices
{
    /// <summary>
    /// How an input method wants a range of its composition drawn.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextServicesDisplayAttribute
    {
        private readonly NativeMethods.TF_DISPLAYATTRIBUTE _attr;

        internal TextServicesDisplayAttribute(NativeMethods.TF_DISPLAYATTRIBUTE attr)
        {
            _attr = attr;
        }

        /// <summary>How the text colour is given (none: the control's own).</summary>
        public NativeMethods.TF_DA_COLORTYPE TextColor { get { return _attr.crText.type; } }

        /// <summary>How the background colour is given (none: the control's own).</summary>
        public NativeMethods.TF_DA_COLORTYPE TextBGColor { get { return _attr.crBk.type; } }

        /// <summary>The underline style.</summary>
        public NativeMethods.TF_DA_LINESTYLE LineStyle { get { return _attr.lsStyle; } }

        /// <summary>Whether the underline is bold.</summary>
        public bool IsBoldLine { get { return _attr.fBoldLine; } }

        public Color GetTextColor(Color defaultColor) { return GetColor(_attr.crText, defaultColor); }

        public Color GetTextBGColor(Color defaultColor) { return GetColor(_attr.crBk, defaultColor); }

        public Color GetLineColor(Color defaultColor) { return GetColor(_attr.crLine, defaultColor); }

        /// <summary>
        /// The colour a TF_DA_COLOR gives: a COLORREF (0x00BBGGRR), a system colour, or the default when none is
        /// given or the system colour has no UWP counterpart.
        /// </summary>
        internal static Color GetColor(NativeMethods.TF_DA_COLOR color, Color defaultColor)
        {
            switch (color.type)
            {
                case NativeMethods.TF_DA_COLORTYPE.TF_CT_COLORREF:
                    return FromColorRef(color.indexOrColorRef);
                case NativeMethods.TF_DA_COLORTYPE.TF_CT_SYSCOLOR:
                    UIElementType? element = ToUIElementType(color.indexOrColorRef);
                    return element.HasValue ? new UISettings().UIElementColor(element.Value) : defaultColor;
                default:
                    return defaultColor;
            }
        }

        /// <summary>An opaque colour from a COLORREF, whose low byte is red, then green, then blue.</summary>
        internal static Color FromColorRef(int colorRef)
        {
            return Color.FromArgb(0xff, (byte)(colorRef & 0xff), (byte)((colorRef >> 8) & 0xff), (byte)((colorRef >> 16) & 0xff));
        }

        /// <summary>The UWP element colour of a system colour index (COLOR_* in winuser.h), or null.</summary>
        internal static UIElementType? ToUIElementType(int sysColorIndex)
        {
            switch (sysColorIndex)
            {
                case 1: return UIElementType.Background;            // COLOR_BACKGROUND
                case 2: return UIElementType.ActiveCaption;         // COLOR_ACTIVECAPTION
                case 3: return UIElementType.InactiveCaption;       // COLOR_INACTIVECAPTION
                case 5: return UIElementType.Window;                // COLOR_WINDOW
                case 8: return UIElementType.WindowText;            // COLOR_WINDOWTEXT
                case 9: return UIElementType.CaptionText;           // COLOR_CAPTIONTEXT
                case 13: return UIElementType.Highlight;            // COLOR_HIGHLIGHT
                case 14: return UIElementType.HighlightText;        // COLOR_HIGHLIGHTTEXT
                case 15: return UIElementType.ButtonFace;           // COLOR_BTNFACE
                case 17: return UIElementType.GrayText;             // COLOR_GRAYTEXT
                case 18: return UIElementType.ButtonText;           // COLOR_BTNTEXT
                case 19: return UIElementType.InactiveCaptionText;  // COLOR_INACTIVECAPTIONTEXT
                case 26: return UIElementType.Hotlight;             // COLOR_HOTLIGHT
                default: return null;
            }
        }
    }

    /// <summary>
    /// The ranges of a text store's document that carry a display attribute (GUID_PROP_ATTRIBUTE), read anew at the
    /// end of each edit.
    /// </summary>
    internal class TextServicesDisplayAttributePropertyRanges
    {
        private readonly TextStore _textStore;
        private List<TextRange> _ranges = new List<TextRange>();
        private readonly Dictionary<Guid, TextServicesDisplayAttribute> _attributes = new Dictionary<Guid, TextServicesDisplayAttribute>();
        private UnsafeNativeMethods.ITfCategoryMgr _categoryMgr;
        private UnsafeNativeMethods.ITfDisplayAttributeMgr _displayAttributeMgr;

        public TextServicesDisplayAttributePropertyRanges(TextStore textStore)
        {
            _textStore = textStore;
        }

        /// <summary>The ranges found at the end of the last edit.</summary>
        public List<TextRange> Ranges
        {
            get { return _ranges; }
        }

        /// <summary>
        /// Reads the display attribute property over the whole document with the edit's read-only cookie: each range
        /// with an attribute becomes a TextRange.
        /// </summary>
        public void OnEndEdit(UnsafeNativeMethods.ITfContext context, int ecReadOnly, UnsafeNativeMethods.ITfEditRecord editRecord)
        {
            var ranges = new List<TextRange>();
            UnsafeNativeMethods.ITfProperty property = null;
            UnsafeNativeMethods.IEnumTfRanges enumRanges = null;
            try
            {
                Guid guid = NativeMethods.GUID_PROP_ATTRIBUTE;
                context.GetProperty(ref guid, out property);
                property.EnumRanges(ecReadOnly, out enumRanges, null);
                var fetchedRanges = new UnsafeNativeMethods.ITfRange[1];
                int fetched;
                while (enumRanges.Next(1, fetchedRanges, out fetched) == 0 && fetched == 1)
                {
                    UnsafeNativeMethods.ITfRange range = fetchedRanges[0];
                    try
                    {
                        object value;
                        property.GetValue(ecReadOnly, range, out value);
                        TextServicesDisplayAttribute attr = value is int ? GetDisplayAttribute((int)value) : null;
                        if (attr == null)
                        {
                            continue;
                        }
                        int start, length;
                        ((UnsafeNativeMethods.ITfRangeACP)range).GetExtent(out start, out length);
                        if (length > 0 && start + length <= _textStore.TextLength)
                        {
                            ranges.Add(new TextRange(start, start + length, attr));
                        }
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(range);
                    }
                }
            }
            finally
            {
                if (enumRanges != null) Marshal.ReleaseComObject(enumRanges);
                if (property != null) Marshal.ReleaseComObject(property);
            }
            _ranges = ranges;
        }

        /// <summary>The display attribute that a GUID atom names, through the category and display attribute managers.</summary>
        private TextServicesDisplayAttribute GetDisplayAttribute(int guidAtom)
        {
            if (_categoryMgr == null)
            {
                _categoryMgr = Create<UnsafeNativeMethods.ITfCategoryMgr>(NativeMethods.CLSID_TF_CategoryMgr, NativeMethods.IID_ITfCategoryMgr);
                _displayAttributeMgr = Create<UnsafeNativeMethods.ITfDisplayAttributeMgr>(NativeMethods.CLSID_TF_DisplayAttributeMgr, NativeMethods.IID_ITfDisplayAttributeMgr);
            }
            if (_categoryMgr == null || _displayAttributeMgr == null)
            {
                return null;
            }

            Guid guid;
            _categoryMgr.GetGUID(guidAtom, out guid);
            if (guid == Guid.Empty)
            {
                return null;
            }

            TextServicesDisplayAttribute attr;
            if (!_attributes.TryGetValue(guid, out attr))
            {
                UnsafeNativeMethods.ITfDisplayAttributeInfo info;
                Guid clsidOwner;
                _displayAttributeMgr.GetDisplayAttributeInfo(ref guid, out info, out clsidOwner);
                if (info == null)
                {
                    return null;
                }
                NativeMethods.TF_DISPLAYATTRIBUTE da;
                info.GetAttributeInfo(out da);
                Marshal.ReleaseComObject(info);
                attr = new TextServicesDisplayAttribute(da);
                _attributes[guid] = attr;
            }
            return attr;
        }

        private static T Create<T>(Guid clsid, Guid iid) where T : class
        {
            IntPtr unknown;
            if (UnsafeNativeMethods.CoCreateInstanceForWindowsStoreApp(clsid, null, NativeMethods.CLSCTX.CLSCTX_INPROC_SERVER, iid, out unknown) != 0 || unknown == IntPtr.Zero)
            {
                return null;
            }
            try
            {
                return Marshal.GetObjectForIUnknown(unknown) as T;
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }
    }
}
