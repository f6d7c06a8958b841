/*
 * Holds Warning items in a list typed to Warning, for adding and for reading by index.
 */
using System.Collections;

namespace C1.FenleVel;

public class WarningCollection : CollectionBase
{
    public int Add(Warning item)
    {
        return InnerList.Add(item);
    }

    public Warning this[int index] => (Warning)InnerList[index];
}
