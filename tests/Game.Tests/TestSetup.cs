using Xunit;

// The engine stand-in is one process-wide host, as Unity is: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
