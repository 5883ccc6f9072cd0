using Xunit;

// The engine stand-in, the tables and the storages are process-wide, as in the game, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
