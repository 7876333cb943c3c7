using Xunit;

// The stand-ins simulate one shared set of attached cameras, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
