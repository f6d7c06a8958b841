// TabPosition and TabPositionCollection, in no part of this engine: a text field's tab stops (155's RenderField,
// the field and text fragments hand them to the text layout), written from their callers.
using System.Collections.ObjectModel;

namespace C1.FenleVel
{
    /// <summary>A tab stop of a text: where it stands, how text aligns on it and what fills the gap before
    /// it (a blank by default: nothing).</summary>
    public class TabPosition
    {
        private Unit _position;
        private TabAlignmentEnum _alignment = TabAlignmentEnum.Left;
        private char _fillChar = ' ';

        public TabPosition(Unit position)
        {
            _position = position;
        }

        public TabPosition(Unit position, TabAlignmentEnum alignment)
            : this(position)
        {
            _alignment = alignment;
        }

        public TabPosition(Unit position, TabAlignmentEnum alignment, char fillChar)
            : this(position, alignment)
        {
            _fillChar = fillChar;
        }

        /// <summary>The stop's distance from the start of the line.</summary>
        public Unit Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public TabAlignmentEnum Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }

        public char FillChar
        {
            get { return _fillChar; }
            set { _fillChar = value; }
        }
    }

    /// <summary>The tab stops of a text, in the order they were added.</summary>
    public class TabPositionCollection : Collection<TabPosition>
    {
    }
}
