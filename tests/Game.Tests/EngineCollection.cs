using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests that run the game's classes in this process share the engine's static state, so they
    /// run one at a time.
    /// </summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }
}
