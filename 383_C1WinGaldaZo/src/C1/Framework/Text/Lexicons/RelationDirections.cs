/*
 * Three relation directions: normal, reverse, or both ways.
 */
namespace C1.Framework.Text.Lexicons
{
    public enum RelationDirections
    {
        Normal = 0x0,

        Reverse = 0x1,

        Bidirectional = 0x2
    }
}
