namespace App.Attributes
    {
    using System;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class |
        AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method |
        AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
    internal sealed class SingletonAttribute : System.Attribute
        {
        }
    }
namespace App.Model.Gradients
    {
    using System;
    using System.Reflection;

    /// <summary>
    /// General purpose tools.
    /// </summary>
    internal class HexColorParser
        {
        /// <summary>
        /// Returns color by its hex value.
        /// </summary>
        /// <param name="value">Hex color value.</param>
        /// <returns>Color instance defined by its hex value, or an empty color.</returns>
        public static System.Drawing.Color ParseHex(string value)
            {
            if (string.IsNullOrEmpty(value))
                {
                return System.Drawing.Color.Empty;
                }
            else
                {
                return
                    System.Drawing.Color.FromArgb(
                    System.Convert.ToInt32(value.Substring(0, 2), 16), System.Convert.ToInt32(value.Substring(2, 2), 16),
                    System.Convert.ToInt32(value.Substring(4, 2), 16));
                }
            }
        }
    }
namespace App.Model.Gradients
    {
    using System;
    using System.Runtime.CompilerServices;

    internal class ColorTriple
        {
        public System.Drawing.Color Primary = System.Drawing.Color.Empty;
        public System.Drawing.Color Secondary = System.Drawing.Color.Empty;
        public System.Drawing.Color Tertiary = System.Drawing.Color.Empty;
        }
    }
namespace App.Model.Gradients
    {
    using System;

    internal class ColorScheme
        {
        public FillStyle Fill1 = new FillStyle();
        public FillStyle Fill2 = new FillStyle();
        public FillStyle Fill3 = new FillStyle();
        public FillStyle Fill4 = new FillStyle();
        public FillStyle Fill5 = new FillStyle();
        public FillStyle Fill6 = new FillStyle();
        public FillStyle Fill7 = new FillStyle();
        public FillStyle Fill8 = new FillStyle();
        public System.Drawing.Color PrimaryColor = System.Drawing.Color.Empty;
        public System.Drawing.Color SecondaryColor = System.Drawing.Color.Empty;
        public System.Drawing.Color TertiaryColor = System.Drawing.Color.Empty;

        public ColorScheme()
            {
            SecondaryColor = HexColorParser.ParseHex("");
            TertiaryColor = HexColorParser.ParseHex("ededed");
            }
        }
    }
namespace App.Model.Gradients
    {
    using System;
    using System.Runtime.CompilerServices;

    internal class GradientStyle
        {
        public GradientFill First = new GradientFill();
        public GradientFill Second = new GradientFill();
        public System.Drawing.Color BaseColor = System.Drawing.Color.Empty;
        }
    }
namespace App.Model.Gradients
    {
    using System;

    internal class BrushSet
        {
        public BrushInfo First = new BrushInfo();
        public BrushInfo Second = new BrushInfo();
        public BrushInfo Third = new BrushInfo();
        }
    }
