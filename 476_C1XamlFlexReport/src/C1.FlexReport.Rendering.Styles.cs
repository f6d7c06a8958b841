#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.FlexReport.Rendering;
#else
using C1.Xaml.Document;
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml;
#endif
using System.Collections.Generic;
#if !WINFORMS
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
  partial class BraneLia
  {
    /// <summary>
    /// The repeated footer of a group is its SectionFooter, evaluated in the data scope captured
    /// for this group.
    /// </summary>
    class RenderGroupInfo : IRepeatedFooter
    {
      public Group Group;
      public DataScope DataScope;

      // for optimization purposes
      public GroupFooterRepeatType RepeatType;
      public double GroupFooterRenderHeight;

      public bool Empty;

      Section IRepeatedFooter.Section
      {
        get { return Group.SectionFooter; }
      }

      DataScope IRepeatedFooter.DataScope
      {
        get { return DataScope; }
      }
    }
  
    class RenderGroupStack : List<RenderGroupInfo>
    {
      public int Level;
    }
  }
}
