// Written from its caller (443's RtfFilter converts a page and moves and narrows elements through it): builds a page's
// structure from its fragments. The page's client area (inside the margins) is the root; each fragment becomes an
// element of its render object, its children those of its child fragments. Children that do not overlap vertically
// flow: their tops become the spaces above them. Leaf fragments of one container that fill a grid (two rows or
// more, two columns or more, each row of one top and height, each column of one left and width) become a table.
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.Win.BeldaTor.Export
{
    public class BeldaTorConverter
    {
        const double Tolerance = 0.5;

        readonly StructureFilter _filter;
        readonly Elem _root;

        BeldaTorConverter(StructureFilter filter, C1Page page)
        {
            _filter = filter;
            var m = page.Margins;
            _root = new Elem(ElemType.Area, new Rect(0, 0, Math.Max(0, page.FullWidth - m.Left - m.Right),
                Math.Max(0, page.FullHeight - m.Top - m.Bottom)), null, null);
            if (page.HasFragments)
                AddFragments(_root, page.Fragments, -m.Left, -m.Top);
        }

        /// <summary>The structure of the page.</summary>
        public static BeldaTorConverter Convert(StructureFilter filter, C1Page page)
        {
            if (page == null)
                throw new ArgumentNullException("page");
            return new BeldaTorConverter(filter, page);
        }

        /// <summary>The page's client area, the root of its elements.</summary>
        public Elem Root
        {
            get { return _root; }
        }

        /// <summary>Moves the element by (x, y).</summary>
        public static void Offset(Elem elem, double x, double y)
        {
            var bounds = elem.Bounds;
            bounds.Offset(x, y);
            elem.Bounds = bounds;
        }

        /// <summary>The rectangle at the same place, dx wider and dy higher (never below zero).</summary>
        public static Rect Inflate(Rect rect, double dx, double dy)
        {
            return new Rect(rect.X, rect.Y, Math.Max(0, rect.Width + dx), Math.Max(0, rect.Height + dy));
        }

        static ElemType TypeOf(RenderFragment fragment)
        {
            return fragment.HasChildFragments || fragment.RenderObject is RenderArea || fragment.RenderObject is RenderSection
                ? ElemType.Area : ElemType.Value;
        }

        void AddFragments(Elem parent, IEnumerable<RenderFragment> fragments, double offsX, double offsY)
        {
            var list = fragments.OrderBy(f => f.Bounds.Y).ThenBy(f => f.Bounds.X).ToList();
            var children = new List<Elem>();
            if (!AddTable(parent, list, offsX, offsY, children))
            {
                foreach (var f in list)
                {
                    var b = f.Bounds;
                    var e = new Elem(TypeOf(f), new Rect(b.X + offsX, b.Y + offsY, b.Width, b.Height), parent, f.RenderObject) { Fragment = f };
                    if (f.HasChildFragments)
                        AddFragments(e, f.ChildFragments, f.ContentOffset.Left, f.ContentOffset.Top);
                    children.Add(e);
                }
            }
            // the children flow when each starts below the one before it ends: their tops become the gaps between them
            bool flow = true;
            for (int i = 1; i < children.Count && flow; i++)
                flow = children[i].Bounds.Top >= children[i - 1].Bounds.Bottom - Tolerance;
            parent.Flow = flow;
            double bottom = 0;
            foreach (var e in children)
            {
                if (flow)
                {
                    double top = e.Bounds.Top;
                    Offset(e, 0, -bottom);
                    bottom = top + e.Bounds.Height;
                }
                parent.Children.Add(e);
            }
        }

        static List<double> Distinct(IEnumerable<double> values)
        {
            var result = new List<double>();
            foreach (var v in values.OrderBy(v => v))
                if (result.Count == 0 || v - result[result.Count - 1] > Tolerance)
                    result.Add(v);
            return result;
        }

        static int IndexOf(List<double> values, double v)
        {
            return values.FindIndex(x => Math.Abs(x - v) <= Tolerance);
        }

        // the fragments as one table when they are leaves filling a grid of 2 x 2 cells or more
        bool AddTable(Elem parent, List<RenderFragment> list, double offsX, double offsY, List<Elem> children)
        {
            if (list.Count < 4 || list.Any(f => f.HasChildFragments))
                return false;
            var tops = Distinct(list.Select(f => f.Bounds.Y));
            var lefts = Distinct(list.Select(f => f.Bounds.X));
            int rows = tops.Count, columns = lefts.Count;
            if (rows < 2 || columns < 2 || rows * columns != list.Count)
                return false;
            var grid = new RenderFragment[rows, columns];
            var heights = new double[rows];
            var widths = new double[columns];
            foreach (var f in list)
            {
                int r = IndexOf(tops, f.Bounds.Y), c = IndexOf(lefts, f.Bounds.X);
                if (grid[r, c] != null)
                    return false;
                if (grid.Cast<RenderFragment>().Any(g => g != null && IndexOf(lefts, g.Bounds.X) == c && Math.Abs(g.Bounds.Width - f.Bounds.Width) > Tolerance))
                    return false;
                if (grid.Cast<RenderFragment>().Any(g => g != null && IndexOf(tops, g.Bounds.Y) == r && Math.Abs(g.Bounds.Height - f.Bounds.Height) > Tolerance))
                    return false;
                grid[r, c] = f;
                heights[r] = f.Bounds.Height;
                widths[c] = f.Bounds.Width;
            }
            var table = new Table(rows, columns);
            table.Parent = parent;
            table.Bounds = new Rect(lefts[0] + offsX, tops[0] + offsY,
                lefts[columns - 1] + widths[columns - 1] - lefts[0], tops[rows - 1] + heights[rows - 1] - tops[0]);
            for (int r = 0; r < rows; r++)
                table.RowHeights[r] = r < rows - 1 ? Math.Max(heights[r], tops[r + 1] - tops[r]) : heights[r];
            for (int c = 0; c < columns; c++)
                table.ColumnWidths[c] = c < columns - 1 ? Math.Max(widths[c], lefts[c + 1] - lefts[c]) : widths[c];
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < columns; c++)
                {
                    var f = grid[r, c];
                    var cell = table.GetCell(r, c);
                    cell.Bounds = new Rect(f.Bounds.X - lefts[0], f.Bounds.Y - tops[0], table.ColumnWidths[c], table.RowHeights[r]);
                    cell.Children.Add(new Elem(ElemType.Value, new Rect(0, 0, f.Bounds.Width, f.Bounds.Height), cell, f.RenderObject) { Fragment = f });
                }
            }
            children.Add(table);
            return true;
        }
    }
}
