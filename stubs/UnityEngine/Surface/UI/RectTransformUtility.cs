// Stand-in for UnityEngine.RectTransformUtility: screen point to a RectTransform's local point.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// With no camera (an overlay canvas) screen pixels are world units on the canvas plane; with a camera the
        /// point goes through Camera.ScreenToWorldPoint. True when the point lands on the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            Vector3 world = cam == null
                ? new Vector3(screenPoint.x, screenPoint.y, rect.position.z)
                : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
