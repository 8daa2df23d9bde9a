using System;
using UnityEngine;

namespace com.ixvoto.gameplay.interaction
{
    /// <summary>
    /// Each frame casts a ray from the camera through the mouse and offers the hits, nearest
    /// first, to their IRaycastable components until one handles it.
    /// </summary>
    public class RaycastProcessor : MonoBehaviour
    {
        private void Update()
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits = Physics.RaycastAll(ray);
            Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));

            foreach (RaycastHit hit in hits)
            {
                foreach (IRaycastable raycastable in hit.collider.GetComponentsInParent<IRaycastable>())
                {
                    if (raycastable.HandleRaycast())
                    {
                        return;
                    }
                }
            }
        }
    }
}
