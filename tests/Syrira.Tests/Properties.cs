using Xunit;

// Several managers are process-wide singletons over one data folder, so the test classes run one
// after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
