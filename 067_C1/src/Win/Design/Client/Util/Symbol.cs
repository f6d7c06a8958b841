/*
 * Name and unicode point text pair, filled from XML preset data.
 */
namespace C1.Win.Design.Client.Util
{
    public class Symbol
    {
        public string UnicodePoint { get; set; }
        public string Name { get; set; }
    }
}
