/*
 * Contract for a directed link between start and end objects.
 */
namespace C1.Framework.Text.Lexicons
{
    public interface IRelation
    {
        object Start { get; }

        object End { get; }

        RelationDirections Direction { get; }
    }
}
