using System;

namespace C1.Android.Core
{
    /// <summary>
    /// Allow to define the font css properties for entire style sheet.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    internal sealed class C1FontAttribute : Attribute
    {
        /// <summary>
        /// Creates and initialize an instance of <see cref="C1FontAttribute"/>.
        /// </summary>
        public C1FontAttribute()
        {
            // Same as the bool default. The style sheet emits a normal style element only when
            // this is set to true.
            Default = false;
        }

        /// <summary>
        /// Specifies that this value should generate the normal style element in the style sheet (.uno file).
        /// You need to set this property to true if you want parent class properties to have normal style members defintions as well.
        /// By default this property is false.
        /// </summary>
        public bool Default { get; set; }

        /// <summary>
        /// Specifies the named style name. 
        /// This allows the property to participate in a named style definition and to support the styles readonly properties.
        /// </summary>
        public string Prefix { get; set; }

        /// <summary>
        /// Gets or sets the font FamilyName.
        /// If you want to set the C1Styles.Fonts.Serif font for example you can use 'SourceSerifPro-Regular.ttf#Source Serif Pro'.
        /// </summary>
        public string Family { get; set; }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        public double Size { get; set; }

        /// <summary>
        /// Gets or sets IsBold flag.
        /// </summary>
        public bool IsBold { get; set; }

        /// <summary>
        /// Gets or sets IsItalic flag.
        /// </summary>
        public bool IsItalic { get; set; }

        /// <summary>
        /// Gets or sets auto generatred class comment text.
        /// </summary>
        public string TextForComment { get; set; }
    }
}
