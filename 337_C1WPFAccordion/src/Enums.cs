using System.Linq;

namespace C1.WPF.Accordion
{
    /// <summary>
    /// Defines the direction in which to expand <see cref="C1Expander"/> content.
    /// </summary>
    public enum ExpandDirection
    {
        /// <summary>
        /// Expanded content slides down, revealing content from top to bottom.
        /// </summary>
        Down,  
        
        /// <summary>
        /// Expanded content slides up, revealing content from bottom to top.
        /// </summary>
        Up,

        /// <summary>
        /// Expanded content slides to the left, revealing content from right to left.
        /// </summary>
        Left,

        /// <summary>
        /// Expanded content slides to the right, revealing content from left to right.
        /// </summary>
        Right
    }

    /// <summary>
    /// Defines the position of the expander icon.
    /// </summary>
    public enum ExpanderIconAlignment
    {
        /// <summary>
        /// Icon appears to the left of the header.
        /// </summary>
        Left,

        /// <summary>
        /// Icon appears to the right of the header.
        /// </summary>
        Right
    }

    /// <summary>
    /// Defines how many child <see cref="C1Expander"/> controls the user can expand at a time.
    /// </summary>
    public enum ExpandMode
    {
        /// <summary>
        /// Only allow a single child <see cref="C1Expander"/> to expand at a time.
        /// To expand a different child, the user must first collapse any child that is expanded.
        /// </summary>
        One,

        /// <summary>
        /// Allow any child <see cref="C1Expander"/> controls to expand at the same time.
        /// </summary>
        Any,

        /// <summary>
        /// Allow any child <see cref="C1Expander"/> controls to expand at the same time, and allow all of
        /// them to collapse at the same time also.
        /// </summary>
        Collapsible
    }
}
