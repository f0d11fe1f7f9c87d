// Stand-in for a plugin namespace that the game only imports (library not available here).
namespace MonsterLove.StateMachine
{
    internal static class NamespaceMarker
    {
    }
}
