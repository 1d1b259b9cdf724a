using Xunit;

// The program's singletons (MessageBroadcaster.Instance, the stand-in servers) are shared by the
// test classes, so the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
