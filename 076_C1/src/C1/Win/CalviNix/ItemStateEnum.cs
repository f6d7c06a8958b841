/*
 * Item states numbered from Normal at zero to Dragged at four.
 */
namespace C1.Win.CalviNix
{
    public enum ItemStateEnum
    {
        Normal,
        Hot,
        Pressed,
        Open,
        Dragged
    }
}
