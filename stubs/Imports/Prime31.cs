// Stand-in for a plugin namespace that the game only imports (library not available here).
namespace Prime31
{
    internal static class NamespaceMarker
    {
    }
}
