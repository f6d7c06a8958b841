/*
 * Builds HTML image-map AREA tags for chart regions, and supplies the design-time pieces that edit
 * them, plus drawing and geometry helpers. A baseMapArea subclass supplies coordinates through
 * _Coords and a shape through Shape2. getHtmlArea joins the shape name, the quoted coordinates and
 * optional HREF, TITLE and raw attribute text, each first passed through the area's KeywordMap so
 * placeholders become values. CoordsConverter and CoordsEditor turn coordinate arrays into comma
 * text and back, while MapAreaCollectionEditor limits which properties and removals the collection
 * dialog offers. DrawingHelper computes polygon outlines for arcs, rings and segments, encodes
 * images to bytes and converts web units to pixels.
 */
#region Imports

using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Web;
using C1.Util.Localization;

#endregion

namespace C1.Web.MiviToBase
{
    #region Various internal classes

    /// <summary>
    /// Marks the properties that are editable for default map areas.
    /// </summary>
    public class DefaultMapAreaAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="DefaultMapAreaAttribute"/> class.
        /// </summary>
        public DefaultMapAreaAttribute()
        {
        }
    }

    /// <summary>
    /// Holds keyword-to-value pairs for one map area and substitutes them into text. Keys are
    /// matched as plain substrings, and setting an existing key through the indexer replaces its
    /// value.
    /// </summary>
    internal class KeywordMap
    {
        internal object this[string accessor]
        {
            get
            {
                return _dict[accessor];
            }
            set
            {
                _dict[accessor] = value;
            }
        }

        /// <summary>
        /// Rewrites each key found in src into a numbered format item, then lets String.Format
        /// insert the values. The first pass only counts matching keys to size the argument array,
        /// and the second pass fills the slots in table order. A key is replaced by a bare digit,
        /// so it becomes a format item only if the key itself carries braces: with key "{V}" mapped
        /// to 7, "v={V}" becomes "v={0}" and then "v=7". Text with no matching key is returned
        /// unchanged.
        /// </summary>
        internal string ReplaceKeywords(string src)
        {
            string dest = src;
            int max = 0;
            foreach (string accessor in _dict.Keys)
            {
                if (dest.IndexOf(accessor) != -1)
                {
                    max++;
                }
            }
            if (max > 0)
            {
                object[] args = (object[])Array.CreateInstance(typeof(object), max);
                max = 0;
                foreach (string accessor in _dict.Keys)
                {
                    if (dest.IndexOf(accessor) != -1)
                    {
                        args[max] = _dict[accessor];
                        dest = dest.Replace(accessor, max.ToString());
                        max++;
                    }
                }
                // If formatting throws, for example on a brace that is not a valid format item,
                // the exception is dropped. The text with keys already turned into index digits is
                // then returned.
                try
                {
                    dest = String.Format(dest, args);
                }
                catch (Exception)
                {
                }
            }
            return dest;
        }

        private Hashtable _dict = new Hashtable();
    }

    #endregion Various internal classes

    #region ** baseMapArea
    /// <summary>
    /// Represents base map area object for web chart.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class baseMapArea
    {
        #region ** fields
        /// <summary>
        /// Marks an area as changed even when HRef, Tooltip and Attributes are all empty; while it
        /// is true, IsEmpty reports false.
        /// </summary>
        internal bool IsCustomized = false;
        internal KeywordMap Keywords
        {
            get { return KeywordStore; }
        }
        #endregion ** fields

        #region ** constructor

        /// <summary>
        /// Initializes a new instance of a <see cref="baseMapArea"/> class.
        /// </summary>
        public baseMapArea()
        {
        }

        /// <summary>
        /// Stores the name that ToString later returns for this area.
        /// </summary>
        internal baseMapArea(string name)
        {
            Label = name;
        }

        #endregion ** constructor

        #region ** instance variables
        internal string HRefText = String.Empty;
        internal string TooltipText = String.Empty;
        internal string AttributeText = String.Empty;
        internal string Label = String.Empty;

        /// <summary>
        /// Keyword values used by _HRefStr, _ToolTipStr and _AttrStr; each area owns its own map.
        /// </summary>
        internal KeywordMap KeywordStore = new KeywordMap();
        /// <summary>
        /// Chooses the SHAPE keyword written by _ShapeStr: Mode2 gives circle, Mode3 gives poly,
        /// and every other value gives rect.
        /// </summary>
        internal ChartDisplayMode Shape2;
        #endregion ** instance variables

        #region ** public properties

        /// <summary>
        /// Gets or sets the value for the href attribute.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue("")]
        [DefaultMapArea]
        public string HRef
        {
            get { return HRefText; }
            set { HRefText = value; }
        }

        /// <summary>
        /// Gets or sets the string shown as an area ToolTip.
        /// </summary>
        [DefaultValue("")]
        [DefaultMapArea]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string Tooltip
        {
            get { return TooltipText; }
            set { TooltipText = value; }
        }

        /// <summary>
        /// Gets or sets string for additional custom attributes.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultMapArea]
        [DefaultValue("")]
        public string Attributes
        {
            get { return AttributeText; }
            set { AttributeText = value; }
        }

        /// <summary>
        /// Indicates whether the area is empty.
        /// </summary>
        [DefaultMapArea]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsEmpty
        {
            // An area counts as empty only when all three text properties are zero-length and it
            // is not flagged as customized.
            get { return (HRef.Length == 0 && Tooltip.Length == 0 && Attributes.Length == 0) && !IsCustomized; }
        }
        #endregion ** public properties

        #region ** object model
        /// <summary>
        /// Returns the name of the area.
        /// </summary>
        /// <returns>The name of the area.</returns>
        public override string ToString() { return Label; }

        /// <summary>
        /// Gets coords array.
        /// </summary>
        internal virtual int[] _Coords
        {
            get
            {
                // The base class has no geometry, so getHtmlArea emits nothing for it; subclasses
                // override this with their coordinate list.
                return null;
            }
        }

        private string _ShapeStr
        {
            get
            {
                switch (Shape2)
                {
                    case ChartDisplayMode.Mode2:
                        return "circle";
                    case ChartDisplayMode.Mode3:
                        return "poly";
                    case ChartDisplayMode.Mode1:
                    default:
                        return "rect";
                }
            }
        }

        private string _CoordsStr
        {
            get
            {
                // Joins the coordinates with commas and wraps them in double quotes, so {10,20,5}
                // gives "10,20,5" with the quotes included. A null array gives an empty string,
                // which getHtmlArea treats as no area, while a zero-length array still gives a
                // pair of quotes.
                string coordsStr = string.Empty;
                int[] coords = _Coords;

                if (coords != null)
                {
                    for (int i = 0; i < coords.Length; i++)
                    {
                        if (i != 0)
                            coordsStr += ",";
                        coordsStr += coords[i].ToString();
                    }

                    return "\"" + coordsStr + "\"";
                }

                return coordsStr;
            }
        }

        private string _HRefStr
        {
            get
            {
                if (!string.IsNullOrEmpty(HRef))
                {
                    string href = Keywords.ReplaceKeywords(HRef);
                    // An href containing "javascript:" is written without HTML encoding. Any other
                    // href is HTML-encoded, so characters such as & become entities inside the
                    // attribute.
                    if (href.IndexOf("javascript:") < 0)
                        href = HttpUtility.HtmlEncode(href);
                    return " HREF=\"" + href + "\"";
                }
                return string.Empty;
            }
        }

        private string _ToolTipStr
        {
            get
            {
                if (!string.IsNullOrEmpty(Tooltip))
                {
                    string tooltip = Keywords.ReplaceKeywords(Tooltip);
                    // The tooltip is HTML-encoded after keyword substitution, so substituted
                    // values are encoded as well.
                    tooltip = HttpUtility.HtmlEncode(tooltip);
                    return " TITLE=\"" + tooltip + "\"";
                }
                return string.Empty;
            }
        }

        private string _AttrStr
        {
            get
            {
                // Attribute text is written verbatim after keyword substitution, with one leading
                // space so it follows the previous attribute.
                if (!string.IsNullOrEmpty(Attributes))
                    return " " + Keywords.ReplaceKeywords(Attributes);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns AREA tag.
        /// </summary>
        /// <returns></returns>
        protected string getHtmlArea()
        {
            // Coordinates are computed first because an area without them yields no tag at all.
            // Example: Shape2 Mode2, coords {10,20,5}, HRef "a.aspx?x=1&y=2" and no tooltip give
            // <AREA SHAPE=circle COORDS="10,20,5" HREF="a.aspx?x=1&amp;y=2">.
            string coordsStr = _CoordsStr;

            if (!string.IsNullOrEmpty(coordsStr))
                return string.Format("<AREA SHAPE={0} COORDS={1}{2}{3}{4}>"
                    , _ShapeStr
                    , coordsStr
                    , _HRefStr
                    , _ToolTipStr
                    , _AttrStr
                    );
            return String.Empty;
        }

        #endregion ** object model
    }
    #endregion ** baseMapArea

    #region Internal use classes

    /// <summary>
    /// Provides string to array conversion for Rectangle and Poly areas.
    /// </summary>
    public class CoordsConverter : ArrayConverter
    {
        /// <summary>
        /// Writes the array as comma-separated integers with no spaces, so {1,2,3} becomes "1,2,3".
        /// Null or zero-length arrays give an empty string, which ParseCoords reads back as null.
        /// </summary>
        internal static string FormatCoords( int[] coords )
        {
            string res = string.Empty;
            if (coords != null)
            {
                for (int i = 0; i < coords.Length; i++)
                {
                    if (i == 0)
                    {
                        res += coords[i].ToString();
                    }
                    else
                    {
                        res = res + "," + coords[i].ToString();
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Reverses FormatCoords by splitting on commas and parsing each piece as an Int32. Null or
        /// empty text yields null rather than an empty array. Any piece that does not parse, such
        /// as the empty piece left by the trailing comma in "1,2,", makes the whole call fail with
        /// a FormatException carrying a localized message.
        /// </summary>
        internal static int[] ParseCoords(string res)
        {
            if (string.IsNullOrEmpty(res))
                return null;

            try
            {
                string[] stringArr = res.Split(new char[] { ',' });
                int[] arr = (int[])Array.CreateInstance(typeof(int), stringArr.Length);
                for (int i = 0; i < arr.Length; i++)
                    arr[i] = Int32.Parse(stringArr[i]);
                return arr;
            }
            catch (Exception)
            {
                throw new FormatException(LocalizedText.GetString("Invalid string format."));
            }
        }

        /// <summary>
        /// Overloads a ConvertFrom function.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string input is handled here; other source types fall back to the
            // ArrayConverter rules.
            if (sourceType.Equals(typeof(string)))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Overloads a ConvertFrom function.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
                return ParseCoords((string)value);
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Overloads a ConvertTo function.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // The value must be an int array when converting to string. A null value goes to the
            // base converter instead of producing an empty string.
            if (destinationType.Equals(typeof(string)) && value != null)
                return FormatCoords((int[])value);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Provides editing of the coords array.
    /// </summary>
    public class CoordsEditor : ArrayEditor
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="CoordsEditor"/> class.
        /// </summary>
        /// <param name="t"></param>
        public CoordsEditor(Type t)
            : base(t)
        {
        }

        /// <summary>
        /// Sets the specified items to the edited array.
        /// </summary>
        /// <param name="editValue"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override object SetItems(object editValue, object[] value)
        {
            // With no existing array to update, the edited items are returned as a new int array.
            if (editValue != null)
                return base.SetItems(editValue, value);
            if (value == null)
                return null;
            // Builds a fresh int array from the edited items, converting each one with the
            // invariant culture. An item that cannot be converted makes Convert.ToInt32 throw.
            int[] result = new int[value.Length];
            for (int i = 0; i < value.Length; i++)
                result[i] = Convert.ToInt32(value[i], System.Globalization.CultureInfo.InvariantCulture);
            return result;
        }
    }

    /// <summary>
    /// Design-time collection editor for map areas. For default areas it shows only properties
    /// marked with DefaultMapAreaAttribute, and for custom areas it shows all of them. It also
    /// hides reordering and lets only custom areas be removed. Types are recognized by their names,
    /// and members are reached by reflection rather than through typed references.
    /// </summary>
    internal class MapAreaCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// Property grid of the open collection form, captured in CreateCollectionForm and used by
        /// HandleSelectedObjectsChanged.
        /// </summary>
        private PropertyGrid _propGrid;
        /// <summary>
        /// Filter holding one DefaultMapAreaAttribute instance; it stays null when that attribute
        /// type is not found in the collection type's assembly.
        /// </summary>
        private AttributeCollection _amc;

        private void _initAttributesCollection(Type type)
        {
            // Looks the attribute up by full name in the assembly that defines the edited
            // collection type, and creates it with non-public constructors allowed.
            Type defaultMapAreaAttributeType = type.Assembly.GetType("C1.Web.MiviToBase.DefaultMapAreaAttribute");
            if (defaultMapAreaAttributeType != null)
            {
                object attr = Activator.CreateInstance(defaultMapAreaAttributeType, true);
                _amc = new AttributeCollection(new Attribute[] { (Attribute)attr });
            }
        }

        public MapAreaCollectionEditor(Type ctype)
            : base(ctype)
        {
            _initAttributesCollection(ctype);
        }
        
        private bool _IsMapAreaElement(object value)
        {
            bool res = false;
            if (value != null)
            {
                Type t = value.GetType();
                // Matches only a type named baseChartMapArea or one whose direct base has that
                // name; a class two levels below it is not recognized.
                res = t.BaseType.Name.Equals("baseChartMapArea") || t.Name.Equals("baseChartMapArea");
            }
            return res;
        }

        private bool _IsMapAreaCollection(object value)
        {
            bool res = false;
            if (value != null)
            {
                Type t = value.GetType();
                res = t.BaseType.Name.Equals("baseMapAreaCollection") || t.Name.Equals("baseMapAreaCollection");
            }
            return res;
        }

        private bool _IsMapAreaCustom(object value)
        {
            bool res = false;
            if (value != null)
            {
                // IsCustom is read through reflection on the runtime type. The area counts as
                // custom only when the property exists and returns boolean true.
                PropertyInfo piIsCustom = value.GetType().GetProperty("IsCustom");
                if (piIsCustom != null)
                {
                    object isCustom = piIsCustom.GetValue(value, null);
                    res = isCustom != null && isCustom is bool && (bool)isCustom;
                }
            }
            return res;
        }

        protected override bool CanRemoveInstance(object value)
        {
            // Removal is offered only for custom map area elements, so default areas stay in the
            // collection.
            return _IsMapAreaElement(value) && _IsMapAreaCustom(value);
        }

        protected override bool CanSelectMultipleInstances()
        {
            // With multiple selection disabled, the grid's SelectedObject is the only edited item,
            // and that is what HandleSelectedObjectsChanged inspects.
            return false;
        }

        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm collectionForm = base.CreateCollectionForm();

            // Child controls of the standard collection form are found by name. The up and down
            // buttons are hidden so items cannot be reordered, and the property grid gets the
            // default-area filter and a selection handler. Controls with other names are left as
            // they are.
            foreach (Control ctrl in collectionForm.Controls)
            {
                switch (ctrl.Name)
                {
                    case "upButton":
                    case "downButton":
                        ctrl.Visible = false;
                        break;
                    case "propertyBrowser":
                        _propGrid = (PropertyGrid)ctrl;
                        _propGrid.BrowsableAttributes = _amc;
                        _propGrid.SelectedObjectsChanged += new EventHandler(HandleSelectedObjectsChanged);
                        break;
                }
            }

            return collectionForm;
        }

        private void HandleSelectedObjectsChanged(object sender, EventArgs e)
        {
            object propGridCurrentObject = _propGrid.SelectedObject;
            if (_IsMapAreaElement(propGridCurrentObject))
            {
                // Custom areas get the filter cleared so all their properties show, while default
                // areas get the DefaultMapArea filter back. A selection that is not a map area
                // leaves the current filter unchanged.
                _propGrid.BrowsableAttributes = _IsMapAreaCustom(propGridCurrentObject) ? null : _amc;
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (_IsMapAreaCollection(value))
            {
                BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                // Before the dialog opens, initializeDefaultElements is looked up with any
                // visibility, first on the base type and then on the runtime type. It is called
                // with no arguments so the default areas exist when editing starts; if neither
                // type has it, editing proceeds without that step.
                MethodInfo mi = value.GetType().BaseType.GetMethod("initializeDefaultElements", bf);
                if (mi == null)
                {
                    mi = value.GetType().GetMethod("initializeDefaultElements", bf);
                }
                if (mi != null)
                {
                    mi.Invoke(value, null);
                }
            }

            return base.EditValue(context, provider, value);
        }
    }

    /// <summary>
    /// Provides the image formats available for the chart image.
    /// </summary>
    public class ImageFormatConverter : System.Drawing.ImageFormatConverter
    {
        /// <summary>
        /// Returns the standard values collection
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Restricts the design-time drop-down to GIF, JPEG and PNG instead of the base
            // converter's list.
            return new StandardValuesCollection(
                new ImageFormat[] { ImageFormat.Gif, ImageFormat.Jpeg, ImageFormat.Png });
        }
    }

    /// <summary>
    /// Provides conversion for object types.
    /// </summary>
    public class WebChartExpandableObjectConverter : System.ComponentModel.ExpandableObjectConverter
    {
        #region object model
        /// <summary>
        /// Determines whether object type should be Browsable or not.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="attrs"></param>
        /// <returns></returns>
        protected internal virtual bool isBrowsable(ITypeDescriptorContext context, Attribute[] attrs)
        {
            // Returns true only when a context exists and the filter array contains a
            // BrowsableAttribute set to true. A null context, a null array, or an array holding
            // only Browsable(false) gives false.
            bool res = false;
            if (context != null && attrs != null)
            {
                foreach (Attribute attr in attrs)
                {
                    if (attr is BrowsableAttribute && ((BrowsableAttribute)attr).Browsable)
                    {
                        res = true;
                        break;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Gets all properties of specified type.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        /// <param name="attrs"></param>
        /// <returns></returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attrs)
        {
            if (isBrowsable(context, attrs) && value != null)
            {
                // TooltipText is always hidden. The object can add more names through a
                // parameterless GetHiddenProperties method of any visibility that returns
                // string[], and that result is appended to this list.
                string[] hiddenProps = new string[] { "TooltipText" };

                BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                MethodInfo mi = value.GetType().GetMethod("GetHiddenProperties", bf);
                if (mi != null && mi.ReturnType == typeof(string[]))
                {
                    string[] hp2 = (string[])mi.Invoke(value, null);
                    if (hp2 != null && hp2.Length > 0)
                    {
                        string[] newHP = new string[hiddenProps.Length + hp2.Length];
                        Array.Copy(hiddenProps, newHP, hiddenProps.Length);
                        Array.Copy(hp2, 0, newHP, hiddenProps.Length, hp2.Length);
                        hiddenProps = newHP;
                    }
                }
                PropertyDescriptorCollection res = new PropertyDescriptorCollection(null);
                // Properties are fetched with the same attribute filter and copied unless their
                // name is in the hidden list; matching is by exact, case-sensitive name.
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(value, attrs))
                {
                    if (Array.IndexOf(hiddenProps, pd.Name) < 0)
                        res.Add(pd);
                }
                return res;
            }
            // Without a browsable filter or a value, the standard expandable listing is returned
            // unfiltered.
            return base.GetProperties(context, value, attrs);
        }

        /// <summary>
        /// Indicates whether this converter provides support for property.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        #endregion
    }

    #region Rendering helper
    /// <summary>
    /// Static routines for image encoding, arc and ellipse polygons, unit conversion and
    /// rounded-rectangle drawing. Public angle arguments are in degrees, and computed coordinates
    /// are truncated to integers through DoubleToInt.
    /// </summary>
    internal class DrawingHelper
    {
        /// <summary>
        /// Encodes the image into a new byte array. bResult_ is cleared first, so if encoding
        /// throws the caller is left with null. JPEG goes through the JPEG codec with the given
        /// quality, and other formats use Image.Save for imgf.
        /// </summary>
        public static void SaveImageToBytes(Image image, ref byte[] bResult_, ImageFormat imgf, int quality)
        {
            bResult_ = null;
            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream();
                {
                    if (imgf.Equals(ImageFormat.Jpeg))
                    {
                        EncoderParameters parms = new EncoderParameters(1);
                        parms.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
                        image.Save(ms, GetEncoderInfo("image/jpeg"), parms);
                    }
                    else
                        image.Save(ms, imgf);
                }

                // The stream is rewound and copied out whole. Closing it here and nulling the
                // local stops the finally block from closing it twice, while an exception before
                // this point still gets the stream closed there.
                ms.Seek(0, SeekOrigin.Begin);
                int len = (int)ms.Length;
                byte[] bytes = new byte[len];
                ms.Read(bytes, 0, len);
                ms.Close();
                ms = null;
                bResult_ = bytes;
            }
            finally
            {
                if (ms != null)
                    ms.Close();
            }
        }

        /// <summary>
        /// Saves jpeg representation of the image to the fname file.
        /// </summary>
        /// <param name="image"></param>
        /// <param name="fname"></param>
        /// <param name="quality"></param>
        public static void SaveJpeg(Image image, String fname, int quality)
        {
            EncoderParameters parms = new EncoderParameters(1);
            parms.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
            image.Save(fname, GetEncoderInfo("image/jpeg"), parms);
        }

        /// <summary>
        /// Searches the installed GDI+ encoders by exact MIME type and returns null if none
        /// matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < encoders.Length; ++i)
            {
                if (encoders[i].MimeType == mimeType)
                    return encoders[i];
            }
            return null;
        }

        public static bool IsEmptyString(string s)
        {
            return (s == null || s.Length == 0);
        }

        /// <summary>
        /// Shortcut for a circular arc: both radii equal, 15-degree steps, and arg -1. Unless the
        /// span is a full circle, arg -1 adds the center as the first point, so the result outlines
        /// a pie slice.
        /// </summary>
        public static Point[] GetArcPoints(Point center, int angle1, int angle2, int radius)
        {
            return GetArcPointsFull(center, angle1, angle2, radius, radius, 15, -1);
        }

        /// <summary>
        /// Same defaults as GetArcPoints but with separate radii; the variant below also passes arg
        /// through as an inner radius.
        /// </summary>
        public static Point[] GetArcPointsWithRadii(Point center, int angle1, int angle2, int xradius, int yradius)
        {
            return GetArcPointsFull(center, angle1, angle2, xradius, yradius, 15, -1);
        }

        public static Point[] GetArcPointsByAngle(Point center, int angle1, int angle2, int xradius, int yradius, int arg)
        {
            return GetArcPointsFull(center, angle1, angle2, xradius, yradius, 15, arg);
        }

        /// <summary>
        /// Returns polygon points along an arc from angle1 to angle2 degrees. A nonzero span that
        /// is a multiple of 360 becomes a full circle from 0 to 360, a reversed pair is swapped,
        /// and a span over 360 is reduced modulo 360. The span is cut into steps of minAngle
        /// degrees, with at least one step. When arg lies outside 0..xradius the center is
        /// prepended for a pie slice. Strictly inside that range arg adds an inner arc of that
        /// radius, walked backwards, for a ring sector. Exactly 0 or xradius gives the bare arc.
        /// </summary>
        public static Point[] GetArcPointsFull(Point center, int angle1, int angle2, int xradius, int yradius, int minAngle, int arg)
        {
            if (minAngle <= 0)
                throw new System.ArgumentException(LocalizedText.GetString("Minimal angle should be positive"));

            bool complete = false;
            int shift = 2;
            int arg2 = arg;
            if (angle2 != angle1 && ((angle2 - angle1) % 360 == 0))
            {
                angle1 = 0;
                angle2 = 360;
                complete = true;
                shift = 1;
            }
            else if (angle2 < angle1)
            {
                int tmp = angle2;
                angle2 = angle1;
                angle1 = tmp;
            }
            if (!complete)
                angle2 = angle1 + ((angle2 - angle1) % 360);
            //number of segments
            int segments = (angle2 - angle1) / minAngle;
            if (segments == 0)
                segments = 1;
            // A ring sector doubles the slot count: the front half holds the outer arc and the
            // back half the inner arc.
            if (arg < xradius && arg > 0)
                segments += segments;
            // Example: 0 to 90 with radius 100, minAngle 15 and arg -1 gives 6 segments and 8
            // slots. The center goes at index 0 and arc points every 15 degrees at indexes 1 to 7;
            // a full circle needs only one extra slot because it has no center.
            Point[] ret = (Point[])Array.CreateInstance(typeof(Point), segments + shift);
            //main coords part
            double angleIncrement = (double)(angle2 - angle1) / segments;
            int k = 0;
            if (!complete)
            {
                if (arg > xradius || arg < 0)
                {
                    ret[0] = center;
                    k = 1;
                }
            }
            //in case of ratio != 1
            if (xradius != yradius)
            {
                // For unequal radii, both angles become the ellipse's own parameter angles, so the
                // end points lie on the rays at angle1 and angle2; these are truncated to whole
                // degrees. The inner radius is scaled by yradius/xradius to keep the same shape.
                // The increment is recomputed and kept at no less than one degree.
                double ratio = (double)xradius / (double)yradius;
                arg2 = DoubleToInt((double)(arg * yradius) / (double)xradius);
                angle1 = DoubleToInt(EllipseAngle(angle1 * DegreesToRadians, ratio) * RadiansToDegrees);
                angle2 = DoubleToInt(EllipseAngle(angle2 * DegreesToRadians, ratio) * RadiansToDegrees);
                if (angle2 < angle1)
                    angle2 += 360;
                angleIncrement = (double)(angle2 - angle1) / segments;
                if (angleIncrement < 1)
                    angleIncrement = 1;
            }
            // With a ring the step is doubled, so the loop fills only the outer half and mirrors
            // each inner point from the end. For 0 to 90, radius 100 and arg 50 there are 12
            // segments and 14 slots; with a step of 15, outer points go at 0 to 6 and inner points
            // at 13 to 7.
            if (arg < xradius && arg > 0)
                angleIncrement += angleIncrement;

            for (double angle = angle1; angle <= angle2; angle += angleIncrement)
            {
                // Guards against floating-point steps producing one more angle than there are
                // slots.
                if (k >= ret.Length)
                    break;
                ret[k].X = center.X + DoubleToInt(xradius * Math.Cos(angle * DegreesToRadians));
                ret[k].Y = center.Y + DoubleToInt(yradius * Math.Sin(angle * DegreesToRadians));
                if (arg < xradius && arg > 0)
                {
                    int ik = ret.Length - 1 - k;
                    ret[ik].X = center.X + DoubleToInt(arg * Math.Cos(angle * DegreesToRadians));
                    ret[ik].Y = center.Y + DoubleToInt(arg2 * Math.Sin(angle * DegreesToRadians));
                }
                k++;
            }
            // When the loop stopped one slot short, the last slot gets the outer end point at
            // angle2 so the arc reaches its end.
            if (k == ret.Length - 1)
            {
                ret[k].X = center.X + DoubleToInt(xradius * Math.Cos(angle2 * DegreesToRadians));
                ret[k].Y = center.Y + DoubleToInt(yradius * Math.Sin(angle2 * DegreesToRadians));
            }
            //final part
            if (arg < xradius && arg > 0)
            {
                // For a ring, the two middle slots are overwritten with the outer and inner end
                // points at angle2, which joins the arcs; in the 14-slot example these are indexes
                // 6 and 7.
                int i = ret.Length / 2 - 1;
                ret[i].X = center.X + DoubleToInt(xradius * Math.Cos(angle2 * DegreesToRadians));
                ret[i].Y = center.Y + DoubleToInt(yradius * Math.Sin(angle2 * DegreesToRadians));
                i++;
                ret[i].X = center.X + DoubleToInt(arg * Math.Cos(angle2 * DegreesToRadians));
                ret[i].Y = center.Y + DoubleToInt(arg2 * Math.Sin(angle2 * DegreesToRadians));
            }
            return ret;
        }

        /// <summary>
        /// Converts a direction angle a, in radians, into the parameter t of the ellipse x = xr·cos
        /// t, y = yr·sin t whose point lies on that ray, using tan t = ratio·tan a. a is first
        /// folded into 0..2π. The atan result is shifted by π for the second and third quadrants,
        /// and negative results are wrapped, so the result is in 0..2π.
        /// </summary>
        private static double EllipseAngle(double a, double ratio)
        {
            for (; a < 0; a += 2 * Math.PI) ;
            for (; a > 2 * Math.PI; a -= 2 * Math.PI) ;
            double ret = Math.Atan(ratio * Math.Tan(a));
            if ((a > Math.PI / 2) && (a <= 3 * Math.PI / 2))
                ret += Math.PI;
            if (ret < 0)
                ret += 2 * Math.PI;
            return ret;
        }

        public static int FloatToInt(float s)
        {
            return (int)s;
        }

        /// <summary>
        /// Casting truncates toward zero, so 2.9 gives 2 and -2.9 gives -2; coordinates here are
        /// cut this way rather than rounded to nearest.
        /// </summary>
        public static int DoubleToInt(double s)
        {
            return (int)s;
        }

        /// <summary>
        /// Generates a polygon covering a 45 degree segment of the ring
        /// between two circles with center at 'center'.
        /// Points number on each circle is equal to 45/angle + 1.
        /// </summary>
        /// <param name="center">Center of the circles.</param>
        /// <param name="xradius">Radius of the first circle.</param>
        /// <param name="yradius">Radius of the second circle.</param>
        /// <param name="angle">Cannot be equal to 0. Angle between each line segment of the polygon.</param>
        /// <param name="segment">Index of the 45 degree segment.</param>
        /// <returns></returns>
        public static Point[] GetEllipsePoints(Point center, int xradius, int yradius, int angle, int segment)
        {
            if (angle <= 0)
                throw new System.ArgumentException(LocalizedText.GetString("Minimal angle should be positive"));

            // The 45 degrees are split into whole steps no larger than angle. Angle 10 gives
            // number 4 and a step of 11.25, then number becomes 5 points per circle and the array
            // holds 10. The xradius circle fills indexes from the front and the yradius circle
            // from the back, so the polygon runs out along one arc and back along the other.
            int number = 45 / angle;
            double incrAngle = 45.0 / number;
            number++;
            Point[] ret = (Point[])Array.CreateInstance(typeof(Point), 2 * number);
            int i = 0;
            double x_, y_;
            int astart = 45 * segment, aend = astart + 45;
            for (double a = astart; a <= aend; a += incrAngle)
            {
                // Skips an extra iteration when accumulated floating-point error yields one angle
                // more than number.
                if (i >= number)
                    continue;
                y_ = Math.Sin(a * DegreesToRadians);
                x_ = Math.Cos(a * DegreesToRadians);
                ret[i].X = center.X + DoubleToInt(xradius * x_);
                ret[i].Y = center.Y + DoubleToInt(xradius * y_);
                ret[2 * number - i - 1].X = center.X + DoubleToInt(yradius * x_);
                ret[2 * number - i - 1].Y = center.Y + DoubleToInt(yradius * y_);
                i++;
            }
            //ensure last point
            y_ = Math.Sin((aend - 1) * DegreesToRadians);
            // The two middle points, where the arcs meet, are rewritten at one degree before the
            // segment end, whatever the loop stored there.
            x_ = Math.Cos((aend - 1) * DegreesToRadians);
            ret[number - 1].X = center.X + DoubleToInt(xradius * x_);
            ret[number - 1].Y = center.Y + DoubleToInt(xradius * y_);
            ret[number].X = center.X + DoubleToInt(yradius * x_);
            ret[number].Y = center.Y + DoubleToInt(yradius * y_);

            return ret;
        }

        public static int UnitToPixels(System.Web.UI.WebControls.Unit u)
        {
            // Converts at 96 pixels per inch, so 2.54 cm gives 96, 12 pt gives 16 and 1 pica gives
            // 16. Em and ex use fixed 16 and 8 pixels, and a percentage is multiplied by 6.4, so
            // 100% gives 640. Pixel values and any other unit pass through. The result is rounded
            // with Math.Round, which sends exact halves to the even neighbor.
            double ret = u.Value;
            switch (u.Type)
            {
                case System.Web.UI.WebControls.UnitType.Cm:
                    ret = ret * INCH / 2.54;
                    break;
                case System.Web.UI.WebControls.UnitType.Em:
                    ret = ret * 16;
                    break;
                case System.Web.UI.WebControls.UnitType.Ex:
                    ret = ret * 8;
                    break;
                case System.Web.UI.WebControls.UnitType.Inch:
                    ret = ret * INCH;
                    break;
                case System.Web.UI.WebControls.UnitType.Mm:
                    ret = ret * INCH / 25.4;
                    break;
                case System.Web.UI.WebControls.UnitType.Percentage:
                    ret = ret * 6.4;
                    break;
                case System.Web.UI.WebControls.UnitType.Pica:
                    ret = ret * INCH / 6;
                    break;
                case System.Web.UI.WebControls.UnitType.Point:
                    ret = ret * INCH / 72;
                    break;
                default:
                    break;
                case System.Web.UI.WebControls.UnitType.Pixel:
                    break;
            }
            return (int)Math.Round(ret);
        }

        public static void DrawRoundedRectangle(Graphics gr, Brush br, Pen pen, RectangleF r, int radius)
        {
            using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                // The outline runs clockwise from the top-left corner. Each corner is a 90-degree
                // arc in a square of side 2·radius, and the corners are joined by straight edges
                // inset by radius.
                int diam = radius * 2;

                path.AddArc(r.Left, r.Top, diam, diam, 180, 90);
                path.AddLine(r.Left + radius, r.Top, r.Right - radius, r.Top);

                path.AddArc(r.Right - diam, r.Top, diam, diam, 270, 90);
                path.AddLine(r.Right, r.Top + radius, r.Right, r.Bottom - radius);

                path.AddArc(r.Right - diam, r.Bottom - diam, diam, diam, 0, 90);
                path.AddLine(r.Right - radius, r.Bottom, r.Left + radius, r.Bottom);

                path.AddArc(r.Left, r.Bottom - diam, diam, diam, 90, 90);
                path.AddLine(r.Left, r.Bottom - radius, r.Left, r.Top + radius);

                // Anti-aliasing is switched on only for this drawing, and the previous mode is
                // restored afterwards. The fill is drawn before the outline so the pen stays on
                // top, and a null brush or pen skips that step.
                System.Drawing.Drawing2D.SmoothingMode oldMode = gr.SmoothingMode;
                gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                if (br != null) gr.FillPath(br, path);
                if (pen != null) gr.DrawPath(pen, path);

                gr.SmoothingMode = oldMode;
            }
        }
        /// <summary>
        /// Multiplying degrees by this value gives radians (π/180); RadiansToDegrees is its
        /// inverse.
        /// </summary>
        public static double DegreesToRadians = 0.017453292519943295769236907684886;
        public static double RadiansToDegrees = 57.295779513082320876798154814105;
        /// <summary>
        /// Pixels per inch used by UnitToPixels.
        /// </summary>
        private static double INCH = 96.0;
    }
    #endregion Rendering helper	
    #endregion Internal use classes
}
