// Stand-in for UnityEngine.Canvas: the root of a UI hierarchy (the game only uses its transform).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}
