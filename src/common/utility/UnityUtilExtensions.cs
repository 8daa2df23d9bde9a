/*
 * Unity GameObject helpers: a depth-first tag search through a hierarchy and a helper that clones
 * an object under a parent.
 */
using UnityEngine;

namespace com.ixvoto.common.utility
{
    public static class UnityUtilExtensions
    {
        /// <summary>
        /// Searches depth-first: each child is tested, then its whole subtree, before the next
        /// sibling; the root itself is never tested, and null means no descendant has the tag.
        /// </summary>
        public static GameObject FindGameObjectChildWithTag(this GameObject rootObject, string tag)
        {
            foreach (Transform child in rootObject.transform)
            {

                if (child.CompareTag(tag))
                {
                    return child.gameObject;
                }

                GameObject searchChildGameObject = child.gameObject.FindGameObjectChildWithTag(tag);
                if (searchChildGameObject != null)
                {
                    return searchChildGameObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a clone of the game object and makes it a child of the target position transform
        /// </summary>
        public static GameObject InstantiateAtPosition(this GameObject cloneableObject,
            Transform targetPosition)
        {
            if (cloneableObject != null)
            {
                GameObject newObject = GameObject.Instantiate(cloneableObject);
                // Passing false keeps the clone's local position, rotation and scale, so it is
                // placed relative to the target rather than where the source was.
                newObject.transform.SetParent(targetPosition, false);
                return newObject;
            }

            return null;
        }
    }
}
