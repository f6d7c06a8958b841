using System;
using System.Collections.ObjectModel;
using System.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Represents a text decoration in a <see cref="C1.Xaml.RichTextBox.C1RichTextBox"/>.
    /// </summary>
    public class C1TextDecoration
    {
        /// <summary>
        /// Instantiate a new <see cref="C1TextDecoration"/> with default parameters.
        /// </summary>
        public C1TextDecoration()
        {
            // By default the pen is 0.05 of the font size, because the unit below is Font;
            // changing the unit without the value changes the meaning of 0.05.
            this.Thickness = 0.05;
            this.ThicknessUnit = C1TextDecorationUnit.Font;
        }

        /// <summary>
        /// Gets or sets the <see cref="Style"/> applied to this <see cref="C1TextDecoration"/>.
        /// The style is applied to a <see cref="Canvas"/>, that should contain a <see cref="Path"/>.
        /// If you don't change the style, a default style will be created.
        /// <example>
        /// To make a redline, create a style with a red pen and set it to this property.
        /// </example>
        /// </summary>
        public Style Style
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the location of this <see cref="C1TextDecoration"/>.
        /// </summary>
        public C1TextDecorationLocation Location
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the thickness of the pen drawing this <see cref="C1TextDecoration"/>.
        /// </summary>
        public double Thickness
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the unit in which the thickness is expressed.
        /// </summary>
        public C1TextDecorationUnit ThicknessUnit
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets an offset in the direction given by <see cref="Location"/>.
        /// </summary>
        public double LocationOffset
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the unit in which the <see cref="LocationOffset"/> is expressed.
        /// </summary>
        public C1TextDecorationUnit LocationOffsetUnit
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="C1TextDecoration"/>s.
    /// This class exists to serve a serve purpose in the syntax <c>controlself.Resources["noDecorationCollection"] = TextElement.TextDecorationsProperty.DefaultMetadata.DefaultValue;</c>
    /// </summary>
    public class C1TextDecorationCollection : Collection<C1TextDecoration>
    {
        /// <summary>
        /// Initialize a new <see cref="C1TextDecorationCollection"/>.
        /// </summary>
        public C1TextDecorationCollection()
        {
        }

        /// <summary>
        /// Set only by the internal constructor and not used by ToString, so two collections with
        /// the same entries print the same.
        /// </summary>
        private string _name;

        internal C1TextDecorationCollection(string name)
        {
            this._name = name;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            // Builds a space-separated CSS text-decoration value, e.g. an Underline followed by a
            // Strikethrough gives "underline line-through"; an empty collection gives an empty
            // string.
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < this.Count; i++)
            {
                // CSS names strikethrough "line-through", so this location cannot be taken from
                // the enum name like the others.
                if (this[i].Location == C1TextDecorationLocation.Strikethrough)
                {
                    builder.AppendFormat("{0} ", "line-through");
                }
                else
                {
                    // Other locations are written as their enum name in lower case, so their names
                    // have to match the CSS keywords.
                    builder.AppendFormat("{0} ", this[i].Location.ToString().ToLowerInvariant());
                }
            }
            // Each entry leaves a trailing space, which is removed here; with no entries the
            // builder is empty and nothing is removed.
            if (builder.Length > 1)
            {
                builder.Remove(builder.Length - 1, 1);
            }
            return builder.ToString();
        }
    }
}
