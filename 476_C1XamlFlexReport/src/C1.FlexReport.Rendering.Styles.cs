using C1.Xaml.Document;
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexReport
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
