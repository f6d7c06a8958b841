/*
 * Describes a run of characters by its start index and its length.
 */
namespace C1.WPF.Core
{
    public interface ICharRange
    {
        int Start { get; }
        int Length { get; }
    }

}
