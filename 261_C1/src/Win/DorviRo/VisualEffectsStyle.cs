using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Localization;

using Ui.Util.VisualEffects;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// Represents a named set of visual effects settings.
    /// </summary>
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class VisualEffectsStyle
    {
        /// <summary>
        /// The painter holds every value; this class keeps only the key under which its settings
        /// are read and written, so two styles with the same name share all their values.
        /// </summary>
        SmartPainter _painter;
        string _name;

        ShadowStyle _shadow;
        LightStyle _light;
        EdgeStyle _edge;
        ColorOptions _colors;

        /// <summary>
        /// Each group gets a back reference to this style, so its properties read and write the
        /// same painter under the same name rather than keeping values of their own.
        /// </summary>
        internal VisualEffectsStyle(SmartPainter painter, string name)
        {
            _painter = painter;
            _name = name;

            // The groups are created once here and never replaced, so the getters below always
            // return the same instances and designer edits go straight to the painter.
            _shadow = new ShadowStyle(this);
            _light = new LightStyle(this);
            _edge = new EdgeStyle(this);
            _colors = new ColorOptions(this);
        }

        /// <summary>
        /// Gets style name.
        /// </summary>
        [C1Description("Gets style name.")]
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Enables effects.
        /// </summary>
        [C1Description("Enables effects.")]
        [C1Category("Appearance")]
        public bool Enabled
        {
            // Booleans are stored as numbers: any nonzero value reads as true, and the setter
            // writes only 1 or 0.
            get { return _painter.GetValue(_name, "Enabled") != 0; }
            set { _painter.SetValue(_name, "Enabled", value ? 1 : 0); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the size of elements depends on control size.
        /// </summary>
        [C1Description("Gets or sets a value indicating whether the size of elements depends on control size.")]
        public bool Scalable
        {
            get { return _painter.GetValue(_name, "Scalable") != 0; }
            set { _painter.SetValue(_name, "Scalable", value ? 1 : 0); }
        }

        /// <summary>
        /// Gets or sets a scale factor which is used to scale elements when Scalable property is true.
        /// </summary>
        [C1Description("Gets or sets a scale factor which is used to scale elements when Scalable property is true.")]
        public float ScaleEffect
        {

            // The value is read back from the painter each time, so a change made directly in the
            // painter under this name shows up here.
            get { return _painter.GetValue(_name, "ScaleEffect"); }
            set
            {
                // Out-of-range values are clamped rather than rejected: setting 1.5 stores 1 and
                // setting -0.2 stores 0, and no exception is raised.
                if (value < 0) value = 0;
                else if (value > 1) value = 1;
                _painter.SetValue(_name, "ScaleEffect", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the graphic elements can be grouped when rendering.
        /// </summary>
        [C1Description("Gets or sets a value indicating whether the graphic elements can be grouped when rendering.")]
        public bool GroupElements
        {
            get { return _painter.GetValue(_name, "GroupElements") != 0; }
            set { _painter.SetValue(_name, "GroupElements", value ? 1 : 0); }
        }

        /// <summary>
        /// Gets or sets the angle which is used during rendering.
        /// </summary>
        [C1Description("Gets or sets the angle which is used during rendering.")]
        [C1Category("Appearance")]
        public float Angle
        {

            get { return _painter.GetValue(_name, "Angle"); }
            set
            {
                // Clamped to -180..180, so 270 is stored as 180 and is not wrapped to -90.
                if (value < -180) value = -180;
                else if (value > 180) value = 180;
                _painter.SetValue(_name, "Angle", value);
            }
        }

        /// <summary>
        /// Gets the shadow settings for the style.
        /// </summary>
        [C1Description("Gets the shadow settings for the style.")]
        [C1Category("Styles")]
        public ShadowStyle Shadow
        {
            get { return _shadow; }
        }

        /// <summary>
        /// Gets the light settings for the style.
        /// </summary>
        [C1Description("Gets the light settings for the style.")]
        [C1Category("Styles")]
        public LightStyle Light
        {
            get { return _light; }
        }

        /// <summary>
        /// Gets the edge settings for the style.
        /// </summary>
        [C1Description("Gets the edge settings for the style.")]
        [C1Category("Styles")]
        public EdgeStyle Edge
        {
            get { return _edge; }
        }

        /// <summary>
        /// Gets color options for the style.
        /// </summary>
        [C1Description("Gets color options for the style.")]
        [C1Category("Styles")]
        public ColorOptions Colors
        {
            get { return _colors; }
        }
 
        //------------------------------------------------------------------------
        //Shadow class
        /// <summary>
        /// The shadow style defines parameters for shadow displayed under the chart elements. 
        /// </summary>
        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public class ShadowStyle
        {
            VisualEffectsStyle _style;

            internal ShadowStyle(VisualEffectsStyle style)
            {
                _style = style;
            }

            /// <summary>
            /// Gets or sets the shadow offset.
            /// </summary>
            [C1Description("Gets or sets the shadow offset.")]
            public float Offset
            {
                // Values in this group are keyed by the owning style's name, so they follow that
                // style's painter entry.
                get { return _style._painter.GetValue(_style._name, "Offset"); }
                set
                {
                    // Clamped to 0..5: setting 7 stores 5.
                    if (value < 0f) value = 0f;
                    else if (value > 5f) value = 5f;
                    _style._painter.SetValue(_style._name, "Offset", value);
                }
            }

            /// <summary>
            /// Gets or sets the shadow transparency.
            /// </summary>
            [C1Description("Gets or sets the shadow transparency.")]
            public int Transparency
            {
                // The painter returns a float; the cast to int truncates toward zero, so a stored
                // 12.9 reads back as 12.
                get { return (int)_style._painter.GetValue(_style._name, "Transparency"); }
                set
                {
                    // Clamped to 0..255, the range of an 8-bit alpha-like value: setting 300
                    // stores 255 and -5 stores 0.
                    if (value < 0) value = 0;
                    else if (value > 255) value = 255;
                    _style._painter.SetValue(_style._name, "Transparency", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the shadow has soft shape.
            /// </summary>
            [C1Description("Gets or sets a value indicating whether the shadow has soft shape.")]
            public  bool Soft
            {
                get { return _style._painter.GetValue(_style._name, "Soft") != 0; }
                set { _style._painter.SetValue(_style._name, "Soft", value ? 1 : 0); }
            }
        }


        //------------------------------------------------------------------------
        //Light class

        /// <summary>
        /// The ligth style properties. 
        /// </summary>
        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public class LightStyle
        {
            VisualEffectsStyle _style;

            internal LightStyle(VisualEffectsStyle style)
            {
                _style = style;
            }

            /// <summary>
            /// Gets or sets the light intensity.
            /// </summary>
            [C1Description("Gets or sets the light intensity.")]
            public float Intensity
            {
                get { return _style._painter.GetValue(_style._name, "Intensity"); }
                set
                {
                    if (value < 0f) value = 0f;
                    else if (value > 1f) value = 1f;
                    _style._painter.SetValue(_style._name, "Intensity", value);
                }
            }

            /// <summary>
            /// Gets or sets the light shape.
            /// </summary>
            [C1Description("Gets or sets the light shape.")]
            public LightShapeEnum Shape
            {
                // The enum is stored as its integer value; a stored number outside the defined
                // members still casts without error and yields an unnamed enum value.
                get { return (LightShapeEnum)(int)_style._painter.GetValue(_style._name, "Shape"); }
                // Enum values are not range-checked before storing, unlike the numeric properties
                // in this group.
                set { _style._painter.SetValue(_style._name, "Shape", (int)value); }
            }

            /// <summary>
            /// Gets or sets the light scale. When scale is less than one the light pattern is repeated through the element.
            /// </summary>
            [C1Description("Gets or sets the light scale. When scale is less than one the light pattern is repeated through the element.")]
            public float Scale
            {
                get { return _style._painter.GetValue(_style._name, "Scale"); }
                set
                {
                    // The lower bound is 0.1 rather than 0, so the scale can never reach zero:
                    // setting 0 or a negative value stores 0.1.
                    if (value < 0.1f) value = 0.1f;
                    else if (value > 1f) value = 1f;
                    _style._painter.SetValue(_style._name, "Scale", value);
                }
            }

            /// <summary>
            /// Gets or sets the position of light focus.
            /// </summary>
            [C1Description("Gets or sets the position of light focus.")]
            public float Focus
            {
                get { return _style._painter.GetValue(_style._name, "Focus"); }
                set
                {
                    // Focus, Shift and Size share the 0..1 range; a value such as 1.2 is stored as
                    // 1.
                    if (value < 0f) value = 0f;
                    else if (value > 1f) value = 1f;
                    _style._painter.SetValue(_style._name, "Focus", value);
                }
            }

            /// <summary>
            /// Gets or sets the light shift.
            /// </summary>
            [C1Description("Gets or sets the light shift.")]
            public float Shift
            {
                get { return _style._painter.GetValue(_style._name, "Shift"); }
                set
                {
                    if (value < 0f) value = 0f;
                    else if (value > 1f) value = 1f;
                    _style._painter.SetValue(_style._name, "Shift", value);
                }
            }

            /// <summary>
            /// Gets or sets the size of light spot.
            /// </summary>
            [C1Description("Gets or sets the size of light spot.")]
            public float Size
            {
                get { return _style._painter.GetValue(_style._name, "Size"); }
                set
                {
                    if (value < 0f) value = 0f;
                    else if (value > 1f) value = 1f;
                    _style._painter.SetValue(_style._name, "Size", value);
                }
            }

            /// <summary>
            /// Gets or sets the type of light gradient.
            /// </summary>
            [C1Description("Gets or sets the type of light gradient.")]
            public LightGradientEnum Gradient
            {
                // Stored as an integer like Shape; the float read from the painter is truncated
                // before the enum cast.
                get { return (LightGradientEnum)(int)_style._painter.GetValue(_style._name, "Gradient"); }
                set { _style._painter.SetValue(_style._name, "Gradient", (int)value); }
            }
        }

        //------------------------------------------------------------------------
        //Edge class

        /// <summary>
        /// The edge style properties. 
        /// </summary>
        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public class EdgeStyle
        {
            VisualEffectsStyle _style;

            internal EdgeStyle(VisualEffectsStyle style)
            {
                _style = style;
            }

            /// <summary>
            /// Gets or sets the width of element edge. When Scalable property is true it is measured in relative units, otherwise - in pixels.
            /// </summary>
            [C1Description("Gets or sets the width of element edge. When Scalable property is true it is measured in relative units, otherwise - in pixels.")]
            public float Width
            {
                get { return _style._painter.GetValue(_style._name, "Width"); }
                set
                {
                    // Clamped to 0..2 whether Scalable is true or false, so the same limit applies
                    // to relative units and to pixels.
                    if (value < 0f) value = 0f;
                    else if (value > 2f) value = 2f;
                    _style._painter.SetValue(_style._name, "Width", value);
                }
            }


            /// <summary>
            /// Gets or sets the radius rounding for rectangular elements. When Scalable property is true it is measured in relative units, otherwise - in pixels.
            /// </summary>
            [C1Description("Gets or sets the radius rounding for rectangular elements. When Scalable property is true it is measured in relative units, otherwise - in pixels.")]
            public float Rounding
            {
                get { return _style._painter.GetValue(_style._name, "Rounding"); }
                set
                {
                    // Clamped to 0..5 in either unit, so 8 stores 5 whatever Scalable is set to.
                    if (value < 0f) value = 0f;
                    else if (value > 5f) value = 5f;
                    _style._painter.SetValue(_style._name, "Rounding", value);
                }
            }
        }

        //---------------------------------------------------------------------
        //ColorOptions class

        /// <summary>
        /// The color options for VisualEffectsStyle. 
        /// </summary>
        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public class ColorOptions
        {
            VisualEffectsStyle _style;

            internal ColorOptions(VisualEffectsStyle style)
            {
                _style = style;
            }

            /// <summary>
            /// Gets or sets the brightness adjustment from -100 to 100.
            /// </summary>
            [C1Description("Gets or sets the brightness adjustment from -100 to 100.")]
            public int Brightness
            {
                // Reads truncate toward zero, so a stored -3.7 reads back as -3.
                get { return (int)_style._painter.GetValue(_style._name, "Brightness"); }
                set
                {
                    // Clamped to -100..100: setting 150 stores 100 and -150 stores -100.
                    if (value < -100) value = -100;
                    else if (value > 100) value = 100;
                    _style._painter.SetValue(_style._name, "Brightness", value);
                }
            }

            /// <summary>
            /// Gets or sets the saturation adjustment from -100 to 100.
            /// </summary>
            [C1Description("Gets or sets the saturation adjustment from -100 to 100.")]
            public int Saturation
            {
                get { return (int)_style._painter.GetValue(_style._name, "Saturation"); }
                set
                {
                    // Same -100..100 clamp as Brightness.
                    if (value < -100) value = -100;
                    else if (value > 100) value = 100;
                    _style._painter.SetValue(_style._name, "Saturation", value);
                }
            }

            /// <summary>
            /// Gets or sets the color hue shift from 0 to 359.
            /// </summary>
            [C1Description("Gets or sets the color hue shift from 0 to 359.")]
            public int HueShift
            {
                get { return (int)_style._painter.GetValue(_style._name, "HueShift"); }
                set
                {
                    // Clamped to 0..359 rather than taken modulo 360, so 360 stores 359 and -10
                    // stores 0 instead of wrapping to 350.
                    if (value < 0) value = 0;
                    else if (value > 359) value = 359;
                    _style._painter.SetValue(_style._name, "HueShift", value);
                }
            }
        }
    }
}
