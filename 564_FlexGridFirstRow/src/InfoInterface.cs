/*
 * The contract for row items: a Text1 string that can be read and written.
 */
namespace FlexGridFirstRow
{
    public interface InfoInterface
    {
        string Text1 { get; set; }
    }
}
