/*
 * A glyph geometry is a list of figures with a fill rule and an accumulated transform matrix that
 * starts as identity. SetTransforMatrix applies a matrix to every figure's points and records that
 * matrix in the product.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace C1.Font.Shape
{
    internal class C1PathGeometry
    {
        /// <summary>
        /// Each call widens the four running bounds so they include the point; start them at
        /// infinities of the opposite sign, or at the first point.
        /// </summary>
        private static void Compare(Point point, ref double minX, ref double  maxX, ref double  minY, ref double  maxY)
        {
            minX = Math.Min(point.X, minX);
            maxX = Math.Max(point.X, maxX);
            minY = Math.Min(point.Y, minY);
            maxY = Math.Max(point.Y, maxY);
        }

        public C1PathGeometry()
        {
            this.Figures = new C1PathFigureCollection();
            this.TransformMatrix = C1Matrix.Identity;
        }

        public C1PathFigureCollection Figures
        {
            get;
            set;
        }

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

        /// <summary>
        /// Points are rewritten in place using only the given matrix, while TransformMatrix keeps
        /// the accumulated product.
        /// </summary>
        public void SetTransforMatrix(C1Matrix matrix)
        {
            this.TransformMatrix = C1Matrix.AppendMatrix(this.TransformMatrix, matrix);
            // A null Figures collection still updates TransformMatrix.
            if (this.Figures != null)
            {
                foreach (var figure in this.Figures)
                {
                    figure.Transform(matrix);
                }
            }
            
        }
    }

    internal sealed class C1PathFigureCollection : System.Collections.Generic.List<C1PathFigure>
    {
    }
}
