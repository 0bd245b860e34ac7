using Xunit;

// The tests share the Unity stand-in's global state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
