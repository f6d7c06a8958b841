/*
 * Wraps a glyph's path geometry with an optional width. On construction it rewrites the geometry's
 * points with a 1000× scale combined with the supplied matrix, so the geometry passed in is
 * changed in place; a null geometry is kept without any transform.
 */
using C1.Font.Shape;

namespace C1.Font
{
    internal class GlyphOutlines
    {
        private C1PathGeometry data;

        public int? Width { get; set; }

        public C1PathGeometry Data
        {
            get { return this.data; }
        }

        public GlyphOutlines(C1PathGeometry data, C1Matrix matrix, int? width)
        {
            this.data = data;
            this.Width = width;
            var transformMatrix =  new C1Matrix(1000.0, 0.0, 0.0, 1000.0, 0.0, 0.0);
            if (this.data != null)
            {
                this.data.SetTransforMatrix(C1Matrix.AppendMatrix(transformMatrix, matrix));;
            }
        }
    }
}
