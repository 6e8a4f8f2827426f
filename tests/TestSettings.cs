using Xunit;

// The algorithm keeps its options in static fields, so runs must not overlap.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
