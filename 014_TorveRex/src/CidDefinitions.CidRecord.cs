internal partial class CidDefinitions
{
    /// <summary>
    /// Holds a label string paired with an integer number.
    /// </summary>
    public class CidRecord
    {
        public string Label;
        public int Number;
    }
}
