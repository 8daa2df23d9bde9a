/*
 * Exposes an enemy's inspector-set name and whether the enemy counts as active, judged by the
 * VisibilityActivator on the same object.
 */
using com.ixvoto.common.types;
using com.ixvoto.gameplay.discovery;
using UnityEngine;

namespace com.ixvoto.gameplay.characters
{
    public class EnemyActor : Actor
    {
        [SerializeField] private string enemyName = default;
        public string EnemyName => enemyName;

        private VisibilityActivator visibilityActivator;

        private void Awake()
        {
            visibilityActivator = GetComponent<VisibilityActivator>();
        }

        /// <summary>
        /// Returns true when there is no activator, no ActivateObjects array or an empty array, so
        /// enemies without visibility control always count as active; otherwise only the activeSelf
        /// of element 0 decides.
        /// </summary>
        public bool IsEnemyActive
        {
            get
            {
                if(visibilityActivator == null)
                {
                    return true;
                }

                if(visibilityActivator.ActivateObjects == null)
                {
                    return true;
                }

                if(visibilityActivator.ActivateObjects.Length == 0)
                {
                    return true;
                }

                return visibilityActivator.ActivateObjects[0].activeSelf;
            }
        }
    }
}
