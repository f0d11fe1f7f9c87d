// Stand-in for a plugin namespace that the game only imports (library not available here).
namespace Demo
{
    internal static class NamespaceMarker
    {
    }
}
