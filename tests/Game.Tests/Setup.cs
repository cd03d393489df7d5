// The game's state is static (the engine's scene graph, Toolbox, Data), so tests run one at a time.
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
