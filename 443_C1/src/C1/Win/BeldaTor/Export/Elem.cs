// Written from its caller (443's RtfFilter: the flowing, non-paged RTF and DOCX export converts each page into this
// tree, wraps and normalizes it (AddParentWrappers) and writes paragraphs, tables and drawing canvases from it): the
// structure of a page as the structure filters see it. An element is a render object's fragment (or a paragraph,
// canvas, table, cell, header or footer made by the filter) with its bounds: in a flowing parent (Flow) a child's
// top is the space between it and the previous child's bottom; otherwise it is measured from the parent's top left.
using System;
using System.Collections.Generic;
using C1.Win.Interop;

namespace C1.Win.BeldaTor.Export
{
    /// <summary>What an element of a page's structure is.</summary>
    public enum ElemType
    {
        /// <summary>A container of other elements.</summary>
        Area,
        /// <summary>A paragraph; without an object, empty space of the element's height.</summary>
        Paragraph,
        /// <summary>A drawing canvas: its children are drawn as shapes at their places.</summary>
        Canvas,
        Table,
        Cell,
        /// <summary>A leaf: a text, a picture or a shape.</summary>
        Value,
        PageHeader,
        PageFooter,
        PageBreak,
    }

    /// <summary>An element of a page's structure.</summary>
    public class Elem
    {
        readonly List<Elem> _children = new List<Elem>();

        public Elem(ElemType type, Rect bounds, Elem parent, RenderObject obj)
        {
            Type = type;
            Bounds = bounds;
            Parent = parent;
            Object = obj;
        }

        public ElemType Type { get; set; }

        public Rect Bounds { get; set; }

        public Elem Parent { get; set; }

        /// <summary>The render object shown, or null for an element the filter made.</summary>
        public RenderObject Object { get; set; }

        /// <summary>The object's fragment on the page, or null.</summary>
        public RenderFragment Fragment { get; set; }

        /// <summary>The style the element is written in when it has none of its object's (a table, an emptied area).</summary>
        public Style Style { get; set; }

        /// <summary>Whether the children follow one another downwards (their tops are the spaces between them).</summary>
        public bool Flow { get; set; }

        public List<Elem> Children
        {
            get { return _children; }
        }

        /// <summary>Whether the other element shows the same thing: the same kind, object and width.</summary>
        public bool IsIdentical(Elem other)
        {
            return other != null && other.Type == Type && other.Object == Object
                && Math.Abs(other.Bounds.Width - Bounds.Width) < 0.5;
        }
    }

    /// <summary>A table: its cells are its children, row by row (the cell of row r, column c is at r * Columns + c).</summary>
    public class Table : Elem
    {
        readonly int _rows;
        readonly int _columns;

        public Table(int rows, int columns)
            : base(ElemType.Table, default(Rect), null, null)
        {
            if (rows <= 0 || columns <= 0)
                throw new ArgumentOutOfRangeException(rows <= 0 ? "rows" : "columns");
            _rows = rows;
            _columns = columns;
            RowHeights = new double[rows];
            ColumnWidths = new double[columns];
            RowStyles = new Style[rows];
            Flow = false;
            for (int i = 0; i < rows * columns; i++)
                Children.Add(new Cell(this));
        }

        public int Rows { get { return _rows; } }

        public int Columns { get { return _columns; } }

        public double[] RowHeights { get; set; }

        public double[] ColumnWidths { get; set; }

        /// <summary>The style of each row (fill and borders), or null.</summary>
        public Style[] RowStyles { get; private set; }

        public Cell GetCell(int row, int column)
        {
            return (Cell)Children[row * _columns + column];
        }
    }

    /// <summary>A table's cell; its children flow down in it.</summary>
    public class Cell : Elem
    {
        public Cell(Table table)
            : base(ElemType.Cell, default(Rect), table, null)
        {
            RowSpan = 1;
            ColSpan = 1;
            Flow = true;
        }

        public int RowSpan { get; set; }

        public int ColSpan { get; set; }
    }
}
