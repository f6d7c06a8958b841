/*
 * Holds one operator caption for the condition combo boxes, displayed through the Label member.
 */
namespace C1.WPF.FlexGrid
{
    public struct ColumnFilterEntry
    {
        public string Label { get; set; }
    }
}