namespace App.Model.Gradients
    {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;

    /// <summary>
    /// Converter for ColorStop class which helps to serialize the class.
    /// </summary>
    internal class ColorStopConverter : TypeConverter
        {

        /// <summary>
        /// Initializes a new instance of the ColorStopConverter class.
        /// <seealso cref="T:System.ComponentModel.TypeConverter"/>
        /// </summary>
        public ColorStopConverter() : base()
            {
            }

        /// <summary>
        /// Determines if this converter can convert an object to the given destination type.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context. </param>
        /// <param name="destinationType">A Type that represents the type you want to convert to.</param>
        /// <returns>true if the conversion is supported; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
            return destinationType == typeof(InstanceDescriptor) || base.
                CanConvertTo(context, destinationType);
            }

        /// <summary>
        /// Converts the given object to another type.
        /// </summary>
        /// <returns>The converted object.</returns>
        /// <param name="context">An ITypeDescriptorContext that provides a format context. </param>
        /// <param name="culture">A CultureInfo object. If a null reference (Nothing in Visual Basic) is passed, the current culture
        /// is assumed.</param>
        /// <param name="value">The object to convert.</param>
        /// <param name="destinationType">The type to convert the value to.</param>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type
            destinationType)
            {
            if (destinationType == null)
                {
                throw new ArgumentNullException("destinationType");
                }
            if (destinationType == typeof(InstanceDescriptor) && value is ColorStop)
                {
                ColorStop stop = (ColorStop)value;
                Type[] types = null;
                System.Reflection.MemberInfo ctor = null;
                object[] args = null;

                types = new Type[]{typeof(System.Drawing.Color), typeof(float)};
                ctor = typeof(ColorStop).GetConstructor(types);
                args = new object[]{stop.GetColor(), stop.GetPosition()};

                if (ctor != null)
                    {
                    return new InstanceDescriptor(ctor, args);
                    }
                }
            return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
namespace App.Model.Gradients
    {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Collection class for the ColorStop type.
    /// </summary>
    internal class ColorStopCollection : System.Collections.CollectionBase
        {
        /// <summary>
        /// Initializes a new instance of the ColorStopCollection class, which is the default collection.
        /// </summary>
        public ColorStopCollection()
            : base()
            {
            }

        /// <summary>
        /// Adds a ColorStop to the end of the collection.
        /// </summary>
        /// <param name="stop">The ColorStop to be added to the end of the collection. </param>
        /// <returns>The position into which the new element was inserted.</returns>
        public int Add(ColorStop stop)
            {
            return List.Add(stop);
            }

        /// <summary>
        /// Copies the elements of an array to the end of the collection.
        /// </summary>
        /// <param name="stops">An array of type ColorStop containing the objects to add to the collection. The
        /// array itself can not be null, but it can contain elements that are null.</param>
        public void AddRange(ColorStop[] stops)
            {
            foreach (ColorStop stop in stops)
                {
                this.Add(stop);
                }
            }

        /// <summary>
        /// Gets a value indicating whether the collection contains the specified ColorStop.
        /// </summary>
        /// <param name="stop">The ColorStop to locate in the collection. The element to locate can be a null reference.</param>
        /// <returns>true if the collection contains the value; otherwise, false.</returns>
        public bool Contains(ColorStop stop)
            {
            return List.Contains(stop);
            }

        /// <summary>
        /// Adds the contents of another collection to the end of the collection.
        /// </summary>
        /// <param name="stops">A ColorStopCollection containing the objects to add to the collection.</param>
        public void AddRange(ColorStopCollection stops)
            {
            foreach (ColorStop stop in stops)
                {
                this.Add(stop);
                }
            }

        /// <summary>
        /// Copies the entire collection to a compatible one-dimensional Array, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from the ColorStopCollection.
        /// The array must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in the target array where copying begins.</param>
        public void CopyTo(ColorStop[] array, int index)
            {
            List.CopyTo(array, index);
            }

        /// <summary>
        /// Returns the index of a ColorStop in the collection. Returns -1 if not found.
        /// </summary>
        /// <param name="stop">The ColorStop to locate in the collection.</param>
        /// <returns>Specified ColorStop's index in the collection or -1 if not found.</returns>
        public int IndexOf(ColorStop stop)
            {
            return List.IndexOf(stop);
            }

        /// <summary>
        /// Inserts a ColorStop into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted. </param>
        /// <param name="stop">The ColorStop to insert. The value can be NULL.</param>
        public void Insert(int index, ColorStop stop)
            {
            List.Insert(index, stop);
            }

        /// <summary>
        /// Removes a specific ColorStop from the ColorStopCollection.
        /// </summary>
        /// <param name="stop">The ColorStop to remove from the ColorStopCollection.</param>
        public void Remove(ColorStop stop)
            {
            List.Remove(stop);
            }

        /// <summary>
        /// Gets or sets the ColorStop at a given index in the collection.
        /// </summary>
        public ColorStop this[int index]
            {
            get
                {
                return (ColorStop)(this.List[index]);
                }
            set
                {
                this.List[index] = value;
                }
            }

        /// <summary>
        /// Converts color stops collection into blend.
        /// </summary>
        /// <returns>Color stops collection converted into blend.</returns>
        public System.Drawing.Drawing2D.ColorBlend ToColorBlend()
            {
            ColorBlend blend = new ColorBlend();
            Color[] colors = new Color[this.Count];
            float[] positions = new float[this.Count];
            for (int i = 0; i < this.Count; i++)
                {
                ColorStop stop = this[i];
                colors[i] = stop.GetColor();
                positions[i] = stop.GetPosition();
                }
            blend.Colors = colors;
            blend.Positions = positions;
            return blend;
            }
        }
    }
namespace App.Model.Gradients
    {
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;

    internal class GradientSettings
        {
        public FillStyle Fill1;
        public FillStyle Fill2;
        public ColorStopCollection Stops1;
        public ColorStopCollection Stops2;
        public System.Drawing.Color Color1;
        public System.Drawing.Color Color2;
        public System.Drawing.Color Color3;
        public System.Drawing.Color Color4;
        public System.Drawing.Color Color5;
        public FillStyle Fill3;
        public FillStyle Fill4;
        public FillStyle Fill5;
        public FillStyle Fill6;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GradientSettings()
            {
            Fill1 = null;
            Fill3 = null;
            Fill6 = null;
            Fill2 = null;
            Fill4 = null;
            Fill5 = null;
            Stops1 = new ColorStopCollection();
            Color4 = System.Drawing.Color.Empty;
            Color5 = System.Drawing.Color.Empty;
            Color1 = System.Drawing.Color.Empty;
            Color2 = System.Drawing.Color.Empty;
            Color3 = System.Drawing.Color.Empty;
            Stops2 = new ColorStopCollection();
            }
        }
    }
namespace App.Model.Gradients
    {
    using System;
    using System.Runtime.CompilerServices;

    internal class BorderStyle2
        {
        public FillStyle First = new FillStyle();
        public FillStyle Second = new FillStyle();
        public System.Drawing.Color Color1 = System.Drawing.Color.Empty;
        public System.Drawing.Color Color2 = System.Drawing.Color.Empty;
        public System.Drawing.Color Color3 = System.Drawing.Color.Empty;
        }
    }
namespace App.Model.Gradients
    {
    using System;
    using System.Runtime.CompilerServices;

    internal class ButtonStyle
        {
        public BorderStyle2 First = new BorderStyle2();
        public BorderStyle2 Second = new BorderStyle2();
        public BorderStyle2 Third = new BorderStyle2();
        public FillStyle Fill1 = new FillStyle();
        public FillStyle Fill2 = new FillStyle();
        public System.Drawing.Color BaseColor = System.Drawing.Color.Empty;
        }
    }
namespace App.Model.Gradients
    {
    using System;
    using System.Runtime.CompilerServices;

    internal class LineStyle
        {
        public FillStyle First;
        public FillStyle Second;
        public System.Drawing.Color Color1 = System.Drawing.Color.Empty;
        public System.Drawing.Color Color2 = System.Drawing.Color.Empty;
        public System.Drawing.Color Color3 = System.Drawing.Color.Empty;
        }
    }
namespace App.Model.Gradients
    {
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;

    internal class ThemeColors
        {
        public LineStyle First = new LineStyle();
        public LineStyle Second = new LineStyle();
        public LineStyle Third = new LineStyle();

        public ThemeColors()
            {
            }
        }
    }
namespace App.Model.Gradients
    {
    using System;

    internal class ShadeSet
        {
        public Shade First = new Shade();
        public Shade Second = new Shade();
        public Shade Third = new Shade();

        /// <summary>
        /// Initializes a new instance of the ShadeSet class.
        /// </summary>
        public ShadeSet()
            {
            }
        }
    }
namespace App.Model.Gradients
    {
    using System;

    internal class FrameStyle
        {
        public FillStyle Fill1 = new FillStyle();
        public FillStyle Fill2 = new FillStyle();
        public FillStyle Fill3 = new FillStyle();
        public FillStyle Fill4 = new FillStyle();
        public System.Drawing.Color BaseColor = System.Drawing.Color.Empty;
        }
    }
namespace App.Model.Gradients
    {
    using System;

    internal class ToolbarSettings
        {
        public string Text = string.Empty;
        public int Value = 3;
        public FrameStyle Frame1 = new FrameStyle();
        public FrameStyle Frame2 = new FrameStyle();
        public FrameStyle Frame3 = new FrameStyle();
        public FrameStyle Frame4 = new FrameStyle();
        }
    }
namespace App.Attributes
    {
    using System;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
        AttributeTargets.Interface)]
    internal sealed class ClassOnlyAttribute : System.Attribute
        {
        }
    }
