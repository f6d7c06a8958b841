#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
  class GroupNode
  {
    public bool Filtered;

    public object SortExpressionValue;
    public object Value;
    public IGroupNodeList List;

    public GroupNode(GroupNodeList parentList)
    {
      ParentList = parentList;
    }

    /// <summary>
    /// Nodes at the deepest level hold a BookmarkList of record bookmarks rather than nested nodes.
    /// </summary>
    public bool HasSubGroups
    {
      get
      {
        return List is GroupNodeList;
      }
    }

    public GroupNodeList ParentList;
  }
}
