#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.FlexReport.Rendering;
#else
using C1.Xaml.Document;
using C1.Xaml.FlexReport.Rendering;
#endif
using System.Threading;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
  partial class BraneLia
  {
    class ExportExecutionContext : IExecutionContext
    {
      private IExecutionContext _context;

      public double Min;
      public double Max;

      public ExportExecutionContext(IExecutionContext context)
      {
        _context = context;
      }

      CancellationToken IExecutionContext.CancellationToken
      {
        get
        {
          return _context.CancellationToken;
        }
      }

      /// <summary>
      /// This maps the nested operation's 0..1 progress into the Min..Max share of the overall
      /// export. For example, Min 0.2, Max 0.6 and complete 0.5 report 0.4. Cancel is never
      /// offered.
      /// </summary>
      bool IExecutionContext.OnLongOperation(double complete, bool canCancel)
      {
        return _context.OnLongOperation(Min + (Max - Min) * complete, false);
      }
    }
  }
}
