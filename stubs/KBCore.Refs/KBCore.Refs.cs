// Stand-in for KBCore.Refs: imported by module files that use none of its attributes, so the namespace holds nothing they can use.
namespace KBCore.Refs
{
    // A namespace with no type is not written into the assembly, so the importing files would not
    // find it; this internal marker keeps it there.
    internal static class NamespaceMarker
    {
    }
}
