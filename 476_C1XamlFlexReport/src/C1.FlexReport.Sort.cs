using System.Collections.Generic;
#if WINFORMS
using C1.Win.FlexReport;
using C1.Win.FlexReport.Rendering;
using C1.Win.BeldaTor;
#else
using C1.Xaml.FlexReport;
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml;
using C1.Xaml.Document;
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
    /// Compares fields by their position on the report taking into account their anchor and z-order.
    /// </summary>
    class FieldComparer : IComparer<FieldBase>
    {
      public static readonly FieldComparer Instance = new FieldComparer();

      /// <summary>
      /// Order of keys: section, subsection, z-order (only when vertical ranges overlap), top,
      /// anchor, transparent back color last, then left.
      /// </summary>
      public int Compare( FieldBase x, FieldBase y )
      {
        if ( x == y )
          return 0;

        int res;

        res = x._section - y._section;
        if ( res != 0 )
          return res;

        res = x._subSectionIndex - y._subSectionIndex;
        if (res != 0)
          return res;

        // allow swapping only if objects intersect
        if ( x.Top >= y.Top && x.Top <= y.Top + y.Height ||
             y.Top >= x.Top && y.Top <= x.Top + x.Height )
        {
          res = x.ZOrder - y.ZOrder;
          if ( res != 0 )
            return res;
        }

        // Both sides are scaled by 100 and truncated, so tops closer than 0.01 compare equal. For
        // example, 10.004 against 10.0 gives (int)0.4 = 0, and the anchor decides.
        res = (int)( x.Top * 100 - y.Top * 100 );
        if ( res != 0 )
          return res;

        res = (int)x.Anchor - (int)y.Anchor;
        if ( res != 0 )
          return res;

        // using ZOrder for bricks transparency emulation
        if ( !C1Colors.AreColorsEqual( x.BackColor, y.BackColor ) && x.Bounds.IntersectsWith( y.Bounds ) )
        {
          if ( C1Colors.IsTransparent( x.BackColor ) )
            return 1;

          if ( C1Colors.IsTransparent( y.BackColor ) )
            return -1;
        }

        return (int)( x.Left * 100 - y.Left * 100 );
      }
    }
  }
}
