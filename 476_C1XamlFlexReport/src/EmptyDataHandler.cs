using System.Collections.Generic;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
  class EmptyDataHandler: DataHandler
  {
    private EmptyDataHandler()
    {
      // An empty field list, so field lookups find nothing.
      m_Fields = new DataFieldCollection(new List<DataField>());
    }

    public static readonly EmptyDataHandler Instance = new EmptyDataHandler();

    #region DataHandler

    public override bool BOF()
    {
      return true;
    }

    public override bool EOF()
    {
      return true;
    }

    public override int GetBookmark()
    {
      return -1;
    }

    public override void MoveFirst()
    {
    }

    public override void MoveLast()
    {
    }

    public override void MoveNext()
    {
    }

    public override void MovePrevious()
    {
    }

    public override void SetBookmark(int bookmark)
    {
    }

    public override int Count
    {
      get { return 0; }
    }

    #endregion DataHandler
  }
}
