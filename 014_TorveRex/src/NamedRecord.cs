/// <summary>
/// Abstract binary record that also carries a settable name string.
/// </summary>
internal abstract class NamedRecord : BinaryRecord
{
    private string name = default(string);

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }
}
