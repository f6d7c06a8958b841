/*
 * Tracks one running page fetch: its page index, the source used to cancel it on eviction, and its
 * task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    internal class PageRequest
    {
        public PageRequest(int pageIndex, CancellationTokenSource cancellationTokenSource)
        {
            PageIndex = pageIndex;
            CancellationSource = cancellationTokenSource;
        }

        public int PageIndex { get; set; }
        public CancellationTokenSource CancellationSource { get; set; }
        public Task Task { get; set; }
    }
}
