// Stand-in for two outside namespaces that game files import but use nothing from (ALDERO, Const): a namespace must hold a type to exist.
namespace ALDERO
{
    internal static class NamespaceMarker
    {
    }
}

namespace Const
{
    internal static class NamespaceMarker
    {
    }
}
