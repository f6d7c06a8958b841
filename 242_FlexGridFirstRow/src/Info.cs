/*
 * A list item holding one text value, exposed through InfoInterface.
 */
namespace FlexGridFirstRow
{
    public class Info : NotifyBase, InfoInterface
    {
        public string Text1 { get; set; }
    }

    public interface InfoInterface
    {
        string Text1 { get; set; }
    }
}
