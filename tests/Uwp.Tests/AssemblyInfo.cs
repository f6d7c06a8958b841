// The test classes run one after another: the report's script engines share one static procedure table (as 155's
// engine does), and a report made in one class resets it while another class's engine calls its functions.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
