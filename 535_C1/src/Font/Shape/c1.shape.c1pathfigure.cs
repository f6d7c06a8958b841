/*
 * Holds one path figure as a start point plus an ordered list of segments, with closed and filled
 * flags. Transform moves the start point and then has every segment move its own points through
 * the same matrix.
 */
using System.Collections.Generic;
using Windows.Foundation;

namespace C1.Font.Shape
{
	///C1PathFigure：路径图形
	internal class C1PathFigure
    {
        public C1PathFigure()
        {
            Segments = new PathSegmentCollection();
        }

        ///路径段的集合
        public PathSegmentCollection Segments
        {
            get;
            set;
        }

        
        ///指定路径关闭。
        public bool IsClosed
        {
            get;
            set;
        }

        ///指定是否可以填满此图形。
        public bool IsFilled
        {
            get;
            set;
        }

        ///点路径的起始点。
        public Point StartPoint
        {
            get;
            set;
        }

        /// <summary>
        /// Works in place, so each call compounds: applying a matrix twice moves the points twice.
        /// </summary>
        internal void Transform(C1Matrix transformMatrix)
        {
            StartPoint = transformMatrix.Transform(StartPoint);

            foreach (C1PathSegment seg in Segments)
            {
                seg.Transform(transformMatrix);
            }
        }
    }

    internal sealed class PathSegmentCollection : List<C1PathSegment>
    {
        public PathSegmentCollection()
        {
        }
    }
}
