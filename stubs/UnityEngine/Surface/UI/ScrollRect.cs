// Stand-in for UnityEngine.UI.ScrollRect: a scroll view; the game only switches it on and off (enabled).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
    }
}
