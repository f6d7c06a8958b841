using System.Windows;

namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Represents a decoration that will be applied to the text. e. g. underline or baseline.
    /// </summary>
    public class C1TextDecoration
    {

        /// <summary>
        /// Creates a new instance of the <see cref="C1TextDecoration"/> class.
        /// </summary>
        public C1TextDecoration()
        {
            // Default thickness is 0.05 of the font unit, so it scales with the font; for example
            // a 20-unit font gives a 1-unit line.
            Thickness = .05;
            ThicknessUnit = C1TextDecorationUnit.Font;
        }

        /// <summary>
        /// Specify a Style for the decoration.
        /// </summary>
        public Style Style { get; set; }


        /// <summary>
        /// The location of the decoration.
        /// </summary>
        public C1TextDecorationLocation Location { get; set; }

        /// <summary>
        /// The thickness of the decoration.
        /// </summary>
        public double Thickness { get; set; }

        /// <summary>
        /// The unit of the thickness.
        /// </summary>
        public C1TextDecorationUnit ThicknessUnit { get; set; }
        /// <summary>
        /// The offset where the decoration is renderd from the location defined.
        /// </summary>
        public double LocationOffset { get; set; }
        /// <summary>
        /// The unit of the location offset.
        /// </summary>
        public C1TextDecorationUnit LocationOffsetUnit { get; set; }
    }
}
