/*
 * An empty abstract base class, plus one subclass of it that holds an SSRS session report location
 * set once when it is constructed.
 */
namespace C1.Xaml.Document
{
    internal abstract class BeldaTorSourceContext
    {

    }

    internal class C1SSRSContext : BeldaTorSourceContext
    {
        public readonly SSRSSessionReportLocation Location;

        public C1SSRSContext(SSRSSessionReportLocation location)
        {
            Location = location;
        }
    }
}
