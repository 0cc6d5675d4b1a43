using Xunit;

// The code under test keeps its collaborators in static factories, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
