using Xunit;

// The engine stand-in is one program-wide state, as the engine is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
