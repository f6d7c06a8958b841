using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Represents a collection of text decorations. Provides formatting to a certain area in a document.
    /// </summary>
    [TypeConverter(typeof(C1TextDecorationCollectionConverter))]
    public class C1TextDecorationCollection : Collection<C1TextDecoration>
    {
        /// <summary>
        /// The name is kept but not used by ToString, which builds its text from the decoration
        /// locations.
        /// </summary>
        private string _name;

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public C1TextDecorationCollection()
            : base()
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="C1TextDecorationCollection"/> class.
        /// </summary>
        internal C1TextDecorationCollection(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Returns a string that representing the current object.
        /// </summary>
        public override string ToString()
        {
            // Builds a space-separated, lower-case list of locations, for example "underline";
            // ErrorUnderline gives "underline underline underline".
            var buffer = new StringBuilder();
            for (var i = 0; i < Count; i++)
            {
                // Strikethrough is written as "line-through", so ConvertFrom can look the text up
                // again.
                if (this[i].Location == C1TextDecorationLocation.Strikethrough)
                    buffer.AppendFormat("{0} ", "line-through");
                else
                    buffer.AppendFormat("{0} ", this[i].Location.ToString().ToLowerInvariant());
            }
            // Drops the trailing space; an empty collection yields an empty string.
            if (buffer.Length > 1)
                buffer.Remove(buffer.Length - 1, 1);
            return buffer.ToString();
        }
    }

    /// <summary>
    /// Represents a type converter for the <see cref="C1TextDecorationCollection"/> class.
    /// </summary>
    public class C1TextDecorationCollectionConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">A Type that represents the type you want to convert from.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            // IsValidChild is an extension method; its exact rule for matching types comes from
            // its own definition.
            return sourceType.IsValidChild(typeof(string)) || sourceType.IsValidChild(typeof(C1TextDecorationCollection));   
        }

        /// <summary>
        /// Returns whether this converter can convert the object to the specified type, using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="destinationType">A Type that represents the type you want to convert to.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            return destinationType.IsValidChild(typeof (string));
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">The System.Globalization.CultureInfo to use as the current culture.</param>
        /// <param name="value">The System.Object to convert.</param>
        /// <returns>An System.Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
            object value)
        {
            if (value is string)
            {
                // A space-separated list is split and each word matched to a predefined collection
                // by its ToString text.
                if ((value as string).Contains(" "))
                {
                    var segments = (value as string).Split(' ');
                    var tdCollection = new C1TextDecorationCollection();
                    foreach (var child in segments)
                    {
                        // Every predefined collection is tried, so ErrorUnderline never matches a
                        // single word; only one-word names such as "underline" are found.
                        var decor =
                            C1TextDecorations.All.FirstOrDefault(t => Equals(t.ToString(), child));
                        // Only the first decoration of each match is added, and only once, so
                        // repeated words like "underline underline" give one entry.
                        if (decor != null && decor.Count > 0 && !tdCollection.Contains(decor[0]))
                            tdCollection.Add(decor[0]);
                    }
                    // A string with a space always returns a new collection, empty if no word
                    // matched.
                    return tdCollection;
                }
                // Single names are mapped to the text ToString produces; "ErrorUnderline" maps to
                // its three-word form so it finds the error collection.
                if (value.Equals("Strikethrough"))
                    value = "line-through";
                else if (value.Equals("ErrorUnderline"))
                    value = "underline underline underline";
                else
                    value = (value as string).ToString().ToLowerInvariant();
            }
            // Returns one of the shared static collections or null when nothing matches;
            // non-string input is compared as is and matches nothing.
            return C1TextDecorations.All.FirstOrDefault(t => Equals(t.ToString(), value));
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The System.Object to convert.</param>
        /// <param name="destinationType">The System.Type to convert the value parameter to.</param>
        /// <returns>if the conversion was successful; otherwise, null.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
            object value, System.Type destinationType)
        {
            // Any value becomes its ToString text; a null value gives null.
            if (value != null && destinationType.IsValidChild(typeof (string)))
                return value.ToString();
            return null;
        }
    }

    /// <summary>
    /// Defines the static text decoration collections (underline, overline, strikethrough, baseline and error underline).
    /// </summary>
    public static class C1TextDecorations
    {
        private static C1TextDecorationCollection _underline;
        private static C1TextDecorationCollection _overLine;
        private static C1TextDecorationCollection _strikethrough;
        private static C1TextDecorationCollection _baseline;
        private static C1TextDecorationCollection _errorUnderline;

        /// <summary>
        /// Initializes static members of the <see cref="C1TextDecorations"/> class.
        /// </summary>
        static C1TextDecorations()
        {
            // These collections are shared instances; changing one changes it everywhere it is
            // used.
            _underline = new C1TextDecorationCollection("Underline"){
                                  new C1TextDecoration { Location = C1TextDecorationLocation.Underline }
                              };
            _overLine = new C1TextDecorationCollection("OverLine")
            {
                new C1TextDecoration {Location = C1TextDecorationLocation.OverLine}
            };
            _strikethrough = new C1TextDecorationCollection("Strikethrough"){
                                     new C1TextDecoration
                                         {
                                             Location = C1TextDecorationLocation.Strikethrough
                                         }
                                 };
            _baseline = new C1TextDecorationCollection("Baseline")
            {
                new C1TextDecoration {Location = C1TextDecorationLocation.Baseline}
            };
            var errorUnderline = new C1TextDecorationCollection("ErrorUnderline");
            // Three one-pixel red lines at offsets 0, 1 and 2 form the error underline; the outer
            // lines dash 1 on, 3 off and start 2 apart, while the middle line uses a single value
            // of 1.
            errorUnderline.Add(ErrorDecoration(0, 0,
                new DoubleCollection {1, 3}));
            errorUnderline.Add(ErrorDecoration(1, 1,
                new DoubleCollection {1.0}));
            errorUnderline.Add(ErrorDecoration(2, 2,
                new DoubleCollection {1, 3}));
            _errorUnderline = errorUnderline;
        }

        /// <summary>
        /// Returns an instance of <see cref="C1TextDecorationCollection"/> with one <see cref="C1TextDecoration"/> that's location
        /// is <see cref="C1TextDecorationLocation.Baseline"/>.
        /// </summary>
        public static C1TextDecorationCollection Baseline
        {
            get { return _baseline; }
        }

        /// <summary>
        /// Returns an instance of <see cref="C1TextDecorationCollection"/> with one <see cref="C1TextDecoration"/> that's location
        /// is <see cref="C1TextDecorationLocation.OverLine"/>.
        /// </summary>
        public static C1TextDecorationCollection OverLine
        {
            get { return _overLine; }
        }

        /// <summary>
        /// Returns an instance of <see cref="C1TextDecorationCollection"/> with one <see cref="C1TextDecoration"/> that's location
        /// is <see cref="C1TextDecorationLocation.Strikethrough"/>.
        /// </summary>
        public static C1TextDecorationCollection Strikethrough
        {
            get { return _strikethrough; }
        }

        /// <summary>
        /// Returns an instance of <see cref="C1TextDecorationCollection"/> with one <see cref="C1TextDecoration"/> that's location
        /// is <see cref="C1TextDecorationLocation.Underline"/>.
        /// </summary>
        public static C1TextDecorationCollection Underline
        {
            get { return _underline; }
        }


        /// <summary>
        /// Returns an instance of <see cref="C1TextDecorationCollection"/> that holds the complex
        /// error decoration with locations <see cref="C1TextDecorationLocation.Underline"/>.
        /// </summary>
        public static C1TextDecorationCollection ErrorUnderline
        {
            get { return _errorUnderline; }
        }

        /// <summary>
        /// The order sets which collection FirstOrDefault returns when two ToString texts match
        /// during conversion.
        /// </summary>
        internal static IEnumerable<C1TextDecorationCollection> All
        {
            get
            {
                yield return Baseline;
                yield return OverLine;
                yield return Strikethrough;
                yield return Underline;
                yield return ErrorUnderline;
            }
        }

        /// <summary>
        /// Offset moves the line down from the underline position; dashOffset shifts where the dash
        /// pattern starts, so lines with the same pattern do not line up.
        /// </summary>
        private static C1TextDecoration ErrorDecoration(double offset, double dashOffset, DoubleCollection dashes)
        {
            return new C1TextDecoration()
            {
                Location = C1TextDecorationLocation.Underline,
                Thickness = 1,
                ThicknessUnit = C1TextDecorationUnit.Pixel,
                LocationOffset = offset,
                Style = new Style(typeof (System.Windows.Shapes.Line))
                {
                    Setters =
                                                        {
                                                            new Setter
                                                                {
                                                                    // A new red brush is made for each error decoration,
                                                                    // so the three lines do not share one brush.
                                                                    Property = System.Windows.Shapes.Shape.StrokeProperty,
                                                                    Value =  new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red)
                                                                },
                                                            new Setter
                                                                {
                                                                    Property = System.Windows.Shapes.Shape.StrokeDashArrayProperty,
                                                                    Value = dashes
                                                                },
                                                            new Setter()
                                                                {
                                                                    Property = System.Windows.Shapes.Shape.StrokeDashOffsetProperty, 
                                                                    Value = dashOffset
                                                                }

                                                        }
                }
            };
        }
    }
}
