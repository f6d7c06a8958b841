/*
 * Groups figures under one fill rule and keeps a running matrix. SetTransforMatrix records the new
 * matrix in TransformMatrix through AppendMatrix and also pushes that matrix into every figure's
 * points.
 */
using System.Collections.Generic;
using Windows.Foundation;

namespace C1.Font.Shape
{
	///C1PathGeometry：路径对象
	internal class C1PathGeometry
    {
        /// <summary>
        /// Widens the ref bounds so they contain point; e.g. bounds x[0,1], y[0,1] with point
        /// (3,-2) become x[0,3], y[-2,1].
        /// </summary>
        private static void Compare(Point point, ref double minX, ref double maxX, ref double minY, ref double maxY)
        {
            minX = System.Math.Min(point.X, minX);
            maxX = System.Math.Max(point.X, maxX);
            minY = System.Math.Min(point.Y, minY);
            maxY = System.Math.Max(point.Y, maxY);
        }
        #region constructor
        public C1PathGeometry()
        {
            Figures = new C1PathFigureCollection();
            TransformMatrix = C1Matrix.Identity;
        }
        #endregion

        /// PathFigures 值是对象 C1PathFigure 的集合，每个值描述一个几何图形
        public C1PathFigureCollection Figures
        {
            get;
            set;
        }

        ///FillRule Fill 的枚举
        public C1FillRule FillRule
        {
            get;
            set;
        }

        public C1Matrix TransformMatrix
        {
            get;
            set;
        }

        public void SetTransforMatrix(C1Matrix matrix)
        {
            // The figures are rewritten in place with the new matrix only; TransformMatrix keeps
            // the combined product.
            TransformMatrix = C1Matrix.AppendMatrix(TransformMatrix, matrix);
            // With a null Figures list the matrix is still recorded, just with no points to move.
            if (Figures != null)
                foreach (C1PathFigure f in Figures)
                    f.Transform(matrix);
        }
    }

    internal sealed class C1PathFigureCollection : List<C1PathFigure>
    {
        public C1PathFigureCollection()
        {
        }
    }
}
