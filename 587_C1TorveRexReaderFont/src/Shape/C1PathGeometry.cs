namespace C1.TorveRex.Reader.Font.Shape
{
    using C1.Win.Interop;
    using System;

    internal class C1PathGeometry
    {
        /// <summary>
        /// Widens running bounds by one point. Callers must seed min values high and max values
        /// low.
        /// </summary>
        private static void Compare(Point point, ref double minX, ref double maxX, ref double minY, ref double maxY)
        {
            minX = Math.Min(point.X, minX);
            maxX = Math.Max(point.X, maxX);
            minY = Math.Min(point.Y, minY);
            maxY = Math.Max(point.Y, maxY);
        }

        public C1PathGeometry()
        {
            Figures = new C1PathFigureCollection();
            TransformMatrix = C1Matrix.Identity;
        }

        public C1PathFigureCollection Figures { get; set; }

        public C1FillRule FillRule { get; set; }

        public C1Matrix TransformMatrix { get; set; }

        public void SetTransforMatrix(C1Matrix matrix)
        {
            // Combines matrix with the stored one, then maps every figure's points in place by the
            // given matrix alone, as the points already carry the earlier ones.
            TransformMatrix = C1Matrix.AppendMatrix(TransformMatrix, matrix);
            // Figures has a public setter and may be null.
            if (Figures != null)
            {
                foreach (var figure in Figures)
                    figure.Transform(matrix);
            }
        }
    }
}
