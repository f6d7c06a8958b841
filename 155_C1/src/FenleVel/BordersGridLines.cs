// In no part under C1.FenleVel: the style's borders and table grid lines as interfaces, written from their
// implementers (015's Style.BordersTemp and GridLinesTemp, which read and write the style's properties, and 019's
// Borders and GridLines values) and their callers (Style.Borders, Style.GridLines, the table's layout and the
// exporters). The members are those both implementers give (the Has/Reset members: 019's values and, over the
// style's properties, StyleBorders.cs).
namespace C1.FenleVel
{
    /// <summary>The four border lines of an object and the radii of its rounded corners.</summary>
    public interface IBorders
    {
        LineDef Left { get; set; }
        LineDef Top { get; set; }
        LineDef Right { get; set; }
        LineDef Bottom { get; set; }

        /// <summary>Sets the four lines at once.</summary>
        LineDef All { set; }

        Unit RadiusX { get; set; }
        Unit RadiusY { get; set; }

        /// <summary>Whether the corners are rounded (both radii given and not empty).</summary>
        bool IsRound { get; }

        // whether each value is set here (not inherited), and its reset (a style's value deleted)
        bool HasLeft { get; }
        bool HasTop { get; }
        bool HasRight { get; }
        bool HasBottom { get; }
        bool HasRadiusX { get; }
        bool HasRadiusY { get; }
        void ResetAll();
        void ResetLeft();
        void ResetTop();
        void ResetRight();
        void ResetBottom();
        void ResetRadiusX();
        void ResetRadiusY();
    }

    /// <summary>The outer lines of a table and the lines between its columns (Vert) and rows (Horz).</summary>
    public interface IGridLines
    {
        LineDef Left { get; set; }
        LineDef Top { get; set; }
        LineDef Right { get; set; }
        LineDef Bottom { get; set; }
        LineDef Vert { get; set; }
        LineDef Horz { get; set; }

        /// <summary>Sets the six lines at once.</summary>
        LineDef All { set; }

        bool HasLeft { get; }
        bool HasTop { get; }
        bool HasRight { get; }
        bool HasBottom { get; }
        bool HasVert { get; }
        bool HasHorz { get; }
        void ResetAll();
        void ResetLeft();
        void ResetTop();
        void ResetRight();
        void ResetBottom();
        void ResetVert();
        void ResetHorz();
    }
}
