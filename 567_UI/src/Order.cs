/*
 * A sample order with a default name and customer, created with six placeholder items.
 */
using System.Collections.Generic;

namespace UI;

public class Order
{
    public string Name { get; set; } = "Order Name";
    public string Customer { get; set; } = "Customer Name";
    public List<Items> ItemList { get; set; } = new List<Items>();

    public Order()
    {
        // Count is read before each Add, so the first item gets Item0 and the last gets Item5.
        ItemList.Add(new Items($"Item{ItemList.Count}"));
        ItemList.Add(new Items($"Item{ItemList.Count}"));
        ItemList.Add(new Items($"Item{ItemList.Count}"));
        ItemList.Add(new Items($"Item{ItemList.Count}"));
        ItemList.Add(new Items($"Item{ItemList.Count}"));
        ItemList.Add(new Items($"Item{ItemList.Count}"));
    }
}