namespace App.Attributes
    {
    using System;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class |
        AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor |
        AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field |
        AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter |
        AttributeTargets.Delegate)]
    internal sealed class MarkerAttribute : System.Attribute
        {
        }
    }
namespace App.Attributes
    {
    using System;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
        AttributeTargets.Interface)]
    internal sealed class TypeMarkerAttribute : System.Attribute
        {
        }
    }
namespace App.Attributes
    {
    using System;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
        AttributeTargets.Interface)]
    internal sealed class TypeOnlyAttribute : System.Attribute
        {
        }
    }
namespace App.Attributes
    {
    using System;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class MethodMarkerAttribute : System.Attribute
        {
        }
    }
namespace App.Attributes
    {
    using System;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor |
        AttributeTargets.Method)]
    internal sealed class ConstructorMarkerAttribute : System.Attribute
        {
        }
    }
namespace App.Attributes
    {
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor |
        AttributeTargets.Method)]
    internal sealed class DeferredAttribute : System.Attribute
        {
        }
    }
namespace App.Attributes
    {
    using System;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
        AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
    internal sealed class KeyAttribute : System.Attribute
        {
        public KeyAttribute(string value)
            {
            }
        }
    }
namespace App.Attributes
    {
    using System;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
        AttributeTargets.Interface)]
    internal sealed class NamedAttribute : System.Attribute
        {
        public NamedAttribute(string value)
            {
            }
        }
    }
namespace App.Attributes
    {
    using System;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class |
        AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class EntryAttribute : System.Attribute
        {
        public EntryAttribute()
            {
            }
        }
    }
namespace App.Attributes
    {
    using System;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor |
        AttributeTargets.Method)]
    internal sealed class ConstructedAttribute : System.Attribute
        {
        }
    }
namespace App.Attributes
    {
    using System;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class |
        AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class AccessAttribute : System.Attribute
        {
        }
    }
