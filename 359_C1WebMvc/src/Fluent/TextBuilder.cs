// Written from its caller (AnnotationLayerBuilder.AddText hands one to the page's lambda): the builder of a text
// annotation, made as the builders of the other shapes (CircleBuilder, SquareBuilder) are.
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a builder class for Text.
    /// </summary>
    public class TextBuilder : AnnotationBaseBuilder<Text, TextBuilder>
    {
        /// <summary>
        /// Initializes an instance of the TextBuilder class.
        /// </summary>
        /// <param name="obj">Underlying Text object.</param>
        public TextBuilder(Text obj) : base(obj)
        {
        }
    }
}
