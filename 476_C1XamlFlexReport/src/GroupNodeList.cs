using System.Collections.Generic;
#if WINFORMS
using C1.Win.FlexReport.ScriptEngine;
#else
using C1.Xaml.FlexReport.ScriptEngine;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
  class GroupNodeList: List<GroupNode>, IGroupNodeList
  {
    public GroupNode GetNode(int index)
    {
      return this[index];
    }

    public int GetRecordCount()
    {
      int r = 0;

      foreach(GroupNode n in this)
      {
        r += n.List.GetRecordCount();
      }

      return r;
    }

    /// <summary>
    /// Both ends assume the list is non-empty; an empty list throws.
    /// </summary>
    public int GetFirstRecord()
    {
      return this[0].List.GetFirstRecord();
    }

    public int GetLastRecord()
    {
      return this[Count-1].List.GetLastRecord();
    }

    /// <summary>
    /// Follows the first node down each level, which assumes every branch has the same depth;
    /// throws on an empty list.
    /// </summary>
    public int GetLevelCount()
    {
      int r = 1;
      GroupNode n = this[0];

      while (n.HasSubGroups)
      {
        r++;
        n = ((GroupNodeList)n.List)[0];
      }

      return r;
    }

    public bool FindObjectIndex(ReportScriptContextBase sc, object v, SortEnum sort, out int index)
    {
      if (Count == 0)
      {
        index = 0;
        return false;
      }

      // Unsorted lists are scanned in order; on a miss the index ends equal to Count, which is the
      // append position.
      if (sort == SortEnum.NoSort)
      {
        index = 0;

        while (index < Count)
        {
          if (sc.ScriptEngine.Compare(this[index].Value, v) == 0)
          {
            return true;
          }

          index++;
        }

        return false;
      }

      // bisect
      int l = 0;
      // Bisection expects the list to be ordered by Value in the given direction; the indices l
      // and h are inclusive.
      int h = Count - 1;

      do
      {
        // Written as (h - l)/2 + l rather than (l + h)/2 so the sum cannot overflow.
        index = (h - l)/2 + l;
        int cr = sc.ScriptEngine.Compare(this[index].Value, v);

        if (sort == SortEnum.Descending)
        {
          // Negating the result makes the descending case use the same narrowing steps as the
          // ascending one.
          cr = -cr;
        }

        if (cr == 0)
        {
          return true;
        }

        if (cr < 0)
        {
          l = index + 1;
        }
        else
        {
          h = index - 1;
        }
      } while (l <= h);

      // On a miss, l is the position where v would be inserted to keep the order, for example 1
      // when searching for 5 in values 3 and 7.
      index = l;
      return false;
    }
  }

  class BookmarkList: List<int>, IGroupNodeList
  {
    public int GetRecordCount()
    {
      return Count;
    }

    public int GetFirstRecord()
    {
      return this[0];
    }

    public int GetLastRecord()
    {
      return this[Count - 1];
    }

    public GroupNode GetNode(int index)
    {
      throw new System.NotImplementedException("Should never be here");
    }
  }
}
