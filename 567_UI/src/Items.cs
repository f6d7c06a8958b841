/*
 * An item whose name is set at construction and whose description keeps its default.
 */
namespace UI;

public class Items
{
    public string Name { get; set; } = "Item";
    public string Description { get; set; } = "Description";

    public Items(string Name)
    {
        this.Name = Name;
    }
}
