// The test classes run one after another: the iOS and Android stand-ins keep static platform state (the current
// graphics context, the presented alert), which classes running side by side would share.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
