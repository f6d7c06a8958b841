using C1.Framework;
using System;
using System.Drawing;

namespace C1.Win.TreeView
{
    internal class GlyphElement : ImageElement
    {
        public GlyphElement(Image image, C1TreeColumn column, GlyphType type)
            : base(image)
        {
            Column = column;
            Type = type;

            // Hit-testable so a click on the glyph can be traced to its Column and Type. There is
            // 3 pixels of padding around the image.
            HitTestable = true;
            Style = new Style();
            Style.Padding = new Thickness(3);
        }

		/// <summary>
		/// Gets the related <see cref="C1TreeColumn"/>
		/// </summary>
        public C1TreeColumn Column { get; private set; }
		/// <summary>
		/// Gets the glyph type.
		/// </summary>
        public GlyphType Type { get; private set; }
    }
}
