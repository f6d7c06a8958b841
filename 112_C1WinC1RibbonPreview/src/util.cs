/*
 * Shared helpers for the preview control: DPI scaling, invariant-culture text forms for colors,
 * fonts and PNG glyphs, a check for properties that need serializing, parent-chain mouse hit
 * testing and two property-grid converters. Util's static constructor reads the display DPI and
 * fetches the Color and Font converters before any helper runs. DynamizentaToerProvider wraps
 * descriptors of sited components from this assembly in DesignerAttributeTypeDescriptor, which
 * replaces designer attributes the design host cannot resolve with the standard control designer.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1RibbonPreview
{
    #region Util

    internal static class Util
    {
        #region Internal Members
        #region Scaling dependant on DPI
        /// <summary>
        /// Display DPI relative to 96, averaged over both axes; set once in the static constructor.
        /// </summary>
        static float _scaleFactor;
        static bool _defaultDpi;
        static internal bool DefaultDpi
        {
            get { return _defaultDpi; }
        }

        static internal int Scale(int n)
        {
            // Adds just under one half away from zero, then truncates, so exact halves round
            // toward zero: at factor 1.25, 3 gives 4.2495 → 4, 10 gives 12.9995 → 12, -3 gives -4,
            // and 0 stays 0.
            return (int)(_scaleFactor * n + (n > 0 ? .4995f : -.4995f));
        }

        static internal Size SizeScale(int width, int height)
        {
            return new Size { Width = Scale(width), Height = Scale(height) };
        }

        /// <summary>
        /// Each value is scaled on its own, so the right edge can differ from scaling left + width:
        /// at 1.25, left 2 and width 2 each give 2 (sum 4), while Scale(4) is 5.
        /// </summary>
        static internal Rectangle RectScale(int left, int top, int width, int height)
        {
            return new Rectangle
            {
                X = Scale(left),
                Y = Scale(top),
                Width = Scale(width),
                Height = Scale(height)
            };
        }
        #endregion

        #region new converter
        static TypeConverter _tc;
        static TypeConverter _tf;

        /// <summary>
        /// The invariant culture makes the text parse the same under any locale; ParseColor and
        /// ParseFont invert these formatters.
        /// </summary>
        internal static string FormatColor(Color color)
        {
            return _tc.ConvertToString(null, CultureInfo.InvariantCulture, color);
        }

        internal static Color ParseColor(string s)
        {
            return (Color)_tc.ConvertFromString(null, CultureInfo.InvariantCulture, s);
        }

        internal static string FormatFont(Font font)
        {
            return _tf.ConvertToString(null, CultureInfo.InvariantCulture, font);
        }

        internal static Font ParseFont(string s)
        {
            return (Font)_tf.ConvertFromString(null, CultureInfo.InvariantCulture, s);
        }

        internal static string FormatGlyph(Image glyph)
        {
            // Null becomes the empty string, which ParseGlyph turns back into null.
            if (glyph == null) return string.Empty;
            MemoryStream msi = new MemoryStream();
            glyph.Save(msi, ImageFormat.Png);
            // GetBuffer can be longer than the written PNG data, so only Length bytes are encoded.
            return Convert.ToBase64String(msi.GetBuffer(), 0, (int)msi.Length);
        }

        internal static Image ParseGlyph(string s)
        {
            byte[] b = Convert.FromBase64String(s);
            if (b.Length == 0) return null;
            // The stream is left open because GDI+ needs the source stream for the lifetime of an
            // Image created from it.
            MemoryStream mso = new MemoryStream(b);
            return Image.FromStream(mso);
        }

        static internal Color MakeOpaque(Color color)
        {
            // Only alpha is replaced; red, green and blue keep their values.
            if (color.A < 255) color = Color.FromArgb(255, color);
            return color;
        }
        #endregion

        #region ShouldSerialize
        internal static bool ShouldSerializeObject(object obj)
        {
            // True at the first property not marked Hidden whose descriptor reports a non-default
            // value, such as a ButtonPreviewElement ToolTip differing from ToolTipDefault; Hidden
            // properties like Enabled are never consulted.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(obj);
            foreach (PropertyDescriptor pd in pdc)
            {
                if (pd.SerializationVisibility != DesignerSerializationVisibility.Hidden &&
                    pd.ShouldSerializeValue(obj))
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool SameSignature(byte[] arr, byte[] src)
        {
            // Unequal lengths never match; otherwise bytes are compared in groups of eight and the
            // first mismatch returns false.
            if (arr.Length != src.Length) return false;
            for (int i = 0; i < arr.Length; i += 8)
            {
                if (
                    arr[i + 0] != src[i + 0] || arr[i + 1] != src[i + 1] || arr[i + 2] != src[i + 2] ||
                    arr[i + 3] != src[i + 3] || arr[i + 4] != src[i + 4] || arr[i + 5] != src[i + 5] ||
                    arr[i + 6] != src[i + 6] || arr[i + 7] != src[i + 7])
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region other util
        static internal bool IsMouseInWindow(IntPtr controlHandle)
        {
            // Climbs from the window under the cursor through its parents; reaching controlHandle
            // means the cursor is over the control or a child window, reaching a null parent means
            // it is elsewhere.
            IntPtr hWnd = NativeMethods.WindowFromPoint(new Win32.POINT(Control.MousePosition));
            while (hWnd != IntPtr.Zero && hWnd != controlHandle)
            {
                hWnd = NativeMethods.GetParent(hWnd);
            }
            return hWnd != IntPtr.Zero;
        }
        #endregion

        #region Exceptions
        internal static void ConstraintGE(string propertyName, int value, int minValue)
        {
            // Always throws; this method makes no comparison itself. The property name is used
            // both in the localized message and as the parameter name.
            throw new ArgumentException(
                string.Format(Localization.Strings.MiscStrings.MustBeGreaterOrEqual, value, propertyName, minValue),
                propertyName);
        }

        internal static void ConstraintLE(string propertyName, int value, int maxValue)
        {
            throw new ArgumentException(
                string.Format(Localization.Strings.MiscStrings.MustBeLessOrEqual, value, propertyName, maxValue),
                propertyName);
        }
        #endregion
        #endregion Internal Members

        static Util()
        {
            // compute scaling factor
            _scaleFactor = 1f;
            // An information context is enough to query device capabilities and is released right
            // after the two reads.
            IntPtr hdc = NativeMethods.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            int dpix = NativeMethods.GetDeviceCaps(hdc, Win32.LOGPIXELSX);
            int dpiy = NativeMethods.GetDeviceCaps(hdc, Win32.LOGPIXELSY);
            NativeMethods.DeleteDC(hdc);

            _defaultDpi = dpix == 96 && dpiy == 96;
            // For example 120 and 120 DPI give 240 / 192 = 1.25; 96 and 96 give 1.
            _scaleFactor = (dpix + dpiy) / 192f;

            // type converters
            _tc = TypeDescriptor.GetConverter(typeof(Color));
            _tf = TypeDescriptor.GetConverter(typeof(Font));
        }
    }
    #endregion

    #region Win32
    static internal class Win32
    {
        // windows messages
        internal const int WM_SETREDRAW = 0x0B;

        // GetDeviceCaps
        internal const int LOGPIXELSX = 88;
        internal const int LOGPIXELSY = 90;
        internal const int LAST_CONST = 0;

        #region Macros for pointer-based wParam/lParams
        internal static int HIWORD(IntPtr ip)
        {
            // The cast to short sign-extends, so a word of 0xFFFF yields -1 rather than 65535.
            return ((short)((((Int64)ip) >> 16) & 0xFFFF));
        }
        internal static int LOWORD(IntPtr ip)
        {
            return ((short)((Int64)ip & 0xFFFF));
        }
        internal static int GET_X(IntPtr lParam)
        {
            // GET_X and GET_Y return signed coordinates: a low word of 0xFFF6 gives x = -10.
            return (int)((short)(lParam.ToInt64() & 0xFFFF));
        }
        internal static int GET_Y(IntPtr lParam)
        {
            return (int)((short)((lParam.ToInt64() >> 16) & 0xFFFF));
        }
        #endregion

        /// <summary>
        /// Two ints, x then y, in the layout native point parameters use; carries the mouse
        /// position to WindowFromPoint.
        /// </summary>
        internal struct POINT
        {
            public int x;
            public int y;
            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
            public POINT(Point pt)
            {
                x = pt.X;
                y = pt.Y;
            }
            public void CopyFrom(Point source)
            {
                x = source.X;
                y = source.Y;
            }
            public void CopyFrom(POINT source)
            {
                x = source.x;
                y = source.y;
            }
            public void AssignTo(ref Point destination)
            {
                destination.X = x;
                destination.Y = y;
            }
        }
    }
    #endregion Win32

    #region GenericExpandableConverter
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    class GenericExpandableConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");
            // for some reason, without this override, strings are formatted as
            // "(expand)" which is not what we want.
            if (destinationType.Equals(typeof(String)) && value != null)
            {
                string s = value.GetType().ToString();
                // Keeps the text after the last dot, so
                // C1.Win.C1RibbonPreview.ButtonPreviewElement shows as ButtonPreviewElement; with
                // no dot LastIndexOf gives -1 and the whole name is kept.
                return s.Substring(s.LastIndexOf('.') + 1);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
    #endregion
    #region UnsortedExpandableConverter
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    class UnsortedExpandableConverter : TypeConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var pdc = TypeDescriptor.GetProperties(value, attributes);
            int n = pdc.Count;
            var names = new string[n];
            for (int i = 0; i < n; i++)
            {
                names[i] = pdc[i].Name;
            }
            // Sorting by the names in the order TypeDescriptor returned them keeps that order in
            // the grid instead of an alphabetical one.
            return pdc.Sort(names);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // The base TypeConverter reports no properties, so without this the value would not
            // expand.
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");
            // for some reason, without this override, strings are formatted as
            // "(expand)" which is not what we want.
            if (destinationType.Equals(typeof(String)) && value != null)
            {
                string s = value.GetType().ToString();
                return s.Substring(s.LastIndexOf('.') + 1);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
    #endregion

    #region DynamizentaToerProvider
    /// <summary>
    /// DynamizentaToerProvider
    /// </summary>
    sealed class DynamizentaToerProvider : TypeDescriptionProvider
    {
        /// <summary>
        /// DynamizentaToerProvider
        /// </summary>
        /// <param name="parent">TypeDescriptionProvider</param>
        internal DynamizentaToerProvider(TypeDescriptionProvider parent)
            : base(parent)
        {
        }
        /// <summary>
        /// DynamizentaToerProvider
        /// </summary>
        /// <param name="objectType">Type</param>
        /// <param name="instance">Object</param>
        /// <returns>ICustomTypeDescriptor</returns>
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            // Only types from this assembly are wrapped, and only for components sited in a
            // designer; all others get the default descriptor.
            if (objectType.Assembly == typeof(C1RibbonPreview).Assembly)
            {
                IComponent comp = instance as IComponent;
                if (comp != null && comp.Site != null)
                    return new DesignerAttributeTypeDescriptor(
                        base.GetTypeDescriptor(objectType, instance), comp);
            }

            return base.GetTypeDescriptor(objectType, instance);
        }
    }

    #endregion

    #region DesignerAttributeTypeDescriptor
    /// <summary>
    /// DesignerAttributeTypeDescriptor
    /// </summary>
    sealed class DesignerAttributeTypeDescriptor : CustomTypeDescriptor
    {
        private System.IServiceProvider _provider;

        /// <summary>
        /// DesignerAttributeTypeDescriptor
        /// </summary>
        /// <param name="parent">ICustomTypeDescriptor</param>
        /// <param name="component">IComponent</param>
        internal DesignerAttributeTypeDescriptor(ICustomTypeDescriptor parent, IComponent component)
            : base(parent)
        {
            if (component != null)
                _provider = component.Site;
        }

        /// <summary>
        /// GetAttributes
        /// </summary>
        /// <returns>AttributeCollection</returns>
        public override AttributeCollection GetAttributes()
        {
            AttributeCollection baseColl = base.GetAttributes();
            List<Attribute> list = new List<Attribute>();
            foreach (Attribute att in baseColl)
            {
                DesignerAttribute desAtt = att as DesignerAttribute;
                if (desAtt != null
                    && desAtt.DesignerBaseTypeName.StartsWith(
                    "System.ComponentModel.Design.IDesigner"))
                {
                    System.ComponentModel.Design.ITypeResolutionService rts = null;
                    if (_provider != null)
                        rts = (System.ComponentModel.Design.ITypeResolutionService)
                            _provider.GetService(typeof(System.ComponentModel.Design.ITypeResolutionService));
                    // When the site's type resolution service cannot load the designer type, the
                    // attribute is swapped for the standard ControlDesigner; without a service or
                    // site the attribute is kept unchanged.
                    if (rts != null && rts.GetType(desAtt.DesignerTypeName) == null)
                    {
                        DesignerAttribute newAtt = new DesignerAttribute(
                            "System.Windows.Forms.Design.ControlDesigner, System.Design");
                        list.Add(newAtt);
                        continue;
                    }
                }
                list.Add(att);
            }
            return new AttributeCollection(list.ToArray());
        }
    }
    #endregion DesignerAttributeTypeDescriptor
}
