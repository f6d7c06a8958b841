/*
 * Declares a StackPanel variant whose constructors always pass false as StackPanel's second
 * argument.
 */
namespace C1.Framework
{
    class ColumnPanel : StackPanel
    {
        public ColumnPanel(Style style) : base(style, false) { }
        public ColumnPanel() : this(null) { }
    }
}
