/*
 * Wraps a glyph's path geometry and optional width, rescaling the geometry once at construction.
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
            get
            {
                return data;
            }
        }

        public GlyphOutlines(C1PathGeometry data, C1Matrix matrix,int? width)
        {
            this.data = data;
            
            Width = width;

            // A 1000 scale is combined with the caller's matrix by AppendMatrix and written into
            // data's points at once; null data is simply kept.
            C1Matrix m = new C1Matrix(1000, 0, 0, 1000, 0, 0);
            if (this.data != null)
                this.data.SetTransforMatrix(C1Matrix.AppendMatrix(m,matrix));
        }



    }
}
